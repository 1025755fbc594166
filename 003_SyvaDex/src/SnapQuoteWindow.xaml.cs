/*
 * Code-behind for a quote window that embeds a scrip search control wired to its view model and
 * tags its status bar with an id built from the window's unique id. On show it reveals the search
 * area, queues a layout refresh unless pinned, and activates the view model with a market watch
 * item taken from the argument or the current selection. While the search list is active but its
 * text box is unfocused, a preview key handler swallows function keys, modifier combinations and
 * plus or minus keys. It keeps the last swallowed event until a scheduled callback clears it, so
 * ReplaySuppressedKey can raise it again.
 */
using CozyMQ;
using DevExpress.Xpf.Core;
using FontAwesome.Sharp;
using SyreVex;
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Reflection.Metadata;
using System.Text.Json;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace SyvaDex
{
    public sealed partial class SnapQuoteWindow : WindowBase
    {
        public static string RoleKey => "7526454984b94a6197b13acb7474612b";
        public AddScripControl ctlSearch;
        public SnapQuoteViewModel viewModel;

        /// <summary>
        /// Set together with suppressedKeyArgs whenever a key is swallowed; cleared by the
        /// scheduled callback, by a replay, or by a key press made while no search is active.
        /// </summary>
        private bool keySuppressed;
        private KeyEventArgs suppressedKeyArgs;
        public SnapQuoteWindow(string uniqueId)
        {
            // The unique id also names the status bar, e.g. "q1" gives "q1_StsBar".
            strUniqId = uniqueId;
            InitializeComponent();
            viewModel = new SnapQuoteViewModel();
            viewModel.OnCloseWindow(this);
            this.DataContext = viewModel;

            //Add Scrip On Purpose
            ctlSearch = new AddScripControl(true);
            gdSearch.Children.Add(ctlSearch);

            // Enter in the search control selects the scrip, and the control reads the current
            // scrip back through GetCurrentScrip.
            ctlSearch.SetOnKeyEnterFn(() => { viewModel.OnScripSelected(); });
            ctlSearch.SetGetSelectedScripFn(viewModel.GetCurrentScrip);
            ctlSearch.BindParentWindow(this);
            ctlSearch.BindParentWindow(txtSearch);

            ctlSearch.Start();
            ctlSearch.SetHierarchy();
            ctlSearch.InitSearchList();
            ctlSearch.showCurrencyTabControl(false);
            ctlSearch.SetShowScripType(false);
            ctlSearch.SetQuickAdd(true);

            sts.UniqueStsBarId = uniqueId + "_StsBar";
            sts.SetHostComponent(this);
        }

        public override void OnShowWindow(object[] _OptionalArgument)
        {
            base.OnShowWindow(_OptionalArgument);

            viewModel.showSearch = Visibility.Visible;
            // The refresh goes through BeginInvoke, so it runs after this method returns, and is
            // skipped for a pinned window.
            if (!viewModel.bIsPinned)
            {
                this.Dispatcher.BeginInvoke(new Action(() => { viewModel.RefreshLayout(false); }));
            }
            object argData;
            // Without arguments the selected market watch item is used; if there is none, only
            // showSearch and the layout refresh have taken effect.
            if (_OptionalArgument == null || _OptionalArgument?.Length == 0)
            {
                argData = UFT_Helper.GetSelMwItem(false);
                if (argData == null) return;
            }
            else
                argData = _OptionalArgument[0];

            // Arguments of any other type are ignored; UpdateUI_bh is queued at Loaded priority so
            // it runs after OnActivate.
            if (argData is UFT_Stores.MarketWatchItem mwi)
            {
                ctlSearch.ResetCtrl();
                viewModel.OnActivate(mwi, false, false);
                Application.Current.Dispatcher.InvokeAsync(new Action(() =>
                {
                    viewModel.UpdateUI_bh();

                }), System.Windows.Threading.DispatcherPriority.Loaded);

            }

        }

        private void Header_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws when the left button is not down, e.g. on a middle click, and the
            // empty catch absorbs that.
            if (e.RightButton != MouseButtonState.Pressed)
            {
                try
                {
                    this.DragMove();
                }
                catch
                {
                }
            }
        }



        public override void WindowClosing()
        {

            // The view model closes before the base window handling runs.
            viewModel.OnClosing();
            base.WindowClosing();
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (ctlSearch.IsSearchActive && !ctlSearch.IsSearchBoxFocused())
            {
                // Ctrl is tested before Shift, so Ctrl+Shift+C reaches the Ctrl branch, is allowed
                // as C, and is not swallowed.
                if (e.Key >= Key.F1 && e.Key <= Key.F12)
                {
                    e.Handled = true;
                }
                else if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    if (e.Key != Key.LeftCtrl && e.Key != Key.RightCtrl && e.Key != Key.A && e.Key != Key.C && e.Key != Key.V && e.Key != Key.X)
                    {
                        e.Handled = true;
                    }
                }
                else if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                {
                    e.Handled = true;
                }
                else if ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)
                {
                    e.Handled = true;
                }
                else if (e.Key == Key.Add || e.Key == Key.OemPlus)
                {
                    e.Handled = true;
                }
                else if (e.Key == Key.Subtract || e.Key == Key.OemMinus)
                {
                    e.Handled = true;
                }


                // Only the latest swallowed event is kept; a new one overwrites the previous one
                // and schedules its own clear after RunOnStaThreadWhenReady(1000).
                if (e.Handled)
                {
                    keySuppressed = true;
                    suppressedKeyArgs = e;
                    UFT_Helper.RunOnStaThreadWhenReady(1000, () =>
                    {
                        keySuppressed = false;
                        suppressedKeyArgs = null;
                    });
                }
            }
            else
            {
                // Only the flag is reset here; ReplaySuppressedKey checks both fields, so a stale
                // event is not replayed.
                keySuppressed = false;
            }

        }
        public void ReplaySuppressedKey()
        {
            if (keySuppressed && suppressedKeyArgs != null)
            {
                // The stored event is raised again as KeyDownEvent with Handled cleared, so
                // listeners receive it unhandled.
                suppressedKeyArgs.RoutedEvent = Keyboard.KeyDownEvent;
                suppressedKeyArgs.Handled = false;
                RaiseEvent(suppressedKeyArgs);
                keySuppressed = false;
                suppressedKeyArgs = null;
            }
        }
    }
}
