/*
 * Imports a PowerShell script and its module, cuts the script into one text per section, and
 * selects the window's controls to match that text. ImportMenu_NeedAsync asks for a .ps1 file and
 * passes it to OpenPs1File. OpenPs1File reads the module to set win10or11Imported,
 * LTSCYearImported and ARMImported, picks a slicing scheme from them, stores each Section's
 * SelectString and calls Clear. After the version checks pass, a JSON config is chosen from the OS
 * and the imported values, the sections build their select lists and dictionaries, and
 * SelectControlsFromSelectList applies them to combo boxes, check boxes and association rows. All
 * of these methods share listSections, the imported version fields, boolLTSC and the status bar,
 * alongside toggle and clear helpers.
 */
namespace SophiaScriptWrapper
{
    using Microsoft.Win32;
    using ModernWpf.Controls;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Security.Principal;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using MsgBox = ModernWpf.MessageBox;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        //control events
        private void IpConflict(Object sender, EventArgs e)
        {
            // Assumes the sender sits directly inside a StackPanel, because the parent is only
            // cast, never checked, before its children are walked.
            Control selectControl = sender as Control;
            StackPanel parStackPanel = (VisualTreeHelper.GetParent(selectControl)) as StackPanel;
            //we iterate all children of parent panel for ip address conflict detection in both comboboxes.
            List<string> strList = new List<string>();
            // children gets one entry per panel child, null for any child that is not a ComboBox,
            // so children[1] is the panel's second child. strList holds only the selections
            // actually made.
            List<ComboBox> children = new List<ComboBox>();
            foreach (FrameworkElement child in parStackPanel.Children)
            {
                ComboBox cmbBox = child as ComboBox;
                children.Add(cmbBox);
                if (cmbBox != null)
                {
                    if (cmbBox.SelectedItem != null)
                    {
                        strList.Add(cmbBox.SelectedItem.ToString());
                    }
                }
            }

            //ip address conflict test.
            if (strList.Count > 1)
            {
                // Only the first two selections are compared; if both combo boxes show the same
                // item, the second child's selection is dropped and the first one's is kept.
                if (strList[0] == strList[1])
                {
                    children[1].SelectedItem = null;
                }
            }
        }

        //combobox method
        private void CmbSelectIndexXInitialActions()
        {
            foreach (Section sec in listSections)
            {
                foreach (CmbRequired cmbReq in sec.ListCmbRequiredIA)
                {
                    // RequiredIndex is stored as text, so Int32.Parse turns it into the index;
                    // text that is not an integer makes Parse throw a FormatException.
                    cmbReq.Cmb1.SelectedIndex = Int32.Parse(cmbReq.RequiredIndex);
                }
            }
        }

