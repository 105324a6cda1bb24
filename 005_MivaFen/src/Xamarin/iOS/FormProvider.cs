/*
 * Converts points and rectangles between PDF page space and a visual space whose y axis runs down
 * from the top. Page space is bounded by the crop box, or else the media box, and turned by the
 * page rotation. The class also embeds subset font programs in resource dictionaries, recursing
 * through nested XObjects, and merges two resource dictionaries with the first taking precedence.
 * It resolves page attributes inherited through the Parent chain, which ReplaceFile uses to find a
 * page's crop or media box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Text;


namespace MivaFen.Xamarin.iOS
{
	internal class FormProvider
	{
		/// <summary>
		/// The incoming point's values are copied into a new point, which the overload below
		/// converts in place, so the caller's point is unchanged.
		/// </summary>
		internal static PdfPoint BatchBuildLine(PdfPoint point, PdfPage page)
		{
			PdfStandardRectangle pageBox = page.CropBox;
			if (pageBox == null)
			{
				pageBox = page.MediaBox;
			}

			PdfPoint result = new PdfPoint(point.nodeInitialized, point.nextData);
			BatchBuildLine(result, pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, page.Rotation);
			return result;
		}

		/// <summary>
		/// Converts from page space to visual space. At rotation 0 with a box of 0, 0, 612, 792,
		/// the point (100, 700) becomes (100, 92). Each negative rotation shares a positive one's
		/// formula (-270 with 90, -180 with 180, -90 with 270), and any other rotation value yields
		/// (0, 0).
		/// </summary>
		internal static void BatchBuildLine(PdfPoint point, double left, double bottom, double right, double top, int rotation)
		{
			double x = 0.0;
			double y = 0.0;
			switch (rotation)
			{
				case -270:
					x = point.nextData - bottom;
					y = point.nodeInitialized - left;
					break;
				case -180:
					x = right - point.nodeInitialized;
					y = point.nextData - bottom;
					break;
				case -90:
					x = top - point.nextData;
					y = right - point.nodeInitialized;
					break;
				case 0:
					x = point.nodeInitialized - left;
					y = top - point.nextData;
					break;
				case 90:
					x = point.nextData - bottom;
					y = point.nodeInitialized - left;
					break;
				case 180:
					x = right - point.nodeInitialized;
					y = point.nextData - bottom;
					break;
				case 270:
					x = top - point.nextData;
					y = right - point.nodeInitialized;
					break;
			}
			point.nodeInitialized = x;
			point.nextData = y;
		}

		internal static PdfPoint NavigateProcess(PdfPoint point, PdfPage page)
		{
			PdfStandardRectangle pageBox = page.CropBox;
			if (pageBox == null)
			{
				pageBox = page.MediaBox;
			}

			double left = pageBox.LLX;
			double bottom = pageBox.LLY;
			double right = pageBox.URX;
			double top = pageBox.URY;
			int rotation = page.Rotation;
			return NavigateProcess(point, left, bottom, right, top, rotation);
		}

		/// <summary>
		/// Converts from visual space back to page space, the inverse of BatchBuildLine. At
		/// rotation 0 with the same box, (100, 92) returns to (100, 700). Negative rotations pair
		/// with positive ones as in BatchBuildLine, and an unlisted rotation yields (0, 0).
		/// </summary>
		internal static PdfPoint NavigateProcess(PdfPoint point, double left, double bottom, double right, double top, int rotation)
		{
			double x = 0.0;
			double y = 0.0;
			switch (rotation)
			{
				case -270:
					x = left + point.Y;
					y = bottom + point.X;
					break;
				case -180:
					x = right - point.X;
					y = bottom + point.Y;
					break;
				case -90:
					x = right - point.Y;
					y = top - point.X;
					break;
				case 0:
					x = left + point.X;
					y = top - point.Y;
					break;
				case 90:
					x = left + point.Y;
					y = bottom + point.X;
					break;
				case 180:
					x = right - point.X;
					y = bottom + point.Y;
					break;
				case 270:
					x = right - point.Y;
					y = top - point.X;
					break;
			}

			return new PdfPoint(x, y);
		}

		/// <summary>
		/// Rotation can swap which corner ends up top or left, so the rectangle is rebuilt from the
		/// minimum coordinates and absolute extents.
		/// </summary>
		internal static PdfVisualRectangle DisconnectForm(PdfStandardRectangle rectangle, PdfPage page)
		{
			PdfPoint lowerLeft = BatchBuildLine(rectangle.LL, page);
			PdfPoint upperRight = BatchBuildLine(rectangle.UR, page);
			double left = Math.Min(lowerLeft.X, upperRight.X);
			double top = Math.Min(lowerLeft.Y, upperRight.Y);
			double width = Math.Abs(upperRight.X - lowerLeft.X);
			double height = Math.Abs(upperRight.Y - lowerLeft.Y);
			return new PdfVisualRectangle(left, top, width, height);
		}

		/// <summary>
		/// The visual top-left and bottom-right corners are converted back and passed to the
		/// rectangle constructor in that order.
		/// </summary>
		internal static PdfStandardRectangle ResolveServer(PdfVisualRectangle rectangle, PdfPage page)
		{
			PdfPoint topLeft = NavigateProcess(new PdfPoint(rectangle.Left, rectangle.Top), page);
			PdfPoint bottomRight = NavigateProcess(new PdfPoint(rectangle.Left + rectangle.Width, rectangle.Top + rectangle.Height), page);
			return new PdfStandardRectangle(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y);
		}

		/// <summary>
		/// visited keeps each resource dictionary from being processed twice, which also stops the
		/// recursion when XObjects lead back to resources already seen. A font is handled only when
		/// its dictionary holds a VectorType under childId and is not already stamped with this
		/// subsetId.
		/// </summary>
		internal static void EditAspect(PdfCosDictionary resources, Dictionary<PdfCosDictionary, PdfCosDictionary> visited, int subsetId)
		{
			if (visited.ContainsKey(resources))
			{
				return;
			}

			visited[resources] = resources;
			if (resources[PdfNames.Font] is PdfCosDictionary fonts)
			{
				string[] keys = fonts.Keys;
				foreach (string key in keys)
				{
					PdfCosName fontKey = PdfNames.GetMatchingName(key);
					if (fonts[fontKey] is PdfCosDictionary fontDictionary && fontDictionary[PdfCustomNames.childId] is VectorType fontReference)
					{
						if (!(fontDictionary[PdfCustomNames.sessionLength] is PdfCosNumber subsetNumber) || subsetNumber.Value != subsetId)
						{
							OtfFont font = fontReference.CloneDatabase as OtfFont;
							if (fontDictionary.ReplaceContext(SelectionResolver.NavigateProcess(25465), "") == SelectionResolver.NavigateProcess(25484))
							{
								fontDictionary[SelectionResolver.NavigateProcess(25507)] = font.UpdateAssistant();
							}

							// Only fonts reporting InsertWindow get an embedded font program.
							// Unless ReplaceStub is set, DeleteAddin rewrites the names in the
							// font dictionary, its first descendant font and the descriptor.
							if (font.InsertWindow)
							{
								PdfBlockStream cidSetStream = new PdfBlockStream();
								PdfBlockStream fontStream = font.FindTreeNode(cidSetStream);
								bool keepNames = font.ReplaceStub;
								if (!keepNames)
								{
									DeleteAddin(fontDictionary, PdfNames.BaseFont);
								}

								PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
								// A font without its own descriptor takes it from the first entry
								// of DescendantFonts.
								if (fontDescriptor == null && fontDictionary[PdfNames.DescendantFonts] is PdfCosArray descendantFonts && descendantFonts[0] is PdfCosDictionary descendantFont)
								{
									if (!keepNames)
									{
										DeleteAddin(descendantFont, PdfNames.BaseFont);
									}

									fontDescriptor = (descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary);
								}

								if (fontDescriptor != null)
								{
									if (!keepNames)
									{
										DeleteAddin(fontDescriptor, PdfNames.FontName);
									}

									// Length1 records the length of fontStream before it passes
									// through Filter.BatchBuildTreeNode. The CIDSet stream is
									// added only when it received data.
									PdfCosStream fontFile = new PdfCosStream();
									fontFile.InternalStream = Filter.BatchBuildTreeNode(fontStream);
									fontFile[PdfNames.Filter] = PdfNames.FlateDecode;
									fontFile[PdfNames.Length1] = new PdfCosNumber(fontStream.Length);
									fontDescriptor[PdfNames.FontFile2] = fontFile;
									if (cidSetStream.Length > 0)
									{
										PdfCosStream cidSet = new PdfCosStream();
										cidSet.InternalStream = Filter.BatchBuildTreeNode(cidSetStream);
										cidSet[PdfNames.Filter] = PdfNames.FlateDecode;
										fontDescriptor[PdfNames.CIDSet] = cidSet;
									}
								}

								// The stamp makes later calls with the same subsetId skip this
								// font. Fonts without InsertWindow are never stamped.
								fontDictionary[PdfCustomNames.sessionLength] = new TreeNodeOptions(subsetId);
							}
						}
					}
				}
			}

			if (resources[PdfNames.XObject] is PdfCosDictionary xObjects)
			{
				string[] keys = xObjects.Keys;
				PdfCosName xObjectKey = null;
				for (int i = 0; i < keys.Length; i++)
				{
					xObjectKey = PdfNames.GetMatchingName(keys[i]);
					// An XObject is followed only when its entry matches the required value and it
					// owns a Resources dictionary.
					if (xObjects[xObjectKey] is PdfCosDictionary xObject && xObject.ReplaceContext(SelectionResolver.NavigateProcess(439), "") == SelectionResolver.NavigateProcess(14871) && xObject[PdfNames.Resources] is PdfCosDictionary xObjectResources)
					{
						EditAspect(xObjectResources, visited, subsetId);
					}
				}
			}
		}

		/// <summary>
		/// A missing entry reads as empty and is left alone. Otherwise everything up to and
		/// including the first separator is replaced by the fixed prefix and stored back as a name.
		/// </summary>
		private static void DeleteAddin(PdfCosDictionary dictionary, PdfCosName key)
		{
			string name = dictionary.GetKeyValueAsString(key, "");
			int separatorIndex = name.IndexOf(SelectionResolver.NavigateProcess(25528));
			if (separatorIndex != -1)
			{
				name = SelectionResolver.NavigateProcess(131) + name.Substring(separatorIndex + 1);
				dictionary[key] = new PdfCosName(name);
			}
		}

		/// <summary>
		/// Seven resource categories are copied from the first dictionary, then the same seven from
		/// the second. Entries are only added when absent, so the first dictionary wins on key
		/// conflicts. The result also gets a fixed four-name array under its own key, and either
		/// argument may be null.
		/// </summary>
		internal static PdfCosDictionary BuildPage(PdfCosDictionary firstResources, PdfCosDictionary secondResources)
		{
			PdfCosDictionary merged = new PdfCosDictionary();
			BuildPage(SelectionResolver.NavigateProcess(25531), merged, firstResources);
			BuildPage(SelectionResolver.NavigateProcess(25542), merged, firstResources);
			BuildPage(SelectionResolver.NavigateProcess(25559), merged, firstResources);
			BuildPage(SelectionResolver.NavigateProcess(25580), merged, firstResources);
			BuildPage(SelectionResolver.NavigateProcess(15641), merged, firstResources);
			BuildPage(SelectionResolver.NavigateProcess(25597), merged, firstResources);
			BuildPage(SelectionResolver.NavigateProcess(1384), merged, firstResources);
			BuildPage(SelectionResolver.NavigateProcess(25531), merged, secondResources);
			BuildPage(SelectionResolver.NavigateProcess(25542), merged, secondResources);
			BuildPage(SelectionResolver.NavigateProcess(25559), merged, secondResources);
			BuildPage(SelectionResolver.NavigateProcess(25580), merged, secondResources);
			BuildPage(SelectionResolver.NavigateProcess(15641), merged, secondResources);
			BuildPage(SelectionResolver.NavigateProcess(25597), merged, secondResources);
			BuildPage(SelectionResolver.NavigateProcess(1384), merged, secondResources);
			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(new PdfCosName(SelectionResolver.NavigateProcess(25620)));
			procSet.Add(new PdfCosName(SelectionResolver.NavigateProcess(16870)));
			procSet.Add(new PdfCosName(SelectionResolver.NavigateProcess(25629)));
			procSet.Add(new PdfCosName(SelectionResolver.NavigateProcess(25644)));
			merged[SelectionResolver.NavigateProcess(25659)] = procSet;
			return merged;
		}

		/// <summary>
		/// When the source has the key, the target gets a sub-dictionary for it even if the source
		/// value is not a dictionary. Existing target entries are never overwritten.
		/// </summary>
		private static void BuildPage(string key, PdfCosDictionary target, PdfCosDictionary source)
		{
			if (source != null && source[key] != null)
			{
				PdfCosName name = PdfNames.GetMatchingName(key);
				if (!(target[name] is PdfCosDictionary targetEntries))
				{
					targetEntries = new PdfCosDictionary();
					target[key] = targetEntries;
				}

				if (source[name] is PdfCosDictionary sourceEntries)
				{
					string[] keys = sourceEntries.Keys;
					foreach (string entryKey in keys)
					{
						if (targetEntries[entryKey] == null)
						{
							targetEntries[entryKey] = sourceEntries[entryKey];
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the node's own value, else the nearest ancestor's value along Parent, or null
		/// when no ancestor has one. A parent that names itself as its own Parent ends the walk
		/// with null.
		/// </summary>
		internal static PdfCosObject SplitBookmark(PdfCosDictionary node, PdfCosName key)
		{
			PdfCosDictionary parent = null;
			PdfCosObject value = node[key];
			if (value == null)
			{
				parent = (node[PdfNames.Parent] as PdfCosDictionary);
				while (parent != null)
				{
					value = parent[key];
					if (value != null)
					{
						break;
					}

					PdfCosDictionary grandParent = parent[PdfNames.Parent] as PdfCosDictionary;
					if (grandParent == parent)
					{
						value = null;
						break;
					}

					parent = grandParent;
				}
			}

			return value;
		}

		/// <summary>
		/// Returns null when neither box is found on the page or any of its ancestors.
		/// </summary>
		internal static PdfCosArray ReplaceFile(PdfCosDictionary page)
		{
			PdfCosArray box = SplitBookmark(page, PdfNames.CropBox) as PdfCosArray;
			if (box == null)
			{
				box = (SplitBookmark(page, PdfNames.MediaBox) as PdfCosArray);
			}

			return box;
		}
	}
}
