namespace SyvaDex.UFT_Stores
{
    internal static partial class eDisReportGen
    {
        /// <summary>The member id the eDIS report window (EdisRepoVModel) makes its report for.</summary>
        public static string InstExchPropName = string.Empty;

        /// <summary>The exchange segments the eDIS report window reports (TextHelper.NseCmAndNseEq ...).</summary>
        public static string EdisEsr = string.Empty;

        /// <summary>
        /// The eDIS report of the window's member and segments: upload gives the CDSL upload,
        /// whose reference and source are the member id and the segments; otherwise the summary.
        /// </summary>
        public static void GenTpin(bool upload = false)
        {
            UploadReference = InstExchPropName;
            UploadSource = EdisEsr;
            GenerateEdisReport(upload ? (object)upload : null);
        }

        /// <summary>The window's other report options: the summary of the same eDIS report (no other format is known here).</summary>
        public static void GenSofp() => GenTpin();

        public static void GenUCCList() => GenTpin();

        public static void GenUCCSum() => GenTpin();
    }
}
