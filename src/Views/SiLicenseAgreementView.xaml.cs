using System.Windows.Controls;

namespace RallaLin.Views
{
    /// <summary>
    /// Interaction logic for SiLicenseAgreementView.xaml
    /// </summary>
    public partial class SiLicenseAgreementView : UserControl
    {
        public SiLicenseAgreementView()
        {
            // Assigns the read-only LicenseAgreement box and its checkbox; both are null before
            // this call.
            InitializeComponent();
        }
    }
}
