// Stand-in for the plug-in's hidden strings (the obfuscator's string table behind StringDecoder.aw).
// It decodes nothing and holds no text: each id gives an opaque placeholder made from the id, so that
// distinct ids stay distinct. The real strings are unknown.

/// <summary>The one implementation: an opaque placeholder per id.</summary>
internal static class StringDecoder
{
    public static string aw(int id)
    {
        return "#" + id.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
