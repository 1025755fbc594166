using System.Windows;

namespace SyvaDex
{
    /// <summary>
    /// Base of the attached animation properties (AnimateSlideIn*Property, FadeInImageOnLoadProperty):
    /// a bool attached property "Value" whose every change reaches Setup. Setup plays the class's
    /// animation on the element; a value set before the element is loaded plays when it loads, with
    /// animate true (no animation time, the element is only placed).
    /// </summary>
    public abstract class AnimateBaseProperty<TParent> where TParent : AnimateBaseProperty<TParent>, new()
    {
        private static readonly TParent Instance = new TParent();

        public static readonly DependencyProperty ValueProperty = DependencyProperty.RegisterAttached("Value", typeof(bool),
            typeof(AnimateBaseProperty<TParent>), new UIPropertyMetadata(false, (d, e) => Instance.Setup(d, e.NewValue)));

        public static bool GetValue(DependencyObject d) => (bool)d.GetValue(ValueProperty);

        public static void SetValue(DependencyObject d, bool value) => d.SetValue(ValueProperty, value);

        public virtual void Setup(DependencyObject sender, object value)
        {
            if (sender is not FrameworkElement element)
                return;
            if (element.IsLoaded)
            {
                __n021a244d0fef1d765ca296b5(element, (bool)value, false);
                return;
            }
            RoutedEventHandler onLoaded = null;
            onLoaded = (s, e) =>
            {
                element.Loaded -= onLoaded;
                __n021a244d0fef1d765ca296b5(element, GetValue(element), true);
            };
            element.Loaded += onLoaded;
        }

        protected virtual void __n021a244d0fef1d765ca296b5(FrameworkElement element, bool value, bool animate)
        {
        }
    }
}
