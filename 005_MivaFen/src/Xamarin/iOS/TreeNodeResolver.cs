/*
 * Wraps a DeviceTable, sets childCaption to 1 and activeAddress to true, and builds each
 * MethodInfo from the EditEditor.LoadLine entry at the given index.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Xamarin.iOS;
namespace MivaFen.Xamarin.iOS
{
	internal class TreeNodeResolver : ClientDesigner
	{
		private DeviceTable templateItemString;
		internal TreeNodeResolver(DeviceTable templateItemString)
		{
			childCaption = 1;
			this.templateItemString = templateItemString;
			activeAddress = true;
		}
		internal override AddinType ToggleBitmap(int alignImage)
		{
			return new MethodInfo((MenuSet)(object)templateItemString.EditEditor.LoadLine[alignImage]);
		}
	}
}
