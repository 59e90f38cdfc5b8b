/*
 * Turns the selections on every section's tabs into the text of a PowerShell script, and handles
 * the menus that reset, invert or preset those selections. Output runs in a fixed order. First the
 * per-control flags are cleared. Then each section's labels are walked to write the selected
 * functions uncommented, and flags mark any function written in a combined form. Next, every known
 * function line that those lines and flags do not cover is written behind "# ". Finally each
 * section's lines are wrapped in its start and end strings. The preset, opposite and clear menus
 * change the controls and then call this same output path, so the console text follows the
 * controls after each of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json.Linq;

namespace SophiaScriptWrapper
{
    /// <summary>
    /// Output of the script, and the menus that change the selections or open the small windows.
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Output
        /// <summary>
        /// Clears the flags that mark a special function as already written.
        /// </summary>
        private void FalseAllVariablesBooleanForOutput()
        {
            // Every flag read by OutputCommentedUnselectedAllSections is reset here, so a function
            // written in a combined form on an earlier run is not kept out of the commented lines
            // on the next run.
            foreach (Section sec in listSections)
            {
                // The keys are copied first, so the loop can assign values without enumerating the
                // dictionary it is changing.
                foreach (string function in sec.DictStringBooleanSpecialFunctions.Keys.ToList())
                {
                    sec.DictStringBooleanSpecialFunctions[function] = false;
                }
                sec.ListCmbsUF.ForEach(cmbs => cmbs.BoolTF = false);
                sec.ListTboxtboxtboxSA.ForEach(ttt => ttt.BoolTF = false);
                sec.ListCmbcmbcmbDOH.ForEach(ccc => ccc.BoolTF = false);
                // A fresh all-false list with one entry per main argument replaces the old one;
                // the output later indexes it by IndexOfMainArg.
                sec.ListCmbchkPESC.ForEach(cch => cch.LstBoolMainCmb = Enumerable.Repeat(false, cch.LstStrMainArg.Count).ToList());
                sec.ListCmbchkalterODAU.ForEach(cca => cca.BoolChk1 = false);
                sec.ListChkchkalterUWPFAU.ForEach(cca => cca.BoolChk1 = false);
            }
        }

        /// <summary>
        /// Per section, the lines the current selections make, in data order and in the forms the
        /// import reads. A special function written in a form of its own gets its flag set.
        /// </summary>
        private void OutputUncommentedSelectedAllSections()
        {
            // The list is rebuilt rather than appended to. The labels were added by
            // AddControlsToTab one per entry, so walking them keeps the entries' order, and each
            // label's DataContext picks the form that is written.
            foreach (Section sec in listSections)
            {
                sec.UncommentedSelectedList = new List<string>();
                foreach (Label label in sec.Labels)
                {
                    string function = label.Content.ToString();
                    switch (label.DataContext)
                    {
                        // A combo box item's Tag is already the full line, such as "Function
                        // -tag", or a bare "Function" for an empty tag, so it is copied as it is.
                        case ComboBox cmb:
                            if (cmb.SelectedItem is ComboBoxItem cmbi)
                            {
                                sec.UncommentedSelectedList.Add(cmbi.Tag.ToString());
                            }
                            break;
                        // A lone check box writes the bare function name, which matches the
                        // AllFunctionsList line made for its single empty tag.
                        case CheckBox chk:
                            if (chk.IsChecked == true)
                            {
                                sec.UncommentedSelectedList.Add(function);
                            }
                            break;
                        // All checked items share one line: items A and C checked under "F" give
                        // "F A, C". The flag then keeps the function's separate lines out of the
                        // commented output.
                        case List<CheckBox> chks:
                            List<string> checkedTags = chks.Where(c => c.IsChecked == true).Select(c => c.Tag.ToString()).ToList();
                            if (checkedTags.Count > 0)
                            {
                                sec.UncommentedSelectedList.Add(function + " " + string.Join(", ", checkedTags));
                                sec.DictStringBooleanSpecialFunctions[function] = true;
                            }
                            break;
                        case Cmbs cmbs:
                            // Each item's Tag is "Function -key value".
                            string pairs = string.Concat(cmbs.LstCmb1.Where(c => c.SelectedItem != null)
                                .Select(c => ((ComboBoxItem)c.SelectedItem).Tag.ToString().Substring(function.Length)));
                            // Cutting function.Length characters off each Tag leaves " -key
                            // value", so keys X and Y with values 1 and 2 selected give "F -X 1 -Y
                            // 2". pairs stays empty only when no box of the group has a selection.
                            if (pairs != "")
                            {
                                sec.UncommentedSelectedList.Add(function + pairs);
                                cmbs.BoolTF = true;
                            }
                            break;
                        case Tboxtboxtbox ttt:
                            // Index 0 is Cmb2's only item, Write. Each entry collected in
                            // CmbTboxTboxTbox1 is then written as its own line, and nothing is
                            // written when there are no entries.
                            if (ttt.Cmb2.SelectedIndex == 0 && ttt.CmbTboxTboxTbox1.Items.Count > 0)
                            {
                                foreach (ComboBoxItem entry in ttt.CmbTboxTboxTbox1.Items)
                                {
                                    sec.UncommentedSelectedList.Add(entry.Tag.ToString());
                                }
                                ttt.BoolTF = true;
                            }
                            break;
                        case Cmbcmbcmb ccc:
                            // The prefixes are written only when each of their boxes has a value;
                            // a value's Tag is "Function -value".
                            if (ccc.LstCmb1[0].SelectedItem is ComboBoxItem mainItem)
                            {
                                string line = mainItem.Tag.ToString();
                                if (ccc.LstCmb1.Skip(1).All(c => c.SelectedItem != null))
                                {
                                    for (int i = 0; i < ccc.LstStrPrefixes.Count; i++)
                                    {
                                        // Substring(function.Length + 2) drops "Function -" from
                                        // the value's Tag, so prefix P with value 8 adds " -P 8".
                                        // The index is i + 1 because index 0 holds the main combo
                                        // box.
                                        line += " -" + ccc.LstStrPrefixes[i] + " " + ((ComboBoxItem)ccc.LstCmb1[i + 1].SelectedItem).Tag.ToString().Substring(function.Length + 2);
                                    }
                                    ccc.BoolTF = true;
                                }
                                // The main item is written even when a prefix box is empty, but
                                // BoolTF then stays false and the function's other lines still go
                                // to the commented output.
                                sec.UncommentedSelectedList.Add(line);
                            }
                            break;
                        case Cmbchk cch:
                            // Values and check boxes are paired by index, so LstStrChkArg and
                            // LstChk must have the same order and length.
                            List<string> checkedValues = cch.LstStrChkArg.Where((value, i) => cch.LstChk[i].IsChecked == true).ToList();
                            // The checked values win only when the main box shows the main
                            // argument or nothing at all; main tag Add with X and Y checked gives
                            // "F -Add X, Y". Any other selection writes that item's Tag and
                            // ignores the checks.
                            if (checkedValues.Count > 0 && (cch.MainCmb.SelectedIndex == cch.IndexOfMainArg || cch.MainCmb.SelectedIndex == -1))
                            {
                                sec.UncommentedSelectedList.Add(function + " -" + cch.LstStrMainArg[cch.IndexOfMainArg] + " " + string.Join(", ", checkedValues));
                                cch.LstBoolMainCmb[cch.IndexOfMainArg] = true;
                            }
                            else if (cch.MainCmb.SelectedItem is ComboBoxItem cchItem)
                            {
                                sec.UncommentedSelectedList.Add(cchItem.Tag.ToString());
                            }
                            break;
                        case Cmbchkalter cca:
                            // Only the install argument together with a checked Chk1 uses the
                            // combined form; otherwise the combo box's own item is written, if one
                            // is selected.
                            if (cca.Cmb1.SelectedIndex == cca.IndexOfInstall && cca.Chk1.IsChecked == true)
                            {
                                sec.UncommentedSelectedList.Add(function + " -" + cca.LstStrMainArg[cca.IndexOfInstall] + " -" + ReturnLastPartFromInput(cca.ChkFunctionName));
                                cca.BoolChk1 = true;
                            }
                            else if (cca.Cmb1.SelectedItem is ComboBoxItem ccaItem)
                            {
                                sec.UncommentedSelectedList.Add(ccaItem.Tag.ToString());
                            }
                            break;
                        case Chkchkalter cka:
                            // Chk2 is Chk1 on purpose, so Function2's box is found by its Tag.
                            CheckBox chkFunction2 = sec.CheckBoxes.Find(c => c.Tag.ToString() == cka.Chk2FunctionName + " -");
                            // Function2 takes precedence: when its box is checked, Function's own
                            // box is not written.
                            if (chkFunction2.IsChecked == true)
                            {
                                sec.UncommentedSelectedList.Add(cka.Chk2FunctionName);
                                cka.BoolChk1 = true;
                            }
                            else if (cka.Chk1.IsChecked == true)
                            {
                                sec.UncommentedSelectedList.Add(function);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Per section, "# " and each line of AllFunctionsList that is not written uncommented,
        /// neither as it is nor by a special function whose flag is set.
        /// </summary>
        private void OutputCommentedUnselectedAllSections()
        {
            foreach (Section sec in listSections)
            {
                // written collects the names of functions whose combined form went out; none of
                // their AllFunctionsList lines are commented.
                List<string> written = sec.DictStringBooleanSpecialFunctions.Where(kvp => kvp.Value).Select(kvp => kvp.Key).ToList();
                written.AddRange(sec.ListCmbsUF.Where(cmbs => cmbs.BoolTF).Select(cmbs => cmbs.CmbFunctionName));
                written.AddRange(sec.ListTboxtboxtboxSA.Where(ttt => ttt.BoolTF).Select(ttt => ttt.TboxFunctionName));
                written.AddRange(sec.ListCmbcmbcmbDOH.Where(ccc => ccc.BoolTF).Select(ccc => ccc.CmbFunctionName));
                written.AddRange(sec.ListCmbchkPESC.Where(cch => cch.LstBoolMainCmb.Contains(true)).Select(cch => cch.CmbFunctionName));
                written.AddRange(sec.ListCmbchkalterODAU.Where(cca => cca.BoolChk1).Select(cca => cca.CmbFunctionName));
                written.AddRange(sec.ListChkchkalterUWPFAU.Where(cka => cka.BoolChk1).Select(cka => cka.Chk1FunctionName));

                sec.CommentedUnselectedList = new List<string>();
                foreach (string line in sec.AllFunctionsList)
                {
                    // Matching on function + " -" instead of a bare prefix keeps "F" from hiding
                    // the lines of a function such as "F2"; the exact match covers bare function
                    // lines.
                    if (!sec.UncommentedSelectedList.Contains(line) && !written.Exists(function => line == function || line.StartsWith(function + " -")))
                    {
                        sec.CommentedUnselectedList.Add("# " + line);
                    }
                }
            }
        }

        /// <summary>
        /// Every region with its start line, its uncommented and commented lines and its end line.
        /// </summary>
        private string CreateOutput()
        {
            // Each section contributes its FindString, then its uncommented lines before its
            // commented ones, then its EndString and a blank line.
            string output = "";
            foreach (Section sec in listSections)
            {
                output += sec.FindString + Environment.NewLine;
                foreach (string line in sec.UncommentedSelectedList.Concat(sec.CommentedUnselectedList))
                {
                    output += line + Environment.NewLine;
                }
                output += sec.EndString + Environment.NewLine + Environment.NewLine;
            }
            return output;
        }

        private void OutputPowerShell_Click(object sender, RoutedEventArgs e)
        {
            // The order matters: flags are cleared, then set while the uncommented lines are
            // written, then read when the commented lines are chosen, and CreateOutput needs both
            // lists.
            FalseAllVariablesBooleanForOutput();
            OutputUncommentedSelectedAllSections();
            OutputCommentedUnselectedAllSections();
            tbConsoleOutput.Text = CreateOutput();
        }
        #endregion Output

        #region Presets
        /// <summary>
        /// The lines, in output form, of the region's entries whose word for presetChoice
        /// ("Recommended" or "Default") is not "".
        /// </summary>
        private List<string> ReturnRegionPresetSelectionString(string sectionName, string presetChoice)
        {
            // The word stored under presetChoice names a key of the entry's Arg object, and that
            // key's value is the tag written. An absent or empty word leaves the entry out of the
            // preset.
            List<string> selection = new List<string>();
            foreach (JToken entry in ReturnRegionEntries(sectionName, windowsOSVersion))
            {
                string word = (string)entry[presetChoice] ?? "";
                if (word == "")
                {
                    continue;
                }
                string function = (string)entry["Function"];
                string tag = (string)entry["Arg"][word];
                if ((string)entry["Control"] == "chk" && tag != "")
                {
                    // One item of a check box group.
                    selection.Add(function + " " + tag);
                }
                else if ((string)entry["Control"] == "cmbs")
                {
                    // Every key gets the same tag, so Keys A and B with tag 1 give "F -A 1 -B 1",
                    // the form the Cmbs output writes.
                    selection.Add(function + string.Concat(entry["Keys"].Select(key => " -" + key + " " + tag)));
                }
                else
                {
                    // A lone check box has an empty tag and falls through to here, which gives the
                    // bare function name, just as its output does.
                    selection.Add(ReturnFunctionWithTag(function, tag));
                }
            }
            return selection;
        }
        #endregion Presets

        #region Menus
        private async void MenuImport_Click(object sender, RoutedEventArgs e)
        {
            await ImportMenu_NeedAsync();
        }

        private void MenuAutosave_Click(object sender, RoutedEventArgs e)
        {
            // The timer runs exactly while the menu item is checked; turning it off also sets the
            // header back to stringTimerMenuAutosaveHeader.
            autoSaveTimer.IsEnabled = menuAutosave.IsChecked;
            if (!menuAutosave.IsChecked)
            {
                menuAutosave.Header = stringTimerMenuAutosaveHeader;
            }
        }

        /// <summary>
        /// The item's Tag is the preset's key in the function data.
        /// </summary>
        private void MenuPresets_Click(object sender, RoutedEventArgs e)
        {
            // Selections are cleared and the tabs rebuilt before the preset named by the item's
            // Tag is applied, so the preset starts from a cleared state; the console output is
            // refreshed last.
            Clear();
            RefreshTabsForImportedScript();
            SelectListAllSectionsFromPreset(((MenuItem)sender).Tag.ToString());
            MakeSelectDictListAllSections();
            SelectControlsFromPresetSelectList();
            CmbSelectIndexXInitialActions();
            OutputPowerShell_Click(sender, e);
        }

        private void MenuOpposite_Click(object sender, RoutedEventArgs e)
        {
            // The combo boxes, lone check boxes and check box groups of each section are switched
            // to their opposite selections, and then the output is rebuilt.
            foreach (Section sec in listSections)
            {
                SelectOppositeCmb(sec.ComboBoxes);
                SelectOppositeChk(sec.CheckBoxes);
                SelectOppositeSChk(sec.DictStringListChk);
            }
            OutputPowerShell_Click(sender, e);
        }

        /// <summary>
        /// Clear empties the lists of the special controls, so the tabs are built again.
        /// </summary>
        private void MenuClear_Click(object sender, RoutedEventArgs e)
        {
            Clear();
            RefreshTabsForImportedScript();
            CmbSelectIndexXInitialActions();
            // The output is rebuilt so the console matches the cleared controls.
            OutputPowerShell_Click(sender, e);
        }

        private void MenuInfo_Click(object sender, RoutedEventArgs e)
        {
            // Info, Info3 and Donate open as modal dialogs owned by this window; Donate also
            // receives the menu's header text.
            new Info("") { Owner = this }.ShowDialog();
        }

        private void MenuCompatibility_Click(object sender, RoutedEventArgs e)
        {
            new Info3("") { Owner = this }.ShowDialog();
        }

        private void MenuDonate_Click(object sender, RoutedEventArgs e)
        {
            new Donate(menuDonate.Header.ToString()) { Owner = this }.ShowDialog();
        }
        #endregion Menus
    }
}
