using System.Windows.Controls;

namespace RallaLin.Views
{
    /// <summary>
    /// Interaction logic for AlsaDexDestinationView.xaml
    /// </summary>
    public partial class AlsaDexDestinationView : UserControl
    {
        public AlsaDexDestinationView()
        {
            // Creates the folder text blocks and browse buttons from XAML; they are null before
            // this call.
            InitializeComponent();
        }
    }
}
