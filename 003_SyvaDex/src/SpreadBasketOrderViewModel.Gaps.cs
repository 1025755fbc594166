using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SyvaDex
{
    public sealed partial class SpreadBasketOrderViewModel
    {
        /// <summary>
        /// Stores a property's value; when it changed, its name is raised through the given
        /// notifier (the view model's RaisePropertyChanged) and true is returned.
        /// </summary>
        private bool SetProperty<T>(ref T field, T value, Action<string> raise, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            raise?.Invoke(propertyName);
            return true;
        }

        /// <summary>
        /// The window is loaded: a form scrip that is no spread (its option type is not "XX", as
        /// ModifyBasketItem refuses it) is dropped, and an exchange that trades no spreads gives
        /// way to the first that does.
        /// </summary>
        public void CheckAndCorrectForSpreadOrder()
        {
            if (CurrentScrip != null && CurrentScrip.ScripInfo?.OptionType != "XX")
                CurrentScrip = null;
            if (SpreadExch != null && SpreadExch.Count > 0 && !SpreadExch.Contains(Exchange))
                Exchange = SpreadExch[0];
        }
    }
}
