/*
 * Two XAML value converters translate product text between the two forms
 * ExchProd_Data.ConvertProduct offers: ProductAlias converts toward the alias form and ProductLib
 * toward product names. Each one's ConvertBack reverses its own Convert, so the two are mirrors of
 * each other. ProductClass is a plain holder for a product name and id.
 */
namespace SyvaDex
{
    using SyreVex;
    using System;
    using System.Windows.Data;
    
    public sealed class ProductAlias : IValueConverter
    {
        public ProductAlias()
        {
        }

        /// <summary>
        /// The value is turned into text with ToString before conversion, so a null value throws
        /// here.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ExchProd_Data.ConvertProduct(value.ToString(), MilaBex.NorenConstants.UFTDataForm.NormalDatasetProductAlias);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ExchProd_Data.ConvertProduct(value.ToString(), MilaBex.NorenConstants.UFTDataForm.ProductNames);
        }
    }

    public sealed class ProductLib : IValueConverter
    {

        public ProductLib()
        {
        }

        /// <summary>
        /// Mirror of ProductAlias, with the target forms of Convert and ConvertBack swapped.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ExchProd_Data.ConvertProduct(value.ToString(), MilaBex.NorenConstants.UFTDataForm.ProductNames);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ExchProd_Data.ConvertProduct(value.ToString(), MilaBex.NorenConstants.UFTDataForm.NormalDatasetProductAlias);
        }
    }
    public sealed class ProductClass
    {
        private string productNameStr;
        private int productIDInt;
        public ProductClass()
        { }
        public string ProductName
        {
            get { return productNameStr; }
            set { this.productNameStr = value; }
        }
        public int Id
        {
            get { return productIDInt; }
            set { this.productIDInt = value; }
        }
    }
}
