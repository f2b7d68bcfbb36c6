namespace Taldetix.Fcs.DocXReader
{
    using System.Xml;
    using Taldetix.Fcs.Base;
    using Taldetix.Fcs.DocObjects.WordProcessor;

    /// <summary>
    /// Handler class for reading the color information, especially
    /// theme color information
    /// </summary>
    /// <example>
    /// A typical XML snippet is as follows:
    /// <code>
    /// <w:highlight w:val="yellow"/> 
    /// <w:color  w:val="FF0000" themeColor="accent1"/>
    /// <w:color w:val="2E74B5" w:themeColor="accent1" w:themeShade="BF"/>
    /// </code>
    /// </example>
    internal class color_Handler : XMLConsumer
    {
        /// <summary>
        /// Holds the colour being built; it is set to null once the element has been handed on, so
        /// the handler must not be reused.
        /// </summary>
        private ColorDefinition m_dataObject = null;


        /// <summary>
        /// Post-processing. Get the values we need from the XML
        /// </summary>
        /// <param name="reader">The just-finished the reader.</param>
        private void PostProcess(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "color":
                    {
                        // val may be a hex RGB value; the theme attributes below can override or
                        // adjust it when the RGB is worked out.
                        this.m_dataObject.RGBColor = GetAttributeValue(reader, "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                        m_dataObject.ThemeName = GetAttributeValue(reader, "themeColor", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                        // themeShade and themeTint are hex bytes, so "BF" gives 191; the result is
                        // cast to int before it is stored.
                        this.m_dataObject.ThemeShade = (int)GetAttrValueSpecifiedInHexAsInt32(reader, "themeShade", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                        this.m_dataObject.ThemeTint = (int)GetAttrValueSpecifiedInHexAsInt32(reader, "themeTint", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                   
                        // The RGB value is worked out from the raw attributes before the theme
                        // colour is resolved, since resolving may rely on the theme name and
                        // shade/tint set above.
                        HandlerSupportUtilities.UpdateColorDefinitionRGB(m_dataObject, true);
                        break;
                    }
            }

            // This runs for every element name, not only "color", so theme data is resolved even
            // when the switch did not match.
            HandlerSupportUtilities.ResolveThemeColorData(Context, m_dataObject, true);

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="color_Handler"/> class.
        /// Constructor called when XMLConsumer Base is initialising, before handling node
        /// </summary>
        /// <param name="context">The context.</param>       
        public color_Handler(ParsingContext context) : base(context)
        {
            this.m_dataObject = new ColorDefinition();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="color_Handler"/> class.
        /// Constructor called with data object when handling the already-opened node
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        /// <param name="context">The context.</param>      
        public color_Handler(ColorDefinition dataObject, ParsingContext context) : base(context)
        {
            this.m_dataObject = dataObject;
        }

        /// <summary>
        /// Handles a node of the given name
        /// </summary>
        /// <param name="reader">The <see cref="XmlReader"/>.</param>
        public override void HandleNode(XmlReader reader)
        {
            switch (reader.LocalName)
            {
                case "color":
                    {
                        HandleEponymousNode(reader);
                        break;
                    }
            }

            return;
        }

        /// <summary>
        /// Handles the eponymous node: at its end (or if it is empty) completes work and sets
        /// IsFinished to true.
        /// </summary>
        /// <param name="reader">The reader.</param>
        private void HandleEponymousNode(XmlReader reader)
        {
            // Completion happens at the end element, or at once for a self-closing w:color, which
            // is the usual form; the start tag of a non-empty element does nothing.
            if  (reader.IsStartElement() == false || reader.IsEmptyElement == true)
                {
                    PostProcess(reader);
                    this.AddCompletedObject(this.m_dataObject);
                    this.IsFinished = true;
                    // Cleared after hand-off so that a later call cannot add or change the same
                    // object again.
                    this.m_dataObject = null;
                }
        }

        /// <summary>
        /// Handles the callback to signal that the subconsumer is done.  In this node
        /// we do NOTHING.
        /// </summary>
        /// <param name="subConsumerOutput">Unused</param>
        public override void OnSubConsumerComplete(object subConsumerOutput)
        {
            // we don't have any subconsumers, so we can just return
            return;
        }
    }
}
