namespace SyvaDex
{
  public sealed partial class ScripPivotsViewModel
  {
    /// <summary>
    /// Places the seven levels on the scale from low (Support3) to high (Resistance3): each
    /// intvl value is the level's position on that scale in percent (0 at low, 100 at high).
    /// A flat or inverted range puts every level at 0.
    /// </summary>
    private void calcInterval(double low, double high)
    {
      double range = high - low;
      double Position(double level) => range > 0 ? (level - low) / range * 100.0 : 0.0;
      this.intvlS3 = Position(this.Support3);
      this.intvlS2 = Position(this.Support2);
      this.intvlS1 = Position(this.Support1);
      this.intvlPvt = Position(this.PivotVal);
      this.intvlR1 = Position(this.Resistance1);
      this.intvlR2 = Position(this.Resistance2);
      this.intvlR3 = Position(this.Resistance3);
    }
  }
}
