/*
 * Keeps the rows of a position tree: the parent position followed by one item per child order. It
 * watches the selection to flag wrong data, and starts product conversion for the first selected
 * row. The copy command stores the current selection in NorenStores.PositionTreeData.
 * PositionsTree creates this class, and PositionConversionViewModel turns off
 * IsPositionConvEnabled after a conversion is accepted.
 */
using MilaBex;
using SyreVex;
using OmsProtos;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Controls;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    internal sealed class PositionsTreeViewModel: BaseWinViewModel
    {
        private RCommand<object> _cmdClickPositionConversion;
        /// <summary>
        /// Starts true; PositionConversionViewModel.OnResponse sets it false after an accepted
        /// conversion.
        /// </summary>
        private bool _isPositionConvEnabled = true;
        private bool _isWrongDataSelected;
        private ObservableCollection<PositionsItem> _positionsList;
        private ObservableCollection<PositionsItem> _selectedPositionItems;
        /// <summary>
        /// Reused for every copy and handed to NorenStores.PositionTreeData as the same instance.
        /// </summary>
        private ObservableCollection<PositionsItem> CurrentSelectedItems = new ObservableCollection<PositionsItem>();
        private RelayCommand _cmdCopyScrips;
        private PositionsItem _selectedPositionItem;
        private bool _prodConvShown;
        public PositionsTree mPositionsTree;

        public PositionsTreeViewModel()
        {
            PositionsList = new ObservableCollection<PositionsItem>();
            SelectedPositionItems = new ObservableCollection<PositionsItem>();
            SelectedPositionItems.CollectionChanged += MSelectedPositionItems_CollectionChanged;
            cmdClickPositionConversion = new RCommand<object>(C47.E67(16806), NewPosition_Conv);
            cmdCopyScrips = new RelayCommand(OnCopyToClipboard);
        }

        public RCommand<object> cmdClickPositionConversion
        {
            get { return _cmdClickPositionConversion; }
            set
            {
                if (Equals(_cmdClickPositionConversion, value)) return;
                _cmdClickPositionConversion = value;
                NotifyPropertyChanged(C47.E67(15322));
            }
        }
        public ObservableCollection<PositionsItem> PositionsList
        {
            get { return _positionsList; }
            set
            {
                if (Equals(_positionsList, value)) return;
                _positionsList = value;
                NotifyPropertyChanged(C47.E67(14827));
            }
        }

        public RelayCommand cmdCopyScrips
        {
            get { return _cmdCopyScrips; }
            set
            {
                if (Equals(_cmdCopyScrips, value)) return;
                _cmdCopyScrips = value;
                NotifyPropertyChanged(C47.E67(14828));
            }
        }


        public ObservableCollection<PositionsItem> SelectedPositionItems
        {
            get { return _selectedPositionItems; }
            set
            {
                if (Equals(_selectedPositionItems, value)) return;
                _selectedPositionItems = value;
                NotifyPropertyChanged(C47.E67(16754));
            }
        }

        public PositionsItem SelectedPositionItem
        {
            get { return _selectedPositionItem; }
            set
            {
                if (Equals(_selectedPositionItem, value)) return;
                _selectedPositionItem = value;
                NotifyPropertyChanged(C47.E67(14825));
            }
        }

        public bool IsPositionConvEnabled
        {
            get { return _isPositionConvEnabled; }
            set
            {
                if (_isPositionConvEnabled == value) return;
                _isPositionConvEnabled = value;
                NotifyPropertyChanged(C47.E67(16787));
            }
        }

        public bool IsWrongDataSelected
        {
            get { return _isWrongDataSelected; }
            set
            {
                if (_isWrongDataSelected == value) return;
                _isWrongDataSelected = value;
                NotifyPropertyChanged(C47.E67(10298));
            }
        }

        public bool ProdConvShown
        {
            get { return _prodConvShown; }
            set
            {
                if (_prodConvShown == value) return;
                _prodConvShown = value;
                NotifyPropertyChanged(C47.E67(16878));
            }
        }

        /// <summary>
        /// Copies the selection, resets IsWrongDataSelected and sets it true at the first item with
        /// IsWrongData; an empty or null selection leaves it false.
        /// </summary>
        private void MSelectedPositionItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            var items = new List<PositionsItem>();
            if (SelectedPositionItems != null)
                items.AddRange(SelectedPositionItems);
            IsWrongDataSelected = false;
            foreach (var item in items)
            {
                if (item.IsWrongData)
                {
                    IsWrongDataSelected = true;
                    return;
                }
            }
        }

        public void SetWindow(PositionsTree positionsView)
        {
            mPositionsTree = positionsView;
        }

        /// <summary>
        /// Clears the old rows first, then adds the parent, then one row per child, each built with
        /// the parent and true, so the parent is always the first row.
        /// </summary>
        public void GetPositionItems(PositionsItem item)
        {
            TempPositionClear();

            PositionsList.Add(item);

            foreach (ChildOrders child in item.ChilldItems)
            {
                PositionsItem tempItem = new PositionsItem(child, item, true);
                PositionsList.Add(tempItem);
            }
        }


        /// <summary>
        /// ClearData is called on each row before the list is emptied, so rows removed here should
        /// not be reused.
        /// </summary>
        public void TempPositionClear()
        {
            foreach (var item in PositionsList)
            {
                item.ClearData();
            }

            PositionsList.Clear();
        }

        /// <summary>
        /// Uses only the first selected row. SBO users on that row's exchange segment, and rows
        /// whose product matches either of two excluded products, get a message and nothing opens.
        /// Otherwise it opens the next window with the admin mode of the positions view and closes
        /// this tree. An empty selection shows a warning.
        /// </summary>
        public void NewPosition_Conv(object mViewIndex)
        {
            List<PositionsItem> selectedItems = new List<PositionsItem>();
            if (SelectedPositionItems != null)
                selectedItems.AddRange(SelectedPositionItems);

            if (selectedItems != null && selectedItems.Count > 0)
            {
                PositionsItem posItem = selectedItems[0];

                if (NorenStores.userData.IsSBOUser(posItem.ExchSeg))
                {
                    UFT_Helper.ShowMessageBox(null, C47.E67(6706), C47.E67(16790), NorenConstants.IconType.Information);
                    return;
                }

                if (posItem.Product == ExchProd_Data.ConvertProduct(C47.E67(16873), NorenConstants.UFTDataForm.UI) || 
                    posItem.Product == ExchProd_Data.ConvertProduct(C47.E67(16845), NorenConstants.UFTDataForm.UI))
                {
                    string msg = string.Format(C47.E67(16882), posItem.Product);
                    UFT_Helper.ShowMessageBox(null, C47.E67(6706), msg, NorenConstants.IconType.Information);
                    return;
                }
                bool isAdminMode = false;
                // Admin mode is true only when the positions view model exists and its entity type
                // is Admin.
                if ( NorenStores.positionsViewModel?.CurrentEntityType == NorenConstants.EntityType.Admin) 
                  isAdminMode = true;

                UFT_Invoker.InvokeWindow_PayOffMain(posItem, isAdminMode);
                mPositionsTree?.Close();
                return;
            }
            UFT_Helper.ShowMessageBox(null, C47.E67(6706), C47.E67(16877), NorenConstants.IconType.Warning);
        }

        /// <summary>
        /// Clears and refills the shared collection, so NorenStores.PositionTreeData, which holds
        /// that same instance, always reflects the latest copy.
        /// </summary>
        public void CopiedData()
        {
            CurrentSelectedItems.Clear();
            foreach (var item in SelectedPositionItems)
                CurrentSelectedItems.Add(item);
            NorenStores.PositionTreeData = CurrentSelectedItems;
        }
        private void OnCopyToClipboard()
        {
            CopiedData();
        }
    }
}
