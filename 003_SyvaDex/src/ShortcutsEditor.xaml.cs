/*
 * Holds one editable shortcut row for the editor. ShortcutItems carries a name, an id, a default
 * shortcut and a user-entered key gesture, and raises PropertyChanged whenever one of them
 * actually changes. ReadXMLData fills the first three from resource nodes, the user types
 * KeyGesture in the grid, and the save and clear handlers read or blank it.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using MilaBex;
using SyreVex;

namespace SyvaDex
{
    public sealed partial class ShortcutsEditor
    {
        #region  --> (PROPERTY)

        public sealed class ShortcutItems : INotifyPropertyChanged
        {
            private string name;
            private string uniqueId;
            private string defShortCut;
            private string keyGesture;

            public string Name
            {
                get => this.name;
                set
                {
                    // The ordinal comparison means only an exact character change fires a
                    // notification; assigning the same text again does nothing.
                    if (string.Equals(this.name, value, StringComparison.Ordinal)) return;

                    this.name = value;
                    NotifyPropertyChanged("Name");
                }
            }

            public string uniqId
            {
                get => uniqueId;
                set
                {
                    if (string.Equals(this.uniqueId, value, StringComparison.Ordinal)) return;

                    this.uniqueId = value;
                    // The event name is the literal "uniqId", which matches the property as
                    // declared, so bindings to uniqId refresh.
                    NotifyPropertyChanged("uniqId");
                }
            }

            public string DefShortcut
            {
                get => this.defShortCut;
                set
                {
                    if (string.Equals(this.defShortCut, value, StringComparison.Ordinal)) return;

                    this.defShortCut = value;
                    NotifyPropertyChanged("DefShortcut");
                }
            }

            public string KeyGesture
            {
                get => this.keyGesture;
                set
                {
                    if (keyGesture != value)
                    {
                        this.keyGesture = value;
                        NotifyPropertyChanged("KeyGesture");
                    }
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected void NotifyPropertyChanged(string v)
            {
                // With no subscribers, no event args object is created.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(v));
            }
        }

        #endregion
    }
}
