namespace SyvaDex
{
	internal static partial class ScripsStore
	{
		/// <summary>
		/// The trading symbol of a spread's leg (the spread basket window's leg labels), the leg
		/// named by its trading symbol or its token; the text as given when no loaded scrip has it.
		/// </summary>
		internal static string GetTradingsymbol(string exchange, string leg)
		{
			if (string.IsNullOrEmpty(leg))
				return string.Empty;
			var item = GetScripBySymbol(leg, exchange) ?? GetByToken(exchange, leg);
			return item?.Trading_Symbol ?? leg;
		}
	}
}
