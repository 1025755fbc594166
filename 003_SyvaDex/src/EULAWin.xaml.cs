/*
 * Shows the terms document modally and makes the user accept it before continuing. Ticking the
 * agree box and pressing OK logs the acceptance, stores it in settings and closes the window.
 * Pressing Exit quits the application. Closing without a stored acceptance asks whether to exit,
 * and declining keeps the window open.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using MilaBex;
using SyreVex;
using static SyvaDex.NorenStores;
using static SyvaDex.UFT_Helper;
using static MilaBex.NorenUtils;
using static MilaBex.NorenConstants;


namespace SyvaDex;

/// <summary>
///     Interaction logic for EULAWin.xaml
/// </summary>
public sealed partial class EULAWin : UFT_Window
{
	#region Construtor

	public EULAWin()
	{
		InitializeComponent();
	}
	/// <summary>
	/// Remembered so the Closing handler can tell whether a document file was shown.
	/// </summary>
	private string _strEulaSavePath = string.Empty;

	/// <summary>
	/// ShowDialog blocks until the window closes. If loading throws, the error is logged and the
	/// dialog is never shown.
	/// </summary>
	public void ShowEULA(string strEULAPath)
	{
		try
		{
			//Rich Text.
			Topmost = true;
			m_EulaRich.LoadDocument(strEULAPath, DevExpress.XtraRichEdit.DocumentFormat.OpenXml);
			_strEulaSavePath = strEULAPath;
			 Owner = NorenStores.NorenWindows.loginWindow;
			ShowDialog();
		}
		catch (Exception e)
		{
			UFT_Helper.LogException(e);
		}
	}

	#endregion

	#region Button Click Events

	private void _btnOk_Click(object sender, RoutedEventArgs e)
	{
		// IsChecked is nullable; null and false both lead to the reminder message.
		if (m_ChkAgree.IsChecked != null && (bool)m_ChkAgree.IsChecked)
		{
			if (m_EulaRich.Content.ToString() != string.Empty)
			{
				ShowLogMessage(TextHelper.TermsofUseAccepted, string.Empty, LogMsgType.AppLogs);
				// Saved before Close so the Closing handler finds the acceptance and does not
				// prompt.
				settingsStore.SetValue(UFTConstants.strAcceptedEula, m_ChkAgree.IsChecked, false);
				Close();
			}
		}
		else
		{
		ShowMessageBox(null, TextHelper.ChkTermsToCont, TextHelper.BtnAgreeTxt, IconType.Information);
		}
	}

	private void _btnExit_Click(object sender, RoutedEventArgs e)
	{
		UFT_Exit.ExitApplication(ExitType.EXIT, string.Empty);
	}

	#endregion

	#region Window Overriden Events

	private void EULAWin_Closing(object sender, CancelEventArgs e)
	{
		if (File.Exists(_strEulaSavePath))
		{
			if (settingsStore.GetValue(UFTConstants.strAcceptedEula, false) is false)
			{
				var strResult = ShowMessageBox(null, TextHelper.ChkTermsToExit, TextHelper.BtnExitTxt,
					MsgBoxButtons.YesNo, IconType.Alert, true);

				// A result of 1 exits the application; any other answer cancels the close.
				if (strResult == 1)
				{
					UFT_Exit.ExitApplication(ExitType.EXIT, string.Empty);
				}
				else
				{
					e.Cancel = true;
				}
			}
		}
	}

	#endregion

	private void m_EulaRich_Loaded(object sender, RoutedEventArgs e)
	{
		try
		{
			// Sets 90% zoom, moves the caret to document position 20 and scrolls it into view.
			m_EulaRich.ActiveView.ZoomFactor = 0.9f;
			m_EulaRich.UpdateLayout();
			DevExpress.XtraRichEdit.API.Native.Document document = m_EulaRich.Document;
			var position = document.CreatePosition(20);
			document.CaretPosition = position;
			m_EulaRich.ScrollToCaret(0.1f);
		}
		catch (Exception ex)
		{
			UFT_Helper.LogException(ex);
		}
		
	}
}
