/*
 * Builds a composite font's PDF dictionary from static tables in DeploymentDictionary, chosen by
 * the font type and by a family index equal to the type divided by four. After each build,
 * SplitDisk reads the descriptor back out of that dictionary to produce the font metrics. Glyph
 * widths are fixed by character code. The text encoders write each character code as its high and
 * low byte, adding spacing adjustments for explicit positions or for justified spaces.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Xamarin.iOS
{
	internal class VectorInvoker : PdfFont
	{
		// Fields
		private AssistantFactory fontType;

		// Properties
		internal AssistantFactory DetachDialog
		{
			get
			{
				return this.fontType;
			}
			set
			{
				// Rebuilds only on a real change. The dictionary is rebuilt before SplitDisk
				// because SplitDisk reads the metrics back out of it.
				if (value != this.fontType)
				{
					this.fontType = value;
					this.cosFont = this.CloneStub();
					this.SplitDisk();
				}
			}
		}

		// Methods
		internal VectorInvoker(PdfStandardFontFace standardFontFace, double size)
		{
			int faceValue = (int)standardFontFace;
			// Standard faces map to font types by subtracting 100, so face value 105 becomes type
			// 5, which is family 1.
			this.fontType = (AssistantFactory)(faceValue - 100);
			base.Size = size;
			this.cosFont = this.CloneStub();
			this.SplitDisk();
		}

		internal VectorInvoker(AssistantFactory fontType, double size)
		{
			this.fontType = fontType;
			base.Size = size;
			this.cosFont = this.CloneStub();
			this.SplitDisk();
		}

		internal VectorInvoker(PdfCosDictionary fontDictionary)
		{
			// fontType keeps its default here, so EnableXmlFile reads the family 0 table. The
			// dictionary needs a DescendantFonts array whose first entry holds a FontDescriptor
			// dictionary, because SplitDisk reads it through that path.
			this.cosFont = fontDictionary;
			this.SplitDisk();
		}

		public override double GetCharWidth(char charCode)
		{
			return this.LoadDevice(charCode);
		}

		internal double LoadDevice(char charCode)
		{
			// Widths are in thousandths of the font size: at size 12, a code below 256 has width 6
			// and any other code has width 12.
			if (charCode < 256)
			{
				return 500d;
			}
			return 1000d;
		}

		private PdfCosDictionaryContainer CloneStub()
		{
			int fontIndex = (int)this.fontType;
			// Four consecutive font types share one family's tables, so type 6 uses family 1,
			// while the font names come from keywordsAvailable for each type.
			int familyIndex = fontIndex / 4;
			PdfCosDictionary style = new PdfCosDictionary();
			style[PdfNames.Panose] = new PdfCosString(DeploymentDictionary.lastUserData[familyIndex][3]);
			PdfCosDictionaryContainer descriptor = new PdfCosDictionaryContainer();
			descriptor[PdfNames.Type] = PdfNames.FontDescriptor;
			descriptor[PdfNames.FontName] = new PdfCosName(DeploymentDictionary.keywordsAvailable[fontIndex]);
			descriptor[PdfNames.Flags] = new PdfCosNumber(DeploymentDictionary.propStoreHeader[familyIndex]);
			descriptor[PdfNames.FontBBox] = new DeploymentTree(DeploymentDictionary.parentData[familyIndex]);
			descriptor[PdfNames.ItalicAngle] = new PdfCosNumber(DeploymentDictionary.filterID[familyIndex][0]);
			descriptor[PdfNames.Ascent] = new PdfCosNumber(DeploymentDictionary.filterID[familyIndex][1]);
			descriptor[PdfNames.Descent] = new PdfCosNumber(DeploymentDictionary.filterID[familyIndex][2]);
			descriptor[PdfNames.Leading] = new PdfCosNumber(DeploymentDictionary.filterID[familyIndex][3]);
			descriptor[PdfNames.CapHeight] = new PdfCosNumber(DeploymentDictionary.filterID[familyIndex][4]);
			descriptor[PdfNames.XHeight] = new PdfCosNumber(DeploymentDictionary.filterID[familyIndex][5]);
			descriptor[PdfNames.StemV] = new PdfCosNumber(DeploymentDictionary.filterID[familyIndex][6]);
			descriptor[PdfNames.StemH] = new PdfCosNumber(DeploymentDictionary.filterID[familyIndex][7]);
			descriptor[PdfNames.AvgWidth] = new PdfCosNumber(DeploymentDictionary.filterID[familyIndex][8]);
			descriptor[PdfNames.MaxWidth] = new PdfCosNumber(DeploymentDictionary.filterID[familyIndex][9]);
			descriptor[PdfNames.MissingWidth] = new PdfCosNumber(DeploymentDictionary.filterID[familyIndex][10]);
			descriptor[PdfNames.Style] = style;
			PdfCosDictionary systemInfo = new PdfCosDictionary();
			systemInfo[PdfNames.Registry] = new PdfCosString(DeploymentDictionary.lastUserData[familyIndex][0]);
			systemInfo[PdfNames.Ordering] = new PdfCosString(DeploymentDictionary.lastUserData[familyIndex][1]);
			systemInfo[PdfNames.Supplement] = new DeploymentTree(DeploymentDictionary.lastUserData[familyIndex][2]);
			// The descendant font carries the descriptor and a default width of 1000. The Type0
			// font built below wraps it as the single DescendantFonts entry, which is the layout
			// SplitDisk reads.
			PdfCosDictionaryContainer descendantFont = new PdfCosDictionaryContainer();
			descendantFont[PdfNames.Type] = PdfNames.Font;
			descendantFont[PdfNames.Subtype] = PdfNames.CIDFontType2;
			descendantFont[PdfNames.BaseFont] = new PdfCosName(DeploymentDictionary.keywordsAvailable[fontIndex]);
			descendantFont[PdfNames.CIDSystemInfo] = systemInfo;
			descendantFont[PdfNames.FontDescriptor] = descriptor;
			descendantFont[PdfNames.W] = new DeploymentTree(DeploymentDictionary.handlerCollection[familyIndex]);
			descendantFont[PdfNames.DW] = new PdfCosNumber(1000d);
			PdfCosDictionaryContainer font = new PdfCosDictionaryContainer();
			font[PdfNames.Type] = PdfNames.Font;
			font[PdfNames.Subtype] = PdfNames.Type0;
			font[PdfNames.Encoding] = new PdfCosName(DeploymentDictionary.namesCount[familyIndex]);
			font[PdfNames.BaseFont] = new PdfCosName(DeploymentDictionary.keywordsAvailable[fontIndex]);
			PdfCosArray descendantFonts = new PdfCosArray();
			descendantFonts.Add(descendantFont);
			font[PdfNames.DescendantFonts] = descendantFonts;
			return font;
		}

		private void SplitDisk()
		{
			PdfCosDictionary descriptor = ((CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.FontDescriptor] as PdfCosDictionary;
			// The name read from the descriptor has its first character dropped before
			// ActivityCollection.AddIcon processes it.
			string fontName = ActivityCollection.AddIcon(descriptor.SaveAction(DirectoryOptions.FreeControl(66059), DirectoryOptions.FreeControl(131)).Substring(1));
			PdfCosArray boundingBox = descriptor[PdfNames.FontBBox] as PdfCosArray;
			if (boundingBox == null)
			{
				DeploymentTree boxText = descriptor[PdfNames.FontBBox] as DeploymentTree;
				if (boxText != null)
				{
					string[] parts = boxText.DisposeStream.Split(new char[]
					{
						' ',
						'[',
						']'
					}, StringSplitOptions.RemoveEmptyEntries);
					// The text is used only when it splits into exactly four parts once spaces and
					// brackets are removed. A part that fails to parse becomes 0, because TryParse
					// sets its out value to 0.
					if (parts.Length == 4)
					{
						boundingBox = new PdfCosArray();
						double value = 0d;
						for (int i = 0; i < parts.Length; i++)
						{
							double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
							boundingBox.Add(new PdfCosNumber(value));
						}
					}
				}
			}
			if (boundingBox == null)
			{
				// Without a usable box, the metrics fall back to a box of 0, 0, 1000, 1000.
				boundingBox = new PdfCosArray(new double[]
				{
					0d,
					0d,
					1000d,
					1000d
				});
			}
			double capHeight = descriptor.BatchBuildTemplate(DirectoryOptions.FreeControl(66078), 0d);
			double Xheight = descriptor.BatchBuildTemplate(DirectoryOptions.FreeControl(66093), 0d);
			double ascender = descriptor.BatchBuildTemplate(DirectoryOptions.FreeControl(66110), 0d);
			double descender = descriptor.BatchBuildTemplate(DirectoryOptions.FreeControl(66127), 0d);
			double leading = descriptor.BatchBuildTemplate(DirectoryOptions.FreeControl(66148), 0d);
			double averageWidth = descriptor.BatchBuildTemplate(DirectoryOptions.FreeControl(66165), 0d);
			double maxWidth = descriptor.BatchBuildTemplate(DirectoryOptions.FreeControl(66178), 0d);
			double missingWidth = descriptor.BatchBuildTemplate(DirectoryOptions.FreeControl(66191), 0d);
			double extraMetric = descriptor.BatchBuildTemplate(DirectoryOptions.FreeControl(66210), 0d);
			this.fontMetrics = new PdfFontMetrics(fontName, capHeight, Xheight, ascender, descender, leading, averageWidth, maxWidth, missingWidth, extraMetric, boundingBox.ShowFile());
		}

		internal override double EnableXmlFile
		{
			get
			{
				int familyIndex = (int)this.fontType / 4;
				// Index 4 of the family row is the value CloneStub writes as CapHeight, scaled
				// from thousandths to the font size: a table value of 700 at size 12 gives 8.4.
				return base.Size * DeploymentDictionary.filterID[familyIndex][4] / 1000d;
			}
		}

		internal override double FindQueue
		{
			get
			{
				return base.Size;
			}
		}

		internal override bool DisposeTextFile
		{
			get
			{
				return false;
			}
		}

		protected internal override int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
		{
			int length = text.Length;
			int index = 0;
			int lastIndex = 0;
			int lastSpace = 0;
			int lineBreak = -1;
			double lineWidth = 0d;
			int result = 0;
			char[] separator = new char[]
			{
				' ',
				'\r',
				'\n'
			};
			// Adds each character's scaled width until the next character would overflow the width
			// or a CR or LF is met. lastIndex equals index whenever the loop stops on width, and
			// index equals length when every character fits.
			while (index < length)
			{
				lastIndex = index;
				if (text[index] == ' ')
				{
					lastSpace = index;
				}
				if (text[index] == '\r' || text[index] == '\n')
				{
					lineBreak = index;
					break;
				}
				double charWidth = this.GetCharWidth(text[index]);
				double scaledWidth = charWidth * base.Size / 1000d;
				if (lineWidth + scaledWidth > width)
				{
					break;
				}
				lineWidth += scaledWidth;
				index++;
			}
			// A line break is counted in the result so that the next line starts after it: with
			// enough width, text ab followed by LF and then cd gives 3.
			if (lineBreak == index)
			{
				result = lineBreak + 1;
			}
			else if (lastIndex == index || index == length)
			{
				// At size 10 with width 12, the text abc fits a and b (5 + 5) but c would reach
				// 15, so the result is 2, which can cut a word. A first character wider than the
				// width gives 0.
				result = index;
			}
			else if (lastIndex == 0)
			{
				if (lastSpace == 0)
				{
					int separatorIndex = text.IndexOfAny(separator, lastSpace);
					if (separatorIndex == -1)
					{
						result = text.Length;
					}
					else
					{
						result = separatorIndex + 1;
					}
				}
				else
				{
					result = lastSpace + 1;
				}
			}
			else
			{
				result = lastIndex + 1;
			}
			return result;
		}

		internal override byte[] DetachTemplate(PdfEncoding encoding, string text, double[] positions, bool flag)
		{
			byte[] result;
			if (positions == null || positions.Length == 0)
			{
				StringBuilder stringBuilder = new StringBuilder(DirectoryOptions.FreeControl(26011));
				for (int i = 0; i < text.Length; i++)
				{
					int code = (int)text[i];
					stringBuilder.AppendFormat(CultureInfo.InvariantCulture, DirectoryOptions.FreeControl(66229), new object[]
					{
						code >> 8 & 255,
						code & 255
					});
				}
				stringBuilder.Append(DirectoryOptions.FreeControl(26014));
				result = encoding.FormatBookmark(stringBuilder.ToString());
			}
			else
			{
				StringBuilder positionedBuilder = new StringBuilder();
				positionedBuilder.Append(DirectoryOptions.FreeControl(26011));
				double previousPosition = positions[0];
				for (int j = 0; j < text.Length; j++)
				{
					// Only characters that have a matching entry in positions get adjustments;
					// later characters follow at their natural advance.
					if (j > 0 && j < positions.Length)
					{
						double advance = base.Size * this.GetCharWidth(text[j - 1]) / 1000d;
						double position = positions[j];
						// A NaN position means the natural spot after the previous character, so
						// no adjustment is written and tracking continues from that spot.
						if (double.IsNaN(position))
						{
							position = previousPosition + advance;
						}
						else
						{
							positionedBuilder.Append(DirectoryOptions.FreeControl(26014));
							// The gap between the wanted and the natural position is converted to
							// thousandths of the font size and negated. At size 10, previous
							// position 0 and an advance of 5, a position of 7 gives -200. The run
							// is closed before the value and reopened after it.
							double val = -(position - previousPosition - advance) * 1000d / base.Size;
							positionedBuilder.AppendFormat(CultureInfo.InvariantCulture, DirectoryOptions.FreeControl(66258), val);
							positionedBuilder.Append(DirectoryOptions.FreeControl(26011));
						}
						previousPosition = position;
					}
					int code = (int)text[j];
					positionedBuilder.AppendFormat(CultureInfo.InvariantCulture, DirectoryOptions.FreeControl(66229), new object[]
					{
						code >> 8 & 255,
						code & 255
					});
				}
				positionedBuilder.Append(DirectoryOptions.FreeControl(26014));
				result = encoding.FormatBookmark(positionedBuilder.ToString());
			}
			return result;
		}

		internal override byte[] UpdateIcon(string text, double width, bool flag)
		{
			int spaceCount = 0;
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == ' ')
				{
					spaceCount++;
				}
			}
			string str = "";
			if (spaceCount > 0)
			{
				// Spreads the leftover width evenly over the spaces in thousandths of the font
				// size: width 100, width 80 from HideReference, 4 spaces and size 10 give 500 per
				// space.
				double spacing = 1000d * (width - base.HideReference(text)) / (double)spaceCount / base.Size;
				str = string.Format(CultureInfo.InvariantCulture, DirectoryOptions.FreeControl(66281), new object[]
				{
					spacing
				});
			}
			StringBuilder stringBuilder = new StringBuilder(DirectoryOptions.FreeControl(26011));
			for (int j = 0; j < text.Length; j++)
			{
				if (text[j] == ' ')
				{
					// The spacing string goes before each space's code, and it stays empty when
					// the text has no spaces.
					stringBuilder.Append(str);
				}
				int code = (int)text[j];
				stringBuilder.AppendFormat(CultureInfo.InvariantCulture, DirectoryOptions.FreeControl(66229), new object[]
				{
					code >> 8 & 255,
					code & 255
				});
			}
			stringBuilder.Append(DirectoryOptions.FreeControl(26014));
			// Encodes with EmulatorQueue.DeleteXmlFile rather than with an encoding passed in by
			// the caller.
			return EmulatorQueue.DeleteXmlFile.FormatBookmark(stringBuilder.ToString());
		}
	}
}
