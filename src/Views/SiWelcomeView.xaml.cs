namespace RallaLin.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SiWelcomeView.xaml
    /// </summary>
    public partial class SiWelcomeView : UserControl
    {
        public SiWelcomeView()
        {
            // Loads the XAML markup; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
