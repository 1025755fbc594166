using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SyvaDex
{
    /// <summary>
    /// An in-window confirmation: a popup centred over a panel of the window with a message and
    /// Yes / No buttons. Yes runs the confirm action, No (or clicking elsewhere) the cancel action.
    /// </summary>
    public sealed class ConfirmationPopup : Popup
    {
        private readonly TextBlock message = new TextBlock { Margin = new Thickness(8), TextWrapping = TextWrapping.Wrap, MaxWidth = 360 };
        private Action onConfirm;
        private Action onCancel;

        public ConfirmationPopup()
        {
            Button yes = new Button { Content = "Yes", MinWidth = 60, Margin = new Thickness(4) };
            Button no = new Button { Content = "No", MinWidth = 60, Margin = new Thickness(4) };
            yes.Click += (s, e) => Close(true);
            no.Click += (s, e) => Close(false);

            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(yes);
            buttons.Children.Add(no);
            StackPanel content = new StackPanel();
            content.Children.Add(message);
            content.Children.Add(buttons);

            Child = new Border { BorderThickness = new Thickness(1), BorderBrush = SystemColors.ActiveBorderBrush, Background = SystemColors.WindowBrush, Child = content };
            Placement = PlacementMode.Center;
            StaysOpen = false;
            Closed += (s, e) => Close(false);
        }

        /// <summary>
        /// Shows the message over the target; exactly one of the two actions runs afterwards.
        /// </summary>
        public void Show(UIElement placementTarget, string text, Action confirm, Action cancel)
        {
            onConfirm = confirm;
            onCancel = cancel;
            message.Text = text ?? string.Empty;
            PlacementTarget = placementTarget;
            IsOpen = true;
        }

        private void Close(bool confirmed)
        {
            Action action = confirmed ? onConfirm : onCancel;
            onConfirm = null;
            onCancel = null;
            if (IsOpen)
                IsOpen = false;
            action?.Invoke();
        }
    }
}
