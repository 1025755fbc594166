namespace MilaBex
{
    /// <summary>
    /// The string table the POV algo order entry of the terminal names (another build's resource
    /// strings). Values the entry compares, sends or uses as a key are the codes MilaBex already
    /// holds (sides, price type, validity) or their own name; the texts only shown to the user are
    /// placeholders made from their name, as the terminal's other string tables are.
    /// </summary>
    public static class ResourceString
    {
        // Compared with the entry's transaction type and shown on its button and title.
        public const string Buy = NorenConstants.TransactionTypeBuy;
        public const string Sell = NorenConstants.TransactionTypeSell;
        public const string PriceTypeMarket = NorenConstants.PriceTypeMarket;
        public const string ValidityDay = NorenConstants.OrderDurationDAY;
        // The option type the entry refuses, and the log source of its replies.
        public const string IN = nameof(IN);
        public const string AlgoPOV = nameof(AlgoPOV);
        // The scrip search keys of a buy and a sell entry (the averaging entry's "SPOS" and "BUY").
        public const string POV_Challenge = "SPOS";
        public const string POV_Target = "BUY";

        public const string Modify = "#ResourceString.Modify";
        public const string Quantity = "#ResourceString.Quantity";
        public const string Reason = "#ResourceString.Reason";
        public const string Validation_Failed = "#ResourceString.Validation_Failed";
        public const string Please_select_Exchange = "#ResourceString.Please_select_Exchange";
        public const string Please_select_Exchange_in_Orderentry = "#ResourceString.Please_select_Exchange_in_Orderentry";
        public const string Please_select_Account_ID = "#ResourceString.Please_select_Account_ID";
        public const string there_is_no_permission_for_AlgoPOV_action = "#ResourceString.there_is_no_permission_for_AlgoPOV_action";
        public const string please_select_another_Exchange = "#ResourceString.please_select_another_Exchange";
        public const string Script_is_not_properly_loaded__Please_reselect = "#ResourceString.Script_is_not_properly_loaded__Please_reselect";
        public const string End_Time_cannot_be_earlier_than_Current_Time = "#ResourceString.End_Time_cannot_be_earlier_than_Current_Time";
        public const string Start_Value_cannot_be_greater_than_End_Value = "#ResourceString.Start_Value_cannot_be_greater_than_End_Value";
        public const string Sell_Option_is_not_allowed_in_Commodity = "#ResourceString.Sell_Option_is_not_allowed_in_Commodity";
        public const string Only_Future_contracts_are_allowed_to_place_Order = "#ResourceString.Only_Future_contracts_are_allowed_to_place_Order";
        public const string must_select_product = "#ResourceString.must_select_product";
        public const string must_enter_atleast_one_pbs_details = "#ResourceString.must_enter_atleast_one_pbs_details";
        public const string Order_placed_successfull = "#ResourceString.Order_placed_successfull";
        public const string Order_rejected_with = "#ResourceString.Order_rejected_with";
        public const string Error_while_sending_Orders = "#ResourceString.Error_while_sending_Orders";
    }

    /// <summary>
    /// The participant codes of the POV entry's customer types: an employee order on BSE, an AU
    /// order (sent as NSE); the name is the code sent.
    /// </summary>
    public enum EmployeeType
    {
        BSE,
        NSE,
        AU,
    }

    public static partial class NorenConstants
    {
        /// <summary>
        /// Order codes the POV entry names: the sides as the order messages carry them, its order
        /// source, client and own-firm CustFirm (CustFirm_Str's "C" and "P"), and its auction price type.
        /// </summary>
        public static class Oms
        {
            public const string Buy = OrderActionTypeBuy;
            public const string Sell = OrderActionTypeSell;
            public const string POV = nameof(POV);
            public const string CF = "C";
            public const string PR = "P";
            public const string AX = nameof(AX);
        }
    }
}
