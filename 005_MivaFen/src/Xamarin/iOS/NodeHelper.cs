/*
 * Merges identical images across a document so that each repeated image is stored once. Both
 * FindView overloads walk the page Resources dictionaries and pass each one to EditConnection. Two
 * collections are shared for the whole run: a dictionary of the distinct images seen so far, and a
 * set of form XObjects already visited. EditConnection checks each image XObject against the known
 * images with OrderImage and points duplicate entries at the first matching stream. It also
 * descends into the resources of form XObjects.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Xamarin.iOS
{
	internal class NodeHelper
	{
		internal NodeHelper()
		{
		}

		/// <summary>
		/// Replaces duplicate images in the page resources with a single shared image.
		/// </summary>
		/// <param name="previousOutput">Document page collection.</param>
        internal static void FindView(MemoryEventArgs previousOutput)  
		{
			var containers = new Dictionary<string, PdfCosStream>();

			var objects = new HashSet<PdfCosDictionaryContainer>();

			var pagesDictionary = previousOutput.ClearActivator[PdfNames.Pages] as PdfCosDictionary;

			// The page list is cleared before EditIcon runs on the Pages dictionary, so the loop
			// below does not see entries left over from an earlier call.
			previousOutput.DisposeTextFile.Clear();

			previousOutput.EditIcon(pagesDictionary);

			for (int i = 0; i < previousOutput.DisposeTextFile.Count; i++)
			{
                var resourcesDictionary = previousOutput.DisposeTextFile[i][PdfNames.Resources] as PdfCosDictionary;

				if (resourcesDictionary != null)
				{
					EditConnection(resourcesDictionary, containers, objects);
				}
			}
		}

		/// <summary>
		/// Replaces duplicate images in the page resources with a single shared image.
		/// </summary>
		/// <param name="previousOutput">Document whose pages are processed.</param>
		internal static void FindView(PdfFixedDocument previousOutput)
		{
			// Unlike the other overload, pages are read straight from the document's Pages
			// collection.
			var containers = new Dictionary<string, PdfCosStream>();

			var objects = new HashSet<PdfCosDictionaryContainer>();

			for (int i = 0; i < previousOutput.Pages.Count; i++)
			{
				var resourcesDictionary = previousOutput.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;

				if (resourcesDictionary != null)
				{
					EditConnection(resourcesDictionary, containers, objects);
				}
			}
		}

		/// <summary>
		/// The resources dictionary is changed in place: an XObject entry may be swapped for a
		/// stream held in activeLock, which collects the distinct images found so far.
		/// </summary>
		private static void EditConnection(PdfCosDictionary previousOutput, Dictionary<string, PdfCosStream> activeLock, HashSet<PdfCosDictionaryContainer> lastNames)
		{
			PdfCosDictionary xObjectsDictionary = previousOutput[PdfNames.XObject] as PdfCosDictionary;
			//process xobjects
			if (xObjectsDictionary != null)
			{
				//get pdf object names
				foreach (string pdfObjectName in xObjectsDictionary.Keys)
				{
					PdfCosStream pdfObject = xObjectsDictionary[pdfObjectName] as PdfCosStream;

					if (pdfObject != null)
					{
						string pdfSubType = pdfObject.GetKeyValueAsString(PdfNames.Subtype, "");

						if (pdfSubType == "Image")
						{
							bool existing = false;
                            // Linear search: each image is compared against every distinct image
                            // found so far, on any page, and the first match wins.
                            foreach (var entry in activeLock)
							{
								if (OrderImage(entry.Value, pdfObject))
								{
									xObjectsDictionary[pdfObjectName] = entry.Value;
									existing = true;
									break;
								}
							}

                            if (!existing)
							{
                                // Keys run image0, image1 and so on, because Count grows by one
                                // per add and nothing is removed, so no key is overwritten.
                                activeLock["image" + activeLock.Count.ToString()] = pdfObject;
							}
						}

						if (pdfSubType == "Form")
						{
							PdfCosDictionary resourcesDictionary = pdfObject[PdfNames.Resources] as PdfCosDictionary;

							// The visited set stops a form used on many pages from being scanned
							// again. It also keeps forms that reference each other from recursing
							// forever.
							if (!lastNames.Contains(pdfObject))
							{
								bool added = lastNames.Add(pdfObject);

                                if (resourcesDictionary != null)
								{
                                    EditConnection(resourcesDictionary, activeLock, lastNames);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Two images count as the same only when every check below passes. A missing Width,
		/// Height, BitsPerComponent or Length reads as 0, and that counts as a mismatch even when
		/// both images lack it.
		/// </summary>
		private static bool OrderImage(PdfCosStream previousOutput, PdfCosStream activeLock)
		{
			//check width
			int previousOutputWidth = previousOutput.RemovePackage(PdfNames.Width, 0);
            int activeLockWidth = activeLock.RemovePackage(PdfNames.Width, 0);

            if (previousOutputWidth != activeLockWidth || (previousOutputWidth == activeLockWidth && previousOutputWidth == 0))
			{
				return false;
			}

			//check height
            int previousOutputHeight = previousOutput.RemovePackage(PdfNames.Height, 0);
            int activeLockHeight = activeLock.RemovePackage(PdfNames.Height, 0);

            if (previousOutputHeight != activeLockHeight || (previousOutputHeight == activeLockHeight && previousOutputHeight == 0))
			{
				return false;
			}

			//check bits per pixel
            int previousOutputBitsPerPixel = previousOutput.RemovePackage(PdfNames.BitsPerComponent, 0);
            int activeLockBitsPerPixel = activeLock.RemovePackage(PdfNames.BitsPerComponent, 0);

            if (previousOutputBitsPerPixel != activeLockBitsPerPixel || (previousOutputBitsPerPixel == activeLockBitsPerPixel && previousOutputBitsPerPixel == 0))
			{
				return false;
			}

			//check color space
            string previousOutputColorSpace = previousOutput.GetKeyValueAsString(PdfNames.ColorSpace, "");
            string activeLockColorSpace = activeLock.GetKeyValueAsString(PdfNames.ColorSpace, "");

            // If the color space names differ or both are empty, the images can still match, but
            // only when both carry the same ImageMask value other than the default false. For
            // example, two DeviceRGB images skip this block, while two images with no ColorSpace
            // both need ImageMask true.
            if (previousOutputColorSpace != activeLockColorSpace || (previousOutputColorSpace == activeLockColorSpace && previousOutputColorSpace == ""))
			{
                string previousOutputImageMask = previousOutput.GetKeyValueAsString(PdfNames.ImageMask, "false");
                string activeLockImageMask = activeLock.GetKeyValueAsString(PdfNames.ImageMask, "false");

                if (previousOutputImageMask != activeLockImageMask || (previousOutputImageMask == activeLockImageMask && previousOutputImageMask == "false"))
				{
					return false;
				}
			}

			//check length
            int previousOutputLength = previousOutput.RemovePackage(PdfNames.Length, 0);
            int activeLockLength = activeLock.RemovePackage(PdfNames.Length, 0);

            if (previousOutputLength != activeLockLength || (previousOutputLength == activeLockLength && previousOutputLength == 0))
			{
				return false;
			}

			//check image binary data
            PdfBlockStream previousOutputPdfStream = (PdfBlockStream)previousOutput.InternalStream;
            PdfBlockStream activeLockPdfStream = (PdfBlockStream)activeLock.InternalStream;

            if (previousOutputPdfStream.Length != activeLockPdfStream.Length)
			{
				return false;
			}

			long streamLength = previousOutputPdfStream.Length;

			List<byte[]> bufferVector1 = previousOutputPdfStream.ConnectVector;

			List<byte[]> bufferVector2 = activeLockPdfStream.ConnectVector;

			int byteBufferIndex = 0;

			while (streamLength > 0)
			{
				// Chunk sizes come from the first stream's buffer list, and the same index is read
				// in the second. For example, a 10000-byte stream in 4096-byte chunks compares
				// 4096, then 4096, then 1808 bytes.
				int bytesToCompare = (int)Math.Min(streamLength, bufferVector1[byteBufferIndex].Length);

				for (int byteIndex = 0; byteIndex < bytesToCompare; byteIndex++)
				{
					if (bufferVector1[byteBufferIndex][byteIndex] != bufferVector2[byteBufferIndex][byteIndex])
					{
						return false;
					}
				}

				streamLength -= bytesToCompare;

				byteBufferIndex += 1;
			}

			PdfCosStream previousOutputMaskImage = previousOutput[PdfNames.SMask] as PdfCosStream;
			PdfCosStream activeLockMaskImage = activeLock[PdfNames.SMask] as PdfCosStream;

			// Both images must refer to the same soft mask, or both must have none, since != on
			// two null values is false.
			if (previousOutputMaskImage != activeLockMaskImage)
			{
				return false;
			}

			return true;
		}
	}
}
