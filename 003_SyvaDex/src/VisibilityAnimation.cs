/*
 * Fades opted-in elements in and out when their Visibility changes. The static constructor puts
 * CoerceValue on FrameworkElement's Visibility, so an element whose attached AnimationType is Fade
 * starts a 300 ms opacity animation and is reported as Visible while it fades. A weak table holds
 * each opted-in element with a flag that CoerceValue flips on every pass. The re-coercion run when
 * a fade-out completes therefore lets the real Collapsed or Hidden value through. The file also
 * holds small converters that map visibility, privilege text, command state or segment keys to
 * Visibility or a header location.
 */
using MilaBex;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Animation;

namespace SyvaDex
{
    public sealed class VisibilityAnimation
    {
        static VisibilityAnimation()
        {
            // New Visibility metadata for FrameworkElement and its subclasses, applied once the
            // first static member is touched, such as when AnimationType is set. Coercion returns
            // the base value unchanged for any element that has not opted in.
            UIElement.VisibilityProperty.AddOwner(typeof(FrameworkElement), new FrameworkPropertyMetadata(Visibility.Visible, VisibilityPropertyChanged, CoerceValue));
        }

        public static AnimationType GetAnimationType(DependencyObject obj)
        {
            return (AnimationType)obj.GetValue(AnimationTypeProperty);
        }

        public static void SetAnimationType(DependencyObject obj, AnimationType value)
        {
            obj.SetValue(AnimationTypeProperty, value);
        }

        /// <summary>
        /// Fade registers the element with its flag false; None removes it.
        /// </summary>
        static private void AnimationTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as FrameworkElement;
            if (element == null)
                return;

            if (GetAnimationType(element) != AnimationType.None)
                IntroducingAnimationElement(element);
            else
                IntroducingAnimationOff(element);
        }
        static private void IntroducingAnimationElement(FrameworkElement element)
        {
            // A false flag means the next Visibility change starts a fade.
            m_introducingAnimation.Add(element, false);
        }
        static private void IntroducingAnimationOff(FrameworkElement element)
        {
            if (m_introducingAnimation.TryGetValue(element, out _))
                m_introducingAnimation.Remove(element);
        }

        /// <summary>
        /// Left empty: all of the fading work happens in coercion.
        /// </summary>
        static private void VisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Trace of a fade-out with the flag false: Collapsed differs from Visible, so the flag
        /// flips to true, a 1-to-0 fade starts and Visible is returned. On completion, re-coercion
        /// finds the flag true, flips it back to false and returns Collapsed.
        /// </summary>
        static private object CoerceValue(DependencyObject d, object baseValue)
        {
            var element = d as FrameworkElement;
            if (element == null)
                return baseValue;

            Visibility visibility = (Visibility)baseValue;

            // An unchanged value needs no fade, and the flag is left as it is.
            if (visibility == element.Visibility)
                return baseValue;

            if (!IsIntroducingAnimationElement(element))
                return baseValue;

            // True only on the pass run after a fade completes, and that pass passes the base
            // value through.
            if (IsIntroducingAnimation(element))
                return baseValue;

            // From and To are set below by direction, and the default HoldEnd keeps the end
            // opacity after the animation completes.
            DoubleAnimation da = new DoubleAnimation() { Duration = new Duration(TimeSpan.FromMilliseconds(300)) };
            da.Completed += (s, ee) =>
            {
                if (visibility == Visibility.Visible)
                {
                    // The fade-in is done; resetting the flag lets the next change animate.
                    if (IsIntroducingAnimationElement(element))
                        m_introducingAnimation.AddOrUpdate(element, false);
                }
                else
                {
                    // Re-setting the same binding makes it push its value again, which re-runs
                    // coercion; unbound elements re-coerce directly. Either way the second pass
                    // applies the real hidden value, and opacity is held at 0.
                    if (BindingOperations.IsDataBound(element, FrameworkElement.VisibilityProperty))
                    {
                        Binding b = BindingOperations.GetBinding(element, FrameworkElement.VisibilityProperty);
                        BindingOperations.SetBinding(element, FrameworkElement.VisibilityProperty, b);
                    }
                    else
                        element.CoerceValue(FrameworkElement.VisibilityProperty);
                    // A base value set back to Visible during the fade keeps the element shown.
                    if (element.Visibility == Visibility.Visible)
                    {
                        if (IsIntroducingAnimationElement(element))
                            m_introducingAnimation.AddOrUpdate(element, false);
                        // Removing the animation lets opacity return to its base value after a
                        // fade-out that was overridden.
                        element.BeginAnimation(FrameworkElement.OpacityProperty, null);
                    }
                }
            };

