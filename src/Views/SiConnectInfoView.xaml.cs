using System.Windows.Controls;

namespace RallaLin.Views
{
    /// <summary>
    /// Interaction logic for SiConnectInfoView.xaml
    /// </summary>
    public partial class SiConnectInfoView : UserControl
    {
        public SiConnectInfoView()
        {
            InitializeComponent();
        }
    }
}
