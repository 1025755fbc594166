/*
 * Supplies values to the position conversion grid as a WPF IValueConverter whose converter
 * parameter is an integer field id choosing what to return. Most ids read the PositionsItem bound
 * as the value. They take its carry-forward figure when the shared view model's
 * SelectedConversionType is "CF", and its day figure otherwise. Some ids return quantities, some
 * return amounts or average prices formatted to the scrip's precision, and others return only the
 * name of the field that fits the chosen mode. Id 11 also writes quantity text and a MsgFlag into
 * the view model, so evaluating that binding changes state. Converting back is not supported.
 */
using System.Windows.Controls;
using System.Windows.Data;
using SyvaDex.UFT_Stores;
using SyreVex;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using System.Windows;

namespace SyvaDex
{
    public sealed class PositionConversionCommonConverterClass : IValueConverter
    {
        public PositionConversionCommonConverterClass()
        {
        }

        public Object Convert(Object value, Type targetType, Object property, System.Globalization.CultureInfo culture)
        {
            PositionConversionViewModel? positionsStore = NorenStores.positionConversionViewModel;
            PositionsItem? posItem = null;
            // The converter parameter must be a boxed int, because unboxing any other type, such
            // as a plain string parameter, throws InvalidCastException.
            int fieldId = (int)property;

            // Id 12 formats the raw value itself and needs neither the item nor the store. Every
            // other id needs a PositionsItem and a non-null view model, and returns null when
            // either is missing.
            if (fieldId != 12)
            {
                posItem = value as PositionsItem;

                if (posItem is null || positionsStore is null)
                {
                    return null;
                }
            }

            switch (fieldId)
            {
                case 1:
                    {
                        // The mode test is an exact match with "CF". Any other value, including
                        // null, picks the day figures.
                        if (positionsStore.SelectedConversionType == "CF")
                        {
                            return posItem.CfBuyQty;
                        }
                        else
                        {
                            return posItem.DayBuyQty;
                        }
                    }

                case 2:
                    {
                        if (positionsStore.SelectedConversionType == "CF")
                        {
                            return posItem.CfSellQty;
                        }
                        else
                        {
                            return posItem.DaySellQty;
                        }
                    }

                case 3:
                    {
                        double qty = 0.0;
                        // Two decimals are used when the item has no mwItem or ScripInfo, and
                        // Math.Abs stops a negative precision from reaching the format string.
                        int preciPoints = 2;
                        if (posItem.mwItem is not null && posItem.mwItem.ScripInfo is not null)
                        {
                            preciPoints = posItem.mwItem.ScripInfo.PreciPoints;
                        }
                        if (positionsStore.SelectedConversionType == "CF")
                        {
                            qty = posItem.CfBuyAmt;
                        }
                        else
                        {
                            qty = posItem.DayBuyAmt;
                        }
                        // With PreciPoints 4 and an amount of 1234.5, the format becomes "{0:F4}"
                        // and yields "1234.5000", using the current culture's decimal separator.
                        return string.Format("{0:F" + Math.Abs(preciPoints).ToString() + "}", qty);
                    }

                case 4:
                    {
                        double qty = 0.0;
                        int preciPoints = 2;
                        if (posItem.mwItem is not null && posItem.mwItem.ScripInfo is not null)
                        {
                            preciPoints = posItem.mwItem.ScripInfo.PreciPoints;
                        }

                        if (positionsStore.SelectedConversionType == "CF")
                        {
                            qty = posItem.CfSellAmt;
                        }
                        else
                        {
                            qty = posItem.DaySellAmt;
                        }
                        return string.Format("{0:F" + Math.Abs(preciPoints).ToString() + "}", qty);
                    }

                // Ids 5 to 10 return only a field name for the current mode, not a value. They
                // still need a non-null item, because the null check above covers them.
                case 5:
                    {
                        if (positionsStore.SelectedConversionType == "CF")
                        {
                            return "CFNetQty";
                        }
                        else
                        {
                            return "DayNetQty";
                        }
                    }

                case 6:
                    {
                        if (positionsStore.SelectedConversionType == "CF")
                        {
                            return "CFNetAmt";
                        }
                        else
                        {
                            return "DayNetAmt";
                        }
                    }

                case 7:
                    {
                        if (positionsStore.SelectedConversionType == "CF")
                        {
                            return "CFSellValue";
                        }
                        else
                        {
                            return "DaySellValue";
                        }
                    }

                case 8:
                    {
                        if (positionsStore.SelectedConversionType == "CF")
                        {
                            return "CFBuyValue";
                        }
                        else
                        {
                            return "DayBuyValue";
                        }
                    }


                case 9:
                    {
                        if (positionsStore.SelectedConversionType == "CF")
                        {
                            return "CFNetValue";
                        }
                        else
                        {
                            return "DayNetValue";
                        }
                    }

                case 10:
                    {
                        if (positionsStore.SelectedConversionType == "CF")
                        {
                            return "CFBuyAmt";
                        }
                        else
                        {
                            return "DayBuyAmt";
                        }
                    }

                case 11:
                    {
                        if (positionsStore.SelectedConversionType == "CF")
                        {
                            // Quantity text here comes from the view model's CurrentPositon, not
                            // from the bound item. MsgFlag records the case: 1 for day buy, 2 for
                            // CF buy, 3 for day sell and 4 for CF sell.
                            if (positionsStore.IsSell)
                            {
                                // For example, in CF mode with IsSell set, CfSellQty is copied
                                // into both StrQuantity and StrSelectedQty, MsgFlag becomes 4 and
                                // "CFSellQty" is returned. This happens again each time the
                                // binding is evaluated.
                                positionsStore.StrQuantity = positionsStore.CurrentPositon.CfSellQty.ToString();
                                positionsStore.StrSelectedQty = positionsStore.StrQuantity;
                                positionsStore.MsgFlag = 4;
                                return "CFSellQty";
                            }
                            else
                            {
                                positionsStore.StrQuantity = positionsStore.CurrentPositon.CfBuyQty.ToString();
                                positionsStore.StrSelectedQty = positionsStore.StrQuantity;
                                positionsStore.MsgFlag = 2;
                                return "CFBuyQty";
                            }
                        }
                        else
                        {
                            if (positionsStore.IsSell)
                            {
                                positionsStore.StrQuantity = positionsStore.CurrentPositon.DaySellQty.ToString();
                                positionsStore.StrSelectedQty = positionsStore.StrQuantity;
                                positionsStore.MsgFlag = 3;
                                return "DaySellQty";
                            }
                            else
                            {
                                positionsStore.StrQuantity = positionsStore.CurrentPositon.DayBuyQty.ToString();
                                positionsStore.StrSelectedQty = positionsStore.StrQuantity;
                                positionsStore.MsgFlag = 1;
                                return "DayBuyQty";
                            }
                        }
                    }

                case 12:
                    {
                        // Null, empty and "0" text are all shown as "-". For example, an int 0
                        // gives "0" and so shows "-", while "0.5" is shown unchanged.
                        if (value is not null)
                        {
                            if (string.IsNullOrEmpty(value.ToString()) || value.ToString() == "0")
                            {
                                return "-";
                            }
                            else
                                return value.ToString();
                        }

                        return "-";
                    }

                case 13:
                    {
                        // Ids 13 and 14 return the buy and sell average prices, respectively,
                        // using the same precision rule and mode choice as the amounts.
                        double avg = 0.0;
                        int preciPoints = 2;
                        if (posItem.mwItem is not null && posItem.mwItem.ScripInfo is not null)
                        {
                            preciPoints = posItem.mwItem.ScripInfo.PreciPoints;
                        }
                        if (positionsStore.SelectedConversionType == "CF")
                        {
                            avg = posItem.CFBuyAvgPrice;
                        }
                        else
                        {
                            avg = posItem.DayBuyAvgPrice;
                        }
                        return string.Format("{0:F" + Math.Abs(preciPoints).ToString() + "}", avg);
                    }


                case 14:
                    {
                        double avg = 0.0;
                        int preciPoints = 2;
                        if (posItem.mwItem is not null && posItem.mwItem.ScripInfo is not null)
                        {
                            preciPoints = posItem.mwItem.ScripInfo.PreciPoints;
                        }
                        if (positionsStore.SelectedConversionType == "CF")
                        {
                            avg = posItem.CFSellAvgPrice;
                        }
                        else
                        {
                            avg = posItem.DaySellAvgPrice;
                        }
                        return string.Format("{0:F" + Math.Abs(preciPoints).ToString() + "}", avg);
                    }

                default:
                        // Any id outside 1 to 14 yields null, which leaves the bound cell empty.
                        return null;
            }

        }

        /// <summary>
        /// This always throws, so any binding that uses this converter has to stay one-way.
        /// </summary>
        public Object? ConvertBack(Object value, Type targetType, Object property, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
