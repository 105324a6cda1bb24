using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.NetCore
{
	/// <summary>
	/// Merges image XObjects whose dictionaries and raw stream bytes are identical, across pages
	/// and nested forms.
	/// </summary>
	internal class ImageMerger
	{
		internal static void MergeImages(PdfFixedDocument document)
		{
			var keptImages = new Dictionary<string, PdfCosStream>();
			var visitedForms = new HashSet<PdfCosDictionaryContainer>();

			for (int i = 0; i < document.Pages.Count; i++)
			{
				PdfCosDictionary resources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
				{
					MergeResourceImages(resources, keptImages, visitedForms);
				}
			}
		}

		private static void MergeResourceImages(PdfCosDictionary resourceDictionary, Dictionary<string, PdfCosStream> keptImages, HashSet<PdfCosDictionaryContainer> visitedForms)
		{
			PdfCosDictionary xObjects = resourceDictionary[PdfNames.XObject] as PdfCosDictionary;
			if (xObjects != null)
			{
				string[] keys = xObjects.Keys;
				foreach (string key in keys)
				{
					PdfCosStream xObject = xObjects[key] as PdfCosStream;
					if (xObject != null)
					{
						string subtype = xObject.GetKeyValueAsString(PdfNames.Subtype, "");
						if (subtype == "/Image")
						{
							bool merged = false;
							// Like colour spaces, images are matched by a linear scan over every
							// image kept so far, and each byte comparison can cover the whole
							// stream.
							foreach (var file in keptImages)
							{
								if (AreImagesEqual(file.Value, xObject))
								{
									xObjects[key] = file.Value;
									merged = true;
									break;
								}
							}

							if (!merged)
								keptImages["Stream" + keptImages.Count.ToString()] = xObject;
						}
						// Streams that are neither images nor forms are left alone. Forms are
						// walked once, and the images inside them share the same pool.
						if (subtype == "/Form")
						{
							PdfCosDictionary resources = xObject[PdfNames.Resources] as PdfCosDictionary;
							if (!visitedForms.Contains(xObject))
							{
								visitedForms.Add(xObject);
								if (resources != null)
								{
									MergeResourceImages(resources, keptImages, visitedForms);
								}
							}

						}
					}
				}
			}

		}

		/// <summary>
		/// Width, height, bits per component and Length must be equal and nonzero. A zero value, or
		/// a missing one that reads as zero, rejects the match.
		/// </summary>
		private static bool AreImagesEqual(PdfCosStream image, PdfCosStream otherImage)
		{
			int width1 = image.GetKeyValueAsInteger(PdfNames.Width, 0);
			int width2 = otherImage.GetKeyValueAsInteger(PdfNames.Width, 0);
			if (width1 != width2 || (width1 == width2 && width1 == 0))
			{
				return false;
			}

			int height1 = image.GetKeyValueAsInteger(PdfNames.Height, 0);
			int height2 = otherImage.GetKeyValueAsInteger(PdfNames.Height, 0);
			if (height1 != height2 || (height1 == height2 && height1 == 0))
			{
				return false;
			}

			int bpc1 = image.GetKeyValueAsInteger(PdfNames.BitsPerComponent, 0);
			int bpc2 = otherImage.GetKeyValueAsInteger(PdfNames.BitsPerComponent, 0);
			if (bpc1 != bpc2 || (bpc1 == bpc2 && bpc1 == 0))
			{
				return false;
			}

			string cs1 = image.GetKeyValueAsString(PdfNames.ColorSpace, "");
			string cs2 = otherImage.GetKeyValueAsString(PdfNames.ColorSpace, "");
			// When the colour space names differ or are both empty, the images can still match if
			// both have an ImageMask value other than "false".
			if (cs1 != cs2 || (cs1 == cs2 && cs1 == ""))
			{
				string im1 = image.GetKeyValueAsString(PdfNames.ImageMask, "false");
				string im2 = otherImage.GetKeyValueAsString(PdfNames.ImageMask, "false");
				if (im1 != im2 || (im1 == im2 && im1 == "false"))
				{
					return false;
				}
			}

			int length1 = image.GetKeyValueAsInteger(PdfNames.Length, 0);
			int length2 = otherImage.GetKeyValueAsInteger(PdfNames.Length, 0);
			if (length1 != length2 || (length1 == length2 && length1 == 0))
			{
				return false;
			}

			PdfBlockStream part = (PdfBlockStream)image.InternalStream;
			PdfBlockStream subject = (PdfBlockStream)otherImage.InternalStream;

			// Only the internal buffer lengths are compared here, so two images must hold the same
			// bytes in the same encoded form to merge.
			if (part.Length != subject.Length)
			{
				return false;
			}

			long count = part.Length;
			// The buffer is split into byte chunks. Both streams are assumed to be split at the
			// same sizes, because the index i walks the two lists together.
			List<byte[]> blocks = part.Blocks;
			List<byte[]> otherBlocks = subject.Blocks;

			int i = 0;
			while (count > 0)
			{
				// The last chunk may be only partly used. For example, with a length of 10 and
				// chunks of 4 bytes, the passes compare 4, then 4, then 2 bytes.
				int min = (int)Math.Min(count, blocks[i].Length);
				for (int j = 0; j < min; j++)
				{
					if (blocks[i][j] != otherBlocks[i][j])
					{
						return false;
					}
				}
				count -= min;
				i++;
			}


			PdfCosStream softMask = image[PdfNames.SMask] as PdfCosStream;
			PdfCosStream otherSoftMask = otherImage[PdfNames.SMask] as PdfCosStream;
			// Soft masks are compared by reference, not by content. Two images with no soft mask
			// match, but two images with separate equal masks do not.
			if (softMask != otherSoftMask)
			{
				return false;
			}

			return true;
		}
	}
}
