using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class DialogHelper
	{
		public DialogHelper() { }

		/// <summary>
		/// Converts a point from the user space coordinate system of the pdf page to DIPs. Takes into account page rotation.
		/// </summary>
		/// <param name="point">Point to convert.</param>
		/// <param name="page">Page data.</param>
		/// <returns>New converted point.</returns>
		internal static PdfPoint ReduceTreeNode(PdfPoint point, PdfPage page)
		{
			// The crop box is used when the page has one, and the media box otherwise.
			PdfStandardRectangle box = page.CropBox;
			if (box == null)
				box = page.MediaBox;
			// The conversion works on a copy, so the caller's point is left unchanged.
			PdfPoint result = new PdfPoint(point.dataEnabled, point.wrapperDisposed);
			DialogHelper.ReduceTreeNode(result, box.LLX, box.LLY, box.URX, box.URY, page.Rotation);
			return result;
		}

		/// <summary>
		/// Converts a point from user space to DIPs in place.
		/// </summary>
		/// <param name="point">Point to convert.</param>
		/// <param name="llx">Left coordinate of the page box.</param>
		/// <param name="lly">Bottom coordinate of the page box.</param>
		/// <param name="urx">Right coordinate of the page box.</param>
		/// <param name="ury">Top coordinate of the page box.</param>
		/// <param name="rotation">Page rotation in degrees.</param>
		internal static void ReduceTreeNode(PdfPoint point, double llx, double lly, double urx, double ury, int rotation)
		{
			double x = 0;
			double y = 0;
			// A rotation outside 0, ±90, ±180 and ±270 matches no case, so the point becomes (0,
			// 0). At rotation 0 with a box of (0, 0, 612, 792), the point (100, 700) maps to (100,
			// 92).
			switch (rotation)
			{
				case 0:
					x = point.dataEnabled - llx;
					y = ury - point.wrapperDisposed;
					break;
				// At 90 degrees the screen x follows the page's y axis and the screen y follows
				// the page's x axis, each measured from the lower-left corner.
				case 90:
				case -270:
					x = point.wrapperDisposed - lly;
					y = point.dataEnabled - llx;
					break;
				case 180:
				case -180:
					x = urx - point.dataEnabled;
					y = point.wrapperDisposed - lly;
					break;
				case 270:
				case -90:
					x = ury - point.wrapperDisposed;
					y = urx - point.dataEnabled;
					break;
			}
			point.dataEnabled = x;
			point.wrapperDisposed = y;
		}

		/// <summary>
		/// Converts DIPs to user space coordinate system of the pdf page. Takes into account page rotation.
		/// </summary>
		/// <param name="point">Point to convert.</param>
		/// <param name="page">Page data.</param>
		/// <returns>New converted point.</returns>
		internal static PdfPoint FreeRegistry(PdfPoint point, PdfPage page)
		{
			PdfStandardRectangle box = page.CropBox;
			if (box == null)
				box = page.MediaBox;

			double LLX, LLY, URX, URY;

			LLX = box.LLX;
			LLY = box.LLY;
			URX = box.URX;
			URY = box.URY;

			int rotate = page.Rotation;

			return FreeRegistry(point, LLX, LLY, URX, URY, rotate);
		}

		/// <summary>
		/// Converts from DIP coordinate system to user space coordinate system. Takes into account page rotation.
		/// </summary>
		/// <param name="point">Point to convert.</param>
		/// <param name="llx">Left coordinate of the page box.</param>
		/// <param name="lly">Bottom coordinate of the page box.</param>
		/// <param name="urx">Right coordinate of the page box.</param>
		/// <param name="ury">Top coordinate of the page box.</param>
		/// <param name="rotation">Page rotation in degrees.</param>
		/// <returns>New converted point.</returns>
		internal static PdfPoint FreeRegistry(PdfPoint point, double llx, double lly, double urx, double ury, int rotation)
		{
			double x = 0;
			double y = 0;
			// This is the inverse of the in-place ReduceTreeNode for the same rotation. At
			// rotation 0 with a box of (0, 0, 612, 792), the point (100, 92) maps back to (100,
			// 700). An unmatched rotation returns (0, 0).
			switch (rotation)
			{
				case 0:
					x = llx + point.X;
					y = ury - point.Y;
					break;
				case 90:
				case -270:
					x = llx + point.Y;
					y = lly + point.X;
					break;
				case 180:
				case -180:
					x = urx - point.X;
					y = lly + point.Y;
					break;
				case 270:
				case -90:
					x = urx - point.Y;
					y = ury - point.X;
					break;
			}
			return new PdfPoint(x, y);
		}

		/// <summary>
		/// Converts rectangle from user space coordinate system to DIPs coordinate system. Takes into account page rotation.
		/// </summary>
		/// <param name="rectangle">Rectangle to convert.</param>
		/// <param name="page">Page data.</param>
		/// <returns>New converted rectangle.</returns>
		internal static PdfVisualRectangle SavePage(PdfStandardRectangle rectangle, PdfPage page)
		{
			PdfPoint lowerLeft = DialogHelper.ReduceTreeNode(rectangle.LL, page);
			PdfPoint upperRight = DialogHelper.ReduceTreeNode(rectangle.UR, page);

			// Rotation can swap or flip the corners, so the corners are normalised with Min and
			// Abs to give a positive width and height.
			double left = Math.Min(lowerLeft.X, upperRight.X);
			double top = Math.Min(lowerLeft.Y, upperRight.Y);
			double width = Math.Abs(upperRight.X - lowerLeft.X);
			double height = Math.Abs(upperRight.Y - lowerLeft.Y);
            return new PdfVisualRectangle(left, top, width, height);
		}

		/// <summary>
		/// Converts rectangle from DIPs coordinate system to user space coordinate system. Takes into account page rotation.
		/// </summary>
		/// <param name="rectangle">Rectangle to convert.</param>
		/// <param name="page">Page data.</param>
		/// <returns>New converted rectangle.</returns>
		internal static PdfStandardRectangle BatchBuildStub(PdfVisualRectangle rectangle, PdfPage page)
		{
			// The two DIP corners are converted on their own. After rotation the resulting
			// rectangle may have LL greater than UR, and it is not normalised.
			PdfPoint topLeft = DialogHelper.FreeRegistry(new PdfPoint(rectangle.Left, rectangle.Top), page);
			PdfPoint bottomRight = DialogHelper.FreeRegistry(new PdfPoint(rectangle.Left + rectangle.Width, rectangle.Top + rectangle.Height), page);
            return new PdfStandardRectangle(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y);
		}

		/// <summary>
		/// Embeds the font subsets used by one resource dictionary and the forms nested in it.
		/// visited stops a dictionary from being handled twice during one pass.
		/// </summary>
		internal static void BuildView(PdfCosDictionary resources, System.Collections.Generic.Dictionary<PdfCosDictionary, PdfCosDictionary> visited, int pageNumber)
		{
			if (visited.ContainsKey(resources))
				return;

			visited[resources] = resources;

			PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
			if (fonts != null)
			{
				foreach (string key in fonts.Keys)
				{
					PdfCosName fontName = PdfNames.GetMatchingName(key);

					PdfCosDictionary font = fonts[fontName] as PdfCosDictionary;
					if (font != null)
					{
						// Only fonts that carry the custom font-program entry are touched. Other
						// fonts in the dictionary are left alone.
						ConnectionProvider cf = font[PdfCustomNames.wrapperHandle] as ConnectionProvider;
						if (cf != null)
						{
							PdfCosNumber lastPageNumber = font[PdfCustomNames.wrapperList] as PdfCosNumber;
							// This font has already been embedded for this page number, because a
							// page's resources can reach the same font more than once.
							if (lastPageNumber != null)
								if(lastPageNumber.Value == pageNumber)
									continue;

							OtfFont otfFont = cf.JoinProject as OtfFont;
							// The Encoding of a Type0 font is rebuilt from the font program.
							if (font.ConnectSolution("Subtype", "") == "Type0")
							{
								font["Encoding"] = otfFont.CleanAction();
							}

							if (otfFont.GenerateXmlFile)
							{
								PdfBlockStream stream = new PdfBlockStream();

								// CheckActivity writes the CID set bytes into stream and returns
								// the subset font data. The CIDSet is added further down only when
								// stream is not empty.
								PdfBlockStream subsetTable = otfFont.CheckActivity(stream);

								bool keepNames = otfFont.InsertPartition;
								if (!keepNames)
									DialogHelper.RemoveSubsetTag(font, PdfNames.BaseFont);

								PdfCosDictionary fontDescriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;

								if (fontDescriptor == null)
								{
									// Type0 fonts keep their FontDescriptor on the first
									// descendant font, so the descriptor is looked up there when
									// the font has none of its own.
									PdfCosArray descendantFontsArray = font[PdfNames.DescendantFonts] as PdfCosArray;
									if (descendantFontsArray != null)
									{
										PdfCosDictionary descendantFont = descendantFontsArray[0] as PdfCosDictionary;
										if (descendantFont != null)
										{
											if (!keepNames)
												DialogHelper.RemoveSubsetTag(descendantFont, PdfNames.BaseFont);

											fontDescriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
										}
									}
								}

								if (fontDescriptor != null)
								{
									if (!keepNames)
										DialogHelper.RemoveSubsetTag(fontDescriptor, PdfNames.FontName);

									PdfCosStream fontFile2 = new PdfCosStream();
									fontFile2.InternalStream = Filter.UnregisterView(subsetTable);
									fontFile2[PdfNames.Filter] = PdfNames.FlateDecode;
									// Length1 records the length of the subset data before Flate
									// compression.
									fontFile2[PdfNames.Length1] = new PdfCosNumber(subsetTable.Length);
									fontDescriptor[PdfNames.FontFile2] = fontFile2;

									//add CIDSet if not empty
									if (stream.Length > 0)
									{
										PdfCosStream cidSet = new PdfCosStream();
										cidSet.InternalStream = Filter.UnregisterView(stream);
										cidSet[PdfNames.Filter] = PdfNames.FlateDecode;
										fontDescriptor[PdfNames.CIDSet] = cidSet;
									}
								}
								// Records the page number, so a second visit for the same page is
								// skipped by the check above.
								font[PdfCustomNames.wrapperList] = new AssistantCollection(pageNumber);
							}
						}
					}
				}
			}

			PdfCosDictionary xobjects = resources[PdfNames.XObject] as PdfCosDictionary;
			if (xobjects != null)
			{
				string[] xobjectKeys = xobjects.Keys;
				PdfCosName name = null;
				for (int i = 0; i < xobjectKeys.Length; i++)
				{
					name = PdfNames.GetMatchingName(xobjectKeys[i]);

					PdfCosDictionary nextxobject = xobjects[name] as PdfCosDictionary;

					if (nextxobject != null)
					{
						if (nextxobject.ConnectSolution("Subtype", "") == "Form")
						{
							PdfCosDictionary formResources = nextxobject[PdfNames.Resources] as PdfCosDictionary;

							if (formResources != null)
								BuildView(formResources, visited, pageNumber);
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes any text up to and including the first '+' in a name and puts back the name's
		/// leading '/'. For example, "/ABCDEF+Arial" becomes "/Arial". A value with no '+' is left
		/// unchanged.
		/// </summary>
		private static void RemoveSubsetTag(PdfCosDictionary dictionary, PdfCosName key)
		{
			string value = dictionary.GetKeyValueAsString(key, "");
			int index = value.IndexOf("+");
			if (index != -1)
			{
				value = "/" + value.Substring(index + 1);
				dictionary[key] = new PdfCosName(value);
			}
		}

		internal static PdfCosDictionary CopyNetwork(PdfCosDictionary first, PdfCosDictionary second)
		{
			// Every category from first is merged before any from second. Because MergeResources
			// never overwrites a key, first wins whenever both hold the same key.
			PdfCosDictionary merged = new PdfCosDictionary();

			DialogHelper.MergeResources(ServerScope.FreeRegistry(24980), merged, first);
			DialogHelper.MergeResources(ServerScope.FreeRegistry(24991), merged, first);
			DialogHelper.MergeResources(ServerScope.FreeRegistry(25008), merged, first);
			DialogHelper.MergeResources(ServerScope.FreeRegistry(25029), merged, first);
			DialogHelper.MergeResources(ServerScope.FreeRegistry(15183), merged, first);
			DialogHelper.MergeResources(ServerScope.FreeRegistry(25046), merged, first);
			DialogHelper.MergeResources(ServerScope.FreeRegistry(1384), merged, first);

			DialogHelper.MergeResources(ServerScope.FreeRegistry(24980), merged, second);
			DialogHelper.MergeResources(ServerScope.FreeRegistry(24991), merged, second);
			DialogHelper.MergeResources(ServerScope.FreeRegistry(25008), merged, second);
			DialogHelper.MergeResources(ServerScope.FreeRegistry(25029), merged, second);
			DialogHelper.MergeResources(ServerScope.FreeRegistry(15183), merged, second);
			DialogHelper.MergeResources(ServerScope.FreeRegistry(25046), merged, second);
			DialogHelper.MergeResources(ServerScope.FreeRegistry(1384), merged, second);

			var targets = new PdfCosArray();
			targets.Add(new PdfCosName(ServerScope.FreeRegistry(25069)));
			targets.Add(new PdfCosName(ServerScope.FreeRegistry(16292)));
			targets.Add(new PdfCosName(ServerScope.FreeRegistry(25078)));
			targets.Add(new PdfCosName(ServerScope.FreeRegistry(25093)));
			merged[ServerScope.FreeRegistry(25108)] = targets;

			return merged;
		}

		private static void MergeResources(string category, PdfCosDictionary target, PdfCosDictionary source)
		{
			// Presence is checked with the string key, while the category dictionary is read with
			// the matching name.
			if (source == null || source[category] == null)
				return;

			PdfCosName categoryName = PdfNames.GetMatchingName(category);
			PdfCosDictionary resourceDict = target[categoryName] as PdfCosDictionary;
			if (resourceDict == null)
			{
				resourceDict = new PdfCosDictionary();
				target[category] = resourceDict;
			}

			source = source[categoryName] as PdfCosDictionary;
			if (source != null)
			{
				foreach (string key in source.Keys)
				{
					if (resourceDict[key] == null)
						resourceDict[key] = source[key];
				}
			}
		}

		/// <summary>
		/// Looks up a page attribute that can be inherited by climbing the Parent chain. It returns
		/// null when no ancestor has the key. Only a dictionary that is its own parent is caught;
		/// longer cycles are not.
		/// </summary>
		internal static PdfCosObject RegisterTemplate(PdfCosDictionary dictionary, PdfCosName key)
		{
			PdfCosDictionary dict = null;
			PdfCosObject value = dictionary[key];
			if (value == null)
			{
				dict = dictionary[PdfNames.Parent] as PdfCosDictionary;
				while (dict != null)
				{
					value = dict[key];

					if (value != null)
						break;

					var parent = dict[PdfNames.Parent] as PdfCosDictionary;

					//Protection against circular references
					if (parent == dict)
					{
						value = null;
						break;
					}

					dict = parent;
				}
			}
			return value;
		}

		internal static PdfCosArray ListRegistry(PdfCosDictionary pageDictionary)
		{
			// The inherited CropBox is used, falling back to the inherited MediaBox. The result is
			// null when neither exists or neither is an array.
			PdfCosArray cosArrayFrom = DialogHelper.RegisterTemplate(pageDictionary, Core.PdfNames.CropBox) as PdfCosArray;
			if (cosArrayFrom == null)
				cosArrayFrom = DialogHelper.RegisterTemplate(pageDictionary, Core.PdfNames.MediaBox) as PdfCosArray;
			return cosArrayFrom;
		}
	}
}
