/*
 * Extension methods that add one animation each to a Storyboard: a ThicknessAnimation on the
 * margin for slides, or a DoubleAnimation on opacity for fades. Each method builds the animation,
 * sets only its property path from Paths, and appends it to the storyboard's Children, so the
 * caller still has to choose the target element and begin the storyboard. "In" slides run from an
 * offset margin to zero and "Out" slides run from zero back to the same offset, so pairing them
 * reverses a move. Every duration is given in seconds as a float.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace SyvaDex
{
    public static class StoryboardHelpers
    {
        /// <summary>
        /// Starts with the left margin at -_Offset, so the element sits shifted left and slides
        /// right into place. For _Offset 200 it runs from (-200,0,0,0) to (0,0,0,0). IsFromLeft
        /// also puts +200 on the right margin, so both edges move together; otherwise only the left
        /// edge moves. The default DecelerationRatio of 0.6 slows the last 60% of the run, and WPF
        /// accepts only values from 0 to 1.
        /// </summary>
        public static void AddHorizontalSlideRightInAnimation(this Storyboard _storyboard, float timeSpan, double _Offset, float decelerationRatio = 0.6f, bool IsFromLeft = false)
        {
            ThicknessAnimation _thicknessAnimation = new()
            {
                Duration = new Duration(TimeSpan.FromSeconds(timeSpan)),
                From = new Thickness(-_Offset, 0, IsFromLeft ? _Offset : 0, 0),
                To = new Thickness(0, 0, 0, 0),
                DecelerationRatio = decelerationRatio,
            };

            // No Storyboard.Target is set, so the storyboard must be started on, or already aimed
            // at, the element whose Margin should move.
            Storyboard.SetTargetProperty(_thicknessAnimation, new PropertyPath(Paths.Margin));
            _storyboard.Children.Add(_thicknessAnimation);
        }

        /// <summary>
        /// The exact reverse of the right-in slide: it runs from zero margin out to (-_Offset, 0,
        /// IsFromLeft ? _Offset : 0, 0), so the element leaves toward the left.
        /// </summary>
        public static void AddHorizontalSlideRightOutAnimation(this Storyboard _storyboard, float timeSpan, double _Offset,
            float decelerationRatio = 0.6f, bool IsFromLeft = false)
        {
            ThicknessAnimation _thicknessAnimation = new()
            {
                Duration = new Duration(TimeSpan.FromSeconds(timeSpan)),
                From = new Thickness(0, 0, 0, 0),
                To = new Thickness(-_Offset, 0, IsFromLeft ? _Offset : 0, 0),
                DecelerationRatio = decelerationRatio,
            };

            Storyboard.SetTargetProperty(_thicknessAnimation, new PropertyPath(Paths.Margin));
            _storyboard.Children.Add(_thicknessAnimation);
        }

        /// <summary>
        /// Mirror of the right-in slide. The right margin starts at -_Offset, so the element begins
        /// shifted right and slides left into place; IsFromLeft adds +_Offset to the left margin.
        /// </summary>
        public static void AddHorizontalSlideLeftInAnimation(this Storyboard _storyboard, float timeSpan, double _Offset,
            float decelerationRatio = 0.6f, bool IsFromLeft = false)
        {
            ThicknessAnimation _thicknessAnimation = new()
            {
                Duration = new Duration(TimeSpan.FromSeconds(timeSpan)),
                From = new Thickness(IsFromLeft ? _Offset : 0, 0, -_Offset, 0),
                To = new Thickness(0, 0, 0, 0),
                DecelerationRatio = decelerationRatio,
            };

            Storyboard.SetTargetProperty(_thicknessAnimation, new PropertyPath(Paths.Margin));
            _storyboard.Children.Add(_thicknessAnimation);
        }

        /// <summary>
        /// Reverse of the left-in slide: it runs from zero margin out to the shifted-right margin.
        /// </summary>
        public static void AddHorizontalSlideLeftOutAnimation(this Storyboard _storyboard, float timeSpan, double _Offset,
            float decelerationRatio = 0.6f, bool IsFromLeft = false)
        {
            ThicknessAnimation _thicknessAnimation = new()
            {
                Duration = new Duration(TimeSpan.FromSeconds(timeSpan)),
                From = new Thickness(0, 0, 0, 0),
                To = new Thickness(IsFromLeft ? _Offset : 0, 0, -_Offset, 0),
                DecelerationRatio = decelerationRatio,
            };

            Storyboard.SetTargetProperty(_thicknessAnimation, new PropertyPath(Paths.Margin));
            _storyboard.Children.Add(_thicknessAnimation);
        }

        /// <summary>
        /// Vertical version of the slides: the top margin starts at -_Offset, so the element drops
        /// down into place. Despite its name, IsFromLeft here adds +_Offset to the bottom margin.
        /// </summary>
        public static void AddVerticalSlideTopInAnimation(this Storyboard _storyboard, float timeSpan, double _Offset,
            float decelerationRatio = 0.6f, bool IsFromLeft = false)
        {
            ThicknessAnimation _thicknessAnimation = new()
            {
                Duration = new Duration(TimeSpan.FromSeconds(timeSpan)),
                From = new Thickness(0, -_Offset, 0, IsFromLeft ? _Offset : 0),
                To = new Thickness(0, 0, 0, 0),
                DecelerationRatio = decelerationRatio,
            };

            Storyboard.SetTargetProperty(_thicknessAnimation, new PropertyPath(Paths.Margin));
            _storyboard.Children.Add(_thicknessAnimation);
        }

        /// <summary>
        /// Reverse of the top-in slide, moving the element back up by _Offset.
        /// </summary>
        public static void AddVerticalSlideTopOutAnimation(this Storyboard _storyboard, float timeSpan, double _Offset,
            float decelerationRatio = 0.6f, bool IsFromLeft = false)
        {
            ThicknessAnimation _thicknessAnimation = new()
            {
                Duration = new Duration(TimeSpan.FromSeconds(timeSpan)),
                From = new Thickness(0, 0, 0, 0),
                To = new Thickness(0, -_Offset, 0, IsFromLeft ? _Offset : 0),
                DecelerationRatio = decelerationRatio,
            };

            Storyboard.SetTargetProperty(_thicknessAnimation, new PropertyPath(Paths.Margin));
            _storyboard.Children.Add(_thicknessAnimation);
        }

        /// <summary>
        /// The bottom margin starts at -_Offset, so the element rises into place; IsFromLeft adds
        /// +_Offset to the top margin.
        /// </summary>
        public static void AddVerticalSlideBottomInAnimation(this Storyboard _storyboard, float timeSpan, double _Offset,
            float decelerationRatio = 0.6f, bool IsFromLeft = false)
        {
            ThicknessAnimation _thicknessAnimation = new()
            {
                Duration = new Duration(TimeSpan.FromSeconds(timeSpan)),
                From = new Thickness(0, IsFromLeft ? _Offset : 0, 0, -_Offset),
                To = new Thickness(0, 0, 0, 0),
                DecelerationRatio = decelerationRatio,
            };

            Storyboard.SetTargetProperty(_thicknessAnimation, new PropertyPath(Paths.Margin));
            _storyboard.Children.Add(_thicknessAnimation);
        }

        /// <summary>
        /// Reverse of the bottom-in slide, moving the element back down by _Offset.
        /// </summary>
        public static void AddVerticalSlideBottomOutAnimation(this Storyboard _storyboard, float timeSpan, double _Offset,
            float decelerationRatio = 0.6f, bool IsFromLeft = false)
        {
            ThicknessAnimation _thicknessAnimation = new()
            {
                Duration = new Duration(TimeSpan.FromSeconds(timeSpan)),
                From = new Thickness(0, 0, 0, 0),
                To = new Thickness(0, IsFromLeft ? _Offset : 0, 0, -_Offset),
                DecelerationRatio = decelerationRatio,
            };

            Storyboard.SetTargetProperty(_thicknessAnimation, new PropertyPath(Paths.Margin));
            _storyboard.Children.Add(_thicknessAnimation);

        }

        /// <summary>
        /// Fade-in to full opacity.
        /// </summary>
        public static void AddOpacityAnimation(this Storyboard _storyboard, float timeSpan, bool from_zero)
        {
            DoubleAnimation _doubleAnimation = new()
            {
                Duration = new Duration(TimeSpan.FromSeconds(timeSpan)),
                To = 1
            };

            // With from_zero false, From stays unset, so the fade starts from whatever opacity the
            // element currently has.
            if (from_zero)
            {
                _doubleAnimation.From = 0;
            }

            Storyboard.SetTargetProperty(_doubleAnimation, new PropertyPath(Paths.Opacity));
            _storyboard.Children.Add(_doubleAnimation);
        }

        /// <summary>
        /// Fade-out overload: it has no From, so opacity always runs from its current value to 0.
        /// </summary>
        public static void AddOpacityAnimation(this Storyboard _storyboard, float timeSpan)
        {
            DoubleAnimation _doubleAnimation = new()
            {
                Duration = new Duration(TimeSpan.FromSeconds(timeSpan)),
                To = 0
            };

            Storyboard.SetTargetProperty(_doubleAnimation, new PropertyPath(Paths.Opacity));
            _storyboard.Children.Add(_doubleAnimation);
        }

        /// <summary>
        /// Slides continuously with no easing. Each cycle restarts at From because AutoReverse
        /// isn't set, so the element jumps back at the end of each cycle. For _Offset 100 and
        /// _ThicknessOffset 300, it moves from 100 right of its place to 300 left of it, 400 units
        /// per cycle.
        /// </summary>
        public static void AddHorizontalSlideForeverLoopAnimation(this Storyboard _storyboard, float timeSpan, double _Offset, double _ThicknessOffset)
        {
            ThicknessAnimation _thicknessAnimation = new()
            {
                Duration = new Duration(TimeSpan.FromSeconds(timeSpan)),
                From = new Thickness(_Offset, 0, -_Offset, 0),
                To = new Thickness(-_ThicknessOffset, 0, _ThicknessOffset, 0),

                RepeatBehavior = RepeatBehavior.Forever
            };

            Storyboard.SetTargetProperty(_thicknessAnimation, new PropertyPath(Paths.Margin));
            _storyboard.Children.Add(_thicknessAnimation);
        }
    }
}
