/*
 * A bond calculator window with two buttons: one derives yield to maturity from coupon, redemption
 * value and price, and the other derives price from that yield. Both read the shared text boxes,
 * and each writes its result into a box the other reads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MilaBex;
using SyreVex;

namespace SyvaDex
{
	/// <summary>
	/// Interaction logic for YieldCalculatorWin.xaml
	/// </summary>
	public sealed partial class YieldCalculatorWin : WindowBase
	{
		public YieldCalculatorWin()
		{
			this.InitializeComponent();
		}

		private void YTMCalulate_Click(object sender, RoutedEventArgs e)
		{
			// Empty or non-numeric text, or any exception from the calculator, reaches the catch
			// and shows one generic message, so the output box keeps its old text.
			try
			{
				var freq = int.Parse(txt_mature.Text);
				var cp = double.Parse(txt_cp.Text);
				var rv = double.Parse(txt_redemp.Text);
				var price = double.Parse(txt_price.Text);
				var ytm = Calculators.YldtoMat(cp, freq, rv, price);
				txt_ytm.Text = ytm.ToString();
			}
			catch
			{
				UFT_Helper.ShowMessageBox(this, MilaBex.NorenConstants.UFT_APP_DISPLAYNAME, "Check Input Values", MilaBex.NorenConstants.IconType.Error);
			}
		}

		private void PRCalulate_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				var freq = int.Parse(txt_mature.Text);
				var today = DateTime.Today;
				// Maturity is today plus the whole number of years typed, so 5 gives the same date
				// five years on.
				var maturitydate = today.AddYears(freq);
				var cp = double.Parse(txt_cp.Text);
				var rv = double.Parse(txt_redemp.Text);
				var ytm = double.Parse(txt_ytm.Text);
				var price = Calculators.BondPrice(today, maturitydate, cp, ytm, rv);
				txt_price.Text = price.ToString();
			}
			catch
			{
				UFT_Helper.ShowMessageBox(this, MilaBex.NorenConstants.UFT_APP_DISPLAYNAME, "Check Input Values", MilaBex.NorenConstants.IconType.Error);
			}
		}
	}
}
