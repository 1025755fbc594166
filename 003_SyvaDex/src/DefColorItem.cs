/*
 * Represents one editable color entry: a key, a text brush and a background brush read from the
 * application's resources under the given resource keys, a RowColor value, and the names of those
 * two resource keys. The two commands do no color work themselves. Each passes this item to a
 * static callback shared by every instance, so whatever code assigns BluTxtColorCallBack or
 * BluBgColorCallBack decides what happens. Every property setter raises PropertyChanged only when
 * the new value differs, so bindings see only real changes.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace SyvaDex
{
    public sealed class DefColorItem : ObservableObject
    {
        #region CallBAck
        /// <summary>
        /// Static, so one handler serves all items and receives the item whose command ran. This
        /// class ignores the bool result, and while the field is unassigned the command does
        /// nothing.
        /// </summary>
        public static System.Func<DefColorItem, bool> BluTxtColorCallBack;
        public static System.Func<DefColorItem, bool> BluBgColorCallBack;
        #endregion



        #region PrivateMembers

        string _strKey;
        Brush _brshBluBackGround;
        Brush _brshBluTxtColor;
        ColorCustomize _RowColor;
        string _TextResouce;
        string _BackResource;


        RelayCommand _cmdSetBluTxtColor;
        RelayCommand _cmdSetBluBackColor;



        #endregion

        /// <summary>
        /// Application.Current must exist when this runs. Each resource key is looked up in the
        /// application-level resources and cast to Brush, so a resource of another type throws
        /// InvalidCastException.
        /// </summary>
        public DefColorItem(string strKey, string TextResouce, string BackResource, ColorCustomize RowColor)
        {
            // Initialize Properties
            this.strKey = strKey;
            this.BluTxtColor = (Brush)Application.Current.Resources[TextResouce];
            this.BluBackGround = (Brush)Application.Current.Resources[BackResource];
            this.RowColor = RowColor;
            this.TextResouce = TextResouce;
            this.BackResource = BackResource;

            // The commands are created once here but read the static fields only when they
            // execute, so a callback assigned after construction still takes effect.
            this.cmdSetBluTxtColor = new RelayCommand(() => OnSetBluTxtColor());
            this.cmdSetBluBackColor = new RelayCommand(() => OnSetBluBgColor());

        }

        #region methods

        private void OnSetBluTxtColor()
        {
            BluTxtColorCallBack?.Invoke(this);
        }

        private void OnSetBluBgColor()
        {
            BluBgColorCallBack?.Invoke(this);

        }


        #endregion


        #region Properties

        public string strKey
        {

            get { return _strKey; }
            set
            {
                // The comparison is ordinal, so a change of letter case counts as a new value and
                // raises PropertyChanged.
                if (String.Equals(_strKey, value, StringComparison.Ordinal)) { return; }

                _strKey = value;
                OnPropertyChanged(nameof(strKey));
            }

        }

        public Brush BluBackGround
        {

            get { return _brshBluBackGround; }
            set
            {
                // object.Equals falls back to reference identity unless the brush type overrides
                // it, so a different Brush instance with the same color still counts as a change.
                if (Equals(_brshBluBackGround, value)) { return; }

                _brshBluBackGround = value;
                OnPropertyChanged(nameof(BluBackGround));
            }

        }

        public Brush BluTxtColor
        {
            get { return _brshBluTxtColor; }
            set
            {
                if (Equals(_brshBluTxtColor, value)) { return; }

                _brshBluTxtColor = value;
                OnPropertyChanged(nameof(BluTxtColor));
            }

        }
        public ColorCustomize RowColor
        {
            get { return _RowColor; }
            set
            {
                if (_RowColor == value) { return; }

                _RowColor = value;
                OnPropertyChanged(nameof(RowColor));
            }

        }

        public string TextResouce
        {
            get { return _TextResouce; }
            set
            {
                if (String.Equals(_TextResouce, value, StringComparison.Ordinal)) { return; }

                _TextResouce = value;
                OnPropertyChanged(nameof(TextResouce));
            }

        }
        public string BackResource
        {

            get { return _BackResource; }
            set
            {
                if (String.Equals(_BackResource, value, StringComparison.Ordinal)) { return; }

                _BackResource = value;
                OnPropertyChanged(nameof(BackResource));
            }

        }


        public RelayCommand cmdSetBluTxtColor
        {
            get { return _cmdSetBluTxtColor; }
            set
            {
                if (Equals(_cmdSetBluTxtColor, value)) { return; }

                _cmdSetBluTxtColor = value;
                OnPropertyChanged(nameof(cmdSetBluTxtColor));
            }

        }
        public RelayCommand cmdSetBluBackColor
        {
            get { return _cmdSetBluBackColor; }
            set
            {
                if (Equals(_cmdSetBluBackColor, value)) { return; }

                _cmdSetBluBackColor = value;
                OnPropertyChanged(nameof(cmdSetBluBackColor));
            }

        }


        #endregion
    }
}
