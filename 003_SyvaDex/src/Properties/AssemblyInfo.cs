// The tests reach internal classes such as CssStylesheet.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("FrontEnd.Tests")]
