/*
 * Builds an iceberg order-entry panel whose state lives in one view model held by NorenStores, so
 * every instance of this control reads and writes that same object. The constructor sets the side
 * and symbol, hands the control to the view model, binds it as DataContext and wires up the scrip
 * and client search boxes. Combo-box handlers turn segment, price-type and client choices into
 * view-model calls and enable or disable the matching controls. The segment handler then pushes
 * the new title to the order-entry window's view model.
 */
using System.Windows;
using System.Windows.Controls;
using MilaBex;

namespace SyvaDex;

public sealed partial class AlgoIceBergOrderEntry : UserControl
{
	public OrderEntryWindow owner = NorenStores.NorenWindows.orderEntryWindow;

	public AlgoIceBergOrderEntry(MilaBex.NorenConstants.TransType transType)
	{
		InitializeComponent();
		// Any transaction type other than B is treated as a sell.
		ViewModel().IsBuy = transType == MilaBex.NorenConstants.TransType.B;
		ViewModel().Symbol = "None";
		ViewModel().SetAlgoQuickOderEntry(this);
		base.DataContext = ViewModel();
		sliceQuantityEditBox.Focus();
		scripSearchBox.SetOkName(NorenStores.scripsDb);
		scripSearchBox.SetExchangeFilter(ViewModel().scripsearchSegmentList);
		scripSearchBox.SearchText(true);
		clientSearchBox.SetOkName(NorenStores.clientsDb);
		clientSearchBox.RegisterValueChangedAction(new System.Action(ViewModel().AccountChanged));
	}

	/// <summary>
	/// Returns the shared store instance rather than one per control, so changes made through it
	/// are visible to any other code that uses that instance.
	/// </summary>
	public AlgoIceBergViewModel ViewModel()
	{
		return NorenStores.algoIceBergViewModel;
	}

	private void Segment_Selection_Changed(object sender, SelectionChangedEventArgs e)
	{
		if (segmentComboBox.SelectedItem == null)
		{
			return;
		}
		// Only the exact text "NFO" selects the derivative segment; every other segment maps to
		// equity.
		if (segmentComboBox.SelectedItem.ToString() == "NFO")
		{
			ViewModel().SelectSegment(CALVERIXConstants.ABHInstrumentType.Derivative);
		}
		else
		{
			ViewModel().SelectSegment(CALVERIXConstants.ABHInstrumentType.Equity);
		}
		// The title is read after SelectSegment, so it reflects the segment just chosen.
		NorenStores.orderEntryWindowViewModel.SetTitle(ViewModel().OrderEntryTitle);
	}

	private void PriceType_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		string text = string.Empty;
		if (priceTypeComboBox.SelectedItem == null)
		{
			return;
		}
		text = priceTypeComboBox.SelectedItem.ToString();
		// For BFO the required flags keep whatever an earlier selection set, so a previous Target
		// choice leaves the price required.
		if (ViewModel().Exchange != "BFO")
		{
			priceEditBox.IsRequired = false;
			triggerPriceEditBox.IsRequired = false;
		}
		switch (text)
		{
		case "Market":
			priceEditBox.IsEnabled = false;
			triggerPriceEditBox.IsEnabled = false;
			ViewModel().TriggerPriceElementTxtBox(enabled: false);
			ViewModel().OrderMarginEnabled = true;
			ViewModel().mktProtPerc = "None";
			break;
		case "Limit":
			priceEditBox.IsEnabled = true;
			triggerPriceEditBox.IsEnabled = false;
			ViewModel().TriggerPriceElementTxtBox(enabled: false);
			ViewModel().OrderMarginEnabled = true;
			ViewModel().mktProtPerc = DataValidator.GetMarketProtection(ViewModel().CurrentScrip, "Limit", ViewModel().mktProtPerc);
			break;
		case "Stop-loss Market":
			priceEditBox.IsEnabled = false;
			triggerPriceEditBox.IsEnabled = true;
			ViewModel().TriggerPriceElementTxtBox(enabled: false);
			ViewModel().OrderMarginEnabled = true;
			ViewModel().mktProtPerc = "None";
			break;
		case "Stop-loss Limit":
			priceEditBox.IsEnabled = true;
			triggerPriceEditBox.IsEnabled = true;
			ViewModel().TriggerPriceElementTxtBox(enabled: false);
			ViewModel().OrderMarginEnabled = true;
			ViewModel().mktProtPerc = DataValidator.GetMarketProtection(ViewModel().CurrentScrip, "Stop-loss Limit", ViewModel().mktProtPerc);
			break;
		case "Target":
			priceEditBox.IsEnabled = true;
			triggerPriceEditBox.IsEnabled = false;
			ViewModel().TriggerPriceElementTxtBox(enabled: true);
			ViewModel().OrderMarginEnabled = false;
			ViewModel().mktProtPerc = "None";
			priceEditBox.IsRequired = true;
			break;
		// Unrecognised types leave the price and trigger boxes enabled or disabled as they were.
		default:
			ViewModel().TriggerPriceElementTxtBox(enabled: false);
			ViewModel().OrderMarginEnabled = true;
			ViewModel().mktProtPerc = "None";
			break;
		}
		// This runs for every non-null selection, so changing the price type always clears any
		// price and trigger already entered.
		ViewModel().TriggerPrice = "None";
		ViewModel().Price = "None";
	}

	private void ClientSelection_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		string text = string.Empty;
		if (clientComboBox.SelectedItem == null)
		{
			return;
		}
		text = clientComboBox.SelectedItem.ToString();
		// The chosen client's text becomes the key for scrip searches.
		scripSearchBox.SetSearchKey(text);
	}
}
