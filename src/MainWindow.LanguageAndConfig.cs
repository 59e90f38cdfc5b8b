/*
 * Turns parsed JSON data into window state: the localization data becomes SSWLanguage objects with
 * items under the language menu, and the config data fills the autosave and script-head fields.
 * Once a language is current, ResizeWindow and SetLanguageWidths apply its pixel sizes, which are
 * stored as strings, to the window, the inner panel, the labels and the combo boxes. Each parsing
 * loop catches failures per item and reports them in a message box, so one bad item does not stop
 * the rest from loading.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using RadioButton = System.Windows.Controls.RadioButton;

#nullable disable
namespace SophiaScriptWrapper
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Walks arrayJSONWL three levels deep: menus, their named entries, and each entry's
        /// properties. Every entry gets a MenuItem captioned with the entry's name. Each of its
        /// properties becomes an SSWLanguage that is stored in listSSWLanguage and hooked to that
        /// item's Click.
        /// </summary>
        private void GetWrapperLocalizationsVariables()
        {
            // Parsing Wrapper localizations
            foreach (var menu in arrayJSONWL)
            {
                try
                {
                    // Each level has its own try, so a failure reports only the item that caused
                    // it and the loop goes on with that item's siblings.
                    foreach (var entry in menu)
                    {
                        try
                        {
                            // Create menu
                            MenuItem menuTab = new MenuItem();
                            menuTab.Header = entry.Name;

                            // Parsing entries
                            var temp = new SSWLanguage();

                            foreach (var prop in entry)
                            {
                                try
                                {
                                    // Every field defaults to an empty string, so a property
                                    // missing from the JSON reaches SSWLanguage as a string rather
                                    // than null.
                                    string code                      = "";
                                    string folder                    = "";
                                    string widthOfWrapper            = "";
                                    string heightOfWrapper           = "";
                                    string widthLabel                = "";
                                    string widthLabelContextTab      = "";
                                    string widthComboBox             = "";
                                    string widthComboBoxSystemTab    = "";
                                    string widthComboBoxStartMenuTab = "";

                                    // Parse and add or update items
                                    if (!(prop.Code == null))   code = prop.Code;

                                    if (!(prop.Folder == null)) folder = prop.Folder;

                                    if (!(prop.WidthOfWrapperInPixels == null))   widthOfWrapper = prop.WidthOfWrapperInPixels;

                                    if (!(prop.HeightOfWrapperInPixels == null))   heightOfWrapper = prop.HeightOfWrapperInPixels;

                                    if (!(prop.WidthLabelInPixels == null))   widthLabel = prop.WidthLabelInPixels;

                                    if (!(prop.WidthLabelContextTabInPixels == null))   widthLabelContextTab = prop.WidthLabelContextTabInPixels;

                                    if (!(prop.WidthComboBoxInPixels == null))   widthComboBox = prop.WidthComboBoxInPixels;

                                    if (!(prop.WidthComboBoxSystemTabInPixels == null))   widthComboBoxSystemTab = prop.WidthComboBoxSystemTabInPixels;

                                    if (!(prop.WidthComboBoxStartMenuTabInPixels == null))   widthComboBoxStartMenuTab = prop.WidthComboBoxStartMenuTabInPixels;

                                    // The nine values are passed by position, so their order here
                                    // must match the SSWLanguage constructor's parameters.
                                    temp = new SSWLanguage(code,
                                                           folder,
                                                           widthOfWrapper,
                                                           heightOfWrapper,
                                                           widthLabel,
                                                           widthLabelContextTab,
                                                           widthComboBox,
                                                           widthComboBoxSystemTab,
                                                           widthComboBoxStartMenuTab);
                                }
                                catch (Exception e)
                                {
                                    // A failed property is shown and then skipped with the
                                    // continue below, so it gets no click handler, no list entry
                                    // and no menu addition, and no half-built language is
                                    // registered.
                                    ModernWpf.MessageBox.Show("Error: " + prop.ToString() + " : " + e.Message);
                                    continue;
                                }

                                // Add a EventClick
                                menuTab.Click += temp.LanguageFunction;

                                // Add SSWLanguage class to list array
                                listSSWLanguage.Add(temp);

                                // Add menu to MenuItem
                                menuLanguage.Items.Add(menuTab);
                            }
                        }
                        catch (Exception e)
                        {
                            ModernWpf.MessageBox.Show("Error: " + entry.ToString() + " : " + e.Message);
                        }
                    }
                }
                catch (Exception e)
                {
                    ModernWpf.MessageBox.Show("Error: " + menu.ToString() + " : " + e.Message);
                }
            }
        }

        /// <summary>
        /// Reads the autosave file name and interval and the two lines that frame the script's
        /// head from arrayJSONWC.
        /// </summary>
        private void GetWrapperConfigVariables()
        {
            // Each config object only overrides the fields it sets. With several objects, a later
            // non-null value replaces an earlier one.
            foreach (var config in arrayJSONWC)
            {
                try
                {
                    if (config.autosaveFilename != null) autosaveFilename = config.autosaveFilename;

                    // Calling ToString first lets the interval be written as either a JSON number
                    // or a string. Text that is not an integer throws, and the catch then skips
                    // the remaining assignments of this config, including the countdown copy.
                    if (config.autosaveIntervalInSeconds != null) autosaveIntervalInSeconds = int.Parse(config.autosaveIntervalInSeconds.ToString());

                    if (config.lineToFindInPS1ToGetTopOfScriptTopLine != null) lineToFindInPS1ToGetTopOfScriptTopLine = config.lineToFindInPS1ToGetTopOfScriptTopLine;

                    if (config.lineToFindInPS1ToGetTopOfScriptBottomLine != null) lineToFindInPS1ToGetTopOfScriptBottomLine = config.lineToFindInPS1ToGetTopOfScriptBottomLine;

                    // The countdown starts from the interval and gets it added back after each save.
                    autosaveIntervalInSecondsCopyToAdd = autosaveIntervalInSeconds;
                }
                catch (Exception e)
                {
                    ModernWpf.MessageBox.Show("Error: " + config.ToString() + " : " + e.Message);
                }
            }
        }

        /// <summary>
        /// The window takes the language's size times the window scale; the content inside the
        /// Viewbox keeps the unscaled size, so it grows and shrinks with the window.
        /// </summary>
        internal void ResizeWindow()
        {
            // The window scale is applied before the first language, which sizes the window then.
            if (currentSSWLanguage == null)
            {
                // Returning early leaves the window at its current size until a language is
                // chosen.
                return;
            }
            // sScaleSelected holds a percentage, so "125" gives a factor of 1.25.
            double scale = double.Parse(sScaleSelected) / 100;
            dpMainWindow.Width = double.Parse(currentSSWLanguage.WidthOfWrapper);
            dpMainWindow.Height = double.Parse(currentSSWLanguage.HeightOfWrapper);
            Width = dpMainWindow.Width * scale;
            // Only the height gets the accessibility adjustment, and it is added before scaling.
            // For example, a width of 1000, a height of 700, an adjustment of 40 and a scale of
            // 1.25 give a window of 1250 by (700 + 40) × 1.25 = 925.
            Height = (dpMainWindow.Height + double.Parse(currentSSWAccessibilityScale.HeightAdjustInPixels)) * scale;
        }

        /// <summary>
        /// Label and combo box widths of the current language; the Context menu tab has its own
        /// label width and the System tab its own combo box width.
        /// </summary>
        internal void SetLanguageWidths()
        {
            // The general widths are set first and the tab loops run afterwards. A label or combo
            // box that also appears in contextMenuSec or systemSec therefore ends up with the
            // tab-specific width.
            foreach (Label label in listAllLabels)
            {
                // The width string is parsed again for each control. A value that is not numeric
                // throws here, so controls earlier in the loop are already resized and the later
                // ones keep their old widths.
                label.Width = double.Parse(currentSSWLanguage.WidthLabel);
            }
            foreach (ComboBox comboBox in listAllComboBoxs)
            {
                comboBox.Width = double.Parse(currentSSWLanguage.WidthComboBox);
            }
            foreach (Label label in contextMenuSec.Labels)
            {
                label.Width = double.Parse(currentSSWLanguage.WidthLabelContextTab);
            }
            foreach (ComboBox comboBox in systemSec.ComboBoxes)
            {
                comboBox.Width = double.Parse(currentSSWLanguage.WidthComboBoxSystemTab);
            }
        }
    }
}
