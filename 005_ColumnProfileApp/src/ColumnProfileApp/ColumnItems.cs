/*
 * Plain data holder that groups a column's number, name, header and visible-index strings with the
 * XML nodes they were read from and an integer column index.
 */
using System.Xml;

namespace ColumnProfileApp
{
    public class ColumnItems
    {
        public string ColumnNo { get; set; }

        public string ColumnName { get; set; }

        public string Header { get; set; }

        public string visibleindex { get; set; }

        public XmlNode Fieldnode { get; set; }
        public XmlNode columnNode { get; set; }
        public XmlNode HeaderNode { get; set; }
        public XmlNode VisibleIndex { get; set; }
        public XmlNode VisibilityNode { get; set; }

        public int columnindex { get; set; }
    }
}
