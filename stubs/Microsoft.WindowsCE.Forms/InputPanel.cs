// Stand-in for the Pocket PC soft input panel of the .NET Compact Framework, a device part that
// does not exist on a desktop: it only keeps the Enabled state that frmSetup sets.
namespace Microsoft.WindowsCE.Forms
{
	public class InputPanel
	{
		public InputPanel()
		{
		}

		public bool Enabled { get; set; }
	}
}
