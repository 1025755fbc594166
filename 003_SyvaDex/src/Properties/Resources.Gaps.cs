/*
 * Exposes string entries and one stream entry of the assembly's resources as static properties of
 * the partial Resources class. Each getter asks the ResourceManager for the entry whose key is the
 * same literal as the property name, under resourceCulture. The lookup runs again on every read.
 * The strings feed texts used elsewhere, and Notify supplies the built-in notification sound.
 */
namespace SyvaDex.Properties {
    // String entries of the resources, read through the designer class's ResourceManager.
    internal partial class Resources {
        /// <summary>
        /// The lookup matches keys case-sensitively, so each literal must match its resource entry
        /// exactly, odd casing such as targeT_in_price included.
        /// </summary>
        internal static string Level_trg_in_price {
            get => ResourceManager.GetString("Level_trg_in_price", resourceCulture);
        }

        internal static string Level_trg_of_mkt {
            get => ResourceManager.GetString("Level_trg_of_mkt", resourceCulture);
        }

        internal static string StopLoss_MTM_Trigger {
            get => ResourceManager.GetString("StopLoss_MTM_Trigger", resourceCulture);
        }

        /// <summary>
        /// GetString returns null for a key the resource set lacks, so a missing alert text reaches
        /// callers as null.
        /// </summary>
        internal static string alert {
            get => ResourceManager.GetString("alert", resourceCulture);
        }

        internal static string alert_52_week_high {
            get => ResourceManager.GetString("alert_52_week_high", resourceCulture);
        }

        internal static string alert_52_week_low {
            get => ResourceManager.GetString("alert_52_week_low", resourceCulture);
        }

        internal static string alert_ATP {
            get => ResourceManager.GetString("alert_ATP", resourceCulture);
        }

        internal static string alert_ltpPercentChng {
            get => ResourceManager.GetString("alert_ltpPercentChng", resourceCulture);
        }

        internal static string coCoNut_mkt {
            get => ResourceManager.GetString("coCoNut_mkt", resourceCulture);
        }

        internal static string coCoNut_price {
            get => ResourceManager.GetString("coCoNut_price", resourceCulture);
        }

        internal static string invalid_client_msg {
            get => ResourceManager.GetString("invalid_client_msg", resourceCulture);
        }

        internal static string msg_caption_Cancel_All {
            get => ResourceManager.GetString("msg_caption_Cancel_All", resourceCulture);
        }

        internal static string msg_caption_delete {
            get => ResourceManager.GetString("msg_caption_delete", resourceCulture);
        }

        internal static string msg_caption_error {
            get => ResourceManager.GetString("msg_caption_error", resourceCulture);
        }

        /// <summary>
        /// msg_delete_confirm_1 and msg_delete_confirm_2 are separate entries, and the caller
        /// decides how they are joined.
        /// </summary>
        internal static string msg_delete_confirm_1 {
            get => ResourceManager.GetString("msg_delete_confirm_1", resourceCulture);
        }

        internal static string msg_delete_confirm_2 {
            get => ResourceManager.GetString("msg_delete_confirm_2", resourceCulture);
        }

        internal static string msg_delete_confirm_all {
            get => ResourceManager.GetString("msg_delete_confirm_all", resourceCulture);
        }

        internal static string msg_no_selection {
            get => ResourceManager.GetString("msg_no_selection", resourceCulture);
        }

        internal static string msg_replace_selection {
            get => ResourceManager.GetString("msg_replace_selection", resourceCulture);
        }

        internal static string targeT_in_price {
            get => ResourceManager.GetString("targeT_in_price", resourceCulture);
        }

        internal static string targeT_mkt {
            get => ResourceManager.GetString("targeT_mkt", resourceCulture);
        }

        internal static string target_MTM_Trigger {
            get => ResourceManager.GetString("target_MTM_Trigger", resourceCulture);
        }

        /// <summary>
        /// These texts live only in the resource file, so changing their wording means editing the
        /// entries, not this code.
        /// </summary>
        internal static string ttBuy {
            get => ResourceManager.GetString("ttBuy", resourceCulture);
        }

        internal static string ttB2B {
            get => ResourceManager.GetString("ttB2B", resourceCulture);
        }

        internal static string ttB2MF {
            get => ResourceManager.GetString("ttB2MF", resourceCulture);
        }

        // The notification sound (a wav); UFT_Helper.PlaySound uses it when no Sounds\Notify.wav
        // lies next to the executable.
        internal static System.IO.UnmanagedMemoryStream Notify {
            // GetStream returns a new stream on each read, and the caller owns it. It returns null
            // when no Notify entry exists and throws InvalidOperationException when the entry is
            // not a stream.
            get => ResourceManager.GetStream("Notify", resourceCulture);
        }
    }
}
