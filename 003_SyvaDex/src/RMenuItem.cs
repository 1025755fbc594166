/*
 * Decides a menu item's visibility once, on its first Loaded event. An item already collapsed
 * stays collapsed. With no key set, the item is visible only if its RCommand<object> says it may
 * execute. With a key, it is visible only if the user's EnabledSegSet contains that key.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace SyvaDex
{
    internal sealed class RMenuItem : MenuItem
    {
        public RMenuItem()
        {
            _rightKey = string.Empty;
            _isLoadedOnce = false;

            Loaded += RMenuItem_Loaded;
        }

        private bool _isLoadedOnce = false;

        private string _rightKey = null!;

        public string I1i1lii1IlIi
        {
            get
            {
                return _rightKey;
            }
            set
            {
                _rightKey = value;
            }
        }


        private void RMenuItem_Loaded(object sender, RoutedEventArgs e)
        {
            // WPF can raise Loaded more than once, so this flag limits the check to the first
            // load.
            if (_isLoadedOnce == false)
            {
                _isLoadedOnce = true;
                if (Visibility == Visibility.Collapsed)
                    return;

                if (string.IsNullOrEmpty(_rightKey))
                {

                    RCommand<object>? command = Command as RCommand<object>;
                    // If the command is not an RCommand<object>, the visibility is left as it was.
                    if (command != null)
                        Visibility = command.MayCommandExecute() ? Visibility.Visible : Visibility.Collapsed;
                    return;
                }

                Visibility = NorenStores.userData.EnabledSegSet!.Contains(_rightKey) ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
