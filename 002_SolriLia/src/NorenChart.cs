/*
 * Plugin entry point that the host finds through the MEF export and asks for a price chart window.
 * The host fills the properties: arguments, APIs, actions and database. GetPlugger then publishes
 * the settings window, Noren API and actions to the static AppState, loads saved settings and
 * builds a NorenChartControl for the SYMBOL argument. Two static counters, shared by every
 * instance, number the charts and give each control set distinct layout serialization IDs.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Serialization;
using SyreVex;
namespace SolriLia;

[Export(typeof(IUFTPlugin))]
public class NorenChart : IUFTPlugin
{
	private int nPlugSchema = 103;

	private string pluginVersion = "1.3.6";

	private string pluggerName = "NorenChart 价格图表";

	private string pluggerRoleKey = "acab14";

	private string pluginBuildNum = "130";

	private string pluginIntegrationID = "NorenChartPlugBaseLib";

	private string shortcut;

	private string shrtctTrgtClass;

	private IUFTActions pluginActions;

	private PluginParameters pluginArgs;

	private bool loadOnLogin;

	private INorenApi norenApi;

	private IOrderApi orderApi;

	private IReqApi requestApi;

	private bool hideInRibbon;

	private IUFTDb database;

	/// <summary>
	/// Number shown in the next chart caption. NorenChartControl decrements it when a window
	/// closes, so numbers can be reused.
	/// </summary>
	public static int iChartCount = 1;

	/// <summary>
	/// Only ever increases, so the DXSerializer IDs built from it stay distinct for every chart
	/// created in the process, even when caption numbers repeat.
	/// </summary>
	public static int iInstCount = 1;

	private SettingsWin settingsWin = new SettingsWin();

	private string menuName = "价格图表";

	private string groupName = string.Empty;

	public int NPlugSchema
	{
		get
		{
			return nPlugSchema;
		}
		set
		{
			nPlugSchema = value;
		}
	}

	public string PluginVersion
	{
		get
		{
			return pluginVersion;
		}
		set
		{
			pluginVersion = value;
		}
	}

	public string PluggerName
	{
		get
		{
			return pluggerName;
		}
		set
		{
			pluggerName = value;
		}
	}

	public string PluggerRoleKey
	{
		get
		{
			return pluggerRoleKey;
		}
		set
		{
			pluggerRoleKey = value;
		}
	}

	public string PluginBuildNum
	{
		get
		{
			return pluginBuildNum;
		}
		set
		{
			pluginBuildNum = value;
		}
	}

	public string PluginIntegrationID
	{
		get
		{
			return pluginIntegrationID;
		}
		set
		{
			pluginIntegrationID = value;
		}
	}

	public string Shortcut
	{
		get
		{
			return shortcut;
		}
		set
		{
			shortcut = value;
		}
	}

	public string ShrtctTrgtClass
	{
		get
		{
			return shrtctTrgtClass;
		}
		set
		{
			shrtctTrgtClass = value;
		}
	}

	public string PluggerCaption => string.Format("NorenChart 价格图表");

	public IUFTActions uftActions
	{
		get
		{
			return pluginActions;
		}
		set
		{
			pluginActions = value;
		}
	}

	public PluginParameters args
	{
		get
		{
			return pluginArgs;
		}
		set
		{
			pluginArgs = value;
		}
	}

	public bool LoadonLogin
	{
		get
		{
			return loadOnLogin;
		}
		set
		{
			loadOnLogin = value;
		}
	}

	/// <summary>
	/// AppState is filled before LoadSettings and control creation run. Returns null when the
	/// control cannot be built.
	/// </summary>
	public object GetPlugger()
	{
		AppState.SettingsWindow = settingsWin;
		AppState.NorenApi = GetNorenApi;
		AppState.UftActions = uftActions;
		settingsWin.ViewModel.LoadSettings();
		return CreateChartControl();
	}

	private NorenChartControl CreateChartControl()
	{
		try
		{
			// SYMBOL is split on '|', and the caption keeps the first and last parts; with
			// iChartCount 2 and symbol "A|B|C" the caption is 价格图表-2|A|C. A null symbol makes
			// Split throw, and the catch shows a debug message and returns null with neither
			// counter advanced.
			args.TryGetValue<string>("SYMBOL", out var symbol);
			string[] array = symbol.Split('|');
			string mychartcaption = $"价格图表-{iChartCount}|{array[0]}|{array[^1]}";
			NorenChartControl norenChartControl = new NorenChartControl
			{
				iChartId = iChartCount
			};
			norenChartControl.Caption = mychartcaption;
			norenChartControl.WinCaption = mychartcaption;
			// Each layout ID joins a fixed prefix with iInstCount, e.g. NorenChart_3, so the saved
			// layouts of the control, its bar manager and its chart stay separate between charts.
			DXSerializer.SetSerializationID(norenChartControl, "NorenChart_" + iInstCount);
			DXSerializer.SetSerializationID(norenChartControl.barManager, "NorenChartBarManager_" + iInstCount);
			DXSerializer.SetSerializationID(norenChartControl.chartControl, "NorenChartXYDiagram_" + iInstCount);
			// The counters advance only after the IDs and caption are set, so both use the
			// pre-increment values.
			iChartCount++;
			iInstCount++;
			norenChartControl.SetSymbol(symbol);
			return norenChartControl;
		}
		catch (Exception ex)
		{
			AppState.UftActions.NPlugShow_DebugMessage(ex);
		}
		return null;
	}

	public BitmapImage PluginBitmap
	{
		get
		{
			BitmapImage bitmapImage = new BitmapImage();
			bitmapImage.BeginInit();
			// Builds a new image on every read, loaded from the ChartLogo.png resource compiled
			// into the SolriLia assembly.
			bitmapImage.UriSource = new Uri("pack://application:,,,/SolriLia;component/Resources/ChartLogo.png", UriKind.Absolute);
			bitmapImage.EndInit();
			return bitmapImage;
		}
	}

	public string MenuName
	{
		get
		{
			return menuName;
		}
		set
		{
			menuName = value;
		}
	}

	public string GroupName
	{
		get
		{
			return groupName;
		}
		set
		{
			groupName = value;
		}
	}

	public INorenApi GetNorenApi
	{
		get
		{
			return norenApi;
		}
		set
		{
			norenApi = value;
		}
	}

	public IOrderApi GetOrderApi
	{
		get
		{
			return orderApi;
		}
		set
		{
			orderApi = value;
		}
	}

	public IReqApi GetRequestApi
	{
		get
		{
			return requestApi;
		}
		set
		{
			requestApi = value;
		}
	}

	public bool HideInRibbon
	{
		get
		{
			return hideInRibbon;
		}
		set
		{
			hideInRibbon = value;
		}
	}

	public IUFTDb uftDb
	{
		get
		{
			return database;
		}
		set
		{
			database = value;
		}
	}
}
