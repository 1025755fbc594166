/*
 * Backs a passkey-protected debug console window and provides a number-formatting converter for
 * bindings. The user first enters a key, which ProceedCommand compares with a fixed literal; on a
 * match it sets bIsAuthSuccess, enlarges the window and moves focus to the command box. After
 * that, InputCommand hands each typed command to ExecuteCommand, which tests it against keywords
 * in a fixed order and calls into the stores, logging helpers or file export. All output goes
 * through DisplayText, which prepends, so the newest text is on top. Typed commands go into a
 * history list whose index 0 is an empty entry, and NextCommand and PrevCommand step through it.
 * DecimalRoundOff formats a value to a given number of decimals, optionally after floor or ceiling
 * rounding.
 */
using DevExpress.Mvvm.Native;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows.Data;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// A view model for debugging console
    /// </summary>
    public sealed class DebugConsoleVModel : BaseWinViewModel
    {
        /// <summary>
        /// Window reference
        /// </summary>
        private readonly DebugConsole _owner;
        /// <summary>
        /// Set only by ProceedCommand; InputCommand ignores all input until it is true.
        /// </summary>
        private bool _bIsAuthSuccess;
        private string _textCommand;
        private string _textOutPut;
        private string _textDebugKey;
        private RelayCommand _cmdExeCommand;
        private RelayCommand _cmdNextCommand;
        private RelayCommand _cmdPrevCommand;
        private RelayCommand _cmdProceed;
        /// <summary>
        /// Index into _lstCommands used by NextCommand and PrevCommand; it starts at 0, the empty
        /// entry, and is not reset when a command runs.
        /// </summary>
        private int _nCurCommand;
        /// <summary>
        /// Command history: index 0 is the empty string added by the constructor, and each new
        /// distinct command is inserted at index 1, so higher indexes hold older commands.
        /// </summary>
        private List<string> _lstCommands;
        public DebugConsoleVModel(DebugConsole owner) : base()
        {
            _lstCommands = new List<string>();

            // The owner window is used for focus, resizing and as the message box parent, so it
            // must not be null.
            _owner = owner;

            //  Command to enter input
            cmdExeCommand = new(InputCommand);

            // Command to Proceed
            cmdProceed = new(ProceedCommand);

            // Command to next command
            cmdNextCommand = new(NextCommand);

            // Command to previous command
            cmdPrevCommand = new(PrevCommand);

            // The empty entry at index 0 lets PrevCommand step back to a blank command box, and
            // ExecuteCommand inserts new commands after it.
            _lstCommands.Add(string.Empty);
        }

        /// <summary>
        /// Proceed
        /// </summary>
        private void ProceedCommand()
        {
            // Authentication happens once; after success, further Proceed calls do nothing.
            if (bIsAuthSuccess is true) return;

            //  Key empty
            if (string.IsNullOrWhiteSpace(textDebugKey))
            {
                // Focus returns to the key box before the message is shown, so the user can retype
                // straight away.
                _owner.txtKey.Focus();
                UFT_Helper.ShowMessageBox(_owner, "Authentication", "Invalid passkey");
                return;
            }

            //  Key is not correct
            if (textDebugKey != "<debug-passkey>")
            {
                // A non-empty key that differs from the literal (the != comparison is ordinal and
                // case-sensitive) gets the same message as an empty one.
                _owner.txtKey.Focus();
                UFT_Helper.ShowMessageBox(_owner, "Authentication", "Invalid passkey");
                return;
            }

            // From here on InputCommand accepts commands.
            bIsAuthSuccess = true;

            // Resize the profile
            _owner.Width = 500;
            _owner.Height = 300;

            // Focus moves to the command box so commands can be typed at once.
            _owner.txtCommand.Focus();
        }

        /// <summary>
        /// Flag to see if authentication was successful
        /// </summary>
        public bool bIsAuthSuccess
        {
            get { return _bIsAuthSuccess; }
            set
            {
                // The equality guard avoids raising PropertyChanged when the value does not
                // change; the other setters follow the same pattern.
                if (_bIsAuthSuccess == value) return;
                _bIsAuthSuccess = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Command Text
        /// </summary>
        public string textCommand
        {
            get { return _textCommand; }
            set
            {
                if (string.Equals(_textCommand, value, StringComparison.Ordinal)) return;
                _textCommand = value;
                RaisePropertyChanged();
            }
        }

        public string textOutPut
        {
            get { return _textOutPut; }
            set
            {
                if (string.Equals(_textOutPut, value, StringComparison.Ordinal)) return;
                _textOutPut = value;
                RaisePropertyChanged();
            }
        }

        public string textDebugKey
        {
            get { return _textDebugKey; }
            set
            {
                if (string.Equals(_textDebugKey, value, StringComparison.Ordinal)) return;
                _textDebugKey = value;
                RaisePropertyChanged();
            }
        }

        public RelayCommand cmdExeCommand
        {
            get { return _cmdExeCommand; }
            set
            {
                if (Equals(_cmdExeCommand, value)) return;
                _cmdExeCommand = value;
                RaisePropertyChanged("cmdExeCommand");
            }
        }

        public RelayCommand cmdNextCommand
        {
            get { return _cmdNextCommand; }
            set
            {
                if (Equals(_cmdNextCommand, value)) return;
                _cmdNextCommand = value;
                RaisePropertyChanged();
            }
        }

        public RelayCommand cmdPrevCommand
        {
            get { return _cmdPrevCommand; }
            set
            {
                if (Equals(_cmdPrevCommand, value)) return;
                _cmdPrevCommand = value;
                RaisePropertyChanged("cmdPrevCommand");
            }
        }

        public RelayCommand cmdProceed
        {
            get { return _cmdProceed; }
            set
            {
                if (Equals(_cmdProceed, value)) return;
                _cmdProceed = value;
                RaisePropertyChanged();
            }
        }

        private void InputCommand()
        {
            // Commands typed before authentication are dropped without any message.
            if (bIsAuthSuccess is false) return;

            // Because DisplayText prepends, the separator written first ends up lowest, the
            // command's output sits above it, and the "Command:" echo written last is on top, so
            // each block reads top-down as echo, result, separator.
            DisplayText("-----------------------------");

            //  Execute command
            ExecuteCommand(textCommand);

            DisplayText("Command: " + textCommand + "\n");

            // Only the input box is cleared; the history still holds the command.
            textCommand = string.Empty;
        }

        private void ExecuteCommand(string strCommand)
        {
            //  Command is empty
            if (string.IsNullOrWhiteSpace(strCommand))
            {
                // Empty or whitespace commands are rejected before they reach the history.
                DisplayText("Err: Cannot find the command");
                return;
            }

            // Any non-empty command, even an unknown one, is recorded, but a repeat is not
            // re-added or moved forward. Example: history ["", "cls"] plus "save" gives ["",
            // "save", "cls"]; entering "cls" again leaves it unchanged.
            if (!_lstCommands.Contains(strCommand))
            {
                _lstCommands.Insert(1, strCommand);
            }

            // These four keywords must match the whole text, case-insensitively; the later
            // branches use case-sensitive Contains, so the first one whose substrings all appear
            // wins.
            if (string.Equals(strCommand, "cls", StringComparison.OrdinalIgnoreCase))
            {
                ClearCommand();
                return;
            }

            if (string.Equals(strCommand, "save", StringComparison.OrdinalIgnoreCase))
            {
                SaveCommand();
                return;
            }

            if (string.Equals(strCommand, "clip", StringComparison.OrdinalIgnoreCase))
            {
                // "clip" empties the output directly, without going through DisplayText.
                textOutPut = string.Empty;
                return;
            }

            if (string.Equals(strCommand, "help", StringComparison.OrdinalIgnoreCase))
            {
                DisplayText("Available commands - \n\n\t1. save \n\t2. cls \n\t3. clip \n5. \\sub <sub_name> \n\t6. GetDenotation (exchange, token) \n \t7. SetCMQLogLevel (0 -- Debug, 1 -- Info, 2 -- Error) \n 8. SetNorenLog (0 -- Error, 1 -- Info)");
                return;
            }

            //  Get the subscribers of a store
            if (strCommand.Contains("\\sub") && strCommand.Contains("<"))
            {
                // The store name is read from the same text by GetSubscribers.
                GetSubscribers(strCommand);
                return;
            }

            //  List the market watch symbols
            if (strCommand.Contains("\\mw") && strCommand.Contains("symbols") && strCommand.Contains("<"))
            {
                GetMarketWatchSymbols();
                return;
            }

            //  Number of market watch items
            if (strCommand.Contains("\\count") && strCommand.Contains("(") && strCommand.Contains(")"))
            {
                // Only the number of linked scrips is shown.
                DisplayText("Market watch items: " + NorenLinkStore.GetLinkedScrips().Count.ToString());
                return;
            }

            //  Switch on the debug mode
            if (strCommand.Contains("\\debug"))
            {
                // The passkey literal must appear somewhere in the same command text. On success
                // both the config flag and the utility debug flag are set, with no message, and
                // nothing in this class turns them off.
                if (!strCommand.Contains("<debug-passkey>"))
                {
                    DisplayText("Err: Invalid passkey");
                    return;
                }

                UFTConfig.bEnableDebug = true;
                MilaBex.NorenUtils.bDebugMode = true;
                return;
            }

            //  Root menu
            string[]? subArguements;
            Int32 nInteration;
            CozyMQFramework.cozyMain.LogLevel logLevel;
            if (strCommand.Contains("SetCMQLogLevel"))
            {
                // Info is the starting value. The digits are checked anywhere in the text in the
                // order 0, 1, 2, so the first one present in that order decides; e.g.
                // "SetCMQLogLevel(2)" has no 0 or 1 and maps to Error.
                logLevel = CozyMQFramework.cozyMain.LogLevel.Info;
                if (strCommand.Contains("0"))
                {
                    logLevel = CozyMQFramework.cozyMain.LogLevel.Debug;
                }
                else if (strCommand.Contains("1"))
                {
                    logLevel = CozyMQFramework.cozyMain.LogLevel.Info;
                }
                else if (strCommand.Contains("2"))
                {
                    logLevel = CozyMQFramework.cozyMain.LogLevel.Error;
                }
                else
                {
                    DisplayText("Err: Invalid log level");
                    return;
                }

                // The chosen level is passed to the API main object, and nothing is displayed.
                NorenStores.Noren_ApiMain.SetCMQLogLevel(logLevel);
                return;
            }

            //  Stop the market depth log
            if (strCommand.Contains("\\list_stop"))
            {
                DepthScripWatcher.StopMarketDepthSubscriptionLog();
                return;
            }

            // "\list_stop" must be tested before this branch, because it also contains "\list".
            // The remaining text is split on spaces, empty tokens dropped: the last token is the
            // count and the others are store names.
            if (strCommand.Contains("\\list"))
            {
                //  Get input
                subArguements = strCommand.Replace("\\list", string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries);

                //  numer of iteration (minimum 2 values: <number_of_iteration> <str_req_list>
                if (subArguements == null || subArguements.Length < 2)
                {
                    // At least one name and a count are needed; e.g. "\list TouchLine 5" splits
                    // into ["TouchLine", "5"].
                    DisplayText($"Err: Invalid command");
                    return;
                }

                //  Get the # of iteration (located at the last index)
                nInteration = GeneralConvertor.GetIntValue(subArguements[^1]);
                // Counts that GeneralConvertor turns into zero or a negative number are rejected.
                if (nInteration <= 0)
                {
                    DisplayText($"Err: Invalid number of iteration");
                    return;
                }

                // The tokens are copied so the count can be removed from the copy while
                // subArguements stays intact for the ALL check below.
                List<string> _listDebug = [.. subArguements];

                // Remove the last index, which was numeric value
                _listDebug.RemoveAt(_listDebug.Count - 1);

                // Check if parameter = "ALL"
                if (string.Equals(subArguements[0], "ALL", StringComparison.OrdinalIgnoreCase))
                {
                    // add all the available market depth list
                    _listDebug.Clear();
                    // "ALL" in the first position replaces any other names given with the four
                    // known store names.
                    _listDebug.Add("NororenFeed");
                    _listDebug.Add("OrderStore");
                    _listDebug.Add("RequestMarketStore");
                    _listDebug.Add("TouchLine");
                }
                
                else
                {
                    //  Validate the input
                    foreach (string _str in _listDebug)
                        if (_str != "NororenFeed" && _str != "OrderStore" && _str != "RequestMarketStore" && _str != "TouchLine")
                        {
                            // Names must match exactly, case included; one unknown name aborts the
                            // whole command and nothing is configured.
                            DisplayText($"Err: Invalid input");
                            return;
                        }
                }

                // Example: "\list OrderStore TouchLine 3" passes ["OrderStore", "TouchLine"] with
                // a count of 3.
                DepthScripWatcher.SetMarketDepthSubscriptionLog(_listDebug, nInteration);

                return;
            }

            // Reached when no branch matched; the command has still been added to the history.
            DisplayText("Err: Cannot find the command");
        }

        /// <summary>
        /// Save the result to the file
        /// </summary>
        private void SaveCommand()
        {
            // The whole market watch data is fetched as one string.
            var strData = UFT_Helper.GetAllMarketWatchData();

            // Returns before any dialog if the data is null or empty. Otherwise the text is turned
            // into ASCII bytes, where non-ASCII characters become '?', then into Base64, and that
            // text is written only if the dialog returns true.
            if (string.IsNullOrEmpty(strData)) return;

            //  Convert it to ASCII
            var base64EncodedBytes = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(strData));

            //  Dialog Box
            var dialog = new Microsoft.Win32.SaveFileDialog
            {
                FileName = "ABC_Customer_Export", // Default file name
                DefaultExt = ".ABC", // Default file extension
                Title = "ABC Customer Export",
                Filter = "ABC | *.ABC"
            };

            // Show save file dialog box
            var result = dialog.ShowDialog();

            // Process save file dialog box results
            if (result == true) System.IO.File.WriteAllText(dialog.FileName, base64EncodedBytes);
        }

        /// <summary>
        /// Available commands
        /// </summary>
        private void ClearCommand()
        {
            // Only displays a fixed list of usage lines, joined with newlines, as one message; the
            // output is not cleared.
            List<string> lstCommands = [];
            lstCommands.Add("Available commands - \n");
            lstCommands.Add("1.Listens ready -> cls");
            lstCommands.Add("2.Save to the file -> save");
            lstCommands.Add("3.Clear the output window -> clip");
            lstCommands.Add("4.Available market depth feed data -> cls");
            lstCommands.Add("5.\\listen feeds <NororenFeed | OrderStore | RequestMarketStore | TouchLine> <int_number_of_seconds>");
            lstCommands.Add("6.Root menu -> \\ + <root_sub_name>");
            lstCommands.Add("7.List Profile -> \\list_profile + ALL [N] | <sub_name [N]>");
            lstCommands.Add("8.SetCMQLogLevel (1 -- Debug, 2 -- Info, 3 -- Error)");
            lstCommands.Add("9.GetDenotation (exchange, token)");
            lstCommands.Add("10.Market watch symbols -> \\mw <symbols>");
            lstCommands.Add("11.Stop the market depth log -> \\list_stop");
            var str_msg = string.Join("\n", lstCommands);
            DisplayText(str_msg);
        }

        /// <summary>
        /// Move to the next command in the history
        /// </summary>
        private void NextCommand()
        {
            try
            {
                if (_lstCommands.Count == 0) return;

                // "Next" moves toward higher indexes, i.e. older commands, and is clamped at the
                // last entry. Example: history ["", "save", "cls"] at index 2: the index goes to
                // 3, is clamped back to 2, and "cls" is shown again.
                _nCurCommand++;
                if (_lstCommands.Count - 1 < _nCurCommand) _nCurCommand = _lstCommands.Count - 1;

                textCommand = _lstCommands[_nCurCommand];
            }
            catch
            {
            }
        }

        /// <summary>
        /// Move to the previous command in the history
        /// </summary>
        private void PrevCommand()
        {
            try
            {
                if (_lstCommands.Count == 0) return;

                // "Prev" moves toward newer commands and stops at index 0, so going back past the
                // newest command shows an empty box.
                _nCurCommand--;
                if (_nCurCommand <= 0) _nCurCommand = 0;

                textCommand = _lstCommands[_nCurCommand];
            }
            catch
            {
            }
        }

        private void DisplayText(string str)
        {
            // New text goes in front of the existing output and no separator is added, so callers
            // that want line breaks include them. Example: output "B" plus DisplayText("A\n")
            // gives "A\nB".
            string strOut = str + textOutPut;
            textOutPut = strOut;
            // Focus returns to the command box after every message.
            _owner.txtCommand.Focus();
        }

        private void GetSubscribers(string _strCommand)
        {
            object? storeObj = null;
            // The first store name found wins, tested in the order NororenFeed, OrderStore,
            // RequestMarketStore, TouchLine.
            if (_strCommand.Contains("NororenFeed"))
            {
                storeObj = NorenStores.Noren_ApiMain.GetSubStore(NorenStores.Noren_ApiMain._feed_endpoint);
            }
            else if (_strCommand.Contains("OrderStore"))
            {
                storeObj = NorenStores.Noren_ApiMain.GetSubStore(NorenStores.Noren_ApiMain._order_endpoint);
            }
            else if (_strCommand.Contains("RequestMarketStore"))
            {
                storeObj = NorenStores.Noren_ApiMain.GetSubStore(NorenStores.Noren_ApiMain._req_endpoint);
            }
            else if (_strCommand.Contains("TouchLine"))
            {
                storeObj = NorenStores.Noren_ApiMain.GetSubStore(NorenStores.Noren_ApiMain._touchline_endpoint);
            }
            else
            {
                // storeObj stays null here, so nothing else is displayed.
                DisplayText("Err: Cannot find the command");
            }

            if (storeObj != null)
            {
                // Only a Dictionary<string, string[]> result is printed; null or any other type
                // prints nothing. Each entry becomes "key, Items: [a, b]", and since DisplayText
                // prepends, entries appear in reverse of enumeration order.
                if (storeObj is Dictionary<string, string[]> _Data)
                {
                    foreach (var item in _Data)
                    {
                        var str = item.Key;
                        str += ", Items: [" + string.Join(", ", item.Value.ToArray()) + "]\n";
                        DisplayText(str);
                    }
                }
            }
        }

        /// <summary>
        /// Display the trading symbols of the market watch
        /// </summary>
        private void GetMarketWatchSymbols()
        {
            // Null items are skipped, and the symbols appear in reverse of enumeration order
            // because each line is prepended.
            foreach (MarketWatchItem _item in NorenLinkStore.GetLinkedScrips().Values)
            {
                if (_item != null)
                {
                    string _str = _item.Trading_Symbol;
                    _str += "\n";
                    DisplayText(_str);
                }
            }
        }
    }


    /// <summary>
    /// To round off the decimal values
    /// </summary>
    public sealed class DecimalRoundOff : IMultiValueConverter
    {
        public DecimalRoundOff()
        {
        }

        /// <summary>
        /// values[0] is the number (a double or a string), values[1] the decimal count and an
        /// optional values[2] the rounding method; the result is a formatted string or null. Any
        /// exception, such as fewer than two values or a values[1] that is not a boxed int, is
        /// caught and yields null.
        /// </summary>
        public object? Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                //  Get the actual value
                if (values[0] is null || values[0] == System.Windows.DependencyProperty.UnsetValue)
                    return null;

                //  Get the constants value for decimal round off
                if (values[1] == System.Windows.DependencyProperty.UnsetValue)
                    return null;

                // A null count means two decimals.
                int _nDecimal = values[1] == null ? 2 : (int)values[1];

                double dblValue = 0;

                if (values[0] is double _dblValue)
                {
                    dblValue = _dblValue;
                }
                else if (values[0] is string _strValue)
                {
                    // Strings are parsed with GeneralConvertor.GetDoubleValue.
                    dblValue = GeneralConvertor.GetDoubleValue(_strValue);
                }
                else
                {
                    // Other types, such as a boxed int or decimal, give null, because only double
                    // and string are matched.
                    return null;
                }

                //  Here, we are trying to round off the values
                if (values.Length > 2)
                {
                    //  The method was requested
                    if (values[2] != null && values[2] != System.Windows.DependencyProperty.UnsetValue)
                    {
                        // Rounding runs only if a third value is given and set; the value is
                        // scaled by 10^decimals before the floor or ceiling.
                        double _nPow = System.Math.Pow(10, _nDecimal);

                        double dblCalValue = dblValue * _nPow;

                        // The tolerance absorbs binary error before Floor or Ceiling: it is the
                        // larger of 1e-12 times the scale and 1e-15 of the scaled value. Example:
                        // 1.15 with 2 decimals scales to 114.99999999999999; adding 1e-10 makes
                        // Floor give 115, so the result is 1.15, not 1.14.
                        double _delta = dblCalValue == 0 ? 0 : System.Math.Max(1e-12 * _nPow, System.Math.Abs(dblCalValue) * 1e-15);

                        // Only the exact lowercase string "ceiling" selects Ceiling, with the
                        // tolerance subtracted; any other set value floors, with the tolerance
                        // added.
                        if (values[2] is string _strMethod && _strMethod == "ceiling")
                        {
                            dblValue = System.Math.Ceiling(dblCalValue - _delta) / _nPow;
                        }
                        else
                        {
                            dblValue = System.Math.Floor(dblCalValue + _delta) / _nPow;
                        }

                    }
                }

                // A negative count is formatted with its absolute value; e.g. -3 gives three
                // decimals.
                int nDecimals = _nDecimal >= 0 ? _nDecimal : System.Math.Abs(_nDecimal);
                // Counts within UFTConstants.DecimalFormats use its preset format; larger ones use
                // a format string made of a dot and the count.
                var strFormat = nDecimals >= UFTConstants.DecimalFormats.Length ? $".{nDecimals}" : UFTConstants.DecimalFormats[nDecimals];
                // The text is formatted with UFTConstants.NumberFormatCulture, not the culture
                // argument of the binding.
                return dblValue.ToString(strFormat, UFTConstants.NumberFormatCulture);
            }
            catch
            {
                return null;
            }

        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way binding is supported.
            throw new System.NotSupportedException();
        }
    }
}
