namespace SyvaDex
{
    public static partial class NorenHandlerData
    {
        /// <summary>
        /// Set to 1 while a worker drains Orders (the line broadcasts); the next enqueue schedules
        /// a new worker only when it finds 0.
        /// </summary>
        public static int OrdersRunning = 0;
    }
}
