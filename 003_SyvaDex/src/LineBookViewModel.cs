/*
 * Holds the line book state shared by the window and its two panels. SetLineBookWindow attaches a
 * LineBook and then has CreateLineBookPanels create OpenLineBook and CloseLineBook. The actions
 * read the selected LineBookItem from the open panel's grid. Three RelayCommands route clicks to
 * refresh, manual fill cancel and modify. Modify, underline, reject and sub-line cancel go to
 * NorenStores.bluActions, while refresh sends requests through BluReqBroker and BluOrdBroker with
 * handlers from NorenStores.NorenBlu_Handler. Property setters raise OnPropertyChanged only when
 * the value changes.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Utils;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Layout.Core;
using MilaBex;
using NorenBluApi;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;
namespace SyvaDex
{
    /// <summary>
    /// This LineBookViewModel class is holding the `Line Book` Window Specific logics. 
    /// This logic also include some of the commands related work.
    /// </summary>
    public sealed class LineBookViewModel : BaseWinViewModel
    {
        #region - Declarations -

        private RelayCommand? _cmdModifyLineUnderline;
        private RelayCommand? _cmdCancelManualFill;
        private RelayCommand? _cmdRefreshTimer;
        /// <summary>
        /// These are public fields, so replacing a panel raises no change notification; most
        /// actions return early while OpenLineBook is null.
        /// </summary>
        public OpenLineBook? OpenLineBook;
        public CloseLineBook? CloseLineBook;
        private int _isGlobalPause;
        private string _globalPauseTooltip = "Alt+F11 ";
        private LineBook? pWindow;

        #endregion

        /// <summary>
        /// Commands are built once here. UnderlineLineBook and PlaceManualFillBasket have no
        /// command in this class.
        /// </summary>
        public LineBookViewModel()
        {
            this.cmdRefreshTimer = new RelayCommand(CmdHandleManualRefreshClick);
            this.cmdCancelManualFill = new RelayCommand(CmdHandleCancelManualFillClick);
            this.cmdModifyLineUnderline = new RelayCommand(CmdHandleModifyLineUnderlineClick);
        }

        #region - Get/Set -

        /// <summary>
        /// This RelayCommand as a public property to handle the Modify&amp;UnderLine click command.
        /// </summary>
        public RelayCommand cmdModifyLineUnderline
        {
            get { return this._cmdModifyLineUnderline; }
            set
            {
                // The setter compares with object.Equals, so reassigning the same command instance
                // raises no notification.
                if (object.Equals(this._cmdModifyLineUnderline, value))
                    return;
                this._cmdModifyLineUnderline = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// This RelayCommand as a public property to handle the CancelManualFill click command.
        /// </summary>
        public RelayCommand cmdCancelManualFill
        {
            get { return this._cmdCancelManualFill; }
            set
            {
                if (object.Equals(this._cmdCancelManualFill, value))
                    return;
                this._cmdCancelManualFill = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// This RelayCommand as a public property to handle the Manual Refresh click command.
        /// </summary>
        public RelayCommand cmdRefreshTimer
        {
            get { return this._cmdRefreshTimer; }
            set
            {
                if (object.Equals(this._cmdRefreshTimer, value))
                    return;
                this._cmdRefreshTimer = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// This int as a public property to handle the Global Pause.
        /// </summary>
        public int IsGlobalPause
        {
            get { return this._isGlobalPause; }
            set
            {
                if (this._isGlobalPause == value) return;
                this._isGlobalPause = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// This string as a public property to handle the Global Pause button's tooltip.
        /// </summary>
        public string GlobalPauseTooltip
        {
            get { return this._globalPauseTooltip; }
            set
            {
                // The comparison is ordinal, so a change only in letter case still counts as a new
                // tooltip and notifies.
                if (string.Equals(this._globalPauseTooltip, value, StringComparison.Ordinal)) return;
                this._globalPauseTooltip = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// This LineBook as a public property.
        /// </summary>
        public LineBook? targetwin
        {
            get { return this.pWindow; }
            set
            {
                if (object.Equals(this.pWindow, value)) return;
                this.pWindow = value;
                this.OnPropertyChanged();
            }
        }

        #endregion

        #region - Methods -

        public void SetLineBookWindow(LineBook pLineBookWin)
        {
            // targetwin must be set first because the panels dock into
            // targetwin.linebookDocumentGroup. If it is null, the null-conditional calls skip
            // docking, but the panels are still created.
            this.targetwin = pLineBookWin;
            this.CreateLineBookPanels();
        }

        /// <summary>
        /// Same as UnderlineLineBook, except that it passes false as the second argument;
        /// UnderlineLineBook passes true.
        /// </summary>
        public void ModifyLineBook()
        {
            if (this.OpenLineBook is null) return;

            // "as" yields null when nothing is selected or the row is not a LineBookItem, and that
            // value is passed on unchanged.
            LineBookItem sItem = this.OpenLineBook.lineGrid.SelectedItem as LineBookItem;

            NorenStores.bluActions.ModifyLine(sItem, false);
        }

        public void UnderlineLineBook()
        {
            if (this.OpenLineBook is null) return;

            LineBookItem sItem = this.OpenLineBook.lineGrid.SelectedItem as LineBookItem;

            NorenStores.bluActions.ModifyLine(sItem, true);
        }

        public void PlaceManualFillBasket()
        {
            if (this.OpenLineBook is null) return;

            LineBookItem sItem = this.OpenLineBook.lineGrid.SelectedItem as LineBookItem;
            // Opens a new BluManualFillWin on every call, with the selected item as its only
            // argument, which may be null.
            UFT_Invoker.InvokeWindow(new BluManualFillWin(), false, new object[] { sItem });
        }

        public void CreateLineBookPanels()
        {
            // Every call replaces both panels with new instances. The open panel fills the
            // document group and the closed panel docks at its bottom.
            OpenLineBook = new();
            this.targetwin?.DockLayoutManager.DockController.Dock(OpenLineBook, this.targetwin.linebookDocumentGroup, DockType.Fill);

            CloseLineBook = new();
            this.targetwin?.DockLayoutManager.DockController.Dock(CloseLineBook, this.targetwin.linebookDocumentGroup, DockType.Bottom);
        }

        /// <summary>
        /// Forces both panels visible. Any panel that is undocked, hidden or auto-hidden is docked
        /// back into its usual place (Fill or Bottom), so a panel the user closed comes back on the
        /// next activation.
        /// </summary>
        public void showToolBar()
        {
            if (this.OpenLineBook != null)
            {
                this.OpenLineBook.Visibility = Visibility.Visible;

                if ((this.OpenLineBook.DockItemState == DevExpress.Xpf.Docking.DockItemState.Undocked) ||
                   (this.OpenLineBook.DockItemState == DevExpress.Xpf.Docking.DockItemState.Hidden) ||
                   (this.OpenLineBook.DockItemState == DevExpress.Xpf.Docking.DockItemState.AutoHidden))
                {
                    this.targetwin?.DockLayoutManager.DockController.Dock(OpenLineBook, this.targetwin.linebookDocumentGroup, DockType.Fill);
                }
            }

            if (this.CloseLineBook != null)
            {
                this.CloseLineBook.Visibility = Visibility.Visible;

                if ((this.CloseLineBook.DockItemState == DevExpress.Xpf.Docking.DockItemState.Undocked) ||
                   (this.CloseLineBook.DockItemState == DevExpress.Xpf.Docking.DockItemState.Hidden) ||
                   (this.CloseLineBook.DockItemState == DevExpress.Xpf.Docking.DockItemState.AutoHidden))
                {
                    this.targetwin?.DockLayoutManager.DockController.Dock(this.CloseLineBook, this.targetwin.linebookDocumentGroup, DockType.Bottom);
                }
            }
        }

        public void getLineBookOrders()
        {
            //Get User details
            BluReqBroker.BluGetLineUserDetails(NorenStores.NorenBlu_Handler.FHandle_Blu_LineOpenOrders_Request, null, Encoding.ASCII.GetBytes("bluGetLineUserDetails"), NorenStores.userData.LoggedInUser);

            // Pending basket line and sub-line assignments are fetched only while
            // bluCreateSubLineWindow is not visible.
            if (!NorenStores.NorenWindows.bluCreateSubLineWindow.IsVisible)
            {
                BluOrdBroker.BluGetPendingAssignBaksetLine(NorenStores.NorenBlu_Handler.FHandle_BlueParam_ClosureMsgRevert_Action_Denied, NorenStores.userData.LoggedInUser);
                BluOrdBroker.BluGetPendingAssignBaksetSubLine(NorenStores.NorenBlu_Handler.FHandle_BlueParam_ClosureMsg_Action_Accepted, NorenStores.userData.LoggedInUser);
            }
        }

        /// <summary>
        /// This method handles the cancel of a manual fill for the selected line.
        /// </summary>
        public void CancelManualFill()
        {
            if (this.OpenLineBook is null) return;

            LineBookItem? sItems = this.OpenLineBook.lineGrid.SelectedItem as LineBookItem;

            if (sItems is null) return;

            // Chooses the cancel path as follows. A manual fill with no SubLineOrdId is rejected
            // as a line through CancelSQOrderProcess. A row with a SubLineOrdId, manual fill or
            // not, goes to CancelSubLineOrderProcess. A non-manual row without one only shows an
            // information message.
            if (sItems.IsManualFill == true)
            {
                if (string.IsNullOrEmpty(sItems.SubLineOrdId))
                {
                    this.CancelSQOrderProcess();
                }
                else
                {
                    this.CancelSubLineOrderProcess();
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(sItems.SubLineOrdId)) 
                {
                    this.CancelSubLineOrderProcess();
                }
                else
                {
                    UFT_Helper.ShowMessageBox(null , "No Pending Lines Orders to cancel", "Cancel Manual Fill", IconType.Information);
                }
            }
        }

        #endregion

        #region - Events -

        /// <summary>
        /// This method is the command method for Manual Refresh Command.
        /// </summary>
        private void CmdHandleManualRefreshClick()
        {
            this.getLineBookOrders();
        }

        /// <summary>
        /// This method is the command method to handle the Manual Fill Cancel button click command.
        /// </summary>
        private void CmdHandleCancelManualFillClick()
        {
            this.CancelManualFill();
        }

        /// <summary>
        /// This method is the command method to handle the Modify&amp;UnderLine click command.
        /// </summary>
        private void CmdHandleModifyLineUnderlineClick()
        {
            this.ModifyLineBook();
        }

        /// <summary>
        /// This method is used to handle the SubLineOrder Cancel Process.
        /// </summary>
        public void CancelSubLineOrderProcess()
        {
            List<LineBookItem> pCancelSubLineInfo = new();

            // Works on every selected row of the table view, not just the single SelectedItem, so
            // one action can cancel several sub-lines.
            System.Collections.Generic.IList<GridRowInfo>? selectedItems = OpenLineBook!.lineTableView.GetSelectedRows();

            LineBookItem? pSelectedRow;
            string ValMsg = String.Empty;
            string Msg = string.Empty;
            Msg = String.Empty;

            if (selectedItems == null || selectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Cancel Manual Fill", "Please select a Row", IconType.Error);
                return;
            }

            if (NorenStores.NorenWindows.bluCreateSubLineWindow is null)
            {
                NorenStores.NorenWindows.bluCreateSubLineWindow = new();
            }

            //Get selected rows
            foreach (GridRowInfo items in selectedItems)
            {
                pSelectedRow = items.Row as LineBookItem;

                // A row is kept only if it has a SubLineOrdId and CanEditSubLine accepts it.
                // ValMsg is passed by ref, so afterwards it holds whatever the validator last
                // wrote.
                if (pSelectedRow != null && pSelectedRow.SubLineOrdId != null)
                {
                    bool PValBool = DataValidator.CanEditSubLine(pSelectedRow, ref ValMsg, false, false);

                    if (PValBool != false)
                    {
                        pCancelSubLineInfo.Add(pSelectedRow);
                    }
                }
            }

            if (pCancelSubLineInfo.Count == 0)
            {
                // With one selected row the validator's message is shown. If that row had no
                // SubLineOrdId, the validator never ran and the message is empty. With several
                // rows a generic message is shown.
                if (selectedItems.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(
                        App.MainWindow,
                        "Cancel Manual Fill",
                        ValMsg,
                        IconType.Error);
                }
                else
                {
                    UFT_Helper.ShowMessageBox(
                        App.MainWindow,
                        "Cancel Manual Fill",
                        "No Sub Line Orders to Cancel",
                        IconType.Error);
                }
                return;
            }

            // For a single row the prompt names its SubLineOrdId; for several rows it names none.
            if (pCancelSubLineInfo.Count == 1)
            {
                Msg = $"Do you want to Cancel Your Manual Fill" +
                      $"\n\nSubLineOrder ID: {pCancelSubLineInfo[0].SubLineOrdId}";
            }
            else
            {
                Msg = $"Do you want to Cancel Your Manual Fill Selected Lines";
            }


            // The cancel goes ahead only when the dialog returns 1; any other result leaves the
            // rows untouched.
            if (UFT_Helper.ShowMessageBox
                (App.MainWindow,
                "Line Routing",
                Msg,
                MsgBoxButtons.YesNo,
                IconType.Warning) != 1)
            {
                return;
            }

            // All rows that passed validation are sent in a single call.
            NorenStores.bluActions.CancelSubLinesLineByLine(pCancelSubLineInfo);

            return;
        }

        /// <summary>
        /// This method is used to handle the LineOrder Cancel Process.
        /// </summary>
        public void CancelSQOrderProcess()
        {
            // Rejects the grid's single selected item. CancelManualFill checks OpenLineBook for
            // null before calling this method.
            NorenStores.bluActions.RejectLine(this.OpenLineBook!.lineGrid.SelectedItem as LineBookItem);
        }

        #endregion
    }
}
