/*
 * Loads trade-log export layouts from *.cfg files in a TradeCfg folder beside the running
 * executable, then writes report rows to CSV with them. fillcfgoptions clears all state and parses
 * each file through fillcfg and fill into CSTrdItem lists keyed by file name. It also records each
 * file's separator through setenums and reads Enums.cfg into a code translation table. fillContent
 * then takes one layout, writes an optional header line, and writes one cell per field for each
 * ReportItem via getcontent. getcontent resolves values by reflection, maps them through value
 * tables or conversions, and formats dates, widths and decimals. fillContent finds no layout, and
 * writes nothing, until fillcfgoptions has loaded one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using MilaBex;
using SyreVex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    ///     Repository for custom trade log configurations
    /// </summary>
    public sealed class CustomTrdRepo
    {
        //Key-ExchangeFilename-valuelist, all configs mapped here
        public Dictionary<string, List<CSTrdItem>> dcCfgs = new Dictionary<string, List<CSTrdItem>>();

        //Key is FileName and value is <Header>
        private readonly Dictionary<string, string> dcHdrs = new Dictionary<string, string>();

        /// <summary>
        /// Holds the values of fields marked isOtherHead for the current row, keyed by sRetKey.
        /// dispenums reads it, so only isOtherHead fields listed earlier in a layout can feed a
        /// later field's value table.
        /// </summary>
        private readonly Dictionary<string, string> dicRetValues = new Dictionary<string, string>();

        private readonly Dictionary<string, string> dicTransCodes = new Dictionary<string, string>();

        /// <summary>
        /// The first entry is empty and the rest are the names of the loaded layouts; filterSymbols
        /// searches this list.
        /// </summary>
        public ObservableCollection<string> cfgoptions = new ObservableCollection<string>();

        public CustomTrdRepo()
        {
            // The empty entry gives a blank choice; fillcfgoptions puts it back after clearing.
            cfgoptions.Add(string.Empty);
        }

        public bool fillcfgoptions()
        {
            try
            {
                // Clearing first means a reload never keeps layouts, separators or codes from a
                // previous call.
                dcCfgs.Clear();
                dcHdrs.Clear();
                cfgoptions.Clear();
                dicTransCodes.Clear();
                cfgoptions.Add(string.Empty);
                // The folder path is built with a backslash, so this expects Windows-style paths.
                var sCsvPath =
                    Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + @"\TradeCfg\";
                if (Directory.Exists(sCsvPath) == false) return false;
                var cDI = new DirectoryInfo(sCsvPath);
                if (cDI == null) return false;
                var cFileList = cDI.GetFiles("*.cfg");
                // Returns false when the folder has no .cfg file. Enums.cfg also matches the
                // pattern, so it is passed to fillcfg as a layout named Enums too.
                if (cFileList == null || cFileList.Length == 0) return false;
                foreach (var oFile in cFileList)
                    fillcfg(Path.GetFileNameWithoutExtension(oFile.Name), oFile.FullName);
                var sEnums = sCsvPath + @"Enums.cfg";
                // The translation table is only needed at export time, so it can be read after the
                // layouts.
                if (File.Exists(sEnums))
                    fillenum(sEnums);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is logged and returns false, keeping whatever layouts were added
                // before the exception.
                UFT_Helper.OnError(ex);
            }

            return false;
        }

        private void fillenum(string pszfile)
        {
            foreach (var line in File.ReadAllLines(pszfile))
            {
                // A line without a space, including a blank line, has no code pair and is
                // skipped.
                var splits = line.Split(' ');
                // Only the first two space-separated tokens count, so "B Buy Side" maps B to Buy.
                if (splits.Length < 2) continue;
                // For a repeated code, the first line wins.
                if (!dicTransCodes.ContainsKey(splits[0]))
                    dicTransCodes.Add(splits[0], splits[1]);
            }
        }

        private void fillcfg(string pszname, string pszfile)
        {
            // A file whose name is already loaded is logged and skipped, so the first one loaded
            // is kept.
            if (string.IsNullOrEmpty(pszname) || string.IsNullOrEmpty(pszfile)) return;
            if (dcCfgs.ContainsKey(pszname))
            {
                UFT_Helper.OnLog(@"Config already exists with the name " + pszname + ". Not loading the file", string.Empty,
                    MilaBex.NorenConstants.LogMsgType.Error);
                return;
            }

            var lines = File.ReadAllLines(pszfile);
            if (lines == null || lines.Length == 0) return;

            //remove comments from the file
            var tmp = new List<string>(lines);
            // Blank lines and lines starting with # are dropped; a file left with no lines is not
            // registered at all.
            if (tmp == null || tmp.Count == 0) return;
            var lstcfgs = new List<string>();
            foreach (var t in tmp)
                if (!string.IsNullOrWhiteSpace(t) && !t.StartsWith("#"))
                    lstcfgs.Add(t);
            if (lstcfgs.Count == 0) return;
            // fill returns null on a bad field line or on any exception, and then the whole file
            // is rejected.
            var items = fill(ref lstcfgs, pszname);
            if (items == null)
            {
                UFT_Helper.OnLog(@"Error in " + pszname + ". Not loading the file",
                    string.Empty, MilaBex.NorenConstants.LogMsgType.Error);
                return;
            }

            dcCfgs.Add(pszname, items);
            cfgoptions.Add(pszname);
        }

        private List<CSTrdItem> fill(ref List<string> pszcfgs, string pszfile)
        {
            try
            {
                // sCSV is static and shared by all CSTrdItem instances. It is reset here, and if
                // it is non-null after the loop it is joined into the first item's sCSVLine and
                // then discarded, so each file's header text starts empty.
                CSTrdItem.sCSV = null;
                var items = new List<CSTrdItem>();
                // Separator used when no bracket line is present.
                var strtmp = "|";
                foreach (var line in pszcfgs)
                {
                    if (string.IsNullOrWhiteSpace(line)) continue;
                    // A bracket line containing a space sets the separator. Substring drops the
                    // first four characters and the last one, so "[ab ,]" yields ",". A line
                    // shorter than five characters throws, and the catch turns that into a
                    // rejected file.
                    if (line.StartsWith("[") && line.Contains(" "))
                    {
                        var strenums = line.Substring(4, line.Length - 5);
                        if (!string.IsNullOrEmpty(strenums))
                        {
                            strtmp = strenums;
                            // A later bracket line overrides both the join separator and the
                            // stored file separator.
                            setenums(strenums, pszfile);
                        }
                    }
                    else
                    {
                        var imult = 0;
                        var sEnumname = string.Empty;
                        var sDateFmt = string.Empty;
                        var sSufField = string.Empty;
                        var sFormat = string.Empty;
                        TradeValueConversion tConvType = TradeValueConversion.None;
                        // Field lines read key|multiplier|enum name|date format|suffix
                        // field|conversion|format, and missing trailing tokens keep their
                        // defaults. For example, "Qty|1||||dtol" gives key Qty, multiplier 1 and
                        // conversion dtol.
                        var tokens = line.Split('|');
                        // Split never returns null or an empty array, so in practice this catches
                        // a blank first token, which rejects the whole file.
                        if (tokens == null || tokens.Length == 0 || string.IsNullOrWhiteSpace(tokens[0]))
                        {
                            UFT_Helper.OnLog(@"Error in " + pszfile +
                                             ". Invalid entry for field name. Field not added", string.Empty, MilaBex.NorenConstants.LogMsgType.Error);
                            return null;
                        }
                        
                        var sKey = tokens[0];
                        if (tokens.Length > 1)
                            imult = UFT_Convertor.GetIntValue(tokens[1]);
                        if (tokens.Length > 2)
                            sEnumname = tokens[2];
                        if (tokens.Length > 3)
                            sDateFmt = tokens[3];
                        if (tokens.Length > 4)
                            sSufField = tokens[4];
                        if (tokens.Length > 5)
                            tConvType = getenums(tokens[5]);
                        if (tokens.Length > 6)
                            sFormat = tokens[6];

                        var c = new CSTrdItem(sKey, imult, sEnumname, sDateFmt, sSufField, tConvType, sFormat);
                        items.Add(c);
                    }
                }
                if (items.Count > 0 && CSTrdItem.sCSV != null)
                {
                    // For example, header texts A and B with separator "," become "A,B" on the
                    // first item.
                    items[0].sCSVLine = string.Join(strtmp, CSTrdItem.sCSV);
                    CSTrdItem.sCSV.Clear();
                    CSTrdItem.sCSV = null;
                }

                return items;
            }
            catch (Exception ex)
            {
                UFT_Helper.OnError(ex);
            }

            return null;
        }

        private TradeValueConversion getenums(string penumval)
        {
            // Matching is exact and case-sensitive; any unrecognised text means no conversion.
            if (string.IsNullOrWhiteSpace(penumval))
                return TradeValueConversion.None;
            if (penumval == "ptop") return TradeValueConversion.ptop;
            if (penumval == "ptor") return TradeValueConversion.ptor;
            if (penumval == "dtol") return TradeValueConversion.dtol;
            if (penumval == "atoq") return TradeValueConversion.atoq;
            if (penumval == "dtou") return TradeValueConversion.dtou;
            return TradeValueConversion.None;
        }

        /// <summary>
        ///     Fills filtered symbols in the observable collection
        /// </summary>
        /// <param name="psztosearch"></param>
        /// <param name="penumerable"></param>
        public void filterSymbols(string psztosearch, ObservableCollection<string> penumerable)
        {
            // An empty search returns without clearing the target, so its previous contents stay.
            if (string.IsNullOrEmpty(psztosearch)) return;
            if (penumerable == null) return;
            penumerable.Clear();
            // The empty choice is added explicitly because "" never starts with a non-empty search
            // text.
            penumerable.Add(string.Empty);
            foreach (var ksy in cfgoptions)
                if (ksy.ToUpper().StartsWith(psztosearch.ToUpper()))
                    penumerable.Add(ksy);
        }

        private void setenums(string penums, string pfilename)
        {
            if (string.IsNullOrWhiteSpace(pfilename)) return;
            // An empty separator falls back to "|", the same default used by fill and getheader.
            if (string.IsNullOrEmpty(penums))
                penums = "|";
            if (!dcHdrs.ContainsKey(pfilename))
                dcHdrs.Add(pfilename, penums);
            // A later value for the same file replaces the earlier one.
            dcHdrs[pfilename] = penums;
        }

        private string getheader(string pkey)
        {
            // "|" is the separator for an unknown or blank key.
            if (string.IsNullOrWhiteSpace(pkey)) return "|";
            if (!dcHdrs.ContainsKey(pkey)) return "|";
            return dcHdrs[pkey];
        }

        public void fillContent(List<ReportItem> pdata, string psztradetype, string pszfilename, bool pbdoappend = false, List<String> pLstOtherHeads = null)
        {
            //Check for conditions
            if (pdata == null || pdata.Count == 0) return;
            // Missing input or an unknown layout returns quietly without writing a file.
            if (string.IsNullOrEmpty(psztradetype)) return;
            if (string.IsNullOrEmpty(pszfilename)) return;
            if (!dcCfgs.ContainsKey(psztradetype)) return;

            //get all the excel coulmn headings from the selected config
            var lstfields = dcCfgs[psztradetype];
            
            var exp = new CsvExporter(getheader(psztradetype));
            // The header line is written only when fill gathered header text for this layout.
            if (lstfields.Count > 0 && !string.IsNullOrWhiteSpace(lstfields[0].sCSVLine))
            {
                exp.WriteHeaders(lstfields[0].sCSVLine);
                exp.NewLine();
            }
            //fill content
            foreach (var data in pdata)
            {
                // Cleared per row so values from one row never feed the value tables of the next.
                dicRetValues.Clear();
                foreach (var v in lstfields)
                {
                    string sLine = string.Empty;
                    string sFormatter = null;
                    getcontent(ref sLine, ref sFormatter, data, v);
                    // isOtherHead fields produce no cell; their value is stored for later fields,
                    // and only the first value per key in a row is kept.
                    if (!v.isOtherHead)
                        exp.WriteHeaders(sLine, sFormatter);
                    else if (!dicRetValues.ContainsKey(v.sRetKey))
                        dicRetValues.Add(v.sRetKey, sLine);
                }
                exp.NewLine();
            }
            // The append flag and the extra heads are passed through to the file writer.
            ReportGenerator.GenerateCSVf(exp, pszfilename, pbdoappend, pLstOtherHeads);
        }

          /// <summary>
          /// Derives the content to be written against the field.
          /// </summary>
          /// <param name="psztoappend">content to be written</param>
          /// <param name="pszcolumnformatter">column format of the content</param>
          /// <param name="pdata">CustomReport Item behind the grid</param>
          /// <param name="ptradefield">CustTradeFields</param>
        private void getcontent(ref string psztoappend, ref string pszcolumnformatter, ReportItem pdata, CSTrdItem ptradefield)
        {
            try
            {
                if (ptradefield.sKey.StartsWith("\""))
                {
                    // A quoted key is a literal, with every quote removed: "\"NSE\"" writes NSE.
                    psztoappend = ptradefield.sKey.Replace("\"", string.Empty);
                }
                else if (ptradefield.sKey.StartsWith("\u0414"))
                {
                    var stemp = ptradefield.sKey.Replace("\u0414", string.Empty);
                    // A code missing from dicTransCodes throws KeyNotFoundException, and the outer
                    // catch writes NULL instead.
                    psztoappend = string.IsNullOrEmpty(stemp) ? stemp : dicTransCodes[stemp];
                }
                else
                {
                    object res = null;
                    if (ptradefield.e_Field == TradeFieldSource.None)
                    {
                        // Returning here skips the width and decimal handling below, which the
                        // literal and code branches still go through.
                        psztoappend = "NULL";
                        pszcolumnformatter = null;
                        return;
                    }

                    try
                    {
                        // A source not matched by any branch leaves res null, which is written as
                        // NULL.
                        if (ptradefield.e_Field == TradeFieldSource.ResponseParam)
                            res = PropertyAccessorService.GetValue(pdata.respParam, ptradefield.sKey, false);
                        else if (ptradefield.e_Field == TradeFieldSource.ScripData)
                            res = PropertyAccessorService.GetValue(pdata.scripData, ptradefield.sKey, false);
                        else if (ptradefield.e_Field == TradeFieldSource.MWItem)
                        {
                            if (pdata.mwItem != null)
                            {
                                string prop = ptradefield.sKey;
                                //Nested Property support like .primary contains a '.'
                                if (prop.Contains("."))
                                {
                                    // "a.b.c" splits into "a" and "b.c", and
                                    // GetNestedPropertyValue recurses on the rest. A null
                                    // intermediate value throws, and the inner catch turns that
                                    // into NULL.
                                    string[] parts = prop.Split(new[] { '.' }, 2);
                                    object parent = GetNestedPropertyValue(pdata.mwItem, parts[0]);
                                    res = GetNestedPropertyValue(parent, parts[1]);
                                }
                                else
                                {
                                    System.Reflection.PropertyInfo myInfo = pdata.mwItem.GetType().GetProperty(ptradefield.sKey);
                                    if (myInfo != null) res = myInfo.GetValue(pdata.mwItem);
                                }
                            }
                        }
                        else if (ptradefield.e_Field == TradeFieldSource.ReportItem)
                        {
                            res = PropertyAccessorService.GetValue(pdata, ptradefield.sKey, false);
                        }
                    }
                    catch
                    {
                        psztoappend = "NULL";
                        pszcolumnformatter = null;
                        return;
                    }

                    if (res == null)
                    {
                        psztoappend = "NULL";
                        pszcolumnformatter = null;
                        return;
                    }

                    psztoappend = res.ToString();
                    // A value table takes precedence; when one is present, the conversion is not
                    // applied.
                    if (ptradefield.dcValkeyValues != null)
                    {
                        psztoappend = dispenums(ptradefield.dcValkeyValues, psztoappend);
                    }
                    else if (ptradefield.e_ValType != TradeValueConversion.None)
                    {
                        psztoappend = modfyValue(ptradefield.e_ValType, psztoappend, pdata);
                    }

                    if (!string.IsNullOrWhiteSpace(ptradefield.SDateFormat) && !string.IsNullOrWhiteSpace(psztoappend))
                    {
                        try
                        {
                            DateTime? tm;
                            // A positive number is taken as Unix time; any other text is parsed as
                            // a date string.
                            if (UFT_Convertor.GetLongValue(psztoappend) > 0)
                            {
                                tm = UFT_Convertor.GetDateTimeFromUnixTime(UFT_Convertor.GetULongValue(psztoappend));
                            }
                            else
                            {
                                tm = DateTime.Parse(psztoappend);
                            }
                            
                            if (!tm.HasValue)
                            {
                                psztoappend = "invalid value";
                            }
                            else
                            {
                                psztoappend = string.Format("{0:" + ptradefield.SDateFormat + "}", tm);
                                if (!string.IsNullOrWhiteSpace(psztoappend))
                                {
                                    // For example, format "HH.mm" gives "09.30", which becomes
                                    // "09:30". Upper-casing then also turns "am" into "AM".
                                    psztoappend = psztoappend.Replace('.', ':');
                                    psztoappend = psztoappend.ToUpper();
                                }
                            }
                        }
                        catch
                        {
                            psztoappend = "NULL";
                        }
                    }
                }

                // For example, length 5 cuts "ABCDEFG" to "ABCDE" and gives the padding formatter
                // "{0,-5}" for LAlignLong or "{0,5}" otherwise.
                if (ptradefield.iLength != 0)
                {
                    if (psztoappend.Length > ptradefield.iLength)
                    {
                        psztoappend = psztoappend.Substring(0, ptradefield.iLength);
                    }
                    if (ptradefield.sLAlign == "LAlignLong")
                    {
                        pszcolumnformatter = "{0,-" + ptradefield.iLength.ToString() + "}";
                    }
                    else
                    {
                        pszcolumnformatter = "{0," + ptradefield.iLength.ToString() + "}";
                    }
                }
                // The text is parsed as a double and reformatted, so "12.5" with "0.00" becomes
                // "12.50". This can lengthen a value after truncation. Pipes are stripped because
                // they would read as the default separator.
                if ((!string.IsNullOrWhiteSpace(ptradefield.sDecimalFormat)))
                {
                    psztoappend = UFT_Convertor.GetDoubleValue(psztoappend).ToString(ptradefield.sDecimalFormat);
                    psztoappend = psztoappend.Replace("|", string.Empty);
                }

            }
            catch (Exception)
            {
                // Any other failure writes NULL with no column formatter.
                psztoappend = "NULL";
                pszcolumnformatter = null;
            }
        }

        public static object GetNestedPropertyValue(object source, string path)
        {
            // Null input throws, so a missing intermediate value ends the whole lookup in an
            // exception instead of a null.
            if (source == null) throw new ArgumentException("Value cannot be null", "source");
            if (path == null) throw new ArgumentException("Value cannot be null", "path");

            // If path contains a dot, handle nested navigation
            if (path.Contains("."))
            {
                string[] props = path.Split(new[] { '.' }, 2);
                // For example, "a.b" reads property a from source and then property b from that
                // result.
                return GetNestedPropertyValue(GetNestedPropertyValue(source, props[0]), props[1]);
            }

            System.Reflection.PropertyInfo prop = source.GetType().GetProperty(path);
            // GetProperty with only a name finds public properties; a missing name yields null.
            return prop != null ? prop.GetValue(source, null) : null;
        }

        private string dispenums(Dictionary<string, string> penums, string ptolook)
        {
            if (penums != null && ptolook != null)
            {
                // Lookup is exact first, then falls back to the "*" entry. With table
                // {"B":"Buy","*":"side"} and a stored row value side = "Sell", "X" becomes "Sell".
                if (penums.ContainsKey(ptolook))
                {
                    var sdis = penums[ptolook];
                    if (dicRetValues.ContainsKey(sdis))
                        sdis = dicRetValues[sdis];
                    return sdis;
                }
                if (penums.ContainsKey("*"))
                {
                    var sdis = penums["*"];
                    if (dicRetValues.ContainsKey(sdis))
                        sdis = dicRetValues[sdis];
                    return sdis;
                }
            }
            // With no match and no "*" entry, the original text is returned unchanged.
            return ptolook;
        }

        private string modfyValue(TradeValueConversion ptmod, string pszcsvdata, ReportItem pdata)
        {
            if (pszcsvdata == null || pdata == null)
                return pszcsvdata;
            
            object obj1 = pszcsvdata;

            // Each conversion uses the item's scripData; None leaves the text as it was.
            switch (ptmod)
            {
                case TradeValueConversion.ptop:
                    obj1 = PriceConvertor.ConvertRupeesToPaisa(pszcsvdata, pdata.scripData);
                    break;
                case TradeValueConversion.ptor:
                    obj1 = PriceConvertor.ConvertPaisaToRupees(UFT_Convertor.GetLongValue(pszcsvdata), pdata.scripData);
                    break;
                case TradeValueConversion.dtol:
                    obj1 = UFT_Convertor.GetQtyinLots(UFT_Convertor.GetLongValue(pszcsvdata), pdata.scripData);
                    break;
                case TradeValueConversion.atoq:
                    obj1 = UFT_Convertor.GetActualQty(UFT_Convertor.GetLongValue(pszcsvdata), pdata.scripData);
                    break;
                case TradeValueConversion.dtou:
                    obj1 = UFT_Convertor.GetUnixTime(pszcsvdata);
                    break;
            }

            // If a converter returned null, ToString would throw, and getcontent's outer catch
            // would write NULL.
            return obj1.ToString();
        }
    }
}
