/*
 * Caches basket definitions by name, each as a ThemeItem with a description, a type label, a
 * weightage precision and its constituent rows. Requests go out through ReqBroker.GetMagDefinition
 * with PublishResponse as the callback, which moves onto the UI thread and either runs an
 * error-code check or passes the definition to OnMagDefnResponse. That method builds a new
 * ThemeItem, or rebuilds an existing one in place, turning raw weights into percentages and
 * matching each product to an index in a per-exchange product list. The names to request live in a
 * static collection shared by every ThemeStore, and each built constituent is also registered in a
 * shared view model's ConstituentsDef under "name|exchange|token".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using ProtoBuf;
using DevExpress.Mvvm;
using DevExpress.Utils;
using MilaBex;
using SyreVex;
using OmsProtos;
using static MilaBex.NorenConstants;

namespace SyvaDex.UFT_Stores {
    /// <summary>
    /// Observable holder for one basket; each setter raises a change only when the value actually
    /// differs.
    /// </summary>
    public sealed class ThemeItem : ObservableObject {
        public ThemeItem() {
    
        }

        string _MagDescription;
        public string MagDescription
        {
            get { return _MagDescription; }
            set
            {
                // Ordinal comparison, so two nulls count as equal and a case difference counts as
                // a change.
                if (string.Equals(_MagDescription,value,StringComparison.Ordinal))
                    return;

                _MagDescription = value;

                this.RaisePropertyChanged(nameof(MagDescription));
            }
        }

        private string _MagType;
        public string MagType
        {
            get { return _MagType; }
            set
            {
                if (string.Equals(_MagType, value, StringComparison.Ordinal))
                    return;

                _MagType = value;

                this.RaisePropertyChanged(nameof(MagType));
            }
        }

        private long _WeightagePercision;
        public long WeightagePrec
        {
            get { return _WeightagePercision; }
            set
            {
                if (_WeightagePercision == value)
                    return;

                _WeightagePercision = value;

                // The notification uses the property name WeightagePrec, not the backing field's
                // name.
                this.RaisePropertyChanged(nameof(WeightagePrec));
            }
        }

        /// <summary>
        /// A plain List, so Add and Clear on it raise no notification; only assigning a different
        /// list does.
        /// </summary>
        private List<ConstituentItem> _OrderItem = new List<ConstituentItem>();
        public List<ConstituentItem> OrderItem
        {
            get { return _OrderItem; }
            set
            {
                if (object.Equals(_OrderItem, value))
                    return;

                _OrderItem = value;
                this.RaisePropertyChanged(nameof(OrderItem));
            }
        }
    }

    internal sealed class ThemeStore {
        public ThemeStore()
        {
            // Keyed by basket name with the default string comparer, so lookups are
            // case-sensitive.
            ThemeDict = new Dictionary<string, ThemeItem>();

            // The collection is static but assigned here, so constructing another ThemeStore
            // replaces the names gathered by earlier instances.
            EnabledMagNames = new ObservableCollection<string>();
        }

        private Dictionary<String, ThemeItem> ThemeDict;
        /// <summary>
        /// Returns the live dictionary rather than a copy, so callers that change it change the
        /// cache.
        /// </summary>
        public Dictionary<string, ThemeItem> GetStore()
        {
            return ThemeDict;
        }

        /// <summary>
        /// Swaps in the whole dictionary; later responses add to and look up in the new one.
        /// </summary>
        public void SetStore(Dictionary<string,ThemeItem> dtheme)
        {
            ThemeDict = dtheme;
        }

        private static ObservableCollection<string> _EnabledMagNames;
        public static ObservableCollection<string> EnabledMagNames {
            get { return _EnabledMagNames; }
            set { _EnabledMagNames = value; }
        }

        public void getMagDefReq(MagDefinition magDef)
        {
            // A null definition or an empty name does nothing, and a name already in the
            // collection is not requested again.
            if (magDef != null)
            {
                if (!string.IsNullOrEmpty(magDef.MagName) && !EnabledMagNames.Contains(magDef.MagName)) {
                    EnabledMagNames.Add(magDef.MagName);

                    // Sends a fresh request that carries only the name, not the definition passed
                    // in.
                    MagDefinition reqMagDef = new MagDefinition();
                    reqMagDef.MagName = magDef.MagName;
                    ReqBroker.GetMagDefinition(new OnResponse(PublishResponse), reqMagDef, true);
                }
            }
        }

        public void getMagDefOnClick()
        {
            // Sends one request per recorded name; the answers come back later through
            // PublishResponse.
            foreach (string magName in EnabledMagNames) {
                MagDefinition reqMagDef = new MagDefinition();
                reqMagDef.MagName = magName;
                ReqBroker.GetMagDefinition(new OnResponse(PublishResponse), reqMagDef, true);
            }
        }

        public void updateMag(string magName)
        {
            MagDefinition reqMagDef = new MagDefinition();
            reqMagDef.MagName = magName;
            // Same request as getMagDefReq but with false as the third argument, and the name is
            // not recorded in EnabledMagNames.
            ReqBroker.GetMagDefinition(new OnResponse(PublishResponse), reqMagDef, false); 
        }

        public void OnMagDefnResponse(MagDefinition oMagDefn)
        {
            ConstituentItem constItem;

            ThemeItem tItem = null;

            // A null response, which includes a callback object that was not a MagDefinition, is
            // ignored.
            if (oMagDefn == null)
                return;

            // An existing entry is rebuilt in place, so anything holding that ThemeItem sees the
            // new values.
            if (GetStore().ContainsKey(oMagDefn.MagName))
            {
                tItem = GetStore()[oMagDefn.MagName];

                updateExistingTheme(tItem, oMagDefn);
            }
            else {
                tItem = new ThemeItem();
                tItem.MagDescription = oMagDefn.MagDesc;

                // Type 1 maps to the long-entry-only label; every other value, including 0, maps
                // to synthetic.
                if (oMagDefn.MagType == 1)
                {
                    tItem.MagType = StratType_Data.strLONG_ENTRY_ONLY;
                }
                else
                {
                    tItem.MagType = StratType_Data.strSYNTHETIC;
                }

                tItem.WeightagePrec = oMagDefn.WeightagePrecision;

                foreach (MagConstituent mc in oMagDefn.Constituents)
                {
                    constItem = new ConstituentItem();

                    constItem.Exchange = mc.ExchSeg;
                    constItem.TrdSym = mc.TradingSymbol;
                    constItem.Token = mc.Token;

                    // Weight as a percentage: 2500 with precision 10000 gives 0.25, stored as 25.
                    // Since the division is in double, a precision of 0 gives Infinity, or NaN
                    // when the weight is also 0.
                    double ratio = ((double)mc.Weightage / (double)oMagDefn.WeightagePrecision);
                    constItem.Weightage = ratio * 100;

                    constItem.ProdList = this.prodSpecificList(constItem.Exchange);

                    // Defaults to the first product when no name matches; if several match, the
                    // last match wins. An empty product list makes the [0] lookup throw.
                    int iprodid = 0;

                    foreach (ProductClass pc in constItem.ProdList)
                    {
                        if (pc.ProductName == ExchProd_Data.ConvertProduct(mc.Product))
                        {
                            iprodid = constItem.ProdList.IndexOf(pc);
                        }
                    }

                    // Ids equal list positions, so this stores the matched index itself.
                    constItem.SelectedProduct = constItem.ProdList[iprodid].Id;
                    constItem.Product = ExchProd_Data.ConvertProduct(mc.Product);

                    // Direction 0 is a buy; any other value is a sell.
                    if (mc.Direction == 0)
                    {
                        constItem.direction = StratType_Data.strBUY;
                    }
                    else
                    {
                        constItem.direction = StratType_Data.strSELL;
                    }

                    tItem.OrderItem.Add(constItem);

                    // Key such as "B1|EX|123"; the first operand is a string, so the char
                    // separators concatenate as text.
                    string Id = oMagDefn.MagName + '|' + constItem.Exchange + '|' + constItem.Token;
                    // This path creates the shared view model on demand, whereas the update path
                    // only adds when it already exists.
                    if (NorenStores.createMagDefViewModel == null) {
                        NorenStores.createMagDefViewModel = new CreateMagDefViewModel();
                    }
                    // A key already present keeps its earlier ConstituentItem; the new one is not
                    // swapped in.
                    if (!NorenStores.createMagDefViewModel.ConstituentsDef.ContainsKey(Id))
                    {
                        NorenStores.createMagDefViewModel.ConstituentsDef.Add(Id, constItem); }
                }

                // The key was checked absent above, so this Add does not meet a duplicate.
                GetStore().Add(oMagDefn.MagName, tItem);
            }
        }

        /// <summary>
        /// Wraps each product name with its zero-based position as Id, so three names get Ids 0, 1
        /// and 2.
        /// </summary>
        public ObservableCollection<ProductClass> prodSpecificList(string exchStr)
        {
            int counter = 0;

            ProductClass pc;
            ObservableCollection<ProductClass> productList = new ObservableCollection<ProductClass>();

            // Products come from user data for the exchange, with regular order mode, all three
            // flags false and an empty string.
            List<string> productName = NorenStores.userData.GetProductTypes(exchStr, UFTConstants.OrderMode.Regular, false, false, false, string.Empty);

            foreach (string pn in productName)
            {
                pc = new ProductClass();
                pc.ProductName = pn;
                pc.Id = counter;
                productList.Add(pc);

                counter = counter + 1;
            }

            return productList;
        }

        /// <summary>
        /// Rebuilds the description, type and constituents from the response; unlike the new-entry
        /// path it does not reassign WeightagePrec, though the response's precision still drives
        /// the percentages.
        /// </summary>
        public void updateExistingTheme(ThemeItem tItem, MagDefinition oMagDefn)
        {
            tItem.MagDescription = oMagDefn.MagDesc;

            if (oMagDefn.MagType == 1)
            {
                tItem.MagType = StratType_Data.strLONG_ENTRY_ONLY;
            }
            else
            {
                tItem.MagType = StratType_Data.strSYNTHETIC;
            }

            // Clearing the plain list raises no notification to views bound to OrderItem.
            tItem.OrderItem.Clear();

            ConstituentItem constItem;

            foreach (MagConstituent mc in oMagDefn.Constituents)
            {
                constItem = new ConstituentItem();

                constItem.Exchange = mc.ExchSeg;
                constItem.TrdSym = mc.TradingSymbol;
                constItem.Token = mc.Token;

                double ratio = ((double)mc.Weightage / (double)oMagDefn.WeightagePrecision);
                constItem.Weightage = ratio * 100;

                constItem.ProdList = this.prodSpecificList(constItem.Exchange);

                int iprodid = 0;

                foreach (ProductClass pc in constItem.ProdList)
                {
                    if (pc.ProductName == ExchProd_Data.ConvertProduct(mc.Product))
                    {
                        iprodid = constItem.ProdList.IndexOf(pc);
                    }
                }

                constItem.SelectedProduct = constItem.ProdList[iprodid].Id;
                constItem.Product = ExchProd_Data.ConvertProduct(mc.Product);

                if (mc.Direction == 0)
                {
                    constItem.direction = StratType_Data.strBUY;
                }
                else
                {
                    constItem.direction = StratType_Data.strSELL;
                }

                tItem.OrderItem.Add(constItem);

                string Id = oMagDefn.MagName + '|' + constItem.Exchange + '|' + constItem.Token;
                // Registers the constituent only when the view model and its dictionary already
                // exist, and never replaces an existing key.
                if ((NorenStores.createMagDefViewModel != null) && (NorenStores.createMagDefViewModel.ConstituentsDef != null)
                    && !NorenStores.createMagDefViewModel.ConstituentsDef.ContainsKey(Id))
                {
                    NorenStores.createMagDefViewModel.ConstituentsDef.Add(Id, constItem);
                }
            }
        }

        /// <summary>
        /// Returns the cached item itself, so edits to it reach the cache; an unknown name gets a
        /// new empty item that is not stored.
        /// </summary>
        public ThemeItem themeSpecificPropGridData(string magName)
        {
            ThemeItem tempItem = new ThemeItem();
            if (GetStore().ContainsKey(magName))
            {
                tempItem = GetStore()[magName];

            }
            
            return tempItem;
        }

        public void PublishResponse(IExtensible oReceived, bool IsMdReq, byte[] ubArray, byte[] ubArray2)
        {
            // Dispatcher.Invoke runs the body on the UI thread and blocks the calling thread until
            // it finishes, so all cache and view-model changes happen on the UI thread.
            Application.Current.Dispatcher.Invoke(() => {
                MagDefinition magDefResponse = oReceived as MagDefinition;

                string strBody = string.Empty;
                
                if (ubArray != null)
                {
                    strBody = System.Text.Encoding.ASCII.GetString(ubArray);
                }
                

                // When IsMdReq is set, only the error-code check on the second buffer runs, tagged
                // "MAGDEF", and the cache is left unchanged.
                if (IsMdReq)
                {
                    MilaBex.NorenUtils.CheckForErrCode(ubArray2, "MAGDEF");
                }
                else
                {
                    OnMagDefnResponse(magDefResponse);
                }
            });
        }
    }
}
