using System.Windows.Controls;

namespace RallaLin.Views
{
    /// <summary>
    /// Interaction logic for AlsaDexSettingsView.xaml
    /// </summary>
    public partial class AlsaDexSettingsView : UserControl
    {
        public AlsaDexSettingsView()
        {
            InitializeComponent();
        }
    }
}
