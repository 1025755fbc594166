using System.Collections.Generic;
using SyvaDex.UFT_Windows;

namespace SyvaDex
{
    internal static partial class UFT_SettingStore
    {
        /// <summary>
        /// The alert settings by notification name (sound, toast, popup). Every NotifyTabClass
        /// built with a name registers itself here; the first row of a name is kept.
        /// </summary>
        public static Dictionary<string, NotifyTabClass> Notifications = new Dictionary<string, NotifyTabClass>();
    }
}
