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
	internal class FormManager
	{
		internal static void ConnectDatabase(PdfFixedDocument addressInstance)
		{
			var queryHeader = new Dictionary<string, PdfCosStream>();
			var currentCategory = new HashSet<PdfCosDictionaryContainer>();

			for (int i = 0; i < addressInstance.Pages.Count; i++)
			{
				PdfCosDictionary resources = addressInstance.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
				{
					DetachQueue(resources, queryHeader, currentCategory);
				}
			}
		}

		private static void DetachQueue(PdfCosDictionary addressInstance, Dictionary<string, PdfCosStream> queryHeader, HashSet<PdfCosDictionaryContainer> currentCategory)
		{
			PdfCosDictionary addressIndex = addressInstance[PdfNames.XObject] as PdfCosDictionary;
			if (addressIndex != null)
			{
				string[] addressVersion = addressIndex.Keys;
				foreach (string profileRevision in addressVersion)
				{
					PdfCosStream addressValue = addressIndex[profileRevision] as PdfCosStream;
					if (addressValue != null)
					{
						string startAction = addressValue.GetKeyValueAsString(PdfNames.Subtype, "");
						if (startAction == "/Image")
						{
							bool queryWindow = false;
							// Like colour spaces, images are matched by a linear scan over every
							// image kept so far, and each byte comparison can cover the whole
							// stream.
							foreach (var file in queryHeader)
							{
								if (ExtractWindow(file.Value, addressValue))
								{
									addressIndex[profileRevision] = file.Value;
									queryWindow = true;
									break;
								}
							}

							if (!queryWindow)
								queryHeader["Stream" + queryHeader.Count.ToString()] = addressValue;
						}
						// Streams that are neither images nor forms are left alone. Forms are
						// walked once, and the images inside them share the same pool.
						if (startAction == "/Form")
						{
							PdfCosDictionary resources = addressValue[PdfNames.Resources] as PdfCosDictionary;
							if (!currentCategory.Contains(addressValue))
							{
								currentCategory.Add(addressValue);
								if (resources != null)
								{
									DetachQueue(resources, queryHeader, currentCategory);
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
		private static bool ExtractWindow(PdfCosStream addressInstance, PdfCosStream queryHeader)
		{
			int width1 = addressInstance.GetKeyValueAsInteger(PdfNames.Width, 0);
			int width2 = queryHeader.GetKeyValueAsInteger(PdfNames.Width, 0);
			if (width1 != width2 || (width1 == width2 && width1 == 0))
			{
				return false;
			}

			int height1 = addressInstance.GetKeyValueAsInteger(PdfNames.Height, 0);
			int height2 = queryHeader.GetKeyValueAsInteger(PdfNames.Height, 0);
			if (height1 != height2 || (height1 == height2 && height1 == 0))
			{
				return false;
			}

			int bpc1 = addressInstance.GetKeyValueAsInteger(PdfNames.BitsPerComponent, 0);
			int bpc2 = queryHeader.GetKeyValueAsInteger(PdfNames.BitsPerComponent, 0);
			if (bpc1 != bpc2 || (bpc1 == bpc2 && bpc1 == 0))
			{
				return false;
			}

			string cs1 = addressInstance.GetKeyValueAsString(PdfNames.ColorSpace, "");
			string cs2 = queryHeader.GetKeyValueAsString(PdfNames.ColorSpace, "");
			// When the colour space names differ or are both empty, the images can still match if
			// both have an ImageMask value other than "false".
			if (cs1 != cs2 || (cs1 == cs2 && cs1 == ""))
			{
				string im1 = addressInstance.GetKeyValueAsString(PdfNames.ImageMask, "false");
				string im2 = queryHeader.GetKeyValueAsString(PdfNames.ImageMask, "false");
				if (im1 != im2 || (im1 == im2 && im1 == "false"))
				{
					return false;
				}
			}

			int length1 = addressInstance.GetKeyValueAsInteger(PdfNames.Length, 0);
			int length2 = queryHeader.GetKeyValueAsInteger(PdfNames.Length, 0);
			if (length1 != length2 || (length1 == length2 && length1 == 0))
			{
				return false;
			}

			PdfBlockStream part = (PdfBlockStream)addressInstance.InternalStream;
			PdfBlockStream subject = (PdfBlockStream)queryHeader.InternalStream;

			// Only the internal buffer lengths are compared here, so two images must hold the same
			// bytes in the same encoded form to merge.
			if (part.Length != subject.Length)
			{
				return false;
			}

			long count = part.Length;
			// The buffer is split into byte chunks. Both streams are assumed to be split at the
			// same sizes, because the index i walks the two lists together.
			List<byte[]> startReport = part.Blocks;
			List<byte[]> queryVersion = subject.Blocks;

			int i = 0;
			while (count > 0)
			{
				// The last chunk may be only partly used. For example, with a length of 10 and
				// chunks of 4 bytes, the passes compare 4, then 4, then 2 bytes.
				int min = (int)Math.Min(count, startReport[i].Length);
				for (int j = 0; j < min; j++)
				{
					if (startReport[i][j] != queryVersion[i][j])
					{
						return false;
					}
				}
				count -= min;
				i++;
			}


			PdfCosStream queryWindow = addressInstance[PdfNames.SMask] as PdfCosStream;
			PdfCosStream queryLog = queryHeader[PdfNames.SMask] as PdfCosStream;
			// Soft masks are compared by reference, not by content. Two images with no soft mask
			// match, but two images with separate equal masks do not.
			if (queryWindow != queryLog)
			{
				return false;
			}

			return true;
		}
	}
}
