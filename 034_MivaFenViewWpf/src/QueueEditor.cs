/*
 * An Image that keeps the render information it was built from, takes its starting width and
 * height from it, and returns it through DisconnectOutline.
 */
namespace MivaFen.View.Wpf
{
	using System.Windows.Controls;
	using MivaFen.View.Content;

	internal class QueueEditor : Image
	{
		private EmulatorHelper renderInformation;

		internal QueueEditor(EmulatorHelper renderInformation)
		{
			this.renderInformation = renderInformation;
			this.Width = renderInformation.OrderClient;
			this.Height = renderInformation.LoadResource;
		}

		internal EmulatorHelper DisconnectOutline
		{
			get
			{
				return this.renderInformation;
			}
		}
	}
}
