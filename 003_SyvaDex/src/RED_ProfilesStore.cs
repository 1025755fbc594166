/*
 * Keeps a list of profile names that only grows. SetProfiles appends each received name that is
 * not blank and not already present, so overlapping lists add no duplicates and never remove a
 * name. The one-argument Profiles overload replaces the list outright.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace SyvaDex
{
    public sealed class RED_ProfilesStore
    {
        public RED_ProfilesStore()
        {
            Profiles(new ObservableCollection<string>());
        }
        private ObservableCollection<string> red_profileList;
        public ObservableCollection<string> Profiles()
        { return red_profileList; }
        public void Profiles(ObservableCollection<string> NewList)
        {
            red_profileList = NewList;
        }

        public void SetProfiles(OmsProtos.RedProfileList newRecvdProfiles)
        {
            foreach (string item in newRecvdProfiles.ProfileNames)
            {
                if (!string.IsNullOrWhiteSpace(item)) 
                {
                    if (!Profiles().Contains(item))
                        Profiles().Add(item);
                }
            }    

        }
        

    }
}
