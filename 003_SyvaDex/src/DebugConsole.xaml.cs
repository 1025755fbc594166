/*
 * Creates a DebugConsoleVModel that holds a reference to this window and sets it as the window's
 * data context.
 */
using SyreVex;
using System.Windows;
using static SyvaDex.DebugConsoleVModel;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for DebugConsole.xaml
    /// </summary>
    public sealed partial class DebugConsole : WindowBase
    {
        private DebugConsoleVModel _viewModel;

        public DebugConsole()
        {
            InitializeComponent();
            _viewModel = new DebugConsoleVModel(this);
            DataContext = _viewModel;
        }
    }
}
