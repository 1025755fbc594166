/*
 * Drives a report window that can show client or investor EDIS data and a converter that filters
 * property lists for display. The window binds itself to an EdisRepoVModel created in its
 * constructor. Arguments passed when it is shown choose which of four view-model flags is set and
 * which title is used. The base window logic runs only after those choices are made. The converter
 * narrows a list of property items down to the enabled ones for a binding.
 */
#region Using References

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using MilaBex;
using SyreVex;
using OmsProtos;
using DevExpress.Xpf.Charts;
using NorenBluApi; 

#endregion//Using References


namespace SyvaDex
{
    #region EdisRepoWin 
    public sealed partial class EdisRepoWin : WindowBase
    {
        #region Private Variables
        /// <summary>
        /// The same view model serves as the DataContext, so setting flags here updates the bound
        /// view.
        /// </summary>
        private EdisRepoVModel _entRepoList; // Temporary object to save the value of EDIS Entry List

        #endregion //Private Variables

        #region Constructors
        public EdisRepoWin()
        {
            this.InitializeComponent();
            this.DataContext = _entRepoList = new EdisRepoVModel(this);  //Here the data context is binded  
        }
        #endregion //Constructors

        #region ShowWindowOverride
        /// <summary>
        /// With no arguments, the title stays "EDIS Report" and the flags keep the values
        /// SetCheckBoxes left. With three or more arguments, the same holds, because neither branch
        /// below matches.
        /// </summary>
        public override void OnShowWindow(object[] args)
        {
            // Runs before the flags are set, so the branches below overwrite whatever it sets on
            // these four flags.
            _entRepoList.SetCheckBoxes();
            Title = @"EDIS Report";
            if (args != null && args.Length > 0)
            {
                // Uses object.Equals, so a matching string must be "Account" exactly, case
                // included; any other value, or a non-string, counts as the investor case.
                bool isAccount = args[0].Equals(@"Account") ? true : false;

                // With one argument, args[0] decides. For example, { "Account" } sets only
                // IsAccount and the title "Client EDIS Report".
                if (args.Length < 2)
                {
                    if (isAccount)
                    {
                        _entRepoList.IsAccount = true;
                        _entRepoList.IsShowAccount = false;
                        _entRepoList.IsEntityName = false;
                        _entRepoList.IsReportAccount = false;
                        Title = @"Client EDIS Report";
                    }
                    else if (!isAccount)
                    {
                        _entRepoList.IsAccount = false;
                        _entRepoList.IsShowAccount = true;
                        _entRepoList.IsEntityName = false;
                        _entRepoList.IsReportAccount = false;
                        Title = @"Investor EDIS Report";
                    }
                 }
                else if (args.Length == 2)
                {
                    // With two arguments, only args[1] decides and args[0] is ignored. For
                    // example, { "x", "Other" } sets only IsReportAccount and the title "Investor
                    // EDIS Report".
                    bool isReportAccount = args[1].Equals(@"Account") ? true : false;

                    if (isReportAccount)
                    {
                        _entRepoList.IsAccount = false;
                        _entRepoList.IsShowAccount = false;
                        _entRepoList.IsEntityName = true;
                        _entRepoList.IsReportAccount = false;
                        Title = @"Client EDIS Report";
                    }
                    else if (!isReportAccount)
                    {
                        _entRepoList.IsAccount = false;
                        _entRepoList.IsShowAccount = false;
                        _entRepoList.IsEntityName = false;
                        _entRepoList.IsReportAccount = true;
                        Title = @"Investor EDIS Report";
                    }
                }
            }

            // Called last, so the base logic sees the final title and flags.
            base.OnShowWindow(args);
        }
        #endregion //ShowWindowOverride
    }
    #endregion //EdisRepoWin 

    #region EnabledVisibilityPropertyConverter
    /// <summary>
    /// One-way binding converter that returns a new list holding only the enabled property items.
    /// </summary>
    public sealed class EnabledVisibilityPropertyConverter : System.Windows.Data.IValueConverter
    {
        #region Constructors
        public EnabledVisibilityPropertyConverter()
        {
        }
        #endregion //Constructors

        #region Convert
        /// <summary>
        /// Builds a new list and leaves the source untouched. For example, [A enabled, null, B
        /// disabled] gives [A].
        /// </summary>
        public object Convert(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            List<PropertyItem> properties = new List<PropertyItem>();
            foreach (PropertyItem pr in (o as List<PropertyItem>))
            {
                if (pr != null)
                {
                    if (pr.IsPropertyEnabled)
                    {
                        properties.Add(pr);
                    }
                }
            }
            return properties;
        }
        #endregion //Convert

        #region ConvertBack
        public object ConvertBack(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding back is not supported, so the target cannot push a filtered list back to the
            // source.
            throw new NotSupportedException();
        }
        #endregion //ConvertBack
    }
    #endregion //EnabledVisibilityPropertyConverter
}
