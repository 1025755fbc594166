namespace SyvaDex
{
    public sealed partial class DayAllocHistoryViewModel
    {
        /// <summary>
        /// Opens the day allocation history window (a new one, which attaches itself to this
        /// shared view model) and asks for the history of the id given; a blank id only opens it.
        /// </summary>
        public void InvokeDayAllocHistory(string id)
        {
            UFT_Invoker.InvokeWindow(new DayAllocHistoryWindow(), false, null);
            GetData(id);
        }
    }
}
