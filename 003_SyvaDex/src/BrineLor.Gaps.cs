/*
 * Adds static string properties to BrineLor of two kinds. Most read the class's ResourceManager
 * with a literal key and resourceCulture on every get, so their text follows whatever culture is
 * set at that moment and nothing is cached here. The rest return nameof of themselves, which the
 * compiler fixes, so they never touch a resource file. No member has a setter or reads another
 * member, so they can be read in any order. A GetString key with no entry for the culture or its
 * fallbacks comes back as null, and callers receive that null unchanged.
 */
namespace SyvaDex {
    /// <summary>
    ///   Resource strings the screens look up by name (the generator's convention: resource
    ///   key = property name) that the strongly-typed class above does not declare. The members
    ///   that only name a window to open (UFT_GCommands.OpenWindow keywords) are keys, not texts: each
    ///   holds its own name.
    /// </summary>
    public sealed partial class BrineLor {
        
        /// <summary>
        /// Each GetString member passes a string literal, not nameof. Renaming the property leaves
        /// its key unchanged, while editing only the literal points the property at another entry.
        /// For example, AddSelect reads the entry named "AddSelect".
        /// </summary>
        public static string AddSelect {
            get => ResourceManager.GetString("AddSelect", resourceCulture);
        }
        
        public static string AlgoNotEnabled {
            get => ResourceManager.GetString("AlgoNotEnabled", resourceCulture);
        }
        
        /// <summary>
        /// BluAlAct returns "BluAlAct" under every culture because nameof is resolved at compile
        /// time. Renaming this property therefore also changes the key it hands out.
        /// </summary>
        public static string BluAlAct {
            get => nameof(BluAlAct);
        }
        
        public static string BluHistory {
            get => nameof(BluHistory);
        }
        
        /// <summary>
        /// The trailing underscores belong to the name, so the value is "BluScripAlert__" with both
        /// of them, and it does not equal "BluScripAlert".
        /// </summary>
        public static string BluScripAlert__ {
            get => nameof(BluScripAlert__);
        }
        
        /// <summary>
        /// From here to the end the two kinds are mixed. Only the getter body shows which kind a
        /// member is, since every signature is the same public static string.
        /// </summary>
        public static string Blusafs {
            get => ResourceManager.GetString("Blusafs", resourceCulture);
        }
        
        public static string BsktMulty {
            get => ResourceManager.GetString("BsktMulty", resourceCulture);
        }
        
        /// <summary>
        /// BsktStatusModified, BsktStatusOpen and BsktStatusPending are three separate entries
        /// looked up one by one, so one of them can be null while the others resolve.
        /// </summary>
        public static string BsktStatusModified {
            get => ResourceManager.GetString("BsktStatusModified", resourceCulture);
        }
        
        public static string BsktStatusOpen {
            get => ResourceManager.GetString("BsktStatusOpen", resourceCulture);
        }
        
        public static string BsktStatusPending {
            get => ResourceManager.GetString("BsktStatusPending", resourceCulture);
        }
        
        /// <summary>
        /// CAPTION_Info and CAPTION_Question, like Error and Warning further down, give null rather
        /// than an exception when their key has no entry, so a caption built from them can come out
        /// empty.
        /// </summary>
        public static string CAPTION_Info {
            get => ResourceManager.GetString("CAPTION_Info", resourceCulture);
        }
        
        public static string CAPTION_Question {
            get => ResourceManager.GetString("CAPTION_Question", resourceCulture);
        }
        
        public static string CancelBaskethline {
            get => ResourceManager.GetString("CancelBaskethline", resourceCulture);
        }
        
        public static string CancelManualFill {
            get => ResourceManager.GetString("CancelManualFill", resourceCulture);
        }
        
        public static string CaptCanConOr {
            get => ResourceManager.GetString("CaptCanConOr", resourceCulture);
        }
        
        public static string CaptCanConOrs1 {
            get => ResourceManager.GetString("CaptCanConOrs1", resourceCulture);
        }
        
        public static string CaptCanConOrs2 {
            get => ResourceManager.GetString("CaptCanConOrs2", resourceCulture);
        }
        
        public static string CaptureLogValue {
            get => ResourceManager.GetString("CaptureLogValue", resourceCulture);
        }
        
        /// <summary>
        /// Each Clr stem has three keys: the bare stem plus Color1 and Color2, here "ClrAlert",
        /// "ClrAlertColor1" and "ClrAlertColor2". The same triple repeats for the buy, sell,
        /// cancel, rejected and trade-modify stems down to ClrTradeModifySellColor2, and each key
        /// is an independent lookup.
        /// </summary>
        public static string ClrAlert {
            get => ResourceManager.GetString("ClrAlert", resourceCulture);
        }
        
