/*
 * Keeps ready-made change arguments for the IPO issue rows, one per property name, and a setter
 * passes the matching field to PropertyChanged after it stores a new value. Every row and thread
 * shares these arguments, which works because a PropertyChangedEventArgs cannot be changed once it
 * is built.
 */
using System.ComponentModel;

namespace NorenReportPlugin
{
    /// <summary>
    /// One cached change argument per bindable property name, so a row's setters raise
    /// PropertyChanged without building new arguments on every update (see IPOListItem).
    /// </summary>
    internal static class PropertyChangeArgs
    {
        /// <summary>
        /// Each string must match the property's name exactly, case included, because a binding
        /// refreshes only for the name it watches; a misspelled name raises an event that nothing
        /// picks up.
        /// </summary>
        public static readonly PropertyChangedEventArgs ChangedArgs3 = new PropertyChangedEventArgs("BoardType");
        public static readonly PropertyChangedEventArgs ChangedArgs6 = new PropertyChangedEventArgs("CategoryList");
        public static readonly PropertyChangedEventArgs ChangedArgs7 = new PropertyChangedEventArgs("CategoryName");
        public static readonly PropertyChangedEventArgs ChangedArgs8 = new PropertyChangedEventArgs("CompanyName");
        public static readonly PropertyChangedEventArgs ChangedArgs10 = new PropertyChangedEventArgs("CurrentAppNumber");
        /// <summary>
        /// The number suffixes skip values, so a new property needs its own field whose string is
        /// that property's name.
        /// </summary>
        public static readonly PropertyChangedEventArgs ChangedArgs14 = new PropertyChangedEventArgs("EndAppNumber");
        public static readonly PropertyChangedEventArgs ChangedArgs15 = new PropertyChangedEventArgs("EndDate");
        public static readonly PropertyChangedEventArgs ChangedArgs16 = new PropertyChangedEventArgs("EndTime");
        public static readonly PropertyChangedEventArgs ChangedArgs17 = new PropertyChangedEventArgs("Exchange");
        public static readonly PropertyChangedEventArgs ChangedArgs22 = new PropertyChangedEventArgs("FaceValue");
        public static readonly PropertyChangedEventArgs ChangedArgs28 = new PropertyChangedEventArgs("InstrumentName");
        /// <summary>
        /// ISIN is in capitals, so the property this names must also be spelled ISIN.
        /// </summary>
        public static readonly PropertyChangedEventArgs ChangedArgs32 = new PropertyChangedEventArgs("ISIN");
        public static readonly PropertyChangedEventArgs ChangedArgs35 = new PropertyChangedEventArgs("LotSize");
        public static readonly PropertyChangedEventArgs ChangedArgs36 = new PropertyChangedEventArgs("LowerCkt");
        public static readonly PropertyChangedEventArgs ChangedArgs37 = new PropertyChangedEventArgs("MinLotSize");
        public static readonly PropertyChangedEventArgs ChangedArgs65 = new PropertyChangedEventArgs("StartAppNumber");
        public static readonly PropertyChangedEventArgs ChangedArgs66 = new PropertyChangedEventArgs("StartDate");
        public static readonly PropertyChangedEventArgs ChangedArgs67 = new PropertyChangedEventArgs("StartTime");
        public static readonly PropertyChangedEventArgs ChangedArgs69 = new PropertyChangedEventArgs("Symbol");
        public static readonly PropertyChangedEventArgs ChangedArgs70 = new PropertyChangedEventArgs("TickSize");
        public static readonly PropertyChangedEventArgs ChangedArgs80 = new PropertyChangedEventArgs("UpperCkt");
    }
}
