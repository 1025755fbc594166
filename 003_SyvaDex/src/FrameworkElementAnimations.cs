/*
 * Extension methods that animate a WPF element's entry or exit with a storyboard and return a task
 * that completes once the animation's length has passed. Each builds a new storyboard, adds an
 * optional slide plus an opacity animation through StoryboardHelpers, starts it on the element,
 * then sets Visibility around a Task.Delay of duration times 1000 milliseconds. Awaiting them lets
 * callers chain animations in sequence. The overloads differ in whether they slide and whether the
 * element ends collapsed.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Animation;

namespace SyvaDex
{
    public static class FrameworkElementAnimations
    {
        /// <summary>
        /// Slides and fades the element, calling the opacity helper with false. Left uses the
        /// SlideRight helper and Right uses the SlideLeft helper. The distance is width when
        /// nonzero, else ActualWidth for Left and Right or ActualHeight for Top and Bottom, so Top
        /// with width 0 on an element 120 high uses 120. An unlisted direction adds only the
        /// opacity animation.
        /// </summary>
        public static async Task Animate(this FrameworkElement element, AnimationSlideInDirection animation, bool visibile_after_animation, float duration, bool keep_forever = false, int width = 0)
        {
            var sb = new Storyboard();
            switch (animation)
            {
                case AnimationSlideInDirection.Left:
                {
                    StoryboardHelpers.AddHorizontalSlideRightInAnimation(sb, duration, width == 0 ? element.ActualWidth : width, 0.9f, keep_forever);
                    break;
                }
                case AnimationSlideInDirection.Right:
                {
                    StoryboardHelpers.AddHorizontalSlideLeftInAnimation(sb, duration, width == 0 ? element.ActualWidth : width, 0.9f, keep_forever);
                    break;
                }
                case AnimationSlideInDirection.Top:
                {
                    StoryboardHelpers.AddVerticalSlideTopInAnimation(sb, duration, width == 0 ? element.ActualHeight : width, 0.9f, keep_forever);
                    break;
                }
                case AnimationSlideInDirection.Bottom:
                {
                    StoryboardHelpers.AddVerticalSlideBottomInAnimation(sb, duration, width == 0 ? element.ActualHeight : width, 0.9f, keep_forever);
                    break;
                }
                default: { break; }
            }
            StoryboardHelpers.AddOpacityAnimation(sb, duration, false);
            sb.Begin(element);
            // With duration 0 and the flag false, Visibility is left as it was.
            if (visibile_after_animation || duration != 0f)
            {
                element.Visibility = Visibility.Visible;
            }
            // Duration is treated as seconds here and truncated to whole milliseconds, so 0.25
            // gives a 250 ms wait.
            await Task.Delay((int)(duration * 1000f));
        }
        /// <summary>
        /// The parameter order, with duration before the flag, is what tells this overload apart
        /// from the one above. It uses the Out helpers and the opacity helper's default argument,
        /// and keeps the element visible while the storyboard runs. Afterwards the element stays
        /// Visible only if the flag is set; otherwise it is Collapsed.
        /// </summary>
        public static async Task Animate(this FrameworkElement element, AnimationSlideInDirection animation, float duration, bool visibile_after_animation, int width = 0)
        {
            var sb = new Storyboard();
            switch (animation)
            {
                case AnimationSlideInDirection.Left:
                {
                    StoryboardHelpers.AddHorizontalSlideRightOutAnimation(sb, duration, width == 0 ? element.ActualWidth : width, 0.9f);
                    break;
                }
                case AnimationSlideInDirection.Right:
                {
                    StoryboardHelpers.AddHorizontalSlideLeftOutAnimation(sb, duration, width == 0 ? element.ActualWidth : width, 0.9f);
                    break;
                }
                case AnimationSlideInDirection.Top:
                {
                    StoryboardHelpers.AddVerticalSlideTopOutAnimation(sb, duration, width == 0 ? element.ActualHeight : width, 0.9f);
                    break;
                }
                case AnimationSlideInDirection.Bottom:
                {
                    StoryboardHelpers.AddVerticalSlideBottomOutAnimation(sb, duration, width == 0 ? element.ActualHeight : width, 0.9f);
                    break;
                }
                default: { break; }
            }
            StoryboardHelpers.AddOpacityAnimation(sb, duration);
            sb.Begin(element);
            if (duration != 0f)
            {
                element.Visibility = Visibility.Visible;
            }
            await Task.Delay((int)(duration * 1000f));
            if (visibile_after_animation)
            {
                element.Visibility = Visibility.Visible;
                return;
            }
            element.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Opacity only, with the helper called with false; the element becomes Visible when
        /// duration is nonzero or _in is true.
        /// </summary>
        public static async Task Animate(this FrameworkElement element, bool _in, float duration)
        {
            var sb = new Storyboard();
            StoryboardHelpers.AddOpacityAnimation(sb, duration, false);
            sb.Begin(element);
            if (!(duration == 0f) || _in)
            {
                element.Visibility = Visibility.Visible;
            }
            await Task.Delay((int)(duration * 1000f));
        }
        /// <summary>
        /// Opacity only, with the helper's default argument; the element is always Collapsed once
        /// the wait ends, even with duration 0.
        /// </summary>
        public static async Task Animate(this FrameworkElement element, float duration)
        {
            var sb = new Storyboard();
            StoryboardHelpers.AddOpacityAnimation(sb, duration);
            sb.Begin(element);
            if (duration != 0f)
            {
                element.Visibility = Visibility.Visible;
            }
            await Task.Delay((int)(duration * 1000f));
            element.Visibility = Visibility.Collapsed;
        }
        public static void Hide(this FrameworkElement element, float duration)
        {
        }
    }
}
