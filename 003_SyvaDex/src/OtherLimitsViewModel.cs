/*
 * Holds the data behind the other limits window: the current RedParamItem, the OtherLimitsData
 * shown by the property grid, and a type|entity label. Each one raises a change notice when it
 * changes.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Grid;
using SyreVex;
using MilaBex;
using SyvaDex.UFT_Stores;
using OmsProtos;
using static SyvaDex.UFTConstants;
using static MilaBex.NorenConstants;


namespace SyvaDex
{
    public class OtherLimitsViewModel : BaseWinViewModel
    {
        private OtherLimitsWindow window;
        public RedParamItem _redParam;
        private OtherLimitsData _otherLimitsData;

        private string _entityInfo = string.Empty;

        public OtherLimitsViewModel()
        {
            _redParam = new RedParamItem();
        }

        public void SetOtherLimitsWin(OtherLimitsWindow otherLimitsWindow) => window = otherLimitsWindow;

        public RedParamItem RedParam
        {
            get => _redParam;
            set
            {
                if (Equals(_redParam, value)) return;
                _redParam = value;
				RaisePropertyChanged("RedParam");
				// Setting RedParam also writes it into otherLimitsdata, so otherLimitsdata must be
				// assigned first or this throws a NullReferenceException. The constructor sets
				// _redParam directly and skips this step.
				otherLimitsdata.redParamItem = RedParam;
			} 
        }
        public OtherLimitsData otherLimitsdata
        {
            get => _otherLimitsData;
            set
            {
                if (Equals(_otherLimitsData, value)) return;
                _otherLimitsData = value;
                RaisePropertyChanged("otherLimitsdata");
            }
        }

        public string EntityInfo
        {
            get => _entityInfo;
            set
            {
                // The comparison is ordinal, so values that differ only in case still raise a
                // change.
                if (string.Equals(_entityInfo, value, StringComparison.Ordinal)) return;
                _entityInfo = value;
                RaisePropertyChanged("EntityInfo");
            }
        }

    }
}
