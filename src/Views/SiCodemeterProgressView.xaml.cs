using System.Windows.Controls;

namespace RallaLin.Views
{
    /// <summary>
    /// Interaction logic for SiCodemeterProgressView.xaml
    /// </summary>
    public partial class SiCodemeterProgressView : UserControl
    {
        public SiCodemeterProgressView()
        {
            // Loads the XAML, which holds only an empty grid, so this view has no named controls.
            InitializeComponent();
        }
    }
}
