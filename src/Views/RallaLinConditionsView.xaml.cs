using System.Windows.Controls;

namespace RallaLin.Views
{
    /// <summary>
    /// Interaction logic for RallaLinConditionsView.xaml
    /// </summary>
    public partial class RallaLinConditionsView : UserControl
    {
        public RallaLinConditionsView()
        {
            InitializeComponent();
        }
    }
}
