using System.Windows;

namespace RallaLin.Views
{
    /// <summary>
    /// Interaction logic for SetupWindow.xaml
    /// </summary>
    public partial class CERECSetupWindow : Window
    {
        public CERECSetupWindow()
        {
            // InitializeComponent loads the XAML and fills the named control fields; code must run
            // after it.
            this.InitializeComponent();
        }
    }
}
