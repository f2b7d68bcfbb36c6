namespace Taldetix.Fcs.Base
{
    /// <summary>
    /// Non-destination start or end element, which is what IsModifier reports.
    /// </summary>
    public abstract class ModifierElement : HasContentsElement
    {
        protected ModifierElement(DocElementTypes type, bool bStart)
            : base(type, false, bStart)
        {
        }
    }
}
