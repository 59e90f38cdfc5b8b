using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Media;
using ModernWpf.Controls;
using System;
using System.Drawing;
using Newtonsoft.Json;
using ShowMessageBox = ModernWpf.MessageBox;

namespace SophiaScriptWrapper
{
    /// <summary>
    /// Class <c>MainWindow</c> models the Main Window.
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        #region Events for Tabs and WPF

        /// <summary>
        /// This attribute is for changing all labels font size to 10.
        /// </summary>
        /// <param name="sender"><c>sender</c> The <c>Label</c> instances.</param>
        /// <param name="e"><c>e</c>The event.</param>
        private void ChangeFontSizeOfAllLabels10_Click(object sender, RoutedEventArgs e)
        {
            // The label width changes together with the font so that longer names still fit
            // beside their controls, using 150 for size 10 and 320 for size 20. At 0.625 a check
            // box drawn at its default size is shown at five eighths of it, so 16 units becomes
            // 10, which matches the size 10 text.
            ChangeFontSizeOfAllControls(10, 150, 0.625);
        }

        /// <summary>
        /// This attribute is for changing all labels font size to 20.
        /// </summary>
        /// <param name="sender"><c>sender</c> The <c>Label</c> instances.</param>
        /// <param name="e"><c>e</c>The event.</param>
        private void ChangeFontSizeOfAllLabels20_Click(object sender, RoutedEventArgs e)
        {
            // A scale of 1.2 grows a check box by a fifth, so 16 units becomes about 19, roughly
            // in line with the size 20 text.
            ChangeFontSizeOfAllControls(20, 320, 1.2);
        }

        /// <summary>
        /// Applies the current font scale: its Header is the font size, LabelWidth the label width,
        /// and check boxes are scaled against their default size of 16.
        /// </summary>
        internal void ChangeFontSizeToCurrentSSWFontScale()
        {
            double fontSize = double.Parse(currentSSWFontScale.Header);
            ChangeFontSizeOfAllControls(fontSize, double.Parse(currentSSWFontScale.LabelWidth), fontSize / 16);
        }

        /// <summary>
        /// Sets the font size of every control in the lists, the label width beside it, and the
        /// scale of the check boxes.
        /// </summary>
        private void ChangeFontSizeOfAllControls(double fontSize, double labelWidth, double checkBoxScale)
        {
            foreach (System.Windows.Controls.Image image in listAllImages)
            {
                // The tab icon height follows the font size, so each icon stays as tall as the
                // text next to it.
                image.Height = fontSize;
            }
            foreach (System.Windows.Controls.TextBlock textBlock in listAllTextBlocks)
            {
                textBlock.FontSize = fontSize;
            }
            foreach (System.Windows.Controls.Label lbl in listAllLabels)
            {
                lbl.FontSize = fontSize;
                lbl.Width = labelWidth;
            }
            foreach (System.Windows.Controls.ComboBox cmb in listAllComboBoxs)
            {
                cmb.FontSize = fontSize;
            }
            foreach (System.Windows.Controls.CheckBox chk in listAllCheckBoxs)
            {
                // Check boxes are scaled through a layout transform instead of a font size, which
                // also lets the surrounding layout make room for a larger box.
                chk.LayoutTransform = new ScaleTransform() { ScaleX = checkBoxScale, ScaleY = checkBoxScale };
            }
            foreach (Cmbchk cch in listAllCmbchks)
            {
                foreach (CheckBox chk in cch.LstChk)
                {
                    chk.LayoutTransform = new ScaleTransform() { ScaleX = checkBoxScale, ScaleY = checkBoxScale };
                }
                // The check boxes inside a Cmbchk are not in listAllCheckBoxs, so they and the
                // main combo box are resized here separately.
                cch.MainCmb.FontSize = fontSize;
            }
            foreach (System.Windows.Controls.TextBox tBox in listAllTextBoxs)
            {
                tBox.FontSize = fontSize;
            }
            foreach (System.Windows.Controls.Button btn in listAllButtons)
            {
                btn.FontSize = fontSize;
            }
        }
        #endregion

        #region Other non-WPF attributes and methods

