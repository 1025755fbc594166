using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Media;
using SyreVex;

namespace SyvaDex
{
	/// <summary>
	/// ViewModel specific to the user control.
	/// </summary>
	public sealed class AboutUFTViewModel : BaseWinViewModel
	{
		private RelayCommand closeCommand;
		private ObservableCollection<PluginInfo> _srcPlugin;
		private readonly RelayCommand _cmdAttributions;
		private string _appTitle;
		private bool bFileExists;

		private bool bshowCalrorexLogo = true;
		/// <summary>
		/// Set by CheckHtmlFile even when the file is missing; OpenAttributions only tests that it
		/// is non-blank.
		/// </summary>
		private string html_path;

		public AboutUFTViewModel(AboutUFT ucView)
		{
			CloseCommand = new RelayCommand(() =>
				{
					ucView.Hide();
				}
			);

			srcPlugin = new ObservableCollection<PluginInfo>();
			_cmdAttributions = new RelayCommand(() => OpenAttributions());
			// Runs in the constructor so html_path is filled before the attributions command can
			// execute.
			bHtmlFileExists = CheckHtmlFile();
			showCalrorexLogo = !NorenStores.Noren_ApiMain.bWhiteLbln;
        }

		public RelayCommand CloseCommand
		{
			get
			{
				return closeCommand;
			}

			set
			{
				if (object.Equals(closeCommand, value))
					return;
				closeCommand = value;
				NotifyPropertyChanged("CloseCommand");
			}
		}
		public ObservableCollection<PluginInfo> srcPlugin
		{
			get { return _srcPlugin; }
			set
			{
				if (object.Equals(_srcPlugin, value))
					return;
				_srcPlugin = value;
				NotifyPropertyChanged("srcPlugin");
			}
		}

		public RelayCommand cmdAttributions { get { return _cmdAttributions;} }
		public string appTitle
		{
			get { return _appTitle; }
			set
			{
				if (_appTitle == value) return;
				_appTitle = value;
				NotifyPropertyChanged("appTitle");
			}
		}

		public string AppPrefix { get { return NorenStores.loginWindowViewModel.AppPrefix; } }

		public string AppSufix { get { return NorenStores.loginWindowViewModel.AppSufix; } }
		public bool bShowAppName { get { return NorenStores.loginWindowViewModel.bShowAppName; } }
		public bool bShowClrAppName { get { return NorenStores.loginWindowViewModel.bShowClrAppName; } }

		public ImageSource appIcon
		{
			get
			{
				return NorenStores.GetAppIcon();
			}
		}

		public bool bHtmlFileExists
		{
			get { return bFileExists; }
			set
			{
				if (bFileExists == value) return;
				bFileExists = value;
				NotifyPropertyChanged(nameof(bHtmlFileExists));
			}
		}

		public bool showCalrorexLogo
		{
			get { return bshowCalrorexLogo; }
			set
			{
				if (bshowCalrorexLogo == value) return;
				bshowCalrorexLogo = value;
				NotifyPropertyChanged(nameof(showCalrorexLogo));
			}
		}

		public bool CheckHtmlFile()
		{
	        try
	        {
		        html_path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
		        // Result is "<assembly folder>\Files\aboutUFT.html", joined with a literal
		        // backslash.
		        html_path += @"\Files\aboutUFT.html";
		        return File.Exists(html_path);
	        }
	        catch
	        {
	        }
            // Any exception while building or probing the path counts as a missing file, and
            // html_path may be left partly set.
            return false;
		}
		private void OpenAttributions()
		{
			try
			{
				// Does not consult bHtmlFileExists, so only a blank path prevents the launch.
				if (string.IsNullOrWhiteSpace(html_path)) return;
				ApiUtils.Safe_StartProcess(html_path);
			}
			catch (Exception ex)
			{
				UFT_Helper.LogException(ex);
			}

		}

		public string Version
		{
			get
			{
				try
				{
					var attr = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location)
						.ProductVersion;
					// Drops everything after the first '+', so "1.2.3+abc" becomes "1.2.3"; a null
					// ProductVersion throws, is logged and yields an empty string.
					if(attr.Contains('+'))
						attr = attr.Split('+')[0];
					return attr;
				}
				catch (Exception ex)
				{
					UFT_Helper.LogException(ex);
					return string.Empty;
				}
			}
		}

		
		public string Copyright
		{
			get
			{
				return UFTConfig.GetAssmValue("AssemblyCopyright");
            }
		}
		public string BuildNum
		{
			get
			{
				return "BuildNum";
			}
		}

		public string CompanyName
		{
			get
			{
				var attr = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
				// Reads only attributes declared on the executing assembly itself, not inherited
				// ones, and returns an empty string when there are none.
				if (attr.Length == 0)
				{
					return String.Empty;
				}
				return ((AssemblyCompanyAttribute)attr[0]).Company;
			}
		}

		public string Description
		{
			get
			{
				return UFTConfig.GetAssmValue("AssemblyDescription");
			}
		}

	}
}
