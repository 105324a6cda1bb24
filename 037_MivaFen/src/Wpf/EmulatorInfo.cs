/*
 * Converts points and rectangles between a page's PDF coordinates and a rotated visual space, and
 * maintains font and resource dictionaries. The visual space uses the crop box, or the media box
 * when no crop box is set; at rotation 0 its origin is the box's upper-left corner and y grows
 * downward. The page overloads only pick the box and rotation, the numeric overloads do the
 * arithmetic, and the rectangle converters build on the page overloads. UpdateEmbeddedFonts walks
 * a resource dictionary and its Form XObjects, writes font programs into font descriptors and
 * stamps each rewritten font with a version, so a later call with the same version can skip it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class EmulatorInfo
	{
		/// <summary>
		/// Builds a new point from the input's generator and currentManager fields and converts
		/// that copy, so the caller's point is left unchanged.
		/// </summary>
		internal static PdfPoint StandardToVisualPoint(PdfPoint point, PdfPage page)
		{
			PdfStandardRectangle pageBox = page.CropBox;
			if (pageBox == null)
			{
				pageBox = page.MediaBox;
			}
			PdfPoint visualPoint = new PdfPoint(point.generator, point.currentManager);
			StandardToVisualPoint(visualPoint, pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, page.Rotation);
			return visualPoint;
		}

		/// <summary>
		/// Rewrites the point in place. Example at rotation 0 with box (0, 0, 612, 792): generator
		/// 100 and currentManager 700 become 100 and 92. At rotation 90 the same point becomes 700
		/// and 100.
		/// </summary>
		internal static void StandardToVisualPoint(PdfPoint point, double llx, double lly, double urx, double ury, int rotation)
		{
			double x = 0;
			double y = 0;
			// A rotation not listed here, such as 45, leaves x and y at 0, so the point is moved
			// to (0, 0).
			switch (rotation)
			{
				case 0:
				{
					x = point.generator - llx;
					y = ury - point.currentManager;
					break;
				}
				case 90:
				case -270:
				{
					x = point.currentManager - lly;
					y = point.generator - llx;
					break;
				}
				case 180:
				case -180:
				{
					x = urx - point.generator;
					y = point.currentManager - lly;
					break;
				}
				case 270:
				case -90:
				{
					x = ury - point.currentManager;
					y = urx - point.generator;
					break;
				}
			}
			point.generator = x;
			point.currentManager = y;
		}

		internal static PdfPoint VisualToStandardPoint(PdfPoint point, PdfPage page)
		{
			PdfStandardRectangle pageBox = page.CropBox;
			if (pageBox == null)
			{
				pageBox = page.MediaBox;
			}
			double llx = pageBox.LLX;
			double lly = pageBox.LLY;
			double urx = pageBox.URX;
			double ury = pageBox.URY;
			int rotation = page.Rotation;
			return VisualToStandardPoint(point, llx, lly, urx, ury, rotation);
		}

		/// <summary>
		/// Returns a new point and leaves the input untouched. Example at rotation 0 with box (0,
		/// 0, 612, 792): visual (100, 92) gives standard (100, 700).
		/// </summary>
		internal static PdfPoint VisualToStandardPoint(PdfPoint point, double llx, double lly, double urx, double ury, int rotation)
		{
			double x = 0;
			double y = 0;
			switch (rotation)
			{
				case 0:
				{
					x = llx + point.X;
					y = ury - point.Y;
					break;
				}
				case 90:
				case -270:
				{
					x = llx + point.Y;
					y = lly + point.X;
					break;
				}
				case 180:
				case -180:
				{
					x = urx - point.X;
					y = lly + point.Y;
					break;
				}
				case 270:
				case -90:
				{
					x = urx - point.Y;
					y = ury - point.X;
					break;
				}
			}
			return new PdfPoint(x, y);
		}

		/// <summary>
		/// Rotation can swap or mirror the corners, so the left and top edges are the smaller
		/// coordinates and the sizes are absolute differences. This gives a non-negative width and
		/// height at any rotation.
		/// </summary>
		internal static PdfVisualRectangle StandardToVisualRectangle(PdfStandardRectangle rectangle, PdfPage page)
		{
			PdfPoint lowerLeft = StandardToVisualPoint(rectangle.LL, page);
			PdfPoint upperRight = StandardToVisualPoint(rectangle.UR, page);
			double left = Math.Min(lowerLeft.X, upperRight.X);
			double top = Math.Min(lowerLeft.Y, upperRight.Y);
			double width = Math.Abs(upperRight.X - lowerLeft.X);
			double height = Math.Abs(upperRight.Y - lowerLeft.Y);
			return new PdfVisualRectangle(left, top, width, height);
		}

		/// <summary>
		/// The two converted corners are passed on in the order they come out and are not
		/// reordered. At some rotations the first corner is therefore not the lower-left one.
		/// </summary>
		internal static PdfStandardRectangle VisualToStandardRectangle(PdfVisualRectangle rectangle, PdfPage page)
		{
			PdfPoint firstCorner = VisualToStandardPoint(new PdfPoint(rectangle.Left, rectangle.Top), page);
			PdfPoint secondCorner = VisualToStandardPoint(new PdfPoint(rectangle.Left + rectangle.Width, rectangle.Top + rectangle.Height), page);
			return new PdfStandardRectangle(firstCorner.X, firstCorner.Y, secondCorner.X, secondCorner.Y);
		}

		/// <summary>
		/// processedResources works as a visited set, keyed by the dictionary itself. version is
		/// compared with the stamp stored on each font, so a font stamped with the current version
		/// is not rebuilt.
		/// </summary>
		internal static void UpdateEmbeddedFonts(PdfCosDictionary resources, Dictionary<PdfCosDictionary, PdfCosDictionary> processedResources, int version)
		{
			if (processedResources.ContainsKey(resources))
			{
				return;
			}
			// The entry is recorded before any recursion, so a resource dictionary shared by
			// several Form XObjects, or reached again through them, is processed only once.
			processedResources[resources] = resources;
			PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
			if (fonts != null)
			{
				foreach (string key in fonts.Keys)
				{
					PdfCosName fontName = PdfNames.GetMatchingName(key);
					PdfCosDictionary fontDictionary = fonts[fontName] as PdfCosDictionary;
					if (fontDictionary != null)
					{
						AspectCollection fontData = fontDictionary[PdfCustomNames.parentAddress] as AspectCollection;
						if (fontData != null)
						{
							PdfCosNumber fontVersion = fontDictionary[PdfCustomNames.syncObjectLength] as PdfCosNumber;
							// A stamp equal to version means this font was already written for
							// this version, so it is skipped.
							if (fontVersion != null && fontVersion.Value == (double)version)
							{
								continue;
							}
							OtfFont otfFont = fontData.FreeStub as OtfFont;
							string str = fontDictionary.Change("Font", string.Empty);
							// Only when Change returns "FONT" for the Font entry is the Subtype
							// replaced with the value from PrintAddin.
							if (str == "FONT")
							{
								fontDictionary["Subtype"] = otfFont.PrintAddin();
							}
							// Only fonts whose ClosePage flag is set receive a new font program
							// and a version stamp. Other fonts are stamped neither here nor
							// anywhere else in this method.
							if (otfFont.ClosePage)
							{
								PdfBlockStream cidSetData = new PdfBlockStream();
								// cidSetData starts empty; a CIDSet stream is written further down
								// only if it holds bytes after this call.
								PdfBlockStream fontProgram = otfFont.CloseSelection(cidSetData);
								bool keepFontNames = otfFont.UnregisterStore;
								// When UnregisterStore is false, every BaseFont and FontName
								// prefix ending in '+' is replaced, in the font, its first
								// descendant and its descriptor.
								if (!keepFontNames)
								{
									ReplaceSubsetPrefix(fontDictionary, PdfNames.BaseFont);
								}
								PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
								// Composite fonts keep their descriptor in the first
								// DescendantFonts entry rather than in the font itself, so the
								// lookup falls back to it.
								if (fontDescriptor == null)
								{
									PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
									if (descendantFonts != null)
									{
										PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;
										if (descendantFont != null)
										{
											if (!keepFontNames)
											{
												ReplaceSubsetPrefix(descendantFont, PdfNames.BaseFont);
											}
											fontDescriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
										}
									}
								}
								if (fontDescriptor != null)
								{
									if (!keepFontNames)
									{
										ReplaceSubsetPrefix(fontDescriptor, PdfNames.FontName);
									}
									// The program goes into FontFile2 with a FlateDecode filter.
									// Length1 records fontProgram.Length, the length of the
									// program before HideCommand processes it.
									PdfCosStream fontFileStream = new PdfCosStream()
									{
										InternalStream = Filter.HideCommand(fontProgram)
									};
									fontFileStream[PdfNames.Filter] = PdfNames.FlateDecode;
									fontFileStream[PdfNames.Length1] = new PdfCosNumber((double)fontProgram.Length);
									fontDescriptor[PdfNames.FontFile2] = fontFileStream;
									if (cidSetData.Length > 0)
									{
										PdfCosStream cidSetStream = new PdfCosStream()
										{
											InternalStream = Filter.HideCommand(cidSetData)
										};
										cidSetStream[PdfNames.Filter] = PdfNames.FlateDecode;
										fontDescriptor[PdfNames.CIDSet] = cidSetStream;
									}
								}
								// The stamp is written even when no descriptor was found, so the
								// font is skipped on the next call with the same version.
								fontDictionary[PdfCustomNames.syncObjectLength] = new DirectoryConverter(version);
							}
						}
					}
				}
			}
			// Only Form XObjects carry their own Resources; each one found is processed
			// recursively, with the same visited set and version.
			PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
			if (xObjects != null)
			{
				string[] keys = xObjects.Keys;
				for (int i = 0; i < (int)keys.Length; i++)
				{
					PdfCosName xObjectName = PdfNames.GetMatchingName(keys[i]);
					PdfCosDictionary xObject = xObjects[xObjectName] as PdfCosDictionary;
					if (xObject != null && xObject.Change("Subtype", string.Empty) == "Form")
					{
						PdfCosDictionary formResources = xObject[PdfNames.Resources] as PdfCosDictionary;
						if (formResources != null)
						{
							UpdateEmbeddedFonts(formResources, processedResources, version);
						}
					}
				}
			}
		}

		/// <summary>
		/// Replaces everything up to and including the first '+' with "M". Example: "ABCDEF+Arial"
		/// becomes "MArial". A value without '+' is left as it is.
		/// </summary>
		private static void ReplaceSubsetPrefix(PdfCosDictionary dictionary, PdfCosName key)
		{
			string keyValueAsString = dictionary.GetKeyValueAsString(key, string.Empty);
			int separatorIndex = keyValueAsString.IndexOf('+');
			if (separatorIndex != -1)
			{
				keyValueAsString = string.Concat("M", keyValueAsString.Substring(separatorIndex + 1));
				dictionary[key] = new PdfCosName(keyValueAsString);
			}
		}

		/// <summary>
		/// Entries from firstResources are copied first and existing keys are never overwritten, so
		/// firstResources wins any name clash. secondResources only fills keys that are still
		/// missing. Either argument may be null.
		/// </summary>
		internal static PdfCosDictionary MergeResources(PdfCosDictionary firstResources, PdfCosDictionary secondResources)
		{
			PdfCosDictionary mergedResources = new PdfCosDictionary();
			EmulatorInfo.MergeResourceCategory("ExtGState", mergedResources, firstResources);
			EmulatorInfo.MergeResourceCategory("ColorSpace", mergedResources, firstResources);
			EmulatorInfo.MergeResourceCategory("Pattern", mergedResources, firstResources);
			EmulatorInfo.MergeResourceCategory("Shading", mergedResources, firstResources);
			EmulatorInfo.MergeResourceCategory("XObject", mergedResources, firstResources);
			EmulatorInfo.MergeResourceCategory("Font", mergedResources, firstResources);
			EmulatorInfo.MergeResourceCategory("ProcSet", mergedResources, firstResources);
			EmulatorInfo.MergeResourceCategory("ExtGState", mergedResources, secondResources);
			EmulatorInfo.MergeResourceCategory("ColorSpace", mergedResources, secondResources);
			EmulatorInfo.MergeResourceCategory("Pattern", mergedResources, secondResources);
			EmulatorInfo.MergeResourceCategory("Shading", mergedResources, secondResources);
			EmulatorInfo.MergeResourceCategory("XObject", mergedResources, secondResources);
			EmulatorInfo.MergeResourceCategory("Font", mergedResources, secondResources);
			EmulatorInfo.MergeResourceCategory("ProcSet", mergedResources, secondResources);
			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(new PdfCosName("PDF"));
			procSet.Add(new PdfCosName("Text"));
			procSet.Add(new PdfCosName("ImageB"));
			procSet.Add(new PdfCosName("ImageC"));
			// The four procedure-set names are stored under the key "PDF" of the merged
			// dictionary.
			mergedResources["PDF"] = procSet;
			return mergedResources;
		}

		/// <summary>
		/// As soon as the source has any value for the category, the target gets a dictionary for
		/// it. If that source value is not a dictionary, for example an array, the target category
		/// stays empty.
		/// </summary>
		private static void MergeResourceCategory(string category, PdfCosDictionary targetResources, PdfCosDictionary sourceResources)
		{
			if (sourceResources == null)
			{
				return;
			}
			if (sourceResources[category] == null)
			{
				return;
			}
			PdfCosName categoryName = PdfNames.GetMatchingName(category);
			PdfCosDictionary targetCategory = targetResources[categoryName] as PdfCosDictionary;
			if (targetCategory == null)
			{
				targetCategory = new PdfCosDictionary();
				targetResources[category] = targetCategory;
			}
			sourceResources = sourceResources[categoryName] as PdfCosDictionary;
			if (sourceResources != null)
			{
				foreach (string key in sourceResources.Keys)
				{
					// A key already present in the target is kept, which is how the earlier source
					// takes precedence.
					if (targetCategory[key] != null)
					{
						continue;
					}
					targetCategory[key] = sourceResources[key];
				}
			}
		}

		/// <summary>
		/// Returns the dictionary's own value if present; otherwise walks up the Parent chain and
		/// returns the first value found, or null at the top.
		/// </summary>
		internal static PdfCosObject GetInheritedValue(PdfCosDictionary dictionary, PdfCosName key)
		{
			PdfCosDictionary parent = null;
			PdfCosObject value = dictionary[key];
			if (value == null)
			{
				parent = dictionary[PdfNames.Parent] as PdfCosDictionary;
				while (parent != null)
				{
					value = parent[key];
					if (value != null)
					{
						break;
					}
					PdfCosDictionary nextParent = parent[PdfNames.Parent] as PdfCosDictionary;
					// A dictionary whose Parent is itself ends the walk with null instead of
					// looping forever.
					if (nextParent == parent)
					{
						value = null;
						break;
					}
					else
					{
						parent = nextParent;
					}
				}
			}
			return value;
		}

		/// <summary>
		/// Prefers an inherited CropBox array and falls back to an inherited MediaBox array. It
		/// returns null when neither is an array.
		/// </summary>
		internal static PdfCosArray GetPageBox(PdfCosDictionary page)
		{
			PdfCosObject cropBox = GetInheritedValue(page, PdfNames.CropBox);
			PdfCosArray pageBox = cropBox as PdfCosArray;
			if (pageBox == null)
			{
				pageBox = GetInheritedValue(page, PdfNames.MediaBox) as PdfCosArray;
			}
			return pageBox;
		}
	}
}
