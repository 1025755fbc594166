/*
 * A bindable record for one disclaimer: its title, address, mandatory and hidden flags and a
 * status text. Each setter compares the incoming value with the stored one, ordinally for strings
 * and by equality for flags, and returns early when they match. A change notification is therefore
 * raised only on a real change, after the field is updated.
 */
using System;
using SyreVex;

namespace SyvaDex
{
    #region Types

    public sealed class DisclaimerData : ObservableObject
    {
        #region Fields

        private string title;
        private string uri;
        private bool isMandatory;
        private bool hide;
        /// <summary>
        /// Status starts as an empty text, while Title and URI start as null until first set.
        /// </summary>
        private string status = string.Empty;
        #endregion

        #region Public Constructors

        public DisclaimerData()
        {
        }

        #endregion

        #region Public Properties

        public string Title
        {
            get => title;
            set
            {
                // Ordinal comparison counts case differences as changes, so "A" to "a" notifies;
                // null to null does not.
                if (string.Equals(title, value, StringComparison.Ordinal))
                    return;
                // The field is stored before notifying, so listeners that read Title back see the
                // new value.
                title = value;
                RaisePropertyChanged(j.cir);
            }//set
        }

        public string URI
        {
            get => uri;
            set
            {
                if (string.Equals(uri, value, StringComparison.Ordinal))
                {
                    return;
                }

                uri = value;
                RaisePropertyChanged(j.cmn);
            }//set
        }

        public bool isMand
        {
            get => isMandatory;
            set
            {
                if (isMandatory == value)
                    return;
                isMandatory = value;
                RaisePropertyChanged(j.bgo);
            }//set
        }

        public bool bHide
        {
            get => hide;
            set
            {
                if (hide == value)
                    return;
                hide = value;
                RaisePropertyChanged(j.aju);
            }//set
        }

        public string Status
        {
            get => status;
            set
            {
                if (string.Equals(status, value, StringComparison.Ordinal))
                    return;
                status = value;
                RaisePropertyChanged(j.cfd);
            }
        }

        #endregion
    }

    #endregion
}
