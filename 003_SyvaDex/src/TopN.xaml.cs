/*
 * Runs a ranked-list window whose data and state live in one shared TopNViewModel, with an
 * exchange picker, a value picker and a toggle. Flipping the toggle either way unsubscribes and
 * clears the current basket list, sets the view model's bTopN flag and sends a fresh request once
 * both pickers hold a selection. Picking a value clears the list, sends a request and chooses
 * which of four grid columns to show. The grid layout is read from an XML file under
 * UFTConstants.aavf on the first value pick after the window opens, and written back to that file
 * when the window closes, which also re-arms that first-pick restore.
 */
using DevExpress.Xpf.Editors;
using SyreVex;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SyvaDex
{
    public sealed partial class TopN : WindowBase
    {
        private TopNViewModel _viewModel;
        /// <summary>
        /// Set to true once a saved layout has been loaded, and never cleared in this class, so
        /// later value picks keep the user's column choices instead of forcing the fixed layout.
        /// </summary>
        private bool _viewLayout = false;
        /// <summary>
        /// True until the first value pick after opening; WindowClosing sets it back so the next
        /// opening tries RestoreLayout again.
        /// </summary>
        bool isFirstView = true;

        public TopN()
        {
            InitializeComponent();
            // One view model is kept in NorenStores.topNViewModel and shared by every TopN instance, so the
            // list and its state outlive a single window.
            if (NorenStores.topNViewModel == null)
            {
                NorenStores.topNViewModel = new TopNViewModel();
            }
            _viewModel = NorenStores.topNViewModel;
            this.DataContext = _viewModel;
            // Runs on every construction, so the shared view model is handed the newest window
            // each time.
            NorenStores.topNViewModel.SetTopNDetails(this);
        }

        public static string RoleKey => n.cor(-184529109);

        /// <summary>
        /// Toggle switch checked event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnToggleChecked(object sender, RoutedEventArgs e)
        {
            // UnSubTopNItems runs before Clear, while the list still holds the items; an empty
            // list skips both calls.
            if (_viewModel.TopNBasketList.Count > 0)
            {
                _viewModel.UnSubTopNItems();
                _viewModel.TopNBasketList.Clear();
            }

            // Checked stores false and unchecked stores true, and the flag is set before
            // SendTopNRequest runs.
            _viewModel.bTopN = false;

            // With either picker empty, the toggle only clears the list and sets the flag; no
            // request goes out.
            if (ftcmbExg.SelectedItem != null && ftcmbValue.SelectedItem != null)
            {
                _viewModel.SendTopNRequest();
            }
        }

        /// <summary>
        /// Toggle switch unchecked event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnToggleUnchecked(object sender, RoutedEventArgs e)
        {
            if (_viewModel.TopNBasketList.Count > 0)
            {
                _viewModel.UnSubTopNItems();
                _viewModel.TopNBasketList.Clear();
            }

            _viewModel.bTopN = true;

            if (ftcmbExg.SelectedItem != null && ftcmbValue.SelectedItem != null)
            {
                _viewModel.SendTopNRequest();
            }
        }

        private void OnExchangeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing the exchange sends no request; it passes the exchange text and an empty
            // category to DisplayTopNInfo, and a null selection is ignored.
            string selSearchVal = string.Empty;
            string selCat = string.Empty;

            if (ftcmbExg.SelectedItem == null)
            {
                return;
            }

            selSearchVal = ftcmbExg.SelectedItem.ToString();
            _viewModel.DisplayTopNInfo(selSearchVal, selCat);
        }

        private void OnValueSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string selCat = string.Empty;

            if (ftcmbValue.SelectedItem == null)
            {
                return;
            }

            // Unlike the toggle handlers, this clears the list without calling UnSubTopNItems
            // first.
            if (_viewModel.TopNBasketList.Count > 0)
            {
                _viewModel.TopNBasketList.Clear();
            }

            selCat = ftcmbValue.SelectedItem.ToString();
            _viewModel.SendTopNRequest();

            // Each of the four keys maps to one column. For example, on the first pick after
            // opening with no saved file, RestoreLayout returns false, so the first key's column
            // is shown and the other three are hidden. Later picks reapply that fixed layout
            // unless a layout was restored, in which case only the chosen column is switched on
            // and the others keep their saved visibility. A value matching none of the keys leaves
            // the columns and isFirstView untouched.
            if (selCat == n.cor(-184491475))
            {
                if (isFirstView)
                {
                    isFirstView = false;
                    if (!RestoreLayout())
                    {
                        FTgvTopN.Columns[n.cor(-184321135)].Visible = true;
                        FTgvTopN.Columns[n.cor(-184321412)].Visible = false;
                        FTgvTopN.Columns[n.cor(-184336143)].Visible = false;
                        FTgvTopN.Columns[n.cor(-184332531)].Visible = false;
                    }
                    else
                    {
                        FTgvTopN.Columns[n.cor(-184321135)].Visible = true;
                    }
                }
                else if (!_viewLayout)
                {
                    FTgvTopN.Columns[n.cor(-184321135)].Visible = true;
                    FTgvTopN.Columns[n.cor(-184321412)].Visible = false;
                    FTgvTopN.Columns[n.cor(-184336143)].Visible = false;
                    FTgvTopN.Columns[n.cor(-184332531)].Visible = false;
                }
                else
                {
                    FTgvTopN.Columns[n.cor(-184321135)].Visible = true;
                }
            }
            else if (selCat == n.cor(-184335564))
            {
                if (isFirstView)
                {
                    isFirstView = false;
                    if (!RestoreLayout())
                    {
                        FTgvTopN.Columns[n.cor(-184321135)].Visible = false;
                        FTgvTopN.Columns[n.cor(-184321412)].Visible = false;
                        FTgvTopN.Columns[n.cor(-184336143)].Visible = true;
                        FTgvTopN.Columns[n.cor(-184332531)].Visible = false;
                    }
                    else
                    {
                        FTgvTopN.Columns[n.cor(-184336143)].Visible = true;
                    }
                }
                else if (!_viewLayout)
                {
                    FTgvTopN.Columns[n.cor(-184321135)].Visible = false;
                    FTgvTopN.Columns[n.cor(-184321412)].Visible = false;
                    FTgvTopN.Columns[n.cor(-184336143)].Visible = true;
                    FTgvTopN.Columns[n.cor(-184332531)].Visible = false;
                }
                else
                {
                    FTgvTopN.Columns[n.cor(-184336143)].Visible = true;
                }
            }
            else if (selCat == n.cor(-184491464))
            {
                if (isFirstView)
                {
                    isFirstView = false;
                    if (!RestoreLayout())
                    {
                        FTgvTopN.Columns[n.cor(-184321135)].Visible = false;
                        FTgvTopN.Columns[n.cor(-184321412)].Visible = true;
                        FTgvTopN.Columns[n.cor(-184336143)].Visible = false;
                        FTgvTopN.Columns[n.cor(-184332531)].Visible = false;
                    }
                    else
                    {
                        FTgvTopN.Columns[n.cor(-184321412)].Visible = true;
                    }
                }
                else if (!_viewLayout)
                {
                    FTgvTopN.Columns[n.cor(-184321135)].Visible = false;
                    FTgvTopN.Columns[n.cor(-184321412)].Visible = true;
                    FTgvTopN.Columns[n.cor(-184336143)].Visible = false;
                    FTgvTopN.Columns[n.cor(-184332531)].Visible = false;
                }
                else
                {
                    FTgvTopN.Columns[n.cor(-184321412)].Visible = true;
                }
            }
            else if (selCat == n.cor(-184332531))
            {
                if (isFirstView)
                {
                    isFirstView = false;
                    if (!RestoreLayout())
                    {
                        FTgvTopN.Columns[n.cor(-184321135)].Visible = false;
                        FTgvTopN.Columns[n.cor(-184321412)].Visible = false;
                        FTgvTopN.Columns[n.cor(-184336143)].Visible = false;
                        FTgvTopN.Columns[n.cor(-184332531)].Visible = true;
                    }
                    else
                    {
                        FTgvTopN.Columns[n.cor(-184332531)].Visible = true;
                    }
                }
                else if (!_viewLayout)
                {
                    FTgvTopN.Columns[n.cor(-184321135)].Visible = false;
                    FTgvTopN.Columns[n.cor(-184321412)].Visible = false;
                    FTgvTopN.Columns[n.cor(-184336143)].Visible = false;
                    FTgvTopN.Columns[n.cor(-184332531)].Visible = true;
                }
                else
                {
                    FTgvTopN.Columns[n.cor(-184332531)].Visible = true;
                }
            }
        }

        /// <summary>
        /// Window open event
        /// </summary>
        /// <param name="objects"></param>
        public override void OnShowWindow(object[] objects)
        {
            // Resets both pickers and unsubscribes even when the list is empty, so each opening
            // starts with no selection and no items before GetTopNKeys is called.
            base.OnShowWindow(objects);
            ftcmbExg.Text = string.Empty;
            ftcmbValue.Text = string.Empty;
            _viewModel.UnSubTopNItems();
            if (_viewModel.TopNBasketList.Count > 0)
            {
                _viewModel.TopNBasketList.Clear();
            }
            _viewModel.GetTopNKeys();
        }

        /// <summary>
        /// Returns false, leaving _viewLayout unchanged, when the folder value is empty or the file
        /// does not exist; the caller then applies the fixed one-column layout.
        /// </summary>
        public bool RestoreLayout()
        {
            string appPath = UFTConstants.aavf;
            if (string.IsNullOrEmpty(appPath)) return false;

            // The same file name is used by WindowClosing, so whatever is saved on close is what
            // the next first pick restores.
            string writePath = System.IO.Path.Combine(appPath, n.cor(-184491468));

            if (!System.IO.File.Exists(writePath))
                return false;

            FTgvTopN.RestoreLayoutFromXml(writePath);
            _viewLayout = true;
            return true;
        }

        /// <summary>
        /// Window closing event
        /// </summary>
        public override void WindowClosing()
        {
            string appPath = UFTConstants.aavf;
            if (string.IsNullOrEmpty(appPath)) return;
            string writePath = System.IO.Path.Combine(appPath, n.cor(-184491468));
            // Overwrites the layout file on every close. When the folder value is empty, the
            // method returns before this step and isFirstView keeps its current value.
            FTgvTopN.SaveLayoutToXml(writePath);
            isFirstView = true;
        }
    }

    /// <summary>
    /// Holds a list of items, a category and a name as public fields; Items and Category start
    /// empty, while Name starts as null.
    /// </summary>
    public sealed class TopNDetails
    {
        public List<string> Items = new List<string>();
        public string Category = string.Empty;
        public string Name;
    }
}