        /// <summary>
        /// This attribute is for creating all tabs and all controls.
        /// </summary>
        /// <param name="dataVersion">This is the version for Sophia Script function_annotations.json.</param>
        /// <param name="winVer">Current Windows Version i.e. "21H2" (for some function we need to know when to show them - Some functions are set to specific Windows 11 only).</param>
        private void CreateAllTabsRefresh(string dataVersion, string winVer)
        {
            // The panels are emptied first so a rebuild for another data version or Windows
            // version does not stack new controls on top of the old ones, and the lists of all
            // controls drop the old ones.
            ClearStackPanels();
            ClearSectionControlToList();
            foreach (Section section in listSections)
            {
                // Each collection is replaced with a fresh instance rather than cleared, so
                // anything still holding the old lists keeps its previous contents while the
                // section starts empty.
                section.ComboBoxes = new List<System.Windows.Controls.ComboBox>();
                section.Labels = new List<System.Windows.Controls.Label>();
                section.LabelToolTipDict = new Dictionary<string, string>();
                section.CheckBoxes = new List<System.Windows.Controls.CheckBox>();
                section.DictStringListChk = new Dictionary<string, List<System.Windows.Controls.CheckBox>>();
                section.SDictStringListString = new Dictionary<string, List<string>>();
                section.DictStringListCmbDOH = new Dictionary<string, List<System.Windows.Controls.ComboBox>>();
                section.SelectDictStringListCmbDOH = new Dictionary<string, List<string>>();
                section.DictStringListChk2PESC = new Dictionary<string, List<System.Windows.Controls.CheckBox>>();
                section.SelectDictStringListString2PESC = new Dictionary<string, List<string>>();
                section.AllFunctionsList = new List<string>();
                section.CommentedUnselectedList = new List<string>();
                section.UncommentedSelectedList = new List<string>();
                section.SelectDictStringListStringSA = new Dictionary<string, List<string>>();
                section.SelectDictStringStringUF = new Dictionary<string, string>();
                section.ListStringSpecialFunctions = new List<string>();
                section.ListCmbsUF = new List<Cmbs>();
                section.ListTboxtboxtboxSA = new List<Tboxtboxtbox>();
                section.ListCmbcmbcmbDOH = new List<Cmbcmbcmb>();
                section.ListCmbtagSF = new List<Cmbtag>();
                section.ListCmbchkPESC = new List<Cmbchk>();
                section.ListStringFunctionNamesOnly = new List<string>();
                section.ListStringFunctionNamesThatNeedOwnToolTip = new List<string>();
                section.DictStringBooleanSpecialFunctions = new Dictionary<string, bool>();
                section.ListCmbRequiredIA = new List<CmbRequired>();
                section.ListCmbchkalterODAU = new List<Cmbchkalter>();
                section.ListChkchkalterUWPFAU = new List<Chkchkalter>();
            }
            // The order matters: the function names with tags are loaded first, then split into
            // sections, then the special-function lists are derived, and only then are the
            // controls built from all of that.
            GetAllFunctionNamesWithTags(dataVersion, winVer);
            // This call takes windowsOSVersion rather than the winVer argument, so the two values
            // can differ during a refresh.
            GetAllFunctionNamesOnlyIntoSections_FillGlobalListStringVariableAllFunctionNamesOnly_GetAllFunctionsThatNeedOwnToolTip("default", windowsOSVersion);
            ClearListStringsSpecialFunctions_CreateDictStringBooleanSpecialFunctions_CreateListStringSpecialFunctions();
            AddControlsToAllTabs();
        }

