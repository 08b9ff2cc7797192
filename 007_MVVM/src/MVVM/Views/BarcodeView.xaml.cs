using System.Windows.Controls;

namespace MVVM.Views
{
	/// <summary>
	/// A barcode or QR code label of one device (Barcode.Generate). PrintMode "Default" puts the text beside the code;
	/// "P750W" and "CoordinateSwap" (a label turned by 90 degrees) put it under the code.
	/// </summary>
	public partial class BarcodeView : UserControl
	{
		private string printMode = "Default";

		public BarcodeView()
		{
			InitializeComponent();
		}

		public string PrintMode
		{
			get => printMode;
			set
			{
				printMode = value;
				CodePanel.Orientation = value == "Default" ? Orientation.Horizontal : Orientation.Vertical;
			}
		}
	}
}
