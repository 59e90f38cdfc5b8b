/*
 * Reads a JSON file of entries into a dynamic field, then sorts each entry's Function text into a
 * before list or an after list by its Region. The loader must run first, since the conversion
 * walks the field it fills. A missing file or bad JSON only shows a message and leaves the field
 * unchanged.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using ModernWpf;
using static System.Net.Mime.MediaTypeNames;
using System.Drawing;

namespace SophiaScriptWrapper
{
    public partial class MainWindow : Window
    {
        private void LoadJsonBeforeAfter()
        {
            if (CheckFileExists(beforeAfterJSONFilename))
            {
                using (StreamReader r = new StreamReader(beforeAfterJSONFilename))
                {
                    string json = r.ReadToEnd();
                    try
                    {
                        // Deserializing with no target type yields a Json.NET token object, so
                        // entries are read dynamically below.
                        arrayJSONBeforeAfter = JsonConvert.DeserializeObject(json);
                    }
                    catch (JsonReaderException e)
                    {
                        ModernWpf.MessageBox.Show("ERROR! in JSON file: " + beforeAfterJSONFilename + ": " + e.Message);
                    }
                }
            }
            else
            {
                ModernWpf.MessageBox.Show(beforeAfterJSONFilename + " " + messageBoxDoesNotExist);
            }
        }

        private void ConvertJsonBeforeAfterToList()
        {
            foreach (dynamic jsonLine in arrayJSONBeforeAfter)
            {
                try
                {
                    // Regions other than before or after are skipped, and an empty Function adds
                    // nothing; for example, Region after with Function X adds X to listStringAfter
                    // only.
                    if (jsonLine.Region == "before") { if (jsonLine.Function != "") { listStringBefore.Add(jsonLine.Function.ToString()); } }
                    else
                        if (jsonLine.Region == "after") { if (jsonLine.Function != "") { listStringAfter.Add(jsonLine.Function.ToString()); } }
                }
                catch (Exception ba)
                {
                    // The whole entry is shown, since the failing one may lack its Function.
                    ModernWpf.MessageBox.Show(jsonLine.ToString() + " error! " + ba.Message);
                }
            };
        }

    }
}
