/*
 * A window with no logic beyond loading its XAML layout.
 */
namespace SyvaDex
{

    public sealed partial class MarketDepth : WindowBase
    {
        public MarketDepth()
        {
            InitializeComponent();
        }
    }
}
