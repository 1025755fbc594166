using System.ComponentModel.Composition;
using System.Windows.Media.Imaging;
using SyreVex;

namespace SolriLia
{
    /// <summary>
    /// Exported through MEF so the host finds this class as an IUFTPlugin.
    /// </summary>
    [Export(typeof(IUFTPlugin))]
    public class VWap : IUFTPlugin
    {
        private PluginParameters _args;
        private IUFTActions _uftActions;
        /// <summary>
        /// Uses the shared control from AppState, so every instance of this plug-in returns the
        /// same control.
        /// </summary>
        private VWapControl _VWapObject = AppState.Chart;
        /// <summary>
        /// Nullable backing field; LoadonLogin reads unset as false.
        /// </summary>
        private bool? _LoadonLogin;
        private string _MenuName = AppKeys.sMenuVwap;
        private string _GroupName = "";

        private string _Sym;

        private INorenApi _GetNorenApi;
        private IOrderApi _GetOrderApi;
        private IReqApi _GetRequestApi;
        private IUFTDb _uftDb;

        private bool _HideInRibbon = false;
        private string _Shortcut;
        private string _ShrtctTrgtClass;
        /// <summary>
        /// Values reported to the host for plug-in identification through the properties below.
        /// </summary>
        private int nPlugSchema = 103;
        private string PlugVersion = "1.7";
        private string PlggerName = AppKeys.PluggerName;
        private string PlggerRoleKey = AppKeys.role;
        private string PlugBuildNum = "1.3.6";
        private string PlugIntegrationID = "uvwap";

        public VWap()
        {
        }

        #region IUFTPlugin Members Implementation

        /// <summary>
        /// This property holds the arguments required by the plug-in, such as API object.
        /// This property is set by SyvaDex at the time of plug-in initialization.
        /// </summary>
        public PluginParameters PluginArgs
        {
            get { return _args; }
            set { _args = value; }
        }

        /// <summary>
        /// Explicit interface members route to the public properties, so both names share one
        /// backing field.
        /// </summary>
        PluginParameters IUFTPlugin.args
        {
            get { return PluginArgs; }
            set { PluginArgs = value; }
        }

        /// <summary>
        /// This property holds the notification interface for the plug-ins to link status changes such as Login, Open Window etc. 
        /// This property is set by SyvaDex at the time of plug-in initialization.
        /// </summary>
        public IUFTActions uftActions
        {
            get { return _uftActions; }
            set { _uftActions = value; }
        }

        /// <summary>
        /// Specifies if the plug-gin should be loaded at the time of Login, if Login is successful
        /// </summary>
        public bool LoadonLogin
        {
            get { return _LoadonLogin == true; }
            set { _LoadonLogin = value; }

        }

        /// <summary>
        /// A method that is expected to return the WPF UserControl Instance of the VWap Control.
        /// This method gets called by SyvaDex framework automatically, if LoadonLogin is true or if the user invokes the plug-in using menu option.
        /// </summary>
        /// <returns>A WPF User Control instance</returns>
        /// <remarks></remarks>
        public object GetPlugger()
        {
            // A missing symbol key leaves _Sym null, and it is passed on as null.
            PluginArgs.TryGetValue(AppKeys.Sym, out _Sym);
            AppState.NorenApi = GetNorenApi;
            AppState.UftActions = uftActions;
            // Must be set before SetSymbol, which hands AppState.UftDb to the search box.
            AppState.UftDb = UftDb;
            _VWapObject.SetSymbol(_Sym);
            return _VWapObject;
        }
        /// <summary>
        /// This property specifies the image that has to be displayed on the menu item.
        /// The image needs to be 16x16 size. 
        /// The plug-in framework automatically assigns the image if the user creates a plug-in DLL menu item.
        /// The plug-in framework uses the same image on Menu and task bar button.
        /// </summary>
        public BitmapImage PluginBitmap
        {
            get
            {
                // May be null when the icon resource is not found.
                return _VWapObject.GetPluginIcon();
            }
        }

        /// <summary>
        /// Returns the menu option, under which it need to appear. This is helpful if you need to show ur plugin under sub menu
        /// </summary>
        /// <returns></returns>
        public string MenuName
        {
            get { return _MenuName; }
            set
            {
                _MenuName = value;
            }
        }
        /// <summary>
        /// Menu name under which the plug-in should appear as a menu item.
        /// </summary>
        /// <returns></returns>
        public string GroupName
        {
            get { return _GroupName; }
            set
            {
                _GroupName = value;
            }
        }

        /// <summary>
        /// Reference to the INorenApi, that is provided to the plug-in. 
        /// This property is set by SyvaDex at the time of plug-in initialization.
        /// </summary>
        public INorenApi GetNorenApi
        {
            get { return _GetNorenApi; }
            set { _GetNorenApi = value; }
        }

        /// <summary>
        /// Reference to the IOrderApi, that is provided to the plug-in. 
        /// This property is set by SyvaDex at the time of plug-in initialization.
        /// </summary>
        public IOrderApi GetOrderApi
        {
            get { return _GetOrderApi; }
            set { _GetOrderApi = value; }
        }


        /// <summary>
        /// Reference to the IReqApi, that is provided to the plug-in. 
        /// This property is set by SyvaDex at the time of plug-in initialization.
        /// </summary>
        public IReqApi GetRequestApi
        {
            get { return _GetRequestApi; }
            set { _GetRequestApi = value; }
        }

        /// <summary>
        /// Reference to the IUFTDB, that is provided to the plug-in. 
        /// This property is set by SyvaDex at the time of plug-in initialization.
        /// </summary>
        public IUFTDb UftDb
        {
            get { return _uftDb; }
            set { _uftDb = value; }
        }

        IUFTDb IUFTPlugin.uftDb
        {
            get { return UftDb; }
            set { UftDb = value; }
        }

        public bool HideInRibbon
        {
            get { return _HideInRibbon; }
            set { _HideInRibbon = value; }
        }

        public int NPlugSchema
        {
            get { return nPlugSchema; }
            set { nPlugSchema = value; }
        }
        public string PluginVersion
        {
            get { return PlugVersion; }
            set { PlugVersion = value; }
        }

        public string PluggerName
        {
            get { return PlggerName; }
            set { PlggerName = value; }
        }
        public string PluggerRoleKey
        {
            get { return PlggerRoleKey; }
            set { PlggerRoleKey = value; }
        }
        public string PluginBuildNum
        {
            get { return PlugBuildNum; }
            set { PlugBuildNum = value; }
        }
        public string PluginIntegrationID
        {
            get { return PlugIntegrationID; }
            set { PlugIntegrationID = value; }
        }
        public string Shortcut
        {
            get { return _Shortcut; }
            set { _Shortcut = value; }
        }
        public string ShrtctTrgtClass
        {
            get { return _ShrtctTrgtClass; }
            set { _ShrtctTrgtClass = value; }
        }
        #endregion
    }

}
