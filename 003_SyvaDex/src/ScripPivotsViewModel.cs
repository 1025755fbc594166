/*
 * Holds the seven pivot price levels and seven interval values for one scrip as change-notifying
 * properties that the pivots window binds to. The window clears the levels with resetData, stores
 * the scrip in MwItem and then requests pivot data. HandlePivotResponse later moves onto the UI
 * thread, converts each paisa level with the scrip's ScripInfo, writes it through the property
 * setters, and passes Support3 and Resistance3 to calcInterval. Error replies, empty replies and
 * replies of the wrong type leave the current levels as they are.
 */
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using SyvaDex.UFT_Stores;

#nullable enable
namespace SyvaDex
{
  public sealed partial class ScripPivotsViewModel : BaseWinViewModel
  {
    /// <summary>
    /// The window registers itself through set_ScripsPivotWin. The view model can be shared across
    /// window instances through NorenStores.scripPivotsViewModel, so this always points at the latest window
    /// to register.
    /// </summary>
    private ScripPivotsWin scripPivotsWin;
    /// <summary>
    /// resetData does not touch these interval fields, so they keep their last values until
    /// something writes them again.
    /// </summary>
    private double _intvlS1;
    private double _intvlS2;
    private double _intvlS3;
    private double _intvlPvt;
    private double _intvlR1;
    private double _intvlR2;
    private double _intvlR3;
    private double support1;
    private double support2;
    private double support3;
    private double resistance1;
    private double resistance2;
    private double resistance3;
    private double pivotVal;
    /// <summary>
    /// Its ScripInfo is used for every paisa conversion in HandlePivotResponse.
    /// </summary>
    private MarketWatchItem mwItem;

    public ScripPivotsViewModel()
    {
    }

    internal void set_ScripsPivotWin(ScripPivotsWin win) => this.scripPivotsWin = win;

    public double intvlS1
    {
      get => this._intvlS1;
      // The early return skips SetProperty and its change notification when the value is
      // unchanged. Because NaN never equals itself, assigning NaN again still reaches SetProperty,
      // while 0.0 and -0.0 compare equal and are skipped. Every double property below follows this
      // same pattern.
      set
      {
        ref double local = ref this._intvlS1;
        if (value == local)
          return;
        this.SetProperty<double>(ref local, value, nameof (intvlS1));
      }
    }

    public double intvlS2
    {
      get => this._intvlS2;
      set
      {
        ref double local = ref this._intvlS2;
        if (value == local)
          return;
        this.SetProperty<double>(ref local, value, nameof (intvlS2));
      }
    }

    public double intvlS3
    {
      get => this._intvlS3;
      set
      {
        ref double local = ref this._intvlS3;
        if (value == local)
          return;
        this.SetProperty<double>(ref local, value, nameof (intvlS3));
      }
    }

    public double intvlPvt
    {
      get => this._intvlPvt;
      set
      {
        ref double local = ref this._intvlPvt;
        if (value == local)
          return;
        this.SetProperty<double>(ref local, value, nameof (intvlPvt));
      }
    }

    public double intvlR1
    {
      get => this._intvlR1;
      set
      {
        ref double local = ref this._intvlR1;
        if (value == local)
          return;
        this.SetProperty<double>(ref local, value, nameof (intvlR1));
      }
    }

    public double intvlR2
    {
      get => this._intvlR2;
      set
      {
        ref double local = ref this._intvlR2;
        if (value == local)
          return;
        this.SetProperty<double>(ref local, value, nameof (intvlR2));
      }
    }

    public double intvlR3
    {
      get => this._intvlR3;
      set
      {
        ref double local = ref this._intvlR3;
        if (value == local)
          return;
        this.SetProperty<double>(ref local, value, nameof (intvlR3));
      }
    }

    public double Support1
    {
      get => this.support1;
      set
      {
        ref double local = ref this.support1;
        if (value == local)
          return;
        this.SetProperty<double>(ref local, value, nameof (Support1));
      }
    }

    public double Support2
    {
      get => this.support2;
      set
      {
        ref double local = ref this.support2;
        if (value == local)
          return;
        this.SetProperty<double>(ref local, value, nameof (Support2));
      }
    }

