/*
 * On attach, sets the element's margin to 7 left and right and 0 top and bottom.
 */
using DevExpress.Mvvm.UI.Interactivity;
using System.Windows;

namespace SolriLia
{
    public class TabHeaderMarginBehavior: Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Margin = new Thickness(7,0,7,0);
        }
    }
}
