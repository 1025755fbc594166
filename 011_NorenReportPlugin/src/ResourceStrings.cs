using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[DebuggerNonUserCode]
internal class ResourceStrings
{
    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal ResourceStrings()
    {
    }
}