    public double Support3
    {
      get => this.support3;
      set
      {
        ref double local = ref this.support3;
        if (value == local)
          return;
        this.SetProperty<double>(ref local, value, nameof (Support3));
      }
    }

    public double Resistance1
    {
      get => this.resistance1;
      set
      {
        ref double local = ref this.resistance1;
        if (value == local)
          return;
        this.SetProperty<double>(ref local, value, nameof (Resistance1));
      }
    }

    public double Resistance2
    {
      get => this.resistance2;
      set
      {
        ref double local = ref this.resistance2;
        if (value == local)
          return;
        this.SetProperty<double>(ref local, value, nameof (Resistance2));
      }
    }

    public double Resistance3
    {
      get => this.resistance3;
      set
      {
        ref double local = ref this.resistance3;
        if (value == local)
          return;
        this.SetProperty<double>(ref local, value, nameof (Resistance3));
      }
    }

    public double PivotVal
    {
      get => this.pivotVal;
      set
      {
        ref double local = ref this.pivotVal;
        if (value == local)
          return;
        this.SetProperty<double>(ref local, value, nameof (PivotVal));
      }
    }

    public MarketWatchItem MwItem
    {
      get => this.mwItem;
      set
      {
        ref MarketWatchItem local = ref this.mwItem;
        // object.Equals returns true for two nulls and otherwise calls the current item's Equals,
        // so an item equal to the current one, not only the same reference, raises no
        // notification.
        if (object.Equals((object) local, (object) value))
          return;
        this.SetProperty<MarketWatchItem>(ref local, value, nameof (MwItem));
      }
    }

    public void HandlePivotResponse(IExtensible obj, bool ifError, byte[] packet, byte[] header)
    {
      // Dispatcher.Invoke runs the body synchronously on the UI thread, so the calling thread
      // waits until all seven levels and calcInterval are done.
      Application.Current.Dispatcher.Invoke((Action) (() =>
      {
        try
        {
          if (ifError)
            return;
          if (obj == null)
            return;
          ContentAnalysisDataPoints dataPoints = obj as ContentAnalysisDataPoints;
          if (dataPoints == null)
            return;
          // MwItem must already be set, because each conversion uses its ScripInfo. OnShowWindow
          // assigns it before it sends the request. If it is null here, the exception goes to
          // UFT_Helper.LogException instead of reaching the caller.
          this.Support1 = PriceConvertor.ConvertPaisaToRupees(dataPoints.Support1, this.MwItem.ScripInfo);
          // Each level raises its own notification as it is set, so bindings briefly show a mix of
          // new and old levels until the last assignment.
          this.Support2 = PriceConvertor.ConvertPaisaToRupees(dataPoints.Support2, this.MwItem.ScripInfo);
          this.Support3 = PriceConvertor.ConvertPaisaToRupees(dataPoints.Support3, this.MwItem.ScripInfo);
          this.PivotVal = PriceConvertor.ConvertPaisaToRupees(dataPoints.PivotPoint, this.MwItem.ScripInfo);
          this.Resistance1 = PriceConvertor.ConvertPaisaToRupees(dataPoints.Resistance1, this.MwItem.ScripInfo);
          this.Resistance2 = PriceConvertor.ConvertPaisaToRupees(dataPoints.Resistance2, this.MwItem.ScripInfo);
          this.Resistance3 = PriceConvertor.ConvertPaisaToRupees(dataPoints.Resistance3, this.MwItem.ScripInfo);
          // Called only after all seven assignments, with the converted values read back through
          // their getters.
          this.calcInterval(this.Support3, this.Resistance3);
        }
        catch (Exception ex)
        {
          // The catch is inside the dispatched lambda, so a failure partway through keeps the
          // levels already written and leaves the rest at their previous values.
          UFT_Helper.LogException(ex);
        }
      }));
    }

    /// <summary>
    /// Each assignment goes through its setter, so a notification fires only for levels that were
    /// not already 0.0.
    /// </summary>
    public void resetData()
    {
      this.Support1 = 0.0;
      this.Support2 = 0.0;
      this.Support3 = 0.0;
      this.PivotVal = 0.0;
      this.Resistance1 = 0.0;
      this.Resistance2 = 0.0;
      this.Resistance3 = 0.0;
    }
  }
}
