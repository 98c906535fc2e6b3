using System.Windows.Controls;

namespace RallaLin.Views
{
    /// <summary>
    /// Interaction logic for SiUninstallResultView.xaml
    /// </summary>
    public partial class SiUninstallResultView : UserControl
    {
        public SiUninstallResultView()
        {
            InitializeComponent();
        }
    }
}
