using CozyMQSpace.Core.Utils;
using System;
using System.Collections.Generic;
using System.Text;

namespace CozyApi.Core
{
    /// <summary>
    /// The two halves of the licence check that NorenConnection.CheckLicense runs against the
    /// licence server: what identifies this device, and whether the server's reply grants use.
    /// Nothing is decided here: only the server can say yes.
    /// </summary>
    static class LicenseHelper
    {
        const string LicenseCommand = "CMD_LICENSE_CHECK";

        // The payload text of a reply that grants the licence.
        const string LicenseGranted = "LICENSE_OK";

        /// <summary>
        /// Machine name, user name and operating system, joined by '|', e.g. "PC1|joe|Unix 6.1.0".
        /// </summary>
        internal static string IdentifyDevice()
        {
            return string.Join("|", Environment.MachineName, Environment.UserName, Environment.OSVersion.VersionString);
        }

        /// <summary>
        /// True only for a reply to CMD_LICENSE_CHECK (a response or end-of-response frame,
        /// "P CMD_LICENSE_CHECK" or "E CMD_LICENSE_CHECK") whose payload frame reads LICENSE_OK.
        /// No reply, a reply to another command, or any other payload refuses.
        /// </summary>
        internal static bool ProcessLicenseResponse(List<Msg> frames, int frameCount)
        {
            if (frames == null || frameCount < 2 || frames.Count < 2)
                return false;

            string command = Text(frames[0]);
            if (command != "P " + LicenseCommand && command != "E " + LicenseCommand)
                return false;

            return Text(frames[1]).Trim() == LicenseGranted;
        }

        static string Text(Msg frame)
        {
            if (frame.Data == null)
                return string.Empty;
            return Encoding.ASCII.GetString(frame.Data, frame.Offset, frame.Size);
        }
    }
}
