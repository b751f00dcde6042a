using Xamarin.Forms;

namespace JALBEREX.Mobile
{
    /// <summary>
    /// The application: its resources (App.xaml) are loaded before the Shell, whose first page
    /// (LoadingPage) starts everything.
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage = new AppShell();
        }
    }
}
