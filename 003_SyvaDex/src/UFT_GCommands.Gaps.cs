using System.Linq;
using SyreVex;

namespace SyvaDex
{
    public sealed partial class UFT_GCommands
    {
        // The commands kept behind get methods (GetUtilityCommand(), GetBookViewCommand(), GetOptionChainPluginCommand(), GetWatchList1Command() .. GetWatchList7Command()), as
        // properties the main window's ribbon binds.
        public RCommand<object> UtilityCommand => utilityCommand;
        public RCommand<object> BookViewCommand => bookViewCommand;
        public RCommand<object> OptionChainPluginCommand => optionChainPluginCommand;
        public RCommand<object> WatchList1Command => watchList1Command;
        public RCommand<object> WatchList2Command => watchList2Command;
        public RCommand<object> WatchList3Command => watchList3Command;
        public RCommand<object> WatchList4Command => watchList4Command;
        public RCommand<object> WatchList5Command => watchList5Command;
        public RCommand<object> WatchList6Command => watchList6Command;
        public RCommand<object> WatchList7Command => watchList7Command;

        /// <summary>
        /// Opens the window registered under the keyword (acig&lt;T&gt; registers each window the first
        /// time it is built, for the keywords of NorenWindowObjects.windowTypes), handing it the
        /// positional parameters. A keyword without a window opens nothing.
        /// </summary>
        public void OpenWindow(string winKeyWord, params object[] args)
        {
            ShowWindowByKeyword(winKeyWord, args);
        }

        /// <summary>
        /// The dispatch step of OpenWindow and OpenRoleWindowByKeyword: a dock window is docked (or restored) under its
        /// caption, any other window is shown through the invoker with the parameters.
        /// </summary>
        public void ShowWindowByKeyword(string winKeyWord, object[] args)
        {
            if (string.IsNullOrEmpty(winKeyWord)) return;
            // A keyword that the code hands to a store's handler rather than to a window.
            if (winKeyWord == "OptionChainSnapShotQuote")
            {
                // The option chain's snap quote: the snap-quote store opens a quote window for the leg.
                NorenStores.snapQInstStore.Handle_NewScripSelected(args);
                return;
            }
            if (!NorenStores.NorenWindows.windowObjects.TryGetValue(winKeyWord, out object window))
            {
                // A keyword with a known window type builds (and registers) its window on first use;
                // one window of a type serves all its keywords: the one the shell already holds (a
                // NorenWindowObjects field, or another keyword's) is used before a new one is built.
                if (!NorenStores.NorenWindows.windowTypes.TryGetValue(winKeyWord, out System.Type windowType)) return;
                window = NorenStores.NorenWindows.windowObjects.Values.FirstOrDefault(w => w?.GetType() == windowType)
                    ?? typeof(NorenWindowObjects).GetFields().FirstOrDefault(f => f.FieldType == windowType)?.GetValue(NorenStores.NorenWindows);
                window = acig<object>(window, winKeyWord, windowType);
                if (window == null) return;
            }

            // A window's BeforeInvoke*Window runs first; false (it sent the call elsewhere, or
            // refused it) keeps it closed.
            if (window is UFT_DockWindow dockWindow)
            {
                if (!dockWindow.BeforeInvokeDockWindow(args)) return;
                // The caption becomes the panel's Name (an identifier, which a keyword such as a hidden
                // text or "123" is not) and its key in the shell: a window without its own caption
                // takes its type's name, once for all its keywords.
                UFT_Invoker.InvokeDockWindow(dockWindow, dockWindow.WinCaption ??= dockWindow.GetType().Name, args);
            }
            else if (window is WindowBase windowBase)
            {
                if (!windowBase.BeforeInvokeWindow(args)) return;
                UFT_Invoker.InvokeWindow(windowBase, false, args);
            }
        }

        /// <summary>
        /// Opens the window of the keyword without parameters (the notification list's links).
        /// </summary>
        public void ShowWindow(string winKeyWord)
        {
            OpenWindow(winKeyWord, null);
        }

        /// <summary>
        /// Opens the log window the source names (the status bar's double click names the docked
        /// log window); any other source opens the floating log window.
        /// </summary>
        public void OpenLogs(string source, object args)
        {
            if (!string.IsNullOrEmpty(source) && NorenStores.NorenWindows.windowTypes.ContainsKey(source))
            {
                OpenWindow(source, args as object[]);
                return;
            }
            UFT_Invoker.InvokeWindow_FloatLog();
        }
    }
}
