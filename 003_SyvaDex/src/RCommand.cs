/*
 * A DelegateCommand that runs its action only when the current user's enabled segment set contains
 * the rule name or the rule name is "UIControl". The check runs once, on the first call to
 * MayCommandExecute, Execute or FinalExecute. Its result is kept for the life of the instance, so
 * later changes to the user's segments are not seen. A denied Execute shows a not-authorized log
 * entry and a message box, while FinalExecute skips silently. ExecuteObject converts the stored
 * ExeObject to T and passes it to FinalExecute.
 */
using DevExpress.Mvvm;
using MilaBex;
using System;
using System.Linq;

namespace SyvaDex
{
    public sealed partial class RCommand<T> :  DelegateCommand<T>
    {
        private readonly Action<T> _Execute;

        /// <summary>
        /// This flag records that the rule check has run, and boolwatchfocus holds its outcome.
        /// </summary>
        private bool _crfrule = false;
        private bool boolwatchfocus;

        private string ruletype = string.Empty;
        public object ExeObject;

        public RCommand(string rulename, Action<T> execute) : base(execute)
        {
            _Execute = execute;
            ruletype = rulename;

        }
        public RCommand(string rulename, Action<T> execute, object param) : base(execute)
        {
            _Execute = execute;
            ruletype = rulename;

            ExeObject = param;

        }
        /// <summary>
        /// Makes the one-time check without running the action, so callers can test permission in
        /// advance.
        /// </summary>
        public bool MayCommandExecute()
        {
            if (_crfrule == false)
            {
                _crfrule = true;
                if (NorenStores.userData.EnabledSegSet.Contains(ruletype) || ruletype == "UIControl")
                {
                    boolwatchfocus = true;
                }
                else
                {
                    boolwatchfocus = false;
                }
            }
            return boolwatchfocus;
        }

        public override void Execute(T parameter)
        {
            if (_crfrule == true)
            {
                if (boolwatchfocus == true)
                {
                    this._Execute(parameter);
                }
                else
                {
                    UFT_Helper.ShowLogMessage(UFT_Lang.not_authorized, string.Empty);
                    UFT_Helper.ShowMessageBox(null, "Login", UFT_Lang.not_authorized, NorenConstants.IconType.HELP);
                }
            }
            else
            {
                // On the first call, the check and the action happen in the same call.
                _crfrule = true;
                if (NorenStores.userData.EnabledSegSet.Contains(ruletype) || ruletype == "UIControl")
                {
                    this._Execute(parameter);
                    boolwatchfocus = true;
                }
                else
                {
                    boolwatchfocus = false;
                    UFT_Helper.ShowLogMessage(UFT_Lang.not_authorized, string.Empty);
                    UFT_Helper.ShowMessageBox(null, "Login", UFT_Lang.not_authorized, NorenConstants.IconType.HELP);
                }

            }
        }

        internal void FinalExecute(T propertyType)
        {
            if (_crfrule == true)
            {
                if (boolwatchfocus == true)
                {
                    this._Execute(propertyType);
                }
            }
            else
            {
                _crfrule = true;
                if (NorenStores.userData.EnabledSegSet.Contains(ruletype) || ruletype == "UIControl")
                {
                    this._Execute(propertyType);
                    boolwatchfocus = true;
                }
                else
                {
                    boolwatchfocus = false;

                }

            }
        }

        internal void ExecuteObject()
        {
            // Convert.ChangeType throws if ExeObject cannot be converted to T, for example
            // non-numeric text when T is int.
            FinalExecute((T)Convert.ChangeType(ExeObject, typeof(T)));
        }
    }
}