            if (visibility == Visibility.Collapsed || visibility == Visibility.Hidden)
            {
                da.From = 1;
                da.To = 0;
            }
            else
            {
                da.From = 0;
                da.To = 1;
            }

            element.BeginAnimation(FrameworkElement.OpacityProperty, da);

            // Returned for a fade-out too, so the element stays painted while its opacity drops.
            return Visibility.Visible;
        }

        static private bool IsIntroducingAnimationElement(FrameworkElement element)
        {
            return m_introducingAnimation.TryGetValue(element, out _);
        }

        /// <summary>
        /// Returns the stored flag and stores its inverse: false becomes true on the pass that
        /// starts a fade, and true becomes false on the pass after it completes.
        /// </summary>
        static private bool IsIntroducingAnimation(FrameworkElement element)
        {
            // GetValue would add a false entry for a missing key, but both callers check
            // membership first.
            bool b = (bool)m_introducingAnimation.GetValue(element, _ => false);
            m_introducingAnimation.AddOrUpdate(element, !b);
            return b;
        }

        #region static fields

        #region m_introducingAnimation
        /// <summary>
        /// Keys are held weakly, so having opted in does not keep an element alive.
        /// </summary>
        static ConditionalWeakTable<FrameworkElement, object> m_introducingAnimation = new ConditionalWeakTable<FrameworkElement, object>();
        #endregion

        #region  AnimationTypeProperty
        public static readonly DependencyProperty AnimationTypeProperty = DependencyProperty.RegisterAttached("AnimationType", typeof(AnimationType), typeof(VisibilityAnimation), new FrameworkPropertyMetadata(AnimationType.None, new PropertyChangedCallback(AnimationTypePropertyChanged)));

        public enum AnimationType
        {
            None,
            Fade
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Visible becomes Collapsed, Hidden or Collapsed becomes Visible, and null becomes Collapsed.
    /// The cast fails for a value that is not a Visibility.
    /// </summary>
    public sealed class VisibilityInvertor : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return Visibility.Collapsed;

            Visibility visibility = (Visibility)value;
            return visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    /// <summary>
    /// Visible gives a Top header and Hidden or Collapsed gives None. A null value or one that is
    /// not a Visibility falls back to Top.
    /// </summary>
    public sealed class VisibilityToHeaderLoc : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return DevExpress.Xpf.Core.HeaderLocation.Top;

            try
            {
                Visibility visibility = (Visibility)value;
                return visibility == Visibility.Visible ? DevExpress.Xpf.Core.HeaderLocation.Top : DevExpress.Xpf.Core.HeaderLocation.None;
            }
            catch
            {
                return DevExpress.Xpf.Core.HeaderLocation.Top;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The parameter is a "|"-separated list, such as "X|Y". The element is shown only when the
    /// description of the user's privilege equals one of the entries exactly; a missing or empty
    /// parameter collapses it.
    /// </summary>
    public sealed class VisibleOnPrivi : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter == null || string.IsNullOrEmpty(parameter as string))
                return Visibility.Collapsed;
            var ls = (parameter as string).Split('|');

            if (ls == null || ls.Length == 0)
                return Visibility.Collapsed;

            foreach (var item in ls)
            {
                if (NorenConstants.GetDescription(NorenStores.userData.UserPrivilege) == item)
                {
                    return Visibility.Visible;
                }
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// A bound RCommand decides by MayCommandExecute. Any other non-null value is ignored, and the
    /// parameter is used as a segment key. A null value collapses the element even when a parameter
    /// is given.
    /// </summary>
    public sealed class VisibleOnRole : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return Visibility.Collapsed;
            RCommand<object> cmd = value as RCommand<object>;
            if (cmd != null)
            {
                return cmd.MayCommandExecute() ? Visibility.Visible : Visibility.Collapsed;
            }

            if (parameter != null)
            {
                string key = parameter as string;
                if (string.IsNullOrEmpty(key))
                    return Visibility.Collapsed;

                return NorenStores.userData.EnabledSegSet.Contains(key) ? Visibility.Visible : Visibility.Collapsed;

            }
            else
                return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
