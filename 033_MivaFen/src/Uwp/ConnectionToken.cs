using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Collections.Generic;

namespace MivaFen.Uwp
{
	// Class that replaces duplicate images in page and form resources with a single shared instance.
	internal class ConnectionToken
	{
		internal ConnectionToken()
		{
		}

		// Optimizes the resources in a PDF document.
		internal static void ConnectPlugin(WindowOptions document)
		{
			// Create the resource dictionary.
			Dictionary<string, PdfCosStream> _resourcesDictionary = new Dictionary<string, PdfCosStream>();

			// Create the visited set.
			HashSet<PdfCosDictionaryContainer> _visitedResourceContainers = new HashSet<PdfCosDictionaryContainer>();

			// Get the page collection.
			PdfCosDictionary _pageCollection = document.CloseOptions[PdfNames.Pages] as PdfCosDictionary;
			// The page list is rebuilt from the Pages tree so that every page is visited,
			// including ones not yet loaded.
			document.CloseGroup.Clear();
			document.CheckNode(_pageCollection);

			// Iterate over the pages.
			int _pageIndex = 0;
			while (_pageIndex < document.CloseGroup.Count)
			{
				// Get the resource dictionary for the page.
				PdfCosDictionary _resourceDictionary = document.CloseGroup[_pageIndex][PdfNames.Resources] as PdfCosDictionary;
				if (_resourceDictionary != null)
				{
					// Optimize the resources within the dictionary.
					MergeImages(_resourceDictionary, _resourcesDictionary, _visitedResourceContainers);
				}
				++_pageIndex;
			}
		}

		// Replaces duplicate images across the pages of a fixed document.
		internal static void ConnectPlugin(PdfFixedDocument document)
		{
			// Create a dictionary to store all the images of the document's pages.
			Dictionary<string, PdfCosStream> _resourcesDictionary = new Dictionary<string, PdfCosStream>();

			// Create a set to store the visited resources of the document's pages.
			HashSet<PdfCosDictionaryContainer> _visitedResourceContainers = new HashSet<PdfCosDictionaryContainer>();

			// Iterate through all the pages of the document.
			int _pageIndex = 0;
			while (_pageIndex < document.Pages.Count)
			{
				// Get the resources of the page.
				PdfCosDictionary _resourceDictionary = document.Pages[_pageIndex].CosDictionary[PdfNames.Resources] as PdfCosDictionary;

				if (_resourceDictionary != null)
				{
					// Merge the images of the page with the already collected ones.
					MergeImages(_resourceDictionary, _resourcesDictionary, _visitedResourceContainers);
				}
				++_pageIndex;
			}
		}

		// Replaces images in a resource dictionary with identical images seen before, recursing into form XObjects.
		private static void MergeImages(PdfCosDictionary resources,
			Dictionary<string, PdfCosStream> knownImages, HashSet<PdfCosDictionaryContainer> visitedContainers)
		{
			PdfCosDictionary _xObjects = resources[PdfNames.XObject] as PdfCosDictionary;

			if (_xObjects != null)
			{
				foreach (string _key in _xObjects.Keys)
				{
					PdfCosStream _stream = _xObjects[_key] as PdfCosStream;

					if (_stream != null)
					{
						string _subtype = _stream.GetKeyValueAsString(PdfNames.Subtype, "");

						// Only images are deduplicated; form XObjects are descended into below.
						if (_subtype == "/Image")
						{
							bool _imageCompared = false;

							// A linear scan over every known image, so the cost grows with pages
							// times distinct images. A match replaces the entry with the first
							// equal stream, leaving the duplicate unreferenced.
							foreach (KeyValuePair<string, PdfCosStream> _resourceImages in knownImages)
							{
								if (AreImagesEqual(_resourceImages.Value, _stream))
								{
									_xObjects[_key] = _resourceImages.Value;

									_imageCompared = true;
									break;
								}
							}

							if (!_imageCompared)
							{
								// The key is only a unique label; Count grows by one per entry, so
								// names never collide.
								knownImages["Im" + knownImages.Count.ToString()] = _stream;
							}
						}

						if (_subtype == "/Form")
						{
							PdfCosDictionary _resourceDictionary = _stream[PdfNames.Resources] as PdfCosDictionary;

							// A form shared by several pages, or one that refers to itself, is
							// walked only once, which also stops endless recursion.
							if (!visitedContainers.Contains(_stream))
							{
								bool _added = visitedContainers.Add(_stream);
								if (_resourceDictionary != null)
								{
									MergeImages(_resourceDictionary, knownImages, visitedContainers);
								}
							}
						}
					}
				}
			}
		}

