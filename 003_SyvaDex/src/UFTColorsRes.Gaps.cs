namespace SyvaDex {
    // The log colours UFTLogsModel reads by name (one per log message type, and the default input text),
    // looked up like the other colours of this resource class.
    public sealed partial class UFTColorsRes {
        public static string Sent => GetResourceManager().GetString(nameof(Sent), resourceCulture);
        public static string Recv => GetResourceManager().GetString(nameof(Recv), resourceCulture);
        public static string MTrade => GetResourceManager().GetString(nameof(MTrade), resourceCulture);
        public static string Warning => GetResourceManager().GetString(nameof(Warning), resourceCulture);
        public static string BOrder => GetResourceManager().GetString(nameof(BOrder), resourceCulture);
        public static string SOrder => GetResourceManager().GetString(nameof(SOrder), resourceCulture);
        public static string MOrder => GetResourceManager().GetString(nameof(MOrder), resourceCulture);
        public static string InputText => GetResourceManager().GetString(nameof(InputText), resourceCulture);
    }
}
