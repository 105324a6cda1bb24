/*
 * Measures text for a composite font dictionary using widths and metrics taken from its first
 * descendant font. The constructor parses the descendant's W array into a map from character code
 * to width, reads its default width, and builds font metrics from the font descriptor.
 * GetCharWidth then answers from that map. ToggleAspect scales a descriptor value by Size on each
 * call. ToggleQueue writes text as a parenthesised byte string, sized at two bytes per character
 * of DisconnectNetwork's result.
 */
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
	class VectorCollection : PdfFont
	{
		/// <summary>
		/// Width per character code taken from the W array; codes absent here fall back to
		/// lastOutput.
		/// </summary>
		private Dictionary<int, int> rootLog;
		/// <summary>
		/// Default width taken from the descendant's DW entry; it stays 1000 when DW is absent or
		/// there is no descendant font.
		/// </summary>
		private int lastOutput;

		internal VectorCollection(PdfCosDictionary handlerHeader)
		{
			// Stored before UnregisterTreeNode runs, because that parsing reads the dictionary
			// through CosFont and fills rootLog.
			cosFont = handlerHeader;
			rootLog = new Dictionary<int, int>();
			lastOutput = 1000;
			UnregisterTreeNode();
		}

		internal override double ToggleAspect
		{
			get 
			{
				// The descriptor value is in thousandths of the font size. With Size 12 and a
				// value of 700, the result is 8.4. If the first key is missing or negative, the
				// second key is tried, then 750. With no descriptor, 750 is used directly.
				double rasterArray = 750.0;
				
				PdfCosDictionary descriptor = null;
				PdfCosArray descendantFonts = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
				descriptor = (descendantFonts?[0] as PdfCosDictionary)?[PdfNames.FontDescriptor] as PdfCosDictionary;
				if (descriptor == null)
				{
					return Size * rasterArray / 1000.0;
				}
		
				rasterArray = descriptor.OrderView(MemoryInfo.BatchBuildMethod(69291), -1.0);
				if (rasterArray < 0) 
				{
					rasterArray = descriptor.OrderView(MemoryInfo.BatchBuildMethod(69242), -1.0);
					if (rasterArray < 0) 
					{
						rasterArray = 750.0;
					}
				}

				return Size * rasterArray / 1000.0;
			}
		}

		internal override double HideDialog
		{
			get { return Size; }
		}

		internal override bool CopyDevice
		{
			get { return false; }
		}

		private void UnregisterTreeNode()
		{
			PdfCosDictionary cosFontDescriptor = null;
			PdfCosArray cosDescendantFonts = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
			if (cosDescendantFonts != null)
			{
				PdfCosDictionary cosCIDFont = cosDescendantFonts[0] as PdfCosDictionary;
				if (cosCIDFont != null)
				{
					// Only the first descendant font is read.
					lastOutput = cosCIDFont.AddQueue(PdfNames.DW, 1000);

					PdfCosArray cosWidths = cosCIDFont[PdfNames.W] as PdfCosArray;
					if (cosWidths != null)
					{
						PdfCosArray cosCharacterWidths = null;

						int count = cosWidths.Length;
						// W mixes two forms. In "c [w1 w2 ...]", each width goes to consecutive
						// codes starting at c. In "cFirst cLast w", one width goes to the whole
						// range. For example, [10 [500 600] 20 22 400] maps 10 to 500, 11 to 600,
						// and 20, 21 and 22 to 400.
						for (int i = 0; i + 1 < count; )
						{
							int charCode = (int)cosWidths.GetElementAsNumber(i);
							cosCharacterWidths = cosWidths[i + 1] as PdfCosArray;

							if (cosCharacterWidths != null)
							{
								int cosCharacterWidthsLength = cosCharacterWidths.Length;
								for (int index = 0; index < cosCharacterWidthsLength; index++)
								{
									long code = (long)charCode + index;
									// Codes outside the char range are skipped, because
									// GetCharWidth looks widths up by char.
									if (code < char.MinValue || code > char.MaxValue)
									{
										continue;
									}

									int width = (int)cosCharacterWidths.GetElementAsNumber(index);
									rootLog[(int)code] = width;
								}

								i += 2;
							}
							else 
							{
								// A range whose width is missing ends the parse.
								if (i + 2 >= count)
								{
									break;
								}

								int lastCharCode = (int)cosWidths.GetElementAsNumber(i + 1);
								int width = (int)cosWidths.GetElementAsNumber(i + 2);
								// The range is clamped to the char range; a reversed range adds
								// nothing.
								int firstCode = charCode < char.MinValue ? char.MinValue : charCode;
								int lastCode = lastCharCode > char.MaxValue ? char.MaxValue : lastCharCode;
								for (int index = firstCode; index <= lastCode; index++)
								{
									rootLog[index] = width;
								}

								i += 3;
							}
						}
					}

					cosFontDescriptor = cosCIDFont[PdfNames.FontDescriptor] as PdfCosDictionary;
				}
			}

			if (cosFontDescriptor != null)
			{
				// The first character of the descriptor string is dropped before the name is
				// mapped.
				string afmFontName = PathSite.SelectActivator(cosFontDescriptor.DetachIcon(MemoryInfo.BatchBuildMethod(69223), MemoryInfo.BatchBuildMethod(202)).Substring(1));
				PdfCosArray cosFontBBox = cosFontDescriptor[PdfNames.FontBBox] as PdfCosArray;
				if (cosFontBBox == null)
				{
					// A missing bounding box becomes all zeros, and each missing numeric entry
					// below defaults to 0.
					cosFontBBox = new PdfCosArray(new double[] { 0, 0, 0, 0 });
				}
				double fontFamilyClass = cosFontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69242), 0);
				double fontFlags = cosFontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69257), 0);
				double missingWidth = cosFontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69274), 0);
				double stemH = cosFontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69291), 0);
				double stemV = cosFontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69312), 0);
				double capHeight = cosFontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69329), 0);
				double xHeight = cosFontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69342), 0);
				double ascender = cosFontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69355), 0);
				double descender = cosFontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69374), 0);

				fontMetrics = new PdfFontMetrics(
					afmFontName,
					fontFamilyClass,
					fontFlags,
					missingWidth,
					stemH,
					stemV,
					capHeight,
					xHeight,
					ascender,
					descender,
					cosFontBBox.CloneView());
			}
		}

		internal override byte[] ToggleQueue(PdfEncoding handlerHeader, string timerID, double[] uriMap, bool reasonHeader)
		{
			byte[] charCodes = new byte[DisconnectNetwork(timerID).Length * 2 + 2];
			int lsi = EditorCollection.BuildPartition.SaveQueue(timerID, charCodes, 1);
			// The encoded bytes start at index 1, leaving the first and last slots for the
			// parentheses.
			charCodes[0] = (byte)'(';
			charCodes[charCodes.Length - 1] = (byte)')';
			return charCodes;
		}

		public override double GetCharWidth(char charCode)
		{
			// Falls back to the DW default when the code has no entry in rootLog.
			int width = lastOutput;
			if (!rootLog.TryGetValue((int)charCode, out width))
			{
				width = lastOutput;
			}

			return width;
		}
	}
}
