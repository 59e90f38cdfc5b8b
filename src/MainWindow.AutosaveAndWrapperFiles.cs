/*
 * Supports the main window of a wrapper that edits and autosaves a PowerShell script. It derives
 * section display names, groups sections into per-LTSC lists, and writes text in a UTF-8 form
 * chosen by the PowerShell version. A one-second dispatcher timer counts down
 * autosaveIntervalInSeconds in the Autosave menu header; at zero it rebuilds the script from the
 * untouched head, the regenerated output and the stored before/after text, then writes it next to
 * the opened file. The JSON loaders report a missing file with messageBoxDoesNotExist, so that
 * message is localized only if StartupLoadStringsForMessageBoxBasedOnLanguage ran first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ModernWpf;
using ModernWpf.Controls;
using ModernWpf.Media.Animation;
using MessageBox = ModernWpf.MessageBox;

namespace SophiaScriptWrapper
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Methods

        // Names of sections taken from the Section objects for ease of use.
        private void GetNamesOfSections()
        {
            // Each name is its section's FindString with everything before the first space dropped
            // and the rest trimmed, so a FindString of "#region Privacy" gives "Privacy". A
            // FindString with no space makes IndexOf return -1, and Substring then throws.
            sInitialActions = initialActionsSec.FindString.Substring(initialActionsSec.FindString.IndexOf(" ")).Trim();
            sSystemProtection = systemProtectionSec.FindString.Substring(systemProtectionSec.FindString.IndexOf(" ")).Trim();
            sPrivacyTelemetry = privacyTelemetrySec.FindString.Substring(privacyTelemetrySec.FindString.IndexOf(" ")).Trim();
            sUIPersonalization = uiPersonalizationSec.FindString.Substring(uiPersonalizationSec.FindString.IndexOf(" ")).Trim();
            sOneDrive = oneDriveSec.FindString.Substring(oneDriveSec.FindString.IndexOf(" ")).Trim();
            sSystem = systemSec.FindString.Substring(systemSec.FindString.IndexOf(" ")).Trim();
            sWSL = wslSec.FindString.Substring(wslSec.FindString.IndexOf(" ")).Trim();
            sUWPApps = uwpAppsSec.FindString.Substring(uwpAppsSec.FindString.IndexOf(" ")).Trim();
            sGaming = gamingSec.FindString.Substring(gamingSec.FindString.IndexOf(" ")).Trim();
            sScheduledTasks = scheduledTasksSec.FindString.Substring(scheduledTasksSec.FindString.IndexOf(" ")).Trim();
            sMicrosoftDefenderSecurity = defenderSecuritySec.FindString.Substring(defenderSecuritySec.FindString.IndexOf(" ")).Trim();
            sContextMenu = contextMenuSec.FindString.Substring(contextMenuSec.FindString.IndexOf(" ")).Trim();
            sUpdatePolicies = updatePoliciesSec.FindString.Substring(updatePoliciesSec.FindString.IndexOf(" ")).Trim();
        }

        // Method for making lists of sections for each LTSC version
        private void MakeListSectionsForLTSC()
        {
            // LTSC 2019 gets neither WSL nor Gaming, while 2021 and 2024 get identical lists; none
            // of the three includes the OneDrive or UWP apps sections. Each call replaces the
            // lists with new instances.
            listSectionsLTSC2019 = new List<Section>
            {
                initialActionsSec, systemProtectionSec, privacyTelemetrySec, uiPersonalizationSec, systemSec, scheduledTasksSec, defenderSecuritySec, contextMenuSec, updatePoliciesSec
            };

            listSectionsLTSC2021 = new List<Section>
            {
                initialActionsSec, systemProtectionSec, privacyTelemetrySec, uiPersonalizationSec, systemSec, wslSec, gamingSec, scheduledTasksSec, defenderSecuritySec, contextMenuSec, updatePoliciesSec
            };

            listSectionsLTSC2024 = new List<Section>
            {
                initialActionsSec, systemProtectionSec, privacyTelemetrySec, uiPersonalizationSec, systemSec, wslSec, gamingSec, scheduledTasksSec, defenderSecuritySec, contextMenuSec, updatePoliciesSec
            };
        }

        /// <summary>
        /// Writes text to a <paramref name="sFilePath"/> with UTF-8 encoding chosen by the PowerShell version.
        /// </summary>
        private void WriteToFile(string sFilePath, string sString)
        {
            // CompareStrings is treated as an ordering, so a result of 0 or more means
            // powerShellVersion is at least the threshold. If the version is below both
            // thresholds, neither branch runs and no file is written.
            if ((CompareStrings(powerShellVersion, minPS7ver) >= 0))
            {
                // UTF-8 files in .Net W/PS7 = no BOM
                File.WriteAllText(sFilePath, sString);
            }
            else if ((CompareStrings(powerShellVersion, minPS5ver) >= 0))
            {
                // UTF-8 files in .Net W/PS5 = with BOM otherwise Russian will break.
                // Source: https://stackoverflow.com/a/37527683
                using (var filestream = new StreamWriter(sFilePath, false, new UTF8Encoding(true)))
                {
                    // WriteLine adds a line terminator after the text, so files written in this
                    // branch end with one more newline than those from the File.WriteAllText
                    // branch.
                    filestream.WriteLine(sString);
                }
            }
        }

        // Autosave on timer timeout
        /// <summary>
        /// Sets up a timer that ticks every second for the autosave countdown shown in the menu header
        /// </summary>
        private void SetUpAutoSaveTimer()
        {
            // Background priority on the application dispatcher means DoAutoSave runs on the UI
            // thread, where it can set menuAutosave.Header directly.
            autoSaveTimer = new DispatcherTimer(
                new TimeSpan(0, 0, 1), // Every second
                DispatcherPriority.Background,
                DoAutoSave,
                Application.Current.Dispatcher);
            // The timer is created stopped; the countdown only starts once IsEnabled is set to
            // true.
            autoSaveTimer.IsEnabled = false;
        }

        /// <summary>
        /// Each tick takes one second off the countdown and redraws the header; the save happens on
        /// the tick after the counter reaches 0. For an interval of 3, the ticks show 00:02, 00:01
        /// and 00:00, and the fourth tick saves and restarts the countdown.
        /// </summary>
        private void DoAutoSave(object sender, EventArgs e)
        {
            if (autosaveIntervalInSeconds > 0)
            {
                autosaveIntervalInSeconds--;
                // Example: 125 seconds gives minutes 2 and seconds 5, which the padding below
                // turns into "02:05". Minutes of 100 or more keep all their digits.
                int minutes = autosaveIntervalInSeconds / 60;
                int seconds = autosaveIntervalInSeconds % 60;
                string minutesString = "";
                string secondsString = "";

                // For giving minutes & seconds starting 0 if they have only one numeral before decimal point.
                if (minutes.ToString().Length == 1)
                {
                    minutesString = "0" + minutes.ToString();
                }
                else
                {
                    minutesString = minutes.ToString();
                }

                if (seconds.ToString().Length == 1)
                {
                    secondsString = "0" + seconds.ToString();
                }
                else
                {
                    secondsString = seconds.ToString();
                }

                // Menu header countdown
                menuAutosave.Header = stringTimerMenuAutosaveHeader + " - " + string.Format("{0}:{1}", minutesString, secondsString);
            }
            else
            {
                // Without a successfully opened .ps1 nothing is written, but the counter is still
                // refilled below, so the countdown keeps cycling.
                if (boolOpenPS1Successful)
                {
                    FalseAllVariablesBooleanForOutput();

                    // Begin building content for file
                    var autoSaveContent = "";

                    // Add commented header detailing user & time from system for output in ps1
                    // This is local time in the current culture's default format, not UTC.
                    string systemLocalDateTime = DateTime.Now.ToString();
                    string systemNameOrUserNameComplete = WindowsIdentity.GetCurrent().Name;
                    string strComputerName = Environment.MachineName;

                    if (systemNameOrUserNameComplete.ToLower().Contains(strComputerName.ToLower()))
                    {
                        // Keep only the user name for a local account
                        systemNameOrUserNameComplete = systemNameOrUserNameComplete.Substring(systemNameOrUserNameComplete.IndexOf(@"\") + 1);
                    }

                    string stringToAdd, lineOne, lineTwo, lineThree, lineFour, lineFive, lineSix;
                    // These header lines end in "\n", while the before/after items are joined with
                    // Environment.NewLine, so the saved file can mix line endings.
                    lineOne = @"##################################################" + "\n";
                    lineTwo = @"# File: " + autosaveFilename + "\n";
                    lineThree = @"# Network\User Name: " + systemNameOrUserNameComplete + "\n";
                    lineFour = @"# Computer Name: " + strComputerName + "\n";
                    lineFive = @"# Date & Time: " + systemLocalDateTime + "\n";
                    lineSix = @"##################################################" + "\n" + "\n";

                    stringToAdd = lineOne + lineTwo + lineThree + lineFour + lineFive + lineSix;
                    autoSaveContent = autoSaveContent + stringToAdd;

                    // Add content before any checkboxes are read out as they're commented by default
                    if (listStringBefore.Count > 0)
                    {
                        // A newline goes before the first item, empty items are skipped, and a
                        // newline follows every item whose text differs from the last item. An
                        // earlier item whose text equals the last one is also written without a
                        // trailing newline.
                        autoSaveContent += Environment.NewLine;
                        foreach (var itemBefore in listStringBefore)
                        {
                            if (itemBefore.Length > 0)
                            {
                                autoSaveContent += itemBefore;
                                if (itemBefore != listStringBefore[listStringBefore.Count - 1])
                                {
                                    autoSaveContent += Environment.NewLine;
                                }
                            }
                        }
                    }

                    // Both output passes run before CreateOutput, and the cuts that follow take
                    // their text from that result.
                    OutputUncommentedSelectedAllSections();
                    OutputCommentedUnselectedAllSections();

                    // Get output
                    string previousOutput = CreateOutput();

                    // Select the contents of the Initial Actions region of the generated output
                    string comparableCode = previousOutput.
                                                Substring(previousOutput.IndexOf(startLineRegionInitialActions) +
                                                startLineRegionInitialActions.Length, previousOutput.IndexOf(endLineRegionInitialActions) -
                                                previousOutput.IndexOf(startLineRegionInitialActions) - startLineRegionInitialActions.Length);

                    // The markers used for cutting come from the loaded settings.
                    var searchStringTop = lineToFindInPS1ToGetTopOfScriptTopLine;
                    // Both markers must occur in scriptTop and both region markers in the
                    // generated output; if one is missing, IndexOf returns -1 and the Substring
                    // calls below can throw or cut at the wrong place. The Initial Actions text is
                    // whatever lies strictly between the end of its start marker and the start of
                    // its end marker.
                    var searchStringBottom = lineToFindInPS1ToGetTopOfScriptBottomLine;

                    // Set for Unmodified top and bottom sections of .ps1 file
                    var textRangeTopToCut = scriptTop.Substring(0, scriptTop.IndexOf(searchStringTop) + searchStringTop.Length);
                    // The head runs from the start of scriptTop through the end of the top marker;
                    // the tail starts at the bottom marker, which it includes, and runs to the
                    // end. The regenerated Initial Actions code goes between them in place of the
                    // old text.
                    var textRangeBottomAfterCut = scriptTop.Substring(scriptTop.IndexOf(searchStringBottom));

                    // The result is the untouched head of the script, the regenerated Initial
                    // Actions code, and then the untouched tail from the bottom marker: the only
                    // copy of the script's head in the saved file.
                    var scriptTopToCutSummation = textRangeTopToCut + comparableCode + textRangeBottomAfterCut;
                    // Now this string gets added to them in turn
                    autoSaveContent += scriptTopToCutSummation;

                    // Add the generated output from the System Protection region onwards
                    var outputFromSystemProtection = previousOutput.Substring(previousOutput.IndexOf(startLineRegionSystemProtection));
                    // The System Protection start marker is included, and everything of the
                    // generated output before it is left out, since the Initial Actions part was
                    // already placed inside the script head.
                    autoSaveContent += outputFromSystemProtection;

                    // Add content after the checkboxes read out as they're commented by default
                    if (listStringAfter.Count > 0)
                    {
                        // Unlike the before-list, no newline is written ahead of the first item;
                        // the rule for skipping empty items and comparing against the last item's
                        // text is the same.
                        foreach (var itemAfter in listStringAfter)
                        {
                            if (itemAfter.Length > 0)
                            {
                                autoSaveContent += itemAfter;
                                if (itemAfter != listStringAfter[listStringAfter.Count - 1])
                                {
                                    autoSaveContent += Environment.NewLine;
                                }
                            }
                        }
                    }

                    // Save file
                    // The autosave is written next to the opened script, in parentFolder.
                    var fileName = parentFolder + "\\" + autosaveFilename;
                    // Each save overwrites the same file, since both branches of WriteToFile
                    // replace the existing contents rather than appending.
                    WriteToFile(fileName, autoSaveContent);
                }

                // The counter only leaves the first branch at 0, so adding the copy restarts it at
                // the full interval; with a copy of 300, the next tick shows 04:59.
                autosaveIntervalInSeconds += autosaveIntervalInSecondsCopyToAdd;
            }
        }

        /// <summary>
        /// SelectionChanged can fire again while the console tab stays selected. The flag limits
        /// the refresh to once per visit and is cleared when any other tab is chosen.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Tab selected is PowerShell output
            if (tabConsoleOutput.IsSelected)
            {
                if (!boolAlreadyRefreshed)
                {
                    // The click handler is called directly with a null sender and a new
                    // RoutedEventArgs to regenerate the console output.
                    OutputPowerShell_Click(null, new RoutedEventArgs());
                    boolAlreadyRefreshed = true;
                }
            }
            // Tab selected is not PowerShell output
            else
            {
                // Reset flag to false.
                boolAlreadyRefreshed = false;
            }
        }

        // Language of OS strings, just needs set once.
        private void StartupLoadStringsForMessageBoxBasedOnLanguage()
        {
            // Only "ru" and "de" are matched. For any other language, the three message fields
            // keep the values they already had.
            if (OSLanguage == "ru")
            {
                messageBoxDoesNotExist = messageBoxDoesNotExistRU;

                messageBoxFilesMissingClose = messageBoxFilesMissingCloseRU;

                messageBoxMaybeFilesNotUnzippedProperly = messageBoxMaybeFilesNotUnzippedProperlyRU;
            }
            else if (OSLanguage == "de")
            {
                messageBoxDoesNotExist = messageBoxDoesNotExistDE;

                messageBoxFilesMissingClose = messageBoxFilesMissingCloseDE;

                messageBoxMaybeFilesNotUnzippedProperly = messageBoxMaybeFilesNotUnzippedProperlyDE;
            }
        }

        /// <summary>
        /// The module path is the folder and file name joined with one backslash, with no path
        /// normalisation.
        /// </summary>
        private void SetPathsForImportantFiles()
        {
            // PowerShell module information
            // \Module\SophiaScript.psd1
            pathPsd1Filename = folderPsd1Filename + "\\" + psd1Filename;
        }

        #region WrapperConfigJson
        // Method for loading WrapperConfig.json
        private void LoadWrapperConfigJson()
        {
            // Shared by all five loaders: if the file exists it is read whole and parsed. If
            // parsing throws JsonReaderException, the error is shown and the target field keeps
            // its previous value. Other exceptions, such as read failures, are not caught here.
            if (CheckFileExists(wrapperConfigJSONFilename))
            {
                using (StreamReader r = new StreamReader(wrapperConfigJSONFilename))
                {
                    string json = r.ReadToEnd();

                    try
                    {
                        // With no target type, Newtonsoft returns a JToken tree, for example a
                        // JObject for an object root, which later code reads by key.
                        arrayJSONWC = Newtonsoft.Json.JsonConvert.DeserializeObject(json);
                    }
                    catch (JsonReaderException exJR)
                    {
                        MessageBox.Show("ERROR! in JSON file: " + wrapperConfigJSONFilename + ": " + exJR.Message);
                    }
                }
            }
            else
            {
                MessageBox.Show(wrapperConfigJSONFilename + " " + messageBoxDoesNotExist);
            }
        }
        #endregion WrapperConfigJson

        #region WrapperLocalizationsJson
        // Method for loading WrapperLocalizations.json
        private void LoadWrapperLocalizationsJson()
        {
            // Same check, read and parse as the config loader; the result goes into arrayJSONWL.
            if (CheckFileExists(wrapperLocalizationsJSONFilename))
            {
                using (StreamReader r = new StreamReader(wrapperLocalizationsJSONFilename))
                {
                    string json = r.ReadToEnd();

                    try
                    {
                        arrayJSONWL = Newtonsoft.Json.JsonConvert.DeserializeObject(json);
                    }
                    catch (JsonReaderException exJR)
                    {
                        MessageBox.Show("ERROR! in JSON file: " + wrapperLocalizationsJSONFilename + ": " + exJR.Message);
                    }
                }
            }
            else
            {
                MessageBox.Show(wrapperLocalizationsJSONFilename + " " + messageBoxDoesNotExist);
            }
        }
        #endregion WrapperLocalizationsJson

        #region WrapperAccessibilityScalesJson
        // Method for loading WrapperAccessibilityScales.json
        private void LoadWrapperAccessibilityScalesJson()
        {
            // Same steps; arrayJSONWAS is left unchanged when the file is missing or its JSON
            // fails to parse.
            if (CheckFileExists(wrapperAccessibilityScalesJSONFilename))
            {
                using (StreamReader r = new StreamReader(wrapperAccessibilityScalesJSONFilename))
                {
                    string json = r.ReadToEnd();

                    try
                    {
                        arrayJSONWAS = Newtonsoft.Json.JsonConvert.DeserializeObject(json);
                    }
                    catch (JsonReaderException exJR)
                    {
                        MessageBox.Show("ERROR! in JSON file: " + wrapperAccessibilityScalesJSONFilename + ": " + exJR.Message);
                    }
                }
            }
            else
            {
                MessageBox.Show(wrapperAccessibilityScalesJSONFilename + " " + messageBoxDoesNotExist);
            }
        }
        #endregion WrapperAccessibilityScalesJson

        #region WrapperToolTipScalesJson
        // Method for loading WrapperToolTipScales.json
        private void LoadWrapperToolTipScalesJson()
        {
            // Same steps; a parse error names wrapperToolTipScalesJSONFilename in the message.
            if (CheckFileExists(wrapperToolTipScalesJSONFilename))
            {
                using (StreamReader r = new StreamReader(wrapperToolTipScalesJSONFilename))
                {
                    string json = r.ReadToEnd();

                    try
                    {
                        arrayJSONWTS = Newtonsoft.Json.JsonConvert.DeserializeObject(json);
                    }
                    catch (JsonReaderException exJR)
                    {
                        MessageBox.Show("ERROR! in JSON file: " + wrapperToolTipScalesJSONFilename + ": " + exJR.Message);
                    }
                }
            }
            else
            {
                MessageBox.Show(wrapperToolTipScalesJSONFilename + " " + messageBoxDoesNotExist);
            }
        }
        #endregion WrapperToolTipScalesJson

        #region WrapperFontScalesJson
        // Method for loading WrapperFontScales.json
        private void LoadWrapperFontScalesJson()
        {
            // Same steps; the missing-file message joins the file name and messageBoxDoesNotExist
            // with one space.
            if (CheckFileExists(wrapperFontScalesJSONFilename))
            {
                using (StreamReader r = new StreamReader(wrapperFontScalesJSONFilename))
                {
                    string json = r.ReadToEnd();

                    try
                    {
                        arrayJSONWFS = Newtonsoft.Json.JsonConvert.DeserializeObject(json);
                    }
                    catch (JsonReaderException exJR)
                    {
                        MessageBox.Show("ERROR! in JSON file: " + wrapperFontScalesJSONFilename + ": " + exJR.Message);
                    }
                }
            }
            else
            {
                MessageBox.Show(wrapperFontScalesJSONFilename + " " + messageBoxDoesNotExist);
            }
        }
        #endregion WrapperFontScalesJson

        #endregion Methods
    }
}
