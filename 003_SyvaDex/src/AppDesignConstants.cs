namespace SyvaDex
{
    /// <summary>
    /// Design constants of the windows: the FontAwesome glyphs by their code's low byte
    /// (fontAwesome[0x44] is the glyph U+F044), used as icon text in headers.
    /// </summary>
    internal static class AppDesignConstants
    {
        public static readonly string[] fontAwesome = System.Linq.Enumerable.Range(0, 0x100)
            .Select(code => ((char)(0xF000 + code)).ToString()).ToArray();
    }
}
