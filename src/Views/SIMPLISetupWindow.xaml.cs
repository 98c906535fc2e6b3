using System.Windows;

namespace RallaLin.Views
{
    /// <summary>
    /// Interaction logic for SIMPLISetupWindow.xaml
    /// </summary>
    public partial class inLabCAMSetupWindow : Window
    {
        public inLabCAMSetupWindow()
        {
            // Builds the XAML tree, including ProductLabel, which the other setup windows lack.
            this.InitializeComponent();
        }
    }
}
