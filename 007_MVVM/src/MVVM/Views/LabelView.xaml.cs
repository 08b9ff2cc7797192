using System.Windows.Controls;

namespace MVVM.Views
{
	/// <summary>
	/// The label of one device (Label.Generate). PrintMode "P750W" stacks the logo above the data for the narrow PT-P750W tape.
	/// </summary>
	public partial class LabelView : UserControl
	{
		private string printMode = "Default";

		public LabelView()
		{
			InitializeComponent();
		}

		public string PrintMode
		{
			get => printMode;
			set
			{
				printMode = value;
				LabelPanel.Orientation = value == "P750W" ? Orientation.Vertical : Orientation.Horizontal;
			}
		}
	}
}
