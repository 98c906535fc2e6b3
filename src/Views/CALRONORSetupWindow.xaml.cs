using System.Windows;

namespace RallaLin.Views
{
    /// <summary>
    /// Interaction logic for CALRONORSetupWindow.xaml
    /// </summary>
    public partial class CALRONORSetupWindow : Window
    {
        public CALRONORSetupWindow()
        {
            // Loads the XAML; the named fields are assigned only inside this call.
            this.InitializeComponent();
        }
    }
}
