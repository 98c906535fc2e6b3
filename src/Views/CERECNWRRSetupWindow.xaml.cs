using System.Windows;

namespace RallaLin.Views
{
    /// <summary>
    /// Interaction logic for CERECNWRRSetupWindow.xaml
    /// </summary>
    public partial class CERECOrthoSetupWindow : Window
    {
        public CERECOrthoSetupWindow()
        {
            // InitializeComponent loads the XAML and assigns the named controls, so they stay null
            // until this call returns.
            this.InitializeComponent();
        }
    }
}
