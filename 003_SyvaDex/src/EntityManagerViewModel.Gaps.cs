using OmsProtos;

namespace SyvaDex
{
    internal sealed partial class EntityManagerViewModel
    {
        /// <summary>
        /// Replies of a bulk client edit or modify (NorenUFTHandler.OnRqClientDetails): how many
        /// requests went out and how many have ended.
        /// </summary>
        public int RequestCount;
        public int ResponseCount;

        /// <summary>
        /// A user or client was added, changed or its id list arrived again: the entity search on
        /// screen is run again so the list shows the change. Without a usable search term the
        /// list stays as it is.
        /// </summary>
        public void RefreshSearch()
        {
            if (SearchFor == null || SearchFor.Length < 3)
                return;
            SearchEntities();
        }

        public void RefreshUsers() => RefreshSearch();
        public void RefreshClients() => RefreshSearch();
        public void RefreshUserDetails() => RefreshSearch();
        public void RefreshClientDetails() => RefreshSearch();
        public void AddLoginUserToSource(ClientDetails client) => RefreshSearch();
        public void RefreshClientsList(ClientDetails client) => RefreshSearch();

        /// <summary>
        /// All replies of a bulk client edit (edited true) or modify (false) have ended: the counts
        /// start again and the search is run again.
        /// </summary>
        public void OnClientsUpdated(bool edited)
        {
            UFT_Helper.ShowLogMessage((edited ? "Clients edited: " : "Clients modified: ") + ResponseCount.ToString(), string.Empty, MilaBex.NorenConstants.LogMsgType.NONE);
            RequestCount = 0;
            ResponseCount = 0;
            RefreshSearch();
        }
    }
}
