using SyreVex;
using System.Windows;
using System.Windows.Controls;
using SyvaDex.UFT_Stores;
using System.IO;


namespace SyvaDex
{
    public sealed partial class WebLinksWin : WindowBase
    {
        #region Constructor

        public WebLinksWin()
        {
            InitializeComponent();
        }

        private void WindowBase_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                string linkPath = Path.Combine(UFTConstants.USER_FOLDERPATH, UFTConstants.WebLinkXmlName);
                // With no file, the provider keeps no source and the list stays empty; load errors
                // are swallowed.
                if (File.Exists(linkPath))
                {
                    xmldp_WebLinks.Source = new Uri(linkPath);
                }
            }
            catch { }
        }
        #endregion


        #region Functions and Events

        /// <summary>
        /// A null argument array shows the link list; any non-null array switches to add mode and
        /// puts the first entry's text in the box, so an empty array would fail on args[0].
        /// </summary>
        public void ShowWindowEvent(object?[]? args)
        {
            if (args == null)
            {
                Title = "Web Links";
                gd_AddLinkControl.Visibility = Visibility.Hidden;
                gd_WebLinkControl.Visibility = Visibility.Visible;
            }
            else
            {
                Title = "Add Web Link";
                gd_AddLinkControl.Visibility = Visibility.Visible;
                gd_WebLinkControl.Visibility = Visibility.Hidden;
                txt_link.Text = args[0]?.ToString();
            }
        }
        #endregion
    }
}
