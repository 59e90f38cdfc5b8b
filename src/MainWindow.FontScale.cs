/*
 * Builds the font-scale choices from the nested collection arrayJSONWFS and then selects a
 * default. Each innermost element becomes one SSWFontScale: its header comes from the Name of the
 * middle-level element that contains it, and its label width comes from the element's own
 * LabelWidth. Errors are reported in a message box at whichever nesting level they occur, and the
 * loops carry on. Once the list is built, the menu is made from it and the entry with header "14"
 * is clicked programmatically.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Drawing.Text;
using System.Windows.Media.TextFormatting;
using System.Runtime;

namespace SophiaScriptWrapper
{
    public partial class MainWindow : Window
    {
        public void SetupWrapperFontScaleListAndMenu()
        {
                    // Starts from an empty menu and empty lists, so calling this again rebuilds
                    // the choices instead of appending duplicates.
                    menuFontScale.Items.Clear();
                    listMenuItemFS = new List<MenuItem>();
                    listSSWFontScale = new List<SSWFontScale>();
                    foreach (var item1 in arrayJSONWFS)
                    {
                        try
                        {
                            foreach (var item2 in item1)
                            {

                                try
                                {
                                    foreach (var item3 in item2)
                                    {
                                        // Created before the try so that, if reading the header or
                                        // width throws, a default SSWFontScale is still added
                                        // below and the list keeps one entry per inner element.
                                        SSWFontScale ssw = new SSWFontScale();
                                        try
                                        {
                                            // A null Name or LabelWidth leaves an empty string
                                            // rather than null in the new entry.
                                            string header = "";
                                            string labelWidth = "";

                                            if (item2.Name != null)
                                            {
                                                header = item2.Name;
                                            };
                                            if (item3.LabelWidth != null)
                                            {
                                                labelWidth = item3.LabelWidth;
                                            };
                                            ssw = new SSWFontScale(header, labelWidth);
                                        }
                                        catch (Exception ex)
                                        {
#pragma warning disable CS0618 // Type or member is obsolete
                                            ModernWpf.MessageBox.Show("Error: " + item3.ToString() + " : " + ex.Message);
#pragma warning restore CS0618 // Type or member is obsolete
                                        };
                                        listSSWFontScale.Add(ssw);
                                    }
                                }
                                catch (Exception ex)
                                {
#pragma warning disable CS0618 // Type or member is obsolete
                                    // Catches failures while enumerating this element's children,
                                    // so one bad element skips only its own children and the
                                    // remaining siblings are still processed.
                                    ModernWpf.MessageBox.Show("Error: " + item2.ToString() + " : " + ex.Message);
#pragma warning restore CS0618 // Type or member is obsolete
                                };
                            }
                        }
                        catch (Exception ex)
                        {
#pragma warning disable CS0618 // Type or member is obsolete
                            ModernWpf.MessageBox.Show("Error: " + item1.ToString() + " : " + ex.Message);
#pragma warning restore CS0618 // Type or member is obsolete
                        };
                    };
                    // The menu must exist before the default is chosen, because the next call
                    // searches listMenuItemFS.
                    SetupWrapperFontScaleMakeMenu();
                    GetLanguageAndSetCurrentSSWFontScaleTo14();
        }

        public void GetLanguageAndSetCurrentSSWFontScaleTo14()
        {
            // Expects every item's DataContext to be an SSWFontScale; if no header equals "14",
            // Find returns null and no click is raised.
            listMenuItemFS.Find(menuItem => ((SSWFontScale)menuItem.DataContext).Header == "14")?
                .RaiseEvent(new RoutedEventArgs(MenuItem.ClickEvent));
        }
    }
}
