namespace SyvaDex
{
    public sealed partial class AssignBasketViewModel
    {
        /// <summary>
        /// The copy-or-reference choice of the window changed (its position in the list).
        /// </summary>
        public void basketvaluechangeditems()
        {
            if (view?.cmbmessagebox.SelectedIndex >= 0)
                CopyorRef = view.cmbmessagebox.SelectedIndex;
        }

        /// <summary>
        /// A basket was chosen in the window's basket list.
        /// </summary>
        public void announcement()
        {
            if (view?.cmbbasketname.SelectedItem != null)
                BasketName = view.cmbbasketname.SelectedItem.ToString();
        }
    }
}
