// The tests reach internal classes such as AlgoQuickStore.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("FrontEnd.Tests")]
