using System.Windows;

namespace RallaLin.Views
{
    /// <summary>
    /// Interaction logic for SIMPLISetupWindow.xaml
    /// </summary>
    public partial class inLabSetupWindow : Window
    {
        public inLabSetupWindow()
        {
            // Builds the XAML tree, including ProductLabel; named fields stay null until it
            // returns.
            this.InitializeComponent();
        }
    }
}
