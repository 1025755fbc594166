/*
 * Holds a column's header and a field name made by prefixing the header with "d.", so a header
 * "LTP" gives "d.LTP".
 */
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;

namespace SyvaDex
{
    public sealed class GridColumn
    {
        private string _header;
        private string _fieldName;

        public GridColumn(string _header)
        {
            this.Header = _header;
            this.FieldName = "d." + _header;
        }

        public string Header { get => _header; set => _header = value; }
        public string FieldName { get => _fieldName; set => _fieldName = value; }
    }
}
