/*
 * Round-trips compare options from JSON to the semicolon-separated text form and back, checking
 * that no option is lost.
 */
using NUnit.Framework;
using Taldetix.FCS.Base;

namespace TestCompareProxy
{
    [TestFixture]
    public class RenderingSetTests
    {
        /// <summary>
        /// The RenderingSet endpoint takes the options as JSON and answers the .set text
        /// (CompareOptions.ToString); the comparer loads that text back.
        /// </summary>
        [Test]
        public void TestJsonToSetTextAndBack()
        {
            var options = CompareOptions.Parse("{\"CompareHeaderAndFooters\":false,\"CompareTextBoxContent\":false,\"InsertionTextColor\":\"Red\",\"RenderingSetName\":\"Legal\"}");
            var text = options.ToString();

            StringAssert.Contains("Compare Headers/Footers=0;", text);
            // A false CompareTextBoxContent is written inverted, as Ignore Text Boxes=1.
            StringAssert.Contains("Ignore Text Boxes=1;", text);
            // The colour name Red is written as the number 255.
            StringAssert.Contains("Inserted Text Color=255;", text);
            StringAssert.Contains("Rendering Set Name=Legal;", text);

            var reread = CompareOptions.Parse(text);
            Assert.IsFalse(reread.CompareHeaderAndFooters);
            Assert.IsFalse(reread.CompareTextBoxContent);
            Assert.AreEqual("Legal", reread.RenderingSetName);
            // Matching both the JSON and the text forms shows the reparse kept every option, not
            // just the three checked above.
            Assert.AreEqual(options.ToJson(), reread.ToJson());
            Assert.AreEqual(text, reread.ToString());
        }
    }
}
