namespace SyvaDex.UFT_Windows
{
    public sealed partial class NotifyManager
    {
        /// <summary>
        /// Plays the notification sound for an event whose sound setting (soundKey, on by default)
        /// is on.
        /// </summary>
        public static void AudioAlert(string soundKey)
        {
            if (NorenStores.settingsStore.GetValue(soundKey, true))
                UFT_Helper.PlaySound();
        }
    }
}
