/*
 * Code-behind for an algo option strategy order entry window. The constructor creates the view
 * model, binds it as DataContext, sets up the symbol search control for option exchanges, fills
 * the exchange list and links the client selector to account refresh. BeforeInvokeWindow refuses
 * to open without an option chain unless the user is flagged as another user. OnShowWindow then
 * loads the view model from a market watch item, an algo order or an option chain, depending on
 * the first parameter's type.
 */
using DevExpress.Xpf.Core;
using System.Windows.Controls;
using System.Windows;
using SyreVex;
using SyvaDex.CustomControls;
using System.Collections.ObjectModel;
using MilaBex;
using System.Windows.Input;
using SyvaDex.UFT_Stores;
using System.Text.Json.Serialization;

namespace SyvaDex
{
	/// <summary>
	/// Interaction logic for AlgoOptionStrategyOE.xaml
	/// </summary>
	public sealed partial class AlgoOptionStrategyOE : WindowBase
    {
		public OptionStrategyViewModel vME;

		public AlgoOptionStrategyOE()
		{
			InitializeComponent();

            if (vME == null)
            {
                vME = new OptionStrategyViewModel();
            }
           
            this.DataContext = vME;
            vME.SetWindow(this);
            
			vME.Symbol = UFTConstants.BUY_CALL;
		   
			  smark.SetOkName(NorenStores.scripsDb);
			
			smark.SkipIndices(false);
			
		  smark.onlyOptExch();
		  smark.Callback(vME.cmdInitialized);
		  smark.SetLabel("Enter Symbol Name");
			   // A change of exchange clears the chosen scrip and adds the new exchange name to
			   // the search label.
			   cmbExchange.SelectionChanged += CbGeneral_SelectionChanged;
			var exchlist = ScripsStore.GetOptionExchanges();
			if(exchlist?.Count > 0)
			{
				foreach (var item in exchlist)
				{
					vME.EnabledExch.Add(item.ToString());
				}
				// The first option exchange becomes the default, but only when the store returned
				// at least one.
				this.vME.Exchange = vME.EnabledExch[0];
			}
			
			  ucsbClient.SetOkName(NorenStores.clientsDb);
			 ucsbClient.RegisterValueChangedAction(vME.RefreshAccount);
		}

		public static string RoleKey => FldNames.ALGO + "OptionStrategy";

		public override bool BeforeInvokeWindow(object[] pars)
		{
            // Opening is refused with an info message if the first parameter is not an option
            // chain, unless the app config marks another user.
            if(!(pars[0] is ObservableCollection<OpChainItem>) && !NorenStores.AppConfigManager.IsOtherUser)
            {
                UFT_Helper.ShowMessageBox(null, "No instruments in opchain", UFTConstants.MSG_CAPTION, NorenConstants.IconType.INFO);
                return false;
            }
			return base.BeforeInvokeWindow(pars);
		}

		public override void OnShowWindow(object[] pars)
		{
		  
			base.OnShowWindow(pars);
			if (pars != null && pars.Length > 0)
			{
				if (pars[0] == null)
				{
					// A null first parameter is replaced by the currently selected market watch
					// item, so the type checks below can still load a scrip.
					pars[0] = UFT_Helper.GetSelMwItem(false);
				}
				if (pars[0] is MarketWatchItem mktwatch)
				{
					vME.ResetForm();
					vME.SetScrip(mktwatch);
				}
				else if (pars[0] is AlgoOrderBookItem ob)
				{
					vME.ResetForm();
					vME.LoadForModify(ob);
				}
				else if (pars[0] is ObservableCollection<OpChainItem> opChain)
				{
					var instrType = (string)pars[1];
					// "Call" maps to OrderCustFirm.Client and "Put" to OrderCustFirm.Proprietary.
					// Any other value is passed through unchanged.
					vME.LoadFromOptionChain(opChain, instrType == "Call" ? OrderCustFirm.Client : instrType == "Put" ? OrderCustFirm.Proprietary : instrType);
				}
			}
		}
		private void CbGeneral_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			smark.ResetWatchScrip();
			// The scrip reset above always runs. Only the label update is skipped when no exchange
			// is set.
			if (string.IsNullOrEmpty(vME.Exchange)) return;
			smark.SetLabel("Enter Symbol Name in " + vME.Exchange +"");
		}
		private void ControlPan_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// allow drag the window by clicking anywhere.
			if (e.RightButton != MouseButtonState.Pressed)
			{
				// WPF's DragMove throws when the left button is not down, and any such exception
				// is ignored here.
				try { DragMove(); } catch { }
			}
		}
	}
}
