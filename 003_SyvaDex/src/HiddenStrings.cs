// Stand-in for the program's hidden strings (the obfuscator's string table behind n.cor, x.cor, i.cor,
// StringPool.Get/Text, StringTable.Get, Localizer.cor, ObfuscatedStrings.Get, m.c, App.ria and IN).
// Also reached as IN(id), C47.E67(id), WpfFuncns.Decrypt(cipher text), CommonUtil.Dec(encoded text), BCB1wB.Get(id) and the string fields
// I1i1lii1IlIi.string_N.
// It decodes nothing and holds no text: each id gives an opaque placeholder made from the id, so that
// distinct ids stay distinct. The real strings are unknown.

namespace SyvaDex
{
    /// <summary>The one implementation: an opaque placeholder per id.</summary>
    public class n
    {
        public static string cor(int id)
        {
            return "#" + id.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Reached as <c>using n = SyvaDex.i;</c>.</summary>
    public sealed class i : n
    {
    }

    /// <summary>Reached as <c>m.c(id)</c>.</summary>
    public static class m
    {
        public static string c(int id) => n.cor(id);
    }

    public static class StringPool
    {
        public static string Get(int id) => n.cor(id);

        public static string Text(int id) => n.cor(id);
    }

    public static class StringTable
    {
        public static string Get(int id) => n.cor(id);
    }

    /// <summary>Reached as <c>Scr.sg(id)</c> (the algo assignment window's role key).</summary>
    public static class Scr
    {
        public static string sg(int id) => n.cor(id);
    }

    public static class Localizer
    {
        public static string cor(int id) => n.cor(id);
    }

    public static class ObfuscatedStrings
    {
        public static string Get(int id) => n.cor(id);
    }

    /// <summary>Reached as <c>App.ria(id)</c>.</summary>
    public sealed partial class App
    {
        public static string ria(int id) => n.cor(id);
    }

    /// <summary>Reached as <c>IN(id)</c> (with <c>using static SyvaDex.HiddenStringCalls;</c>).</summary>
    public static class HiddenStringCalls
    {
        public static string IN(int id) => n.cor(id);
    }

    /// <summary>Reached as <c>C47.E67(id)</c>.</summary>
    public static class C47
    {
        public static string E67(int id) => n.cor(id);
    }

    /// <summary>Reached as <c>Securitykeydecoder.b(id, key)</c>: an opaque placeholder made from both arguments.</summary>
    public static class Securitykeydecoder
    {
        public static string b(int id, char key) => "#Securitykeydecoder." + id + key;
    }

    /// <summary>Reached as <c>I1i1lii1IlIi.string_N</c> (a string table kept as fields): an opaque placeholder made from the field.</summary>
    public static class I1i1lii1IlIi
    {
        public static string string_15 => Field(15);
        public static string string_20 => Field(20);

        private static string Field(int index) => "#I1i1lii1IlIi.string_" + index.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>Reached as <c>dotNetCoreUFT.LC_DX("id")</c> (the id as text): the placeholder n.cor gives that id.</summary>
    public static class dotNetCoreUFT
    {
        public static string LC_DX(string id) => "#" + id;
    }

    /// <summary>Reached as <c>WpfFuncns.Decrypt(text)</c>: an opaque placeholder made from the cipher text.</summary>
    public static class WpfFuncns
    {
        public static string Decrypt(string cipherText) => "#" + cipherText;
    }

    /// <summary>
    /// Reached as <c>CommonUtil.EncLogin(CommonUtil.Dec(text))</c> (RedProfilesWin's role key): Dec gives
    /// an opaque placeholder made from the encoded text; EncLogin passes it on as it is.
    /// </summary>
    public static class CommonUtil
    {
        public static string Dec(string encoded) => "#" + encoded;

        public static string EncLogin(string text) => text;
    }
}

namespace SyvaDex.UFT_Stores
{
    /// <summary>Reached as <c>UFT_Stores.BCB1wB.Get(id)</c> (RMSVoilationWin's role key): an opaque placeholder per id.</summary>
    public static class BCB1wB
    {
        public static string Get(int id) => "#BCB1wB." + id.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
