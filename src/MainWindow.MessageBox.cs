/*
 * Adds a private helper to the main window that shows a message box with a fixed one-character
 * text, with no caption, buttons or icon given.
 */
using System.Windows;

using Microsoft.Win32;

using System.Windows.Controls;
using System.Windows.Media;

using System.IO.Compression;

using System.IO;
using System.Security.Cryptography.X509Certificates;

using System.Windows.Shapes;


using Color = System.Windows.Media.Color;



using System.Windows.Controls.Primitives;
using Newtonsoft.Json;

using System.Net.NetworkInformation;
using Path = System.IO.Path;
using FontFamily = System.Windows.Media.FontFamily;
using Brushes = System.Windows.Media.Brushes;
using MessageBoxIcon = System.Windows.MessageBoxImage;
using Draw = System.Drawing;
using MessageBox = ModernWpf.MessageBox;
using Tx = System.Windows.Documents;
using RadioButton = System.Windows.Controls.RadioButton;
using CheckBox = System.Windows.Controls.CheckBox;
using Button = System.Windows.Controls.Button;
using Image = System.Windows.Controls.Image;

namespace SophiaScriptWrapper
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Takes no input and returns nothing, so callers learn nothing of how the box was closed.
        /// </summary>
        private void MB()
        {
            // The file's alias makes this call use ModernWpf's message box, not the standard WPF
            // one.
            MessageBox.Show("i");
        }
    }
}
