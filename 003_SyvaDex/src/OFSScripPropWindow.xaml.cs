/*
 * Scrip properties window that binds to its own view model. When it is shown with a market watch
 * item as the first argument, it has the view model load that item.
 */
#nullable disable warnings

using System.Windows;

using SyreVex;
using MilaBex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// for showing Scrip Properties window
    /// </summary>
    public sealed partial class OFSScripPropWindow : WindowBase
    {
        #region Private Fields

        private OFSScripPropViewModel _OFSScripPropViewModel;        
        #endregion

        #region Constructors and Destructors        
        
        public OFSScripPropWindow()
        {
           
            this.InitializeComponent();
           
            if(_OFSScripPropViewModel == null)
                _OFSScripPropViewModel = new OFSScripPropViewModel();

            this.DataContext = _OFSScripPropViewModel;
        }

        #endregion

        #region Methods

        public override void OnShowWindow(object[] pram)
        {          
            base.OnShowWindow(pram);

            // With no arguments, or a first argument that is not a MarketWatchItem, the view model
            // is left unchanged.
            if (pram == null || pram.Length == 0)
                return;

            var mwitem = pram[0] as MarketWatchItem;
           
            if (mwitem != null)
                _OFSScripPropViewModel.LoadScrip(mwitem, this);            
        }
        #endregion
    }
}
