using System.Windows.Controls;

namespace RallaLin.Views
{
    /// <summary>
    /// Interaction logic for SiLicenseCheckView.xaml
    /// </summary>
    public partial class SiLicenseCheckView : UserControl
    {
        public SiLicenseCheckView()
        {
            // Loads the XAML and assigns LicenseCheckCheckbox; it is null until this returns.
            InitializeComponent();
        }
    }
}
