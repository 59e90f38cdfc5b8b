/*
 * Holds what the program keeps for one region of a PowerShell script: the region's start and end
 * markers, the raw selection text and the list made from it, tooltips, window controls, and many
 * lookup tables keyed by function name. The selection text becomes SelectList either by splitting
 * on semicolons or, for a .ps1 script, by keeping its command lines. MakeSelectDictList then reads
 * SelectList against the control lists, fills the tables and appends derived entries to
 * SelectList. Tooltips follow a separate chain: MakeToolTipList splits ToolTipString, ListToDict
 * pairs the pieces into ToolTipDict, and MakeLabelDict groups them by first word into
 * LabelToolTipDict. Each step reads what the step before it wrote, so the calls must come in that
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;


namespace SophiaScriptWrapper
{
    /// <summary>
    /// The properties have no checks, and the long constructor stores each collection it is given
    /// as is, so the caller and the section share the same instances.
    /// </summary>
    public class Section
    {
        /// <summary>
        /// The region's start line, such as "#region WSL"; EndString holds the matching end line.
        /// </summary>
        public string FindString { get; set; }
        /// <summary>
        /// Raw selection text: semicolon-separated for MakeSelectList, whole script lines for
        /// MakePS1SelectList.
        /// </summary>
        public string SelectString { get; set; }

        /// <summary>
        /// One entry per function call, such as "F -A x"; MakeSelectDictList both reads this list
        /// and adds to it.
        /// </summary>
        public List<string> SelectList { get; set;}

        public string ToolTipString { get; set; }

        public List<string> ToolTipList { get; set; }

        /// <summary>
        /// Filled from ToolTipList by ListToDict; for a repeated key the first text is kept.
        /// </summary>
        public Dictionary<string, string> ToolTipDict { get; set; }

        public List<RadioButton> RadioButtons { get; set; }

        public List<System.Windows.Controls.ComboBox> ComboBoxes { get; set; }

        public List<Label> Labels { get; set; }

        /// <summary>
        /// Built by MakeLabelDict; a single label can join the texts of several ToolTipDict
        /// entries.
        /// </summary>
        public Dictionary<string, string> LabelToolTipDict { get; set; }

        public List<CheckBox> CheckBoxes { get; set; }

        public Dictionary<string, List<CheckBox>> DictStringListChk { get; set; }

        /// <summary>
        /// For each key made of the first two words of an entry, this holds the comma-separated
        /// values that follow; it is rebuilt on every MakeSelectDictList call.
        /// </summary>
        public Dictionary<string, List<string>> SDictStringListString { get; set; }

        public Dictionary<string, List<ComboBox>> DictStringListCmbDOH { get; set; }

        /// <summary>
        /// For each Cmbcmbcmb function name, this holds the words read from its first matching
        /// entry; it is rebuilt on every MakeSelectDictList call.
        /// </summary>
        public Dictionary<string, List<string>> SelectDictStringListCmbDOH { get; set; }

        public Dictionary<string, List<CheckBox>> DictStringListChk2PESC { get; set; }

        public Dictionary<string, List<string>> SelectDictStringListString2PESC { get; set; }

        public List<string> RegionAllLinesList { get; set; }

        public List<string> AllFunctionsList { get; set; }

        public List<string> AllFunctionsListWithCombos { get; set; }

        public List<string> CommentedUnselectedList { get; set; }
        public List<string> UncommentedSelectedList { get; set; }
        /// <summary>
        /// Keyed by numbered names such as "T-2", each holding the values read from one entry;
        /// entries survive across MakeSelectDictList calls, and an identical value set is stored
        /// only once.
        /// </summary>
        public Dictionary<string, List<string>> SelectDictStringListStringSA { get; set; }
        /// <summary>
        /// Keyed by "function -key", each holding the word that follows in an entry, or a default
        /// taken from the function's combo boxes; entries survive across MakeSelectDictList calls.
        /// </summary>
        public Dictionary<string, string> SelectDictStringStringUF { get; set; }
        public List<string> ListStringSpecialFunctions { get; set; }
        public List<Cmbs> ListCmbsUF { get; set; }
        public List<Tboxtboxtbox> ListTboxtboxtboxSA { get; set; }
        public List<Cmbcmbcmb> ListCmbcmbcmbDOH { get; set; }
        public List<Cmbtag> ListCmbtagSF { get; set; }
        public List<Cmbchk> ListCmbchkPESC { get; set; }
        public List<string> ListStringFunctionNamesOnly { get; set; }

        /// <summary>
        /// Names whose label shows only the text stored under that exact name; MakeLabelDict
        /// expects each of them to be a key of ToolTipDict.
        /// </summary>
        public List<string> ListStringFunctionNamesThatNeedOwnToolTip { get; set; }

        public Dictionary<string, bool> DictStringBooleanSpecialFunctions { get; set; }
        public List<CmbRequired> ListCmbRequiredIA { get; set; }
        public List<Cmbchkalter> ListCmbchkalterODAU { get; set; }
        public List<Chkchkalter> ListChkchkalterUWPFAU { get; set; }
        public string EndString { get; set; }

        public Section() { }
        /// <summary>
        /// Stores each argument as is; NewSection in MainWindow passes a fresh empty collection for
        /// every one of them.
        /// </summary>
        public Section(string findString, string selectString, List<string> selectList, string toolTipString, List<string> toolTipList,
            Dictionary<string, string> toolTipDict, List<RadioButton> radioButtons, List<ComboBox> comboBoxes, List<Label> labels, 
            Dictionary<string, string> labelToolTipDict, List<CheckBox> checkBoxes, Dictionary<string, List<CheckBox>> dictStringListChk, 
            Dictionary<string, List<string>> sDictStringListString, Dictionary<string, List<ComboBox>> dictStringListCmbDOH, 
            Dictionary<string, List<string>> selectDictStringListCmbDOH, Dictionary<string, List<CheckBox>> dictStringListChkPESC,
            Dictionary<string, List<string>> selectDictStringListStringPESC, List<string> regionAllLinesList, List<string> allFunctionsList,
            List<string> allFunctionsListWithCombos, List<string> commentedUnselectedList, List<string> uncommentedSelectedList,
            Dictionary<string, List<string>> selectDictStringListStringSA, Dictionary<string, string> selectDictStringStringUF,
            List<string> listStringSpecialFunctions, List<Cmbs> listCmbs, List<Tboxtboxtbox> listTboxtboxtbox, List<Cmbcmbcmb> listCmbcmbcmb, 
            List<Cmbtag> listCmbtag, List<Cmbchk> listCmbchk, List<string> listJustFunctionNames, List<string> listStringFunctionNamesThatNeedOwnToolTip, Dictionary<string, bool> dictStringBooleanSpecialFunctions,
            List<CmbRequired> listRequired, List<Cmbchkalter> listCmbchkalter, List<Chkchkalter> listChkchkalter, string endString)
        {
            this.FindString = findString;
            this.SelectString = selectString;
            this.SelectList = selectList;
            this.ToolTipString = toolTipString;
            this.ToolTipList = toolTipList;
            this.ToolTipDict = toolTipDict;
            this.RadioButtons = radioButtons;
            this.ComboBoxes = comboBoxes;
            this.Labels = labels;
            this.LabelToolTipDict = labelToolTipDict;
            this.CheckBoxes = checkBoxes;
            this.DictStringListChk = dictStringListChk;
            this.SDictStringListString = sDictStringListString;
            this.DictStringListCmbDOH = dictStringListCmbDOH;
            this.SelectDictStringListCmbDOH = selectDictStringListCmbDOH;
            this.DictStringListChk2PESC = dictStringListChkPESC;
            this.SelectDictStringListString2PESC = selectDictStringListStringPESC;
            this.RegionAllLinesList = regionAllLinesList;
            this.AllFunctionsList = allFunctionsList;
            this.AllFunctionsListWithCombos = allFunctionsListWithCombos;
            this.CommentedUnselectedList = commentedUnselectedList;
            this.UncommentedSelectedList = uncommentedSelectedList;
            this.SelectDictStringListStringSA = selectDictStringListStringSA;
            this.SelectDictStringStringUF = selectDictStringStringUF;
            this.ListStringSpecialFunctions = listStringSpecialFunctions;
            this.ListCmbsUF = listCmbs;
            this.ListTboxtboxtboxSA = listTboxtboxtbox;
            this.ListCmbcmbcmbDOH = listCmbcmbcmb;
            this.ListCmbtagSF = listCmbtag;
            this.ListCmbchkPESC = listCmbchk;
            this.ListStringFunctionNamesOnly = listJustFunctionNames;
            this.ListStringFunctionNamesThatNeedOwnToolTip = listStringFunctionNamesThatNeedOwnToolTip;
            this.DictStringBooleanSpecialFunctions = dictStringBooleanSpecialFunctions;
            this.ListCmbRequiredIA = listRequired;
            this.ListCmbchkalterODAU = listCmbchkalter;
            this.ListChkchkalterUWPFAU = listChkchkalter;
            this.EndString = endString;
        }

        public void MakeSelectList()
        {
            // Split keeps empty pieces: "A -X;B" gives "A -X" and "B", a trailing ";" adds "", and
            // an empty SelectString gives one "". The old list is replaced, not merged.
            SelectList = SelectString.Split(';').ToList();
        }

        /// <summary>
        /// Walks SelectList once and tries each entry against every kind of control list, so one
        /// entry can feed several tables. Entries derived from the Cmbchk and Cmbchkalter lists are
        /// gathered in local lists and added to SelectList only after the loop, because changing a
        /// list while foreach walks it throws InvalidOperationException.
        /// </summary>
        public void MakeSelectDictList()
        {
           // Only these two tables start empty on each call; SelectDictStringStringUF and
           // SelectDictStringListStringSA keep what earlier calls stored.
           SDictStringListString = new Dictionary<string, List<string>>();
           SelectDictStringListCmbDOH = new Dictionary<string, List<string>>();

            // Set once any Cmbchk main argument is found in any entry; the Cmbchk entries gathered
            // below reach SelectList only if this is true.
            bool boolMainArgFoundPESC = false;
            List<string> listStringStringPESC = new List<string>();
            List<string> listStringStringODAU = new List<string>();

            foreach (string item in SelectList)
            {
                // Example: CmbFunctionName "F", LstStrMainArg ["A", "B"], IndexOfInstall 1 and
                // ChkFunctionName "G -C" give the combined text "F -B -C". An entry that holds it
                // queues "F -B" and "G -C", each only if SelectList does not already have it.
                for (int i = 0; i < ListCmbchkalterODAU.Count; i++)
                {
                    string concatString = ListCmbchkalterODAU[i].CmbFunctionName + " -" + 
                                          ListCmbchkalterODAU[i].LstStrMainArg[ListCmbchkalterODAU[i].IndexOfInstall] + " -" + 
                                          MainWindow.ReturnLastPartFromInput(ListCmbchkalterODAU[i].ChkFunctionName);

                    if (item.Contains(concatString))
                    {
                        if (!SelectList.Contains(ListCmbchkalterODAU[i].CmbFunctionName + " -" + 
                                                 ListCmbchkalterODAU[i].LstStrMainArg[ListCmbchkalterODAU[i].IndexOfInstall]))
                        {
                            listStringStringODAU.Add(ListCmbchkalterODAU[i].CmbFunctionName + " -" + 
                                                     ListCmbchkalterODAU[i].LstStrMainArg[ListCmbchkalterODAU[i].IndexOfInstall]);
                        }

                        if (!SelectList.Contains(ListCmbchkalterODAU[i].ChkFunctionName))
                        {
                            listStringStringODAU.Add(ListCmbchkalterODAU[i].ChkFunctionName);
                        }
                    }
                }

                // Contains is a substring test, so an entry naming a longer function that begins
                // with this name also matches.
                for (int i = 0; i < ListCmbsUF.Count; i++)
                {
                    string cmbsFunctionName = ListCmbsUF[i].CmbFunctionName;

                    if (item.Contains(cmbsFunctionName))
                    {
                        List<string> currentItemList = item.Split(' ').ToList();

                        // With three or more words, the words after the name are read as key/value
                        // pairs, at most seven of them. Example: "F -A 1 -B 2" gives two pairs,
                        // storing "1" under "F -A" and "2" under "F -B"; in "F -A 1 -B", the
                        // integer division drops the lone "-B".
                        if (currentItemList.Count > 2)
                        {
                            int pairCount = Math.Min(7, (currentItemList.Count - 1) / 2);
                            for (int d = 0; d < pairCount; d++)
                            {
                                // A "Name -Key" pair already in the dictionary, for example from
                                // an earlier line naming the same function, takes the later value.
                                SelectDictStringStringUF[currentItemList[0] + " " + currentItemList[1 + 2 * d]] = currentItemList[2 + 2 * d];
                            }
                        }
                        else
                        {
                            // With one or two words, defaults come from the first item of each of
                            // the function's combo boxes. LstStrMainArg needs at least two
                            // entries, and each first item's Tag text needs a space, because only
                            // the part after its first space is kept.
                            string firstMainArg = ListCmbsUF[i].LstStrMainArg[0];
                            List<string> defaultTags = new List<string>();
                            foreach (ComboBox cmb in ListCmbsUF[i].LstCmb1)
                            {
                                ComboBoxItem firstItem = (ComboBoxItem)cmb.Items.GetItemAt(0);
                                if (firstItem != null)
                                {
                                    defaultTags.Add(firstItem.Tag.ToString());
                                }
                            }

                            // Example: first-item tags "F -A 1" and "F -B 2" build "F -A 1 -B 2".
                            string defaultString = cmbsFunctionName + " ";
                            foreach (string tag in defaultTags)
                            {
                                defaultString += tag.Substring(tag.IndexOf(" ")).Trim();
                                defaultString += " ";
                            }
                            defaultString = defaultString.Trim();

                            string secondMainArg = ListCmbsUF[i].LstStrMainArg[1];
                            string firstArgString = cmbsFunctionName + " -" + firstMainArg;
                            string secondArgString = cmbsFunctionName + " -" + secondMainArg;

                            // Defaults are stored only for the bare forms built from the first or
                            // second main argument, and only under keys not yet present. A default
                            // therefore never replaces a parsed value, while the branch for full
                            // entries overwrites.
                            if (item == firstArgString || item == secondArgString)
                            {
                                List<string> defaultList = defaultString.Split(' ').ToList();
                                // Trace for "F -A 1 -B 2": d = 0 stores "1" under "F -A", d = 1
                                // stores "2" under "F -B", and d = 2 needs index 5 and breaks.
                                // There is no length check at d = 0, so at least one combo box is
                                // required.
                                for (int d = 0; d < 7; d++)
                                {
                                    int keyIndex = 1 + 2 * d;
                                    if (d > 0 && defaultList.Count <= keyIndex)
                                    {
                                        break;
                                    }

                                    string defaultKey = defaultList[0] + " " + defaultList[keyIndex];
                                    if (!SelectDictStringStringUF.ContainsKey(defaultKey))
                                    {
                                        SelectDictStringStringUF.Add(defaultKey, defaultList[keyIndex + 1]);
                                    }
                                }
                            }
                        }
                    }
                }
                for (int i = 0; i < ListTboxtboxtboxSA.Count; i++)
                {
                    string tbtbtboxFunctionName = ListTboxtboxtboxSA[i].TboxFunctionName;
                    // Counts the existing keys for this function so the new key gets the next
                    // number: with "T-1" and "T-2" present, the next key is "T-3".
                    int countForDict = 0;

                    foreach (KeyValuePair<string, List<string>> stackPair in SelectDictStringListStringSA)
                    {
                        if (stackPair.Key.Contains(tbtbtboxFunctionName))
                        {
                            countForDict++;
                        }
                    }

                    if (item.Contains(tbtbtboxFunctionName))
                    {
                        List<string> listItem = item.Split(' ').ToList();

                        // These are the indexes of words that hold a quote character; a quoted
                        // value with spaces runs from one such word to the next, and the branches
                        // below pick their values by these indexes.
                        List<int> listQuotes = new List<int>();

                        // The last word containing "-Extension". When three quote words are found,
                        // it decides which two of them form the quoted run.
                        int extensionIndex = 0;
                        for (int innerTwo = 0; innerTwo < listItem.Count; innerTwo++)
                        {
                            if (listItem[innerTwo].Contains("\""))
                            {
                                listQuotes.Add(innerTwo);
                            }

                            if (listItem[innerTwo].Contains("-Extension"))
                            {
                                extensionIndex = innerTwo;
                            }
                        }

                        List<string> fList = new List<string>();

                        // Without quotes the values sit at fixed places: "T -A a -B b -C c" gives
                        // a, b and c, and a five-word entry gives the first two. Other lengths
                        // give nothing.
                        if (listQuotes.Count == 0)
                        {
                            if (listItem.Count == 7)
                            {
                                fList.Add(listItem[2].Trim());
                                fList.Add(listItem[4]);
                                fList.Add(listItem[6]);
                            }
                            else if (listItem.Count == 5)
                            {
                                fList.Add(listItem[2].Trim());
                                fList.Add(listItem[4]);

                            }
                        }
                        else if (listQuotes.Count > 0)
                        {
                            // Example: in T -A "x y" -B z -C "u v", the quote words sit at 2, 3, 7
                            // and 8. This gives the run "x y" with its quotes, then z (two words
                            // after the run ends), then the run from 7 to 8.
                            if (listQuotes.Count >= 4)
                            {
                                string quoteString = "";
                                for (int innerTwo = listQuotes[0]; innerTwo < listQuotes[1] + 1; innerTwo++)
                                {
                                    quoteString = quoteString + listItem[innerTwo] + " ";
                                }
                                fList.Add(quoteString.Trim());
                                fList.Add(listItem[listQuotes[1] + 2]);

                                string quoteStringInner = "";
                                for (int innerTwo = listQuotes[2]; innerTwo < listQuotes[3] + 1; innerTwo++)
                                {
                                    quoteStringInner = quoteStringInner + listItem[innerTwo] + " ";
                                }
                                fList.Add(quoteStringInner.Trim());
                            }
                            else if (listQuotes.Count == 3 & listItem.Count > 7)
                            {
                                // If "-Extension" comes after the second quote word, the first two
                                // quote words form the run and the third is a single quoted word;
                                // otherwise the first is single and the second and third form the
                                // run.
                                if (extensionIndex > listQuotes[1])
                                {
                                    string quoteString = "";
                                    for (int innerTwo = listQuotes[0]; innerTwo < listQuotes[1] + 1; innerTwo++)
                                    {
                                        quoteString = quoteString + listItem[innerTwo] + " ";
                                    }
                                    fList.Add(quoteString.Trim());
                                    fList.Add(listItem[listQuotes[1] + 2]);

                                    fList.Add(listItem[listQuotes[2]].Trim());
                                }
                                else
                                {
                                    fList.Add(listItem[listQuotes[0]].Trim());
                                    fList.Add(listItem[listQuotes[0] + 2]);

                                    string quoteStringInner = "";
                                    for (int innerTwo = listQuotes[1]; innerTwo < listQuotes[2] + 1; innerTwo++)
                                    {
                                        quoteStringInner = quoteStringInner + listItem[innerTwo] + " ";
                                    }
                                    fList.Add(quoteStringInner.Trim());
                                }
                            }
                            else if (listQuotes.Count == 2 & listItem.Count >= 7)
                            {
                                // One run in seven or more words: the run, the word two after it,
                                // and, if more words follow, everything from four after the run's
                                // end, joined with spaces.
                                string quoteString = "";
                                for (int innerTwo = listQuotes[0]; innerTwo < listQuotes[1] + 1; innerTwo++)
                                {
                                    quoteString = quoteString + listItem[innerTwo] + " ";
                                }
                                fList.Add(quoteString.Trim());
                                fList.Add(listItem[listQuotes[1] + 2]);

                                if (listItem.Count > (listQuotes[1] + 4))
                                {
                                    string quoteStringInner = "";
                                    for (int innerTwo = listQuotes[1] + 4; innerTwo < listItem.Count; innerTwo++)
                                    {
                                        quoteStringInner = quoteStringInner + listItem[innerTwo] + " ";
                                    }
                                    fList.Add(quoteStringInner.Trim());
                                }
                            }
                            else if (listQuotes.Count == 2 & listItem.Count == 6)
                            {
                                // One run in exactly six words gives only the run and the word two
                                // after it.
                                string quoteString = "";
                                for (int innerTwo = listQuotes[0]; innerTwo < listQuotes[1] + 1; innerTwo++)
                                {
                                    quoteString = quoteString + listItem[innerTwo] + " ";
                                }
                                fList.Add(quoteString.Trim());
                                fList.Add(listItem[listQuotes[1] + 2]);
                            }
                            else if (listQuotes.Count == 1 & listItem.Count == 5)
                            {
                                // A single quote word in five words takes the values at fixed
                                // places 2 and 4, as in the unquoted five-word case.
                                fList.Add(listItem[2].Trim());
                                fList.Add(listItem[4]);
                            }

                        }
                        // Each stored entry becomes "name:v1, v2", with its key cut before the
                        // last "-". A new value set equal to one already stored is skipped, but
                        // the counter still moves on. Example: "T-1" holding [a, b] becomes "T:a,
                        // b", so a new [a, b] for T is not added.
                        if (fList.Count > 0)
                        {
                            List<string> keyValues = new List<string>();

                            foreach (KeyValuePair<string, List<string>> stackPair in SelectDictStringListStringSA) { 
                                string k = stackPair.Key.Substring(0, stackPair.Key.LastIndexOf("-"));
                                k = k.Trim();
                                string v = string.Join(", ", stackPair.Value.ToArray());

                                string dictSuggestion = k + ":" + v;
                                keyValues.Add(dictSuggestion);
                            }

                            countForDict++;
                            string key = tbtbtboxFunctionName + "-" + countForDict;
                            string valueItemString = tbtbtboxFunctionName + ":" + string.Join(", ", fList.ToArray());
                            if (!keyValues.Contains(valueItemString))
                            {
                                SelectDictStringListStringSA.Add(key, fList);
                            }
                        }
                    }
                }

                for (int i = 0; i < ListCmbcmbcmbDOH.Count; i++)
                {
                    string cmbcmbcmbFunctionName = ListCmbcmbcmbDOH[i].CmbFunctionName;

                    if (item.Contains(cmbcmbcmbFunctionName))
                    {
                        List<string> listItem = item.Split(' ').ToList();

                        // Example: "F w1 w2 w3 w4 w5" gives "F w1", "F -w3" and "F -w5"; words 2
                        // and 4 are not read.
                        List<string> tempListForValues = new List<string>();
                        // listItem[1] is expected to hold the leading switch. The values sit at 3
                        // and 5; each is read only when the line has that many words.
                        tempListForValues.Add(cmbcmbcmbFunctionName + " " + listItem[1]);
                        if (listItem.Count > 3)
                        {
                            tempListForValues.Add(cmbcmbcmbFunctionName + " -" + listItem[3]);
                            if (listItem.Count > 5)
                            {
                                tempListForValues.Add(cmbcmbcmbFunctionName + " -" + listItem[5]);
                            }
                        }

                        // Only the first matching entry per function is kept; later matches are
                        // parsed and then dropped.
                        if (!SelectDictStringListCmbDOH.ContainsKey(cmbcmbcmbFunctionName))
                        {
                            SelectDictStringListCmbDOH.Add(cmbcmbcmbFunctionName, tempListForValues);
                        }
                    }
                }

                for (int i = 0; i < ListCmbchkPESC.Count; i++)
                {
                    string cmbchkFunctionName = ListCmbchkPESC[i].CmbFunctionName;
                    List<string> listOfMainArg = ListCmbchkPESC[i].LstStrMainArg;

                    // Starts at the entry's configured main-argument index and moves to the last
                    // argument that matches below.
                    int indexStore = ListCmbchkPESC[i].IndexOfMainArg;
                    if (item.Contains(cmbchkFunctionName))
                    {
                        // Commas separate the values: "F -X a, b" splits into "F -X a" and " b".
                        List<string> listTempItemPESC = item.Split(',').ToList();

                        foreach (string stri in listTempItemPESC)
                        {
                            for (int a = 0; a < listOfMainArg.Count; a++)
                            {
                                // This is a substring test, so a piece can match several
                                // arguments; each match queues the function name, " -" and that
                                // argument.
                                if (stri.Contains(listOfMainArg[a]))
                                {
                                    indexStore = a;
                                    boolMainArgFoundPESC = true;

                                    string fullString = cmbchkFunctionName + " -" + listOfMainArg[a];

                                    listStringStringPESC.Add(fullString);
                                }

                            }
                        }

                        // Index 0, whether from IndexOfMainArg or from a match on the first
                        // argument, turns the values themselves into switches. Example: "F -X a,
                        // b" takes the last word of the first piece ("a") and the trimmed "b",
                        // queuing "F -a" and "F -b". The first piece must contain a space, or the
                        // Substring call throws.
                        if (indexStore == 0)
                        {
                            string otherString = listTempItemPESC[0].Substring(listTempItemPESC[0].LastIndexOf(" ")).Trim();
                            string fullString = cmbchkFunctionName + " -" + otherString;
                            listStringStringPESC.Add(fullString);

                            if (listTempItemPESC.Count > 0)
                            {
                                foreach (string listItemQ in listTempItemPESC.Skip(1))
                                {
                                    fullString = cmbchkFunctionName + " -" + listItemQ.Trim();
                                    listStringStringPESC.Add(fullString);
                                }
                            }
                        }
                    }

                }

                //this last part of the function is for the sake of making 
                //a dictionary of key values of the current item, the key being everything before the second space and the values split by commas
                string keyItem = "";
                List<string> valueItem = new List<string>();
                // Example: "F -A x, y" gives the key "F -A" with values ["x", "y"]. Entries with
                // fewer than two spaces are skipped, and a key already present keeps its first
                // values.
                if (twoSpacesOrMore(item) == true)
                {
                    keyItem = item.Substring(0, item.IndexOf(" ", item.IndexOf(" ") + 1));
                    valueItem = item.Substring(item.IndexOf(" ", item.IndexOf(" ") + 1)).Split(',').ToList();

                    List<string> valueItemStore = new List<string>();
                    foreach (string stri in valueItem)
                    {
                        valueItemStore.Add(stri.Trim());
                    }
                    if (!SDictStringListString.ContainsKey(keyItem))
                    {
                        SDictStringListString.Add(keyItem, valueItemStore);
                    }
                }

            }

            // The Cmbchk entries are added only when some main argument matched during this call;
            // the Cmbchkalter entries are added in every case.
            if (boolMainArgFoundPESC == true)
            {
                foreach (string item in listStringStringPESC)
                {
                    SelectList.Add(item);
                }
            }
            foreach (string item in listStringStringODAU)
            {
                SelectList.Add(item);
            }
        }

        /// <summary>
        /// Counts space characters anywhere, leading ones included, and returns at the second one:
        /// "" and "F -A" give false, "F -A x" gives true.
        /// </summary>
        public bool twoSpacesOrMore(string str) 
        {
            int countOfSpaces = 0;
            for (int i = 0; i < str.Length; i++)
            {
                string tempString = str.Substring(i, 1);

                if (tempString == " ")
                    countOfSpaces++;

                if (countOfSpaces >= 2)
                {
                    return true;
                }
            }
            return false;
        }

        public void MakePS1SelectList()
        {
            SelectList = new List<string>();

            // Because "\r\n" is listed first, a Windows line end counts as one break, not two; any
            // empty pieces that remain are skipped below.
            string[] str = SelectString.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);

            foreach (string x in str)
            {
                // The empty check has to come before x[0], which throws on an empty string.
                if (x != "")
                {
                    // Only the first character is tested, so lines starting with "#", a tab or "<"
                    // are dropped. A line starting with spaces is kept and trimmed, so "  # x"
                    // becomes the entry "# x".
                    string ch = x[0].ToString();

                    if (ch != "#" && ch != "\t" && ch != "<")
                    {
                        SelectList.Add(x.Trim());
                    }
                }
            }
        }
        public void MakeToolTipList()
        {
            // Uses the same splitting as MakeSelectList; ListToDict expects the pieces to
            // alternate key and text.
            ToolTipList = ToolTipString.Split(';').ToList();
        }
        public void ListToDict()
        {
            // Reads pairs: "K1;T1;K2;T2" maps K1 to T1 and K2 to T2. With an odd count the last
            // piece has no partner and is skipped, since i stays below Count - 1. ToolTipDict is
            // not cleared, so a key from an earlier call keeps its text.
            for (int i = 0; i < ToolTipList.Count - 1; i += 2)
            {
                if (!ToolTipDict.ContainsKey(ToolTipList[i]))
                {
                    ToolTipDict.Add(ToolTipList[i], ToolTipList[i + 1]);
                }
            }
        }

        /// <summary>
        /// Builds one text per label in three steps: label keys from the tooltip keys, a trimming
        /// list, then the joined texts. The trimming list holds first words used by more than one
        /// function name (except those with their own tooltip), plus the switch text X of any "F
        /// -X" key when X is itself a key or a first word.
        /// </summary>
        public void MakeLabelDict()
        {
            List<string> listOfLabelKeysOfLabels = new List<string>();

            // The label key is a special function's full key, otherwise the key's first word; "F
            // -A" and "F -B" both give the label "F".
            foreach (KeyValuePair<string, string> pair in ToolTipDict)
            {
                string keyToAdd = pair.Key;
                if (ListStringSpecialFunctions.Contains(keyToAdd))
                {
                    if (!listOfLabelKeysOfLabels.Contains(keyToAdd))
                    {
                        listOfLabelKeysOfLabels.Add(keyToAdd);
                    }
                }
                else if (keyToAdd.IndexOf(" ") != -1)
                {
                    keyToAdd = keyToAdd.Substring(0, keyToAdd.IndexOf(" "));
                    if (!listOfLabelKeysOfLabels.Contains(keyToAdd))
                    {
                        listOfLabelKeysOfLabels.Add(keyToAdd);
                    }
                }
                else
                {
                    if (!listOfLabelKeysOfLabels.Contains(keyToAdd))
                    {
                        listOfLabelKeysOfLabels.Add(keyToAdd);
                    }
                }
            }

            string tempString = "";

            //collecting a list of string names that need their own actual names
            List<string> listOfLabelKeysThatNeedOnlyFirstReturn = ListStringFunctionNamesThatNeedOwnToolTip.ToList();

            List<string> listFirstWordsUsedMoreThanOnce = new List<string>();

            List<string> listRidEveryThingAfterFirstSpaceIfSpaceExists = new List<string>();
            string valueOfSpace = " ";

            // Counts the first words of all function names; words counted more than once become
            // candidates for trimming. The descending sort sets only their order, not which ones
            // qualify.
            foreach (string item in ListStringFunctionNamesOnly)
            {
                if (item.Contains(valueOfSpace))
                    listRidEveryThingAfterFirstSpaceIfSpaceExists.Add(item.Substring(0, item.IndexOf(valueOfSpace)));                     
                else
                    listRidEveryThingAfterFirstSpaceIfSpaceExists.Add(item);
            }

            var sortWordsByCount =
            from q in listRidEveryThingAfterFirstSpaceIfSpaceExists
            group q by q into g
            select new { Value = g.Key, Count = g.Count() } into x
            orderby x.Count descending
            select x;

            Dictionary<string, int> dictSortWordsByCount = new Dictionary<string, int>();
            foreach (var item in sortWordsByCount)
            {
                dictSortWordsByCount.Add(item.Value, item.Count);
            }

            foreach (var item in dictSortWordsByCount)
            {
                if (item.Value > 1)
                {
                    listFirstWordsUsedMoreThanOnce.Add(item.Key);
                }
            }

            List<string> finalCleanExceptionList = new List<string>();

            foreach (string item in listFirstWordsUsedMoreThanOnce)
            {
                if (!listOfLabelKeysThatNeedOnlyFirstReturn.Contains(item))
                {
                    finalCleanExceptionList.Add(item);
                }
            }

            List<string> tempStoreListForValues = new List<string>();
            List<string> tempStoreListForValues_WithID = new List<string>();
            // Takes the first word of each "F -X" key, or the whole key when it has no " -".
            foreach (KeyValuePair<string, string> pair in ToolTipDict)
            {
                if (pair.Key.Contains(" -"))
                {
                    string tempStoreKeyForValues = pair.Key.Substring(0, pair.Key.IndexOf(" "));
                    tempStoreListForValues.Add(tempStoreKeyForValues);
                }
                else
                {
                    tempStoreListForValues.Add(pair.Key);
                }
            }

            foreach (KeyValuePair<string, string> pair in ToolTipDict)
            {
                if (pair.Key.Contains(" -"))
                {
                    // Takes the text after the first "-": "F -G" gives "G", which joins the
                    // trimming list below if "G" also appears as a key or a first word.
                    string tempStoreKeyForValues_WithID = pair.Key.Substring(pair.Key.IndexOf("-") + 1);
                    tempStoreListForValues_WithID.Add(tempStoreKeyForValues_WithID);
                }
            }

            foreach (string item in tempStoreListForValues_WithID)
            {
                if (tempStoreListForValues.Contains(item))
                {
                    finalCleanExceptionList.Add(item);
                }
            }


            foreach (string item in listOfLabelKeysOfLabels)
            {
                // Own-tooltip labels get only the text stored under their exact name, with a
                // bullet; a name missing from ToolTipDict throws KeyNotFoundException.
                if (listOfLabelKeysThatNeedOnlyFirstReturn.Contains(item))
                {
                    if (!LabelToolTipDict.ContainsKey(item))
                    {
                        LabelToolTipDict.Add(item, "• " + ToolTipDict[item]);
                    }                     
                    tempString = "";
                }
                else
                {
                    // Every tooltip whose key contains the label as a substring is added as "•
                    // text" followed by two line breaks; SelectMany over these strings yields
                    // their characters, which are rebuilt into tempString below.
                    List<char> sendChar = ToolTipDict.Where(KeyValuePair => KeyValuePair.Key.Contains(item)).SelectMany(kvp2 => "• " + kvp2.Value + "\n\n").ToList();
                    if (finalCleanExceptionList.Contains(item))
                    {
                        foreach (char qq in sendChar)
                        {
                            tempString = tempString + qq.ToString();
                        }

                        // Trimmed labels keep only their first two texts: the third bullet is
                        // found and everything from it on is cut. Example: texts a, b and c give
                        // "• a\n\n• b\n\n• c\n\n", which is cut to "• a\n\n• b\n\n".
                        int labelMarkIndex = tempString.IndexOf("• ");
                        labelMarkIndex = tempString.IndexOf("• ", labelMarkIndex + 1);

                        int labelMarkReserveIndex = labelMarkIndex == -1 ? -1 : tempString.IndexOf("• ", labelMarkIndex + 1);

                        if (labelMarkReserveIndex != -1)
                        {
                            tempString = tempString.Substring(0, labelMarkReserveIndex);
                        }
                    }
                    else
                    {
                        foreach (char qq in sendChar)
                        {
                            tempString = tempString + qq.ToString();
                        }
                    }

                    // Removes the final two line breaks, so the example above ends as "• a\n\n•
                    // b".
                    if (tempString.EndsWith("\n"))
                    {
                        tempString = tempString.Substring(0, tempString.Length - 2); 
                    }

                    // The first text for a label wins; tempString is then cleared so the next
                    // label starts empty.
                    if (!LabelToolTipDict.ContainsKey(item))
                    {
                        LabelToolTipDict.Add(item, tempString);
                    }
                    tempString = "";
                }
            }
        }
    }
}
