/*
 * Supplies tree-list node icons for the role manager and defines its node item type. The selector
 * loads three icons once into static fields shared by every instance and picks one per row from
 * the item's Type and bHasChildren values. RoleManagerItem raises change notifications only when a
 * property's value really changes.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SyvaDex
{
    /// <summary>
    /// Image setup for the Role manager
    /// </summary>
    public sealed class RoleManagerImageSelector : TreeListNodeImageSelector
    {
        /// <summary>
        /// Static, so all selector instances share one loaded copy of each icon.
        /// </summary>
        static BitmapImage parent_expand_img;
        static BitmapImage parent_collapse_img;
        static BitmapImage child_img;

        public RoleManagerImageSelector()
        {         
            try
            {
                // Only child_img is tested, so loading runs in the first constructor and is
                // skipped once that image exists.
                if (child_img == null)
                {
                    child_img = new BitmapImage(new Uri("/Res/Icons/feat_child.png", UriKind.Relative));
                    parent_expand_img = new BitmapImage(new Uri("/Res/Icons/feat_parent_expand.png", UriKind.Relative));
                    parent_collapse_img = new BitmapImage(new Uri("/Res/Icons/feat_parent_collapse.png", UriKind.Relative));
                    // Freezing makes the bitmaps read-only so the shared instances can be used
                    // from any thread.
                    child_img.Freeze();
                    parent_expand_img.Freeze();
                    parent_collapse_img.Freeze();
                }
            }
            catch { }
        }

        /// <summary>
        /// Rows that are not RoleManagerItem get no icon; Type "P" gets a parent icon, "F" the
        /// child icon, and any other value none.
        /// </summary>
        public override ImageSource Select(TreeListRowData node)
        {
            if (!(node.Row is RoleManagerItem nodeItem))
                return null;

            switch (nodeItem.Type)
            {
                case "P":
                    // bHasChildren is a nullable bool, so both false and null fall through to the
                    // collapse icon.
                    if (nodeItem.bHasChildren == true)
                    {
                        return parent_expand_img;
                    }
                    else
                    {
                        return parent_collapse_img;
                    }
                case "F":
                    return child_img;
            }
            return null;
        }
    }

    /// <summary>
    /// Role Manager Item
    /// </summary>
    public sealed class RoleManagerItem : ObservableObject
    {
        /// <summary>
        /// Sets bHasChildren to false, the same value as its field initializer.
        /// </summary>
        public RoleManagerItem(){
            bHasChildren = false;
        }
        public int ID
        {
            get { return _ID; }
            set
            {
                // Assigning the current value returns early, so bound views get no redundant
                // change notification.
                if (_ID == value) return;
                _ID = value; OnPropertyChanged(PropChangeArgs._ID_PropChange_Args);
            }
        }
        private int _ID = default;

        public int ParentID
        {
            get { return _ParentID; }
            set
            {
                if (_ParentID == value) return;
                _ParentID = value; OnPropertyChanged(PropChangeArgs._ParentID_PropChange_Args);
            }
        }
        private int _ParentID = default;

        public bool? bHasChildren
        {
            get { return _bHasChildren; }
            set
            {
                if (_bHasChildren == value) return;
                _bHasChildren = value; OnPropertyChanged(PropChangeArgs._bHasChildren_PropChange_Args);
            }
        }
        private bool? _bHasChildren = false;

        public string PropName
        {
            get { return _PropName; }
            set
            {
                if (_PropName == value) return;
                _PropName = value; OnPropertyChanged(PropChangeArgs._PropName_PropChange_Args);
            }
        }
        private string _PropName = null;

        public string About
        {
            get { return _About; }
            set
            {
                if (_About == value) return;
                _About = value; OnPropertyChanged(PropChangeArgs._About_PropChange_Args);
            }
        }
        private string _About = null;

        public string Type
        {
            get { return _Type; }
            set
            {
                if (_Type == value) return;
                _Type = value; OnPropertyChanged(PropChangeArgs._Type_PropChange_Args);
            }
        }
        private string _Type = null;

        public bool? Checked
        {
            get { return _Checked; }
            set
            {
                if (_Checked == value) return;
                _Checked = value; OnPropertyChanged(PropChangeArgs._Checked_PropChange_Args);
            }
        }
        private bool? _Checked = false;

        /// <summary>
        /// These are plain public fields that raise no change notification, so the UI is not told
        /// when they change.
        /// </summary>
        public string treeListFea = String.Empty;
        public string treeListFeaMenu = String.Empty;
        public List<RoleManagerItem> Children;
    }
}