        public static string ClrAlertColor1 {
            get => ResourceManager.GetString("ClrAlertColor1", resourceCulture);
        }
        
        public static string ClrAlertColor2 {
            get => ResourceManager.GetString("ClrAlertColor2", resourceCulture);
        }
        
        public static string ClrBuyOrder {
            get => ResourceManager.GetString("ClrBuyOrder", resourceCulture);
        }
        
        public static string ClrBuyOrderColor1 {
            get => ResourceManager.GetString("ClrBuyOrderColor1", resourceCulture);
        }
        
        public static string ClrBuyOrderColor2 {
            get => ResourceManager.GetString("ClrBuyOrderColor2", resourceCulture);
        }
        
        public static string ClrBuyTrade {
            get => ResourceManager.GetString("ClrBuyTrade", resourceCulture);
        }
        
        public static string ClrBuyTradeColor1 {
            get => ResourceManager.GetString("ClrBuyTradeColor1", resourceCulture);
        }
        
        public static string ClrBuyTradeColor2 {
            get => ResourceManager.GetString("ClrBuyTradeColor2", resourceCulture);
        }
        
        public static string ClrCancelOrder {
            get => ResourceManager.GetString("ClrCancelOrder", resourceCulture);
        }
        
        public static string ClrCancelOrderColor1 {
            get => ResourceManager.GetString("ClrCancelOrderColor1", resourceCulture);
        }
        
        public static string ClrCancelOrderColor2 {
            get => ResourceManager.GetString("ClrCancelOrderColor2", resourceCulture);
        }
        
        public static string ClrRejectedOrder {
            get => ResourceManager.GetString("ClrRejectedOrder", resourceCulture);
        }
        
        public static string ClrRejectedOrderColor1 {
            get => ResourceManager.GetString("ClrRejectedOrderColor1", resourceCulture);
        }
        
        public static string ClrRejectedOrderColor2 {
            get => ResourceManager.GetString("ClrRejectedOrderColor2", resourceCulture);
        }
        
        public static string ClrSellOrder {
            get => ResourceManager.GetString("ClrSellOrder", resourceCulture);
        }
        
        public static string ClrSellOrderColor1 {
            get => ResourceManager.GetString("ClrSellOrderColor1", resourceCulture);
        }
        
        public static string ClrSellOrderColor2 {
            get => ResourceManager.GetString("ClrSellOrderColor2", resourceCulture);
        }
        
        public static string ClrSellTrade {
            get => ResourceManager.GetString("ClrSellTrade", resourceCulture);
        }
        
        public static string ClrSellTradeColor1 {
            get => ResourceManager.GetString("ClrSellTradeColor1", resourceCulture);
        }
        
        public static string ClrSellTradeColor2 {
            get => ResourceManager.GetString("ClrSellTradeColor2", resourceCulture);
        }
        
        public static string ClrTradeModifyBuy {
            get => ResourceManager.GetString("ClrTradeModifyBuy", resourceCulture);
        }
        
        public static string ClrTradeModifyBuyColor1 {
            get => ResourceManager.GetString("ClrTradeModifyBuyColor1", resourceCulture);
        }
        
        public static string ClrTradeModifyBuyColor2 {
            get => ResourceManager.GetString("ClrTradeModifyBuyColor2", resourceCulture);
        }
        
        public static string ClrTradeModifySell {
            get => ResourceManager.GetString("ClrTradeModifySell", resourceCulture);
        }
        
        public static string ClrTradeModifySellColor1 {
            get => ResourceManager.GetString("ClrTradeModifySellColor1", resourceCulture);
        }
        
        public static string ClrTradeModifySellColor2 {
            get => ResourceManager.GetString("ClrTradeModifySellColor2", resourceCulture);
        }
        
        /// <summary>
        /// The casing is kept exactly, so the value is "CreateManlFIllBook" with capital F and I,
        /// and an ordinal comparison against another casing would not match it.
        /// </summary>
        public static string CreateManlFIllBook {
            get => nameof(CreateManlFIllBook);
        }
        
        public static string CreateNewLine {
            get => ResourceManager.GetString("CreateNewLine", resourceCulture);
        }
        
        /// <summary>
        /// CustomBasketGroup is a name-only member placed between lookups. Moving it or re-sorting
        /// the file changes nothing, because no member depends on its position.
        /// </summary>
        public static string CustomBasketGroup {
            get => nameof(CustomBasketGroup);
        }
        