        //special functions checkbox/checkboxlist methods
        private void SelectOppositeSChk(Dictionary<string, List<CheckBox>> sChkList)
        {
            // Inverts every box of every group; a box whose IsChecked is null (indeterminate)
            // matches neither test and is left as it is.
            foreach (KeyValuePair<string, List<CheckBox>> di in sChkList)
            {
                foreach (CheckBox chk in di.Value)
                {
                    if (chk.IsChecked == true)
                    {
                        chk.IsChecked = false;
                    }
                    else if (chk.IsChecked == false)
                    {
                        chk.IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Same inversion for a flat list: true becomes false and false becomes true, while null
        /// stays null.
        /// </summary>
        private void SelectOppositeChk(List<CheckBox> chkList)
        {
            foreach (CheckBox cb in chkList)
            {
                if (cb.IsChecked == true)
                {
                    cb.IsChecked = false;
                }
                else if (cb.IsChecked == false)
                {
                    cb.IsChecked = true;
                }
            }
        }

        //special functions combobox methods
        private void SelectOppositeCmb(List<ComboBox> cbList)
        {
            // Two rules apply: small combo boxes swap their first two items, and larger ones
            // reselect by the word stored on the selected item's MoreData.
            foreach (ComboBox cb in cbList)
            {
                // With two or three items, index 0 and index 1 swap; a third item (index 2) or no
                // selection (-1) stays unchanged, so a three-item box set to its third entry is
                // not inverted.
                if (cb.Items.Count == 3 || cb.Items.Count == 2)
                {
                    if (cb.SelectedIndex == 0)
                    {
                        cb.SelectedIndex = 1;
                    }
                    else if (cb.SelectedIndex == 1)
                    {
                        cb.SelectedIndex = 0;
                    }
                }
                else if (cb.SelectedItem is ComboBoxItem cmbi)
                {
                    // Only reached when a ComboBoxItem is selected and its DataContext is
                    // MoreData; an empty selection or other item types leave the box untouched.
                    if (cmbi.DataContext is MoreData md)
                    {
                        if (md.StringMD2.ToString() is string s)
                        {
                            // StringMD2 names the index to move to: "" clears the selection, and
                            // "Zero" to "Five" select 0 to 5. For example, if the selected item
                            // carries "Two", index 2 becomes selected. Any other text leaves the
                            // selection as it was.
                            if (s == "")
                            {
                                cb.SelectedIndex = -1;
                            }
                            else if (s == "Zero")
                            {
                                cb.SelectedIndex = 0;
                            }
                            else if (s == "One")
                            {
                                cb.SelectedIndex = 1;
                            }
                            else if (s == "Two")
                            {
                                cb.SelectedIndex = 2;
                            }
                            else if (s == "Three")
                            {
                                cb.SelectedIndex = 3;
                            }
                            else if (s == "Four")
                            {
                                cb.SelectedIndex = 4;
                            }
                            else if (s == "Five")
                            {
                                cb.SelectedIndex = 5;
                            }
                        }
                    }
                }
            }
        }

        //Clear methods
        private void Clear()
        {
            ///normal controls
            foreach (Section sec in listSections)
            {
                // Plain section controls are reset first: combo box text is blanked and both plain
                // and grouped check boxes are unchecked.
                ClearComboBox(sec.ComboBoxes);
                ClearCheckBox(sec.CheckBoxes);
                ClearSelectSpecialCheckBox(sec.DictStringListChk);
            }
            ///initial actions doesn't have any special 
            ClearSelectCheckBoxPESCEverything();
            // These cross-section clears walk ListTboxtboxtboxSA and ListCmbsUF, so they must run
            // before the loop below replaces those lists; run afterwards, they would find empty
            // lists and leave the old controls showing their values.
            ClearSelectSetAssociationsEverything();
            ClearSelectComboBoxUFEverything();
            ///special controls
            foreach (Section sec in listSections)
            {
                // Each special-control list starts empty again for the next fill; while
                // ListCmbRequiredIA is empty, CmbSelectIndexXInitialActions has nothing to set.
                sec.ListTboxtboxtboxSA = new List<Tboxtboxtbox> { };
                sec.ListCmbsUF = new List<Cmbs> { };
                sec.ListCmbchkPESC = new List<Cmbchk> { };
                sec.ListCmbRequiredIA = new List<CmbRequired> { };
                sec.ListCmbchkalterODAU = new List<Cmbchkalter> { };
                sec.ListChkchkalterUWPFAU = new List<Chkchkalter> { };
            }

            // The clear message goes to the status bar with a matching tooltip. Each call adds one
            // more ToolTip to listAllToolTips.
            tblckStatusBarMessage.Text = statusBarClearEverything;
            ToolTip tooltip1 = new ToolTip();
            tooltip1.Content = statusBarClearEverything;
            tblckStatusBarMessage.ToolTip = tooltip1;
            listAllToolTips.Add(tooltip1);
        }
        //normal controls methods
        private void ClearSelectComboBoxUF(Section sec)
        {
            // The section's function-to-value map is replaced, so SelectItemInComboBoxComboBoxUF
            // finds nothing to select until it is filled again. Every combo box of the section's
            // Cmbs is then deselected.
            sec.SelectDictStringStringUF = new Dictionary<string, string>();
            foreach (Cmbs cmbs in sec.ListCmbsUF)
            {
                foreach (ComboBox cb in cmbs.LstCmb1)
                {
                    cb.SelectedItem = null;
                }
            }
        }
        /// <summary>
        /// The same reset as ClearSelectComboBoxUF, done for every section in turn; Clear uses this
        /// form.
        /// </summary>
        private void ClearSelectComboBoxUFEverything()
        {
            foreach (Section sec in listSections)
            {
                sec.SelectDictStringStringUF = new Dictionary<string, string>();
                foreach (Cmbs cmbs in sec.ListCmbsUF)
                {
                    foreach (ComboBox cb in cmbs.LstCmb1)
                    {
                        cb.SelectedItem = null;
                    }
                }
            }
        }
        /// <summary>
        /// Children.Clear only detaches the controls from each panel in listStackPanels; it changes
        /// no Section list.
        /// </summary>
        private void ClearStackPanels()
        {
            foreach (StackPanel stackPanel in listStackPanels)
            {
                stackPanel.Children.Clear();
            }
        }
        //Clear methods
        private void ClearComboBox(List<ComboBox> cmbList)
        {
            // Clears by blanking Text instead of setting SelectedItem to null, unlike the UF
            // clears above.
            foreach (ComboBox cmb in cmbList)
            {
                cmb.Text = "";
            }
        }

        //special controls methods
        private void ClearSelectCheckBoxPESC(Dictionary<string, List<CheckBox>> dictslchk)
        {
            // Unchecks every box in every group of the dictionary it is given, with no change to
            // the dictionary itself.
            foreach (KeyValuePair<string, List<CheckBox>> di in dictslchk)
            {
                foreach (CheckBox chk in di.Value)
                {
                    chk.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Clears the DictStringListChk2PESC groups of all sections; Clear uses this form rather
        /// than the one that takes a dictionary.
        /// </summary>
        private void ClearSelectCheckBoxPESCEverything()
        {
            foreach (Section sec in listSections)
            {
                foreach (KeyValuePair<string, List<System.Windows.Controls.CheckBox>> sChkList in sec.DictStringListChk2PESC)
                {
                    foreach (CheckBox chk in sChkList.Value)
                    {
                        chk.IsChecked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Only unchecks; boxes that are already false or null end as false.
        /// </summary>
        private void ClearCheckBox(List<CheckBox> chkList)
        {
            foreach (CheckBox cb in chkList)
            {
                cb.IsChecked = false;
            }
        }

        /// <summary>
        /// Unchecks every box of every key in DictStringListChk-style groups.
        /// </summary>
        private void ClearSelectSpecialCheckBox(Dictionary<string, List<CheckBox>> dictslc)
        {
            foreach (KeyValuePair<string, List<CheckBox>> di in dictslc)
            {
                foreach (CheckBox chk in di.Value)
                {
                    chk.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Like ClearComboBox, but over every list in a keyed dictionary.
        /// </summary>
        private void ClearSelectComboBox(Dictionary<string, List<ComboBox>> dictslc)
        {
            foreach (KeyValuePair<string, List<ComboBox>> di in dictslc)
            {
                foreach (ComboBox cmb in di.Value)
                {
                    cmb.Text = "";
                }
            }
        }

        private void ClearSelectSetAssociations(Section sec)
        {
            // The stored "Name-N" entries that FillSA reads are dropped first, then each row is
            // emptied.
            sec.SelectDictStringListStringSA = new Dictionary<string, List<string>>();
            foreach (Tboxtboxtbox ttt in sec.ListTboxtboxtboxSA)
            {
                // The row's item list and CountTboxInt are reset together, so both start from zero
                // when AddEntry is next called for the row.
                ttt.CmbTboxTboxTbox1.Items.Clear();
                ttt.CountTboxInt = 0;
                ttt.Tbox1.Text = "";
                ttt.Tbox2.Text = "";
                ttt.Tbox3.Text = "";
                ttt.Cmb2.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Does the ClearSelectSetAssociations work for every section; Clear calls this form before
        /// it replaces ListTboxtboxtboxSA.
        /// </summary>
        private void ClearSelectSetAssociationsEverything()
        {
            foreach (Section sec in listSections)
            {
                sec.SelectDictStringListStringSA = new Dictionary<string, List<string>>();
                foreach (Tboxtboxtbox ttt in sec.ListTboxtboxtboxSA)
                {
                    ttt.CmbTboxTboxTbox1.Items.Clear();
                    ttt.CountTboxInt = 0;
                    ttt.Tbox1.Text = "";
                    ttt.Tbox2.Text = "";
                    ttt.Tbox3.Text = "";
                    ttt.Cmb2.SelectedIndex = -1;
                }
            }
        }

        ///this method needs to be async here for standalone script. 
        private async Task ImportMenu_NeedAsync()
        {
            // The dialog opens in the application's base folder and lists only .ps1 files.
            var openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory;
            openFileDialog.Filter = "PowerShell files (*.ps1)|*.ps1";
            if (openFileDialog.ShowDialog() == true)
            {
                // OpenPs1File both validates and parses: on success it has already stored each
                // section's text, set boolLTSC and called Clear. On false, nothing below runs.
                if (OpenPs1File(openFileDialog.FileName))
                {
                    userSophiaPS1ImportFilename = openFileDialog.FileName;
                    string justFilename = System.IO.Path.GetFileName(openFileDialog.FileName);
                    string justPath = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
                    // Only a file with this exact name gets a backup copy, written beside it with
                    // the suffix; overwrite is true, so an older backup is replaced.
                    if (justFilename == "Sophia.ps1")
                    {
                        System.IO.File.Copy(System.IO.Path.Combine(justPath, justFilename), System.IO.Path.Combine(justPath, "Sophia_original.ps1"), true);
                    }
                    // parentFolder records the folder that holds the imported script.
                    System.IO.FileInfo file = new System.IO.FileInfo(openFileDialog.FileName);
                    System.IO.DirectoryInfo parDir = file.Directory;
                    parentFolder = parDir.FullName;
                    // boolLTSC, set by the branch of OpenPs1File that succeeded, chooses the
                    // check: the awaited asynchronous check for non-LTSC scripts and
                    // LTSCCheckVersion for LTSC scripts.
                    bool go = false;
                    if (boolLTSC == false)
                    {
                        go = await SSCheckVersionAsync();
                    }
                    else if (boolLTSC == true)
                    {
                        go = LTSCCheckVersion();
                    }
                    // Both the check result and boolSSWVersionGood must be true; otherwise the
                    // method ends with the script parsed and the controls cleared, but no config
                    // loaded.
                    if (go == true && boolSSWVersionGood == true)
                    {
                        // The config must fit both the running OS and the imported script. For
                        // example, windowsOSVersion "win11", win10or11Imported "11", ARMImported
                        // "yes" and cpuArch "ARM64" load the ARM config. The Windows 10 branches
                        // test neither cpuArch nor ARMImported.
                        if (windowsOSVersion == "win10" && win10or11Imported == "10" && boolLTSC == true)
                        {
                            LoadJson(configFilenameWindows10LTSC);
                        }
                        else if (windowsOSVersion == "win10" && win10or11Imported == "10" && boolLTSC == false)
                        {
                            LoadJson(configFilenameWindows10);
                        }
                        else if (windowsOSVersion == "win11" && win10or11Imported == "11" && ARMImported == "yes" && cpuArch == "ARM64")
                        {
                            LoadJson(configFilenameWindows11ARM);
                        }
                        else if (windowsOSVersion == "win11" && win10or11Imported == "11" && boolLTSC == true &&
                            sCurrentEditionProEduEnterHome == "Enterprise" && cpuArch == "X64" && sCurrentOSLTSCYear == "2024") //need X64 since it's very new?
                        {
                            LoadJson(configFilenameWindows11LTSC);
                        }
                        else if (windowsOSVersion == "win11" && win10or11Imported == "11" && boolLTSC == false &&
                            ARMImported == "no" && cpuArch == "X64")
                        {
                            LoadJson(configFilenameWindows11);
                        }
                        else
                        {
                            // No matching config: the message is shown, the Initial Actions tab is
                            // selected, and the method returns before the UI is enabled or any
                            // control is selected.
                            MsgBox.Show(messageBoxPresetDoesNotMatchOS);
                            tabInitialActions.IsSelected = true;
                            return;
                        }
                        // The order matters. Tabs and UI are refreshed first, then every section
                        // builds its select list and dictionaries, and only then are the controls
                        // selected from those section members. Output is regenerated last, from
                        // the selected controls.
                        EnableDisableTabs_ChangeTabHeaderColours();
                        EnableUI();
                        RefreshTabsForImportedScript();
                        MakePs1SelectListAllSections();
                        MakeSelectDictListAllSections();
                        SelectControlsFromSelectList();
                        LoadPresetCheckUWPChk();
                        // The output handler is called directly, with a placeholder sender and
                        // fresh event args, to refresh the generated script.
                        OutputPowerShell_Click(new object(), new RoutedEventArgs());
                        boolAlreadyRefreshed = true;
                        // A hover hint is appended to the status bar text, and a tooltip repeats
                        // the full text; that tooltip is recorded in listAllToolTips.
                        tblckStatusBarMessage.Text += " " + statusBarHover;
                        ToolTip newToolTip = new ToolTip
                        {
                            Content = tblckStatusBarMessage.Text,
                        };
                        tblckStatusBarMessage.ToolTip = newToolTip;
                        listAllToolTips.Add(newToolTip);
                        tabInitialActions.IsSelected = true;
                    }
                }
            }
        }

        private void MakePs1SelectListAllSections()
        {
            // A new list is made on each call, so repeated imports do not pile up entries. Section
            // lists are appended in listSections order.
            allPS1SelectList = new List<string> { };
            foreach (Section sec in listSections)
            {
                sec.MakePS1SelectList();
                allPS1SelectList.AddRange(sec.SelectList);
            }
        }

        private bool Psm1Exists(string selectFileName)
        {
            System.IO.FileInfo file = new System.IO.FileInfo(selectFileName);
            System.IO.DirectoryInfo parDir = file.Directory;
            string parentDirectory = parDir.FullName;
            string psm1File = parentDirectory + @"\" + folderPsm1Filename + @"\" + psm1Filename;
            return CheckFileExists(psm1File);
        }

        private void FindWindowsVersionAndLTSCAndARMVersionFromPsm1(string selectFileName)
        {
            System.IO.FileInfo file = new System.IO.FileInfo(selectFileName);
            System.IO.DirectoryInfo parDir = file.Directory;
            string parentDirectory = parDir.FullName;
            string psm1File = parentDirectory + @"\" + folderPsm1Filename + @"\" + psm1Filename;
            // If the module file does not exist, nothing below runs, and win10or11Imported,
            // LTSCYearImported and ARMImported keep their previous values.
            string psm1TestString = "";
            string psm1LTSCTestString = "";
            string win10or11Local = "";
            string notesToFindLTSCLocal = "LTSC";
            if (CheckFileExists(psm1File))
            {
                psm1TestString = System.IO.File.ReadAllText(psm1File);
                // The Windows 10 marker is tested first. If neither marker is found,
                // win10or11Imported becomes "", neither branch below runs, and OpenPs1File then
                // matches none of its cases.
                if (psm1TestString.Contains(notesToFindForWindows10Psm1))
                {
                    win10or11Local = "10";
                }
                else if (psm1TestString.Contains(notesToFindForWindows11Psm1))
                {
                    win10or11Local = "11";
                }
                int index = 0;
                int index2 = 0;
                int len = 0;
                win10or11Imported = win10or11Local;

                if (win10or11Local == "10")
                {
                    // The year is the text after the first space on the line holding the first
                    // "LTSC". For example, "LTSC 2021\r\n" is cut to "LTSC 2021\r", trimmed to
                    // "LTSC 2021", then cut at the space and trimmed to "2021".
                    index = psm1TestString.IndexOf(notesToFindLTSCLocal);
                    if (index != -1)
                    {
                        index2 = psm1TestString.IndexOf("\n", index + 1);
                        len = index2 - index;
                        psm1LTSCTestString = psm1TestString.Substring(index, len).Trim();
                        psm1LTSCTestString = psm1LTSCTestString.Substring(psm1LTSCTestString.IndexOf(" ")).Trim();
                        LTSCYearImported = psm1LTSCTestString;
                        ARMImported = "no"; //always no in win10 even if there's psm1 string
                    }
                    else
                    {
                        LTSCYearImported = "";
                        ARMImported = "no";
                    }
                }
                else if (win10or11Local == "11")
                {
                    // Windows 11 reads the LTSC year the same way, then tests the ARM marker
                    // separately.
                    index = psm1TestString.IndexOf(notesToFindLTSCLocal);
                    if (index != -1)
                    {
                        index2 = psm1TestString.IndexOf("\n", index + 1);
                        len = index2 - index;
                        psm1LTSCTestString = psm1TestString.Substring(index, len).Trim();
                        psm1LTSCTestString = psm1LTSCTestString.Substring(psm1LTSCTestString.IndexOf(" ")).Trim();
                        LTSCYearImported = psm1LTSCTestString;
                        ARMImported = "no";
                    }
                    else
                    {
                        LTSCYearImported = "";
                        ARMImported = "no";
                    }
                    // The ARM test overrides the "no" set above, so a Windows 11 module can carry
                    // both an LTSC year and ARMImported "yes".
                    index = psm1TestString.IndexOf(notesToFindForWindows11ARMPsm1);
                    if (index != -1)
                    {
                        ARMImported = "yes";
                    }
                    else
                    {
                        ARMImported = "no";
                    }
                }
                // Lower-casing keeps the "yes"/"no" comparisons in OpenPs1File and
                // ImportMenu_NeedAsync case-exact.
                ARMImported = ARMImported.ToLower();
            }
        }

        private bool OpenPs1File(string selectFileName)
        {
            // Starts false, so a path that reaches no matching branch returns false, and does so
            // without a message.
            boolOpenPS1Successful = false;
            bool ps1Exists = CheckFileExists(selectFileName);
            // Both the script and the module beside it must exist before anything is read.
            bool psm1Exists = Psm1Exists(selectFileName);
            if (ps1Exists && psm1Exists)
            {
                // selectString keeps the whole script text, and testString is the same text, cut
                // up below.
                selectString = System.IO.File.ReadAllText(selectFileName);
                FindWindowsVersionAndLTSCAndARMVersionFromPsm1(selectFileName);
                string testString = selectString;
                try
                {
                    // This branch covers Windows 10 or 11 with no LTSC year and no ARM. A Windows
                    // 11 script with ARMImported "yes" goes to the next branch even if it also has
                    // the year "2024". A Windows 10 script with a year other than "2019" or "2021"
                    // matches no branch and returns false.
                    if ((win10or11Imported == "10" || win10or11Imported == "11") &&
                        LTSCYearImported == "" && ARMImported == "no")
                    {
                        // scriptTop is the text between the "#Requires -RunAsAdministrator" line
                        // and the system protection region. As many characters as that marker has
                        // are then cut from its end.
                        int endIndex = SubstractReturnBetween(testString, @"#Requires -RunAsAdministrator");
                        scriptTop = FirstStringReturnBetween(testString, @"#Requires -RunAsAdministrator", startLineRegionSystemProtection, endIndex);
                        scriptTop = scriptTop.Substring(0, scriptTop.Length - startLineRegionSystemProtection.Length);
                        // Each section's text runs from its own FindString to the next section's
                        // FindString, so listSections must follow the script's region order. With
                        // sections A, B and C, loopCnt is 2: A gets A to B, B gets B to C, and C
                        // gets nothing from this loop.
                        int loopCnt = listSections.Count - 1;
                        for (int idx = 0; idx < loopCnt; idx++)
                        {
                            int endIdx = SubstractReturn(testString, listSections[idx].FindString);
                            listSections[idx].SelectString = FirstStringReturn(testString, listSections[idx].FindString, listSections[idx + 1].FindString, endIdx);
                        }
                        // The update policies text is cut separately, up to the end marker of its
                        // region rather than to another section's start.
                        int endIdxUpdatePolicies = SubstractReturn(testString, updatePoliciesSec.FindString);
                        updatePoliciesSec.SelectString = FirstStringReturn(testString, updatePoliciesSec.FindString, endLineRegionUpdatePolicies, endIdxUpdatePolicies);
                        boolLTSC = false;
                        // Clear runs after the slicing; it resets controls and special lists, and
                        // leaves the SelectString values just stored in place.
                        Clear();
                        boolOpenPS1Successful = true;
                    }
                    else if (win10or11Imported == "11" && ARMImported == "yes")
                    {
                        // The ARM script uses the same generic slicing as the first branch and is
                        // also treated as non-LTSC.
                        int endIndex = SubstractReturnBetween(testString, @"#Requires -RunAsAdministrator");
                        scriptTop = FirstStringReturnBetween(testString, @"#Requires -RunAsAdministrator", startLineRegionSystemProtection, endIndex);
                        scriptTop = scriptTop.Substring(0, scriptTop.Length - startLineRegionSystemProtection.Length);
                        int loopCnt = listSections.Count - 1;
                        for (int idx = 0; idx < loopCnt; idx++)
                        {
                            int endIdx = SubstractReturn(testString, listSections[idx].FindString);
                            listSections[idx].SelectString = FirstStringReturn(testString, listSections[idx].FindString, listSections[idx + 1].FindString, endIdx);
                        }
                        int endIdxUpdatePolicies = SubstractReturn(testString, updatePoliciesSec.FindString);
                        updatePoliciesSec.SelectString = FirstStringReturn(testString, updatePoliciesSec.FindString, endLineRegionUpdatePolicies, endIdxUpdatePolicies);
                        boolLTSC = false;
                        Clear();
                        boolOpenPS1Successful = true;
                    }
                    else if (win10or11Imported == "10" && LTSCYearImported == "2019")
                    {
                        // LTSC 2019 chains the sections by hand: system runs straight to scheduled
                        // tasks, and wslSec and gamingSec are not assigned, so they keep whatever
                        // SelectString they held before.
                        int endIndex = SubstractReturnBetween(testString, @"#Requires -RunAsAdministrator");
                        scriptTop = FirstStringReturnBetween(testString, @"#Requires -RunAsAdministrator", startLineRegionSystemProtection, endIndex);
                        scriptTop = scriptTop.Substring(0, scriptTop.Length - startLineRegionSystemProtection.Length);

                        int endIdx = SubstractReturn(testString, initialActionsSec.FindString);
                        initialActionsSec.SelectString = FirstStringReturn(testString, initialActionsSec.FindString, systemProtectionSec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, systemProtectionSec.FindString);
                        systemProtectionSec.SelectString = FirstStringReturn(testString, systemProtectionSec.FindString, privacyTelemetrySec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, privacyTelemetrySec.FindString);
                        privacyTelemetrySec.SelectString = FirstStringReturn(testString, privacyTelemetrySec.FindString, uiPersonalizationSec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, uiPersonalizationSec.FindString);
                        uiPersonalizationSec.SelectString = FirstStringReturn(testString, uiPersonalizationSec.FindString, systemSec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, systemSec.FindString);
                        systemSec.SelectString = FirstStringReturn(testString, systemSec.FindString, scheduledTasksSec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, scheduledTasksSec.FindString);
                        scheduledTasksSec.SelectString = FirstStringReturn(testString, scheduledTasksSec.FindString, defenderSecuritySec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, defenderSecuritySec.FindString);
                        defenderSecuritySec.SelectString = FirstStringReturn(testString, defenderSecuritySec.FindString, contextMenuSec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, contextMenuSec.FindString);
                        contextMenuSec.SelectString = FirstStringReturn(testString, contextMenuSec.FindString, updatePoliciesSec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, updatePoliciesSec.FindString);
                        updatePoliciesSec.SelectString = FirstStringReturn(testString, updatePoliciesSec.FindString, endLineRegionUpdatePolicies, endIdx);
                        // boolLTSC true makes ImportMenu_NeedAsync use LTSCCheckVersion and the
                        // LTSC configs.
                        boolLTSC = true;
                        Clear();
                        boolOpenPS1Successful = true;
                    }
                    else if (win10or11Imported == "10" && LTSCYearImported == "2021")
                    {
                        int endIndex = SubstractReturnBetween(testString, @"#Requires -RunAsAdministrator");
                        scriptTop = FirstStringReturnBetween(testString, @"#Requires -RunAsAdministrator", startLineRegionSystemProtection, endIndex);
                        scriptTop = scriptTop.Substring(0, scriptTop.Length - startLineRegionSystemProtection.Length);

                        // LTSC 2021 uses the 2019 chain, but inserts WSL and gaming between system
                        // and scheduled tasks.
                        int endIdx = SubstractReturn(testString, initialActionsSec.FindString);
                        initialActionsSec.SelectString = FirstStringReturn(testString, initialActionsSec.FindString, systemProtectionSec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, systemProtectionSec.FindString);
                        systemProtectionSec.SelectString = FirstStringReturn(testString, systemProtectionSec.FindString, privacyTelemetrySec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, privacyTelemetrySec.FindString);
                        privacyTelemetrySec.SelectString = FirstStringReturn(testString, privacyTelemetrySec.FindString, uiPersonalizationSec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, uiPersonalizationSec.FindString);
                        uiPersonalizationSec.SelectString = FirstStringReturn(testString, uiPersonalizationSec.FindString, systemSec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, systemSec.FindString);
                        systemSec.SelectString = FirstStringReturn(testString, systemSec.FindString, wslSec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, wslSec.FindString);
                        wslSec.SelectString = FirstStringReturn(testString, wslSec.FindString, gamingSec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, gamingSec.FindString);
                        gamingSec.SelectString = FirstStringReturn(testString, gamingSec.FindString, scheduledTasksSec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, scheduledTasksSec.FindString);
                        scheduledTasksSec.SelectString = FirstStringReturn(testString, scheduledTasksSec.FindString, defenderSecuritySec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, defenderSecuritySec.FindString);
                        defenderSecuritySec.SelectString = FirstStringReturn(testString, defenderSecuritySec.FindString, contextMenuSec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, contextMenuSec.FindString);
                        contextMenuSec.SelectString = FirstStringReturn(testString, contextMenuSec.FindString, updatePoliciesSec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, updatePoliciesSec.FindString);
                        updatePoliciesSec.SelectString = FirstStringReturn(testString, updatePoliciesSec.FindString, endLineRegionUpdatePolicies, endIdx);
                        boolLTSC = true;
                        Clear();
                        boolOpenPS1Successful = true;
                    }
                    else if (win10or11Imported == "11" && LTSCYearImported == "2024")
                    {
                        // The Windows 11 LTSC 2024 chain is the same as the 2021 chain.
                        int endIndex = SubstractReturnBetween(testString, @"#Requires -RunAsAdministrator");
                        scriptTop = FirstStringReturnBetween(testString, @"#Requires -RunAsAdministrator", startLineRegionSystemProtection, endIndex);
                        scriptTop = scriptTop.Substring(0, scriptTop.Length - startLineRegionSystemProtection.Length);

                        int endIdx = SubstractReturn(testString, initialActionsSec.FindString);
                        initialActionsSec.SelectString = FirstStringReturn(testString, initialActionsSec.FindString, systemProtectionSec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, systemProtectionSec.FindString);
                        systemProtectionSec.SelectString = FirstStringReturn(testString, systemProtectionSec.FindString, privacyTelemetrySec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, privacyTelemetrySec.FindString);
                        privacyTelemetrySec.SelectString = FirstStringReturn(testString, privacyTelemetrySec.FindString, uiPersonalizationSec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, uiPersonalizationSec.FindString);
                        uiPersonalizationSec.SelectString = FirstStringReturn(testString, uiPersonalizationSec.FindString, systemSec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, systemSec.FindString);
                        systemSec.SelectString = FirstStringReturn(testString, systemSec.FindString, wslSec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, wslSec.FindString);
                        wslSec.SelectString = FirstStringReturn(testString, wslSec.FindString, gamingSec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, gamingSec.FindString);
                        gamingSec.SelectString = FirstStringReturn(testString, gamingSec.FindString, scheduledTasksSec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, scheduledTasksSec.FindString);
                        scheduledTasksSec.SelectString = FirstStringReturn(testString, scheduledTasksSec.FindString, defenderSecuritySec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, defenderSecuritySec.FindString);
                        defenderSecuritySec.SelectString = FirstStringReturn(testString, defenderSecuritySec.FindString, contextMenuSec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, contextMenuSec.FindString);
                        contextMenuSec.SelectString = FirstStringReturn(testString, contextMenuSec.FindString, updatePoliciesSec.FindString, endIdx);
                        endIdx = SubstractReturn(testString, updatePoliciesSec.FindString);
                        updatePoliciesSec.SelectString = FirstStringReturn(testString, updatePoliciesSec.FindString, endLineRegionUpdatePolicies, endIdx);
                        boolLTSC = true;
                        Clear();
                        boolOpenPS1Successful = true;
                    }
                }
                catch (Exception exp)
                {
                    // Any exception from slicing or Clear is shown with the file name and message,
                    // and the method returns false. Fields assigned before the throw keep their
                    // new values.
                    MsgBox.Show(selectFileName + " " + messageBoxPresetNotComp + " ERROR: " + exp.Message);
                    boolOpenPS1Successful = false;
                }
                return boolOpenPS1Successful;
            }
            else
            {
                // Each case of a missing file gets its own message, and the method returns false.
                if (!psm1Exists && !ps1Exists)
                {
                    MsgBox.Show(selectFileName + " " + messageBoxDoesNotExist + "\n" + psm1Filename + " " + messageBoxDoesNotExist);
                }
                else if (!ps1Exists)
                {
                    MsgBox.Show(selectFileName + " " + messageBoxDoesNotExist);
                }
                else if (!psm1Exists)
                {
                    MsgBox.Show(messageBoxPS1FileHasToBeInFolder);
                }
                return boolOpenPS1Successful;
            }
        }

        private void MakeSelectDictListAllSections()
        {
            foreach (Section sec in listSections)
            {
                // Each section builds its own select dictionaries from its stored text.
                sec.MakeSelectDictList();
            }
        }

        private void SelectControlsFromSelectList()
        {
            // For each section, selections are applied in this order: plain combos, UF combos,
            // plain check boxes, grouped boxes, PESC boxes, association rows, then the DOH combo
            // groups.
            foreach (Section sec in listSections)
            {
                SelectItemInComboBox(sec.ComboBoxes, sec.SelectList);
                SelectItemInComboBoxComboBoxUF(sec.ListCmbsUF, sec.SelectDictStringStringUF);
                CheckCheckBox(sec.CheckBoxes, sec.SelectList);
                CheckDictStringListChk(sec.DictStringListChk, sec.SDictStringListString);
                CheckDictStringListChk2PESC(sec.DictStringListChk2PESC, sec.SelectList);
                FillSA(sec);
                SelectItemInComboBoxDOH(sec.DictStringListCmbDOH, sec.SelectDictStringListCmbDOH);
            }
        }

        private void SelectControlsFromPresetSelectList()
        {
            // This form matches SelectControlsFromSelectList except for the DOH step, so the DOH
            // combo groups keep their current selection when a preset is applied.
            foreach (Section sec in listSections)
            {
                SelectItemInComboBox(sec.ComboBoxes, sec.SelectList);
                SelectItemInComboBoxComboBoxUF(sec.ListCmbsUF, sec.SelectDictStringStringUF);
                CheckCheckBox(sec.CheckBoxes, sec.SelectList);
                CheckDictStringListChk(sec.DictStringListChk, sec.SDictStringListString);
                CheckDictStringListChk2PESC(sec.DictStringListChk2PESC, sec.SelectList);
                FillSA(sec);
            }
        }

        private void CheckCheckBox(List<CheckBox> chkList, List<string> selectList)
        {
            // Each select entry is tested against every box, and matching boxes are checked.
            // Nothing is unchecked here, so Clear must run first.
            foreach (string st in selectList)
            {
                foreach (CheckBox chk in chkList)
                {
                    string stl = st;
                    // Empty entries are skipped. An entry ending in "-" is cut at its last space,
                    // so "Foo -" becomes "Foo". Either "Foo" or "Foo -" then matches a box tagged
                    // "Foo -". "Foo -Bar" matches only a tag "Foo -Bar -".
                    if (stl.Length > 0)
                    {
                        if (stl.Substring(stl.Length - 1, 1) == "-")
                        {
                            stl = stl.Substring(0, stl.LastIndexOf(" "));
                        }
                        if (chk.Tag.ToString().Trim() == stl.Trim() + " -")
                        {
                            chk.IsChecked = true;
                        }
                    }
                }
            }
        }

        private void SelectItemInComboBox(List<ComboBox> cmbList, List<string> selectList)
        {
            // The loop runs over every select entry, so if two entries match items of the same
            // combo box, the later entry's item stays selected.
            foreach (string st in selectList)
            {
                foreach (ComboBox cmb in cmbList)
                {
                    // Each item is cast to ComboBoxItem by the foreach, and items without a Tag
                    // are skipped. Tags and entries are compared after trimming.
                    foreach (ComboBoxItem cmbi in cmb.Items)
                    {
                        if (cmbi.Tag != null)
                        {
                            if (cmbi.Tag.ToString().Trim().Equals(st.Trim()))
                            {
                                cmb.SelectedItem = cmbi;
                            }
                        }
                    }
                }
            }
        }

        public void SelectItemInComboBoxComboBoxUF(List<Cmbs> listcmbs, Dictionary<string, string> selectdictss)
        {
            foreach (KeyValuePair<string, string> kvp in selectdictss)
            {
                // The tag sought is key, space, value. For example, key "Func" and value "-Arg"
                // select the item tagged "Func -Arg" in whichever UF combo box holds it.
                string s = kvp.Key + " " + kvp.Value;
                foreach (Cmbs cmbs in listcmbs)
                {
                    foreach (ComboBox cb in cmbs.LstCmb1)
                    {
                        foreach (ComboBoxItem cmbi in cb.Items)
                        {
                            if (cmbi.Tag.ToString().Trim().Equals(s.Trim()))
                            {
                                cb.SelectedItem = cmbi;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks the boxes of a group whose tags the selected line "Name -Items a, b" lists.
        /// </summary>
        private void CheckDictStringListChk(Dictionary<string, List<CheckBox>> dictslchk, Dictionary<string, List<string>> sdictsls)
        {
            // Groups are matched by key, and groups with no entry in sdictsls are left untouched.
            // A box is checked only if its tag exactly equals one of the listed strings, with no
            // trimming.
            foreach (KeyValuePair<string, List<CheckBox>> di in dictslchk)
            {
                if (sdictsls.ContainsKey(di.Key))
                {
                    foreach (CheckBox chk in di.Value)
                    {
                        if (sdictsls[di.Key].Contains(chk.Tag.ToString()))
                        {
                            chk.IsChecked = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// MakeSelectDictList adds "Function -value" to the select list for each value of a
        /// Cmbchk line; those are the tags of its check boxes.
        /// </summary>
        private void CheckDictStringListChk2PESC(Dictionary<string, List<CheckBox>> dictslchk, List<string> selectList)
        {
            // A box is checked when the select list contains its tag exactly; List.Contains
            // searches the list for each box.
            foreach (KeyValuePair<string, List<CheckBox>> di in dictslchk)
            {
                foreach (CheckBox chk in di.Value)
                {
                    if (selectList.Contains(chk.Tag.ToString()))
                    {
                        chk.IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Each stored entry "Name-N" of the section becomes an entry of its Tboxtboxtbox, and the
        /// entries are then written uncommented.
        /// </summary>
        private void FillSA(Section sec)
        {
            // The entry key is cut at its last "-" and compared with the row's function name. For
            // example, "Assoc-2" gives "Assoc", and "A-B-3" gives "A-B".
            foreach (Tboxtboxtbox ttt in sec.ListTboxtboxtboxSA)
            {
                foreach (KeyValuePair<string, List<string>> stackPair in sec.SelectDictStringListStringSA)
                {
                    if (stackPair.Key.Substring(0, stackPair.Key.LastIndexOf("-")) == ttt.TboxFunctionName)
                    {
                        // Every matching entry is added to the row, and Cmb2 is moved back to its
                        // first item after each one.
                        ttt.AddEntry(stackPair.Value);
                        ttt.Cmb2.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// The values of a Cmbcmbcmb line ("Function -main", "Function -a", "Function -b") select
        /// its main and prefix combo boxes in turn.
        /// </summary>
        private void SelectItemInComboBoxDOH(Dictionary<string, List<ComboBox>> dictslcmb, Dictionary<string, List<string>> selectdictsls)
        {
            // Sections whose DOH key has no combo group are skipped.
            foreach (KeyValuePair<string, List<string>> kvp in selectdictsls)
            {
                if (dictslcmb.ContainsKey(kvp.Key))
                {
                    // Value i selects only in combo box i of the group; surplus values or combo
                    // boxes are ignored. With three values and two combo boxes, only the first two
                    // values are applied.
                    for (int i = 0; i < kvp.Value.Count && i < dictslcmb[kvp.Key].Count; i++)
                    {
                        foreach (ComboBoxItem cmbi in dictslcmb[kvp.Key][i].Items)
                        {
                            if (cmbi.Tag.ToString() == kvp.Value[i])
                            {
                                dictslcmb[kvp.Key][i].SelectedItem = cmbi;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Where the script selected Function2 of a Chkchkalter, Function's box is checked too.
        /// </summary>
        private void LoadPresetCheckUWPChk()
        {
            // Membership is an exact match of Chk2FunctionName in the section's SelectList. Boxes
            // are only checked here, never unchecked.
            foreach (Section sec in listSections)
            {
                foreach (Chkchkalter cca in sec.ListChkchkalterUWPFAU)
                {
                    if (sec.SelectList.Contains(cca.Chk2FunctionName))
                    {
                        cca.Chk1.IsChecked = true;
                    }
                }
            }
        }

        private void SelectListAllSectionsFromPreset(string presetChoice)
        {
            // listSections and listStringSectionsNames are read in parallel by index, so both must
            // be in the same order. Each section's SelectList is replaced by the lines the preset
            // holds for that section.
            for (int i = 0; i < listSections.Count; i++)
            {
                listSections[i].SelectList = ReturnRegionPresetSelectionString(listStringSectionsNames[i], presetChoice);
            }
        }
    }
}
