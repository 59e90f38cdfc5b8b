using System.Windows;


namespace SophiaScriptWrapper
{
    /// <summary>
    /// Логика взаимодействия для App.xaml.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The start-up window is set by StartupUri in App.xaml, not here.
        /// </summary>
        public App()
        {
        }
    }
}
