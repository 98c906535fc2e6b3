using System.Windows.Controls;

namespace RallaLin.Views
{
    /// <summary>
    /// Interaction logic for SiDisclaimerView.xaml
    /// </summary>
    public partial class SiDisclaimerView : UserControl
    {
        public SiDisclaimerView()
        {
            // Assigns the Disclaimer box and DisclaimerCheckbox; both are null before this call.
            InitializeComponent();
        }
    }
}
