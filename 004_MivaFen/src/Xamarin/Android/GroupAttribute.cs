/*
 * Gives an image stream a uniform soft-mask opacity taken from rootContainer. If the stream has no
 * SMask, an 8-bit gray mask of w*h equal bytes is built and attached. Otherwise the existing mask
 * is decoded and rewritten, with zero bytes kept and all others replaced.
 */
using System.Runtime.CompilerServices;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

using Android.Graphics;

namespace MivaFen.Xamarin.Android
{
	internal class GroupAttribute
	{
		internal static void FreeDialog(PdfCosStream versionCache, double rootContainer)
		{
			var w = versionCache.PublishPartition(FunctionResolver.OpenNode(25026), 0);
			var h = versionCache.PublishPartition(FunctionResolver.OpenNode(25039), 0);

			var existingMask = versionCache[PdfNames.SMask] as PdfCosStream;
			if (existingMask == null)
			{
				// Create a FlateDecode 8 bpc gray image.
				var bdc = new PdfBlockStream();
				for (var i = 0; i < w * h; ++i)
				{
					// The + 0.5 rounds to the nearest byte: 0.5 gives 255 * 0.5 + 0.5 = 128.
					bdc.WriteByte(((byte)((double)0xFF * rootContainer + 0.5)));
				}

				existingMask = new PdfCosStream();
				existingMask[PdfNames.Width] = new PdfCosNumber(w);
				existingMask[PdfNames.Height] = new PdfCosNumber(h);
				existingMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
				existingMask[PdfNames.Filter] = PdfNames.FlateDecode;
				existingMask[PdfNames.Subtype] = PdfNames.Image;
				existingMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				existingMask.InternalStream = Filter.RemoveStream(bdc);
				// Length is set after encoding, so it counts the stored bytes rather than w*h.
				existingMask[PdfNames.Length] = new PdfCosNumber(existingMask.Stream.Length);
				versionCache[PdfNames.SMask] = existingMask;
			}
			else
			{
				// Modify existing mask
				var mask = existingMask.DecodedStream;
				var maskValue = (byte)((double)0xFF * rootContainer + 0.5);
				for (var i = 0; i < mask.Length; ++i)
				{
					// Zero bytes stay zero, so fully masked-out pixels remain masked.
					if (mask.Peek() == 0x00) { mask.WriteByte(0x00); continue; }
					mask.WriteByte(maskValue);
				}

				existingMask.InternalStream = Filter.RemoveStream(mask);
				existingMask[PdfNames.Length] = new PdfCosNumber(existingMask.Stream.Length);
			}
		}
	}
}
