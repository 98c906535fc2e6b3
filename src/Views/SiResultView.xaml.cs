using System.Windows.Controls;

namespace RallaLin.Views
{
    /// <summary>
    /// Interaction logic for SiResultView.xaml
    /// </summary>
    public partial class SiResultView : UserControl
    {
        public SiResultView()
        {
            InitializeComponent();
        }
    }
}
