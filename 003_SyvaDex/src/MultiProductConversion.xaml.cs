using SyreVex;
using System.Windows;
using System.Windows.Controls;

namespace SyvaDex
{
    public sealed partial class MultiProductConversion : 
        WindowBase
    {
        private MultiProductViewModel _viewModel;
        /// <summary>
        /// The new view model is also stored in NorenStores.multiProductViewModel so code outside this
        /// window can reach it; each new window replaces it.
        /// </summary>
        public MultiProductConversion()
        {
            InitializeComponent();
            NorenStores.multiProductViewModel = new MultiProductViewModel();
            _viewModel = NorenStores.multiProductViewModel;
            base.DataContext = _viewModel;

            _viewModel.SetWindow(this);
        }
    }
}
