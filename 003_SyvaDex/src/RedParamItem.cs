using OmsProtos;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    /// <summary>
    /// One row of the risk limits views: the limits (RedParam) of one entity at one level
    /// (segment or exchange, optionally with a product), with the entity's account details. A
    /// row built for a request before the reply comes holds default values (isDefaultValue).
    /// </summary>
    public sealed partial class RedParamItem : SyreVex.ObservableObject
    {
        /// <summary>
        /// The limits of the row (never null).
        /// </summary>
        private RedParam _redParam = new RedParam { Limits = new Limits() };
        public RedParam redParam { get => _redParam; set => SetProperty(ref _redParam, value); }

        /// <summary>
        /// Entity type description and entity id.
        /// </summary>
        public string[] EntityInfo { get; set; } = new string[2];

        private string _Entity;
        public string Entity { get => _Entity; set => SetProperty(ref _Entity, value); }

        private string _Entitytype;
        public string Entitytype { get => _Entitytype; set => SetProperty(ref _Entitytype, value); }

        /// <summary>
        /// Level of the limits: segment or exchange, then " ^ " and the product when there is one.
        /// </summary>
        private string _Level = string.Empty;
        public string Level { get => _Level; set => SetProperty(ref _Level, value); }

        private string _AcctName;
        public string AcctName { get => _AcctName; set => SetProperty(ref _AcctName, value); }

        private string _BrokerId;
        public string BrokerId { get => _BrokerId; set => SetProperty(ref _BrokerId, value); }

        private string _RegionId;
        public string RegionId { get => _RegionId; set => SetProperty(ref _RegionId, value); }

        /// <summary>
        /// The limits apply to the family of the account.
        /// </summary>
        private bool _FamilyCheck;
        public bool FamilyCheck { get => _FamilyCheck; set => SetProperty(ref _FamilyCheck, value); }

        private bool _isDefaultValue;
        public bool isDefaultValue { get => _isDefaultValue; set => SetProperty(ref _isDefaultValue, value); }

        /// <summary>
        /// Takes the limits of a reply.
        /// </summary>
        public void Update_Param(RedParam param)
        {
            if (param == null)
                return;
            if (param.Limits == null)
                param.Limits = new Limits();
            redParam = param;
            Level = GetLevel(param.Limits);
            FamilyCheck = param.Limits.FamilyRisk;
            isDefaultValue = false;
        }

        /// <summary>
        /// Takes limits pushed by the server.
        /// </summary>
        public void LoadLimits(Limits limits)
        {
            if (limits == null)
                return;
            Update_Param(new RedParam { Limits = limits, Margins = redParam?.Margins });
        }

        public static string GetLevel(RedParam param)
        {
            return GetLevel(param?.Limits);
        }

        /// <summary>
        /// The level of limits, built as UFT_Helper.GetParamItem builds it for a request.
        /// </summary>
        public static string GetLevel(Limits limits)
        {
            if (limits == null)
                return string.Empty;
            string level = string.Empty;
            if (limits.ShouldSerializeSegment())
                level = limits.Segment;
            else if (limits.ShouldSerializeExchSeg())
                level = limits.ExchSeg;
            if (limits.ShouldSerializeProduct())
            {
                if (level.Length > 0)
                    level += " ^ ";
                level += ExchProd_Data.ConvertProduct(limits.Product, UFTDataForm.Long);
            }
            return level;
        }

        /// <summary>
        /// The server joins the parts of an underlying's segment, product and symbol with '^';
        /// the margin grid shows them with the readable " ^ " divider that GetLevel uses.
        /// </summary>
        public static void UpdateSeparators(RedUnderlyingScripMargin item)
        {
            if (item == null)
                return;
            item.ExchSeg = ReadableSeparators(item.ExchSeg);
            item.Product = ReadableSeparators(item.Product);
            item.Symbol = ReadableSeparators(item.Symbol);
        }

        private static string ReadableSeparators(string text)
        {
            if (string.IsNullOrEmpty(text) || !text.Contains('^'))
                return text;
            return string.Join(" ^ ", text.Split('^', StringSplitOptions.TrimEntries));
        }
    }
}
