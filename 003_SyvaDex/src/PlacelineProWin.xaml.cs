/*
 * Runs a dialog that places a batch of line orders through a PlacelineProWinVm created for each
 * window. Before the window opens, it resets the model, loads the LineBookItem list passed as the
 * first parameter and refuses to open if no lines result. On success it starts the quote timer and
 * focuses a price box. The market protection combo decides which price fields are editable. In the
 * grid, Space or a click on the bChecked column toggles the selected line.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MilaBex;
using SyreVex;
using static MilaBex.NorenConstants;
using static SyvaDex.DataValidator;

namespace SyvaDex
{
	/// <summary>
	///   Interaction logic for PlacelineProWin.xaml
	/// </summary>
	public sealed partial class PlacelineProWin : WindowBase
	{
		#region variables

		public PlacelineProWinVm MyVm;

		#endregion

		public PlacelineProWin()
		{
			this.InitializeComponent();
			MyVm = new PlacelineProWinVm(this);
			DataContext = MyVm;

			// subscribe to layout changes
			LayoutManager.Register(PostIDs.PlacelineOrd_WIN, PlacelineOrWinGrid);
		}

		public override void OnShowWindow(object[] parameters)
		{
			// Focus goes to the percentage box when the model is in percent mode and to the
			// absolute price box otherwise, before the base handler runs.
			UIElement focusElem = MyVm.bInPerc ? txtPriceInPerc : txtPrice;

			FocusManager.SetFocusedElement(this, focusElem);
			Keyboard.Focus(focusElem);

			base.OnShowWindow(parameters);
		}

		public override bool BeforeInvokeWindow(object[] parameters)
		{
			// With no first parameter there is nothing to place, so the window stays closed.
			if (parameters == null || parameters.Length == 0)
			{
				UFT_Helper.ShowMessageBox(null, "Order Placement", "No scrip or script params provided", IconType.Warning);
				return false;
			}

			MyVm.ResetWindow();

			// check init params
			if (parameters != null && parameters.Length > 0)
			{
				// A first parameter of any other type gives null, so no lines are loaded here.
				List<LineBookItem> lines = parameters[0] as List<LineBookItem>;
				// Any second parameter, whatever its value, turns on block placement.
				bool bReplaceMode = (parameters.Length > 1) ? true : false;

				if(lines!= null)
					MyVm.LaunchWinBlockPlace(lines, bReplaceMode);
			}

			if (MyVm.srcLineToPlaceOrd == null || MyVm.srcLineToPlaceOrd.Count == 0)
			{
				string msg = "No orders found";
				// The warning is queued through RunOnStaThreadWhenReady instead of shown at once,
				// and returning false keeps the window closed.
				UFT_Helper.RunOnStaThreadWhenReady.Invoke(250, () => UFT_Helper.ShowMessageBox(null, "Order Placement", msg, IconType.Warning));
				return false;
			}

			if (MyVm.IsModifyMode)
			{
				string msg = "Modification cannot be done as the feed values are available only in placement mode";
				UFT_Helper.RunOnStaThreadWhenReady.Invoke(250, () => UFT_Helper.ShowMessageBox(null, "Order Placement", msg, IconType.Warning));
			}

			this.MyVm.quoteTimer.Start();

			return base.BeforeInvokeWindow(parameters);
		}

		private void cboProAllOrNone_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The selection is read from cboMarketPct; when nothing is selected, no field changes.
			if (cboMarketPct.SelectedItem == null) return;
			string selectedText = cboMarketPct.SelectedItem.ToString();
			// Outside NSE both market price fields become optional, and only the NoneAsPerc branch
			// below makes the price field required again.
			if (MyVm.Exchange != "NSE")
			{
				this.txtMarketPrice.IsRequired = false;
				this.txtMarketPricePct.IsRequired = false;
			}
			// For example, Scrip disables both fields and takes mktProtPerc from
			// GetMarketProtection for the current scrip, while Custom enables both and resets
			// mktProtPerc to the placeholder.
			if (selectedText == UFT_Helper.UFStr(eUFStr.ProOrder_MktProt_None))
			{
				txtMarketPrice.IsEnabled = true;
				txtMarketPricePct.IsEnabled = false;
				MyVm.mktProtPerc = UFT_Helper.GetStaticStrValue(eUFStr.STR_PlaceholderVal);
			}
			else if (selectedText == UFT_Helper.UFStr(eUFStr.ProOrder_MktProt_Scrip))
			{
				txtMarketPrice.IsEnabled = false;
				txtMarketPricePct.IsEnabled = false;
				MyVm.mktProtPerc = GetMarketProtection(MyVm.CurrentScrip, UFT_Helper.UFStr(eUFStr.ProOrder_MktProt_Scrip), MyVm.mktProtPerc);
			}
			else if (selectedText == UFT_Helper.UFStr(eUFStr.ProOrder_MktProt_Custom))
			{
				txtMarketPrice.IsEnabled = true;
				txtMarketPricePct.IsEnabled = true;
				MyVm.mktProtPerc = UFT_Helper.GetStaticStrValue(eUFStr.STR_PlaceholderVal);
			}
			else if (selectedText == UFT_Helper.UFStr(eUFStr.ProOrder_MktProt_Venue))
			{
				txtMarketPrice.IsEnabled = false;
				txtMarketPricePct.IsEnabled = true;
				MyVm.mktProtPerc = GetMarketProtection(MyVm.CurrentScrip, UFT_Helper.UFStr(eUFStr.ProOrder_MktProt_Venue), MyVm.mktProtPerc);
			}
			else if (selectedText == UFT_Helper.UFStr(eUFStr.ProOrder_MktProt_NoneAsPerc))
			{
				txtMarketPrice.IsEnabled = true;
				txtMarketPricePct.IsEnabled = false;
				MyVm.mktProtPerc = UFT_Helper.GetStaticStrValue(eUFStr.STR_PlaceholderVal);
				txtMarketPrice.IsRequired = true;
			}
			else
			{
				MyVm.mktProtPerc = UFT_Helper.GetStaticStrValue(eUFStr.STR_PlaceholderVal);
			}
			// Every selection, including an unknown one, resets trigger price and price to the
			// placeholder, so values entered under the previous mode don't carry over.
			MyVm.TriggerPrice = UFT_Helper.GetStaticStrValue(eUFStr.STR_PlaceholderVal);
			MyVm.Price = UFT_Helper.GetStaticStrValue(eUFStr.STR_PlaceholderVal);
		}

		private void qtyBuyRadio_Checked(object sender, RoutedEventArgs e)
		{
			// The other radio is unchecked only when this one holds keyboard focus, so a check set
			// from code or binding leaves it alone.
			if (qtyBuyRadio.IsKeyboardFocused)
				qtySellRadio.IsChecked = false;
		}

		private void qtySellRadio_Checked(object sender, RoutedEventArgs e)
		{
			if (qtySellRadio.IsKeyboardFocused)
				qtyBuyRadio.IsChecked = false;
		}

		internal void OnScripReplaced()
		{
			this.MyVm.ReloadScripData();
		}

		private void PlacelineOrWinGridLV_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Space on the bChecked column toggles MyVm.selLineOrdItem, and the key is marked
			// handled so the grid does not also act on it.
			if (e.Key != Key.Space)
				return;

			UFT_DgTableView dataView = sender as UFT_DgTableView;
			if(dataView == null)
			{
				return;
			}
			if(PlacelineOrWinGridLV.CurrentColumn?.FieldName != "bChecked")
			{
				return;
			}

			mulPlaceLineItem lineI = MyVm.selLineOrdItem;
			if (lineI != null)
			{
				lineI.bChecked = !lineI.bChecked; // toggle checkbox
				dataView.CloseEditor();
				e.Handled = true;
			}
		}

		private void PlacelineOrWinGridLV_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			UFT_DgTableView dataView = sender as UFT_DgTableView;
			var hitInfo = (dataView as DevExpress.Xpf.Grid.TableView)?.CalcHitInfo(e.OriginalSource as DependencyObject);

			// Clicks outside a bChecked data cell, or while focus is outside the grid, are
			// ignored.
			if (hitInfo?.InRowCell != true)
			{
				return;
			}
			if (hitInfo.Column?.FieldName != "bChecked")
			{
				return;
			}
			if(!PlacelineOrWinGridLV.IsKeyboardFocusWithin)
			{
				return;
			}
			
			mulPlaceLineItem lineI = MyVm.selLineOrdItem;
			if (lineI != null)
			{
				lineI.bChecked = !lineI.bChecked; // toggle checkbox
				dataView.CloseEditor();
				// Refreshing the clicked row redraws its toggled check box.
				PlacelineOrWinGridLV.RefreshRow(hitInfo.RowHandle);
			}
		}
	}
}