        public static string DefaultSeverity {
            get => ResourceManager.GetString("DefaultSeverity", resourceCulture);
        }
        
        public static string EnableBluDisableBaseFilter {
            get => ResourceManager.GetString("EnableBluDisableBaseFilter", resourceCulture);
        }
        
        public static string Error {
            get => ResourceManager.GetString("Error", resourceCulture);
        }
        
        public static string ExeMultiPriceModify {
            get => nameof(ExeMultiPriceModify);
        }
        
        public static string ExeNFOManlFIll {
            get => nameof(ExeNFOManlFIll);
        }
        
        public static string FillRemove {
            get => ResourceManager.GetString("FillRemove", resourceCulture);
        }
        
        /// <summary>
        /// LogFileExtension, LogFilePrefix, LogLineEnd, LogSeparator and LogTimeFormat come from
        /// the resources just like the display texts. They can therefore differ by resourceCulture
        /// wherever culture-specific entries exist for them.
        /// </summary>
        public static string LogFileExtension {
            get => ResourceManager.GetString("LogFileExtension", resourceCulture);
        }
        
        public static string LogFilePrefix {
            get => ResourceManager.GetString("LogFilePrefix", resourceCulture);
        }
        
        public static string LogLineEnd {
            get => ResourceManager.GetString("LogLineEnd", resourceCulture);
        }
        
        public static string LogSeparator {
            get => ResourceManager.GetString("LogSeparator", resourceCulture);
        }
        
        public static string LogTimeFormat {
            get => ResourceManager.GetString("LogTimeFormat", resourceCulture);
        }
        
        public static string LogoffMessage {
            get => ResourceManager.GetString("LogoffMessage", resourceCulture);
        }
        
        public static string LongFormat {
            get => ResourceManager.GetString("LongFormat", resourceCulture);
        }
        
        /// <summary>
        /// MODFLStr and MnMnlFil return their own short names. The getter body decides that no
        /// resource is read, not the Str suffix or any other part of the name.
        /// </summary>
        public static string MODFLStr {
            get => nameof(MODFLStr);
        }
        
        public static string MnMnlFil {
            get => nameof(MnMnlFil);
        }
        
        public static string MnuSelectBskt {
            get => ResourceManager.GetString("MnuSelectBskt", resourceCulture);
        }
        
        public static string MnuSelectLines {
            get => ResourceManager.GetString("MnuSelectLines", resourceCulture);
        }
        
        /// <summary>
        /// The literal repeats the property's spelling, so the resource entry must be named
        /// "MnuSelectSignleLines" exactly for the lookup to return text.
        /// </summary>
        public static string MnuSelectSignleLines {
            get => ResourceManager.GetString("MnuSelectSignleLines", resourceCulture);
        }
        
        public static string ModifyBasketLine {
            get => ResourceManager.GetString("ModifyBasketLine", resourceCulture);
        }
        
        public static string ModifyBsktQty {
            get => ResourceManager.GetString("ModifyBsktQty", resourceCulture);
        }
        
        public static string ModifyManualfill {
            get => ResourceManager.GetString("ModifyManualfill", resourceCulture);
        }
        
        public static string MsgBluScrpAlertTooltip {
            get => ResourceManager.GetString("MsgBluScrpAlertTooltip", resourceCulture);
        }
        
        public static string Multimodfly {
            get => ResourceManager.GetString("Multimodfly", resourceCulture);
        }
        
        public static string MultimodflyAll {
            get => ResourceManager.GetString("MultimodflyAll", resourceCulture);
        }
        
        /// <summary>
        /// NFOPEManualFillBook is a name-only member while UploadManualFillStr and
        /// ModifyManualfill, despite the shared manual-fill wording, are resource lookups. The kind
        /// cannot be inferred from the name.
        /// </summary>
        public static string NFOPEManualFillBook {
            get => nameof(NFOPEManualFillBook);
        }
        
        public static string NoSel {
            get => ResourceManager.GetString("NoSel", resourceCulture);
        }
        
        public static string OrdNoLabel {
            get => ResourceManager.GetString("OrdNoLabel", resourceCulture);
        }
        
        /// <summary>
        /// Underscores in a key pass through unchanged, so "OrderBookView_r_CancelRepQtyOnly" is
        /// looked up as one whole key.
        /// </summary>
        public static string OrderBookView_r_CancelRepQtyOnly {
            get => ResourceManager.GetString("OrderBookView_r_CancelRepQtyOnly", resourceCulture);
        }
        
