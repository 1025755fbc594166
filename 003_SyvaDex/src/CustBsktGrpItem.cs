/*
 * Pairs a line book item with a quantity to place and a display id derived from its basket, line
 * and sub-line ids. Each property raises a change notification.
 */
using MilaBex;
using SyreVex;
using System;
using System.Xml.Serialization;
using SyvaDex.UTF_Helper;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public class CustBsktGrpItem : ObservableObject
    {      
        private LineBookItem lineBookItem;
        private string basketId;
        private long qtyToPlace;

        public CustBsktGrpItem(LineBookItem liItm, long lQtyToPlc)
        {
            lineItem = liItm;
            lQtyToPlace = lQtyToPlc;
            // A null item throws here, and so does an item with a null BasketOrdId on the next
            // line.
            string nwBluId = liItm.BasketOrdId;
            // Ids longer than 8 characters lose their first 8; for example, a 12-character id
            // keeps its last 4.
            if (liItm.BasketOrdId.Length > 8)
                nwBluId = liItm.BasketOrdId.Remove(0, 8);

            if (GeneralConvertor.GetLongValue(liItm.SubLineOrdId) > 0)
                nwBluId = nwBluId + "-" + liItm.LineOrdId + "-" + liItm.SubLineOrdId;
            else 
            if (GeneralConvertor.GetLongValue(liItm.LineOrdId) > 0)
                nwBluId = nwBluId + "-" + liItm.LineOrdId;

            bluId = nwBluId;
        }

        /// <summary>
        /// Setters return early on equal values, so notifications fire only on real changes.
        /// </summary>
        public LineBookItem lineItem {  get { return this.lineBookItem; } set { if (Equals(this.lineBookItem, value)) return; this.lineBookItem = value; this.OnPropertyChanged(vl.lineItem); } }
        public string bluId { get { return this.basketId; } set { if (string.Equals(this.basketId, value, StringComparison.Ordinal)) return; this.basketId = value; this.OnPropertyChanged(vl.bluId); } }
        public long lQtyToPlace { get { return this.qtyToPlace; } set { if (this.qtyToPlace == value) return; this.qtyToPlace = value; this.OnPropertyChanged(vl.lQtyToPlace); } }
    }
}
