using System.Windows;

namespace RallaLin.Views
{
    /// <summary>
    /// Interaction logic for DentalStudioCAMSetupWindow.xaml
    /// </summary>
    public partial class CERECPremiumCAMSetupWindow : Window
    {
        public CERECPremiumCAMSetupWindow()
        {
            // InitializeComponent must run first; before it the named buttons and step grid fields
            // are still null.
            this.InitializeComponent();
        }
    }
}
