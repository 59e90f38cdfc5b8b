/*
 * Sets up the main window. The constructor creates one empty Section per script region and fills
 * three parallel lists in a fixed order: the sections, their tab panels and their display names.
 * It then reads facts about the running Windows from the registry and loads the JSON data files
 * from the Config folder. If any checked file is missing, it shows a message and closes the window
 * once it has loaded. Otherwise it sets up the scale menus, the autosave timer and the starting
 * language. The helpers at the end find region markers as whole lines in a script's text and cut
 * out the text between them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using MessageBox = ModernWpf.MessageBox;

namespace SophiaScriptWrapper
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: fields, the start of the window and small helpers.
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Sections
        /// <summary>
        /// Each section field is built by NewSection in the constructor and then put into
        /// listSections; the field and the list entry are the same object, so filling one fills the
        /// other.
        /// </summary>
        private Section initialActionsSec;
        private Section systemProtectionSec;
        private Section privacyTelemetrySec;
        private Section uiPersonalizationSec;
        private Section oneDriveSec;
        private Section systemSec;
        private Section wslSec;
        private Section uwpAppsSec;
        private Section gamingSec;
        private Section scheduledTasksSec;
        private Section defenderSecuritySec;
        private Section contextMenuSec;
        private Section updatePoliciesSec;

        // Sections in script order; listStackPanels and listStringSectionsNames follow the same order.
        public static List<Section> listSections = new List<Section>();
        private List<StackPanel> listStackPanels = new List<StackPanel>();
        private List<string> listStringSectionsNames = new List<string>();
        private List<Section> listSectionsLTSC2019 = new List<Section>();
        private List<Section> listSectionsLTSC2021 = new List<Section>();
        private List<Section> listSectionsLTSC2024 = new List<Section>();

        private string sInitialActions;
        private string sSystemProtection;
        private string sPrivacyTelemetry;
        private string sUIPersonalization;
        private string sOneDrive;
        private string sSystem;
        private string sWSL;
        private string sUWPApps;
        private string sGaming;
        private string sScheduledTasks;
        private string sMicrosoftDefenderSecurity;
        private string sContextMenu;
        private string sUpdatePolicies;

        private string startLineRegionInitialActions = "#region Initial Actions";
        private string startLineRegionSystemProtection = "#region System Protection";
        private string endLineRegionInitialActions = "#endregion Initial Actions";
        private string endLineRegionUpdatePolicies = "#endregion Update Policies";
        #endregion Sections

        #region Operating system and imported script
        // Read once at start. Info and Info3 read these, so they are static.
        public static string windowsOSVersion = "";
        public static string cpuArch = "";
        public static string sCurrentEditionProEduEnterHome = "";
        public static string sCurrentOSLTSCYear = "";
        /// <summary>
        /// These hold the text "yes" or "no", not a bool; GetOperatingSystemFacts sets both from
        /// the registry.
        /// </summary>
        public static string powerShellVersion5_1Installed = "no";
        public static string powerShellVersion7Installed = "no";
        /// <summary>
        /// A two-letter ISO code such as "de"; GetOperatingSystemFacts overwrites it before the
        /// constructor uses it to pick the starting language.
        /// </summary>
        private string OSLanguage = "en";

        // Filled by an import.
        public static string win10or11Imported = "";
        public static string LTSCYearImported = "";
        public static string ARMImported = "";
        public static bool boolLTSC = false;
        public static string powerShellVersion = "";
        private string selectString = "";
        private string scriptTop = "";
        private string parentFolder = "";
        private string userSophiaPS1ImportFilename = "";
        private List<string> allPS1SelectList = new List<string>();
        private bool boolOpenPS1Successful = false;
        private bool boolSSWVersionGood = false;
        private bool boolAlreadyRefreshed = false;
        #endregion Operating system and imported script

        #region File names
        private string psm1Filename = "Sophia.psm1";
        private string folderPsm1Filename = "Module";
        private string psd1Filename = "SophiaScript.psd1";
        private string folderPsd1Filename = "Module";
        private string pathPsd1Filename = "";
        private string minPS5ver = "5.1";
        private string minPS7ver = "7.0";
        private string notesToFindForWindows10Psm1 = "Windows 10 version";
        private string notesToFindForWindows11Psm1 = "Windows 11 version";
        private string notesToFindForWindows11ARMPsm1 = "ARM64";

        // The data files lie in the Config folder beside the program.
        private static string configFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config");
        /// <summary>
        /// Each path is fixed when the window object is created, from the folder the program runs
        /// in, not from the current working directory.
        /// </summary>
        private string wrapperConfigJSONFilename = Path.Combine(configFolder, "WrapperConfig.json");
        private string wrapperLocalizationsJSONFilename = Path.Combine(configFolder, "WrapperLocalizations.json");
        private string wrapperAccessibilityScalesJSONFilename = Path.Combine(configFolder, "WrapperAccessibilityScales.json");
        private string wrapperToolTipScalesJSONFilename = Path.Combine(configFolder, "WrapperToolTipScales.json");
        private string wrapperFontScalesJSONFilename = Path.Combine(configFolder, "WrapperFontScales.json");
        private string beforeAfterJSONFilename = Path.Combine(configFolder, "BeforeAfter.json");
        private string configFilenameWindows10 = Path.Combine(configFolder, "Windows10.json");
        private string configFilenameWindows10LTSC = Path.Combine(configFolder, "Windows10LTSC.json");
        private string configFilenameWindows11 = Path.Combine(configFolder, "Windows11.json");
        private string configFilenameWindows11ARM = Path.Combine(configFolder, "Windows11ARM.json");
        private string configFilenameWindows11LTSC = Path.Combine(configFolder, "Windows11LTSC.json");
        #endregion File names

        #region Strings
        private string messageBoxDoesNotExist = "does not exist.";
        private string messageBoxDoesNotExistDE = "existiert nicht.";
        private string messageBoxDoesNotExistRU = "не существует.";
        private string messageBoxFilesMissingClose = "Files of the program are missing, so it will close.";
        private string messageBoxFilesMissingCloseDE = "Dateien des Programms fehlen, daher wird es geschlossen.";
        private string messageBoxFilesMissingCloseRU = "Файлы программы отсутствуют, поэтому она будет закрыта.";
        private string messageBoxMaybeFilesNotUnzippedProperly = "Maybe the files were not unzipped properly.";
        private string messageBoxMaybeFilesNotUnzippedProperlyDE = "Vielleicht wurden die Dateien nicht richtig entpackt.";
        private string messageBoxMaybeFilesNotUnzippedProperlyRU = "Возможно, файлы были распакованы неправильно.";
        private string messageBoxPS1FileHasToBeInFolder = "The .ps1 file has to be in the folder that holds the Module folder with Sophia.psm1.";
        private string messageBoxPresetDoesNotMatchOS = "The imported script does not match this operating system.";
        private string messageBoxPresetNotComp = "is not a script this program can read.";
        private string messageBoxPowerShellNotInstalled = "is not installed on this computer.";
        private string statusBarHover = "Hover over a setting to read what it does.";
        private string statusBarClearEverything = "Every setting is cleared.";
        private string stringTimerMenuAutosaveHeader = "Autosave";
        private string sScale = "Scale";
        private string sScaleUp = "Scale up";
        private string sScaleDown = "Scale down";
        private string sSkip = "Skip";
        public static string stextBlockInformation = "Information";
        public static string stextBlockWhichSSfWYouNeed = "The script this computer needs:";
        #endregion Strings

        #region Controls, menus and settings
        private List<Label> listAllLabels = new List<Label>();
        private List<ComboBox> listAllComboBoxs = new List<ComboBox>();
        private List<CheckBox> listAllCheckBoxs = new List<CheckBox>();
        private List<Cmbchk> listAllCmbchks = new List<Cmbchk>();
        private List<TextBlock> listAllTextBlocks = new List<TextBlock>();
        private List<Image> listAllImages = new List<Image>();
        private List<TextBox> listAllTextBoxs = new List<TextBox>();
        private List<Button> listAllButtons = new List<Button>();
        private List<ToolTip> listAllToolTips = new List<ToolTip>();
        private List<MenuItem> listMenuItemAS = new List<MenuItem>();
        private List<MenuItem> listMenuItemFS = new List<MenuItem>();
        private List<MenuItem> listMenuItemTS = new List<MenuItem>();
        private List<SSWLanguage> listSSWLanguage = new List<SSWLanguage>();
        private List<SSWAccessibilityScale> listSSWAccessibilityScale = new List<SSWAccessibilityScale>();
        private List<SSWFontScale> listSSWFontScale = new List<SSWFontScale>();
        private List<SSWToolTipScale> listSSWToolTipScale = new List<SSWToolTipScale>();
        private List<string> listStringBefore = new List<string>();
        private List<string> listStringAfter = new List<string>();
        private List<string> listStringAllFunctionNamesOnly = new List<string>();

        /// <summary>
        /// Declared dynamic so members of the loaded JSON can be reached without casts; binding
        /// happens only at run time, so a wrong property name is not caught at build.
        /// </summary>
        private dynamic arrayJSONWC = new JArray();
        private dynamic arrayJSONWL = new JArray();
        private dynamic arrayJSONWAS = new JArray();
        private dynamic arrayJSONWTS = new JArray();
        private dynamic arrayJSONWFS = new JArray();
        private dynamic arrayJSONBeforeAfter = new JArray();
        // The function data of the imported Windows version (LoadJson).
        private JArray arrayJSONData = new JArray();

        // The applied language and scales; the window scale is static because Donate reads it.
        internal SSWLanguage currentSSWLanguage;
        internal SSWFontScale currentSSWFontScale;
        internal SSWToolTipScale currentSSWToolTipScale;
        public static string sScaleSelected = "100";
        public static SSWAccessibilityScale currentSSWAccessibilityScale;

        private DispatcherTimer autoSaveTimer;
        private string autosaveFilename = "";
        private int autosaveIntervalInSeconds = 0;
        private int autosaveIntervalInSecondsCopyToAdd = 0;
        private string lineToFindInPS1ToGetTopOfScriptTopLine = "";
        private string lineToFindInPS1ToGetTopOfScriptBottomLine = "";
        #endregion Controls, menus and settings

        public MainWindow()
        {
            // This has to run first, because it creates the named XAML controls (the section
            // panels and the menus) that the rest of the constructor puts into lists and clicks.
            InitializeComponent();

            initialActionsSec = NewSection("Initial Actions");
            systemProtectionSec = NewSection("System Protection");
            privacyTelemetrySec = NewSection("Privacy & Telemetry");
            uiPersonalizationSec = NewSection("UI & Personalization");
            oneDriveSec = NewSection("OneDrive");
            systemSec = NewSection("System");
            wslSec = NewSection("WSL");
            uwpAppsSec = NewSection("UWP apps");
            gamingSec = NewSection("Gaming");
            scheduledTasksSec = NewSection("Scheduled tasks");
            defenderSecuritySec = NewSection("Microsoft Defender & Security");
            contextMenuSec = NewSection("Context menu");
            updatePoliciesSec = NewSection("Update Policies");
            // There are thirteen sections, in the script's region order. The panel list and the
            // name list use the same index for the same section, so a new section must go in at
            // the same place in all three lists.
            listSections = new List<Section>
            {
                initialActionsSec, systemProtectionSec, privacyTelemetrySec, uiPersonalizationSec, oneDriveSec, systemSec, wslSec,
                uwpAppsSec, gamingSec, scheduledTasksSec, defenderSecuritySec, contextMenuSec, updatePoliciesSec
            };
            listStackPanels = new List<StackPanel>
            {
                spInitialActions, spSystemProtection, spPrivacyTelemetry, spUIPersonalization, spOneDrive, spSystem, spWSL,
                spUWP, spGaming, spScheduledTasks, spDefenderSecurity, spContextMenu, spUpdatePolicies
            };
            // This runs before the name list is built, because that list takes whatever the name
            // fields hold at that moment; a later change to one of those fields does not reach the
            // list.
            GetNamesOfSections();
            listStringSectionsNames = new List<string>
            {
                sInitialActions, sSystemProtection, sPrivacyTelemetry, sUIPersonalization, sOneDrive, sSystem, sWSL,
                sUWPApps, sGaming, sScheduledTasks, sMicrosoftDefenderSecurity, sContextMenu, sUpdatePolicies
            };
            MakeListSectionsForLTSC();

            // Sets the OS facts and OSLanguage; the language choice at the end of the constructor
            // reads OSLanguage.
            GetOperatingSystemFacts();
            StartupLoadStringsForMessageBoxBasedOnLanguage();
            SetPathsForImportantFiles();

            // Loading comes before the existence check, so the check only decides whether setup
            // goes on; it does not decide whether the loaders run.
            LoadWrapperConfigJson();
            LoadWrapperLocalizationsJson();
            LoadWrapperAccessibilityScalesJson();
            LoadWrapperToolTipScalesJson();
            LoadWrapperFontScalesJson();
            LoadJsonBeforeAfter();
            // Five files are checked. If any one is absent, the message is shown and setup stops
            // here, so the menus, the autosave timer and the language are never set up.
            if (!CheckFileExists(wrapperConfigJSONFilename) || !CheckFileExists(wrapperLocalizationsJSONFilename) ||
                !CheckFileExists(wrapperAccessibilityScalesJSONFilename) || !CheckFileExists(wrapperToolTipScalesJSONFilename) ||
                !CheckFileExists(wrapperFontScalesJSONFilename))
            {
                MessageBox.Show(messageBoxFilesMissingClose + "\n" + messageBoxMaybeFilesNotUnzippedProperly);
                // The window cannot be closed before it is shown, so it closes as soon as it loads.
                Loaded += (sender, e) => Close();
                return;
            }

            GetWrapperConfigVariables();
            GetWrapperLocalizationsVariables();
            SetupWrapperAccessibilityScaleListAndMenu();
            // The tab headers join the control lists now, so a font scale chosen before an
            // import resizes them.
            AddSectionControlsToList();
            SetupWrapperFontScaleListAndMenu();
            SetupWrapperToolTipScaleListAndMenu();
            ConvertJsonBeforeAfterToList();
            SetUpAutoSaveTimer();
            menuAutosave.Header = stringTimerMenuAutosaveHeader;

            // The operating system's language, else English.
            int indexLanguage = listSSWLanguage.FindIndex(language => language.Code == OSLanguage);
            // Example: a German OS gives "de". If no loaded language has that code, FindIndex
            // returns -1 and "en" is tried instead; if that is missing too, no language is
            // applied.
            if (indexLanguage < 0)
            {
                indexLanguage = listSSWLanguage.FindIndex(language => language.Code == "en");
            }
            // The index into listSSWLanguage is also used as the index into menuLanguage.Items, so
            // the language menu must hold one item per language, in the same order. Raising
            // ClickEvent runs that item's Click handler as if the user had chosen it, so the
            // starting language takes the same path as a later choice.
            if (indexLanguage >= 0)
            {
                ((MenuItem)menuLanguage.Items[indexLanguage]).RaiseEvent(new RoutedEventArgs(MenuItem.ClickEvent));
            }
        }

        /// <summary>
        /// A section of the script's region regionName, with every list and dictionary empty.
        /// </summary>
        private static Section NewSection(string regionName)
        {
            // Every section gets new lists and dictionaries of its own, so filling one section
            // never changes another. The markers are built from the name: NewSection("WSL") yields
            // FindString "#region WSL" and EndString "#endregion WSL", which the whole-line search
            // below must match exactly.
            return new Section("#region " + regionName, "", new List<string>(), "", new List<string>(),
                new Dictionary<string, string>(), new List<RadioButton>(), new List<ComboBox>(), new List<Label>(),
                new Dictionary<string, string>(), new List<CheckBox>(), new Dictionary<string, List<CheckBox>>(),
                new Dictionary<string, List<string>>(), new Dictionary<string, List<ComboBox>>(),
                new Dictionary<string, List<string>>(), new Dictionary<string, List<CheckBox>>(),
                new Dictionary<string, List<string>>(), new List<string>(), new List<string>(),
                new List<string>(), new List<string>(), new List<string>(),
                new Dictionary<string, List<string>>(), new Dictionary<string, string>(),
                new List<string>(), new List<Cmbs>(), new List<Tboxtboxtbox>(), new List<Cmbcmbcmb>(),
                new List<Cmbtag>(), new List<Cmbchk>(), new List<string>(), new List<string>(),
                new Dictionary<string, bool>(), new List<CmbRequired>(), new List<Cmbchkalter>(),
                new List<Chkchkalter>(), "#endregion " + regionName);
        }

        /// <summary>
        /// Reads the Windows version, edition, LTSC year, processor and installed PowerShell versions.
        /// </summary>
        private void GetOperatingSystemFacts()
        {
            string keyCurrentVersion = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion";
            // Registry.GetValue returns null when the key is missing and the given default when
            // only the value is missing; both cases end as "0", so the build is 0 and the version
            // falls to "win10". Build text that is not a whole number makes int.Parse throw.
            int build = int.Parse((string)Registry.GetValue(keyCurrentVersion, "CurrentBuildNumber", "0") ?? "0");
            string editionID = (string)Registry.GetValue(keyCurrentVersion, "EditionID", "") ?? "";

            // Windows 11 starts at build 22000.
            windowsOSVersion = build >= 22000 ? "win11" : "win10";
            // Any architecture other than Arm64, including 32-bit x86, is recorded as "X64".
            cpuArch = RuntimeInformation.OSArchitecture == Architecture.Arm64 ? "ARM64" : "X64";
            // Any edition text that contains "Enterprise", "EnterpriseS" included, is shortened to
            // "Enterprise"; other editions, such as "Professional", stay as read.
            sCurrentEditionProEduEnterHome = editionID.Contains("Enterprise") ? "Enterprise" : editionID;

            // LTSC editions are the Enterprise S ones; the year follows from the build.
            sCurrentOSLTSCYear = "";
            // Contains also matches longer IDs that begin with "EnterpriseS". Example:
            // "EnterpriseS" with build 19044 gives the year "2021" and the version "win10"; with
            // build 26100 it gives "2024" and "win11". Any other build leaves the year empty.
            if (editionID.Contains("EnterpriseS"))
            {
                if (build == 17763)
                {
                    sCurrentOSLTSCYear = "2019";
                }
                else if (build == 19044)
                {
                    sCurrentOSLTSCYear = "2021";
                }
                else if (build == 26100)
                {
                    sCurrentOSLTSCYear = "2024";
                }
            }

            string powerShellEngine = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\PowerShell\3\PowerShellEngine", "PowerShellVersion", "") ?? "";
            // This is a prefix test on the engine version text: "5.1.19041.1" counts as installed,
            // while a missing value gives "" and so "no".
            powerShellVersion5_1Installed = powerShellEngine.StartsWith(minPS5ver) ? "yes" : "no";
            // OpenSubKey returns null when the key does not exist; a using block accepts null, and
            // the null test turns that case into "no". One installed version subkey or more means
            // "yes".
            using (RegistryKey powerShellCore = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\PowerShellCore\InstalledVersions"))
            {
                powerShellVersion7Installed = powerShellCore != null && powerShellCore.SubKeyCount > 0 ? "yes" : "no";
            }

            GetLanguageTwoCharacterOfCurrentOperatingSystem();
        }

        private void GetLanguageTwoCharacterOfCurrentOperatingSystem()
        {
            // InstalledUICulture is the language Windows was installed with, which can differ from
            // the current user's display language.
            OSLanguage = CultureInfo.InstalledUICulture.TwoLetterISOLanguageName;
        }

        #region Helpers
        private bool CheckFileExists(string path)
        {
            // File.Exists returns false, without throwing, for a null or empty path or one the
            // caller may not read.
            return File.Exists(path);
        }

        /// <summary>
        /// Versions are compared as strings, ordinal: "7.2" is past "7.0", "5.1" before it.
        /// </summary>
        private int CompareStrings(string a, string b)
        {
            // The result is negative, zero or positive. The comparison goes character by
            // character, so "10.0" sorts before "7.0" because '1' comes before '7'.
            return string.CompareOrdinal(a, b);
        }

        /// <summary>
        /// The text after the last "-", trimmed: "OneDrive -AllUsers" gives "AllUsers".
        /// </summary>
        public static string ReturnLastPartFromInput(string input)
        {
            // With no "-", LastIndexOf gives -1, so the whole input comes back trimmed; a null
            // input throws.
            return input.Substring(input.LastIndexOf("-") + 1).Trim();
        }

        /// <summary>
        /// Index of the first line, at or after from, that is the marker alone (trailing white
        /// space aside), or -1. "#region System" does not match "#region System Protection".
        /// </summary>
        private int IndexOfWholeLine(string text, string marker, int from)
        {
            // A hit counts only if it starts a line and the rest of its line trims to nothing, so
            // a trailing "\r" is allowed but leading spaces are not. Example: in "#region System
            // Protection\r\n#region System\r\n", the hit at 0 is rejected because " Protection\r"
            // remains; the search resumes at 1 and accepts the hit at 27.
            int index = text.IndexOf(marker, from, StringComparison.Ordinal);
            while (index != -1)
            {
                int lineEnd = text.IndexOf('\n', index);
                if (lineEnd == -1)
                {
                    lineEnd = text.Length;
                }
                if ((index == 0 || text[index - 1] == '\n') && text.Substring(index + marker.Length, lineEnd - index - marker.Length).Trim() == "")
                {
                    return index;
                }
                index = text.IndexOf(marker, index + 1, StringComparison.Ordinal);
            }
            return -1;
        }

        /// <summary>
        /// The index just past the marker's line, or 0 when the marker is missing.
        /// </summary>
        private int SubstractReturn(string text, string marker)
        {
            // For a non-empty marker, a found marker always yields a position past its own text,
            // so 0 can only mean not found. Example: in "#region A\nfoo" the marker's line ends at
            // 9, so 10 (the start of "foo") is returned; with no newline after the marker, the
            // text length is returned.
            int index = IndexOfWholeLine(text, marker, 0);
            if (index == -1)
            {
                return 0;
            }
            int lineEnd = text.IndexOf('\n', index);
            return lineEnd == -1 ? text.Length : lineEnd + 1;
        }

        private int SubstractReturnBetween(string text, string marker)
        {
            return SubstractReturn(text, marker);
        }

        /// <summary>
        /// The text from the start marker up to, not including, the end marker found at or after
        /// from; "" when a marker is missing.
        /// </summary>
        private string FirstStringReturn(string text, string startMarker, string endMarker, int from)
        {
            // The start is always searched from the top of the text, and only the end search uses
            // from. Example: for "#region A\nx\n#endregion A\n" with from 0, the start is 0 and
            // the end is 12, giving "#region A\nx\n" with its trailing newline. An end found
            // before the start also gives "".
            int start = IndexOfWholeLine(text, startMarker, 0);
            int end = IndexOfWholeLine(text, endMarker, from);
            if (start == -1 || end == -1 || end < start)
            {
                return "";
            }
            return text.Substring(start, end - start);
        }

        /// <summary>
        /// As FirstStringReturn, but the end marker is kept; the caller cuts it off.
        /// </summary>
        private string FirstStringReturnBetween(string text, string startMarker, string endMarker, int from)
        {
            // A miss stays "" rather than turning into the bare end marker. The marker is appended
            // without its line end, so the example above gives "#region A\nx\n#endregion A".
            string between = FirstStringReturn(text, startMarker, endMarker, from);
            return between == "" ? "" : between + endMarker;
        }
        #endregion Helpers
    }
}
