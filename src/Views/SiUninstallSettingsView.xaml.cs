using System.Windows.Controls;

namespace RallaLin.Views
{
    /// <summary>
    /// Interaction logic for SiUninstallSettingsView.xaml
    /// </summary>
    public partial class SiUninstallSettingsView : UserControl
    {
        public SiUninstallSettingsView()
        {
            InitializeComponent();
        }
    }
}
