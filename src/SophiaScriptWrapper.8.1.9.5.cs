/*
 * Pairs function and parameter names with the WPF controls that edit them, and holds a few small
 * windows and menu-item classes built around MainWindow. Most classes are plain records filled
 * through their constructors. Tboxtboxtbox is the only one that acts on its controls: it turns
 * three text boxes into one command line and stores that line in a combo box. The language, font,
 * window-scale and tooltip classes each make the clicked instance MainWindow's current setting,
 * then call MainWindow to apply it. Info and Info3 compare the running system with the imported
 * values, both read from MainWindow's static fields, and show the result.
 */
using ModernWpf.Controls.Primitives;
using ModernWpf.Media.Animation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Windows.Media.TextFormatting;

namespace SophiaScriptWrapper
{
    public partial class Chkchkalter
    {
        /// <summary>
        /// Holds two function names, each with a check box and a boolean. The six-argument
        /// constructor fills the second pair from the first.
        /// </summary>
        public string Chk1FunctionName { get; set; }
        public string Chk2FunctionName { get; set; }
        public CheckBox Chk1 { get; set; }
        public bool BoolChk1 { get; set; }
        public CheckBox Chk2 { get; set; }
        public bool BoolChk2 { get; set; }
        /// <summary>
        /// Leaves every property at its default, null or false, until the setters fill it.
        /// </summary>
        public Chkchkalter()
        {

        }
        public Chkchkalter(
            string chk1FunctionName,
            string chk2FunctionName,
            CheckBox chk1,
            bool boolChk1,
            CheckBox chk2,
            bool boolChk2)
        {
            // After this constructor runs, Chk2 is the same CheckBox object as Chk1 and BoolChk2
            // equals BoolChk1, whatever chk2 and boolChk2 hold.
            Chk1FunctionName = chk1FunctionName;
            Chk2FunctionName = chk2FunctionName;
            Chk1 = chk1;
            BoolChk1 = boolChk1;
            Chk2 = chk1; // From chk1 not chk2 in .json file (on purpose, avoids duplicates)
            BoolChk2 = boolChk1; // From chk1 not chk2 in .json file (on purpose, avoids duplicates)
        }
    }
    public partial class Donate : Window
    {
        /// <summary>
        /// Copied once, when the window is built, so a later change to MainWindow.sScaleSelected
        /// does not resize a Donate window that is already open.
        /// </summary>
        private string sScaleSelected = MainWindow.sScaleSelected;
        public Donate(string donateTitle)
        {
            InitializeComponent();
            // The title must not be empty, because Substring(0,1) on an empty string throws
            // ArgumentOutOfRangeException. A leading underscore is dropped, so "_Thanks" is shown
            // as "Thanks".
            if (donateTitle.Substring(0,1) == "_")
            {
                Title = donateTitle.Substring(1);
            }
            else 
            { 
                Title = donateTitle; 
            }
            // The text block repeats the title after any underscore is removed, not the raw
            // argument.
            tbDonate.Text = Title;
            // The base height of 145 is raised by the scale's pixel adjustment, then multiplied by
            // the scale percent. For example, with an adjustment of "10" and a scale of "125", the
            // height is (145 + 10) × 1.25 = 193.75. Both strings must parse as numbers or
            // double.Parse throws.
            this.Height = (145 + double.Parse(MainWindow.currentSSWAccessibilityScale.HeightAdjustInPixels)) * (double.Parse(sScaleSelected) / 100);
            // Only the percent applies to the width, with no pixel adjustment: at "125" it is 270
            // × 1.25 = 337.5.
            this.Width = 270 * (double.Parse(sScaleSelected) / 100);
        }
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // The link's URI is passed as the argument to explorer.exe, so the shell opens the
            // address instead of this window.
            Process.Start("explorer.exe", e.Uri.ToString());
        }
    }
    public partial class Cmbchk
    {
        /// <summary>
        /// Ties one combo box and a list of check boxes to a function name, with string lists for
        /// the main and check-box arguments and a boolean list beside the combo box.
        /// </summary>
        public string CmbFunctionName { get; set; }
        public List<string> LstStrMainArg { get; set; }
        public List<string> LstStrChkArg { get; set; }
        public ComboBox MainCmb { get; set; }
        public List<bool> LstBoolMainCmb { get; set; }
        public List<CheckBox> LstChk { get; set; }
        /// <summary>
        /// A plain int set from the constructor; nothing in this class checks it against
        /// LstStrMainArg.
        /// </summary>
        public int IndexOfMainArg { get; set; }

        public Cmbchk()
        {

        }
        public Cmbchk(
            string cmbFunctionName,
            List<string> lstStrMainArg,
            List<string> lstStrChkArg,
            ComboBox mainCmb,
            List<bool> lstBoolMainCmb,
            List<CheckBox> lstChk,
            bool boolTF,
            int indexOfMainArg)
        {
            CmbFunctionName = cmbFunctionName;
            LstStrMainArg = lstStrMainArg;
            LstStrChkArg = lstStrChkArg;
            MainCmb = mainCmb;
            LstBoolMainCmb = lstBoolMainCmb;
            LstChk = lstChk;
            IndexOfMainArg = indexOfMainArg;
        }
    }
    public partial class Cmbchkalter
    {
        /// <summary>
        /// Pairs one combo box, with its function name and argument names, with one check box that
        /// has its own function name.
        /// </summary>
        public string CmbFunctionName { get; set; }
        public List<string> LstStrMainArg { get; set; }
        /// <summary>
        /// Kept as given; nothing in this class checks it against LstStrMainArg.
        /// </summary>
        public int IndexOfInstall { get; set; }
        public string ChkFunctionName { get; set; }
        public string Function2Selects { get; set; }
        public ComboBox Cmb1 { get; set; }
        public List<bool> LstBoolCmb1 { get; set; }
        public CheckBox Chk1 { get; set; }
        public bool BoolChk1 { get; set; }
        public Cmbchkalter()
        {

        }
        public Cmbchkalter(
            string cmbFunctionName,
            List<string> lstStrMainArg,
            int indexOfInstall,
            string chkFunctionName,
            string function2Selects,
            ComboBox cmb1,
            List<bool> lstBoolCmb1,
            CheckBox chk1,
            bool boolChk1)
        {
            CmbFunctionName = cmbFunctionName;
            LstStrMainArg = lstStrMainArg;
            IndexOfInstall = indexOfInstall;
            ChkFunctionName = chkFunctionName;
            Function2Selects = function2Selects;
            Cmb1 = cmb1;
            LstBoolCmb1 = lstBoolCmb1;
            Chk1 = chk1;
            BoolChk1 = boolChk1;
        }
    }
    public partial class Cmbs
    {
        /// <summary>
        /// Groups several combo boxes under one function name. CountCmbInt and WhichMainArgFirst
        /// are stored as given, with no check against the lists.
        /// </summary>
        public string CmbFunctionName { get; set; }
        public List<string> LstStrMainArg { get; set; }
        public int CountCmbInt { get; set; }
        public int WhichMainArgFirst { get; set; }
        public bool BoolTF { get; set; }
        public List<ComboBox> LstCmb1 { get; set; }
        /// <summary>
        /// A flag carried with the record; this class only stores it.
        /// </summary>
        public bool BoolWroteOppositeComment { get; set; }
        public Cmbs()
        {

        }
        public Cmbs(
            string cmbFunctionName,
            List<string> lstStrMainArg,
            int countCmbInt,
            int whichMainArgFirst,
            bool boolTF,
            List<ComboBox> lstCmb1,
            bool boolWroteOppositeComment)
        {
            CmbFunctionName = cmbFunctionName;
            LstStrMainArg = lstStrMainArg;
            CountCmbInt = countCmbInt;
            WhichMainArgFirst = whichMainArgFirst;
            BoolTF = boolTF;
            LstCmb1 = lstCmb1;
            BoolWroteOppositeComment = boolWroteOppositeComment;
        }
    }
    public partial class Cmbcmbcmb
    {
        /// <summary>
        /// Like Cmbs, but it also carries a list of prefix strings beside the combo boxes.
        /// </summary>
        public string CmbFunctionName { get; set; }
        public List<string> LstStrMainArg { get; set; }
        public int CountCmbInt { get; set; }
        public List<string> LstStrPrefixes { get; set; }
        public bool BoolTF { get; set; }
        public List<ComboBox> LstCmb1 { get; set; }
        public Cmbcmbcmb()
        {

        }
        public Cmbcmbcmb(
            string cmbFunctionName,
            List<string> lstStrMainArg,
            int countCmbInt,
            List<string> lstStrPrefixes,
            bool boolTF,
            List<ComboBox> lstCmb1)
        {
            CmbFunctionName = cmbFunctionName;
            LstStrMainArg = lstStrMainArg;
            CountCmbInt = countCmbInt;
            LstStrPrefixes = lstStrPrefixes;
            BoolTF = boolTF;
            LstCmb1 = lstCmb1;
        }
    }
    public partial class Tboxtboxtbox
    {
        /// <summary>
        /// Three text boxes, an Add button and two combo boxes under one function name. AddFunction
        /// reads the text boxes and AddEntry writes to CmbTboxTboxTbox1.
        /// </summary>
        public string TboxFunctionName { get; set; }
        public List<string> LstStrMainArg { get; set; }
        /// <summary>
        /// Starts at the constructor's value and grows by one for each entry AddEntry stores. No
        /// shown code lowers it.
        /// </summary>
        public int CountTboxInt { get; set; }
        public bool BoolTF { get; set; }
        public TextBox Tbox1 { get; set; }
        public TextBox Tbox2 { get; set; }
        public TextBox Tbox3 { get; set; }
        public Button Btn1 { get; set; }
        /// <summary>
        /// The list that AddEntry appends finished command lines to; each item's Content and Tag
        /// hold the same string.
        /// </summary>
        public ComboBox CmbTboxTboxTbox1 { get; set; }
        public ComboBox Cmb2 { get; set; }
        public Tboxtboxtbox()
        {

        }
        /// <summary>
        /// LstStrMainArg holds the three parameter names, in the order of Tbox1 to Tbox3.
        /// </summary>
        public Tboxtboxtbox(
            string tboxFunctionName,
            List<string> lstStrMainArg,
            int countTboxInt,
            bool boolTF,
            TextBox tbox1,
            TextBox tbox2,
            TextBox tbox3,
            Button btn1,
            ComboBox cmbTboxTboxTbox1,
            ComboBox cmb2)
        {
            TboxFunctionName = tboxFunctionName;
            LstStrMainArg = lstStrMainArg;
            CountTboxInt = countTboxInt;
            BoolTF = boolTF;
            Tbox1 = tbox1;
            Tbox2 = tbox2;
            Tbox3 = tbox3;
            Btn1 = btn1;
            CmbTboxTboxTbox1 = cmbTboxTboxTbox1;
            Cmb2 = cmb2;
        }
        /// <summary>
        /// Adds one entry "Function -Param1 v1 -Param2 v2 -Param3 v3" to CmbTboxTboxTbox1. A value
        /// with spaces is put in quotes, unless it already starts with one; the first value is
        /// quoted too whenever the third one is, the form the import reads back.
        /// </summary>
        public void AddEntry(List<string> values)
        {
            // The line starts with the bare function name, and each parameter is appended as "
            // -Name value".
            string entry = TboxFunctionName;
            // Decided once, before the loop, because the first value needs to know whether the
            // third will be quoted.
            bool thirdQuoted = values.Count > 2 && values[2].Trim().Contains(" ");
            // Stops at whichever list is shorter. Extra values are dropped, and missing ones leave
            // their parameters out.
            for (int i = 0; i < values.Count && i < LstStrMainArg.Count; i++)
            {
                string value = values[i].Trim();
                // A value that already starts with a quote is left alone, even if it has spaces.
                // Trace with names A, B, C and values "x", "y", "z w": the third has a space, so
                // the first is quoted too, giving F -A "x" -B y -C "z w".
                if ((value.Contains(" ") || (i == 0 && thirdQuoted)) && !value.StartsWith("\""))
                {
                    value = "\"" + value + "\"";
                }
                entry += " -" + LstStrMainArg[i] + " " + value;
            }
            // Content and Tag get the same string, so either one gives back the full command line.
            CmbTboxTboxTbox1.Items.Add(new ComboBoxItem { Content = entry, Tag = entry });
            // Selecting the last index shows the entry just added.
            CmbTboxTboxTbox1.SelectedIndex = CmbTboxTboxTbox1.Items.Count - 1;
            CountTboxInt++;
        }
        /// <summary>
        /// The Add button: when all three text boxes are filled, they become a new entry, in
        /// order, and are emptied.
        /// </summary>
        public void AddFunction(object sender, RoutedEventArgs e)
        {
            List<string> values = new List<string>();
            foreach (TextBox tbox in new List<TextBox> { Tbox1, Tbox2, Tbox3 })
            {
                // Blank or whitespace-only boxes are skipped. The text is added untrimmed, because
                // AddEntry trims it.
                if (tbox.Text.Trim() != "")
                {
                    values.Add(tbox.Text);
                }
            }
            // The count reaches 3 only when no box was skipped, so values[0..2] always line up
            // with Tbox1..Tbox3. If any box is blank, nothing is added and all three keep their
            // text.
            if (values.Count == 3)
            {
                AddEntry(values);
                // The boxes are cleared only after the entry is stored, so a failed add leaves the
                // input in place.
                Tbox1.Text = Tbox2.Text = Tbox3.Text = "";
            }
        }
    }
    public partial class Cmbtag
    {
        /// <summary>
        /// Just a function name and a flag.
        /// </summary>
        public string CmbFunctionName { get; set; }
        public bool BoolTF { get; set; }

        public Cmbtag()
        {

        }
        public Cmbtag(
            string cmbFunctionName,
            bool boolTF)
        {
            CmbFunctionName = cmbFunctionName;
            BoolTF = boolTF;
        }
    }
    public partial class CmbRequired
    {
        public string CmbFunctionName { get; set; }
        public List<string> LstStrMainArg { get; set; }
        /// <summary>
        /// A string, not an int, so any use as an index must parse it first.
        /// </summary>
        public string RequiredIndex { get; set; }
        public ComboBox Cmb1 { get; set; }
        public List<bool> LstBoolCmb1 { get; set; }
        public CmbRequired()
        {

        }
        public CmbRequired(
            string cmbFunctionName,
            List<string> lstStrMainArg,
            string requiredIndex,
            ComboBox cmb1,
            List<bool> lstBoolCmb1)
        {
            CmbFunctionName = cmbFunctionName;
            LstStrMainArg = lstStrMainArg;
            RequiredIndex = requiredIndex;
            Cmb1 = cmb1;
            LstBoolCmb1 = lstBoolCmb1;
        }
    }
    public partial class Info3 : Window
    {
        private string sTitle;
        private string sHeader;
        /// <summary>
        /// Field initializers run before the constructor body and read MainWindow's static fields
        /// once. For example, "win11" becomes "11".
        /// </summary>
        private string sCurrentOSWindowsVersionNumber = MainWindow.windowsOSVersion.Replace("win", "");
        /// <summary>
        /// The running system counts as LTSC exactly when its LTSC year string is not empty.
        /// </summary>
        private bool bCurrentOSBoolLTSC = MainWindow.sCurrentOSLTSCYear != "";
        private string sCurrentOSLTSCVersionNumber = MainWindow.sCurrentOSLTSCYear;
        private string sCurrentOSCpuArch = MainWindow.cpuArch;
        private string sPowerShellVersion5_1Installed = "";
        private string sPowerShellVersion7Installed = "";
        private string sImportedPS1WindowsVersionNumber = MainWindow.win10or11Imported;
        private bool bImportedPS1BoolLTSC = MainWindow.boolLTSC;
        private string sImportedPS1LTSCVersionNumber = MainWindow.LTSCYearImported;
        /// <summary>
        /// Any value other than "yes", including empty, maps to "X64". So with nothing imported the
        /// architecture is still "X64".
        /// </summary>
        private string sImportedPS1CpuArch = MainWindow.ARMImported == "yes" ? "ARM64" : "X64";
        private string sImportedPS1PowerShellVersionNumber = MainWindow.powerShellVersion;
        private bool bWindowsVersionNumber = false;
        private bool bLTSC = false;
        private bool bLTSCVersion = false;
        private bool bCpuArch = false;
        private bool bPS5_1 = false;
        private bool bPS7 = false;
        private bool bPS = false;
        public Info3(string s)
        {
            InitializeComponent();
            // Must run first: the display call and the PowerShell checks below read fields that
            // start as "" until this copies MainWindow's values.
            GetPSVersionInstalled();
            DisplayCurrentOSInfo();
            DisplayPSVersionInstalledInfo();
            DisplayImportedPSInfo();
            // Each comparison below sets a flag. The flags are combined at the end to fill the
            // compatibility text.
            if (sCurrentOSWindowsVersionNumber == sImportedPS1WindowsVersionNumber)
            {
                bWindowsVersionNumber = true;
            }
            if (bCurrentOSBoolLTSC == bImportedPS1BoolLTSC)
            {
                bLTSC = true;
                // The LTSC years are compared only when both sides agree on whether the system is
                // LTSC.
                if (sCurrentOSLTSCVersionNumber == sImportedPS1LTSCVersionNumber)
                {
                    bLTSCVersion = true;
                }
            }
            // Trimmed, lower-case comparison, so "ARM64" matches "arm64 ".
            if (sCurrentOSCpuArch.ToLower().Trim() == sImportedPS1CpuArch.ToLower().Trim())
            {
                bCpuArch = true;
            }
            // A plain substring test on the imported version text: "5.1" sets bPS5_1, and any
            // string holding a 7 sets bPS7.
            if (sImportedPS1PowerShellVersionNumber.Contains("5"))
            {
                bPS5_1 = true;
            }
            if (sImportedPS1PowerShellVersionNumber.Contains("7"))
            {
                bPS7 = true;
            }
            // bPS becomes true when either PowerShell version the script names is marked "yes" as
            // installed. The non-short-circuit & still evaluates both sides.
            if (sPowerShellVersion5_1Installed == "yes" & bPS5_1)
            {
                bPS = true;
            }
            if (sPowerShellVersion7Installed == "yes" & bPS7)
            {
                bPS = true;
            }
            // Trace: current and imported both "10", neither LTSC, both X64, imported PowerShell
            // "5.1", and 5.1 installed "yes". The first test fails because bCurrentOSBoolLTSC is
            // false, and the second gives "Yes".
            if (bWindowsVersionNumber & bCurrentOSBoolLTSC & bLTSCVersion & bCpuArch & bPS)
            {
                tblckCompatibility.Text = "Yes";
            } 
            else if (bWindowsVersionNumber & bCpuArch & bPS)
            {
                tblckCompatibility.Text = "Yes";
            }
            else if (sImportedPS1WindowsVersionNumber != "")
            {
                tblckCompatibility.Text = "No"; 
            }
            else 
            {
                tblckCompatibility.Text = "Nothing Imported.";
            }
        }
        /// <summary>
        /// Copies MainWindow's installed-PowerShell markers, which the display and the
        /// compatibility checks compare with "yes".
        /// </summary>
        private void GetPSVersionInstalled()
        {
            sPowerShellVersion5_1Installed = MainWindow.powerShellVersion5_1Installed;
            sPowerShellVersion7Installed = MainWindow.powerShellVersion7Installed;
        }
        /// <summary>
        /// LTSC is tested before ARM, so an LTSC system on ARM shows only the LTSC text.
        /// </summary>
        private void DisplayCurrentOSInfo()
        {
            if(bCurrentOSBoolLTSC)
            {
                tblckCurrentOS.Text = sCurrentOSWindowsVersionNumber + " LTSC " + sCurrentOSLTSCVersionNumber;
            }
            else if (sCurrentOSCpuArch.ToLower() == "arm64")
            {
                tblckCurrentOS.Text = sCurrentOSWindowsVersionNumber + " ARM";
            }
            else
            {
                tblckCurrentOS.Text = sCurrentOSWindowsVersionNumber;
            }
        }
        /// <summary>
        /// Yields, for example, "PS 5.1 Installed: yes, PS 7 Installed: " when the second marker is
        /// empty.
        /// </summary>
        private void DisplayPSVersionInstalledInfo()
        {
            string sStringForPowerShellVersions5_1 = "PS 5.1 Installed: ";
            string sStringForPowerShellVersions7 = "PS 7 Installed: ";
            if (sPowerShellVersion5_1Installed != "")
            {
                sStringForPowerShellVersions5_1 += sPowerShellVersion5_1Installed;
            }
            if (sPowerShellVersion7Installed != "")
            {
                sStringForPowerShellVersions7 += sPowerShellVersion7Installed;
            }
            tblckPowerShellVersionsInstalled.Text = sStringForPowerShellVersions5_1 + ", " + sStringForPowerShellVersions7;
        }
        /// <summary>
        /// Same precedence as the current-OS display: LTSC, then ARM, then the bare version. An
        /// empty version string shows "Nothing Imported.".
        /// </summary>
        private void DisplayImportedPSInfo()
        {
            if (bImportedPS1BoolLTSC)
            {

                tblckImportedSophiaScript.Text = sImportedPS1WindowsVersionNumber + " LTSC " + sImportedPS1LTSCVersionNumber;
            }
            else if (sImportedPS1CpuArch.ToLower() == "arm64")
            {
                tblckImportedSophiaScript.Text = sImportedPS1WindowsVersionNumber + " ARM";
            }
            else if (sImportedPS1WindowsVersionNumber != "")
            {
                tblckImportedSophiaScript.Text = sImportedPS1WindowsVersionNumber;
            }
            else
            {
                tblckImportedSophiaScript.Text = "Nothing Imported.";
            }
        }
    }
    public partial class Info : Window
    {
        /// <summary>
        /// The window title and the header are both set from the same MainWindow text.
        /// </summary>
        private string sTitle = MainWindow.stextBlockInformation;
        private string sHeader = MainWindow.stextBlockInformation;
        private string sCOS = "";
        private string sWhichSSfWYouNeed = MainWindow.stextBlockWhichSSfWYouNeed;
        /// <summary>
        /// Read once at construction from MainWindow's static fields, the same way as in Info3.
        /// </summary>
        private string sCurrentOSWindowsVersionNumber = MainWindow.windowsOSVersion.Replace("win", "");
        private bool bCurrentOSBoolLTSC = MainWindow.sCurrentOSLTSCYear != "";
        private string sCurrentOSLTSCVersionNumber = MainWindow.sCurrentOSLTSCYear;
        private string sCurrentOSCpuArch = MainWindow.cpuArch;
        private string sPowerShellVersion5_1Installed = "";
        private string sPowerShellVersion7Installed = "";
        private string sImportedPS1WindowsVersionNumber = MainWindow.win10or11Imported;
        private bool bImportedPS1BoolLTSC = MainWindow.boolLTSC;
        private string sImportedPS1LTSCVersionNumber = MainWindow.LTSCYearImported;
        private string sImportedPS1CpuArch = MainWindow.ARMImported == "yes" ? "ARM64" : "X64";
        private string sImportedPS1PowerShellVersionNumber = MainWindow.powerShellVersion;
        private bool bWindowsVersionNumber = false;
        private bool bLTSC = false;
        private bool bLTSCVersion = false;
        private bool bCpuArch = false;
        private bool bPS5_1 = false;
        private bool bPS7 = false;
        private bool bPS = false;
        /// <summary>
        /// Filled by DisplayCurrentOSInfo and read by DisplayWhatSophiaScriptNeeded, so those two
        /// calls must keep that order.
        /// </summary>
        private string stringCurrentOS = "";
        public Info(string s)
        {
            InitializeComponent();
            Title = sTitle;
            tblckHeader.Text = sHeader;
            tblckSubHeaderTwo.Text = sWhichSSfWYouNeed;
            // Must run before DisplayWhatSophiaScriptNeeded, which tests the copied markers
            // against "yes".
            GetPSVersionInstalled();
            DisplayCurrentOSInfo();
            DisplayPSVersionInstalledInfo();
            DisplayImportedPSInfo();
            if (sCurrentOSWindowsVersionNumber == sImportedPS1WindowsVersionNumber)
            {
                bWindowsVersionNumber = true;
            }
            if (bCurrentOSBoolLTSC == bImportedPS1BoolLTSC)
            {
                bLTSC = true;
                if (sCurrentOSLTSCVersionNumber == sImportedPS1LTSCVersionNumber)
                {
                    bLTSCVersion = true;
                }
            }
            if (sCurrentOSCpuArch.ToLower().Trim() == sImportedPS1CpuArch.ToLower().Trim())
            {
                bCpuArch = true;                
            }
            if (sImportedPS1PowerShellVersionNumber.Contains("5"))
            {
                bPS5_1 = true;
            }
            if (sImportedPS1PowerShellVersionNumber.Contains("7"))
            {
                bPS7 = true;
            }
            if (sPowerShellVersion5_1Installed == "yes" & bPS5_1)
            {
                bPS = true;
            }
            if (sPowerShellVersion7Installed == "yes" & bPS7)
            {
                bPS = true;
            }
            // Runs last, after stringCurrentOS and the installed markers are set. The flags
            // computed above do not change what it shows.
            DisplayWhatSophiaScriptNeeded();
        }
        private void GetPSVersionInstalled()
        {
            sPowerShellVersion5_1Installed = MainWindow.powerShellVersion5_1Installed;
            sPowerShellVersion7Installed = MainWindow.powerShellVersion7Installed;
        }
        /// <summary>
        /// Builds the text in stringCurrentOS instead of a text block, with LTSC taking precedence
        /// over ARM as in Info3.
        /// </summary>
        private void DisplayCurrentOSInfo()
        {
            if (bCurrentOSBoolLTSC)
            {
                stringCurrentOS = sCurrentOSWindowsVersionNumber + " LTSC " + sCurrentOSLTSCVersionNumber;
            }
            else if (sCurrentOSCpuArch.ToLower() == "arm64")
            {
                stringCurrentOS = sCurrentOSWindowsVersionNumber + " ARM";
            }
            else
            {
                stringCurrentOS = sCurrentOSWindowsVersionNumber;
            }
        }
        private void DisplayPSVersionInstalledInfo()
        {
            string sStringForPowerShellVersions5_1 = "PS 5.1 Installed: ";
            string sStringForPowerShellVersions7 = "PS 7 Installed: ";
            if (sPowerShellVersion5_1Installed != "")
            {
                sStringForPowerShellVersions5_1 += sPowerShellVersion5_1Installed;
            }
            if (sPowerShellVersion7Installed != "")
            {
                sStringForPowerShellVersions7 += sPowerShellVersion7Installed;
            }
        }
        private void DisplayImportedPSInfo()
        {

        }
        /// <summary>
        /// Starts from the current-OS text and appends one label for each installed version. For
        /// example, "11" with both marked "yes" becomes "11 PowerShell 5.1 PowerShell 7", and with
        /// neither it stays "11".
        /// </summary>
        private void DisplayWhatSophiaScriptNeeded()
        {
            tblckWhichSophiaScript.Text = stringCurrentOS;
            if (sPowerShellVersion5_1Installed == "yes")
            {
                tblckWhichSophiaScript.Text += " PowerShell 5.1";
            }
            if (sPowerShellVersion7Installed == "yes")
            {
                tblckWhichSophiaScript.Text += " PowerShell 7";
            }
        }
    }
    public partial class SSWLanguage
    {
        /// <summary>
        /// One language entry: a code, a folder, and window and control sizes kept as strings.
        /// </summary>
        public string Code { get; set; }
        public string Folder { get; set; }
        public string WidthOfWrapper { get; set; }
        public string HeightOfWrapper { get; set; }
        public string WidthLabel { get; set; }
        public string WidthLabelContextTab { get; set; }
        public string WidthComboBox { get; set; }
        public string WidthComboBoxSystemTab { get; set; }
        public string WidthComboBoxStartMenuTab { get; set; }
        public SSWLanguage()
        {

        }
        /// <summary>
        /// The sizes are pixel values as text, as WrapperLocalizations.json holds them.
        /// </summary>
        public SSWLanguage(
            string code,
            string folder,
            string widthOfWrapper,
            string heightOfWrapper,
            string widthLabel,
            string widthLabelContextTab,
            string widthComboBox,
            string widthComboBoxSystemTab,
            string widthComboBoxStartMenuTab)
        {
            Code = code;
            Folder = folder;
            WidthOfWrapper = widthOfWrapper;
            HeightOfWrapper = heightOfWrapper;
            WidthLabel = widthLabel;
            WidthLabelContextTab = widthLabelContextTab;
            WidthComboBox = widthComboBox;
            WidthComboBoxSystemTab = widthComboBoxSystemTab;
            WidthComboBoxStartMenuTab = widthComboBoxStartMenuTab;
        }
        /// <summary>
        /// Makes this the main window's language: its size, its widths, then its texts.
        /// </summary>
        public void LanguageFunction(object sender, RoutedEventArgs e)
        {
            // The cast throws InvalidCastException if the application's main window is not a
            // MainWindow.
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            // Set before the calls below, so any of them that reads currentSSWLanguage sees this
            // language. Size comes first, then widths, then texts.
            mainWindow.currentSSWLanguage = this;
            mainWindow.ResizeWindow();
            mainWindow.SetLanguageWidths();
            mainWindow.ChangeToolTipsTagsUIForCurrentLanguage();
            // Passes the language menu and the clicked item to MainWindow.CheckOwnMenuItem.
            MainWindow.CheckOwnMenuItem(mainWindow.menuLanguage, sender);
        }
    }
    public partial class SSWFontScale
    {
        public string Header { get; set; }
        public string LabelWidth { get; set; }
        public SSWFontScale()
        {

        }
        public SSWFontScale(
            string header,
            string labelWidth)
        {
            Header = header;
            LabelWidth = labelWidth;
        }
        /// <summary>
        /// Header is the font size and LabelWidth the width of the labels beside it.
        /// </summary>
        public void FontScaleFunction(object sender, RoutedEventArgs e)
        {
            // Same pattern as the language entry: make this instance current, apply it, then mark
            // the clicked menu item.
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            mainWindow.currentSSWFontScale = this;
            mainWindow.ChangeFontSizeToCurrentSSWFontScale();
            MainWindow.CheckOwnMenuItem(mainWindow.menuFontScale, sender);
        }
    }
    public partial class SSWAccessibilityScale
    {
        public string Code { get; set; }
        public string Header { get; set; }
        public string HeightAdjustInPixels { get; set; }
        public SSWAccessibilityScale()
        {

        }
        /// <summary>
        /// Code is the language, Header the scale in percent.
        /// </summary>
        public SSWAccessibilityScale(
            string code,
            string header,
            string heightAdjustInPixels)
        {
            Code = code;
            Header = header;
            HeightAdjustInPixels = heightAdjustInPixels;
        }
        public void AccessibilityScaleFunction(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            // Header goes into the static scale text that Donate later parses with double.Parse,
            // so it must be numeric text such as "125".
            MainWindow.sScaleSelected = Header;
            // This instance's HeightAdjustInPixels is what Donate adds to its base height.
            MainWindow.currentSSWAccessibilityScale = this;
            // Both values are stored before resizing, so ResizeWindow runs with the new scale
            // already in place.
            mainWindow.ResizeWindow();
            MainWindow.CheckOwnMenuItem(mainWindow.menuWindowScale, sender);
        }
    }
    public partial class SSWToolTipScale
    {
        public string Header { get; set; }
        public SSWToolTipScale()
        {

        }
        /// <summary>
        /// Header is the tooltip scale in percent.
        /// </summary>
        public SSWToolTipScale(
            string header)
        {
            Header = header;
        }
        public void ToolTipScaleFunction(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            // Stored first, then ScaleAllToolTips is called to apply the current tooltip scale.
            mainWindow.currentSSWToolTipScale = this;
            mainWindow.ScaleAllToolTips();
            MainWindow.CheckOwnMenuItem(mainWindow.menuToolTips, sender);
        }
    }
    public partial class MoreData
    {
        /// <summary>
        /// Two strings and two untyped objects that travel together; callers must cast ObjectMD and
        /// ObjectMD2 back to whatever they stored.
        /// </summary>
        public string StringMD { get; set; }
        public string StringMD2 { get; set; }
        public object ObjectMD { get; set; }
        public object ObjectMD2 { get; set; }
        public MoreData()
        {

        }
        public MoreData(
            string stringMD,
            string stringMD2,
            object objectMD,
            object objectMD2)
        {
            StringMD = stringMD;
            StringMD2 = stringMD2;
            ObjectMD = objectMD;
            ObjectMD2 = objectMD2;
        }
    }
}
