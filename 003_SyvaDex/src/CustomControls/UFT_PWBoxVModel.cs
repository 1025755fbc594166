/*
 * Backs a password box control that can switch between a masked field and a plain text field.
 * Setting bShowPw changes three things: the eye icon, the eye tooltip, and which of the parent's
 * two fields curEditBox points at. Each of these raises its own property-change notification. The
 * constructor picks the first editor from b_show, which starts false, so the masked pwFld is
 * chosen. The remaining properties only store text and the caps-warning flag, with change
 * notification.
 */
using System;
using System.Windows;
using FontAwesome.Sharp;

namespace SyvaDex.CustomControls
{
    public sealed class UFT_PWBoxVModel : BaseViewModel
    {
        #region member vars

        /// <summary>
        /// Read again by the bShowPw setter; when it is null, curEditBox becomes null through the
        /// null-conditional access.
        /// </summary>
        private UFT_PWBox _parent;


        private UIElement cur_edit;

        /// <summary>
        /// These are plain public fields, not notifying properties, so changing them affects
        /// strEyeToolTip only at the next toggle of bShowPw.
        /// </summary>
        public string eye_tt_show = "Show";
        public string eye_tt_hide = "Hide";

        /// <summary>
        /// EyeSlash matches the starting hidden state of b_show.
        /// </summary>
        private IconChar icon_eye = IconChar.EyeSlash;

        private string str_eye_tt = "Show";

        private string str_null_text = string.Empty;
        private string str_tt = string.Empty;

        private bool b_show = false;

        private bool bEnableCapsWarning = true;
        #endregion


        #region constructor

        public UFT_PWBoxVModel(UFT_PWBox c)
        {
            _parent = c;
            // b_show still holds its initializer value of false here, so this branch always picks
            // pwFld.
            if (b_show)
                curEditBox = c?.txtFld;
            else
                curEditBox = c?.pwFld;
        }

        #endregion


        #region public properties

        public IconChar iconEye
        {
            get { return icon_eye; }
            set
            {
                if (icon_eye == value) return;
                icon_eye = value;
                RaisePropertyChanged("iconEye");
            }
        }

        public UIElement curEditBox
        {
            get { return cur_edit; }
            set
            {
                if (cur_edit == value) return;
                cur_edit = value;
                RaisePropertyChanged("curEditBox");
            }
        }

        public string strEyeToolTip
        {
            get { return str_eye_tt; }
            set
            {
                if (string.Equals(str_eye_tt, value, StringComparison.Ordinal)) return;
                str_eye_tt = value;
                RaisePropertyChanged("strEyeToolTip");
            }
        }

        public string strNullText
        {
            get { return str_null_text; }
            set
            {
                if (string.Equals(str_null_text, value, StringComparison.Ordinal)) return;
                str_null_text = value;
                RaisePropertyChanged("strNullText");
            }
        }

        public string strToolTip
        {
            get { return str_tt; }
            set
            {
                if (string.Equals(str_tt, value, StringComparison.Ordinal)) return;
                str_tt = value;
                RaisePropertyChanged("strToolTip");
            }
        }

        public bool EnableCapsWarning
        {
            get { return bEnableCapsWarning; }
            set
            {
                if (bEnableCapsWarning == value) return;
                bEnableCapsWarning = value;
                RaisePropertyChanged("EnableCapsWarning");
            }
        }

        public bool bShowPw
        {
            get { return b_show; }
            set
            {
                if (b_show == value) return;
                b_show = value;
                RaisePropertyChanged("bShowPw");

                // A shown password displays the open eye, and its tooltip offers the opposite
                // action, so shown gives the Hide text.
                iconEye = b_show ? IconChar.Eye : IconChar.EyeSlash;

                strEyeToolTip = b_show ? eye_tt_hide : eye_tt_show;

                // Swapping curEditBox is what moves the visible editor; each branch reads from
                // _parent, so a null parent leaves no editor.
                if (b_show)
                    curEditBox = _parent?.txtFld;
                else
                    curEditBox = _parent?.pwFld;
            }
        }
        #endregion
    }
}
