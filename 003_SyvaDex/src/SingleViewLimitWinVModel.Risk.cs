namespace SyvaDex;

public sealed partial class SingleViewLimitWinVModel
{
	/// <summary>
	/// One slice of the breakup chart: a label and its amount. A zero amount adds no slice (the
	/// utilisation breakup shows MarginUsed alone only when no component added one).
	/// </summary>
	private void AddSlice(string label, double value)
	{
		if (value != 0)
		{
			Data.Add(new DataPoint(label, value));
		}
	}
}
