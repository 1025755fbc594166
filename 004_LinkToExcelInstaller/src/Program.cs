/*
 * Installs an Excel add-in from files placed beside the executable. It first removes one fixed COM
 * class registration from both registry views, then works out whether Excel is 32- or 64-bit
 * through a chain of registry probes. Only when that detection succeeds does it register the COM
 * DLL with both regasm builds and write the matching XLL path into each Excel version's HKCU
 * Options key as an OPEN value. Static properties carry state between the steps: SetLogPath must
 * run first, CheckBitNessOfExcel fills Is64BitExcel for RegisterXLLAddIn, and iKeyCount
 * accumulates OPEN-value counts across every key scanned. The user may then remove older add-in
 * entries, and recursive helpers at the end search or prune whole registry hives.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Microsoft.Win32;


namespace LinkToExcelInstaller
{
    class Program
    {
        /// <summary>
        /// Set only by CheckBitNessOfExcel. While it is false, the 32-bit XLL name and the
        /// Framework regasm path are chosen.
        /// </summary>
        public static bool Is64BitExcel { get; set; } = false;
        /// <summary>
        /// Running count of OPEN* value names seen, which AddAddinInRegistry turns into the next
        /// slot name. Nothing resets it, so it grows across every Options key scanned in one run,
        /// and the uninstall scans increment it too.
        /// </summary>
        public static int iKeyCount { get; set; } = 0;
        /// <summary>
        /// After SetLogPath this holds the AddIns folder beside the executable. RegisterXLLAddIn
        /// later replaces it with the quoted full XLL path.
        /// </summary>
        public static string FilePath { get; set; }
        /// <summary>
        /// The unquoted full path of the chosen XLL; this exact text is what gets written into
        /// registry OPEN values.
        /// </summary>
        public static string XLLFilePath { get; set; } = null;
        public static string UFT_FILE_NORENXL_ADDIN_DIR = "AddIns";
        /// <summary>
        /// The COM DLL is resolved against the executable's own folder, and the two XLL names
        /// against the AddIns subfolder; Is64BitExcel picks between the XLLs.
        /// </summary>
        public static string UFT_FILE_NORENXL_COM = "EvleriaRTD.dll";
        public static string UFT_FILE_NORENXL_XLL = "EvleriaLink.xll";
        public static string UFT_FILE_NORENXL_64BIT_XLL = "EvleriaLink-x64.xll";
        /// <summary>
        /// Null until SetLogPath runs; Logger appends to this file.
        /// </summary>
        public static string LogPath { get; set; } = null;
        static void Main(string[] args)
        {
            String execFile = Assembly.GetExecutingAssembly().Location;

            // Must come first because every Logger call in the later steps writes to LogPath.
            SetLogPath();

            // The same CLSID is removed from the native view of HKCR and from its WOW6432Node
            // (32-bit) view, so no copy of it remains in either view before the registration steps
            // run.
            string keyPath1 = @"CLSID\{5FC2CA3D-4386-4E6E-A7C0-3436E2CC797F}";
            DeleteRegistryKey(Registry.ClassesRoot, keyPath1);

            string keyPath2 = @"WOW6432Node\CLSID\{5FC2CA3D-4386-4E6E-A7C0-3436E2CC797F}";
            DeleteRegistryKey(Registry.ClassesRoot, keyPath2);

            // When no probe can determine Excel's bitness, neither the COM nor the XLL
            // registration runs, but the uninstall prompt below still appears.
            if (CheckBitNessOfExcel())
            {
                RegisterCOMAddIn();
                RegisterXLLAddIn();
            }
            Console.WriteLine("Do you want to uninstall all previously installed Add-Ins? y/n");
            string keyInfo = Console.ReadLine();
            // Only the exact lowercase answer y starts the uninstall; Y, yes or an empty line skip
            // it. The uninstall runs after this run's registration, not before it.
            if(keyInfo.Equals("y"))
            {
                UninstallPreviousAddIn();
            }
            // Keeps the console open until Enter is pressed, so the printed output can be read.
            Console.ReadLine();
        }
        /// <summary>
        /// Opens the key writable only to test that it exists, then deletes it together with every
        /// subkey below it. Every outcome is reported on the console, and no exception leaves the
        /// method.
        /// </summary>
        static void DeleteRegistryKey(RegistryKey baseKey, string subKeyPath)
        {
            try
            {
                using (RegistryKey key = baseKey.OpenSubKey(subKeyPath, true))
                {
                    if (key != null)
                    {
                        baseKey.DeleteSubKeyTree(subKeyPath);
                        Console.WriteLine($"Successfully deleted: {subKeyPath}");
                    }
                    else
                    {
                        Console.WriteLine($"Key not found: {subKeyPath}");
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                Console.WriteLine($"Access denied to delete key: {subKeyPath}");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error deleting key {subKeyPath}: {ex.Message}");
            }
        }

        private static void SetLogPath()
        {
            // The log file lives in the same AppData folder that FileHelper.CopyAddInsToAppData
            // fills. FilePath becomes the AddIns folder next to the executable; for an executable
            // in C:\App it is C:\App\AddIns.
            LogPath = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "EvleriaTrader\\AddIns"), "EvleriaLinkLog.txt");
            FilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), UFT_FILE_NORENXL_ADDIN_DIR);
        }

        private static string GetExcelBitness()
        {
            // HKLM paths probed for a Bitness value: generic and Click-to-Run keys first, then
            // versioned keys from newest to oldest, then the same versions under the Click-to-Run
            // virtual registry.
            var officeKeyPaths = new List<string>
    {
        @"SOFTWARE\Microsoft\Office\Excel",
        @"SOFTWARE\Microsoft\Office\ClickToRun",
        @"SOFTWARE\Microsoft\Office\16.0\Excel",
        @"SOFTWARE\Microsoft\Office\15.0\Excel",
        @"SOFTWARE\Microsoft\Office\14.0\Excel",
        @"SOFTWARE\Microsoft\Office\12.0\Excel",
        @"SOFTWARE\Microsoft\Office\11.0\Excel",
        @"SOFTWARE\Microsoft\Office\ClickToRunStore",
        @"SOFTWARE\Microsoft\Office\ClickToRun\REGISTRY\MACHINE\Software\Microsoft\Office\16.0\Excel",
        @"SOFTWARE\Microsoft\Office\ClickToRun\REGISTRY\MACHINE\Software\Microsoft\Office\15.0\Excel",
        @"SOFTWARE\Microsoft\Office\ClickToRun\REGISTRY\MACHINE\Software\Microsoft\Office\14.0\Excel",
        @"SOFTWARE\Microsoft\Office\ClickToRun\REGISTRY\MACHINE\Software\Microsoft\Office\12.0\Excel",
        @"SOFTWARE\Microsoft\Office\ClickToRun\REGISTRY\MACHINE\Software\Microsoft\Office\11.0\Excel"
    };

            // The first path that has a Bitness value wins and its text, for example x64, is
            // returned. Null comes back only when no path has one, and an error on one path is
            // printed before the search moves on.
            foreach (var officeKeyPath in officeKeyPaths)
            {
                try
                {
                    // Registry.LocalMachine opens in the view matching this process's bitness, so
                    // a 32-bit build running on 64-bit Windows reads the WOW6432Node copies of
                    // these SOFTWARE paths.
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(officeKeyPath))
                    {
                        if (key != null)
                        {
                            Object value = key.GetValue("Bitness");
                            if (value != null)
                            {
                                return value.ToString();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Error checking registry path {officeKeyPath}: {ex.Message}");
                }
            }

            return null;
        }


        private static string GetExcelVersion()
        {
            // Stays empty when Excel.Application or its CurVer value is missing, or when reading
            // fails.
            string result = string.Empty;
            try
            {
                RegistryKey officeKey = Registry.ClassesRoot.OpenSubKey("Excel.Application");

                if (officeKey != null)
                {
                    // The default (unnamed) value of CurVer holds the versioned ProgID, such as
                    // Excel.Application.16.
                    Object value = officeKey.OpenSubKey("CurVer")?.GetValue("");
                    if (value != null)
                    {
                        Console.WriteLine(value.ToString());

                        result = value.ToString();
                        // extIndex is one past the last dot. Excel.Application.16 has its last dot
                        // at 17, so extIndex is 18 and the result is 16 plus .0, giving 16.0. With
                        // no dot extIndex is 0, and with a trailing dot it equals Length; both
                        // cases fall through and return the raw CurVer text.
                        int extIndex = result.LastIndexOf('.') + 1;
                        if (extIndex > 0 && extIndex < result.Length)
                        {
                            return result.Substring(extIndex) + ".0";
                        }

                    }
                    officeKey.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error: {ex.Message}");
            }

            return result;
        }

        /// <summary>
        /// Registers the DLL beside the executable twice, once with the 32-bit and once with the
        /// 64-bit regasm of .NET Framework 4. This writes its COM registration into both registry
        /// views, whatever Is64BitExcel says. /codebase records the DLL's file location, and /tlb
        /// also exports and registers a type library.
        /// </summary>
        private static void RegisterCOMAddIn()
        {
            try
            {
                string COM_FilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), UFT_FILE_NORENXL_COM);
                // The DLL path is quoted so that a folder containing spaces stays a single
                // argument.
                String Regasmfile32 = "\"" + COM_FilePath + "\"" + " /register /codebase /tlb";
                Console.WriteLine("Registering using 32-bit regasm.exe");
                // Redirecting output requires UseShellExecute false, and CreateNoWindow stops
                // regasm from opening a console of its own.
                ProcessStartInfo psi32 = new ProcessStartInfo
                {
                    FileName = (@"C:\Windows\Microsoft.NET\Framework\v4.0.30319\regasm.exe"),
                    Arguments = Regasmfile32,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                };

                // Print the command for debugging
                Console.WriteLine($"Executing command: {psi32.FileName} {psi32.Arguments}");

                using (Process proc32 = new Process { StartInfo = psi32 })
                {
                    proc32.Start();
                    // Each regasm run finishes before its output is printed, and the 32-bit run
                    // completes before the 64-bit run starts.
                    proc32.WaitForExit();

                    // Standard output is read first, then standard error, and each is printed
                    // under its own heading.
                    string output = proc32.StandardOutput.ReadToEnd();
                    string error = proc32.StandardError.ReadToEnd();

                    Console.WriteLine("Output:");
                    Console.WriteLine(output);
                    Console.WriteLine("Error:");
                    Console.WriteLine(error);
                }

                // Same DLL path as the 32-bit step; only the regasm executable differs.
                String filepath64bit = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), UFT_FILE_NORENXL_COM);
                String Regasmfile64 = "\"" + filepath64bit + "\"" + " /register /codebase /tlb";

                Console.WriteLine("Registering using 64-bit regasm.exe");
                ProcessStartInfo psi64 = new ProcessStartInfo
                {
                    FileName = (@"C:\Windows\Microsoft.NET\Framework64\v4.0.30319\regasm.exe"),
                    Arguments = Regasmfile64,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                };

                Console.WriteLine($"Executing command: {psi64.FileName} {psi64.Arguments}");

                using (Process proc64 = new Process { StartInfo = psi64 })
                {
                    proc64.Start();
                    proc64.WaitForExit();

                    string output = proc64.StandardOutput.ReadToEnd();
                    string error = proc64.StandardError.ReadToEnd();

                    Console.WriteLine("Output:");
                    Console.WriteLine(output);
                    Console.WriteLine("Error:");
                    Console.WriteLine(error);
                }
            }
            catch (Exception ex)
            {
                // Any exception, for example when a regasm executable cannot be started, is
                // printed and logged. If it comes from the 32-bit step, the 64-bit step is
                // skipped.
                Console.WriteLine(ex.ToString());
                Logger.AddMessageToLog(ex.ToString());
            }
        }


        // Get Path for Regasm
        private static string GetRegasmPath()
        {
            // Picks the Framework64 regasm when Is64BitExcel is true and the Framework one
            // otherwise. The path is returned only if that file exists; otherwise the result is
            // null.
            string Regasmfile32;
            if (Is64BitExcel)
            {
                Console.WriteLine("Registering using 64-bit regasm.exe");
                Regasmfile32 = (@"C:\Windows\Microsoft.NET\Framework64\v4.0.30319\regasm.exe");


            }
            else
            {
                Console.WriteLine("Registering using 32-bit regasm.exe");
                Regasmfile32 = (@"C:\Windows\Microsoft.NET\Framework\v4.0.30319\regasm.exe");
            }

            if(File.Exists(Regasmfile32))
            {
                Console.WriteLine($"Registering exe path : {Regasmfile32}");
                return Regasmfile32;
            }
            return null;
        }



        // Code to Register XLL
        private static void RegisterXLLAddIn()
        {
            // Relies on FilePath still holding the AddIns folder set by SetLogPath. With
            // Is64BitExcel true the x64 XLL name is joined onto it, otherwise the 32-bit name.
            if (Is64BitExcel)
            {
                XLLFilePath = Path.Combine(FilePath, UFT_FILE_NORENXL_64BIT_XLL);
            }
            else
            {
                XLLFilePath = Path.Combine(FilePath, UFT_FILE_NORENXL_XLL);
            }

            // From here FilePath holds the quoted XLL path and is only printed. Registry writes
            // use XLLFilePath, which stays unquoted.
            FilePath = XLLFilePath;
            FilePath = "\"" + FilePath + "\"";
            Console.WriteLine("Addin File Path:" + FilePath);

            Console.WriteLine("Check for Addin Entry in Registry !!!!");
            Logger.AddMessageToLog("Check for Addin Entry in Registry !!!!");

            // Each Excel version's HKCU Options key is opened writable and handled only if it
            // already exists; missing versions are skipped and no key is created. Versions are
            // visited in the order 12, 16, 14, 11, 15, and iKeyCount carries over from one to the
            // next.
            RegistryKey addinsKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Office\12.0\Excel\Options", true);

            if (addinsKey != null)
            {
                AddAddinInRegistry(addinsKey, @"HKCU\SOFTWARE\Microsoft\Office\12.0\Excel\Options");
            }

            addinsKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Office\16.0\Excel\Options", true);

            if (addinsKey != null)
            {
                AddAddinInRegistry(addinsKey, @"HKCU\SOFTWARE\Microsoft\Office\16.0\Excel\Options");
            }


            addinsKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Office\14.0\Excel\Options", true);

            if (addinsKey != null)
            {
                AddAddinInRegistry(addinsKey, @"HKCU\SOFTWARE\Microsoft\Office\14.0\Excel\Options");
            }



            addinsKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Office\11.0\Excel\Options", true);
            if (addinsKey != null)
            {
                AddAddinInRegistry(addinsKey, @"HKCU\SOFTWARE\Microsoft\Office\11.0\Excel\Options");
            }

            addinsKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Office\15.0\Excel\Options", true);
            if (addinsKey != null)
            {
                AddAddinInRegistry(addinsKey, @"HKCU\SOFTWARE\Microsoft\Office\15.0\Excel\Options");

            }
        }
        /// <summary>
        /// Adds XLLFilePath as the next OPEN entry unless a EvleriaLink entry already exists. The
        /// slot name comes from iKeyCount: 0 gives "OPEN", 2 gives "OPEN2". An occupied slot is
        /// left untouched and nothing is written.
        /// </summary>
        public static void AddAddinInRegistry(RegistryKey addinsKey, string regpath)
        {
            // The presence check runs first because it also advances iKeyCount, and that count
            // picks the slot name below.
            if (CheckIfAddinAlreadyPresent(addinsKey) == true)
            {
                Console.WriteLine("Addin Already Registered in the registry " + regpath);
                Logger.AddMessageToLog("Addin Already Registered in the registry " + regpath);
                return;
            }
            if (iKeyCount == 0)
            {
                if (addinsKey.GetValue("OPEN") == null)
                {
                    addinsKey.SetValue("OPEN", XLLFilePath);
                    Console.WriteLine("Successfully added the entry in :" + regpath + " at Key OPEN");
                    Logger.AddMessageToLog("Successfully added the entry in :" + regpath + " at Key OPEN");
                }
                return;
            }
            else
            {
                // Example: an Options key holding OPEN and OPEN1, neither for this add-in, raises
                // iKeyCount by 2. If that is the first key scanned, the new value is named OPEN2.
                // Counts from keys scanned earlier are added on top, so a later version's key can
                // receive a higher number than its own values need.
                string tempkey = "OPEN" + iKeyCount.ToString();
                if (addinsKey.GetValue(tempkey) == null)
                {
                    addinsKey.SetValue(tempkey, XLLFilePath);
                    Console.WriteLine("Successfully added the entry in :" + regpath + " at Key " + tempkey);
                    Logger.AddMessageToLog("Successfully added the entry in :" + regpath + " at Key " + tempkey);
                }
            }
        }

        /// <summary>
        /// Sets Is64BitExcel from the first registry probe that yields a value, and returns true.
        /// It returns false when every probe comes up empty or when any exception is thrown. In
        /// both false cases the flag keeps its previous value, and an exception's message is
        /// printed but not logged.
        /// </summary>
        public static bool CheckBitNessOfExcel()
        {
            try
            {
                Console.WriteLine(@"Check fot Bitness of excel :HKLM\SOFTWARE\Microsoft\Office\ClickToRun\Configuration\Platform");
                Logger.AddMessageToLog(@"Check fot Bitness of excel :HKLM\SOFTWARE\Microsoft\Office\ClickToRun\Configuration\Platform");
                // Click-to-Run installs store the platform here. Exactly x86 means 32-bit, and any
                // other value, including x64, means 64-bit.
                RegistryKey installKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\ClickToRun\Configuration", true);

                if (installKey != null)
                {
                    Console.WriteLine(@"Key is present");
                    Object value = installKey.GetValue("Platform");

                    //'If Platform value is X86 then Excel bitness is 32 bit.
                    Console.WriteLine(@"checking value for Platform Key");
                    if (value != null)
                    {
                        Console.WriteLine(@"Value is present : " + value.ToString());
                        if (value.ToString() == "x86")
                        {
                            Is64BitExcel = false;
                            Console.WriteLine(@"Excel is 32 bit");
                            Logger.AddMessageToLog(@"Excel is 32 bit");
                        }
                        else
                        {
                            Is64BitExcel = true;
                            Console.WriteLine(@"Excel is 64 bit");
                            Logger.AddMessageToLog(@"Excel is 64 bit");
                        }
                        return true;
                    }
                }


                Console.WriteLine(@"Check fot Bitness of excel :HKLM\SOFTWARE\Wow6432Node\Microsoft\Office\12.0\Excel\InstallRoot");
                Logger.AddMessageToLog(@"Check fot Bitness of excel :HKLM\SOFTWARE\Wow6432Node\Microsoft\Office\12.0\Excel\InstallRoot");
                // The InstallRoot probes share one rule: a Path containing Program Files (x86)
                // means 32-bit, anything else 64-bit. The 16.0 and 11.0 probes are reached only
                // when this 12.0 key is absent. If the key exists without a Path value, control
                // jumps straight to the 14.0 probe.
                installKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Office\12.0\Excel\InstallRoot", true);
                if (installKey != null)
                {
                    Console.WriteLine(@"Key is present");
                    Object value = installKey.GetValue("Path");
                    if (value != null)
                    {
                        Console.WriteLine(@"Value is present : " + value.ToString());
                        if (value.ToString().Contains("Program Files (x86)"))
                        {
                            Is64BitExcel = false;
                            Console.WriteLine(@"Excel is 32 bit");
                            Logger.AddMessageToLog(@"Excel is 32 bit");
                        }
                        else
                        {
                            Is64BitExcel = true;
                            Console.WriteLine(@"Excel is 64 bit");
                            Logger.AddMessageToLog(@"Excel is 64 bit");
                        }
                        return true;
                    }
                }
                else
                {
                    Console.WriteLine(@"Check fot Bitness of excel :HKLM\SOFTWARE\Wow6432Node\Microsoft\Office\16.0\Excel\InstallRoot\Path");
                    Logger.AddMessageToLog(@"Check fot Bitness of excel :HKLM\SOFTWARE\Wow6432Node\Microsoft\Office\16.0\Excel\InstallRoot\Path");
                    installKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Office\16.0\Excel\InstallRoot", true);
                    if (installKey != null)
                    {
                        Console.WriteLine(@"Key is present");
                        Object value = installKey.GetValue("Path");
                        if (value != null)
                        {
                            Console.WriteLine(@"Value is present : " + value.ToString());
                            if (value.ToString().Contains("Program Files (x86)"))
                            {
                                Is64BitExcel = false;
                                Console.WriteLine(@"Excel is 32 bit");
                                Logger.AddMessageToLog(@"Excel is 32 bit");
                            }
                            else
                            {
                                Is64BitExcel = true;
                                Console.WriteLine(@"Excel is 64 bit");
                                Logger.AddMessageToLog(@"Excel is 64 bit");
                            }
                            return true;
                        }
                    }
                    else
                    {
                        Console.WriteLine(@"Check fot Bitness of excel :HKLM\SOFTWARE\Wow6432Node\Microsoft\Office\11.0\Excel\InstallRoot\Path");
                        Logger.AddMessageToLog(@"Check fot Bitness of excel :HKLM\SOFTWARE\Wow6432Node\Microsoft\Office\11.0\Excel\InstallRoot\Path");
                        installKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Office\11.0\Excel\InstallRoot", true);
                        if (installKey != null)
                        {
                            Console.WriteLine(@"Key is present");
                            Object value = installKey.GetValue("Path");
                            if (value != null)
                            {
                                Console.WriteLine(@"Value is present : " + value.ToString());
                                if (value.ToString().Contains("Program Files (x86)"))
                                {
                                    Is64BitExcel = false;
                                    Console.WriteLine(@"Excel is 32 bit");
                                    Logger.AddMessageToLog(@"Excel is 32 bit");
                                }
                                else
                                {
                                    Is64BitExcel = true;
                                    Console.WriteLine(@"Excel is 64 bit");
                                    Logger.AddMessageToLog(@"Excel is 64 bit");
                                }
                                return true;
                            }
                        }
                    }

                }




                // The Bitness probes compare against x64: exactly x64 means 64-bit and any other
                // value 32-bit, the reverse default of the Platform check above.
                Console.WriteLine(@"Check fot Bitness of excel :HKLM\Software\Microsoft\Office\14.0\Excel\Bitness");
                Logger.AddMessageToLog(@"Check fot Bitness of excel :HKLM\Software\Microsoft\Office\14.0\Excel\Bitness");
                installKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\14.0\Excel", true);

                if (installKey != null)
                {
                    Console.WriteLine(@"Key is present");
                    Object value = installKey.GetValue("Bitness");

                    //'If bitness value is X64 then Excel bitness is 64 bit.
                    if (value != null)
                    {
                        Console.WriteLine(@"Value is present : " + value.ToString());
                        if (value.ToString() == "x64")
                        {
                            Is64BitExcel = true;
                            Console.WriteLine(@"Excel is 64 bit");
                            Logger.AddMessageToLog(@"Excel is 64 bit");
                        }
                        else
                        {
                            Is64BitExcel = false;
                            Console.WriteLine(@"Excel is 32 bit");
                            Logger.AddMessageToLog(@"Excel is 32 bit");
                        }
                        return true;
                    }
                    // When the 14.0 key exists without a Bitness value, its InstallRoot Path
                    // decides using the Program Files (x86) rule. If Path is also missing, the
                    // 15.0 probe follows.
                    Console.WriteLine(@"Value not present for Bitness");
                    Console.WriteLine(@"Check fot Bitness of excel :HKLM\Software\Microsoft\Office\14.0\Excel\InstallRoot");
                    Logger.AddMessageToLog(@"Check fot Bitness of excel :HKLM\Software\Microsoft\Office\14.0\Excel\InstallRoot");
                    installKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\14.0\Excel\InstallRoot", true);
                    value = installKey.GetValue("Path");
                    if (value != null)
                    {
                        Console.WriteLine(@"Value is present : " + value.ToString());
                        if (value.ToString().Contains("Program Files (x86)"))
                        {
                            Is64BitExcel = false;
                            Console.WriteLine(@"Excel is 32 bit");
                            Logger.AddMessageToLog(@"Excel is 32 bit");
                        }
                        else
                        {
                            Is64BitExcel = true;
                            Console.WriteLine(@"Excel is 64 bit");
                            Logger.AddMessageToLog(@"Excel is 64 bit");
                        }
                        return true;
                    }


                }
                // The 15.0 and 16.0 probes repeat the Bitness-then-InstallRoot pattern used for
                // 14.0, in that order.
                Console.WriteLine(@"Check fot Bitness of excel :HKLM\Software\Microsoft\Office\15.0\Excel\Bitness");
                installKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\15.0\Excel", true);
                if (installKey != null)
                {
                    Object value = installKey.GetValue("Bitness");

                    //'If bitness value is X64 then Excel bitness is 64 bit.
                    if (value != null)
                    {
                        if (value.ToString() == "x64")
                        {
                            Console.WriteLine(@"Excel is 64 bit");
                            Logger.AddMessageToLog(@"Excel is 64 bit");
                            Is64BitExcel = true;
                        }
                        else
                        {
                            Is64BitExcel = false;
                            Console.WriteLine(@"Excel is 32 bit");
                            Logger.AddMessageToLog(@"Excel is 32 bit");
                        }
                        return true;
                    }
                    Console.WriteLine(@"Value not present for Bitness");
                    Console.WriteLine(@"Check fot Bitness of excel :HKLM\Software\Microsoft\Office\15.0\Excel\InstallRoot");
                    Logger.AddMessageToLog(@"Check fot Bitness of excel :HKLM\Software\Microsoft\Office\15.0\Excel\InstallRoot");
                    installKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\15.0\Excel\InstallRoot", true);
                    value = installKey.GetValue("Path");
                    if (value != null)
                    {
                        Console.WriteLine(@"Value is present : " + value.ToString());
                        if (value.ToString().Contains("Program Files (x86)"))
                        {
                            Is64BitExcel = false;
                            Console.WriteLine(@"Excel is 32 bit");
                            Logger.AddMessageToLog(@"Excel is 32 bit");
                        }
                        else
                        {
                            Is64BitExcel = true;
                            Console.WriteLine(@"Excel is 64 bit");
                            Logger.AddMessageToLog(@"Excel is 64 bit");
                        }
                        return true;
                    }
                }
                Console.WriteLine(@"Check fot Bitness of excel :HKLM\Software\Microsoft\Office\16.0\Excel\Bitness");
                installKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\16.0\Excel", true);
                if (installKey != null)
                {
                    Object value = installKey.GetValue("Bitness");

                    //'If bitness value is X64 then Excel bitness is 64 bit.
                    if (value != null)
                    {
                        if (value.ToString() == "x64")
                        {
                            Console.WriteLine(@"Excel is 64 bit");
                            Logger.AddMessageToLog(@"Excel is 64 bit");
                            Is64BitExcel = true;
                        }
                        else
                        {
                            Is64BitExcel = false;
                            Console.WriteLine(@"Excel is 32 bit");
                            Logger.AddMessageToLog(@"Excel is 32 bit");
                        }
                        return true;
                    }
                    Console.WriteLine(@"Value not present for Bitness");
                    Console.WriteLine(@"Check fot Bitness of excel :HKLM\Software\Microsoft\Office\16.0\Excel\InstallRoot");
                    Logger.AddMessageToLog(@"Check fot Bitness of excel :HKLM\Software\Microsoft\Office\16.0\Excel\InstallRoot");
                    installKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\16.0\Excel\InstallRoot", true);
                    value = installKey.GetValue("Path");
                    if (value != null)
                    {
                        Console.WriteLine(@"Value is present : " + value.ToString());
                        if (value.ToString().Contains("Program Files (x86)"))
                        {
                            Is64BitExcel = false;
                            Console.WriteLine(@"Excel is 32 bit");
                            Logger.AddMessageToLog(@"Excel is 32 bit");
                        }
                        else
                        {
                            Is64BitExcel = true;
                            Console.WriteLine(@"Excel is 64 bit");
                            Logger.AddMessageToLog(@"Excel is 64 bit");
                        }
                        return true;
                    }
                }
                // Reached only when every probe found neither a Platform, Bitness nor Path value.
                return false;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception" + ex.Message);
            }
            return false;
        }
        /// <summary>
        /// Returns true if any OPEN* value mentions EvleriaLink, and rewrites the matched slot to
        /// XLLFilePath. Before a match is found, it counts each OPEN* value
        /// it passes into iKeyCount.
        /// </summary>
        public static bool CheckIfAddinAlreadyPresent(RegistryKey addinsKey)
        {
            string[] valueNames = addinsKey.GetValueNames();
            foreach (string valueName in valueNames)
            {
                // Any value name containing OPEN counts here, so names such as OPEN, OPEN1 and
                // OPEN12 all qualify.
                if (valueName.Contains("OPEN"))
                {
                    Object value = addinsKey.GetValue(valueName);
                    if (value != null)
                    {
                        if (value.ToString().Contains("EvleriaLink"))
                        {
                            // Rewriting the matched slot points an older entry at the current XLL
                            // path instead of adding a second OPEN value for the same add-in.
                            addinsKey.SetValue(valueName, XLLFilePath);
                            Console.WriteLine("Excel-AddIn File Path : " + XLLFilePath);
                            return true;
                        }
                    }
                    // A non-matching OPEN value, including one whose data is null, adds one; the
                    // matching value itself is never counted because the method returns first.
                    iKeyCount++;
                }

            }
            return false;
        }


        /// <summary>
        /// Removes values containing "EvleriaLink-AddIn" from each version's Options key. The
        /// value deleted is the one where the match was found.
        /// Any error on a key is swallowed and the loop moves to the next version.
        /// </summary>
        public static void UninstallPreviousAddIn()
        {
            // The same five Excel versions that RegisterXLLAddIn writes to.
            string[] registryPaths = {
                @"SOFTWARE\Microsoft\Office\11.0\Excel\Options",
                @"SOFTWARE\Microsoft\Office\12.0\Excel\Options",
                @"SOFTWARE\Microsoft\Office\14.0\Excel\Options",
                @"SOFTWARE\Microsoft\Office\15.0\Excel\Options",
                @"SOFTWARE\Microsoft\Office\16.0\Excel\Options"
            };

            foreach (string regPath in registryPaths)
            {
                try
                {
                    using (RegistryKey addinsKey = Registry.CurrentUser.OpenSubKey(regPath, true))
                    {
                        if (addinsKey == null)
                        {
                            continue;
                        }

                        // The names are captured before any deletion, so removing values inside
                        // the loop does not disturb the enumeration. Unlike CheckForPreviousAddin,
                        // every matching value in the key is removed, not just the first.
                        string[] valueNames = addinsKey.GetValueNames();
                        Console.WriteLine("Checking for Previous Excel-AddIn in : " + regPath);

                        foreach (string valueName in valueNames)
                        {
                            if (valueName.Contains("OPEN"))
                            {
                                Object value = addinsKey.GetValue(valueName);
                                if (value != null)
                                {
                                    // The match needs the longer -AddIn text. An entry written by
                                    // RegisterXLLAddIn in this run is kept unless its path itself
                                    // contains that text.
                                    if (value.ToString().Contains("EvleriaLink-AddIn"))
                                    {
                                        // The value deleted is the one where the match was found.
                                        // The false argument means a missing value does
                                        // not throw.
                                        var keyPath = valueName;
                                        Console.WriteLine("Deleting previous Excel-AddIn File Path : " + value.ToString() + " at " + keyPath);
                                        addinsKey.DeleteValue(keyPath, false);
                                    }
                                }
                                iKeyCount++;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Deletes the first OPEN value whose data contains the -AddIn text and returns true. It
        /// returns false for a null key or when nothing matches, and non-matching OPEN values seen
        /// before a match add to iKeyCount.
        /// </summary>
        public static bool CheckForPreviousAddin(RegistryKey addinsKey)
        {
            if (addinsKey == null)
            {
                return false;
            }

            string[] valueNames = addinsKey.GetValueNames();
            foreach (string valueName in valueNames)
            {
                if (valueName.Contains("OPEN"))
                {
                    Object value = addinsKey.GetValue(valueName);
                    if (value != null)
                    {
                        if (value.ToString().Contains("EvleriaLink-AddIn"))
                        {
                            var keyPath = valueName;
                            Console.WriteLine("Deleting previous Excel-AddIn File Path : " + value.ToString() + "at " + keyPath);
                            addinsKey.DeleteValue(keyPath, false);
                            return true;
                        }
                    }
                    iKeyCount++;

                }

            }
            return false;
        }
        /// <summary>
        /// For example, "EvleriaLink-x64.xll" becomes "EvleriaLink-x64". Any dots left in the
        /// name would be turned into underscores.
        /// </summary>
        private static string GetRegistryKeyName(string xllFilePath)
        {
            string addinName = Path.GetFileNameWithoutExtension(xllFilePath);
            string excelOptionKeyName = addinName.Replace('.', '_');
            return excelOptionKeyName;
        }


        /// <summary>
        /// Collects the full path of every subkey, at any depth, whose name contains Key, scanning
        /// the 64-bit view of HKCR, HKCU, HKLM, HKU and HKCC in that order. On 32-bit Windows,
        /// Registry64 falls back to the 32-bit view. Matching is a case-sensitive substring test,
        /// so a short Key can return a very large list.
        /// </summary>
        static public List<string> SearchKey(string Key)
        {
            var result = getKeyPath(Key, RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64));
            result.AddRange(getKeyPath(Key, RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64)));
            result.AddRange(getKeyPath(Key, RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)));

            result.AddRange(getKeyPath(Key, RegistryKey.OpenBaseKey(RegistryHive.Users, RegistryView.Registry64)));
            result.AddRange(getKeyPath(Key, RegistryKey.OpenBaseKey(RegistryHive.CurrentConfig, RegistryView.Registry64)));
            return result;
        }
        /// <summary>
        /// Depth-first: each child name is tested, then the child is opened read-only and searched.
        /// A parent's match is therefore listed before its descendants' matches, and a key whose
        /// subkeys cannot be listed yields an empty list.
        /// </summary>
        static private List<string> getKeyPath(string key, RegistryKey registryKey)
        {
            var list = new List<string>();

            if (CanReadRegistryKey(registryKey))
            {

                foreach (var k in registryKey.GetSubKeyNames())
                {
                    if (k.Contains(key))
                    {
                        // registryKey.Name is already the full path from the hive root, such as
                        // HKEY_CURRENT_USER\Software, so appending the child name gives an
                        // absolute path.
                        list.Add(registryKey.Name + "\\" + k);
                    }
                    if (CanReadKey(registryKey, k))
                    {
                        list.AddRange(getKeyPath(key, registryKey.OpenSubKey(k, RegistryKeyPermissionCheck.ReadSubTree)));
                    }
                }
            }
            return list;
        }

        static private bool CanReadRegistryKey(RegistryKey registryKey)
        {
            // Listing subkeys serves as the readability test. Only UnauthorizedAccessException
            // becomes false; any other exception still propagates to the caller.
            try
            {
                registryKey.GetSubKeyNames();
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
        static private bool CanReadKey(RegistryKey registryKey, string keyname)
        {
            // Opening the child read-only is the test here, and only a SecurityException turns
            // into false.
            try
            {
                registryKey.OpenSubKey(keyname, RegistryKeyPermissionCheck.ReadSubTree);
                return true;
            }
            catch (System.Security.SecurityException)
            {
                return false;
            }
        }
        /// <summary>
        /// Applies RemoveKeys to the same five hives as SearchKey and returns the sum of their
        /// counts.
        /// </summary>
        static public int RemoveKey(string Key)
        {
            int count = RemoveKeys(Key, RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64));
            count += RemoveKeys(Key, RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64));
            count += RemoveKeys(Key, RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64));
            count += RemoveKeys(Key, RegistryKey.OpenBaseKey(RegistryHive.Users, RegistryView.Registry64));
            count += RemoveKeys(Key, RegistryKey.OpenBaseKey(RegistryHive.CurrentConfig, RegistryView.Registry64));
            return count;
        }
        /// <summary>
        /// Each child is recursed into before its own name is examined, so deeper levels are
        /// processed first. The count is the children's totals plus one for each DeleteValue call
        /// that succeeds on a name containing key.
        /// </summary>
        static private int RemoveKeys(string key, RegistryKey registryKey)
        {
            int count = 0;
            if (CanReadRegistryKey(registryKey))
            {
                foreach (var k in registryKey.GetSubKeyNames())
                {
                    count += RemoveKeys(key, registryKey.OpenSubKey(k));

                    // A failure on a single name is caught, and the loop moves on to the next
                    // child.
                    try
                    {
                        if (k.Contains(key))
                        {
                            try
                            {
                                registryKey.DeleteValue(k);
                                count++;
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch (Exception)
                    { }


                }
            }
            return count;
        }
    }
}
