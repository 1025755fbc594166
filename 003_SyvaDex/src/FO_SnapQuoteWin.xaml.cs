/*
 * Window hosting the field list. On show it takes the chooser passed in. On close it saves the
 * chooser's field map under the chooser's table key and, when the chooser asks for it, has a snap
 * quote view refresh its layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyvaDex
{
    public sealed partial class FOI_SnapQuoteWin : SyreVex.WindowBase
    {
        private FOI_SnapQuoteWinVM vm;
        public SQFieldChooserBase wmWindow;

        public FOI_SnapQuoteWin()
        {
            InitializeComponent();

            vm = new(this);
            DataContext = vm;
        }

        public override void OnShowWindow(params object[] paramCollection)
        {
            base.OnShowWindow(paramCollection);

            // With no parameters, the chooser and the list stay as they were.
            if (paramCollection == null || paramCollection.Length == 0)
                return;

            // A first parameter that is not a chooser yields a fresh empty one, so Init still has
            // a source.
            wmWindow = paramCollection[0] as SQFieldChooserBase;

            wmWindow ??= new();

            vm.Init();
        }

        public override void WindowClosing()
        {
            string SnapQuoteFoiList = string.Empty;
            UFT_Helper.TrySerializeString(wmWindow.HMap, ref SnapQuoteFoiList);

            NorenStores.settingsStore.SetValue(wmWindow.tableKeyColumn, SnapQuoteFoiList, string.Empty);

            if (wmWindow.UpdatePart)
                (wmWindow as SnapQuoteViewModel)?.RefreshLayout(true);

            base.WindowClosing();
        }

        void lst_configuration_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (vm.selectedField != null)
            {
                // Double-clicking the selected row flips its visibility.
                vm.selectedField.IsFieldVisible = !vm.selectedField.IsFieldVisible;
            }
        }
    }
}
