using System.Windows.Controls;

namespace RallaLin.Views
{
    /// <summary>
    /// Interaction logic for SiInstallProgressView.xaml
    /// </summary>
    public partial class SiInstallProgressView : UserControl
    {
        public SiInstallProgressView()
        {
            // Loads the XAML, which holds only an empty grid, so this view has no named controls.
            InitializeComponent();
        }
    }
}
