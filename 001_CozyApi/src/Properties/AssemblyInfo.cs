// The tests run the licence check of the internal NorenConnection.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("FrontEnd.Tests")]
