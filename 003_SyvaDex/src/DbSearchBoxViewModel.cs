/*
 * Holds the bindable state behind a search box: selection, popup results, selected items, display
 * and hint text, tooltip, enable flags and the visibility of the search button and preferences.
 * Each property setter compares the new value with the stored one and raises a change notification
 * only when it differs, so bindings refresh only on real changes. The constructor creates both
 * collections and two commands. Each command forwards to an Action that the owner can assign at
 * any time afterwards, and leaving that Action null makes the command do nothing.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace SyvaDex
{
    public sealed class DbSearchBoxViewModel : BaseViewModel
    {
        /// <summary>
        /// The setter compares with static object.Equals, which handles null on either side and
        /// uses the item's own Equals override. Assigning a different instance that compares equal
        /// therefore stores nothing and raises no notification.
        /// </summary>
        private object m_SelectedItem;
        public object SelectedItem
        {
            get { return m_SelectedItem; }
            set
            {
                if (Equals(m_SelectedItem, value))
                {
                    return;
                }

                m_SelectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        /// <summary>
        /// Visibility.Visible is the enum's zero value, so ShowSearchPref and SearchBtnVisible
        /// start Visible until they are set.
        /// </summary>
        private Visibility m_ShowSearchPref;
        public Visibility ShowSearchPref
        {
            get { return m_ShowSearchPref; }
            set
            {
                if (m_ShowSearchPref == value)
                {
                    return;
                }

                m_ShowSearchPref = value;
                OnPropertyChanged(nameof(ShowSearchPref));
            }
        }

        /// <summary>
        /// Replacing the whole collection raises PopupResults so bindings move to the new instance.
        /// The constructor assigns one, so the property is not null unless it is later set to null.
        /// </summary>
        private SyreVex.BulkAddUpdCollection<object> m_PopupResults;
        public SyreVex.BulkAddUpdCollection<object> PopupResults
        {
            get { return m_PopupResults; }
            set
            {
                if (Equals(m_PopupResults, value))
                {
                    return;
                }

                m_PopupResults = value;
                OnPropertyChanged(nameof(PopupResults));
            }
        }

        /// <summary>
        /// Only reassignment is reported here; adds and removes on the existing
        /// ObservableCollection reach bindings through its own collection events.
        /// </summary>
        private ObservableCollection<object> m_SelItems;
        public ObservableCollection<object> SelItems
        {
            get { return m_SelItems; }
            set
            {
                if (Equals(m_SelItems, value))
                {
                    return;
                }

                m_SelItems = value;
                OnPropertyChanged(nameof(SelItems));
            }
        }

        private string m_TextToShow;
        public string TextToShow
        {
            get { return m_TextToShow; }
            set
            {
                // The comparison is ordinal and case-sensitive, so changing "abc" to "ABC" counts
                // as a change and raises a notification. Null and null compare equal, so clearing
                // an already null value does nothing.
                if (string.Equals(m_TextToShow, value, StringComparison.Ordinal))
                {
                    return;
                }

                m_TextToShow = value;
                OnPropertyChanged(nameof(TextToShow));
            }
        }

        /// <summary>
        /// hintText starts as an empty string, while TextToShow and toolTip start as null.
        /// </summary>
        private string m_hintText = string.Empty;
        public string hintText
        {
            get { return m_hintText; }
            set
            {
                if (string.Equals(m_hintText, value, StringComparison.Ordinal))
                {
                    return;
                }

                m_hintText = value;
                OnPropertyChanged(nameof(hintText));
            }
        }

        private string m_toolTip;
        public string toolTip
        {
            get { return m_toolTip; }
            set
            {
                if (string.Equals(m_toolTip, value, StringComparison.Ordinal))
                {
                    return;
                }

                m_toolTip = value;
                OnPropertyChanged(nameof(toolTip));
            }
        }

        /// <summary>
        /// Both EnableSearch and bShowToolTip start true, so search and the tooltip are on until a
        /// caller turns them off.
        /// </summary>
        private bool m_EnableSearch = true;
        public bool EnableSearch
        {
            get { return m_EnableSearch; }
            set
            {
                if (m_EnableSearch == value)
                {
                    return;
                }

                m_EnableSearch = value;
                OnPropertyChanged(nameof(EnableSearch));
            }
        }

        private bool m_bShowToolTip = true;
        public bool bShowToolTip
        {
            get { return m_bShowToolTip; }
            set
            {
                if (m_bShowToolTip == value)
                {
                    return;
                }

                m_bShowToolTip = value;
                OnPropertyChanged(nameof(bShowToolTip));
            }
        }

        private Visibility m_SearchBtnVisible;
        public Visibility SearchBtnVisible
        {
            get { return m_SearchBtnVisible; }
            set
            {
                if (m_SearchBtnVisible == value)
                {
                    return;
                }

                m_SearchBtnVisible = value;
                OnPropertyChanged(nameof(SearchBtnVisible));
            }
        }

        /// <summary>
        /// The constructor assigns this command. It also has a public setter, and a replacement
        /// command raises a notification so bindings pick it up.
        /// </summary>
        private RelayCommand m_cmdAltA;
        public RelayCommand cmdAltA
        {
            get { return m_cmdAltA; }
            set
            {
                if (Equals(m_cmdAltA, value))
                {
                    return;
                }

                m_cmdAltA = value;
                OnPropertyChanged(nameof(cmdAltA));
            }
        }

        private RelayCommand m_cmdAltP;
        public RelayCommand cmdAltP
        {
            get { return m_cmdAltP; }
            set
            {
                if (Equals(m_cmdAltP, value))
                {
                    return;
                }

                m_cmdAltP = value;
                OnPropertyChanged(nameof(cmdAltP));
            }
        }

        /// <summary>
        /// This delegate is read only when cmdAltA runs, so it can be assigned or swapped after
        /// construction without rebuilding the command.
        /// </summary>
        private Action m_actAltA;
        public Action actAltA
        {
            get { return m_actAltA; }
            set
            {
                if (Equals(m_actAltA, value))
                {
                    return;
                }

                m_actAltA = value;
                OnPropertyChanged(nameof(actAltA));
            }
        }

        private Action m_actAltP;
        public Action actAltP
        {
            get { return m_actAltP; }
            set
            {
                if (Equals(m_actAltP, value))
                {
                    return;
                }

                m_actAltP = value;
                OnPropertyChanged(nameof(actAltP));
            }
        }

        public DbSearchBoxViewModel()
        {
            // The collections are created before the commands; setting them through the properties
            // raises notifications, though no view is bound yet.
            PopupResults = new SyreVex.BulkAddUpdCollection<object>();
            SelItems = new ObservableCollection<object>();

            // The lambdas call AltA and AltP instead of capturing actAltA or actAltP directly, so
            // the delegate current at execution time is the one invoked.
            cmdAltA = new RelayCommand(() => AltA());
            cmdAltP = new RelayCommand(() => AltP());
        }

        private void AltA()
        {
            // The null-conditional call makes the command a no-op while no action is assigned.
            actAltA?.Invoke();
        }
        private void AltP()
        {
            actAltP?.Invoke();
        }
    }

}
