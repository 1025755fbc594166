/*
 * A plain row of finance figures: a field name, a required first value, an optional second value
 * and a text note. Its font weight is exposed through get and set methods, not a property. The
 * constructor makes the row bold when the field name is null or empty, and every other row starts
 * at normal weight unless SetFontWeight changes it later.
 */
using System.Windows;

namespace SyvaDex
{
    public sealed class FinanceData
    {
        /// <summary>
        /// The empty-name check runs after the fields are assigned, so only the name passed in
        /// decides the initial weight.
        /// </summary>
        public FinanceData(string strFieldName, double strY1Value, double? strY2Value, string About)
        {
            this.strFieldName = strFieldName;
            this.strY1Value = strY1Value;
            this.strY2Value = strY2Value;
            this.About = About;

            if (string.IsNullOrEmpty(strFieldName))
                SetFontWeight(FontWeights.Bold);
        }

        private string _strFieldName;

        public string strFieldName
        {
            get { return _strFieldName; }
            set { _strFieldName = value; }
        }

        private double _strY1Value;

        public double strY1Value
        {
            get { return _strY1Value; }
            set { _strY1Value = value; }
        }

        private double? _strY2Value;

        public double? strY2Value
        {
            get { return _strY2Value; }
            set { _strY2Value = value; }
        }

        private string _About;

        public string About
        {
            get { return _About; }
            set { _About = value; }
        }

        FontWeight _FontWeight = FontWeights.Normal;

        public FontWeight GetFontWeight()
        {
            return _FontWeight;
        }

        public void SetFontWeight(FontWeight fontWeight)
        {
            _FontWeight = fontWeight;
        }
    }
}
