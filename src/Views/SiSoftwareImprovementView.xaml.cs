/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace RallaLin.Views
{
    /// <summary>
    /// Interaction logic for SiSoftwareImprovementView.xaml
    /// </summary>
    public partial class SiSoftwareImprovementView : UserControl
    {
        public SiSoftwareImprovementView()
        {
            // Loads the XAML markup; without this call the control shows no content.
            InitializeComponent();
        }
    }
}
