using SyreVex;
using System.Windows;
using System.Windows.Controls;
using SyvaDex.UFT_Stores;
using System.IO;


namespace SyvaDex
{
    public sealed partial class WebLinksWin : WindowBase
    {
        /// <summary>
        /// The link list's XML source (a resource of the list's grid, so no field is generated for it).
        /// </summary>
        private System.Windows.Data.XmlDataProvider xmldp_WebLinks => (System.Windows.Data.XmlDataProvider)gd_WebLinkControl.Resources["xmldp_WebLinks"];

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

        /// <summary>
        /// The login page's registration info (LoginPage, after opening this window): it is put in
        /// the add-link box, as for any link handed to the window.
        /// </summary>
        public void ShowRegInfo(string regInfo)
        {
            ShowWindowEvent(new object[] { regInfo });
        }
        #endregion
    }
}
