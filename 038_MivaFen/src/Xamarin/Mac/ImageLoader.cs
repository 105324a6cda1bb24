/*
 * Subclasses PdfCosName and passes its string to the base constructor. GenerateAction forwards the
 * argument's ClonePackage, together with value, to DirectoryQueue.AttachToolbar.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Fonts;
using MivaFen.Core.Logging;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;

namespace MivaFen.Xamarin.Mac
{
	internal class ImageLoader : PdfCosName
	{
		public ImageLoader(string previousFilter)
			: base(previousFilter)
		{
		}

		internal override void GenerateAction(ViewCollection previousFilter, long firstValues)
		{
			DirectoryQueue.AttachToolbar(previousFilter.ClonePackage, value);
		}
	}
}
