using System.Collections.Generic;
using System.Xml;
using SyvaDex;

namespace FrontEnd.Tests.SyvaDex
{
    /// <summary>
    /// The STYLE rules the HTML rich-text conversion applies (CssStylesheet).
    /// </summary>
    public class CssStylesheetTests
    {
        static XmlElement Html(string xml)
        {
            var document = new XmlDocument();
            document.LoadXml(xml);
            return document.DocumentElement;
        }

        static string StyleOf(CssStylesheet sheet, XmlElement element) => sheet.GetStyle(element.LocalName, new List<XmlElement> { element });

        [Fact]
        public void Style_sections_are_found_nested_without_comments_at_rules_and_with_split_selectors()
        {
            var html = Html("<html><head><style>@import url(x.css); /* note */ h1, h2 { font-weight:BOLD } p {color:red}</style></head>"
                + "<body><h2/><p/><div/></body></html>");
            var sheet = new CssStylesheet(html);
            var body = (XmlElement)html.LastChild;
            Assert.Equal("font-weight:bold", StyleOf(sheet, (XmlElement)body.ChildNodes[0]));
            Assert.Equal("color:red", StyleOf(sheet, (XmlElement)body.ChildNodes[1]));
            Assert.Null(StyleOf(sheet, (XmlElement)body.ChildNodes[2]));
        }

        [Fact]
        public void Class_and_id_selectors_match_the_whole_attribute_and_the_last_rule_wins()
        {
            var html = Html("<html><style>p.note {color:red} #top {color:blue} p.note {color:green}</style>"
                + "<p class='note'/><p class='note wide'/><div id='top'/></html>");
            var sheet = new CssStylesheet(html);
            Assert.Equal("color:green", StyleOf(sheet, (XmlElement)html.ChildNodes[1]));
            Assert.Null(StyleOf(sheet, (XmlElement)html.ChildNodes[2]));
            Assert.Equal("color:blue", StyleOf(sheet, (XmlElement)html.ChildNodes[3]));
        }
    }
}