        public static string PN_MSG_ALL_ORD_CAN {
            get => ResourceManager.GetString("PN_MSG_ALL_ORD_CAN", resourceCulture);
        }
        
        public static string Reassign {
            get => ResourceManager.GetString("Reassign", resourceCulture);
        }
        
        /// <summary>
        /// Reassign reads a resource, while Reassignlinesheader shares its stem but only returns
        /// its own name without any lookup.
        /// </summary>
        public static string Reassignlinesheader {
            get => nameof(Reassignlinesheader);
        }
        
        public static string ReleaseBskt {
            get => ResourceManager.GetString("ReleaseBskt", resourceCulture);
        }
        
        public static string RemoveBaske {
            get => ResourceManager.GetString("RemoveBaske", resourceCulture);
        }
        
        public static string SelectBasketOrLine {
            get => ResourceManager.GetString("SelectBasketOrLine", resourceCulture);
        }
        
        public static string SelectBsktAlert {
            get => ResourceManager.GetString("SelectBsktAlert", resourceCulture);
        }
        
        public static string SelectBsktToProceed {
            get => ResourceManager.GetString("SelectBsktToProceed", resourceCulture);
        }
        
        public static string SingleSelection {
            get => ResourceManager.GetString("SingleSelection", resourceCulture);
        }
        
        public static string StagingNotEnabled {
            get => ResourceManager.GetString("StagingNotEnabled", resourceCulture);
        }
        
        public static string UploadManualFillStr {
            get => ResourceManager.GetString("UploadManualFillStr", resourceCulture);
        }
        
        /// <summary>
        /// This is the last name-only member. Twelve members return nameof: BluAlAct, BluHistory,
        /// BluScripAlert__, CreateManlFIllBook, CustomBasketGroup, ExeMultiPriceModify,
        /// ExeNFOManlFIll, MODFLStr, MnMnlFil, NFOPEManualFillBook, Reassignlinesheader and
        /// VWAPStatistics.
        /// </summary>
        public static string VWAPStatistics {
            get => nameof(VWAPStatistics);
        }
        
        public static string Warning {
            get => ResourceManager.GetString("Warning", resourceCulture);
        }
        
        /// <summary>
        /// By default ResourceManager matches names case-sensitively, so caps_con and caps_ord must
        /// have entries spelled in lower case exactly as written.
        /// </summary>
        public static string caps_con {
            get => ResourceManager.GetString("caps_con", resourceCulture);
        }
        
        public static string caps_ord {
            get => ResourceManager.GetString("caps_ord", resourceCulture);
        }
        
        /// <summary>
        /// The seven intro_ keys down to intro_mnValidOrd are separate lookups.
        /// intro_mnCanFiltOrder and intro_mnCanFlOrd are different keys even though their names are
        /// close.
        /// </summary>
        public static string intro_CNC_MMO_AMO {
            get => ResourceManager.GetString("intro_CNC_MMO_AMO", resourceCulture);
        }
        
        public static string intro_mnCanAllOrd {
            get => ResourceManager.GetString("intro_mnCanAllOrd", resourceCulture);
        }
        
        public static string intro_mnCanFiltOrder {
            get => ResourceManager.GetString("intro_mnCanFiltOrder", resourceCulture);
        }
        
        public static string intro_mnCanFlOrd {
            get => ResourceManager.GetString("intro_mnCanFlOrd", resourceCulture);
        }
        
        public static string intro_mnMdfOrd {
            get => ResourceManager.GetString("intro_mnMdfOrd", resourceCulture);
        }
        
        public static string intro_mnOrdSel {
            get => ResourceManager.GetString("intro_mnOrdSel", resourceCulture);
        }
        
        public static string intro_mnValidOrd {
            get => ResourceManager.GetString("intro_mnValidOrd", resourceCulture);
        }
        
        /// <summary>
        /// modifyLine starts lower-case, so it is a different key from ModifyBasketLine and from
        /// any "ModifyLine" entry.
        /// </summary>
        public static string modifyLine {
            get => ResourceManager.GetString("modifyLine", resourceCulture);
        }
        
        /// <summary>
        /// msgHold and msgUnhold each call GetString afresh. If resourceCulture changes between the
        /// two reads, they can return texts of different cultures.
        /// </summary>
        public static string msgHold {
            get => ResourceManager.GetString("msgHold", resourceCulture);
        }
        
        public static string msgUnhold {
            get => ResourceManager.GetString("msgUnhold", resourceCulture);
        }
    }
}
