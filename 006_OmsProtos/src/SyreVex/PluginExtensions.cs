using System;
using System.Text;
using System.Text.Json;

namespace SyreVex
{
    /// <summary>
    /// Extension helpers for the plug-ins' request and reply code.
    /// </summary>
    public static class PluginExtensions
    {
        /// <summary>
        /// The description of the TEnum member numbered value (see ApiConstants.GetPluginDescription).
        /// </summary>
        public static string GetPluginDescription<TEnum>(this int value) where TEnum : struct, Enum
        {
            return ApiConstants.GetPluginDescription((Enum)Enum.ToObject(typeof(TEnum), value));
        }

        /// <summary>
        /// The screen text of a transaction type code ("B" is BUY, "S" is SELL); the code means the
        /// same on every exchange.
        /// </summary>
        public static string GetPluginDescription(this string transType, string exchange)
        {
            return GeneralConvertor.GetUITransType(transType);
        }

        /// <summary>
        /// The object as JSON text in UTF-8, the form JSON requests travel in.
        /// </summary>
        public static byte[] JsonSerializeAsBytes(this object value)
        {
            return JsonSerializer.SerializeToUtf8Bytes(value, value?.GetType() ?? typeof(object));
        }

        public static string UTF8ByteToString(this byte[] bytes)
        {
            return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes);
        }
    }
}
