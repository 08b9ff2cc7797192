using MVVM.ViewModels;
using System.Windows;

namespace MVVM
{
    /// <summary>
    /// The start of PAT Analyze: the main window's view model (first start, log in) and then the main window.
    /// Windows shown before it (welcome, log in, progress) do not end the program when closed.
    /// </summary>
    public partial class App : Application
    {
        private void OnStartup(object sender, StartupEventArgs e)
        {
            MainWindowViewModel mainWindowViewModel = new MainWindowViewModel();
            MainWindow = new Views.MainWindow { DataContext = mainWindowViewModel };
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            MainWindow.Show();
            mainWindowViewModel.CheckUpdate();
        }
    }
}
