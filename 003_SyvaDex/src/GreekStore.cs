using System.Collections.Generic;
using System.Windows;

namespace SyvaDex
{
    /// <summary>
    /// One neutralizer view model per key, kept in a static dictionary for the whole process;
    /// entries are never removed here.
    /// </summary>
    public sealed class GreekStore
    {
        public GreekStore(string uftstanding)
        {
            if (storeDict.ContainsKey(uftstanding))
            {
                return;
            }
            // Create a new instance of GreekNeutralizerViewModel for the given uftstanding
            GreekNeutralizerViewModel viewModel = new GreekNeutralizerViewModel(uftstanding);

            // Add the new instance to the dictionary
            storeDict.Add(uftstanding, viewModel);
            if (uftstanding != UFTConstants.greeks)
                MyGreeks++;
        }

        /// <summary>
        /// How many extra (not the default caption) greeks neutralizer windows are open.
        /// </summary>
        public static int MyGreeks;

        // Dictionary to store instances of GreekNeutralizerViewModel
        public static Dictionary<string, GreekNeutralizerViewModel> storeDict = new Dictionary<string, GreekNeutralizerViewModel>();

        /// <summary>
        /// Returns null for an unknown key instead of throwing.
        /// </summary>
        public static GreekNeutralizerViewModel GetViewModel(string uftstanding)
        {
            // Check if the instance for the given uftstanding exists in the dictionary
            if (storeDict.ContainsKey(uftstanding))
            {
                // Return the instance
                return storeDict[uftstanding];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Every registered view model recomputes its summary grid; null entries are skipped.
        /// </summary>
        public static void NotifyGreeksVM()
        {
            foreach (GreekNeutralizerViewModel vm in storeDict.Values)
            {
                vm?.UpdateGreeksSummaryGridCollection();
            }
        }

        /// <summary>
        /// Every registered view model recomputes its payoff after a price change.
        /// </summary>
        public static void NotifyPriceChanged()
        {
            foreach (GreekNeutralizerViewModel vm in storeDict.Values)
            {
                vm?.UpdateGreeksSummaryGridCollection();
            }
        }
    }

}
