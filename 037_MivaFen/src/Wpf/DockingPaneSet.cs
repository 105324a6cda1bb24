using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	// Represents pane set.
	internal class DockingPaneSet
	{
		/// <summary>
		/// Quotes point in PDF coordinates to point in view coordinates.
		/// </summary>
		/// <param name="point">Point in PDF coordinates.</param>
		/// <param name="page">Page that context the point.</param>
		/// <returns>translated point in view coordinates</returns>
		internal static PdfPoint QuoteAction(PdfPoint point, PdfPage page)
		{
			PdfStandardRectangle cropBox = page.CropBox;

			// Pages without a crop box fall back to the media box, so the result matches what the
			// page shows.
			if (cropBox == null)
			{
				// page does not contain crop box then let's use media box.
				cropBox = page.MediaBox;
			}

			// A copy is taken because the overload below overwrites the point it is given, and the
			// caller's point must stay unchanged.
			PdfPoint quotedPoint = new PdfPoint(point.logPosition, point.managerInitialized);
			DockingPaneSet.QuoteAction(quotedPoint, cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY, page.Rotation);

			return quotedPoint;
		}

		/// <summary>
		/// Quotes point in PDF coordinates to point in view coordinates.
		/// </summary>
		/// <param name="point">Point in PDF coordinates which will hold the translated point in view coordinates.</param>
		/// <param name="llx">LLX coordinate of page crop box.</param>
		/// <param name="lly">LLY coordinate of page crop box.</param>
		/// <param name="urx">URX coordinate of page crop box.</param>
		/// <param name="ury">URY coordinate of page crop box.</param>
		/// <param name="rotation">Page rotation.</param>
		internal static void QuoteAction(PdfPoint point, double llx, double lly, double urx, double ury, int rotation)
		{
			double viewX = 0;
			double viewY = 0;

			// Rotation must be one of 0, ±90, ±180 or ±270. Any other value falls to the default
			// branch and the point becomes (0, 0). Example with crop box (0, 0, 612, 792) and
			// point (100, 700): rotation 0 gives (100, 92), and rotation 90 gives (700, 100).
			switch (rotation)
			{
				case 0:
					viewX = point.logPosition - llx;
					viewY = ury - point.managerInitialized;
					break;

				case 90:
				case -270:
					viewX = point.managerInitialized - lly;
					viewY = point.logPosition - llx;
					break;

				case 180:
				case -180:
					viewX = urx - point.logPosition;
					viewY = point.managerInitialized - lly;
					break;

				case 270:
				case -90:
					viewX = ury - point.managerInitialized;
					viewY = urx - point.logPosition;
					break;

				default:
					break;
			}

			// Both values are written only after both have been computed, since each formula reads
			// the original coordinates.
			point.logPosition = viewX;
			point.managerInitialized = viewY;
		}

		/// <summary>
		/// Searches point on page.
		/// </summary>
		/// <param name="point">Point.</param>
		/// <param name="page">Page.</param>
		/// <returns>Translated point.</returns>
		internal static PdfPoint SearchEditor(PdfPoint point, PdfPage page)
		{
			PdfStandardRectangle cropBox = page.CropBox;

			if (cropBox == null)
			{
				cropBox = page.MediaBox;
			}

			double llX = cropBox.LLX;
			double llY = cropBox.LLY;
			double urX = cropBox.URX;
			double urY = cropBox.URY;
			int rotation = page.Rotation;

			return SearchEditor(point, llX, llY, urX, urY, rotation);
		}

		/// <summary>
		/// Unquotes point in view coordinates to point in PDF coordinates.
		/// </summary>
		/// <param name="point">Point in view coordinates.</param>
		/// <param name="llx">LLX coordinate of page crop box.</param>
		/// <param name="lly">LLY coordinate of page crop box.</param>
		/// <param name="urx">URX coordinate of page crop box.</param>
		/// <param name="ury">URY coordinate of page crop box.</param>
		/// <param name="rotation">Page rotation.</param>
		/// <returns>translated point in pdf coordinates</returns>
		internal static PdfPoint SearchEditor(PdfPoint point, double llx, double lly, double urx, double ury, int rotation)
		{
			double pdfX = 0;
			double pdfY = 0;

			// This is the inverse of QuoteAction for the same box and rotation. Example at
			// rotation 90 with llx = lly = 0: view point (700, 100) maps back to PDF point (100,
			// 700).
			switch (rotation)
			{
				case 0:
					pdfX = llx + point.X;
					pdfY = ury - point.Y;
					break;

				case 90:
				case -270:
					pdfX = llx + point.Y;
					pdfY = lly + point.X;
					break;

				case 180:
				case -180:
					pdfX = urx - point.X;
					pdfY = lly + point.Y;
					break;

				case 270:
				case -90:
					pdfX = urx - point.Y;
					pdfY = ury - point.X;
					break;

				default:
					break;
			}

			return new PdfPoint(pdfX, pdfY);
		}

		/// <summary>
		/// Quotes rectangle in PDF coordinates to view rectangle.
		/// </summary>
		/// <param name="rectangle">Rectangle in PDF coordinates.</param>
		/// <param name="page">Page that context the rectangle.</param>
		/// <returns>Translated rectangle in view coordinates.</returns>
		internal static PdfVisualRectangle SortAddin(PdfStandardRectangle rectangle, PdfPage page)
		{
			PdfPoint quoteLL = DockingPaneSet.QuoteAction(rectangle.LL, page);
			PdfPoint quoteUR = DockingPaneSet.QuoteAction(rectangle.UR, page);

			// Rotation can swap which corner comes first, so the rectangle is rebuilt from the
			// minimum position and the absolute size.
			double left = Math.Min(quoteLL.X, quoteUR.X);
			double top = Math.Min(quoteLL.Y, quoteUR.Y);
			double width = Math.Abs(quoteUR.X - quoteLL.X);
			double height = Math.Abs(quoteUR.Y - quoteLL.Y);

			return new PdfVisualRectangle(left, top, width, height);
		}

		/// <summary>
		/// Unquotes rectangle in view coordinates to PDF rectangle.
		/// </summary>
		/// <param name="rectangle">Rectangle in view coordinates.</param>
		/// <param name="page">Page that context the rectangle.</param>
		/// <returns>Translated rectangle in PDF coordinates.</returns>
		internal static PdfStandardRectangle CopyAddin(PdfVisualRectangle rectangle, PdfPage page)
		{
			PdfPoint locationPoint = DockingPaneSet.SearchEditor(new PdfPoint(rectangle.Left, rectangle.Top), page);
			PdfPoint bottomRightPoint = DockingPaneSet.SearchEditor(new PdfPoint(rectangle.Left + rectangle.Width, rectangle.Top + rectangle.Height), page);

			// With rotation the corners can arrive swapped, for example at rotation 0 the y of
			// locationPoint is larger. The rectangle is built from them exactly as they are.
			return new PdfStandardRectangle(locationPoint.X, locationPoint.Y, bottomRightPoint.X, bottomRightPoint.Y);
		}

		/// <summary>
		/// Walks a resource dictionary and rebuilds every embedded font whose subset has changed,
		/// then recurses into form XObjects that carry their own resources. processed is keyed on
		/// the dictionary itself, so a resource set shared by several pages or forms is handled
		/// once per call, and a form that reaches itself again ends the recursion.
		/// </summary>
		internal static void ProcessSelection(PdfCosDictionary resources, Dictionary<PdfCosDictionary, PdfCosDictionary> processed, int updateId)
		{
			if (processed.ContainsKey(resources))
			{
				// prevent recursive loop
				return;
			}

			// The entry is recorded before any work so that a nested XObject pointing back here
			// returns at once.
			processed[resources] = resources;
			PdfCosDictionary fontResources = resources[PdfNames.Font] as PdfCosDictionary;

			if (fontResources != null)
			{
				var fontResourceKeys = fontResources.Keys;

				foreach (var fontResourceKey in fontResourceKeys)
				{
					PdfCosName fontResourceName = PdfNames.GetMatchingName(fontResourceKey);
					PdfCosDictionary font = fontResources[fontResourceName] as PdfCosDictionary;

					if (font != null)
					{
						CommandEventArgs graphicFont = font[PdfCustomNames.pathHeader] as CommandEventArgs;

						if (graphicFont != null)
						{
							// The font is stamped with updateId after a rebuild, so a font already
							// handled under this same id is skipped, even when it is reached
							// through a different resource dictionary.
							PdfCosNumber lastUpdateId = font[PdfCustomNames.firstWindow] as PdfCosNumber;

							if (lastUpdateId != null)
							{
								if (lastUpdateId.Value == updateId)
								{
									continue;
								}
							}

							OtfFont otfFont = graphicFont.CleanWindow as OtfFont;

							if (font.ReduceStore(FunctionContext.SearchEditor(24851), String.Empty) == FunctionContext.SearchEditor(24870))
							{
								font[FunctionContext.SearchEditor(24893)] = otfFont.ClonePane();
							}

							// Fonts that don't need a new subset keep their current program and
							// get no updateId stamp.
							if (otfFont.BuildResource)
							{
								var cidSetStream = new PdfBlockStream();
								var updatedFont = otfFont.RebuildTextFile(cidSetStream);

								var isVertical = otfFont.DetachOutline;

								if (isVertical == false)
								{
									// The base name is rewritten only for horizontal fonts, and
									// the same rule applies to the descendant font and the
									// descriptor below.
									ReplaceNamePrefix(font, PdfNames.BaseFont);
								}

								PdfCosDictionary fontDescriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
								// if it's a type0 font the font descriptor for this font is in the decendnet font.

								if (fontDescriptor == null)
								{
									// A font with no descriptor of its own uses the one on its
									// first descendant font; only index 0 is read.
									var descendantFonts = font[PdfNames.DescendantFonts] as PdfCosArray;

									if (descendantFonts != null)
									{
										var descendantFont = descendantFonts[0] as PdfCosDictionary;

										if (descendantFont != null)
										{
											if (isVertical == false)
											{
												ReplaceNamePrefix(descendantFont, PdfNames.BaseFont);
											}

											fontDescriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
										}
									}
								}

								if (fontDescriptor != null)
								{
									if (isVertical == false)
									{
										ReplaceNamePrefix(fontDescriptor, PdfNames.FontName);
									}

									var fontProgram = new PdfCosStream();
									// The program is stored compressed, while Length1 holds the
									// length of updatedFont before compression.
									fontProgram.InternalStream = Filter.SelectControl(updatedFont);
									fontProgram[PdfNames.Filter] = PdfNames.FlateDecode;
									fontProgram[PdfNames.Length1] = new PdfCosNumber(updatedFont.Length);
									fontDescriptor[PdfNames.FontFile2] = fontProgram;

									// A CIDSet is written only when the rebuild filled the stream.
									// An empty stream leaves any existing CIDSet entry in place.
									if (cidSetStream.Length > 0)
									{
										var cidSet = new PdfCosStream();
										cidSet.InternalStream = Filter.SelectControl(cidSetStream);
										cidSet[PdfNames.Filter] = PdfNames.FlateDecode;
										fontDescriptor[PdfNames.CIDSet] = cidSet;
									}
								}

								// This stamp is what lets a later call with the same updateId skip
								// this font.
								font[PdfCustomNames.firstWindow] = new ProjectAttribute(updateId);
							}
						}
					}
				}
			}

			PdfCosDictionary xObject = resources[PdfNames.XObject] as PdfCosDictionary;

			if (xObject != null)
			{
				var xObjectKeys = xObject.Keys;
				PdfCosName xObjectKeyName = null;

				for (int i = 0, length = xObjectKeys.Length; i < length; i++)
				{
					xObjectKeyName = PdfNames.GetMatchingName(xObjectKeys[i]);
					PdfCosDictionary xObjectItem = xObject[xObjectKeyName] as PdfCosDictionary;

					if (xObjectItem != null)
					{
						// Only XObjects whose checked value matches are searched for nested
						// resources; other XObjects are ignored.
						if (xObjectItem.ReduceStore(FunctionContext.SearchEditor(510), String.Empty) == FunctionContext.SearchEditor(14802))
						{
							PdfCosDictionary xObjectResources = xObjectItem[PdfNames.Resources] as PdfCosDictionary;

							if (xObjectResources != null)
							{
								DockingPaneSet.ProcessSelection(xObjectResources, processed, updateId);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Keeps only the text after the first occurrence of the separator and puts a fixed string
		/// in front of it. Names without the separator are left as they are.
		/// </summary>
		private static void ReplaceNamePrefix(PdfCosDictionary dictionary, PdfCosName key)
		{
			string fontName = dictionary.GetKeyValueAsString(key, String.Empty);
			int index = fontName.IndexOf(FunctionContext.SearchEditor(24914));

			if (index != -1)
			{
				fontName = FunctionContext.SearchEditor(202) + fontName.Substring(index + 1);
				dictionary[key] = new PdfCosName(fontName);
			}
		}

		/// <summary>
		/// Merges two resource dictionaries into a new resource dictionary.
		/// </summary>
		/// <param name="firstResources">First resource dictionary.</param>
		/// <param name="secondResources">Second resource dictionary.</param>
		/// <returns>Merged resource dictionary.</returns>
		internal static PdfCosDictionary ProcessAssistant(PdfCosDictionary firstResources, PdfCosDictionary secondResources)
		{
			// Every category from firstResources is merged before any from secondResources.
			// Because merging never overwrites an entry, firstResources wins whenever both sets
			// use the same resource name.
			var reducedDictionary = new PdfCosDictionary();

			MergeResourceCategory(FunctionContext.SearchEditor(24917), reducedDictionary, firstResources);
			MergeResourceCategory(FunctionContext.SearchEditor(24928), reducedDictionary, firstResources);
			MergeResourceCategory(FunctionContext.SearchEditor(24945), reducedDictionary, firstResources);
			MergeResourceCategory(FunctionContext.SearchEditor(24966), reducedDictionary, firstResources);
			MergeResourceCategory(FunctionContext.SearchEditor(14973), reducedDictionary, firstResources);
			MergeResourceCategory(FunctionContext.SearchEditor(24983), reducedDictionary, firstResources);
			MergeResourceCategory(FunctionContext.SearchEditor(1550), reducedDictionary, firstResources);

			MergeResourceCategory(FunctionContext.SearchEditor(24917), reducedDictionary, secondResources);
			MergeResourceCategory(FunctionContext.SearchEditor(24928), reducedDictionary, secondResources);
			MergeResourceCategory(FunctionContext.SearchEditor(24945), reducedDictionary, secondResources);
			MergeResourceCategory(FunctionContext.SearchEditor(24966), reducedDictionary, secondResources);
			MergeResourceCategory(FunctionContext.SearchEditor(14973), reducedDictionary, secondResources);
			MergeResourceCategory(FunctionContext.SearchEditor(24983), reducedDictionary, secondResources);
			MergeResourceCategory(FunctionContext.SearchEditor(1550), reducedDictionary, secondResources);

			// The ProcSet is always replaced by this fixed list, and neither input's ProcSet is
			// copied.
			PdfCosArray procset = new PdfCosArray();
			procset.Add(new PdfCosName(FunctionContext.SearchEditor(25006)));
			procset.Add(new PdfCosName(FunctionContext.SearchEditor(16202)));
			procset.Add(new PdfCosName(FunctionContext.SearchEditor(25015)));
			procset.Add(new PdfCosName(FunctionContext.SearchEditor(25030)));

			reducedDictionary[FunctionContext.SearchEditor(25045)] = procset;

			return reducedDictionary;
		}

		/// <summary>
		/// Copies a category's entries only into slots the target doesn't hold yet, so existing
		/// entries are never replaced. The target category dictionary is created whenever the
		/// source has any value under that category, even if that value isn't a dictionary.
		/// </summary>
		private static void MergeResourceCategory(string category, PdfCosDictionary target, PdfCosDictionary source)
		{
			// A null source or a missing category leaves the target unchanged.
			if ((source == null) || (source[category] == null))
			{
				return;
			}

			PdfCosName name = PdfNames.GetMatchingName(category);

			PdfCosDictionary targetDictionary = target[name] as PdfCosDictionary;

			if (targetDictionary == null)
			{
				targetDictionary = new PdfCosDictionary();
				target[category] = targetDictionary;
			}

			PdfCosDictionary sourceDictionary = source[name] as PdfCosDictionary;

			if (sourceDictionary != null)
			{
				var sourceDictionaryKeys = sourceDictionary.Keys;

				foreach (var key in sourceDictionaryKeys)
				{
					if (targetDictionary[key] == null)
					{
						targetDictionary[key] = sourceDictionary[key];
					}
				}
			}
		}

		/// <summary>
		/// Finds attribute in the page tree. The search start at pageNode and progresses up the page tree nodes.
		/// </summary>
		/// <param name="pageNode">Page node.</param>
		/// <param name="attributeName">Attribute name.</param>
		/// <returns>found attribute.</returns>
		internal static PdfCosObject PublishComponent(PdfCosDictionary pageNode, PdfCosName attributeName)
		{
			PdfCosDictionary parent = null;
			var visited = new HashSet<PdfCosDictionary>();
			var attribute = pageNode[attributeName];

			if (attribute == null)
			{
				parent = pageNode[PdfNames.Parent] as PdfCosDictionary;

				while (parent != null && visited.Add(parent))
				{
					attribute = parent[attributeName];

					if (attribute != null)
					{
						break;
					}

					// A cycle, a node that names itself as its own parent or a longer one such as
					// A to B to A, ends the walk when a node is reached a second time.
					parent = parent[PdfNames.Parent] as PdfCosDictionary;
				}
			}

			return attribute;
		}

		/// <summary>
		/// Returns crop box of the given page. This method progress up into the page tree until crop box is found.
		/// If crop box is not found will return the media box. If media box is also not found null will be returned.
		/// </summary>
		/// <param name="pageNode">Page node.</param>
		/// <returns>Found crop box.</returns>
		internal static PdfCosArray BatchBuildPage(PdfCosDictionary pageNode)
		{
			// Both lookups go through inherited values, so a crop box set on an ancestor is used
			// before the page's own media box.
			var cropBoxArray = PublishComponent(pageNode, PdfNames.CropBox) as PdfCosArray;

			if (cropBoxArray == null)
			{
				cropBoxArray = PublishComponent(pageNode, PdfNames.MediaBox) as PdfCosArray;
			}

			return cropBoxArray;
		}
	}
}
