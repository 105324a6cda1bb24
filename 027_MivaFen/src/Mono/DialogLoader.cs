/*
 * Makes identical images share one stream object. The entry points walk each page's resources; the
 * FunctionTable one does so after clearing EditDisk and calling GenerateWindow with the Pages
 * entry. MergeImages swaps every image XObject that AreImagesEqual matches to an earlier one for
 * that earlier stream, and recurses once into each form XObject. The image table and the
 * visited-form set are shared across pages, so matches span the whole document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Mono
{
	internal class DialogLoader
	{
		internal DialogLoader()
		{ }

		internal static void RebuildXmlFile(FunctionTable source)
		{
			Dictionary<string, PdfCosStream> uniqueImages = new Dictionary<string,PdfCosStream>();
			HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();
			PdfCosDictionary pagesRoot = source.DeployPlugin[PdfNames.Pages] as PdfCosDictionary;
			source.EditDisk.Clear();
			source.GenerateWindow(pagesRoot);
			for (int i = 0; i < source.EditDisk.Count; ++i)
			{
				PdfCosDictionary resources = source.EditDisk[i][PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
				{
					MergeImages(resources, uniqueImages, visitedForms);
				}
			}
		}

		internal static void RebuildXmlFile(PdfFixedDocument document)
		{
			Dictionary<string, PdfCosStream> uniqueImages = new Dictionary<string, PdfCosStream>();
			HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();
			for (int i = 0; i < document.Pages.Count; ++i)
			{
				PdfCosDictionary resources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
				{
					MergeImages(resources, uniqueImages, visitedForms);
				}
			}
		}

		#region Helpers

		private static void MergeImages(PdfCosDictionary resources, Dictionary<string, PdfCosStream> uniqueImages, HashSet<PdfCosDictionaryContainer> visitedForms)
		{
			PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
			if (xObjects != null)
			{
				foreach (string key in xObjects.Keys)
				{
					PdfCosStream xObject = xObjects[key] as PdfCosStream;
					
					if (xObject != null)
					{
						string subtype = xObject.GetKeyValueAsString(PdfNames.Subtype, "");
						if (subtype == BookmarkList.ProcessBookmark(12840))
						{
							bool found = false;
							// The first match in the linear search wins. A new image is stored
							// under a prefix plus the current count, which stays distinct because
							// entries are only ever added.
							foreach (KeyValuePair<string, PdfCosStream> entry in uniqueImages)
							{
								if (AreImagesEqual(entry.Value, xObject))
								{
									xObjects[key] = entry.Value;
									found = true;
									break;
								}
							}

							if (!found)
							{
								uniqueImages[BookmarkList.ProcessBookmark(14745) + uniqueImages.Count.ToString()] = xObject;
							}

						}

						// This is checked separately from the image case. visitedForms keeps each
						// form from being merged more than once or recursing forever on a cycle.
						if (subtype == BookmarkList.ProcessBookmark(14729))
						{
							PdfCosDictionary formResources = xObject[PdfNames.Resources] as PdfCosDictionary;

							if (!visitedForms.Contains(xObject))
							{
								bool added = visitedForms.Add(xObject);

								if (formResources != null)
								{
									MergeImages(formResources, uniqueImages, visitedForms);
								}
							}
						}

					}
				}
			}
		}

		private static bool AreImagesEqual(PdfCosStream first, PdfCosStream second)
		{
			int first_width = first.ExtractToolbox(PdfNames.Width, 0);
			int second_width = second.ExtractToolbox(PdfNames.Width, 0);
			
			// Zero, the fallback value passed in, counts as no match even when both sides agree.
			// So images lacking Width, Height, BitsPerComponent or Length never merge.
			if (first_width != second_width || (first_width == second_width && first_width == 0))
				return false;

			int first_height = first.ExtractToolbox(PdfNames.Height, 0);
			int second_height = second.ExtractToolbox(PdfNames.Height, 0);

			if (first_height != second_height || (first_height == second_height && first_height == 0))
				return false;

			int first_bits_per_component = first.ExtractToolbox(PdfNames.BitsPerComponent, 0);
			int second_bits_per_component = second.ExtractToolbox(PdfNames.BitsPerComponent, 0);

			if (first_bits_per_component != second_bits_per_component || (first_bits_per_component == second_bits_per_component && first_bits_per_component == 0))
				return false;

			string first_color_space = first.GetKeyValueAsString(PdfNames.ColorSpace, "");
			string second_color_space = second.GetKeyValueAsString(PdfNames.ColorSpace, "");

			// Images whose color spaces differ, or are both empty, can still match only if both
			// carry the same ImageMask value and that value differs from the fallback used for a
			// missing entry.
			if (first_color_space != second_color_space || (first_color_space == second_color_space && first_color_space == ""))
			{
				var first_image_mask_flag = first.GetKeyValueAsString(PdfNames.ImageMask, BookmarkList.ProcessBookmark(14750));
				var second_image_mask_flag = second.GetKeyValueAsString(PdfNames.ImageMask, BookmarkList.ProcessBookmark(14750));

				if (first_image_mask_flag != second_image_mask_flag || (first_image_mask_flag == second_image_mask_flag && first_image_mask_flag == BookmarkList.ProcessBookmark(14750)))
					return false;
			}

			int first_length = first.ExtractToolbox(PdfNames.Length, 0);
			int second_length = second.ExtractToolbox(PdfNames.Length, 0);

			if (first_length != second_length || (first_length == second_length && first_length == 0))
				return false;

			// These casts throw InvalidCastException if either stream is not a PdfBlockStream.
			PdfBlockStream first_block_stream = (PdfBlockStream)first.InternalStream;
			PdfBlockStream second_block_stream = (PdfBlockStream)second.InternalStream;

			if (first_block_stream.Length != second_block_stream.Length)
				return false;

			long first_length_remaining = first_block_stream.Length;

			List<byte[]> first_blocks = first_block_stream.BuildNetwork;
			List<byte[]> second_blocks = second_block_stream.BuildNetwork;

			// Blocks are compared index by index, reading at most the bytes left in the first
			// stream. With 10 bytes left and a 4-byte block, 4 bytes are compared and 6 remain for
			// the next block.
			for (int block = 0; first_length_remaining > 0; block++)
			{
				int amount_to_read = (int)Math.Min(first_length_remaining, first_blocks[block].Length);

				for (int i = 0; i < amount_to_read; i++)
				{
					if (first_blocks[block][i] != second_blocks[block][i])
						return false;
				}

				first_length_remaining -= amount_to_read;
			}

			var first_soft_mask = first[PdfNames.SMask] as PdfCosStream;
			var second_soft_mask = second[PdfNames.SMask] as PdfCosStream;

			// The soft masks are compared with the != operator on the two objects rather than by
			// their content.
			if (first_soft_mask != second_soft_mask)
				return false;

			return true;
		}
		#endregion
	}
}
