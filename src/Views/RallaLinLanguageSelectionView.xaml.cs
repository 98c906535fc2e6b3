/*
 * Code-behind for the language selection page; its constructor only builds the controls that the
 * XAML defines.
 */
using System.Windows.Controls;

namespace RallaLin.Views
{
    /// <summary>
    /// Interaction logic for RallaLinLanguageSelectionView.xaml
    /// </summary>
    public partial class RallaLinLanguageSelectionView : UserControl
    {
        public RallaLinLanguageSelectionView()
        {
            InitializeComponent();
        }
    }
}
