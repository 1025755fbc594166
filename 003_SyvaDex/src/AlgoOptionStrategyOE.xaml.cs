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
            vME.AfterSetupUI(this);
            
			vME.Symbol = FldNames.BUY_CALL;
		   
			  smark.SetCategory(NorenStores.ScripStore);
			
			smark.SkipIndices(false);
			
		  smark.IsOption();
		  smark.SelectInstrument(vME.cbInst);
		  smark.SetDefaultText("Enter Symbol Name");
			   cmbExchange.SelectionChanged += CbGeneral_SelectionChanged;
			var exchlist = NorenStores.ScripStore.GetEnabledExchangelist();
			if(exchlist?.Count > 0)
			{
				foreach (var item in exchlist)
				{
					vME.EnabledExch.Add(item.ToString());
				}
				this.vME.Exchange = vME.EnabledExch[0];
			}
			
			  ucsbClient.SetCategory(NorenStores.entityStore);
			 ucsbClient.CLientValueSelected(vME.Setclient);
		}

		public static string RoleKey => FldNames.ALGO + "OptionStrategy";

		public override bool BeforeInvokeWindow(object[] pars)
		{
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
					pars[0] = UFT_Helper.GetCallerInstance(false);
				}
				if (pars[0] is MarketWatchItem mktwatch)
				{
					vME.Init();
					vME.SetInstrumentDetails(mktwatch);
				}
				else if (pars[0] is AlgoOrderBookItem ob)
				{
					vME.Init();
					vME.SetPositionDetails(ob);
				}
				else if (pars[0] is ObservableCollection<OpChainItem> opChain)
				{
					var instrType = (string)pars[1];
					vME.SetOpChainDetails(opChain, instrType);
				}
			}
		}
		private void CbGeneral_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			smark.ClearSelectedInstrument();
			if (string.IsNullOrEmpty(vME.Exchange)) return;
			smark.SetDefaultText("Enter Symbol Name in " + vME.Exchange +"");
		}
		private void ControlPan_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// allow drag the window by clicking anywhere.
			if (e.RightButton != MouseButtonState.Pressed)
			{
				try { DragMove(); } catch { }
			}
		}
	}
}
