/*
 * Removes duplicate XObject streams from the page resources of either a BitmapDesigner or a
 * PdfFixedDocument. Both OrderMemory overloads walk the pages in order and pass every page's
 * Resources dictionary to DeduplicateImages, sharing one table of kept streams and one set of
 * visited forms across the whole document. The first stream seen of each distinct content is kept.
 * Later entries whose dictionary values and bytes match it are repointed to it, so duplicates on
 * different pages also collapse. Form XObjects are descended into once each.
 */
namespace MivaFen.Wpf
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	internal class VectorSet
	{
		internal VectorSet()
		{
		}
		internal static void OrderMemory(BitmapDesigner document)
		{
			System.Collections.Generic.Dictionary<string, PdfCosStream> images = new System.Collections.Generic.Dictionary<string, PdfCosStream>();
			System.Collections.Generic.HashSet<PdfCosDictionaryContainer> visitedForms = new System.Collections.Generic.HashSet<PdfCosDictionaryContainer>();
			// The Pages tree is read from ReduceDevice before CleanStore is cleared, and the loop
			// below walks whatever ListDevice leaves in CleanStore.
			PdfCosDictionary pages = document.ReduceDevice[PdfNames.Pages] as PdfCosDictionary;
			document.CleanStore.Clear();
			document.ListDevice(pages);
			int pageIndex = 0;
			while (pageIndex < document.CleanStore.Count)
			{
				PdfCosDictionary resources = document.CleanStore[pageIndex][PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
				{
					// Passing the same images table for every page lets a stream seen on page one
					// replace an equal stream on a later page.
					DeduplicateImages(resources, images, visitedForms);
				}
				pageIndex++;
			}
		}
		internal static void OrderMemory(PdfFixedDocument document)
		{
			System.Collections.Generic.Dictionary<string, PdfCosStream> images = new System.Collections.Generic.Dictionary<string, PdfCosStream>();
			System.Collections.Generic.HashSet<PdfCosDictionaryContainer> visitedForms = new System.Collections.Generic.HashSet<PdfCosDictionaryContainer>();
			int pageIndex = 0;
			while (pageIndex < document.Pages.Count)
			{
				PdfCosDictionary resources = document.Pages[pageIndex].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
				{
					DeduplicateImages(resources, images, visitedForms);
				}
				pageIndex++;
			}
		}
		private static void DeduplicateImages(PdfCosDictionary resources, System.Collections.Generic.Dictionary<string, PdfCosStream> images, System.Collections.Generic.HashSet<PdfCosDictionaryContainer> visitedForms)
		{
			// Resources without an XObject dictionary, or entries that are not streams, are left
			// untouched.
			PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
			if (xObjects != null)
			{
				foreach (string key in xObjects.Keys)
				{
					PdfCosStream xObject = xObjects[key] as PdfCosStream;
					if (xObject != null)
					{
						string subtype = xObject.GetKeyValueAsString(PdfNames.Subtype, "");
						if (subtype == AssemblyDesigner.ViewDomain(13389))
						{
							bool found = false;
							// Linear scan over every kept stream, so each new stream costs one
							// AreImagesEqual call per distinct stream kept so far.
							foreach (System.Collections.Generic.KeyValuePair<string, PdfCosStream> image in images)
							{
								if (AreImagesEqual(image.Value, xObject))
								{
									xObjects[key] = image.Value;
									found = true;
									break;
								}
							}
							if (!found)
							{
								// The key is a fixed prefix plus the current count, so it is
								// unique per kept stream; only the values are used for comparison.
								images[AssemblyDesigner.ViewDomain(14818) + images.Count.ToString()] = xObject;
							}
						}
						if (subtype == AssemblyDesigner.ViewDomain(14802))
						{
							PdfCosDictionary formResources = xObject[PdfNames.Resources] as PdfCosDictionary;
							// Recording a form before recursing stops repeat work and endless
							// recursion when forms reference each other or themselves.
							if (!visitedForms.Contains(xObject))
							{
								visitedForms.Add(xObject);
								if (formResources != null)
								{
									DeduplicateImages(formResources, images, visitedForms);
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Any zero or missing Width, Height, BitsPerComponent or Length counts as unequal. For
		/// example, two images of width 0 never match, while widths 100 and 100 go on to the next
		/// check.
		/// </summary>
		private static bool AreImagesEqual(PdfCosStream first, PdfCosStream second)
		{
			int firstWidth = first.OpenPlugin(PdfNames.Width, 0);
			int secondWidth = second.OpenPlugin(PdfNames.Width, 0);
			bool result;
			if (firstWidth != secondWidth || (firstWidth == secondWidth && firstWidth == 0))
			{
				result = false;
				return result;
			}
			int firstHeight = first.OpenPlugin(PdfNames.Height, 0);
			int secondHeight = second.OpenPlugin(PdfNames.Height, 0);
			if (firstHeight != secondHeight || (firstHeight == secondHeight && firstHeight == 0))
			{
				result = false;
				return result;
			}
			int firstBits = first.OpenPlugin(PdfNames.BitsPerComponent, 0);
			int secondBits = second.OpenPlugin(PdfNames.BitsPerComponent, 0);
			if (firstBits != secondBits || (firstBits == secondBits && firstBits == 0))
			{
				result = false;
				return result;
			}
			string firstColorSpace = first.GetKeyValueAsString(PdfNames.ColorSpace, "");
			string secondColorSpace = second.GetKeyValueAsString(PdfNames.ColorSpace, "");
			string firstImageMask, secondImageMask;
			// The image-mask values are checked only when the color spaces differ or both are
			// empty. Such a pair can still match only if both image-mask values are equal and
			// differ from the default returned by ViewDomain(14823).
			if (firstColorSpace != secondColorSpace || (firstColorSpace == secondColorSpace && firstColorSpace == ""))
			{
				firstImageMask = first.GetKeyValueAsString(PdfNames.ImageMask, AssemblyDesigner.ViewDomain(14823));
				secondImageMask = second.GetKeyValueAsString(PdfNames.ImageMask, AssemblyDesigner.ViewDomain(14823));
				if (firstImageMask != secondImageMask || (firstImageMask == secondImageMask && firstImageMask == AssemblyDesigner.ViewDomain(14823)))
				{
					result = false;
					return result;
				}
			}
			int firstLength = first.OpenPlugin(PdfNames.Length, 0);
			int secondLength = second.OpenPlugin(PdfNames.Length, 0);
			if (firstLength != secondLength || (firstLength == secondLength && firstLength == 0))
			{
				result = false;
				return result;
			}
			// The cast assumes both streams are held as PdfBlockStream.
			PdfBlockStream firstStream = (PdfBlockStream)first.InternalStream;
			PdfBlockStream secondStream = (PdfBlockStream)second.InternalStream;
			if (firstStream.Length != secondStream.Length)
			{
				result = false;
				return result;
			}
			long remaining = firstStream.Length;
			System.Collections.Generic.List<byte[]> firstBlocks = firstStream.ClearConnection;
			System.Collections.Generic.List<byte[]> secondBlocks = secondStream.ClearConnection;
			int blockIndex = 0;
			// Compares block by block, taking each block length from the first stream and clamping
			// it by the bytes remaining. A 10-byte stream with 8-byte blocks compares 8 bytes,
			// then 2. The same block index is read from the second stream.
			while (remaining > 0)
			{
				int count = (int)System.Math.Min(remaining, firstBlocks[blockIndex].Length);
				for (int byteIndex = 0; byteIndex < count; byteIndex++)
				{
					if (firstBlocks[blockIndex][byteIndex] != secondBlocks[blockIndex][byteIndex])
					{
						result = false;
						return result;
					}
				}
				remaining -= count;
				blockIndex++;
			}
			PdfCosStream firstSoftMask = first[PdfNames.SMask] as PdfCosStream;
			PdfCosStream secondSoftMask = second[PdfNames.SMask] as PdfCosStream;
			// Soft masks are compared with != rather than by content, so the images match only
			// when both entries pass this test, for example when both are absent.
			if (firstSoftMask != secondSoftMask)
			{
				result = false;
				return result;
			}
			result = true;
			return result;
		}
	}
}
