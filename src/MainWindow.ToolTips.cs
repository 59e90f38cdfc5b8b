using ModernWpf.Controls;
using ModernWpf;
using ModernWpf.Controls.Primitives;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Linq;
using MessageBox = ModernWpf.MessageBox;
using MessageBoxButton = ModernWpf.MessageBoxButton;

using static System.Net.Mime.MediaTypeNames;
using System.Runtime.Remoting;

namespace SophiaScriptWrapper
{
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Reads Localizations/Folder of the current language: ToolTips.json gives each section's
        /// ToolTipString, Tags.json the shown text of combo box items, UI.json the text of named
        /// window elements. The tooltips of every control and label are then made anew.
        /// </summary>
        internal void ChangeToolTipsTagsUIForCurrentLanguage()
        {
            string folder = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Localizations", currentSSWLanguage.Folder);
            JObject toolTips = ReadLocalizationJson(System.IO.Path.Combine(folder, "ToolTips.json"));
            JObject tags = ReadLocalizationJson(System.IO.Path.Combine(folder, "Tags.json"));
            JObject ui = ReadLocalizationJson(System.IO.Path.Combine(folder, "UI.json"));

            for (int i = 0; i < listSections.Count; i++)
            {
                listSections[i].ToolTipString = (string)toolTips[listStringSectionsNames[i]] ?? "";
                // Tags.json is keyed by the argument, the last part of an item's Tag.
                foreach (System.Windows.Controls.ComboBox cmb in listSections[i].ComboBoxes)
                {
                    foreach (System.Windows.Controls.ComboBoxItem cmbi in cmb.Items)
                    {
                        string tag = ReturnLastPartFromInput(cmbi.Tag.ToString());
                        if (tags[tag] != null)
                        {
                            cmbi.Content = (string)tags[tag];
                        }
                    }
                }
                listSections[i].ToolTipDict = new Dictionary<string, string>();
                listSections[i].LabelToolTipDict = new Dictionary<string, string>();
            }

            foreach (JProperty text in ui.Properties())
            {
                object element = FindName(text.Name);
                if (element is HeaderedItemsControl headered)
                {
                    headered.Header = (string)text.Value;
                }
                else if (element is TextBlock textBlock)
                {
                    textBlock.Text = (string)text.Value;
                }
                else if (element is ContentControl content)
                {
                    content.Content = (string)text.Value;
                }
            }

            MakeToolTipListAllSections();
            MakeToolTipDictAllSections();
            AddToolTipToControls();
            foreach (Section section in listSections)
            {
                section.MakeLabelDict();
                foreach (Label label in section.Labels)
                {
                    if (section.LabelToolTipDict.ContainsKey(label.Content.ToString()))
                    {
                        var tt = new System.Windows.Controls.ToolTip();
                        tt.Content = section.LabelToolTipDict[label.Content.ToString()];
                        label.ToolTip = tt;
                        listAllToolTips.Add(tt);
                    }
                }
            }
            ScaleAllToolTips();
        }

        /// <summary>
        /// A missing or broken file shows a message and gives an empty object, so the texts stay.
        /// </summary>
        private JObject ReadLocalizationJson(string path)
        {
            if (!CheckFileExists(path))
            {
                MessageBox.Show(path + " " + messageBoxDoesNotExist);
                return new JObject();
            }
            try
            {
                return JObject.Parse(System.IO.File.ReadAllText(path));
            }
            catch (JsonReaderException exJR)
            {
                MessageBox.Show("ERROR! in JSON file: " + path + ": " + exJR.Message);
                return new JObject();
            }
        }

        /// <summary>
        /// Scales every tooltip by the current tooltip scale, in percent.
        /// </summary>
        internal void ScaleAllToolTips()
        {
            double scale = double.Parse(currentSSWToolTipScale.Header) / 100;
            foreach (System.Windows.Controls.ToolTip tt in listAllToolTips)
            {
                tt.LayoutTransform = new ScaleTransform(scale, scale);
            }
        }

        /// <summary>
        /// Calls MakeToolTipList on each section; AddToolTipToControls reads section.ToolTipDict,
        /// so this and MakeToolTipDictAllSections must run before it.
        /// </summary>
        private void MakeToolTipListAllSections()
        {
            foreach (Section section in listSections)
            {
                section.MakeToolTipList();
            }
        }

        /// <summary>
        /// Turns each section's list into ToolTipDict; controls whose Tag has no key in that
        /// dictionary get no tooltip.
        /// </summary>
        private void MakeToolTipDictAllSections()
        {
            foreach (Section section in listSections)
            {
                section.ListToDict();
            }
        }
        