		// Checks whether two image streams are identical.
		private static bool AreImagesEqual(PdfCosStream first, PdfCosStream second)
		{
			int _firstStreamWidth = first.JoinMenu(PdfNames.Width, 0);
			int _secondStreamWidth = second.JoinMenu(PdfNames.Width, 0);

			// A missing or zero width, height or bit depth never matches, so incomplete images are
			// never merged.
			if (_firstStreamWidth != _secondStreamWidth ||
				(_firstStreamWidth == _secondStreamWidth && _firstStreamWidth == 0))
				return false;

			int _firstStreamHeight = first.JoinMenu(PdfNames.Height, 0);
			int _secondStreamHeight = second.JoinMenu(PdfNames.Height, 0);

			if (_firstStreamHeight != _secondStreamHeight ||
				(_firstStreamHeight == _secondStreamHeight && _firstStreamHeight == 0))
				return false;

			int _firstStreamBitsPerComponent = first.JoinMenu(PdfNames.BitsPerComponent, 0);
			int _secondStreamBitsPerComponent = second.JoinMenu(PdfNames.BitsPerComponent, 0);

			if (_firstStreamBitsPerComponent != _secondStreamBitsPerComponent ||
				(_firstStreamBitsPerComponent == _secondStreamBitsPerComponent && _firstStreamBitsPerComponent == 0))
				return false;

			string _firstStreamColorSpace = first.GetKeyValueAsString(PdfNames.ColorSpace, "");
			string _secondStreamColorSpace = second.GetKeyValueAsString(PdfNames.ColorSpace, "");

			// Colour spaces that differ or are both absent still match only when both images have
			// the same ImageMask value other than false.
			if (_firstStreamColorSpace != _secondStreamColorSpace ||
				(_firstStreamColorSpace == _secondStreamColorSpace && _firstStreamColorSpace == ""))
			{
				string _firstStreamImageMask = first.GetKeyValueAsString(PdfNames.ImageMask, "false");
				string _secondStreamImageMask = second.GetKeyValueAsString(PdfNames.ImageMask, "false");

				if (_firstStreamImageMask != _secondStreamImageMask ||
					(_firstStreamImageMask == _secondStreamImageMask && _firstStreamImageMask == "false"))
					return false;
			}

			int _firstStreamLength = first.JoinMenu(PdfNames.Length, 0);
			int _secondStreamLength = second.JoinMenu(PdfNames.Length, 0);

			if (_firstStreamLength != _secondStreamLength ||
				(_firstStreamLength == _secondStreamLength && _firstStreamLength == 0))
				return false;

			// Assumes both streams hold their data in block-chunk form; any other stream type
			// throws.
			PdfBlockStream _firstStreamData = (PdfBlockStream)first.InternalStream;
			PdfBlockStream _secondStreamData = (PdfBlockStream)second.InternalStream;

			if (_firstStreamData.Length != _secondStreamData.Length)
				return false;

			long _streamChainLength = _firstStreamData.Length;

			List<byte[]> _firstStreamBytes = _firstStreamData.QuotePlugin;
			List<byte[]> _secondStreamBytes = _secondStreamData.QuotePlugin;

			int _streamChainIndex = 0;

			while (_streamChainLength > 0)
			{
				// Both buffers have equal total length and are assumed to be split into chunks of
				// the same sizes. For example, chunks of 4096 and 1000 bytes with length 5096
				// compare 4096 bytes and then 1000.
				int _bytesCount = (int)System.Math.Min(_streamChainLength, _firstStreamBytes[_streamChainIndex].Length);
				for (int _p = 0; _p < _bytesCount; ++_p)
				{
					if (_firstStreamBytes[_streamChainIndex][_p] != _secondStreamBytes[_streamChainIndex][_p])
						return false;
				}
				_streamChainLength -= _bytesCount;
				_streamChainIndex++;
			}

			PdfCosStream _firstMask = first[PdfNames.SMask] as PdfCosStream;
			PdfCosStream _secondMask = second[PdfNames.SMask] as PdfCosStream;

			// Soft masks must be the same object, not merely equal, so images with distinct but
			// identical masks stay separate.
			if (_firstMask != _secondMask)
				return false;

			return true;
		}
	}
}
