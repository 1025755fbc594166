/*
 * Static helpers for a mutual fund order plugin: protobuf-net conversion to and from byte arrays,
 * checks that gate modify and cancel actions on an order-book row's status text and product,
 * quantity and price arithmetic for purchase and redeem entry, and parsing of server reply
 * payloads. A reply's first byte is a status code, and its message may sit between two delimiter
 * characters. CheckForErrCode pulls that message through GetErrorMsg, then logs and shows it
 * through the shared MutualFundStores objects, which the order checks also use.
 */
using System;
using System.IO;
using System.Text;
using ProtoBuf;
using SyreVex;
using System.Windows;
using ProtoBuf.Meta;
using System.IO.Compression;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using System.Windows.Controls;
using OmsProtos;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

namespace MutualFundPlugin
{
    public static class MutualFundUtils
    {
        #region Protobuff Serialize & DeSerialize
        /// <summary>
        /// A null record and any serializer exception both give null, so callers cannot tell the
        /// two cases apart.
        /// </summary>
        public static byte[] ProtoSerialize<T>(T record) where T : class
        {
            if (null == record) 
                return null;

            try
            {
                using (var stream = new MemoryStream())
                {
                    Serializer.Serialize(stream, record);
                    return stream.ToArray();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Any exception, including the one MemoryStream throws for a null array, is swallowed and
        /// gives default(T).
        /// </summary>
        public static T ProtoDeSerializer<T>(byte[] record)
        {
            try
            {
                using (var stream = new MemoryStream(record))
                {
                    return (T)Convert.ChangeType(Serializer.Deserialize(typeof(T), stream), typeof(T));
                }

            }
            catch (Exception)
            {
                return default(T);
            }
        }

        #endregion

        #region Helper-Method

        /// <summary>
        /// The "$" placeholder is swapped for the label before logging, e.g. order number 123 logs
        /// "MF Order Received! NorenOrderNum: 123".
        /// </summary>
        public static void BuildOrderAckMsg(OrderAck orderAck)
        {
           
            var oMsg = new StringBuilder();
            if (null == orderAck)
                return;

            oMsg.Append("MF Order Received!");
            oMsg.Append("$" + orderAck.NorenOrdNum);

            var strLog = oMsg.ToString().Replace("$", " NorenOrderNum: ");
            MutualFundStores.uftactions.AddLog(strLog, "ORDER", SyreVex.ApiConstants.LogMsgType.INFO);

        }

        /// <summary>
        /// Status matching is exact string equality against the plugin descriptions and the literal
        /// "Payment Pending", so any other text blocks the modify. A null item returns false
        /// without showing a message.
        /// </summary>
        public static bool IsModifyOrderAllowed(MFOrderBookItem obItem, bool bShowErrMsg = true)
        {
            var bAllow = false;
            if (null == obItem)
                return bAllow;

            if (obItem.UIStatus == ApiConstants.GetPluginDescription(ApiConstants.OrderStatus.eTRIGGER_AWAITING) ||
                obItem.UIStatus == ApiConstants.GetPluginDescription(ApiConstants.OrderStatus.eOPEN) ||
                obItem.UIStatus == "Payment Pending")
            {
                bAllow = true;
            }

            if (!bAllow && bShowErrMsg)
                MutualFundStores.uftactions.ShowMessageBox(null, "Invalid Action", "Please select open order to modify.", ApiConstants.IconType.Error);

            return bAllow;
        }

        /// <summary>
        /// A null item returns false without setting strErr or showing anything. strErr is written
        /// only on failure, so on success the caller's value is left as it was.
        /// </summary>
        public static bool IsCancelOrderAllowed(MFOrderBookItem obItem, ref string strErr, bool bShowErrMsg = true, bool bAddLog = true)
        {
            var bSuccess = true;

            if (null == obItem)
                return false;

            if( obItem.UIStatus != ApiConstants.GetPluginDescription(ApiConstants.OrderStatus.eTRIGGER_AWAITING) &&
                obItem.UIStatus != ApiConstants.GetPluginDescription(ApiConstants.OrderStatus.eOPEN) &&
                obItem.UIStatus != "Payment Pending")
            {
                bSuccess = false;
                strErr = "OrderNum " + obItem.OrderNum + " : Is not open to cancel.";
                if (bAddLog)
                    MutualFundStores.NorenApi.Noren_AddToLog(strErr, "");
            }

            else if (obItem.Product == MutualFundStores.uftactions.GetProdUiAliasName("H")
                        || obItem.Product == MutualFundStores.uftactions.GetProdUiAliasName("B"))
            {
                    bSuccess = false;
                    strErr = "OrderNum " + obItem.OrderNum + " : Orders for " + obItem.Product + " Product can not be cancelled.";
                    if (bAddLog)
                        MutualFundStores.NorenApi.Noren_AddToLog(strErr, "");
            }

            if (!bSuccess && bShowErrMsg)
                MutualFundStores.uftactions.ShowMessageBox(null, "Invalid Action", strErr, ApiConstants.IconType.Error);

            return bSuccess;
        }


        /// <summary>
        /// Each value is int.MaxValue (2147483647) scaled down by the precision, e.g. precision 3
        /// gives 2147483.647. Any other precision gives 0.
        /// </summary>
        internal static double GetATO(int iPreci)
        {
            var dQty = 0.0;

            if (iPreci == 2)
                dQty = 21474836.47;

            else if (iPreci == 3)
                dQty = 2147483.647;

            else if (iPreci == 4)
                dQty = 214748.3647;

            return dQty;
        }

        /// <summary>
        /// The cast truncates toward zero: amount 5000, NAV 12.5 and precision 1000 give 400 × 1000
        /// = 400000. A zero NAV gives 0.
        /// </summary>
        public static long GetPurchaseQtyToFill(double Nav, double QtyPrec, double Amount)
        {
            long dQty = 0;
            if (Nav != 0)
            {
                dQty = (long)((Amount / Nav) * QtyPrec);
            }

            return dQty;
        }

        /// <summary>
        /// The value is quantity times NAV, and a zero NAV gives 0 before GeneralConvertor converts
        /// the rupee amount to paisa for the scrip.
        /// </summary>
        public static long GetRedeemPriceToFill(double Nav, double decprecision, double Qty, ScripData scripdata)
        {
            double dPrice = 0;
            if (Nav != 0)
            {
                dPrice = (Qty * Nav);
            }

            return GeneralConvertor.ConvertRupeesToPaisa(dPrice, scripdata);

        }

        /// <summary>
        /// Reverses a ×1000 scaling, e.g. 400000 becomes 400.
        /// </summary>
        public static double GetActualQty(double qtytofill)
        {
            return ( qtytofill / 1000.0);
        }

        /// <summary>
        /// Each byte is cast straight to a char, so only single-byte text comes through intact.
        /// Only the first delimited section is returned, e.g. 2"Invalid scrip" gives Invalid scrip.
        /// The result is null when no opening delimiter exists.
        /// </summary>
        public static string GetErrorMsg(byte[] Payload, char LSeperator = '\"', char RSeperator = '\"')
        {
            const int MaxLen = 512;
            var charBuffer = new char[MaxLen];

            for (int iIndex = 0; iIndex < Payload.Length; iIndex++)
            {
                //If not match the character continue
                if (Payload[iIndex] != LSeperator)
                    continue;
                var actualEmailLen = 0;
                //If everytime we got the character then move forward
                while (++iIndex < Payload.Length && Payload[iIndex] != RSeperator && actualEmailLen < MaxLen)
                {
                    charBuffer[actualEmailLen] = (char)Payload[iIndex];
                    actualEmailLen++;
                   
                }

                return new string(charBuffer, 0, actualEmailLen);

            }


            return null;
        }

        /// <summary>
        /// Returns true only for an empty or null payload, or a first byte of space or '0'. Every
        /// other code returns false, even when no message is shown.
        /// </summary>
        public static bool CheckForErrCode(byte[] Payload, string strBroker = "REQUEST")
        {
            char cErrCode;
            var strErr = string.Empty;

            if (Payload == null || Payload.Length == 0)
                return true;

            cErrCode = (char)Payload[0];
            if (cErrCode == ' ' || cErrCode == '0')
                return true;

            strErr = GetErrorMsg(Payload);

            // Quoted text from the server takes precedence. The code table is a fallback, and
            // unlisted codes such as '5' leave strErr empty.
            if (string.IsNullOrEmpty(strErr) || string.IsNullOrWhiteSpace(strErr))
            {
                switch (cErrCode)
                {
                    case '1':
                        strErr = "Process Down";
                        break;
                    case '2':
                        strErr = "Invalid Input";
                        break;
                    case '3':
                        strErr = "Proto Serialize error";
                        break;
                    case '4':
                        strErr = "Misc error";
                        break;
                    case '6':
                        strErr = "Price not found";
                        break;
                    case '7':
                        strErr = "Risk Manager is Down";
                        break;
                    case '8':
                        strErr = "RED is under Reconcilation";
                        break;
                    default:
                        break;
                }
            }

            // A reply text of "no data" is not shown, but the method still returns false.
            if (!string.IsNullOrEmpty(strErr) && !string.IsNullOrWhiteSpace(strErr) && strErr != "no data")
            {
                MutualFundStores.NorenApi.Noren_AddToLog(strErr, strBroker);
                MutualFundStores.uftactions.ShowMessageBox(null, "Error", strErr, ApiConstants.IconType.Error);
            }
            return false;
        }


        #endregion


        #region String To Actual Gui Data


        /// <summary>
        /// TryParse sets the value to 0 when it fails, so null or unparseable text yields 0.0 under
        /// the current culture.
        /// </summary>
        public static Func<String, double> GetDoubleValue = (strInput) =>
        {
            try   
            {
                double dValue = 0.0;
                double.TryParse(strInput, out dValue);
                return dValue;
            }
            catch (Exception)
            {
                return 0.0;
            }
        };

        /// <summary>
        /// Failed or out-of-range input yields 0 in the same way as GetDoubleValue.
        /// </summary>
        public static Func<String, long> GetLongValue = (strInput) =>
        {
            try
            {
                Int64 lValue = 0;
                Int64.TryParse(strInput, out lValue);
                return lValue;
            }
            catch (Exception)
            {
                return 0;
            }
        };

        #endregion

    }
}