        private void AddToolTipToControls()
        {
            foreach (Section section in listSections)
            {
                // Each section only looks up keys in its own dictionary, so a Tag described in
                // another section gets no tooltip here.
                AddToolTipCmb(section.ComboBoxes, section.ToolTipDict);
                AddToolTipChk(section.CheckBoxes, section.ToolTipDict);
                AddToolTipSChk(section.DictStringListChk, section.ToolTipDict);
            }
        }

        // Get ToolTip for CheckBoxes, which are in a Dictionary (key: list of checkboxes of the same cathegory)
        private void AddToolTipSChk(Dictionary<string, List<System.Windows.Controls.CheckBox>> schk, Dictionary<string, string> dct)
        {
            // Go through every category and the checkboxes in it
            foreach (var category in schk)
            {
                foreach (var chk in category.Value)
                {
                    // Tag is used whole here, unlike AddToolTipChk, so the key must match it
                    // exactly; a checkbox with a null Tag throws on ToString.
                    string tag = chk.Tag.ToString();
                    // Check if tooltip exists for that checkbox
                    if (dct.ContainsKey(tag))
                    {
                        // Create a tooltip from the data
                        var tt = new System.Windows.Controls.ToolTip();
                        // Content reads "Tag: description", e.g. Tag "Foo" with description "Bar"
                        // gives "Foo: Bar".
                        tt.Content = tag + ": " + dct[tag];

                        // Add it to the list of all tooltips
                        chk.ToolTip = tt;
                        // Every created tooltip is also kept in listAllToolTips, besides being set
                        // on the control.
                        listAllToolTips.Add(tt);
                    }
                }
            }
        }


        // CHECKBOX
        // Get ToolTip for CheckBoxes, which are in a List
        private void AddToolTipChk(List<System.Windows.Controls.CheckBox> chkList, Dictionary<string, string> dct)
        {
            // A checkbox with a null Tag throws on ToString.
            foreach (var chk in chkList)
            {
                // Get the checkbox Tag
                string tag = chk.Tag.ToString();

                // If it contains white space, truncate the string after the white space
                // to use the value in json
                if (tag.LastIndexOf(" ") >= 0)
                    tag = tag.Substring(0, tag.LastIndexOf(" "));

                // Check if tooltip for checkbox exists
                if (dct.ContainsKey(tag))
                {
                    // Create a tooltip from the data
                    var tt = new System.Windows.Controls.ToolTip();
                    // The shortened tag is shown, so "Foo Bar" with key "Foo" gives "Foo: ...".
                    tt.Content = tag + ": " + dct[tag];

                    // Add it to the list of all tooltips
                    chk.ToolTip = tt;
                    listAllToolTips.Add(tt);
                }
                else if(dct.ContainsKey(chk.Tag.ToString()))
                {
                    // Create a tooltip from the data
                    var tt = new System.Windows.Controls.ToolTip();
                    // Reached only when the shortened tag has no key but the full Tag does, e.g. a
                    // key that itself contains a space.
                    tt.Content = chk.Tag.ToString() + ": " + dct[chk.Tag.ToString()];

                    // Add it to the list of all tooltips
                    chk.ToolTip = tt;
                    listAllToolTips.Add(tt);
                }
            }
        }

        // COMBOBOX
        // Get ToolTip for ComboBoxes, which are in a List
        private void AddToolTipCmb(List<System.Windows.Controls.ComboBox> cmbList, Dictionary<string, string> dct)
        {
            foreach (System.Windows.Controls.ComboBox cmb in cmbList)
            {
                // The cast throws if Items holds anything other than ComboBoxItem.
                foreach (System.Windows.Controls.ComboBoxItem cmbi in cmb.Items)
                {
                    // Skip items without a Tag
                    if (cmbi.Tag != null)
                    {
                        // Items tagged sSkip or an empty string get no tooltip.
                        if (cmbi.Tag.ToString() != sSkip & cmbi.Tag.ToString() != "")
                        {
                            // Check that the dictionary contains the key
                            if (dct.ContainsKey(cmbi.Tag.ToString()))
                            {
                                // Create a tooltip from the data
                                var tt = new System.Windows.Controls.ToolTip();
                                tt.Content = cmbi.Tag.ToString() + ": " + dct[cmbi.Tag.ToString()];

                                // Add it to the list of all tooltips
                                cmbi.ToolTip = tt;
                                listAllToolTips.Add(tt);
                            }
                        }
                    }
                }
            }
        }

    }
}
