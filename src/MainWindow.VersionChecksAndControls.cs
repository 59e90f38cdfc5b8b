/*
 * Checks an imported script against the installed PowerShell, loads the function data from a JSON
 * array, and builds from it both the per-section function lists and each tab's controls. Each
 * entry is read for a Region, a Function, a Control kind and an Arg object, whose property names
 * are words and whose values are tags. Entries are fetched through ReturnRegionEntries, so the
 * region and Windows-version filtering is the same everywhere. The lists made here (all function
 * lines, bare names, tooltip names and special functions) and the controls added by
 * AddControlsToTab are what the output code walks later. Sections, section names, stack panels and
 * tabs are matched to each other by index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MessageBox = ModernWpf.MessageBox;

namespace SophiaScriptWrapper
{
    /// <summary>
    /// Import: the version checks, the function data and the controls built from it.
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Version checks
        /// <summary>
        /// Reads the imported module manifest; true when the PowerShell it asks for is installed.
        /// </summary>
        private async Task<bool> SSCheckVersionAsync()
        {
            // boolSSWVersionGood is reset before any check, so a missing file or a missing version
            // line leaves it false.
            string manifestFilename = parentFolder + "\\" + pathPsd1Filename;
            boolSSWVersionGood = false;
            if (!CheckFileExists(manifestFilename))
            {
                MessageBox.Show(manifestFilename + " " + messageBoxDoesNotExist);
                return false;
            }
            // The reader stays open across the awaited read and is disposed once the version check
            // returns.
            using (StreamReader r = new StreamReader(manifestFilename))
            {
                return CheckPowerShellVersionOfManifest(manifestFilename, await r.ReadToEndAsync());
            }
        }

        /// <summary>
        /// As SSCheckVersionAsync, read at once; the imported LTSC year must also be this computer's.
        /// </summary>
        private bool LTSCCheckVersion()
        {
            string manifestFilename = parentFolder + "\\" + pathPsd1Filename;
            boolSSWVersionGood = false;
            // The LTSC year is compared before the manifest is touched, so a mismatch shows only
            // the preset message.
            if (LTSCYearImported != sCurrentOSLTSCYear)
            {
                MessageBox.Show(messageBoxPresetDoesNotMatchOS);
                return false;
            }
            if (!CheckFileExists(manifestFilename))
            {
                MessageBox.Show(manifestFilename + " " + messageBoxDoesNotExist);
                return false;
            }
            return CheckPowerShellVersionOfManifest(manifestFilename, File.ReadAllText(manifestFilename));
        }

        /// <summary>
        /// Takes powerShellVersion from the manifest's line "PowerShellVersion = '5.1'";
        /// boolSSWVersionGood tells whether that line was found.
        /// </summary>
        private bool CheckPowerShellVersionOfManifest(string manifestFilename, string manifest)
        {
            foreach (string line in manifest.Split('\n'))
            {
                if (line.Trim().StartsWith("PowerShellVersion"))
                {
                    // Splitting on '\n' leaves a '\r' on CRLF lines, and the Trim calls remove it:
                    // "  PowerShellVersion = '7.2'\r" gives " '7.2'\r", then "'7.2'", then 7.2.
                    // Every matching line is read, so the last one wins.
                    powerShellVersion = line.Substring(line.IndexOf("=") + 1).Trim().Trim('\'', '"');
                    boolSSWVersionGood = true;
                }
            }
            if (!boolSSWVersionGood)
            {
                MessageBox.Show(manifestFilename + " " + messageBoxPresetNotComp);
                return false;
            }
            // A version at or above minPS7ver needs PowerShell 7 installed, one at or above
            // minPS5ver needs only 5.1, and anything below both counts as not installed; how two
            // versions compare is decided by CompareStrings.
            bool installed = CompareStrings(powerShellVersion, minPS7ver) >= 0
                ? powerShellVersion7Installed == "yes"
                : CompareStrings(powerShellVersion, minPS5ver) >= 0 && powerShellVersion5_1Installed == "yes";
            if (!installed)
            {
                MessageBox.Show("PowerShell " + powerShellVersion + " " + messageBoxPowerShellNotInstalled);
            }
            return installed;
        }
        #endregion Version checks

        #region Function data
        private void LoadJson(string jsonFilename)
        {
            // On a missing file or invalid JSON, a message is shown and arrayJSONData keeps
            // whatever it held before.
            if (!CheckFileExists(jsonFilename))
            {
                MessageBox.Show(jsonFilename + " " + messageBoxDoesNotExist);
                return;
            }
            try
            {
                // JArray.Parse needs the file's root to be an array; each element is one function
                // entry.
                arrayJSONData = JArray.Parse(File.ReadAllText(jsonFilename));
            }
            catch (JsonReaderException exJR)
            {
                MessageBox.Show("ERROR! in JSON file: " + jsonFilename + ": " + exJR.Message);
            }
        }

        /// <summary>
        /// The entries of one region, in data order; an entry with "Windows" shows only on that
        /// Windows version.
        /// </summary>
        private List<JToken> ReturnRegionEntries(string sectionName, string winVer)
        {
            // A missing Region reads as null and never matches; an entry without Windows is kept
            // for every version.
            return arrayJSONData.Where(entry => (string)entry["Region"] == sectionName &&
                (entry["Windows"] == null || (string)entry["Windows"] == winVer)).ToList();
        }

        /// <summary>
        /// The tag of each argument of an entry, in data order.
        /// </summary>
        private static List<string> ReturnArgTags(JToken entry)
        {
            // Only the values are returned, so Arg {"On": "Enable", "Off": ""} gives ["Enable",
            // ""]; the property names are used by presets and MakeComboBoxFromArg. Arg must be a
            // JSON object, or the cast throws.
            return ((JObject)entry["Arg"]).Properties().Select(arg => (string)arg.Value).ToList();
        }

        /// <summary>
        /// The line an argument writes: "Function -tag", or "Function" for an empty tag.
        /// </summary>
        private static string ReturnFunctionWithTag(string function, string tag)
        {
            // Combo box Tags, AllFunctionsList lines and preset lines all come from this one form,
            // so the output can compare them as plain strings.
            return tag == "" ? function : function + " -" + tag;
        }

        private void GetAllFunctionNamesWithTags(string dataVersion, string winVer)
        {
            // listSections and listStringSectionsNames are read at the same index, so both must
            // list the sections in the same order.
            for (int i = 0; i < listSections.Count; i++)
            {
                listSections[i].AllFunctionsList = new List<string>();
                foreach (JToken entry in ReturnRegionEntries(listStringSectionsNames[i], winVer))
                {
                    // One line per argument: entry F with tags "A" and "" adds "F -A" and "F".
                    // These lines are the candidates for the commented output.
                    foreach (string tag in ReturnArgTags(entry))
                    {
                        listSections[i].AllFunctionsList.Add(ReturnFunctionWithTag((string)entry["Function"], tag));
                    }
                }
            }
        }

        private void GetAllFunctionNamesOnlyIntoSections_FillGlobalListStringVariableAllFunctionNamesOnly_GetAllFunctionsThatNeedOwnToolTip(string dataVersion, string winVer)
        {
            // The global list and each section's lists are replaced rather than added to, so
            // calling this again does not duplicate names.
            listStringAllFunctionNamesOnly = new List<string>();
            for (int i = 0; i < listSections.Count; i++)
            {
                listSections[i].ListStringFunctionNamesOnly = new List<string>();
                listSections[i].ListStringFunctionNamesThatNeedOwnToolTip = new List<string>();
                foreach (JToken entry in ReturnRegionEntries(listStringSectionsNames[i], winVer))
                {
                    string function = (string)entry["Function"];
                    listSections[i].ListStringFunctionNamesOnly.Add(function);
                    // Names from every section go into one list, in section order and then data
                    // order.
                    listStringAllFunctionNamesOnly.Add(function);
                    // A single check box's tooltip is found under its bare name.
                    List<string> tags = ReturnArgTags(entry);
                    if ((string)entry["Control"] == "chk" && tags.Count == 1 && tags[0] == "")
                    {
                        listSections[i].ListStringFunctionNamesThatNeedOwnToolTip.Add(function);
                    }
                }
            }
        }

        private void ClearListStringsSpecialFunctions_CreateDictStringBooleanSpecialFunctions_CreateListStringSpecialFunctions()
        {
            foreach (Section section in listSections)
            {
                // A function name that contains a space, such as "Name -Items", counts as special;
                // its flag starts out false.
                section.ListStringSpecialFunctions = section.ListStringFunctionNamesOnly.Where(function => function.Contains(" ")).ToList();
                // Distinct is needed because ToDictionary throws on a repeated key.
                section.DictStringBooleanSpecialFunctions = section.ListStringSpecialFunctions.Distinct().ToDictionary(function => function, function => false);
            }
        }
        #endregion Function data

        #region Tabs
        /// <summary>
        /// Enables the tabs of the sections the imported version has and disables the rest.
        /// </summary>
        private void EnableDisableTabs_ChangeTabHeaderColours()
        {
            // Without LTSC, or with an LTSC year other than 2019, 2021 or 2024, every section
            // stays enabled.
            List<Section> importedSections = listSections;
            if (boolLTSC && LTSCYearImported == "2019")
            {
                importedSections = listSectionsLTSC2019;
            }
            else if (boolLTSC && LTSCYearImported == "2021")
            {
                importedSections = listSectionsLTSC2021;
            }
            else if (boolLTSC && LTSCYearImported == "2024")
            {
                importedSections = listSectionsLTSC2024;
            }
            // Steel blue reads on the light and the dark theme alike.
            Brush enabledBrush = ReturnLightDarkTheme() == "dark" ? Brushes.SteelBlue : Brushes.Black;
            // listStackPanels must be indexed like listSections.
            for (int i = 0; i < listSections.Count; i++)
            {
                // Each section's panel sits in a ScrollViewer, the content of its tab.
                TabItem tab = (TabItem)((ScrollViewer)listStackPanels[i].Parent).Parent;
                tab.IsEnabled = importedSections.Contains(listSections[i]);
                // Disabled tabs are painted gray, and enabled ones get the brush chosen above for
                // the current theme.
                tab.Foreground = tab.IsEnabled ? enabledBrush : Brushes.Gray;
            }
        }

        /// <summary>
        /// Enables the menus that need an imported script.
        /// </summary>
        private void EnableUI()
        {
            menuPresets.IsEnabled = true;
            menuOpposite.IsEnabled = true;
            menuClear.IsEnabled = true;
        }

        /// <summary>
        /// Builds the tabs for the imported script as the import does, with the current font
        /// scale, language and tooltip scale.
        /// </summary>
        private void RefreshTabsForImportedScript()
        {
            // boolLTSC picks the "ltsc" or "default" data version; entries are filtered by the
            // Windows version either way.
            if (boolLTSC == true)
            {
                CreateAllTabsRefresh("ltsc", windowsOSVersion);
            }
            else
            {
                CreateAllTabsRefresh("default", windowsOSVersion);
            }
            // CreateAllTabsRefresh has already made the special-function lists.
            ChangeFontSizeToCurrentSSWFontScale();
            SetLanguageWidths();
            ChangeToolTipsTagsUIForCurrentLanguage();
        }

        /// <summary>
        /// One row per function of the region: a Label with the function name, then its controls.
        /// The label's DataContext is the control or object that writes the function out.
        /// </summary>
        private void AddControlsToTab(Section section, string sectionName, StackPanel stackPanel)
        {
            // Each entry adds one label to section.Labels, so the output walks the labels in the
            // same data order.
            foreach (JToken entry in ReturnRegionEntries(sectionName, windowsOSVersion))
            {
                string function = (string)entry["Function"];
                List<string> lstStrMainArg = ReturnArgTags(entry);
                StackPanel row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(2) };
                // The label shows the function name, and the output reads that Content back as the
                // function.
                Label label = new Label { Content = function };
                section.Labels.Add(label);
                row.Children.Add(label);
                switch ((string)entry["Control"])
                {
                    case "cmb":
                        {
                            ComboBox cmb = MakeComboBoxFromArg(section, row, entry);
                            label.DataContext = cmb;
                            // Left unselected here; CmbSelectIndexXInitialActions selects it.
                            if (entry["Required"] != null)
                            {
                                // An entry with Required is also tracked in ListCmbRequiredIA,
                                // with one false flag per argument.
                                section.ListCmbRequiredIA.Add(new CmbRequired(function, lstStrMainArg, (string)entry["Required"], cmb,
                                    Enumerable.Repeat(false, lstStrMainArg.Count).ToList()));
                            }
                            break;
                        }
                    case "chk":
                        {
                            // One empty tag means a lone check box. Its Tag "Function -" lets it
                            // be found in section.CheckBoxes, and its text is empty because the
                            // label already names it.
                            if (lstStrMainArg.Count == 1 && lstStrMainArg[0] == "")
                            {
                                label.DataContext = MakeCheckBox(section.CheckBoxes, row, function + " -", "");
                            }
                            else
                            {
                                // A function such as "Name -Items" gets one check box per item.
                                List<CheckBox> chks = new List<CheckBox>();
                                foreach (string tag in lstStrMainArg)
                                {
                                    // Each item's box uses the tag as both its Tag and its text;
                                    // the output joins the checked Tags after the function name.
                                    MakeCheckBox(chks, row, tag, tag);
                                }
                                // Add throws if the same function appears twice among a section's
                                // check box groups.
                                section.DictStringListChk.Add(function, chks);
                                label.DataContext = chks;
                            }
                            break;
                        }
                    case "cmbs":
                        {
                            List<ComboBox> lstCmb1 = new List<ComboBox>();
                            // One combo box per key, each listing every argument tag. An item's
                            // Tag, "Function -key value", is what the output cuts at
                            // function.Length.
                            foreach (JToken key in entry["Keys"])
                            {
                                lstCmb1.Add(MakeComboBox(section, row, lstStrMainArg.Select(value =>
                                    new ComboBoxItem { Tag = function + " -" + key + " " + value, Content = value })));
                            }
                            Cmbs cmbs = new Cmbs(function, lstStrMainArg, lstCmb1.Count, 0, false, lstCmb1, false);
                            section.ListCmbsUF.Add(cmbs);
                            label.DataContext = cmbs;
                            break;
                        }
                    case "tboxtboxtbox":
                        {
                            // The three text boxes and the button also go into the window-wide
                            // lists listAllTextBoxs and listAllButtons.
                            List<TextBox> tboxes = new List<TextBox> { new TextBox { Width = 120 }, new TextBox { Width = 120 }, new TextBox { Width = 120 } };
                            Button btn1 = new Button { Content = "+" };
                            tboxes.ForEach(tbox => row.Children.Add(tbox));
                            row.Children.Add(btn1);
                            listAllTextBoxs.AddRange(tboxes);
                            listAllButtons.Add(btn1);
                            // Cmb2's one item makes the entries be written uncommented.
                            Tboxtboxtbox tboxtboxtbox = new Tboxtboxtbox(function, lstStrMainArg, 0, false, tboxes[0], tboxes[1], tboxes[2], btn1,
                                MakeComboBox(section, row, new List<ComboBoxItem>()),
                                MakeComboBox(section, row, new List<ComboBoxItem> { new ComboBoxItem { Tag = function + " -Write", Content = "Write" } }));
                            // Clicks on the "+" button go to AddFunction on this row's object.
                            btn1.Click += tboxtboxtbox.AddFunction;
                            section.ListTboxtboxtboxSA.Add(tboxtboxtbox);
                            label.DataContext = tboxtboxtbox;
                            break;
                        }
                    case "cmbcmbcmb":
                        {
                            // Index 0 is the main combo box, followed by one box per prefix, which
                            // matches the LstCmb1[i + 1] read in the output.
                            List<ComboBox> lstCmb1 = new List<ComboBox> { MakeComboBoxFromArg(section, row, entry) };
                            List<string> prefixes = entry["Prefixes"].Select(prefix => (string)prefix).ToList();
                            // IpConflict compares the combo boxes of one panel, so the prefix boxes
                            // stand alone in theirs.
                            StackPanel prefixPanel = new StackPanel { Orientation = Orientation.Horizontal };
                            row.Children.Add(prefixPanel);
                            foreach (string prefix in prefixes)
                            {
                                // Every prefix box offers the same Values, each with Tag "Function
                                // -value", which the output strips with function.Length + 2.
                                ComboBox prefixCmb = MakeComboBox(section, prefixPanel, entry["Values"].Select(value =>
                                    new ComboBoxItem { Tag = function + " -" + value, Content = (string)value }));
                                prefixCmb.SelectionChanged += IpConflict;
                                lstCmb1.Add(prefixCmb);
                            }
                            section.DictStringListCmbDOH.Add(function, lstCmb1);
                            Cmbcmbcmb cmbcmbcmb = new Cmbcmbcmb(function, lstStrMainArg, lstCmb1.Count, prefixes, false, lstCmb1);
                            section.ListCmbcmbcmbDOH.Add(cmbcmbcmb);
                            label.DataContext = cmbcmbcmb;
                            break;
                        }
                    case "cmbchk":
                        {
                            ComboBox mainCmb = MakeComboBoxFromArg(section, row, entry);
                            List<string> values = entry["Values"].Select(value => (string)value).ToList();
                            List<CheckBox> lstChk = new List<CheckBox>();
                            foreach (string value in values)
                            {
                                // Each value's box gets Tag "Function -value" and shows the value,
                                // at the same index as the value in values.
                                MakeCheckBox(lstChk, row, function + " -" + value, value);
                            }
                            section.DictStringListChk2PESC.Add(function, lstChk);
                            // The Zero argument is the one that takes the checked values.
                            Cmbchk cmbchk = new Cmbchk(function, lstStrMainArg, values, mainCmb,
                                Enumerable.Repeat(false, lstStrMainArg.Count).ToList(), lstChk, false, 0);
                            section.ListCmbchkPESC.Add(cmbchk);
                            label.DataContext = cmbchk;
                            break;
                        }
                    case "cmbchkalter":
                        {
                            string function2 = (string)entry["Function2"];
                            // IndexOfInstall is read as text and parsed; it must be a valid index
                            // into the argument tags, or the lookup below throws.
                            int indexOfInstall = int.Parse((string)entry["IndexOfInstall"]);
                            ComboBox cmb1 = MakeComboBoxFromArg(section, row, entry);
                            // Chk1 gets Tag "Function2 -", so it can be found in
                            // section.CheckBoxes in the same way as the lone boxes.
                            CheckBox chk1 = MakeCheckBox(section.CheckBoxes, row, function2 + " -", ReturnLastPartFromInput(function2));
                            Cmbchkalter cmbchkalter = new Cmbchkalter(function, lstStrMainArg, indexOfInstall, function2,
                                lstStrMainArg[indexOfInstall], cmb1, Enumerable.Repeat(false, lstStrMainArg.Count).ToList(), chk1, false);
                            section.ListCmbchkalterODAU.Add(cmbchkalter);
                            label.DataContext = cmbchkalter;
                            break;
                        }
                    case "chkchkalter":
                        {
                            string function2 = (string)entry["Function2"];
                            // Both boxes go into section.CheckBoxes, with Tags "Function -" and
                            // "Function2 -"; the output finds Function2's box by the second Tag.
                            CheckBox chk1 = MakeCheckBox(section.CheckBoxes, row, function + " -", "");
                            CheckBox chk2 = MakeCheckBox(section.CheckBoxes, row, function2 + " -", ReturnLastPartFromInput(function2));
                            Chkchkalter chkchkalter = new Chkchkalter(function, function2, chk1, false, chk2, false);
                            section.ListChkchkalterUWPFAU.Add(chkchkalter);
                            label.DataContext = chkchkalter;
                            break;
                        }
                }
                stackPanel.Children.Add(row);
            }
        }

        /// <summary>
        /// A combo box with the given items, in the section's ComboBoxes and in the panel.
        /// </summary>
        private ComboBox MakeComboBox(Section section, Panel panel, IEnumerable<ComboBoxItem> items)
        {
            ComboBox cmb = new ComboBox { Margin = new Thickness(2, 0, 2, 0) };
            // items is enumerated once here, so items built lazily by a Select are created only
            // once, and each ComboBoxItem ends up in a single box.
            foreach (ComboBoxItem cmbi in items)
            {
                cmb.Items.Add(cmbi);
            }
            // Registering the box in section.ComboBoxes puts it among the boxes that Opposite
            // walks.
            section.ComboBoxes.Add(cmb);
            panel.Children.Add(cmb);
            return cmb;
        }

        /// <summary>
        /// One item per argument; its MoreData names the argument word and, for Opposite, the
        /// entry's Default word ("" on the default item itself).
        /// </summary>
        private ComboBox MakeComboBoxFromArg(Section section, Panel panel, JToken entry)
        {
            string function = (string)entry["Function"];
            // A missing Default reads as "", so then no item carries a default word.
            string defaultWord = (string)entry["Default"] ?? "";
            // With Arg {"Show": "Show", "Hide": "Hide"} and Default "Hide", the Show item gets
            // MoreData("Show", "Hide") and the Hide item gets MoreData("Hide", "").
            return MakeComboBox(section, panel, ((JObject)entry["Arg"]).Properties().Select(arg => new ComboBoxItem
            {
                Tag = ReturnFunctionWithTag(function, (string)arg.Value),
                Content = (string)arg.Value,
                DataContext = new MoreData(arg.Name, arg.Name == defaultWord ? "" : defaultWord, null, null)
            }));
        }

        private CheckBox MakeCheckBox(List<CheckBox> chkList, Panel panel, string tag, string content)
        {
            // The box is added both to the caller's list and to the panel, and it is returned so
            // the caller can wire it up or use it as a DataContext.
            CheckBox chk = new CheckBox { Tag = tag, Content = content, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(2, 0, 6, 0) };
            chkList.Add(chk);
            panel.Children.Add(chk);
            return chk;
        }
        #endregion Tabs
    }
}
