namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// A predefined watch group (e.g. an index's constituents): its name in the settings and the
    /// name it is published under.
    /// </summary>
    public sealed class PreDefGrpItem : SyreVex.ObservableObject
    {
        private string _actualName;
        public string actualName { get => _actualName; set => SetProperty(ref _actualName, value); }

        private string _publishName;
        public string publishName { get => _publishName; set => SetProperty(ref _publishName, value); }
    }
}
