using System.Windows;

namespace RallaLin.Views
{
    /// <summary>
    /// Interaction logic for DentalStudioSetupWindow.xaml
    /// </summary>
    public partial class CERECPremiumSetupWindow : Window
    {
        public CERECPremiumSetupWindow()
        {
            // This loads the XAML layout; named fields such as NextButton stay null until it
            // returns.
            this.InitializeComponent();
        }
    }
}
