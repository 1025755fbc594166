/*
 * Static helpers shared by the plugin: protobuf-net serialization of request and response
 * messages, conversions between Unix seconds and DateTime values, and a lot-size check on
 * quantities. The serializers and time helpers catch exceptions and return null, default, 0 or an
 * empty string, so callers must check those values instead of catching. ReqHandler uses
 * ProtoSerialize to build every request buffer it sends.
 */
using DevExpress.Xpf.Grid;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using static SyreVex.ApiConstants;

namespace EquitySipPlugin
{
    public static class EquityUtils
    {
        /* Unix timestamp is seconds past epoch */
        public static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
        /// <summary>
        /// Resolved once, when the type is first used; if the machine has no zone with this id,
        /// FindSystemTimeZoneById throws and every member of EquityUtils becomes unusable.
        /// </summary>
        public static TimeZoneInfo INDIAN_ZONE = TimeZoneInfo.FindSystemTimeZoneById("India Standard Time");
        public static TimeZoneInfo CURRENT_ZONE = TimeZoneInfo.FindSystemTimeZoneById(TimeZoneInfo.Local.Id);

        /// <summary>
        /// Returns null both for a null record and for any serializer failure, so callers cannot
        /// tell those two cases apart.
        /// </summary>
        public static byte[] ProtoSerialize<T>(T record) where T : class
        {
            if (null == record)
            {
                return null;
            }

            try
            {
                using (var stream = new MemoryStream())
                {
                    Serializer.Serialize(stream, record);
                    return stream.ToArray();
                }
            }
            catch (Exception )
            {
            }

            return null;
        }

        /// <summary>
        /// A null array makes the MemoryStream constructor throw, and that exception is caught, so
        /// both null input and bad bytes yield default(T).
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
            catch (Exception )
            {
            }
            return default(T);
        }

        

        /// <summary>
        /// Parses with the current culture, and the DateTimeOffset cast applies the local offset,
        /// so the same text gives different seconds on machines in different zones; a parse failure
        /// returns 0.
        /// </summary>
        public static long GetUnixTime(string strDateTime)
        {
            try
            {
                var date = (DateTimeOffset)Convert.ToDateTime(strDateTime);
                return date.ToUnixTimeSeconds();
            }
            catch (Exception )
            {
                
            }
            return 0;
        }

        public static DateTime FromUnixTime(long unixTime)
        {
            return epoch.AddSeconds(unixTime);
        }

        /// <summary>
        /// The epoch DateTime has Unspecified kind, so ConvertTimeFromUtc treats it as UTC before
        /// shifting to local time; the result is formatted with the current culture, and any
        /// failure gives an empty string.
        /// </summary>
        public static string GetTimeCurrentTimeZone(long lValue)
        {
            try
            {
                TimeZoneInfo local = TimeZoneInfo.FindSystemTimeZoneById(TimeZoneInfo.Local.Id);
                DateTime dt = FromUnixTime(lValue);
                DateTime datetime = TimeZoneInfo.ConvertTimeFromUtc(dt, local);
                return datetime.ToString();
            }
            catch 
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Shifts by (local offset − 5.5) hours before taking Unix seconds: with a 5.5-hour local
        /// offset the shift is 0, and with a 0-hour offset the result is 19800 seconds earlier.
        /// </summary>
        public static ulong GetConvertedTimeFromUTCToInd(DateTime StartDateSelected)
        {
            var LocalZoneOffset = TimeZoneInfo.Local.GetUtcOffset(StartDateSelected).TotalHours;
            return (ulong)(((DateTimeOffset)StartDateSelected.ToUniversalTime().AddHours(LocalZoneOffset - 5.5)).ToUnixTimeSeconds());
        }

        /// <summary>
        /// The checks run in order: a zero quantity or a null scrip fails, and a zero lot size or
        /// an exchange flagged by IsExchLoggedInLots passes. Otherwise the quantity must divide
        /// evenly, so qty 75 with lot 50 leaves 25 and fails, while qty 100 passes.
        /// </summary>
        public static bool ValidateQtyForLotSize(long lQty, ScripData scripData, string strAbt, Window Win = null, bool ShowErr = false, bool AddLog = false)
        {
            if (0 == lQty)
            {
                return false;
            }
            if (null == scripData)
            {
                return false;
            }
            // Returning here also keeps the modulo below from ever dividing by zero.
            if (0 == scripData.LotSize)
            {
                return true;
            }

            bool bLoggedInLots = ExchangePref.IsExchLoggedInLots(scripData.Exchange);
            if (bLoggedInLots)
                return true;

            if (0 != lQty % scripData.LotSize)
            {
                if (ShowErr | AddLog)
                {
                    string msg = strAbt + ": " + lQty + " should be multiple of LotSize: " + scripData.LotSize;
                    if (ShowErr)
                    {
                        EquitySipPluginStores.uftactions.ShowMessageBox(Win, "SIP", msg, IconType.Warning);
                    }
                    if (AddLog)
                    {
                        EquitySipPluginStores.NorenApi.Noren_AddToLog(msg);
                    }
                }
                return false;
            }
            return true;
        }


    }
}
