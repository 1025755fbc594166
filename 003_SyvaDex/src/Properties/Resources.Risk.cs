namespace SyvaDex.Properties {
    internal partial class Resources {
        /// <summary>The key the risk profile grid's column choice is stored under (RedProfileData); no resource file holds it.</summary>
        internal static string JALVILIN_RED_PROFILE_NAME => nameof(JALVILIN_RED_PROFILE_NAME);
    }
}
