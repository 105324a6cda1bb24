/*
 * Provides low-level PDF helpers that share no state. Image opacity is applied by building or
 * rewriting an 8-bit DeviceGray soft mask, and small math helpers scale bytes, interpolate and
 * bound point sets. PdfNumberReader decodes big-endian font-table numbers into a caller-supplied
 * buffer. PageCoordinateHelper maps points and rectangles between page space and visual space
 * under the page rotation, with the rectangle mappings built on the point mappings. It also embeds
 * font programs, merges resource dictionaries and resolves page attributes inherited through
 * Parent links.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
	internal class SoftMaskBuilder
	{
		public SoftMaskBuilder()
		{
		}
		/// <summary>
		/// When the image has no mask, a new one of Width times Height samples is built, all at one
		/// level. When it has one, the decoded samples are rewritten instead. The level is 255
		/// times opacity rounded half up: 0.5 gives 128 and 1.0 gives 255.
		/// </summary>
		internal static void ApplyOpacity(PdfCosStream image, double opacity)
		{
			// A missing Width or Height reads as 0, which yields a mask with no samples.
			int num = image.HideIcon("/Width", 0);
			int num2 = image.HideIcon("/Height", 0);
			PdfCosStream pdfCosStream = image[PdfNames.SMask] as PdfCosStream;
			if (pdfCosStream == null)
			{
				PdfBlockStream outputStream = new PdfBlockStream();
				for (int i = 0; i < num * num2; i++)
				{
					outputStream.WriteByte((byte)(255.0 * opacity + 0.5));
				}
				pdfCosStream = new PdfCosStream();
				pdfCosStream[PdfNames.Width] = new PdfCosNumber(num);
				pdfCosStream[PdfNames.Height] = new PdfCosNumber(num2);
				pdfCosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
				pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
				pdfCosStream[PdfNames.Subtype] = PdfNames.Image;
				pdfCosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				pdfCosStream.InternalStream = Filter.Allocate(outputStream);
				pdfCosStream[PdfNames.Length] = new PdfCosNumber(pdfCosStream.Stream.Length);
				image[PdfNames.SMask] = pdfCosStream;
				return;
			}
			// A sample that Peek reports as nonzero takes the new level and a zero stays zero, so
			// hidden areas stay hidden.
			PdfStream pdfStream = pdfCosStream.DecodedStream;
			byte value = (byte)(255.0 * opacity + 0.5);
			for (int j = 0; j < pdfStream.Length; j++)
			{
				if (pdfStream.Peek() != 0)
				{
					pdfStream.WriteByte(value);
				}
				else
				{
					pdfStream.WriteByte(0);
				}
			}
			pdfCosStream.InternalStream = Filter.Allocate(pdfStream);
			pdfCosStream[PdfNames.Length] = new PdfCosNumber(pdfCosStream.Stream.Length);
		}
	}

	internal class GeometryHelper
	{
		public GeometryHelper()
		{
		}
		/// <summary>
		/// Approximates value times factor over 255 with rounding, using shifts instead of
		/// division. Because + binds tighter than &gt;&gt;, it computes (num + (num &gt;&gt; 8))
		/// &gt;&gt; 8. For 255 and 255: 65025 + 128 = 65153, adding 254 gives 65407, and shifting
		/// right by 8 gives 255.
		/// </summary>
		internal static int MultiplyAndDivideBy255(int value, int factor)
		{
			int num = value * factor + 128;
			return num + (num >> 8) >> 8;
		}
		/// <summary>
		/// Does not clamp, so an x outside x0..x1 extrapolates. For x = 5 between 0 and 10, with y
		/// running from 0 to 100, the result is 50. Equal x0 and x1 return y0 rather than dividing
		/// by zero.
		/// </summary>
		internal static double Interpolate(double x, double x0, double x1, double y0, double y1)
		{
			if (x0 == x1)
			{
				return y0;
			}
			if (y0 == y1)
			{
				return y0;
			}
			return y0 + (x - x0) * (y1 - y0) / (x1 - x0);
		}
		/// <summary>
		/// Left and top are the smallest X and Y. Because the start values are sentinels, an empty
		/// array gives left and top of 999999999 and width and height of -1999999998.
		/// </summary>
		internal static PdfVisualRectangle GetBounds(PdfPoint[] points)
		{
			double num = 999999999.0;
			double num2 = -999999999.0;
			double num3 = 999999999.0;
			double num4 = -999999999.0;
			for (int i = 0; i < points.Length; i++)
			{
				PdfPoint pdfPoint = points[i];
				if (pdfPoint.X < num)
				{
					num = pdfPoint.X;
				}
				if (pdfPoint.X > num2)
				{
					num2 = pdfPoint.X;
				}
				if (pdfPoint.Y < num3)
				{
					num3 = pdfPoint.Y;
				}
				if (pdfPoint.Y > num4)
				{
					num4 = pdfPoint.Y;
				}
			}
			return new PdfVisualRectangle(num, num3, num2 - num, num4 - num3);
		}
	}
}

namespace MivaFen.Services
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfNumberReader
	{
		public PdfNumberReader()
		{
		}
		public static int ReadByte(Stream stream)
		{
			return stream.ReadByte();
		}
		/// <summary>
		/// The top two bits form a signed integer part and the low 14 bits a fraction over 16384.
		/// 0x7000 gives 1 + 12288/16384 = 1.75. For 0xC000 the top bits are 3; bit 2 is set, so OR
		/// with 65534 yields 0xFFFF, which is -1 as a short.
		/// </summary>
		public static double ReadF2Dot14(Stream stream, byte[] buffer)
		{
			ushort num = ReadUShort(stream, buffer);
			ushort num2 = (ushort)((int)num >> 14);
			if ((num2 & 2) == 2)
			{
				num2 |= 65534;
			}
			double num3 = (float)(num & 16383) / 16384f;
			return (short)num2 + num3;
		}
		/// <summary>
		/// Reinterprets the same bits, so FF FF FF FF gives 4294967295 rather than -1.
		/// </summary>
		public static uint ReadUInt(Stream stream, byte[] buffer)
		{
			return (uint)ReadInt(stream, buffer);
		}
		/// <summary>
		/// The buffer needs room for four bytes, joined most significant first: 00 01 80 00 gives
		/// 98304.
		/// </summary>
		public static int ReadInt(Stream stream, byte[] buffer)
		{
			stream.Read(buffer, 0, 4);
			return (int)buffer[0] << 24 | (int)buffer[1] << 16 | (int)buffer[2] << 8 | (int)buffer[3];
		}
		public static uint ReadUInt24(Stream stream, byte[] buffer)
		{
			int num = stream.Read(buffer, 0, 3);
			return (uint)((int)buffer[0] << 16 | (int)buffer[1] << 8 | (int)buffer[2]);
		}
		public static double ReadFixed(Stream stream, byte[] buffer)
		{
			// The 16.16 fixed value is read as signed and then divided. For example, 0x00018000
			// gives 1.5.
			return (float)ReadInt(stream, buffer) / 65536f;
		}
		public static ushort ReadUShort(Stream stream, byte[] buffer)
		{
			int num = stream.Read(buffer, 0, 2);
			return (ushort)((int)buffer[0] << 8 | (int)buffer[1]);
		}
		/// <summary>
		/// Reinterprets the unsigned value, so 0xFFFE becomes -2.
		/// </summary>
		public static short ReadShort(Stream stream, byte[] buffer)
		{
			return (short)ReadUShort(stream, buffer);
		}
	}
}

namespace MivaFen.Uwp
{
	internal class PageCoordinateHelper
	{
		public PageCoordinateHelper()
		{
		}
		/// <summary>
		/// Converts a copy, because the overload below changes the point it is given in place.
		/// </summary>
		internal static PdfPoint ToVisualPoint(PdfPoint point, PdfPage page)
		{
			PdfStandardRectangle pdfStandardRectangle = page.CropBox;
			if (pdfStandardRectangle == null)
			{
				pdfStandardRectangle = page.MediaBox;
			}
			PdfPoint pdfPoint = new PdfPoint(point.versionID, point.lastData);
			ToVisualPoint(pdfPoint, pdfStandardRectangle.LLX, pdfStandardRectangle.LLY, pdfStandardRectangle.URX, pdfStandardRectangle.URY, page.Rotation);
			return pdfPoint;
		}
		/// <summary>
		/// Writes the result back through versionID and lastData. With box 0,0,612,792 and rotation
		/// 0, (100, 700) becomes (100, 92), since the second value is measured down from ury. Each
		/// negative rotation is handled like its positive equivalent. Any rotation outside the
		/// listed cases leaves both values 0.
		/// </summary>
		internal static void ToVisualPoint(PdfPoint point, double llx, double lly, double urx, double ury, int rotation)
		{
			double num = 0.0;
			double num2 = 0.0;
			switch (rotation)
			{
				case -270:
				case 90:
					num = point.lastData - lly;
					num2 = point.versionID - llx;
					break;
				case -180:
				case 180:
					num = urx - point.versionID;
					num2 = point.lastData - lly;
					break;
				case -90:
				case 270:
					num = ury - point.lastData;
					num2 = urx - point.versionID;
					break;
				case 0:
					num = point.versionID - llx;
					num2 = ury - point.lastData;
					break;
			}
			point.versionID = num;
			point.lastData = num2;
		}
		internal static PdfPoint ToStandardPoint(PdfPoint point, PdfPage page)
		{
			PdfStandardRectangle pdfStandardRectangle = page.CropBox;
			if (pdfStandardRectangle == null)
			{
				pdfStandardRectangle = page.MediaBox;
			}
			double lLX = pdfStandardRectangle.LLX;
			double lLY = pdfStandardRectangle.LLY;
			double uRX = pdfStandardRectangle.URX;
			double uRY = pdfStandardRectangle.URY;
			int rotation = page.Rotation;
			return ToStandardPoint(point, lLX, lLY, uRX, uRY, rotation);
		}
		/// <summary>
		/// Inverts the mapping above for each listed rotation: with the same box, (100, 92) maps
		/// back to (100, 700). Unlisted rotations give (0, 0), and the result is a new point.
		/// </summary>
		internal static PdfPoint ToStandardPoint(PdfPoint point, double llx, double lly, double urx, double ury, int rotation)
		{
			double num = 0.0;
			double num2 = 0.0;
			switch (rotation)
			{
				case -270:
				case 90:
					num = llx + point.Y;
					num2 = lly + point.X;
					break;
				case -180:
				case 180:
					num = urx - point.X;
					num2 = lly + point.Y;
					break;
				case -90:
				case 270:
					num = urx - point.Y;
					num2 = ury - point.X;
					break;
				case 0:
					num = llx + point.X;
					num2 = ury - point.Y;
					break;
			}
			return new PdfPoint(num, num2);
		}
		/// <summary>
		/// Under rotation the mapped lower-left corner can land on any side, so Min and Abs keep
		/// width and height non-negative.
		/// </summary>
		internal static PdfVisualRectangle ToVisualRectangle(PdfStandardRectangle rectangle, PdfPage page)
		{
			PdfPoint pdfPoint = ToVisualPoint(rectangle.LL, page);
			PdfPoint pdfPoint2 = ToVisualPoint(rectangle.UR, page);
			double left = System.Math.Min(pdfPoint.X, pdfPoint2.X);
			double top = System.Math.Min(pdfPoint.Y, pdfPoint2.Y);
			double width = System.Math.Abs(pdfPoint2.X - pdfPoint.X);
			double height = System.Math.Abs(pdfPoint2.Y - pdfPoint.Y);
			return new PdfVisualRectangle(left, top, width, height);
		}
		internal static PdfStandardRectangle ToStandardRectangle(PdfVisualRectangle rectangle, PdfPage page)
		{
			PdfPoint pdfPoint = ToStandardPoint(new PdfPoint(rectangle.Left, rectangle.Top), page);
			PdfPoint pdfPoint2 = ToStandardPoint(new PdfPoint(rectangle.Left + rectangle.Width, rectangle.Top + rectangle.Height), page);
			// The constructor reorders the two corners, so LLX and LLY never exceed URX and URY.
			return new PdfStandardRectangle(pdfPoint.X, pdfPoint.Y, pdfPoint2.X, pdfPoint2.Y);
		}
		/// <summary>
		/// Recurses into the Resources of each Form XObject. visited holds each dictionary already
		/// handled, so shared or cyclic resources are processed once per map. A font is handled
		/// only when its colorInitialized entry is a DialogDesigner and its reasonHeader number is
		/// missing or differs from version.
		/// </summary>
		internal static void EmbedFonts(PdfCosDictionary resources, Dictionary<PdfCosDictionary, PdfCosDictionary> visited, int version)
		{
			if (visited.ContainsKey(resources))
			{
				return;
			}
			visited[resources] = resources;
			PdfCosDictionary pdfCosDictionary = resources[PdfNames.Font] as PdfCosDictionary;
			if (pdfCosDictionary != null)
			{
				string[] keys = pdfCosDictionary.Keys;
				for (int i = 0; i < keys.Length; i++)
				{
					PdfCosName matchingName = PdfNames.GetMatchingName(keys[i]);
					PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[matchingName] as PdfCosDictionary;
					if (pdfCosDictionary2 != null)
					{
						DialogDesigner fontHolder = pdfCosDictionary2[PdfCustomNames.colorInitialized] as DialogDesigner;
						if (fontHolder != null)
						{
							PdfCosNumber pdfCosNumber = pdfCosDictionary2[PdfCustomNames.reasonHeader] as PdfCosNumber;
							if (pdfCosNumber == null || pdfCosNumber.Value != (double)version)
							{
								OtfFont otfFont = fontHolder.PublishMethod as OtfFont;
								string a = pdfCosDictionary2.JoinForm("/Encoding", "");
								if (a == "/Identity-H")
								{
									pdfCosDictionary2["/ToUnicode"] = otfFont.HideIcon();
								}
								// FormatForm returns the font program; pdfBlockStream, passed in
								// empty, becomes CIDSet data if it ends up non-empty. When
								// SplitAssistant is false, the subset tag is stripped from every
								// BaseFont and FontName this method touches.
								if (otfFont.BuildAction)
								{
									PdfBlockStream pdfBlockStream = new PdfBlockStream();
									PdfBlockStream pdfBlockStream2 = otfFont.FormatForm(pdfBlockStream);
									bool flag = otfFont.SplitAssistant;
									if (!flag)
									{
										RemoveSubsetPrefix(pdfCosDictionary2, PdfNames.BaseFont);
									}
									// The descriptor is looked for on the font and then on the
									// first DescendantFonts entry. If neither has one, no font
									// file is written, but version is still recorded.
									PdfCosDictionary pdfCosDictionary3 = pdfCosDictionary2[PdfNames.FontDescriptor] as PdfCosDictionary;
									if (pdfCosDictionary3 == null)
									{
										PdfCosArray pdfCosArray = pdfCosDictionary2[PdfNames.DescendantFonts] as PdfCosArray;
										if (pdfCosArray != null)
										{
											PdfCosDictionary pdfCosDictionary4 = pdfCosArray[0] as PdfCosDictionary;
											if (pdfCosDictionary4 != null)
											{
												if (!flag)
												{
													RemoveSubsetPrefix(pdfCosDictionary4, PdfNames.BaseFont);
												}
												pdfCosDictionary3 = (pdfCosDictionary4[PdfNames.FontDescriptor] as PdfCosDictionary);
											}
										}
									}
									if (pdfCosDictionary3 != null)
									{
										if (!flag)
										{
											RemoveSubsetPrefix(pdfCosDictionary3, PdfNames.FontName);
										}
										PdfCosStream pdfCosStream = new PdfCosStream();
										pdfCosStream.InternalStream = Filter.Allocate(pdfBlockStream2);
										pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
										// Length1 is the program's length before Filter.Allocate.
										pdfCosStream[PdfNames.Length1] = new PdfCosNumber(pdfBlockStream2.Length);
										pdfCosDictionary3[PdfNames.FontFile2] = pdfCosStream;
										if (pdfBlockStream.Length > 0L)
										{
											PdfCosStream pdfCosStream2 = new PdfCosStream();
											pdfCosStream2.InternalStream = Filter.Allocate(pdfBlockStream);
											pdfCosStream2[PdfNames.Filter] = PdfNames.FlateDecode;
											pdfCosDictionary3[PdfNames.CIDSet] = pdfCosStream2;
										}
									}
									// Recorded only for fonts whose BuildAction is true.
									pdfCosDictionary2[PdfCustomNames.reasonHeader] = new SelectionProvider(version);
								}
							}
						}
					}
				}
			}
			PdfCosDictionary pdfCosDictionary5 = resources[PdfNames.XObject] as PdfCosDictionary;
			if (pdfCosDictionary5 != null)
			{
				string[] keys2 = pdfCosDictionary5.Keys;
				PdfCosName pdfCosName = null;
				for (int j = 0; j < keys2.Length; j++)
				{
					pdfCosName = PdfNames.GetMatchingName(keys2[j]);
					PdfCosDictionary pdfCosDictionary6 = pdfCosDictionary5[pdfCosName] as PdfCosDictionary;
					if (pdfCosDictionary6 != null && pdfCosDictionary6.JoinForm("/Subtype", "") == "/Form")
					{
						PdfCosDictionary pdfCosDictionary7 = pdfCosDictionary6[PdfNames.Resources] as PdfCosDictionary;
						if (pdfCosDictionary7 != null)
						{
							EmbedFonts(pdfCosDictionary7, visited, version);
						}
					}
				}
			}
		}
		/// <summary>
		/// Drops everything up to the first '+' and restores a leading '/', so '/ABCDEF+Arial'
		/// becomes '/Arial'. Values without a '+' are left unchanged.
		/// </summary>
		private static void RemoveSubsetPrefix(PdfCosDictionary dictionary, PdfCosName key)
		{
			string keyValueAsString = dictionary.GetKeyValueAsString(key, "");
			int num = keyValueAsString.IndexOf("+");
			if (num != -1)
			{
				keyValueAsString = "/" + keyValueAsString.Substring(num + 1);
				dictionary[key] = new PdfCosName(keyValueAsString);
			}
		}
		/// <summary>
		/// first is merged before second and existing names are never replaced, so where both
		/// define a name in a category, first's entry is kept. ProcSet is always the fixed
		/// four-name array.
		/// </summary>
		internal static PdfCosDictionary MergeResources(PdfCosDictionary first, PdfCosDictionary second)
		{
			PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
			MergeResources("/Font", pdfCosDictionary, first);
			MergeResources("/XObject", pdfCosDictionary, first);
			MergeResources("/ExtGState", pdfCosDictionary, first);
			MergeResources("/Shading", pdfCosDictionary, first);
			MergeResources("/Pattern", pdfCosDictionary, first);
			MergeResources("/Properties", pdfCosDictionary, first);
			MergeResources("/ColorSpace", pdfCosDictionary, first);
			MergeResources("/Font", pdfCosDictionary, second);
			MergeResources("/XObject", pdfCosDictionary, second);
			MergeResources("/ExtGState", pdfCosDictionary, second);
			MergeResources("/Shading", pdfCosDictionary, second);
			MergeResources("/Pattern", pdfCosDictionary, second);
			MergeResources("/Properties", pdfCosDictionary, second);
			MergeResources("/ColorSpace", pdfCosDictionary, second);
			PdfCosArray pdfCosArray = new PdfCosArray();
			pdfCosArray.Add(new PdfCosName("/Pdf"));
			pdfCosArray.Add(new PdfCosName("/Text"));
			pdfCosArray.Add(new PdfCosName("/ImageB"));
			pdfCosArray.Add(new PdfCosName("/ImageC"));
			pdfCosDictionary["/ProcSet"] = pdfCosArray;
			return pdfCosDictionary;
		}
		/// <summary>
		/// Only names target lacks are added. A null source or a missing category adds nothing. A
		/// category that is present but is not a dictionary still leaves an empty subdictionary in
		/// target.
		/// </summary>
		private static void MergeResources(string category, PdfCosDictionary target, PdfCosDictionary source)
		{
			if (source == null)
			{
				return;
			}
			if (source[category] == null)
			{
				return;
			}
			PdfCosName matchingName = PdfNames.GetMatchingName(category);
			PdfCosDictionary pdfCosDictionary = target[matchingName] as PdfCosDictionary;
			if (pdfCosDictionary == null)
			{
				pdfCosDictionary = new PdfCosDictionary();
				target[category] = pdfCosDictionary;
			}
			source = (source[matchingName] as PdfCosDictionary);
			if (source != null)
			{
				string[] keys = source.Keys;
				for (int i = 0; i < keys.Length; i++)
				{
					string text = keys[i];
					if (pdfCosDictionary[text] == null)
					{
						pdfCosDictionary[text] = source[text];
					}
				}
			}
		}
		/// <summary>
		/// Returns the page's own value, or else the first one found walking up Parent links, or
		/// else null. seen holds each ancestor already checked.
		/// </summary>
		internal static PdfCosObject GetInheritedValue(PdfCosDictionary page, PdfCosName key)
		{
			PdfCosObject pdfCosObject = page[key];
			if (pdfCosObject == null)
			{
				PdfCosDictionary pdfCosDictionary = page[PdfNames.Parent] as PdfCosDictionary;
				HashSet<PdfCosDictionary> seen = new HashSet<PdfCosDictionary>();
				while (pdfCosDictionary != null)
				{
					pdfCosObject = pdfCosDictionary[key];
					if (pdfCosObject != null)
					{
						break;
					}
					seen.Add(pdfCosDictionary);
					PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.Parent] as PdfCosDictionary;
					// This catches any Parent chain that returns to a node already visited.
					if (seen.Contains(pdfCosDictionary2))
					{
						pdfCosObject = null;
						break;
					}
					pdfCosDictionary = pdfCosDictionary2;
				}
			}
			return pdfCosObject;
		}
		/// <summary>
		/// Falls back to the inherited MediaBox when no CropBox array is found, and returns null if
		/// neither is an array.
		/// </summary>
		internal static PdfCosArray GetPageBox(PdfCosDictionary page)
		{
			PdfCosArray pdfCosArray = GetInheritedValue(page, PdfNames.CropBox) as PdfCosArray;
			if (pdfCosArray == null)
			{
				pdfCosArray = (GetInheritedValue(page, PdfNames.MediaBox) as PdfCosArray);
			}
			return pdfCosArray;
		}
	}
}
