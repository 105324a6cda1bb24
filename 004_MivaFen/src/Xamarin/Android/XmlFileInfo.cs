/*
 * Applies a constant opacity to an image stream through its soft mask. A missing mask is created
 * as an 8-bit gray image of the image's size filled with the opacity byte. An existing mask has
 * its decoded bytes rewritten, nonzero ones to that byte. Both paths re-encode the mask and update
 * its Length.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Xamarin.Android {
	internal class XmlFileInfo {
		internal static void ConnectForm(PdfCosStream versionCache, double currentHandler) {
			// Width and height default to 0, so a missing value produces a mask with no pixels.
			var width = versionCache.NavigateXmlFile(TextFileStack.ShowDomain(25026), 0);
			var height = versionCache.NavigateXmlFile(TextFileStack.ShowDomain(25039), 0);
			var smaskStream = versionCache[PdfNames.SMask] as PdfCosStream;
			if (smaskStream == null) {
				var pixels = new PdfBlockStream();
				for (var index = 0; index < width*height; index++) {
					// The opacity is scaled to a byte and rounded: 0.5 gives 255 × 0.5 + 0.5 =
					// 128, and 1.0 gives 255.
					pixels.WriteByte((byte) (255.0*currentHandler + 0.5));
				}
				smaskStream = new PdfCosStream();
				smaskStream[PdfNames.Width] = (PdfCosObject) new PdfCosNumber(width);
				smaskStream[PdfNames.Height] = (PdfCosObject) new PdfCosNumber(height);
				smaskStream[PdfNames.BitsPerComponent] = (PdfCosObject) new PdfCosNumber(8);
				smaskStream[PdfNames.Filter] = (PdfCosObject) PdfNames.FlateDecode;
				smaskStream[PdfNames.Subtype] = (PdfCosObject) PdfNames.Image;
				smaskStream[PdfNames.ColorSpace] = (PdfCosObject) PdfNames.DeviceGray;
				smaskStream.InternalStream = Filter.FindCommand(pixels);
				smaskStream[PdfNames.Length] = (PdfCosObject) new PdfCosNumber(smaskStream.Stream.Length);
				versionCache[PdfNames.SMask] = (PdfCosObject) smaskStream;
				return;
			}
			var actualData = smaskStream.DecodedStream;
			var byteValue = (byte)(255.0 * currentHandler + 0.5);
			// Runs once per decoded byte, writing byteValue where Peek reports a nonzero byte and
			// 0 otherwise, so fully transparent areas stay transparent.
			for (var index = 0; index < actualData.Length; index++) {
				actualData.WriteByte(actualData.Peek() != 0x00 ? byteValue : (byte) 0x00);
			}
			smaskStream.InternalStream = Filter.FindCommand(actualData);
			smaskStream[PdfNames.Length] = (PdfCosObject)new PdfCosNumber(smaskStream.Stream.Length);
		}
	}
}
