/*
 * Declares a sealed view model with an empty constructor that adds nothing to BaseWinViewModel.
 */
using SyreVex;
using System.Windows;
using SyvaDex.UFT_Stores;


namespace SyvaDex
{
    /// <summary>
    /// UFT_WebLinks_Store
    /// </summary>
    public sealed class WebLinkStores : BaseWinViewModel
    {
        #region Stores Constructor
        public WebLinkStores()
        {

        }
        #endregion

    }
}
