using System.Collections.Generic;
using OmsProtos;

namespace SyvaDex
{
    /// <summary>
    /// One trading account as the entity list gives it: kept by EntityStore per account id, listed
    /// by the client search boxes and the clients database.
    /// </summary>
    public sealed class AccountInfo
    {
        public string AcId { get; set; }

        public string AcName { get; set; }

        /// <summary>
        /// Id and name together, as the search lists show them.
        /// </summary>
        public string AcIdAcName { get; set; }

        public string AcFamily { get; set; }

        public string BrokerId { get; set; }

        public string RegionId { get; set; }

        /// <summary>
        /// PAN of the account holder, fetched on demand by the client search box ("NOT_AVAILABLE"
        /// once asked for and not found).
        /// </summary>
        public string PanNum { get; set; }

        /// <summary>
        /// The account's participant codes per exchange.
        /// </summary>
        public List<ActExchDetails> PcodeInfo { get; } = new List<ActExchDetails>();
    }
}
