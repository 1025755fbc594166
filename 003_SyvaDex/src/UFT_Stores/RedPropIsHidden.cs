/*
 * Decides from the current user's products whether a property is hidden. The constructor argument
 * is checked against five fixed keys, and each key is paired with one product name.
 */
using DevExpress.Mvvm.DataAnnotations;

namespace SyvaDex.UFT_Stores
{
    internal sealed class RedPropIsHidden : HiddenAttribute
    {
        public RedPropIsHidden(string h)
        {
            // Starts visible, so any argument matching none of the keys keeps the property shown.
            Hidden = false;
            // Hidden when the user's product list lacks the paired product; this reads
            // NorenStores.userData when the attribute is created.
            if (h == n.cor(-184408631)) Hidden = !NorenStores.userData.UserProducts.Contains(n.cor(-184415442));
            else if (h == n.cor(-184516728)) Hidden = !NorenStores.userData.UserProducts.Contains(n.cor(-184313194));
            else if (h == n.cor(-184054472)) Hidden = !NorenStores.userData.UserProducts.Contains(n.cor(-184294404));
            else if (h == n.cor(-184435716)) Hidden = !NorenStores.userData.UserProducts.Contains(n.cor(-184294567));
            else if (h == n.cor(-184435832)) Hidden = !NorenStores.userData.UserProducts.Contains(n.cor(-184309645));
        }
    }
}
