/*
 * Four sealed AnimateBaseProperty subclasses turn a bool into a slide animation from one fixed
 * side. Each override of __n021a244d0fef1d765ca296b5 passes its direction to
 * FrameworkElementAnimations.Animate. A true value uses the overload that takes the animate flag
 * after the direction, and a false value uses the overload without it. The Right-margin variant
 * passes true where the others pass false, and only the Top variant also sets Visibility itself.
 */
using System.Windows;

namespace SyvaDex
{
    public sealed class AnimateSlideInFromLeftProperty : AnimateBaseProperty<AnimateSlideInFromLeftProperty>
    {
        public AnimateSlideInFromLeftProperty()
        {
        }

        /// <summary>
        /// Being async void, the override returns to its caller at the first await, so the caller
        /// can neither wait for the animation nor catch its exceptions. In every branch the float
        /// argument is 0f when animate is true and 0.3f when it is false.
        /// </summary>
        protected override async void __n021a244d0fef1d765ca296b5(FrameworkElement element, bool value, bool animate)
        {
            if (value)
            {
                await FrameworkElementAnimations.Animate(element, AnimationSlideInDirection.Left, animate, animate ? 0f : 0.3f, false, 0);
            }
            else
            {
                await FrameworkElementAnimations.Animate(element, AnimationSlideInDirection.Left, animate ? 0f : 0.3f, false, 0);
            }
        }
    }
    public sealed class AnimateSlideInFromRightMarginProperty : AnimateBaseProperty<AnimateSlideInFromRightMarginProperty>
    {
        public AnimateSlideInFromRightMarginProperty()
        {
        }

        protected override async void __n021a244d0fef1d765ca296b5(FrameworkElement element, bool value, bool animate)
        {
            if (value)
            {
                // Differs from AnimateSlideInFromRightProperty only in passing true.
                await FrameworkElementAnimations.Animate(element, AnimationSlideInDirection.Right, animate, animate ? 0f : 0.3f, true, 0);
            }
            else
            {
                await FrameworkElementAnimations.Animate(element, AnimationSlideInDirection.Right, animate ? 0f : 0.3f, true, 0);
            }
        }
    }
    public sealed class AnimateSlideInFromRightProperty : AnimateBaseProperty<AnimateSlideInFromRightProperty>
    {
        public AnimateSlideInFromRightProperty()
        {
        }

        protected override async void __n021a244d0fef1d765ca296b5(FrameworkElement element, bool value, bool animate)
        {
            if (value)
            {
                await FrameworkElementAnimations.Animate(element, AnimationSlideInDirection.Right, animate, animate ? 0f : 0.3f, false, 0);
            }
            else
            {
                await FrameworkElementAnimations.Animate(element, AnimationSlideInDirection.Right, animate ? 0f : 0.3f, false, 0);
            }
        }
    }
    public sealed class AnimateSlideInFromTopProperty : AnimateBaseProperty<AnimateSlideInFromTopProperty>
    {
        public AnimateSlideInFromTopProperty()
        {
        }

        protected override async void __n021a244d0fef1d765ca296b5(FrameworkElement element, bool value, bool animate)
        {
            if (value)
            {
                // Set before awaiting, so a collapsed element takes part in layout again and can
                // be seen while it slides in.
                element.Visibility = Visibility.Visible;
                await FrameworkElementAnimations.Animate(element, AnimationSlideInDirection.Top, animate, animate ? 0f : 0.3f, false, 0);
            }
            else
            {
                await FrameworkElementAnimations.Animate(element, AnimationSlideInDirection.Top, animate ? 0f : 0.3f, false, 0);
                // Collapsed only after the awaited Animate completes, so the element stays visible
                // while it slides out; collapsing first would hide it at once.
                element.Visibility = Visibility.Collapsed;
            }
        }
    }
}
