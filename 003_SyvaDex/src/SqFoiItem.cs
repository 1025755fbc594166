/*
 * Links one grid column to a field name so a bound checkbox can show or hide it. Setting
 * IsFieldVisible changes the column's Visibility and keeps the owner's HMap collection in step:
 * the name is added when the column is shown and removed when it is hidden. Both properties raise
 * change notifications for binding.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SyvaDex
{
    public sealed class SqFoiItem : ObservableObject
    {
        private SQFieldChooserBase owner;
        private string fieldName;

        public Grid TargetColum;

        public SqFoiItem(Grid newCol, string currftname, SQFieldChooserBase wndr)
        {
            TargetColum = newCol;
            FieldName = currftname;
            owner = wndr;
        }

        public bool IsFieldVisible
        {
            // A null column reads as hidden.
            get => TargetColum?.Visibility == Visibility.Visible;

            set
            {
                // Skipping an unchanged value avoids touching HMap or raising a notification when
                // nothing changes.
                if (IsFieldVisible == value) return;

                var currPrefferdFlds = owner.HMap;

                if (value)
                {
                    TargetColum.Visibility = Visibility.Visible;

                    // The Contains check keeps the name from being added twice.
                    if (!currPrefferdFlds.Contains(FieldName))
                    {
                        currPrefferdFlds.Add(FieldName);
                    }
                }
                else
                {
                    TargetColum.Visibility = Visibility.Collapsed;
                    currPrefferdFlds.Remove(FieldName);
                }

                OnPropertyChanged(nameof(IsFieldVisible));
            }
        }

        public string FieldName
        {
            get => fieldName;
            set
            {
                if (string.Equals(fieldName, value, StringComparison.Ordinal)) return;

                fieldName = value;
                OnPropertyChanged(nameof(FieldName));
            }
        }
    }
}
