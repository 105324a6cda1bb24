/*
 * A DeviceSettings for a given page and index, always built on ConfigCollection.firstUserData.
 */
using System.Windows;
using MivaFen.View;

namespace MivaFen.View.Wpf
{
	internal class ConfigInfo : DeviceSettings
	{
		internal ConfigInfo(PdfVisualPage viewItem, int pageIndex)
			: base(ConfigCollection.firstUserData, viewItem, pageIndex)
		{
		}
	}
}
