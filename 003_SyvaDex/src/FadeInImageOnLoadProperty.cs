/*
 * Attached property that, when set true on an Image, calls FrameworkElementAnimations.Animate on
 * it each time one of its bindings updates a target; false removes the handler. Only bindings with
 * NotifyOnTargetUpdated raise that event. Any other element is ignored.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace SyvaDex
{
    public sealed class FadeInImageOnLoadProperty : AnimateBaseProperty<FadeInImageOnLoadProperty>
    {
        public override void Setup(DependencyObject sender, object? value)
        {
            if (sender is not Image image) return;

            if ((bool)value)
                image.TargetUpdated += OnTargetUpdated;
            else
                image.TargetUpdated -= OnTargetUpdated;
        }

        private async void OnTargetUpdated(object sender, DataTransferEventArgs e) 
            => await FrameworkElementAnimations.Animate(sender as Image, false, 0.3f);
    }
}
