/*
 * Hosts the corporate-action grid and links it to its view model. It also decides which data
 * request to make each time the window is shown. A MarketWatchItem passed in when the window opens
 * leads to a per-symbol request, either for the item itself or for its underlying scrip.
 * Otherwise, a full request is sent, but only on the first showing. Button handlers narrow the
 * grid by the Type column.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.LookUp;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Bars;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;
using MilaBex;
using DevExpress.Xpf.Core;
using SyreVex;
using Application = System.Windows.Application;
using CheckBox = System.Windows.Controls.CheckBox;
using MessageBox = System.Windows.MessageBox;
using ComboBox = System.Windows.Controls.ComboBox;
using NorenBluApi;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class CorporateActionWin : WindowBase
    {
        public CorporateActionViewModel model;
        public static string RoleKey
        {
            get { return "Corporate Actions"; }
        }
        /// <summary>
        /// The model is created here, set as the DataContext, and given a back-reference to this
        /// window. It needs that reference for every grid filter it applies.
        /// </summary>
        public CorporateActionWin()
        {
            this.InitializeComponent();
            if (model == null)
            {
                model = new CorporateActionViewModel();
            }
            this.DataContext = model;
            this.model.setCorporateActionWin(this);

        }
        /// <summary>
        /// Limits the direct full request to the first OnShowWindow call, because it is cleared at
        /// the end of every call.
        /// </summary>
        private bool requestBasedFilter = true;
        /// <summary>
        /// Filters are reset and the period filter is reapplied before any request is made. FX and
        /// MCX items are requested as themselves, and other items with an underlying scrip are
        /// requested through that scrip. These per-symbol branches run on every showing. The direct
        /// full request skips the confirmation and the clearing done by the model's refresh.
        /// </summary>
        public override void OnShowWindow(object[] objValue)
        {
            base.OnShowWindow(objValue);
            this.viewCA.ClearFiltersBtnClick(null, null);
            this.model.setFilter();
            this.grdCA.Focus();
            if (objValue != null && objValue.Length > 0)
            {
                MarketWatchItem item = objValue[0] as MarketWatchItem;
                if (item != null)
                {
                    if (item.Exchange == UFT_Helper.Exchange.FX || item.Exchange == UFT_Helper.Exchange.MCX)
                    {
                        this.model.setFilter(item);
                    }
                    else if(item.UndScrip!=null)
                    {
                        this.model.setFilter(item.UndScrip);
                    }
                    else
                    {
                        if (requestBasedFilter)
                        {
                            ReqBroker.GetCorpActionData(this.model.GetCAData, string.Empty, string.Empty, string.Empty);
                        }
                    }
                }
            }
            else
            {
                if (requestBasedFilter)
                {
                    ReqBroker.GetCorpActionData(this.model.GetCAData, string.Empty, string.Empty, string.Empty);
                }
            }
            requestBasedFilter = false;
        }

        /// <summary>
        /// String-valued counterpart of the model's date filter. The model uses it to filter the
        /// Symbol column, and the handlers below use it for the Type column.
        /// </summary>
        public void setGridFilter(string strColName, string filterValue, ClauseType clauseType)
        {
            if (grdCA == null)
                return;
            grdCA.Columns[strColName].AutoFilterCriteria = clauseType;
            grdCA.Columns[strColName].AutoFilterValue = filterValue;
        }

        private void syncClick(object sender, RoutedEventArgs e)
        {
            setGridFilter("Type", "TYPE_1", ClauseType.Equals);
        }
        private void upCmngClick(object sender, RoutedEventArgs e)
        {
            setGridFilter("Type", "TYPE_2", ClauseType.Equals);
        }
        private void pastClick(object sender, RoutedEventArgs e)
        {
            setGridFilter("Type", "TYPE_3", ClauseType.Equals);
        }
        private void rsFixedClick(object sender, RoutedEventArgs e)
        {
            setGridFilter("Type", "Rights", ClauseType.Equals);
        }
        private void rsPerunitClick(object sender, RoutedEventArgs e)
        {
            setGridFilter("Type", "Dividend", ClauseType.Equals);
        }
    }
}
