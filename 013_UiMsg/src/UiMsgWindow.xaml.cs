/*
 * A message window that binds to a single view model held in UiMsgPlugnStores.PluginVM, so every
 * window instance reads and writes the same model state. The constructor creates or reuses that
 * model and sets up the two scrip search boxes. Selection handlers on the type, order type and
 * user combo boxes turn the selected item's text into flags and values on the model.
 */
namespace UiMsg
{
    using DevExpress.Xpf.Editors;
    using SyreVex;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    public partial class UiMsgWindow : WindowBase, IComponentConnector
    {
        /// <summary>
        /// Refers to the shared static model rather than one this window owns, so values set here
        /// survive after the window closes.
        /// </summary>
        private UiMsgViewModel ViewUiMsg;

        public UiMsgWindow()
        {
            this.InitializeComponent();
            // The first window built creates the model, and later windows reuse it, keeping
            // earlier selections and flags.
            if (UiMsgPlugnStores.PluginVM == null)
            {
                UiMsgPlugnStores.PluginVM = new UiMsgViewModel();
            }

            this.ViewUiMsg = UiMsgPlugnStores.PluginVM;
            this.DataContext = this.ViewUiMsg;
            // Hands the shared model a reference to this window after the model is bound as
            // DataContext.
            this.ViewUiMsg.SetTargetWin(this);

            // Both search boxes get the same exchange setting "ALL" and the same widths for the
            // TradingSymbol and CompanyName columns.
            this.ScripSearchBox.SetExchToLookUp("ALL");
            this.ScripSearchBox.preDefColumns["TradingSymbol"].Width = 200;
            this.ScripSearchBox.preDefColumns["CompanyName"].Width = 250;
            this.RsrchScripSearchBox.SetExchToLookUp("ALL");
            this.RsrchScripSearchBox.preDefColumns["TradingSymbol"].Width = 200;
            this.RsrchScripSearchBox.preDefColumns["CompanyName"].Width = 250;
        }

        public System.Windows.Media.Imaging.BitmapImage GetPluginIcon()
        {
            // TryFindResource returns null when the key is absent, and casting null gives null, so
            // callers can receive null.
            return (System.Windows.Media.Imaging.BitmapImage)this.TryFindResource("UIMsgIcon");
        }

        private void ComboBox_SelectedTypeChanged(object sender, SelectionChangedEventArgs e)
        {
            string str = string.Empty;
            if (this.TypeCombo.SelectedItem != null)
            {
                // Cleared on any non-null selection, even one whose text matches none of the
                // branches below.
                this.ViewUiMsg.SelectedFilePath = string.Empty;
                str = this.TypeCombo.SelectedItem.ToString();

                // Matches the item's ToString text exactly and case-sensitively; for example
                // "Privilege" gives IsPrev true, IsSpecificUser false and IsUserSet false. Text
                // matching no branch leaves all three flags unchanged.
                if (str ==  "All")
                {
                    // Make IsPrev false
                    this.ViewUiMsg.IsPrev = false;
                    // Make IsSpecificUser false
                    this.ViewUiMsg.IsSpecificUser = false;
                    //Empty Prev ComboBox
                    this.PrevCombo.Text = string.Empty;
                    // Empty User ComboBox
                    this.UserCombo.Text = string.Empty;
                    // Make IsUserSet false
                    this.ViewUiMsg.IsUserSet = false;
                }
                else if (str ==  "Privilege")
                {
                    // Make IsPrev true
                    this.ViewUiMsg.IsPrev = true;
                    // Make IsSpecificUser false
                    this.ViewUiMsg.IsSpecificUser = false;
                    // Empty User ComboBox
                    this.UserCombo.Text = string.Empty;
                    // Make IsUserSet false
                    this.ViewUiMsg.IsUserSet = false;
                }
                else if (str ==  "Specific User")
                {
                    // Make IsPrev false
                    this.ViewUiMsg.IsPrev = false;
                    // Make IsSpecificUser True
                    this.ViewUiMsg.IsSpecificUser = true;
                    // Empty Prev ComboBox
                    this.PrevCombo.Text = string.Empty;
                    // Make IsUserSet false
                    this.ViewUiMsg.IsUserSet = false;
                }
                else if (str ==  "Upload User")
                {
                    // Make IsPrev false
                    this.ViewUiMsg.IsPrev = false;
                    // Make IsSpecificUser false
                    this.ViewUiMsg.IsSpecificUser = false;
                    //Empty Prev ComboBox
                    this.PrevCombo.Text = string.Empty;
                    // Empty User ComboBox
                    this.UserCombo.Text = string.Empty;
                    // Make IsUserSet True
                    this.ViewUiMsg.IsUserSet = true;
                }
            }
        }

        private void ComboBox_SelectedOrderTypeChanged(object sender, SelectionChangedEventArgs e)
        {
            string str = string.Empty;
            if (this.OrderTypeCombo.SelectedItem != null)
            {
                str = this.OrderTypeCombo.SelectedItem.ToString();
                // LMT clears both flags, CO sets only IsCO, and BO sets both IsCO and IsBO. Any
                // other text leaves the flags as they were.
                if (str == "LMT")
                {
                    this.ViewUiMsg.IsBO = false;
                    this.ViewUiMsg.IsCO = false;
                }
                else if (str == "CO")
                {
                    this.ViewUiMsg.IsCO = true;
                    this.ViewUiMsg.IsBO = false;
                }
                else if (str == "BO")
                {
                    this.ViewUiMsg.IsCO = true;
                    this.ViewUiMsg.IsBO = true;
                }
            }
        }

        private void UserCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.UserCombo.SelectedItem != null)
            {
                string userId = this.UserCombo.SelectedItem.ToString();
                // Takes the selected item's text as the user id and sets SelectedPrev from the
                // model's lookup for it.
                this.ViewUiMsg.SelectedPrev = this.ViewUiMsg.GetPrevForUserId(userId);
            }
        }

        /// <summary>
        /// Has the same body as UserCombo_SelectionChanged, so this event route also sets
        /// SelectedPrev from the selected user id.
        /// </summary>
        private void UserCombo_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (this.UserCombo.SelectedItem != null)
            {
                string userId = this.UserCombo.SelectedItem.ToString();
                this.ViewUiMsg.SelectedPrev = this.ViewUiMsg.GetPrevForUserId(userId);
            }
        }

    }
}
