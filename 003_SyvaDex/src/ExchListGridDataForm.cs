/*
 * Holds one row of an exchange list grid: exchange name and segment, a count, the InTerms text, a
 * check state and a downloaded flag. Each setter raises PropertyChanged only when the value
 * changes, so bound cells refresh without repeated notifications.
 */
using CozyMQSpace.Core.Utils;
using DevExpress.Xpf.Grid;
using MilaBex;
using OmsProtos;
using ProtoBuf;
using SyvaDex;

namespace SyvaDex;

public sealed class ExchListGridDataForm : ObservableObject
{
    private string _ExchName;

    private string _ExchSeg;

    private int _Count;

    private bool _IsDownloaded;

    /// <summary>
    /// Each row starts with this fixed InTerms text.
    /// </summary>
    private string _InTerms = n.cor(-184309865);

    /// <summary>
    /// Rows start checked.
    /// </summary>
    private bool _CheckState = true;

    public string ExchName
    {
        get
        {
            return _ExchName;
        }
        set
        {
            // String equality compares by value, so assigning an equal string raises nothing.
            if (!(_ExchName == value))
            {
                _ExchName = value;
                RaisePropertyChanged(nameof(ExchName));
            }
        }
    }

    public string ExchSeg
    {
        get
        {
            return _ExchSeg;
        }
        set
        {
            if (!(_ExchSeg == value))
            {
                _ExchSeg = value;
                RaisePropertyChanged(nameof(ExchSeg));
            }
        }
    }

    public string InTerms
    {
        get
        {
            return _InTerms;
        }
        set
        {
            if (!(_InTerms == value))
            {
                _InTerms = value;
                RaisePropertyChanged(nameof(InTerms));
            }
        }
    }

    public int Count
    {
        get
        {
            return _Count;
        }
        set
        {
            if (_Count != value)
            {
                _Count = value;
                RaisePropertyChanged(nameof(Count));
            }
        }
    }

    public bool CheckState
    {
        get
        {
            return _CheckState;
        }
        set
        {
            if (_CheckState != value)
            {
                _CheckState = value;
                RaisePropertyChanged(nameof(CheckState));
            }
        }
    }

    public bool IsDownloaded
    {
        get
        {
            return _IsDownloaded;
        }
        set
        {
            if (_IsDownloaded != value)
            {
                _IsDownloaded = value;
                RaisePropertyChanged(nameof(IsDownloaded));
            }
        }
    }
}