        /// <summary>
        /// This method returns the color theme.
        /// </summary>
        private string ReturnLightDarkTheme()
        {
            var theme = "light";
            // The fallback 2 is used when the value or its key is absent, so anything but an
            // explicit 0 keeps the light theme. The unboxing cast assumes the value is a DWORD.
            var lightDark = (int)(Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Themes\\Personalize", "AppsUseLightTheme", 2) ?? 2);
            // if its 0 then its dark.
            if (lightDark == 0)
            {
                // Dark theme
                theme = "dark";
            }

            return theme;
        }

        /// <summary>
        /// This method is for adding controls to all tabs.
        /// </summary>
        private void AddControlsToAllTabs()
        {
            for (int m = 0; m < MainWindow.listSections.Count; m++)
            {
                // The three lists are matched by index, so listSections, listStringSectionsNames
                // and listStackPanels must hold the same count in the same order, or a section
                // lands in the wrong tab or indexing runs past the end.
                AddControlsToTab(MainWindow.listSections[m], listStringSectionsNames[m], listStackPanels[m]);
            }

            // This runs only after every tab is built, because it reads the control lists that
            // AddControlsToTab fills on each section.
            AddSectionControlsToList();
        }

        /// <summary>
        /// This method is for clearing all controls in the list.
        /// </summary>
        private void ClearSectionControlToList()
        {
            // New lists are created rather than cleared, and text boxes and buttons are not reset
            // here, so those two lists keep whatever they held before.
            listAllLabels = new List<Label>();
            listAllComboBoxs = new List<ComboBox>();
            listAllCheckBoxs = new List<CheckBox>();
            listAllCmbchks = new List<Cmbchk>();
            listAllTextBlocks = new List<System.Windows.Controls.TextBlock>();
            listAllImages = new List<System.Windows.Controls.Image>();
        }

        /// <summary>
        /// This method is for adding all controls in the list.
        /// </summary>
        private void AddSectionControlsToList()
        {
            // The tab header text blocks and icons are fixed controls from the window, so they are
            // added by name; everything else comes from the sections built at runtime.
            listAllTextBlocks.Add(tabTBConsoleOutput);
            listAllTextBlocks.Add(tabTBSearch);
            listAllTextBlocks.Add(tabTBInitialActions);
            listAllTextBlocks.Add(tabTBSystemProtection);
            listAllTextBlocks.Add(tabTBPrivacyTelemetry);
            listAllTextBlocks.Add(tabTBUIPersonalization);
            listAllTextBlocks.Add(tabTBOneDrive);
            listAllTextBlocks.Add(tabTBSystem);
            listAllTextBlocks.Add(tabTBWSL);
            listAllTextBlocks.Add(tabTBUWP);
            listAllTextBlocks.Add(tabTBGaming);
            listAllTextBlocks.Add(tabTBScheduledTasks);
            listAllTextBlocks.Add(tabTBDefenderSecurity);
            listAllTextBlocks.Add(tabTBContextMenu);
            listAllTextBlocks.Add(tabTBUpdatePolicies);
            listAllImages.Add(iConsoleOutput);
            listAllImages.Add(iSearch);
            listAllImages.Add(iInitialActions);
            listAllImages.Add(iSystemProtection);
            listAllImages.Add(iPrivacyTelemetry);
            listAllImages.Add(iPersonalization);
            listAllImages.Add(iOneDrive);
            listAllImages.Add(iSystem);
            listAllImages.Add(iWSL);
            listAllImages.Add(iUWP);
            listAllImages.Add(iGaming);
            listAllImages.Add(iScheduledTasks);
            listAllImages.Add(iDefenderSecurity);
            listAllImages.Add(iContextMenu);
            listAllImages.Add(iUpdatePolicies);
            // Only labels, combo boxes, check boxes and Cmbchk groups from the sections are
            // gathered here; text boxes and buttons are not added to their lists by this method.
            foreach (Section section in listSections)
            {
                foreach (Label label in section.Labels)
                {
                    listAllLabels.Add(label);
                }
                foreach (ComboBox cbox in section.ComboBoxes)
                {
                    listAllComboBoxs.Add(cbox);
                }
                foreach (CheckBox chkbox in section.CheckBoxes)
                {
                    listAllCheckBoxs.Add(chkbox);
                }
                // Check boxes grouped under a key in DictStringListChk are flattened into the same
                // list as the plain ones, so the font switch scales both.
                foreach (List<CheckBox> chkboxes in section.DictStringListChk.Values)
                {
                    foreach (CheckBox chkbox in chkboxes)
                    {
                        listAllCheckBoxs.Add(chkbox);
                    }
                }
                foreach (Cmbchk cc in section.ListCmbchkPESC)
                {
                    listAllCmbchks.Add(cc);
                }
            }
        }
        #endregion
    }
}
