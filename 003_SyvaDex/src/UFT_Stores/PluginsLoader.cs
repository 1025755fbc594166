/*
 * Finds plugin and extension assemblies in folders under the plugins base path using MEF. Each
 * plugin is checked against the user's enabled segment set, a required schema number, an optional
 * integration whitelist and a list of blocked names, and the accepted ones are added to the main
 * window's ribbon with optional keyboard shortcuts. LoadAll runs four steps in order: each compose
 * step fills this object's ImportMany properties from one container, and the register step after
 * it reads those exports. Accepted plugins get the shared API objects from NorenStores and are
 * recorded in LoadedPlugins and the observable live list, while rejected ones keep their reason in
 * RejectedPlugins. Ribbon clicks and shortcuts go through UFT_Invoker.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using MilaBex;
using SyreVex;
using SyvaDex.CalsaVo;

namespace SyvaDex.UFT_Stores;

public sealed class PluginsLoader
{
    /// <summary>
    /// Owner of the ribbon (pve) and of InputBindings, where buttons, pages and shortcut key
    /// bindings are added.
    /// </summary>
    private MainWindow mainWindow;

    /// <summary>
    /// Kept in a field so the container that built the plugin parts stays referenced after
    /// composition.
    /// </summary>
    private CompositionContainer pluginContainer;

    private CompositionContainer extensionContainer;

    /// <summary>
    /// Accepted plugins keyed by PluggerName. A second plugin with the same name makes Add throw,
    /// so that plugin ends up in the per-item catch.
    /// </summary>
    public Dictionary<string, IUFTPlugin> LoadedPlugins;

    /// <summary>
    /// Plugin name mapped to the first rejection message shown for it. Later duplicates of the same
    /// name are not added.
    /// </summary>
    public Dictionary<string, string> RejectedPlugins;

    /// <summary>
    /// Plugin name mapped to the integration ID it must declare. Filled once by LoadWhiteList and
    /// read only by IsIntegrationAllowed.
    /// </summary>
    private Dictionary<string, string> _pluginsWhiteList;

    /// <summary>
    /// Entries are added only when a plugin completes registration. Being an ObservableCollection,
    /// it raises change notifications for any bound view, and IsPluginLoaded searches it.
    /// </summary>
    private ObservableCollection<PluginInfo> _liveLoadedPlugins;

    /// <summary>
    /// Set by ComposeParts. It stays null if composition never runs, which RegisterPlugins checks
    /// for. Each Lazy creates its plugin only when Value is first read.
    /// </summary>
    [ImportMany(typeof(IUFTPlugin))]
    private IEnumerable<Lazy<IUFTPlugin>> Plugins { get; set; }

    /// <summary>
    /// Filled by whichever container last composed this object. RegisterExtensions reads it after
    /// ComposeExtensions.
    /// </summary>
    [ImportMany(typeof(IExtPluginMaster))]
    private IEnumerable<Lazy<IExtPluginMaster>> ExtensionMasters { get; set; }

    /// <summary>
    /// The whitelist dictionary is created before LoadWhiteList so the lookup has an empty map if
    /// the file is missing or unreadable.
    /// </summary>
    public PluginsLoader(MainWindow baseWindow)
    {
        mainWindow = baseWindow;
        SetLiveLoadedPlugins(new ObservableCollection<PluginInfo>());
        LoadedPlugins = new Dictionary<string, IUFTPlugin>();
        RejectedPlugins = new Dictionary<string, string>();
        _pluginsWhiteList = new Dictionary<string, string>();
        LoadWhiteList();
    }

    public ObservableCollection<PluginInfo> GetLiveLoadedPlugins()
    {
        return _liveLoadedPlugins;
    }

    public void SetLiveLoadedPlugins(ObservableCollection<PluginInfo> item)
    {
        _liveLoadedPlugins = item;
    }

    /// <summary>
    /// Order matters. Each Register step reads the imports set by the Compose step right before it.
    /// RegisterPlugins also needs the ribbon and NorenStores to be ready, because it adds buttons
    /// and hands out API objects.
    /// </summary>
    public void LoadAll()
    {
        ComposePlugins();
        RegisterPlugins();
        ComposeExtensions();
        RegisterExtensions();
    }

    /// <summary>
    /// Linear search by exact, case-sensitive name over the live list. It reports only plugins that
    /// completed RegisterPlugins, not ones that failed partway after being added to LoadedPlugins.
    /// </summary>
    public bool IsPluginLoaded(string pluginName)
    {
        bool result = false;
        foreach (PluginInfo item in GetLiveLoadedPlugins())
        {
            if (item.PluginName == pluginName)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Builds one catalog from the assemblies in a configured subfolder of the plugins base path
    /// and composes this object against it. A missing folder or no matching files returns without
    /// composing, which leaves Plugins null.
    /// </summary>
    private void ComposePlugins()
    {
        try
        {
            string text = UFTConfig.GetConfigValue(n.cor(-184057688));
            string path = Path.Combine(UFTConstants.PluginsBasePath, text);
            if (!Directory.Exists(path))
            {
                return;
            }
            string[] files = Directory.GetFiles(path, n.cor(-184057665));
            if (files == null || files.Length == 0)
            {
                return;
            }
            AggregateCatalog aggregateCatalog = new AggregateCatalog();
            List<string> list = files.ToList();
            for (int i = 0; i < list.Count; i++)
            {
                // A file that cannot be loaded as an assembly is logged and skipped, so one bad
                // file does not stop the others.
                AssemblyCatalog assemblyCatalog = null;
                try
                {
                    assemblyCatalog = new AssemblyCatalog(list[i]);
                }
                catch (Exception inerr)
                {
                    UFT_Helper.LogException(inerr);
                    UFT_Helper.ShowLogMessage(n.cor(-184057781) + Path.GetFileNameWithoutExtension(list[i]) + n.cor(-184057765), string.Empty);
                    continue;
                }
                if (assemblyCatalog != null)
                {
                    try
                    {
                        // Reading DefinedTypes and ExportedTypes forces every type to load now. An
                        // assembly whose types fail to resolve is dropped here instead of breaking
                        // composition of the whole catalog.
                        _ = assemblyCatalog.Assembly.DefinedTypes;
                        _ = assemblyCatalog.Assembly.ExportedTypes;
                    }
                    catch (Exception inerr2)
                    {
                        UFT_Helper.LogException(inerr2);
                        UFT_Helper.ShowLogMessage(n.cor(-184057781) + Path.GetFileNameWithoutExtension(list[i]) + n.cor(-184057765), string.Empty);
                        continue;
                    }
                    aggregateCatalog.Catalogs.Add(assemblyCatalog);
                }
            }
            // The catalog can be empty if every file was skipped. Composition then still succeeds
            // and Plugins becomes an empty sequence.
            pluginContainer = new CompositionContainer(aggregateCatalog);
            AttributedModelServices.ComposeParts(pluginContainer, this);
        }
        catch (Exception inerr3)
        {
            UFT_Helper.LogException(inerr3);
            UFT_Helper.ShowLogMessage(n.cor(-184057756), string.Empty, NorenConstants.LogMsgType.Normal);
        }
    }

    /// <summary>
    /// Runs checks in sequence and keeps only the first failure: each check after the segment
    /// checks runs only while message is still empty. A plugin with any message is rejected.
    /// Otherwise it is wired to the shared APIs, optionally started, placed on the ribbon, given a
    /// shortcut and added to the live list. An exception at any step is caught per plugin, so the
    /// other plugins still load.
    /// </summary>
    private void RegisterPlugins()
    {
        if (Plugins == null)
        {
            return;
        }
        foreach (Lazy<IUFTPlugin> item in Plugins)
        {
            try
            {
                BarButtonItem innerbarcmp = null;
                string message = string.Empty;
                // Reading Value here creates the plugin instance. A constructor exception falls
                // into the catch for this item.
                if (item == null || item.Value == null)
                {
                    continue;
                }
                // One particular role key is checked against a different segment entry. Any other
                // role key must itself be in the user's enabled segment set.
                if (item.Value.PluggerRoleKey == n.cor(-184057853))
                {
                    if (!NorenStores.userData.EnabledSegSet.Contains(n.cor(-184356077)))
                    {
                        message = n.cor(-184057781) + item.Value.PluggerName + n.cor(-184057814);
                        UFT_Helper.ShowLogMessage(message, string.Empty);
                    }
                }
                else if (!NorenStores.userData.EnabledSegSet.Contains(item.Value.PluggerRoleKey))
                {
                    message = n.cor(-184057781) + item.Value.PluggerName + n.cor(-184476704);
                    UFT_Helper.ShowLogMessage(message, string.Empty);
                }
                // A second role key also needs an extra segment entry to be enabled.
                if (string.IsNullOrEmpty(message) && item.Value.PluggerRoleKey == n.cor(-184526486) && !NorenStores.userData.EnabledSegSet.Contains(n.cor(-184312051)))
                {
                    message = n.cor(-184057781) + item.Value.PluggerName + n.cor(-184057408);
                    UFT_Helper.ShowLogMessage(message, string.Empty);
                }
                if (string.IsNullOrEmpty(message) && string.IsNullOrWhiteSpace(item.Value.PluginVersion))
                {
                    message = n.cor(-184057781) + item.Value.PluggerName + n.cor(-184057369);
                    UFT_Helper.ShowLogMessage(message, string.Empty);
                }
                // Only schema number 103 is accepted. The message shows the plugin's version and
                // build number.
                if (string.IsNullOrEmpty(message) && item.Value.NPlugSchema != 103)
                {
                    message = $"{n.cor(-184057781)}{item.Value.PluggerName}{n.cor(-184057458)}{item.Value.PluginVersion}{n.cor(-184388292)}{item.Value.PluginBuildNum}{n.cor(-184057447)}";
                    UFT_Helper.ShowLogMessage(message, string.Empty);
                }
                // The whitelist applies only to plugins that declare a non-blank integration ID.
                // See IsIntegrationAllowed for how the match is made.
                if (string.IsNullOrEmpty(message) && !string.IsNullOrWhiteSpace(item.Value.PluginIntegrationID) && !IsIntegrationAllowed(item.Value.PluggerName, item.Value.PluginIntegrationID))
                {
                    message = $"{n.cor(-184057781)}{item.Value.PluggerName}{n.cor(-184057458)}{item.Value.PluginVersion}{n.cor(-184388292)}{item.Value.PluginBuildNum}{n.cor(-184057447)}";
                    UFT_Helper.ShowLogMessage(message, string.Empty);
                }
                // Two specific plugin names are rejected outright, with a fixed message.
                if (string.IsNullOrEmpty(message) && (item.Value.PluggerName == n.cor(-184073140) || item.Value.PluggerName == n.cor(-184073128)))
                {
                    message = n.cor(-184057423);
                    UFT_Helper.ShowLogMessage(message, string.Empty);
                }
                if (!string.IsNullOrWhiteSpace(message))
                {
                    if (!RejectedPlugins.ContainsKey(item.Value.PluggerName))
                    {
                        RejectedPlugins.Add(item.Value.PluggerName, message);
                    }
                    continue;
                }
                // The shared API objects are assigned after the plugin is accepted and before any
                // LoadonLogin invoke below, so a plugin started at login already has them.
                LoadedPlugins.Add(item.Value.PluggerName, item.Value);
                item.Value.GetNorenApi = NorenStores.MarketApi;
                item.Value.GetOrderApi = NorenStores.OrderApi;
                item.Value.GetRequestApi = NorenStores.RequestApi;
                item.Value.uftActions = NorenStores.uftActions;
                item.Value.uftDb = NorenStores.uftDbOps;
                // Hidden plugins get no button. innerbarcmp then stays null, which also skips
                // ribbon placement and the shortcut below.
                if (!item.Value.HideInRibbon)
                {
                    innerbarcmp = new BarButtonItem();
                    // The button Content is the plugin name. OnPluginItemClick later uses it to
                    // pick which plugin to invoke.
                    innerbarcmp.Content = item.Value.PluggerName;
                    if (item.Value.PluginBitmap != null)
                    {
                        innerbarcmp.Glyph = item.Value.PluginBitmap;
                        innerbarcmp.LargeGlyph = item.Value.PluginBitmap;
                        innerbarcmp.MediumGlyph = item.Value.PluginBitmap;
                    }
                    innerbarcmp.ToolTip = item.Value.PluggerName;
                    innerbarcmp.ItemClick += this.OnPluginItemClick;
                    // Only the first button created for a given name is kept in the shared button
                    // map.
                    if (!NorenStores.barButtonItems.ContainsKey(item.Value.PluggerName))
                    {
                        NorenStores.barButtonItems.Add(item.Value.PluggerName, innerbarcmp);
                    }
                }
                if (item.Value.LoadonLogin)
                {
                    // Started with null parameters, unlike a ribbon click, which passes the
                    // selected market watch row.
                    UFT_Invoker.InvokePlugin(item.Value.PluggerName, (PluginParameters)null);
                }
                // A blank menu name falls back to a default page caption, and a blank group name
                // becomes empty.
                if (string.IsNullOrEmpty(item.Value.MenuName) || string.IsNullOrWhiteSpace(item.Value.MenuName))
                {
                    item.Value.MenuName = n.cor(-184526081);
                }
                if (string.IsNullOrEmpty(item.Value.GroupName) || string.IsNullOrWhiteSpace(item.Value.GroupName))
                {
                    item.Value.GroupName = string.Empty;
                }
                // Pages are matched by caption and groups by caption within that page. The button
                // goes into the first matching group. If the page exists but the group does not, a
                // group is created. If neither exists, a new page is made with one group. A page or
                // group without a caption (MainWindow.xaml's own pages) matches no name.
                if (!item.Value.HideInRibbon)
                {
                    bool placed = false;
                    for (int i = 0; i < mainWindow.pve.Items.Count; i++)
                    {
                        // Assumes every ribbon item is a UFT_RibbonPage. Any other type makes this
                        // cast throw, which ends this plugin's registration in the catch.
                        UFT_RibbonPage ribbonPage = (UFT_RibbonPage)mainWindow.pve.Items[i];
                        if (ribbonPage.Caption?.ToString() == item.Value.MenuName)
                        {
                            for (int j = 0; j < ribbonPage.Groups.Count; j++)
                            {
                                UFT_RibbonPageGroup ribbonGroup = (UFT_RibbonPageGroup)ribbonPage.Groups[j];
                                if (ribbonGroup.Caption?.ToString() == item.Value.GroupName)
                                {
                                    ribbonGroup.Items.Add(innerbarcmp);
                                    placed = true;
                                    break;
                                }
                            }
                            if (!placed)
                            {
                                UFT_RibbonPageGroup newGroup = new UFT_RibbonPageGroup();
                                newGroup.Caption = item.Value.GroupName;
                                newGroup.Items.Add(innerbarcmp);
                                ribbonPage.Groups.Add(newGroup);
                            }
                            // Set even when a new group was created, so the page-creation branch
                            // below is skipped once a page with the matching caption was found.
                            placed = true;
                            break;
                        }
                    }
                    if (!placed)
                    {
                        UFT_RibbonPage newPage = new UFT_RibbonPage();
                        newPage.Caption = item.Value.MenuName;
                        UFT_RibbonPageGroup pageGroup = new UFT_RibbonPageGroup();
                        pageGroup.Caption = item.Value.GroupName;
                        pageGroup.Items.Add(innerbarcmp);
                        newPage.Groups.Add(pageGroup);
                        mainWindow.pve.Items.Add(newPage);
                    }
                }
                // The shortcut text is added to the tooltip. The binding calls the same click
                // handler as the button, passing null event arguments.
                if (!string.IsNullOrWhiteSpace(item.Value.Shortcut) && innerbarcmp != null)
                {
                    innerbarcmp.ToolTip = item.Value.PluggerName + n.cor(-184303018) + item.Value.Shortcut + n.cor(-184305098);
                    try
                    {
                        RelayCommand command = new RelayCommand(delegate
                        {
                            OnPluginItemClick(innerbarcmp, null);
                        });
                        KeyBinding keyBinding = new KeyBinding
                        {
                            Command = command,
                            Gesture = new KeyGestureConverter().ConvertFromString(item.Value.Shortcut) as KeyGesture
                        };
                        mainWindow.InputBindings.Add(keyBinding);
                    }
                    catch (Exception inerr4)
                    {
                        UFT_Helper.LogException(inerr4);
                        UFT_Helper.ShowLogMessage(n.cor(-184057477) + item.Value.PluggerName, string.Empty, NorenConstants.LogMsgType.Normal);
                    }
                }
                UFT_Helper.ShowLogMessage($"{n.cor(-184057781)}{item.Value.PluggerName}{n.cor(-184057458)}{item.Value.PluginVersion}{n.cor(-184388292)}{item.Value.PluginBuildNum}{n.cor(-184057580)}", string.Empty, NorenConstants.LogMsgType.Normal);
                // Reached only after every earlier step succeeded. This is what makes
                // IsPluginLoaded return true.
                GetLiveLoadedPlugins().Add(new PluginInfo(item.Value.PluggerName, item.Value.PluginVersion, item.Value.PluginBuildNum));
            }
            catch (Exception inerr5)
            {
                UFT_Helper.LogException(inerr5);
                UFT_Helper.ShowLogMessage(n.cor(-184057756), string.Empty, NorenConstants.LogMsgType.Normal);
            }
        }
    }

    /// <summary>
    /// A plugin missing from the whitelist is allowed. A listed one passes only if both IDs give
    /// equal integer values from GetIntValue. For example, with an entry mapping X to "42", plugin
    /// X declaring "42" passes, X declaring "7" fails, and plugin Y passes whatever it declares.
    /// </summary>
    private bool IsIntegrationAllowed(string inpluginname, string inpluginintegrationID)
    {
        if (string.IsNullOrWhiteSpace(inpluginname))
        {
            return false;
        }
        return !_pluginsWhiteList.ContainsKey(inpluginname) || UFT_Convertor.GetIntValue(_pluginsWhiteList[inpluginname]) == UFT_Convertor.GetIntValue(inpluginintegrationID);
    }

    /// <summary>
    /// Builds parameters from the selected market watch row, if any, and invokes the plugin named
    /// by the button's Content. With nothing selected the parameters hold an empty symbol key, zero
    /// close, zero tick size and null scrip data. Any exception is swallowed with no log.
    /// </summary>
    private void OnPluginItemClick(object inobj, ItemClickEventArgs inevent)
    {
        string symbolKey = string.Empty;
        double previousClose = 0.0;
        double tickSize = 0.0;
        ScripData scripData = null;
        try
        {
            if (!(inobj is BarButtonItem barButtonItem))
            {
                return;
            }
            PluginParameters parameters = new PluginParameters();
            MarketWatchItem mItem = UFT_Helper.GetSelMwItem(false);
            if (mItem != null)
            {
                // The key joins exchange, token and trading symbol with the same separator between
                // each pair.
                symbolKey = mItem.Exchange + n.cor(-184317131) + mItem.Token + n.cor(-184317131) + mItem.Trading_Symbol;
                previousClose = mItem.Previous_Close;
                tickSize = mItem.ScripInfo.TickSize;
                scripData = mItem.ScripInfo;
            }
            parameters.Add(n.cor(-184324558), symbolKey);
            parameters.Add(n.cor(-184330077), previousClose);
            parameters.Add(n.cor(-184057561), tickSize);
            parameters.Add(n.cor(-184057548), scripData);
            UFT_Invoker.InvokePlugin(barButtonItem.Content.ToString(), parameters);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Same loading as ComposePlugins, but from a fixed subfolder. Its name is the same string key
    /// used as the default ribbon tab name for extension components. This composes this object a
    /// second time, now against the extension container.
    /// </summary>
    private void ComposeExtensions()
    {
        try
        {
            string path = Path.Combine(UFTConstants.PluginsBasePath, n.cor(-184056124));
            if (Directory.Exists(path))
            {
                // No matching files returns early. A missing folder skips the block and does
                // nothing.
                string[] files = Directory.GetFiles(path, n.cor(-184057665));
                if (files == null || files.Length == 0)
                {
                    return;
                }
                AggregateCatalog aggregateCatalog = new AggregateCatalog();
                List<string> list = files.ToList();
                for (int i = 0; i < list.Count; i++)
                {
                    AssemblyCatalog assemblyCatalog = null;
                    try
                    {
                        assemblyCatalog = new AssemblyCatalog(list[i]);
                    }
                    catch (Exception inerr)
                    {
                        UFT_Helper.LogException(inerr);
                        UFT_Helper.ShowLogMessage(n.cor(-184056105) + Path.GetFileNameWithoutExtension(list[i]) + n.cor(-184057765), string.Empty);
                        continue;
                    }
                    if (assemblyCatalog != null)
                    {
                        try
                        {
                            _ = assemblyCatalog.Assembly.DefinedTypes;
                            _ = assemblyCatalog.Assembly.ExportedTypes;
                        }
                        catch (Exception inerr2)
                        {
                            UFT_Helper.LogException(inerr2);
                            UFT_Helper.ShowLogMessage(n.cor(-184056105) + Path.GetFileNameWithoutExtension(list[i]) + n.cor(-184057765), string.Empty);
                            continue;
                        }
                        aggregateCatalog.Catalogs.Add(assemblyCatalog);
                    }
                }
                extensionContainer = new CompositionContainer(aggregateCatalog);
                AttributedModelServices.ComposeParts(extensionContainer, this);
            }
        }
        catch (Exception inerr3)
        {
            UFT_Helper.LogException(inerr3);
            UFT_Helper.ShowLogMessage(n.cor(-184056069), string.Empty, NorenConstants.LogMsgType.Normal);
        }
    }

    /// <summary>
    /// Gives each extension master a fresh UFTUtilExt before asking for its components. Each
    /// component becomes a ribbon button whose Tag holds the component. Extensions skip all of the
    /// checks used for plugins, and none are recorded in LoadedPlugins or the live list.
    /// </summary>
    private void RegisterExtensions()
    {
        if (ExtensionMasters == null)
        {
            return;
        }
        foreach (Lazy<IExtPluginMaster> item in ExtensionMasters)
        {
            try
            {
                // Reading Value creates the extension master. A failure here, or in any later
                // step, is caught for this master and stops its remaining components.
                if (item == null || item.Value == null)
                {
                    continue;
                }
                item.Value.UFT_Util = new UFTUtilExt();
                List<IExtPluginCompo> componentsToRegister = item.Value.GetComponentsToRegister();
                if (componentsToRegister == null)
                {
                    // A null component list means the master registers nothing.
                    continue;
                }
                foreach (IExtPluginCompo component in componentsToRegister)
                {
                    BarButtonItem barButtonItem = new BarButtonItem();
                    barButtonItem.Content = component.ComponentName;
                    if (component.PluginBitmap != null)
                    {
                        // If the bitmap is not a BitmapImage, the cast gives null and the button
                        // gets no glyph.
                        barButtonItem.Glyph = component.PluginBitmap as System.Windows.Media.Imaging.BitmapImage;
                        barButtonItem.LargeGlyph = component.PluginBitmap as System.Windows.Media.Imaging.BitmapImage;
                        barButtonItem.MediumGlyph = component.PluginBitmap as System.Windows.Media.Imaging.BitmapImage;
                    }
                    barButtonItem.ToolTip = component.ComponentName;
                    barButtonItem.ItemClick += this.OnExtensionItemClick;
                    // OnExtensionItemClick reads the component back from Tag, so this must be set
                    // before the button can be clicked.
                    barButtonItem.Tag = component;
                    if (!string.IsNullOrWhiteSpace(component.Shortcut))
                    {
                        barButtonItem.ToolTip = component.ComponentName + n.cor(-184303018) + component.Shortcut + n.cor(-184305098);
                        try
                        {
                            RelayCommand command = new RelayCommand(delegate
                            {
                                OnExtensionItemClick(barButtonItem, null);
                            });
                            KeyBinding keyBinding = new KeyBinding
                            {
                                Command = command,
                                Gesture = new KeyGestureConverter().ConvertFromString(component.Shortcut) as KeyGesture
                            };
                            mainWindow.InputBindings.Add(keyBinding);
                        }
                        catch (Exception inerr)
                        {
                            UFT_Helper.LogException(inerr);
                            UFT_Helper.ShowLogMessage(n.cor(-184056165), string.Empty, NorenConstants.LogMsgType.Normal);
                            // Unlike plugins, a bad shortcut skips this component entirely: its
                            // button is never placed on the ribbon and no success is logged.
                            continue;
                        }
                    }
                    // These defaults are written back onto the component object itself.
                    if (string.IsNullOrEmpty(component.RibbonTabName) || string.IsNullOrWhiteSpace(component.RibbonTabName))
                    {
                        component.RibbonTabName = n.cor(-184056124);
                    }
                    if (string.IsNullOrEmpty(component.RibbonGrpName) || string.IsNullOrWhiteSpace(component.RibbonGrpName))
                    {
                        component.RibbonGrpName = string.Empty;
                    }
                    // Same page and group matching as in RegisterPlugins: match by caption, create
                    // the group or page when missing.
                    bool placed = false;
                    for (int i = 0; i < mainWindow.pve.Items.Count; i++)
                    {
                        UFT_RibbonPage ribbonPage = (UFT_RibbonPage)mainWindow.pve.Items[i];
                        if (ribbonPage.Caption?.ToString() == component.RibbonTabName)
                        {
                            for (int j = 0; j < ribbonPage.Groups.Count; j++)
                            {
                                UFT_RibbonPageGroup ribbonGroup = (UFT_RibbonPageGroup)ribbonPage.Groups[j];
                                if (ribbonGroup.Caption?.ToString() == component.RibbonGrpName)
                                {
                                    ribbonGroup.Items.Add(barButtonItem);
                                    placed = true;
                                    break;
                                }
                            }
                            if (!placed)
                            {
                                UFT_RibbonPageGroup newGroup = new UFT_RibbonPageGroup();
                                newGroup.Caption = component.RibbonGrpName;
                                newGroup.Items.Add(barButtonItem);
                                ribbonPage.Groups.Add(newGroup);
                            }
                            placed = true;
                            break;
                        }
                    }
                    if (!placed)
                    {
                        UFT_RibbonPage newPage = new UFT_RibbonPage();
                        newPage.Caption = component.RibbonTabName;
                        UFT_RibbonPageGroup pageGroup = new UFT_RibbonPageGroup();
                        pageGroup.Caption = component.RibbonGrpName;
                        pageGroup.Items.Add(barButtonItem);
                        newPage.Groups.Add(pageGroup);
                        mainWindow.pve.Items.Add(newPage);
                    }
                    // Logged once for each component that reaches the ribbon.
                    UFT_Helper.ShowLogMessage(n.cor(-184056140) + component.ComponentName + n.cor(-184057458) + component.Version + n.cor(-184056231), string.Empty, NorenConstants.LogMsgType.Normal);
                }
            }
            catch (Exception inerr2)
            {
                UFT_Helper.LogException(inerr2);
                UFT_Helper.ShowLogMessage(n.cor(-184056215), string.Empty, NorenConstants.LogMsgType.Normal);
            }
        }
    }

    /// <summary>
    /// The whitelist file holds Base64 text. The decoded bytes are read as ASCII and deserialized
    /// into the name-to-ID map. Invalid Base64 or a read error is logged, and the dictionary
    /// created in the constructor is left in place.
    /// </summary>
    private void LoadWhiteList()
    {
        try
        {
            string path = Path.Combine(UFTConstants.ConfigFolderPath, UFTConstants.PluginWhiteListFileName);
            if (!File.Exists(path))
            {
                return;
            }
            byte[] bytes = Convert.FromBase64String(File.ReadAllText(path));
            UFT_Helper.TryDeserailizeString(System.Text.Encoding.ASCII.GetString(bytes), ref _pluginsWhiteList);
            // Resets a null result from the deserializer so that ContainsKey in
            // IsIntegrationAllowed has a map to search.
            if (_pluginsWhiteList == null)
            {
                _pluginsWhiteList = new Dictionary<string, string>();
            }
        }
        catch (Exception inerr)
        {
            UFT_Helper.LogException(inerr);
        }
    }

    private void OnExtensionItemClick(object inobj, ItemClickEventArgs inevent)
    {
        try
        {
            // If the sender is not a button, or its Tag is not a component, a null reaches the
            // invoker or the dereference throws. Any exception is swallowed silently.
            UFT_Invoker.InvokePluginComponent((inobj as BarButtonItem).Tag as IExtPluginCompo);
        }
        catch (Exception)
        {
        }
    }
}
