using System.Windows.Controls;

namespace RallaLin {
	/// <summary>
	/// Interaction logic for SpinningWheelControl.xaml
	/// </summary>
	public partial class SpinningWheelControl : UserControl {
		public SpinningWheelControl() {
			// Builds the wheel from its XAML; rotation behaviour lives in the markup.
			InitializeComponent();
		}
	}
}
