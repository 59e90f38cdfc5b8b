// Stand-in for the ModernWpf UI library, which no package registry here serves.
// It holds only what this program calls: MessageBox.Show(string), which shows the text through
// System.Windows.MessageBox, the MessageBoxButton type that an alias names, and the namespaces
// that the program's using lines import. It has none of the library's styling.
namespace ModernWpf
{
    public static class MessageBox
    {
        public static System.Windows.MessageBoxResult Show(string messageBoxText)
        {
            return System.Windows.MessageBox.Show(messageBoxText);
        }
    }

    public enum MessageBoxButton
    {
        OK,
        OKCancel,
        YesNoCancel,
        YesNo
    }
}

namespace ModernWpf.Controls
{
}

namespace ModernWpf.Controls.Primitives
{
}

namespace ModernWpf.Media.Animation
{
}
