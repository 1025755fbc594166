namespace SyvaDex
{
    public partial class UTF_EditBox
    {
        /// <summary>
        /// Set with the scrip data by the Blu modify-price form: the box holds an option's price.
        /// </summary>
        public bool isOption { get; set; }
    }
}
