using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class BluColorCustViewModel
    {
        /// <summary>
        /// One customisable row colour: the row kind, its caption, text and background colour.
        /// </summary>
        public sealed class ColorRow : ObservableObject
        {
            private string _Caption;
            private Brush _TextColor;
            private Brush _BackColor;

            public ColorCustomize Kind { get; set; }
            public string Caption { get => _Caption; set => SetProperty(ref _Caption, value); }
            public Brush TextColor { get => _TextColor; set => SetProperty(ref _TextColor, value); }
            public Brush BackColor { get => _BackColor; set => SetProperty(ref _BackColor, value); }
        }

        /// <summary>
        /// The row colours shown in the customisation window, one per row kind.
        /// </summary>
        public ObservableCollection<ColorRow> ColorRows { get; } = new ObservableCollection<ColorRow>();

        /// <summary>
        /// Sets the caption and the two colours (colour text such as "#FFD4FFDD") of a row kind,
        /// adding the row the first time. A colour text that does not parse leaves that colour
        /// unset.
        /// </summary>
        public void SetAtIndex(string caption, string textColor, string backColor, ColorCustomize kind)
        {
            ColorRow row = ColorRows.FirstOrDefault(r => r.Kind == kind);
            if (row == null)
            {
                row = new ColorRow { Kind = kind };
                ColorRows.Add(row);
            }
            row.Caption = caption;
            row.TextColor = ToBrush(textColor);
            row.BackColor = ToBrush(backColor);
        }

        /// <summary>The customisation window (UserColorCustomize, BluUserCustomize) this model fills, the latest one opened.</summary>
        public System.Windows.Window TargetWin { get; private set; }

        public void SetTargetWin(System.Windows.Window window)
        {
            TargetWin = window;
        }

        /// <summary>
        /// The row colours as the BLU store sets them (LoadDefaultBluColors, at main-window load);
        /// when none were set yet, the store sets them now.
        /// </summary>
        public void LoadBluColorList()
        {
            if (ColorRows.Count == 0)
                NorenStores.bluStore?.LoadDefaultBluColors();
        }

        private static Brush ToBrush(string color)
        {
            if (string.IsNullOrEmpty(color)) return null;
            try
            {
                return (Brush)new BrushConverter().ConvertFromString(color);
            }
            catch (System.FormatException)
            {
                return null;
            }
        }
    }
}
