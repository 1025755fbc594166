using System;
using System.ComponentModel;
using System.Reflection;

namespace SyreVex
{
    /// <summary>
    /// Enums and keys shared by the host and the plug-ins. The numeric values cross the plug-in
    /// interface (the host casts them to its own enums), so keep them when adding members.
    /// </summary>
    public static class ApiConstants
    {
        public enum IconType
        {
            None = 0,
            Information = 1,
            Warning = 2,
            Error = 3,
            Question = 4,
        }

        public enum MsgBoxButtons
        {
            OK = 0,
            OKCancel = 1,
            YesNoCancel = 3,
            YesNo = 4,
        }

        /// <summary>
        /// What ShowMessageBoxDailog returns.
        /// </summary>
        public enum DialogResult
        {
            None = 0,
            Yes = 1,
            No = 2,
            Cancel = 3,
            OK = 4,
        }

        public enum LogMsgType
        {
            DEFAULT = 0,
            INFO = 1,
            ERROR = 2,
            SUCCESS = 3,
            RESPONSE = 4,
            Notification = 5,
            RawLog = 6,
        }

        /// <summary>
        /// Order states as the server numbers them in OrdStatus, ReportType and GuiStatus; the
        /// description is the text the books show.
        /// </summary>
        public enum OrderStatus
        {
            [Description("INVALID")] eINVALID = 0,
            [Description("PENDING")] ePENDING = 1,
            [Description("OPEN")] eOPEN = 2,
            [Description("TRIGGER_PENDING")] eTRIGGER_AWAITING = 3,
            [Description("COMPLETE")] eCOMPLETE = 4,
            [Description("CANCELED")] eCANCELED = 5,
            [Description("REJECTED")] eREJECTED = 6,
        }

        /// <summary>
        /// The requester's level, which decides the key of privilege-wide requests; the numbers
        /// are those IUFTActions.GetUserPrivilege returns (the host's user privilege).
        /// </summary>
        public enum RequestPrivilege
        {
            REQ_BROKER = 1,
            REQ_REGION = 2,
            REQ_BRANCH = 3,
            REQ_CLIENT = 5,
            REQ_USER = 6,
        }

        public enum EntityType
        {
            Account = 0,
            User = 1,
            Branch = 2,
            Region = 3,
            Dealer = 4,
        }

        /// <summary>
        /// How the host reads a watch property for a plug-in.
        /// </summary>
        public enum DataType
        {
            Default = 0,
            String = 1,
            Long = 2,
            Double = 3,
        }

        /// <summary>
        /// Which part of a basket (BLU) an algo order entry works on.
        /// </summary>
        public enum AlgoEntryMode
        {
            BASKET = 0,
            LINE = 1,
            EditLineUnder = 2,
            ModifyAlgoMsg = 3,
            ModifyLineOrders = 4,
            ModifyOneLineOrder = 5,
            TradeLineUnder = 6,
        }

        /// <summary>
        /// Kind of a basket (BLU) request or row.
        /// </summary>
        public enum BluType
        {
            BasketOrder = 0,
            LineOrder = 1,
            SubLine = 2,
            MutiLineLine = 3,
            Mixed = 4,
            NEW_BLU_AND_LINE_BULK_ORDER = 5,
            CANCEL_BLU_SINGLE = 6,
            CANCEL_LINE_BULK_LINE = 7,
            CANCEL_LINE_BULK_SUBLINE = 8,
        }

        /// <summary>
        /// The Description attribute of the enum member, or its name when it has none; a value
        /// with no member gives its number.
        /// </summary>
        public static string GetPluginDescription(Enum value)
        {
            if (value == null)
                return string.Empty;
            string name = value.ToString();
            FieldInfo field = value.GetType().GetField(name);
            if (field == null)
                return name;
            DescriptionAttribute attr = field.GetCustomAttribute<DescriptionAttribute>();
            return attr != null ? attr.Description : name;
        }
    }

    /// <summary>
    /// Exchange names as the search boxes take them.
    /// </summary>
    public static class Exch
    {
        public const string NSE = "NSE";
    }
}
