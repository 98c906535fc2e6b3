using System.Windows;

namespace RallaLin.Views
{
    /// <summary>
    /// Interaction logic for EvvovikConnectSetupWindow.xaml
    /// </summary>
    public partial class EvvovikConnectSetupWindow : Window
    {
        public EvvovikConnectSetupWindow()
        {
            // InitializeComponent builds the close, step and next controls from XAML; touching
            // them earlier finds null.
            this.InitializeComponent();
        }
    }
}
