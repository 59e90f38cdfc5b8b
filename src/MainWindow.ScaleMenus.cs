/*
 * Builds the tooltip, accessibility and font scale menus of the window from data lists, making one
 * MenuItem per entry. Each item holds its scale object as DataContext, and that object's handler
 * is attached to Click, so choosing an item runs the entry's own function. The tooltip and
 * accessibility setups first rebuild their lists from JSON arrays and then build the menu. They
 * then raise Click on the entry whose Header is "100", which applies it as the default. The menu
 * builders read shared fields (the listSSW lists, the listMenuItem lists, OSLanguage and the
 * sScale texts), so each list must be filled before its menu is made.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FontFamily = System.Windows.Media.FontFamily;
using MessageBox = ModernWpf.MessageBox;
using ModernWpf;

namespace SophiaScriptWrapper
{
    public partial class MainWindow : Window
    {
        public void SetupWrapperToolTipScaleListAndMenu()
        {
            menuToolTips.Items.Clear();
            listMenuItemTS = new List<MenuItem>();
            // The list is replaced rather than appended to, so calling the setup again does not
            // duplicate entries.
            listSSWToolTipScale = new List<SSWToolTipScale>();
            foreach (var header in arrayJSONWTS)
            {
                try
                {
                    // Starting from an empty array means a header whose Header is null yields no
                    // entries instead of throwing.
                    JArray listToolTipArray = new JArray();
                    if (header.Header != null)
                    {
                        listToolTipArray = header.Header;

                    }
                    foreach (var toolTipHeader in listToolTipArray)
                    {
                        // Each element of the Header array becomes one scale entry, built from its
                        // string form.
                        listSSWToolTipScale.Add(new SSWToolTipScale(toolTipHeader.ToString()));
                    }

                }
                catch (Exception ex)
                {
                    // A failing header shows its text and the error, and the loop goes on with the
                    // next header. Entries already added from the failing header stay in the list.
                    MessageBox.Show("Error: " + header.ToString() + " : " + ex.Message);
                }
            }
            // The order matters here: the default lookup searches listMenuItemTS, and only the
            // menu step fills that list.
            SetupWrapperToolTipScaleMakeMenu();
            SetCurrentSSWToolTipScaleToDefault100();
        }

        public void SetupWrapperToolTipScaleMakeMenu()
        {
            menuToolTips.Items.Clear();
            listMenuItemTS = new List<MenuItem>();
            foreach (SSWToolTipScale listSSWToolTipScaleLoop in listSSWToolTipScale)
            {
                MenuItem menuItem = new MenuItem();
                menuItem.Header = listSSWToolTipScaleLoop.Header;
                // The default lookup casts DataContext back to SSWToolTipScale to read its Header.
                menuItem.DataContext = listSSWToolTipScaleLoop;
                menuItem.Click += listSSWToolTipScaleLoop.ToolTipScaleFunction;
                this.menuToolTips.Items.Add(menuItem);
                listMenuItemTS.Add(menuItem);
            }
        }

        /// <summary>
        /// Fills listSSWAccessibilityScale from every language of arrayJSONWAS (language code, then
        /// scale percent), builds the menu from it and applies the 100 entry.
        /// </summary>
        public void SetupWrapperAccessibilityScaleListAndMenu()
        {
            listSSWAccessibilityScale = new List<SSWAccessibilityScale>();
            foreach (var languages in arrayJSONWAS)
            {
                foreach (var language in languages)
                {
                    // A failing language shows a message box and the next one is read.
                    try
                    {
                        foreach (var scales in language)
                        {
                            foreach (var scale in scales)
                            {
                                foreach (var values in scale)
                                {
                                    // The data nests language, then scale, then values. For
                                    // example, language name "de" with scale name "125" and one
                                    // value gives the entry ("de", "125", HeightAdjustInPixels as
                                    // text).
                                    listSSWAccessibilityScale.Add(new SSWAccessibilityScale(language.Name.ToString(),
                                        scale.Name.ToString(), values.HeightAdjustInPixels.ToString()));
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Error: " + language.ToString() + " : " + ex.Message);
                    }
                }
            }
            SetupWrapperAccessibilityScaleMakeMenu();
            // Raising Click runs the entry's AccessibilityScaleFunction with its menu item as sender.
            listMenuItemAS.Find(menuItem => ((SSWAccessibilityScale)menuItem.DataContext).Header == "100")?
                .RaiseEvent(new RoutedEventArgs(MenuItem.ClickEvent));
        }

        public void SetCurrentSSWToolTipScaleToDefault100()
        {
            // The Header must equal the string "100" exactly. If no entry has it, the ?. skips the
            // click and no tooltip scale is applied.
            listMenuItemTS.Find(menuItem => ((SSWToolTipScale)menuItem.DataContext).Header == "100")?
                .RaiseEvent(new RoutedEventArgs(MenuItem.ClickEvent));
        }

        /// <summary>
        /// Checks the chosen item of a menu and unchecks the others.
        /// </summary>
        public static void CheckOwnMenuItem(MenuItem menu, object sender)
        {
            foreach (MenuItem menuItem in menu.Items)
            {
                // Items are compared by reference, so only the sender item ends up checked. Every
                // item in menu.Items must be a MenuItem, or the foreach cast throws.
                menuItem.IsChecked = menuItem == sender;
            }
        }

        public void SetupWrapperAccessibilityScaleMakeMenu()
        {
            menuWindowScale.Items.Clear();
            listMenuItemAS = new List<MenuItem>();
            // This call runs ahead of the loop, whose matching reads OSLanguage.
            GetLanguageTwoCharacterOfCurrentOperatingSystem();
            foreach (SSWAccessibilityScale listSSWAccessibilityScaleLoop in listSSWAccessibilityScale)
            {
                // Both sides are trimmed, so a code "de " from the data still matches an OS
                // language "de".
                if (OSLanguage.Trim() == listSSWAccessibilityScaleLoop.Code.Trim())
                {
                    MenuItem menuItem = new MenuItem();
                    string MenuItemText = "";
                    // int.Parse throws on a non-numeric Header, and nothing here catches it. For
                    // "75" the text is sScaleDown + " 75%", for "100" it is sScale + " 100%", and
                    // for "125" it is sScaleUp + " 125%".
                    if (int.Parse(listSSWAccessibilityScaleLoop.Header) < 100)
                    {
                        MenuItemText = sScaleDown + " " + listSSWAccessibilityScaleLoop.Header + "%";
                    }
                    else if (int.Parse(listSSWAccessibilityScaleLoop.Header) == 100)
                    {
                        MenuItemText = sScale + " " + listSSWAccessibilityScaleLoop.Header + "%";
                    }
                    else
                    {
                        MenuItemText = sScaleUp + " " + listSSWAccessibilityScaleLoop.Header + "%";
                    }
                    menuItem.Header = MenuItemText;
                    menuItem.DataContext = listSSWAccessibilityScaleLoop;
                    menuItem.Click += listSSWAccessibilityScaleLoop.AccessibilityScaleFunction;
                    this.menuWindowScale.Items.Add(menuItem);
                    listMenuItemAS.Add(menuItem);
                }
                // English stands in only when the data has no entries for the OS language.
                else if ("en" == listSSWAccessibilityScaleLoop.Code.Trim()
                    && !listSSWAccessibilityScale.Exists(scale => scale.Code.Trim() == OSLanguage.Trim()))
                {
                    // This builds the same item as the matching-language branch, so a change to
                    // the text or wiring must be made in both branches. For example, with
                    // OSLanguage "fr" and no "fr" entries, every "en" entry is added. If any "fr"
                    // entry exists, the "en" entries are skipped.
                    MenuItem menuItem = new MenuItem();
                    string MenuItemText = "";
                    if (int.Parse(listSSWAccessibilityScaleLoop.Header) < 100)
                    {
                        MenuItemText = sScaleDown + " " + listSSWAccessibilityScaleLoop.Header + "%";
                    }
                    else if (int.Parse(listSSWAccessibilityScaleLoop.Header) == 100)
                    {
                        MenuItemText = sScale + " " + listSSWAccessibilityScaleLoop.Header + "%";
                    }
                    else
                    {
                        MenuItemText = sScaleUp + " " + listSSWAccessibilityScaleLoop.Header + "%";
                    }
                    menuItem.Header = MenuItemText;
                    menuItem.DataContext = listSSWAccessibilityScaleLoop;
                    menuItem.Click += listSSWAccessibilityScaleLoop.AccessibilityScaleFunction;
                    this.menuWindowScale.Items.Add(menuItem);
                    listMenuItemAS.Add(menuItem);
                }
            }
        }

        // font size list
        public void SetupWrapperFontScaleMakeMenu()
        {
            // The menu is cleared and its list replaced, as in the other builders. Unlike them, no
            // default entry is clicked here, and listSSWFontScale must already be filled.
            menuFontScale.Items.Clear();
            listMenuItemFS = new List<MenuItem>();
            foreach (SSWFontScale listSSWFontScaleLoop in listSSWFontScale)
            {
                MenuItem menuItem = new MenuItem();
                menuItem.Header = listSSWFontScaleLoop.Header;
                menuItem.DataContext = listSSWFontScaleLoop;
                // Click runs the entry's FontScaleFunction with this MenuItem as sender.
                menuItem.Click += listSSWFontScaleLoop.FontScaleFunction;
                this.menuFontScale.Items.Add(menuItem);
                listMenuItemFS.Add(menuItem);
            }
        }
    }
}
