using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Core;
using OmsProtos;

namespace SyvaDex
{
    /// <summary>
    /// The ids the server lists as assigned to the logged-in user, as the API notifier receives
    /// them: the client ids and user ids of the id-only lists, the assigned users and groups, and
    /// the assigned keys per request tag.
    /// </summary>
    internal sealed class AssignedStore
    {
        private readonly ObservableCollectionCore<string> clientIds = new ObservableCollectionCore<string>();
        private readonly ObservableCollection<string> userIds = new ObservableCollection<string>();
        private readonly ObservableCollection<string> assignedUsers = new ObservableCollection<string>();
        private readonly ObservableCollection<string> assignedGroups = new ObservableCollection<string>();
        private readonly Dictionary<string, List<string>> assignedKeys = new Dictionary<string, List<string>>();

        public ObservableCollectionCore<string> GetClientIds()
        {
            return clientIds;
        }

        public ObservableCollection<string> GetUserIds()
        {
            return userIds;
        }

        public ObservableCollection<string> GetAssignedUsers()
        {
            return assignedUsers;
        }

        public ObservableCollection<string> GetAssignedGroups()
        {
            return assignedGroups;
        }

        /// <summary>
        /// Adds the users of one reply packet; with append false the list is emptied first (a
        /// reply arrives in several packets, so the packets of one reply are appended).
        /// </summary>
        public void SetAssignedUser(EntityList entityList, bool append)
        {
            AddEntities(assignedUsers, entityList, append);
        }

        public void SetAssignedGroups(EntityList entityList)
        {
            AddEntities(assignedGroups, entityList, true);
        }

        /// <summary>
        /// The keys assigned under the tag replace the ones stored before for it.
        /// </summary>
        public void SetAssignedKeys(string tag, List<string> keys)
        {
            if (string.IsNullOrEmpty(tag))
            {
                return;
            }
            assignedKeys[tag] = keys ?? new List<string>();
        }

        public List<string> GetAssignedKeys(string tag)
        {
            if (!string.IsNullOrEmpty(tag) && assignedKeys.TryGetValue(tag, out List<string> keys))
            {
                return keys;
            }
            return new List<string>();
        }

        private static void AddEntities(ObservableCollection<string> target, EntityList entityList, bool append)
        {
            if (!append)
            {
                target.Clear();
            }
            if (entityList?.Entities == null)
            {
                return;
            }
            foreach (EntityListItem item in entityList.Entities)
            {
                if (item != null && !string.IsNullOrWhiteSpace(item.Id) && !target.Contains(item.Id))
                {
                    target.Add(item.Id);
                }
            }
        }
    }
}
