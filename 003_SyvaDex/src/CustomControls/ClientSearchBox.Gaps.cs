using System.Collections.Generic;
using System.Linq;

namespace SyvaDex.CustomControls
{
    public sealed partial class ClientSearchBox
    {
        /// <summary>
        /// Offers only the accounts registered with the participant code (pcode) given, as the
        /// holdings windows do for a client's own holdings; showList also opens the list. Nothing
        /// changes while the box has no clients db (SetOkName) or the code is blank.
        /// </summary>
        public void LoadClientByPrefTyp(string pcode, bool showList)
        {
            if (string.IsNullOrWhiteSpace(pcode) || selCandidate is not ClientsDb clients)
            {
                return;
            }
            List<object> accounts = clients.Get_AccountInfoWith_NFC(IncludeAllAccounts)
                .Where(item => item is AccountInfo account && account.PcodeInfo.Any(p => p != null && p.ParticId == pcode))
                .ToList();
            SetCandidates(accounts);
            if (!showList)
            {
                NotifyNoSearch(false);
            }
        }
    }
}
