/*
 * Collapses duplicate XObject streams across a document's pages so that repeated entries point to
 * one shared stream. Each SortPane overload builds its page list and passes each page's Resources
 * dictionary, when present, to MergeImages. One pool of kept streams and one set of visited nested
 * streams are shared across all pages. MergeImages replaces an entry with the first pooled stream
 * that AreImagesEqual accepts, or adds the entry to the pool, and recurses into nested streams
 * that carry their own Resources. The first occurrence in page order is the copy that survives.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Collections.Generic;
using System;

namespace MivaFen.Mono {
internal class EditorDictionary {
		internal EditorDictionary(){		}

		internal static void SortPane(AddinQueue document) {
			Dictionary<string, PdfCosStream> uniqueImages = new Dictionary<string, PdfCosStream>();
			HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();
			PdfCosDictionary pagesRoot = document.FindDisk[PdfNames.Pages] as PdfCosDictionary;
			// OpenAspect is cleared and ConnectAddin receives the Pages root before the loop
			// indexes OpenAspect, so the loop sees the page list as it stands after that call.
			document.OpenAspect.Clear();
			document.ConnectAddin(pagesRoot);
			for (int pageIndex = 0; pageIndex < document.OpenAspect.Count; pageIndex++) {
				PdfCosDictionary resources = document.OpenAspect[pageIndex][PdfNames.Resources] as PdfCosDictionary;
				if (resources != null) {
					MergeImages(resources, uniqueImages, visitedForms);
				}
			}
		}

		/// <summary>
		/// Same walk as the overload above, but the pages come straight from document.Pages, so no
		/// page list is rebuilt first.
		/// </summary>
		internal static void SortPane(PdfFixedDocument document) {
			Dictionary<string, PdfCosStream> uniqueImages = new Dictionary<string, PdfCosStream>();
			HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();
			for (int pageIndex = 0; pageIndex < document.Pages.Count; pageIndex++) {
				PdfCosDictionary resources = document.Pages[pageIndex].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
				if (resources != null) {
					MergeImages(resources, uniqueImages, visitedForms);
				}
			}
		}

		/// <summary>
		/// Rewrites one Resources dictionary's XObject entries in place. The pool and the visited
		/// set belong to the SortPane caller and are shared through recursion, so a match can come
		/// from any earlier page or nested resource.
		/// </summary>
		private static void MergeImages(PdfCosDictionary resources, Dictionary<string, PdfCosStream> uniqueImages, HashSet<PdfCosDictionaryContainer> visitedForms) {
			PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
			if (xObjects != null) {
				foreach (string xObjectKey in xObjects.Keys) {
					PdfCosStream xObject = xObjects[xObjectKey] as PdfCosStream;
					if (xObject != null) {
						string subtype = xObject.GetKeyValueAsString(PdfNames.Subtype, "");
						// Streams with this subtype are checked against every pooled stream in
						// turn, so the cost grows with the number of distinct streams already
						// kept.
						if (subtype == EmulatorEventArgs.EditComponent(12840)) {
							bool found = false;
							foreach (KeyValuePair<string, PdfCosStream> entry in uniqueImages) {
								if (AreImagesEqual(entry.Value, xObject)) {
									xObjects[xObjectKey] = entry.Value;
									found = true;
									break;
								}
							}
							if (!found) {
								// Keys are labels built from the pool size, so they never collide:
								// the third distinct stream gets suffix 2. Nothing looks streams
								// up by key; only the values are scanned.
								uniqueImages[EmulatorEventArgs.EditComponent(14745) + uniqueImages.Count.ToString()] = xObject;
							}
						}
						// Each nested stream of this subtype is descended into once, so a stream
						// reached from several places, or from itself, is not walked again.
						if (subtype == EmulatorEventArgs.EditComponent(14729)) {
							PdfCosDictionary formResources = xObject[PdfNames.Resources] as PdfCosDictionary;
							if (!visitedForms.Contains(xObject)) {
								visitedForms.Add(xObject);
								if (formResources != null) {
									MergeImages(formResources, uniqueImages, visitedForms);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks dictionary entries first and raw bytes last, so cheap mismatches return early. A
		/// missing or zero Width, Height, BitsPerComponent or Length on both sides counts as
		/// unequal, so streams lacking those entries are never merged.
		/// </summary>
		private static bool AreImagesEqual(PdfCosStream first, PdfCosStream second) {
			int firstWidth = first.FreeDisk(PdfNames.Width, 0);
			int secondWidth = second.FreeDisk(PdfNames.Width, 0);
			if (firstWidth != secondWidth || (firstWidth == secondWidth && firstWidth == 0)) {
				return false;
			}

			int firstHeight = first.FreeDisk(PdfNames.Height, 0);
			int secondHeight = second.FreeDisk(PdfNames.Height, 0);
			if (firstHeight != secondHeight || (firstHeight == secondHeight && firstHeight == 0)) {
				return false;
			}

			int firstBits = first.FreeDisk(PdfNames.BitsPerComponent, 0);
			int secondBits = second.FreeDisk(PdfNames.BitsPerComponent, 0);
			if (firstBits != secondBits || (firstBits == secondBits && firstBits == 0)) {
				return false;
			}

			string firstColorSpace = first.GetKeyValueAsString(PdfNames.ColorSpace, "");
			string secondColorSpace = second.GetKeyValueAsString(PdfNames.ColorSpace, "");
			// Color spaces must match and be non-empty. Otherwise the pair can pass only if both
			// share an ImageMask value other than the EditComponent(14750) default.
			if (firstColorSpace != secondColorSpace || (firstColorSpace == secondColorSpace && firstColorSpace == "")) {
				string firstImageMask = first.GetKeyValueAsString(PdfNames.ImageMask, EmulatorEventArgs.EditComponent(14750));
				string secondImageMask = second.GetKeyValueAsString(PdfNames.ImageMask, EmulatorEventArgs.EditComponent(14750));
				if (firstImageMask != secondImageMask || (firstImageMask == secondImageMask && firstImageMask == EmulatorEventArgs.EditComponent(14750))) {
					return false;
				}
			}

			int firstLength = first.FreeDisk(PdfNames.Length, 0);
			int secondLength = second.FreeDisk(PdfNames.Length, 0);
			if (firstLength != secondLength || (firstLength == secondLength && firstLength == 0)) {
				return false;
			}

			// Bytes are read from InternalStream as PdfBlockStream block lists, following the
			// first stream's block sizes and indexing the second's blocks at the same positions.
			// With 4096-byte blocks, a 10000-byte stream is checked as 4096, 4096, then 1808
			// bytes.
			PdfBlockStream firstData = (PdfBlockStream) first.InternalStream;
			PdfBlockStream secondData = (PdfBlockStream) second.InternalStream;
			if (firstData.Length != secondData.Length)
			{
				return false;
			}
			long remaining = firstData.Length;
			List<byte[]> firstBlocks = firstData.ClearAssistant;
			List<byte[]> secondBlocks = secondData.ClearAssistant;
			int blockIndex = 0;
			while (remaining > 0)
			{
				int count = (int) Math.Min(remaining, firstBlocks[blockIndex].Length);
				for (int byteIndex = 0; byteIndex < count; byteIndex++)
				{
					if (firstBlocks[blockIndex][byteIndex] != secondBlocks[blockIndex][byteIndex])
					{
						return false;
					}
				}
				remaining -= count;
				blockIndex++;
			}

			// Soft masks must pass the != comparison; both absent passes.
			PdfCosStream firstSoftMask = first[PdfNames.SMask] as PdfCosStream;
			PdfCosStream secondSoftMask = second[PdfNames.SMask] as PdfCosStream;
			if (firstSoftMask != secondSoftMask) {
				return false;
			}

			return true;
		}
	}
}
