/*
 * Locates, loads and wires up a set of dependency assemblies at run time. LoadAssemblies checks a
 * file list against a folder beside the executable and a fallback folder taken from the registry
 * or an INI file. It may let a dialog copy the files or record a search path, then resolves each
 * file with FindCorrectPath. It tries the 4.0 variant of the main assembly first and falls back to
 * the 2.0 set, passes the loaded assemblies to AssembyResolveHandler and fills static s_Instance
 * fields from plugin types. Static flags limit this to one successful run and block re-entry while
 * loading.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using MAI;
using GalmeVia;
using System.Reflection;
using System.IO;
using Microsoft.Win32;

namespace ValdaTia
{
    internal static class CommonInternal
    {
        /// <summary>
        /// Set only after LoadAssemblies finishes without an exception; after that, later calls
        /// return at once.
        /// </summary>
        internal static bool g_Initialized = false;
        /// <summary>
        /// True when the pointer size exceeds four bytes, meaning a 64-bit process; it decides
        /// whether the main assembly is taken from the x64 subfolder.
        /// </summary>
        internal static bool g_x64 = false;
        internal static Assembly g_MAIAssembly = null;
        internal static Assembly g_MAIControlsAssembly = null;
        internal static Assembly g_MAIControlsResDeAssembly = null;
        internal static bool g_bRunningOn40 = false;
        internal static bool g_bMAIv2Enabled = false;
        /// <summary>
        /// Raised only around the assembly loading itself, so a nested call to LoadAssemblies
        /// during that time returns instead of loading again.
        /// </summary>
        private static bool g_Initializing = false;

        /// <summary>
        /// Limits GetLVRegistryEntry to one registry lookup, although both the static constructor
        /// and LoadAssemblies call it.
        /// </summary>
        private static bool g_RegistryLVPathsearched = false;
        /// <summary>
        /// Root of the fallback folder, read from the registry. It may stay null or empty, and
        /// TempPath is then just "\MAIAssemblies".
        /// </summary>
        public static string g_sLVPath;
        /// <summary>
        /// Runs the registry lookup before any member is used, so the later call in LoadAssemblies
        /// returns early.
        /// </summary>
        static CommonInternal()
        {
            GetLVRegistryEntry();
        }

        /// <summary>
        /// Both guards return without any signal. After an exception neither flag stays set, so the
        /// next call tries the whole load again.
        /// </summary>
        internal static void LoadAssemblies()
        {
            if (g_Initialized)
                return;
            if (g_Initializing)
                return;

            if (IntPtr.Size > 4)
                g_x64 = true;

            // The primary folder is the MAIAssemblies subfolder of the executable's directory, for
            // example <startup>\MAIAssemblies.
            string sWRAPPath = Application.StartupPath;

            // The executable's name without extension, used to look for an INI file with the same
            // name beside it.
            string sCallerName = Path.GetFileNameWithoutExtension(Application.ExecutablePath);

            try
            {
                FormResolveMissingDependencies Dialog = new FormResolveMissingDependencies();
                // These are relative names, some under de and x64 subfolders. CopyFiles uses the
                // same names for both source and destination, so both folders need the same
                // subfolder layout.
                Dialog.FileList = new List<MAIdependencyItem>{
                    new MAIdependencyItem {Name = "MAI_v2_NET20_DLL.dll" },
                    new MAIdependencyItem { Name = "MAI_v2_NET40_DLL.dll" },
                    new MAIdependencyItem { Name = "GalmeVia_NET40.dll" },
                    new MAIdependencyItem { Name = "GalmeVia_NET20.dll" },
                    new MAIdependencyItem { Name = "MAI.Controls.Configuration.NET20.dll" },
                    new MAIdependencyItem { Name = "MAI.Controls.Configuration.NET40.dll" },
                    new MAIdependencyItem { Name = "MC4KRNL.gpci" },
                    new MAIdependencyItem { Name = "MC4QUATTRO.gpci" },
                    new MAIdependencyItem { Name = "de\\MAI.Controls.Configuration.NET20.resources.dll" },
                    new MAIdependencyItem { Name = "de\\MAI.Controls.Configuration.NET40.resources.dll" },
                    new MAIdependencyItem { Name = "x64\\MAI_v2_NET20_DLL.dll" },
                    new MAIdependencyItem { Name = "x64\\MAI_v2_NET40_DLL.dll" },
                    new MAIdependencyItem { Name = "x64\\MC4KRNL.gpci" },
                    new MAIdependencyItem { Name = "x64\\MC4QUATTRO.gpci" }
                };
                Dialog.ExpectedPath = sWRAPPath + @"\MAIAssemblies";

                Dialog.TempPath = g_sLVPath + @"\MAIAssemblies";

                // Only AsExpected is read after this first check; the return value of CheckFiles
                // is used only in the INI branch below.
                Dialog.CheckFiles();

                if (!Dialog.AsExpected)
                {
                    // The lookup already ran in the static constructor, so this returns early;
                    // TempPath is reassigned only when a path was found.
                    GetLVRegistryEntry();
                    if(!string.IsNullOrEmpty(g_sLVPath))
                        Dialog.TempPath = g_sLVPath + @"\MAIAssemblies";

                    string INI_FileName = sWRAPPath + @"\" + sCallerName + ".ini";
                    Dialog.InifileFound = File.Exists(INI_FileName);
                    // The INI lookup is turned off when the lowercased executable name equals this
                    // literal, so that host always goes on to the dialog.
                    if (sCallerName.ToLower().Equals("labview"))
                        Dialog.InifileFound = false;

                    INIFile oIniFile = null;
                    bool bShowDialog = true;
                    if (Dialog.InifileFound)
                    {
                        oIniFile = new INIFile(INI_FileName);
                        // The section name is spelled as written, and a renamed section would no
                        // longer match existing INI files. Directory.Exists is false for a null or
                        // empty value, so a missing key falls through to the dialog.
                        string IniPath = oIniFile.IniReadValue("MAIAssemply", "AdditionalSearchPath");
                        if (Directory.Exists(IniPath))
                        {
                            Dialog.TempPath = IniPath;

                            // A successful check against the INI folder skips the dialog, and
                            // TempPath stays the INI folder for the path resolution below.
                            if (Dialog.CheckFiles())
                                bShowDialog = false;
                        }
                    }
                    if(bShowDialog)
                        if (Dialog.ShowDialog() == DialogResult.OK)
                        {
                            // The copy action copies the listed files from TempPath into
                            // ExpectedPath, and the INI action stores TempPath under the key read
                            // above. Any other result does nothing more, and path resolution still
                            // follows.
                            switch (Dialog.UserAction)
                            {
                                case dependencyAction.edaCopy:
                                    CopyFiles(Dialog.FileList, Dialog.TempPath, Dialog.ExpectedPath);
                                    break;
                                case dependencyAction.edaINI:
                                    oIniFile.IniWriteValue("MAIAssemply", "AdditionalSearchPath", Dialog.TempPath);
                                    break;
                            }
                        }

                }

                // Each call prefers ExpectedPath and falls back to TempPath, throwing
                // FileNotFoundException when neither holds the file. All eight calls run before
                // any loading, so one missing file of either set aborts the whole load. Only the
                // main assembly uses the x64 subfolder, and only in 64-bit processes.
                string FullPathMAIAssemblyPath20 = FindCorrectPath(Dialog.ExpectedPath, Dialog.TempPath, "MAI_v2_NET20_DLL.dll", g_x64);
                string FullPathMAIControlsPath20 = FindCorrectPath(Dialog.ExpectedPath, Dialog.TempPath, "MAI.Controls.Configuration.NET20.dll", false);
                // The German resource assemblies sit in a de subfolder under either root.
                string FullPathMAIControlsResDePath20 = FindCorrectPath(Dialog.ExpectedPath + @"\de", Dialog.TempPath + @"\de", "MAI.Controls.Configuration.NET20.resources.dll", false);
                string FullPathPluginPath20 = FindCorrectPath(Dialog.ExpectedPath, Dialog.TempPath, "GalmeVia_NET20.dll", false);

                string FullPathMAIAssemblyPath40 = FindCorrectPath(Dialog.ExpectedPath, Dialog.TempPath, "MAI_v2_NET40_DLL.dll", g_x64);
                string FullPathMAIControlsPath40 = FindCorrectPath(Dialog.ExpectedPath, Dialog.TempPath, "MAI.Controls.Configuration.NET40.dll", false);
                string FullPathMAIControlsResDePath40 = FindCorrectPath(Dialog.ExpectedPath + @"\de", Dialog.TempPath + @"\de", "MAI.Controls.Configuration.NET40.resources.dll", false);
                string FullPathPluginPath40 = FindCorrectPath(Dialog.ExpectedPath, Dialog.TempPath, "GalmeVia_NET40.dll", false);

                g_Initializing = true;
                try
                {
                    // LoadMAIv2 returns false on any exception from loading the 4.0 file, and the
                    // complete 2.0 set is then used instead.
                    if (LoadMAIv2(FullPathMAIAssemblyPath40))
                    {
                        LoadMAIControls(FullPathMAIControlsPath40);
                        LoadMAIControlsResDe(FullPathMAIControlsResDePath40);
                        // Registered only after all three assemblies are loaded, because it takes
                        // the current values of the three static fields.
                        AssembyResolveHandler.SetReplacements(g_MAIAssembly, g_MAIControlsAssembly, g_MAIControlsResDeAssembly);

                        LoadPluginAndCreateInterfaceInstances(FullPathPluginPath40);
                    }
                    else
                    {
                        // The result is not checked on this path; the remaining loads run
                        // regardless.
                        LoadMAIv2(FullPathMAIAssemblyPath20);
                        LoadMAIControls(FullPathMAIControlsPath20);
                        LoadMAIControlsResDe(FullPathMAIControlsResDePath20);
                        AssembyResolveHandler.SetReplacements(g_MAIAssembly, g_MAIControlsAssembly, g_MAIControlsResDeAssembly);

                        LoadPluginAndCreateInterfaceInstances(FullPathPluginPath20);
                    }
                    
                }
                finally
                {
                    g_Initializing = false;
                }
            }
            catch (Exception e)
            {
                // Any exception, including FileNotFoundException from FindCorrectPath, is shown as
                // text and leaves g_Initialized false.
                MessageBox.Show(e.ToString());
                return;
            }
            g_Initialized = true;
        }
        /// <summary>
        /// Reads the Path value from the default registry view first, and from the 32-bit view
        /// through getWOWRegentry only when nothing was found there.
        /// </summary>
        private static void GetLVRegistryEntry()
        {
            if (g_RegistryLVPathsearched)
                return;
            
            RegistryKey rk = Registry.LocalMachine;
            string sRegistrykey = @"SOFTWARE\National Instruments\LabVIEW\CurrentVersion";

            rk = rk.OpenSubKey(sRegistrykey);
            if (rk != null)
            {
                g_sLVPath = (string)rk.GetValue("Path");
                rk.Close();
            }

            if (string.IsNullOrEmpty(g_sLVPath))
                g_sLVPath = getWOWRegentry(sRegistrykey, "Path");

            g_RegistryLVPathsearched = true;
        }
        /// <summary>
        /// Example: with ExpectedPath "A", TempPath "B", file f and in_x64_Folder true, it checks
        /// A\x64\f, then B\x64\f, and otherwise throws.
        /// </summary>
        private static string FindCorrectPath(string ExpectedPath, string TempPath, string Filename, bool in_x64_Folder)
        {
            if (in_x64_Folder)
            {
                ExpectedPath += @"\x64";
                TempPath += @"\x64";
            }
            string FullPath = ExpectedPath + @"\" + Filename;
            if (File.Exists(FullPath))
                return FullPath;

            FullPath = TempPath + @"\" + Filename;
            if (File.Exists(FullPath))
                return FullPath;
            throw new FileNotFoundException(Filename);
        }
        /// <summary>
        /// Creates the destination root plus x64 and de subfolders so that every relative name in
        /// the list resolves. Existing destination files are kept, and a failure on one file is
        /// swallowed so the remaining files are still tried.
        /// </summary>
        private static void CopyFiles(List<MAIdependencyItem> AIList, string AISourcePath, string AIDestPath)
        {
            if (!Directory.Exists(AIDestPath))
                Directory.CreateDirectory(AIDestPath);
            if (!Directory.Exists(AIDestPath + @"\x64"))
                Directory.CreateDirectory(AIDestPath + @"\x64");
            if (!Directory.Exists(AIDestPath + @"\de"))
                Directory.CreateDirectory(AIDestPath + @"\de");

            for (int i = 0; i < AIList.Count; i++)
            {
                try
                {
                    string SourceFile = AISourcePath + @"\" + AIList[i].Name;
                    string DestFile = AIDestPath + @"\" + AIList[i].Name;
                    if (!File.Exists(DestFile))
                        File.Copy(SourceFile, DestFile, true);
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Returns false at the first listed file missing from the folder; an empty list yields
        /// true.
        /// </summary>
        private static bool CheckFilesResideAsExpected(List<MAIdependencyItem> AIList,  string AIExpectedPath)
        {

            for (int i = 0; i < AIList.Count; i++)
            {
                if (!File.Exists(AIExpectedPath + @"\" + AIList[i].Name))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Opens the key with the 32-bit registry view flag and reads the value into a
        /// 4096-character buffer. Any exception returns an empty string.
        /// </summary>
        private static string getWOWRegentry(string regstring, string keyname)
        {
            try
            {
                UIntPtr Hkey;
                UInt32 Type = 23;
                UInt32 dwBufSize = 2424;
                StringBuilder str = new StringBuilder(4096);

                RegKeyFromx64.RegOpenKeyExW(RegKeyFromx64.HKEY_LOCAL_MACHINE, regstring, 0,
                   RegKeyFromx64.KEY_READ | RegKeyFromx64.KEY_WOW64_32KEY, out Hkey);
                RegKeyFromx64.RegQueryValueEx(Hkey, keyname, 0, out Type, str, ref dwBufSize);
                RegKeyFromx64.RegQueryValueEx(Hkey, keyname, 0, out Type, str, ref dwBufSize);
                RegKeyFromx64.RegCloseKey(Hkey);

                return str.ToString();
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Each s_Instance is set from the type of the same name in the GalmeVia namespace. A
        /// missing type shows a message box and leaves that field null.
        /// </summary>
        private static void LoadPluginAndCreateInterfaceInstances(string AIPluginPath)
        {
            Assembly Plugin = Assembly.LoadFile(AIPluginPath);
            if (Plugin == null)
            {
                MessageBox.Show(ValdaTia.Resources.MessageStrings.ErrorLoadingPlugin);
                return;
            }

            Card.s_Instance = (ICard)CreateInterfaceInstance(Plugin, "Card");
            AD.s_Instance = (IAD)CreateInterfaceInstance(Plugin, "AD");
            DA.s_Instance = (IDA)CreateInterfaceInstance(Plugin, "DA");
            Counter.s_Instance = (ICounter)CreateInterfaceInstance(Plugin, "Counter");
            Online.s_Instance = (IOnline)CreateInterfaceInstance(Plugin, "Online");
            PWM.s_Instance = (IPWM)CreateInterfaceInstance(Plugin, "PWM");
            SSI.s_Instance = (ISSI)CreateInterfaceInstance(Plugin, "SSI");
            TTL.s_Instance = (ITTL)CreateInterfaceInstance(Plugin, "TTL");
            MeasurementConfiguration.s_Instance = (IMeasurementConfiguration)CreateInterfaceInstance(Plugin, "MeasurementConfiguration");
        }
        /// <summary>
        /// Finds the type by the full name "GalmeVia." plus AITypename and creates it through its
        /// public parameterless constructor.
        /// </summary>
        private static object CreateInterfaceInstance(Assembly AIAssembly, string AITypename)
        {
            Type[] Typen = AIAssembly.GetTypes();
            Type PluginType = AIAssembly.GetType("GalmeVia." + AITypename);
            if (PluginType == null)
            {
                MessageBox.Show(ValdaTia.Resources.MessageStrings.ErrorLoadingPlugin);
                return null;
            }
            return Activator.CreateInstance(PluginType);
        }
        private static void LoadMAIControls(string AIPath)
        {
            g_MAIControlsAssembly = Assembly.LoadFile(AIPath);
        }
        private static void LoadMAIControlsResDe(string AIPath)
        {
            g_MAIControlsResDeAssembly = Assembly.LoadFile(AIPath);
        }
        /// <summary>
        /// Loads the assembly from a byte copy of the file into the current domain, so the loaded
        /// assembly has no file location; the result is not kept.
        /// </summary>
        private static void LoadAssembly(string AIPath)
        {
            byte[] Filebytes = System.IO.File.ReadAllBytes(AIPath);
            AppDomain.CurrentDomain.Load(Filebytes);
        }
        /// <summary>
        /// Invokes a static Init method on the first type the assembly reports and stores its
        /// boolean result. A BadImageFormatException is taken to mean the 2.0 runtime, where v2 is
        /// treated as enabled.
        /// </summary>
        private static void LoadAndInitPolicyHelper(string AIPath)
        {
            Assembly PolicyHelperAssembly;

            try
            {
                PolicyHelperAssembly = Assembly.LoadFile(AIPath);
                Type[] Typen = PolicyHelperAssembly.GetTypes();
                MemberInfo[] membersInfo = Typen[0].GetMembers();
                object result = Typen[0].GetMethod("Init").Invoke(Typen[0], null);
                g_bRunningOn40 = true;
                g_bMAIv2Enabled = (bool)result;
            }
            catch (System.BadImageFormatException) //We are running on 2.0
            {
                g_bRunningOn40 = false;
                g_bMAIv2Enabled = true;
            }
            
        }
        /// <summary>
        /// Returns false instead of throwing so that LoadAssemblies can fall back to the 2.0 set.
        /// g_MAIAssembly keeps its previous value when LoadFile throws.
        /// </summary>
        private static bool LoadMAIv2(string AIPath)
        {
            try
            {
                g_MAIAssembly = Assembly.LoadFile(AIPath);
                g_MAIAssembly.GetName().CultureInfo = Application.CurrentCulture;
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// A null object adds a missing-method message box, and the detailed error form is shown in
        /// every case.
        /// </summary>
        internal static void ShowErrorMessage(object AI_CA_Object, System.Reflection.MethodBase AIMethodInfo, string AIErrorMessage, string AIStackTrace, params object[] list)
        {
            if (AI_CA_Object == null)
                MessageBox.Show(ValdaTia.Resources.MessageStrings.Error_MethodMissing, ValdaTia.Resources.MessageStrings.FATALERRORCaption);
            FormErrorMessage.Show(AIMethodInfo, AIErrorMessage, AIStackTrace, list);
        }
    }
}
