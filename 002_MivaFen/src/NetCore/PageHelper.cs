/*
 * Converts points and rectangles between PDF user space and a view space whose origin is the box's
 * top-left corner, using the crop box (or the media box when there is none) and the page rotation.
 * FinalizeFonts turns TrueType parser contexts stored in font dictionaries into ToUnicode,
 * FontFile2 and CIDSet entries, and recurses into form XObjects. MergeResources combines two
 * resource dictionaries category by category. GetInheritedValue and GetPageBox read attributes
 * through the Parent chain.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.NetCore
{
	internal class PageHelper
	{
		#region library internal methods

		internal static PdfPoint UserToView(PdfPoint point, PdfPage page)
		{
			PdfStandardRectangle box = page.CropBox;

			if (box == null)
				box = page.MediaBox;

			// The overload below edits its argument in place, so it works on a copy and the
			// caller's point stays unchanged.
			PdfPoint pointout = new PdfPoint(point.X, point.Y);
			UserToView(pointout, box.LLX, box.LLY, box.URX, box.URY, page.Rotation);

			return pointout;
		}

		// Used to convert from user space to view space
		internal static void UserToView(PdfPoint point, double left, double bottom, double right, double top, int rotation)
		{
			double outx = 0;
			double outy = 0;
			// Each case offsets from the box edge that becomes the view's top-left and swaps axes
			// for quarter turns; -90 matches 270 and -270 matches 90. A rotation not listed leaves
			// both outputs at 0. For example, at 0 with box 0,0,612,792, user (100,100) becomes
			// (100,692).
			switch (rotation)
			{
				case 0:
					outx = point.X - left;
					outy = top - point.Y;
					break;
				case 90:
					outx = point.Y - bottom;
					outy = point.X - left;
					break;
				case 180:
					outx = right - point.X;
					outy = point.Y - bottom;
					break;
				case 270:
					outx = top - point.Y;
					outy = right - point.X;
					break;
				case -90:
					outx = top - point.Y;
					outy = right - point.X;
					break;
				case -180:
					outx = right - point.X;
					outy = point.Y - bottom;
					break;
				case -270:
					outx = point.Y - bottom;
					outy = point.X - left;
					break;
			}
			point.X = outx;
			point.Y = outy;
		}

		// Converts from view space to user space
		internal static PdfPoint ViewToUser(PdfPoint point, PdfPage page)
		{
			PdfStandardRectangle box = page.CropBox;

			if (box == null)
				box = page.MediaBox;

			double left = box.LLX;
			double bottom = box.LLY;
			double right = box.URX;
			double top = box.URY;
			int rotate = page.Rotation;

			return ViewToUser(point, left, bottom, right, top, rotate);
		}

		internal static PdfPoint ViewToUser(PdfPoint point, double left, double bottom, double right, double top, int rotation)
		{
			double outx = 0;
			double outy = 0;
			// Each case inverts the same rotation in UserToView. At 0 with top 792, view (100,692)
			// maps back to (100,100).
			switch (rotation)
			{
				case 0:
					outx = left + point.X;
					outy = top - point.Y;
					break;
				case 90:
				case -270:
					outx = left + point.Y;
					outy = bottom + point.X;
					break;
				case 180:
				case -180:
					outx = right - point.X;
					outy = bottom + point.Y;
					break;
				case 270:
				case -90:
					outx = right - point.Y;
					outy = top - point.X;
					break;
			}
			return new PdfPoint(outx, outy);
		}

		internal static PdfVisualRectangle UserToViewRectangle(PdfStandardRectangle rectangle, PdfPage page)
		{
			PdfPoint ll = UserToView(rectangle.LL, page);
			PdfPoint ur = UserToView(rectangle.UR, page);

			// Rotation can swap which corner ends up left or top, so the minimum and the absolute
			// differences normalize the result. At rotation 0 with box 0,0,612,792, LL (100,100)
			// and UR (200,300) give x 100, y 492, width 100 and height 200.
			double x = Math.Min(ll.X, ur.X);
			double y = Math.Min(ll.Y, ur.Y);
			double w = Math.Abs(ur.X - ll.X);
			double h = Math.Abs(ur.Y - ll.Y);
			return new PdfVisualRectangle(x, y, w, h);
		}

		internal static PdfStandardRectangle ViewToUserRectangle(PdfVisualRectangle rectangle, PdfPage page)
		{
			// Converts the view rectangle's top-left and bottom-right corners. With the same box,
			// view rectangle 100,100,100,200 gives (100,692) and (200,492), which are passed in
			// that order.
			PdfPoint n1 = ViewToUser(new PdfPoint(rectangle.Left, rectangle.Top), page);
			PdfPoint n2 = ViewToUser(new PdfPoint(rectangle.Left + rectangle.Width, rectangle.Top + rectangle.Height), page);
			PdfStandardRectangle retRect = new PdfStandardRectangle(n1.X, n1.Y, n2.X, n2.Y);
			return retRect;
		}

		internal static void FinalizeFonts(PdfCosDictionary resources, Dictionary<PdfCosDictionary, PdfCosDictionary> visited)
		{
			// The visited map stops repeat work when several forms share a resources dictionary,
			// and it ends the recursion if forms reference each other.
			if (visited.ContainsKey(resources))
				return;
			else
				visited[resources] = resources;

			PdfCosDictionary fontList = resources[PdfNames.Font] as PdfCosDictionary;
			if (fontList != null)
			{
				foreach (string fontName in fontList.Keys)
				{
					PdfCosName currName = PdfNames.GetMatchingName(fontName);
					PdfCosDictionary currentFont = fontList[currName] as PdfCosDictionary;

					if (currentFont != null)
					{
						// Only fonts that carry a parser context under this reserved key are
						// finalized; any other font is left as it is.
						ContextInfo fontInfo = currentFont[ReservedNames.TrueTypeParser] as ContextInfo;
						if (fontInfo != null)
						{
							TrueTypeFontData fp = fontInfo.Context as TrueTypeFontData;

							if (currentFont.GetKeyValueAsString("/Encoding", "") == "/Identity-H")
							{
								currentFont["/ToUnicode"] = fp.CreateToUnicode();
							}

							if (fp.IsEmbedded)
							{
								PdfBlockStream fontStream = fp.CreateFontFile();
								bool isSymbolic = fp.Subset;
								PdfBlockStream cidSetStream = fp.CidSet;

								String fontNameOnly = currentFont.GetKeyValueAsString("/BaseFont", "");
								// For a font that is not a subset, the tag is dropped by skipping
								// the first eight characters. For /ABCDEF+Sans these are the
								// slash, six letters and the plus, giving /Sans.
								if (!isSymbolic && fontNameOnly.IndexOf("+") != -1)
								{
									fontNameOnly = "/" + fontNameOnly.Substring(8);
									currentFont[PdfNames.BaseFont] = new PdfCosName(fontNameOnly);
								}
								PdfCosDictionary descriptor = currentFont[PdfNames.FontDescriptor] as PdfCosDictionary;
								// Type0 fonts keep their descriptor on the first descendant font
								// rather than on the font dictionary itself.
								if (descriptor == null)
								{
									PdfCosArray descendantFonts = currentFont[PdfNames.DescendantFonts] as PdfCosArray;
									if (descendantFonts != null)
									{
										PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;
										if (descendantFont != null)
										{
											descriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
										}
									}
								}

								if (descriptor != null)
								{
									descriptor[PdfNames.FontName] = new PdfCosName(fontNameOnly);

									PdfCosStream cosStream = new PdfCosStream();
									cosStream.InternalStream = StreamFilters.FlateEncode(fontStream);
									cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
									// Length1 records the uncompressed font program length, while
									// the stream itself holds the Flate-encoded bytes.
									cosStream[PdfNames.Length1] = new PdfCosNumber((double)fontStream.Length);
									descriptor[PdfNames.FontFile2] = cosStream;

									if (cidSetStream != null)
									{
										cosStream = new PdfCosStream();
										cosStream.InternalStream = StreamFilters.FlateEncode(cidSetStream);
										cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
										descriptor[PdfNames.CIDSet] = cosStream;
									}
								}
								// Clearing the context means a later call finds no parser data and
								// does not embed this font again.
								currentFont[ReservedNames.TrueTypeParser] = null;
							}
						}
					}

				}
			}

			PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
			if (xObjects != null)
			{
				String[] xnames = xObjects.Keys;
				PdfCosName currName = null;

				for (int z = 0; z < xnames.Length; ++z)
				{
					currName = PdfNames.GetMatchingName(xnames[z]);
					PdfCosDictionary current = xObjects[currName] as PdfCosDictionary;
					if (current != null)
					{
						// Only form XObjects carry their own resources; these are processed
						// recursively with the same visited map.
						if (current.GetKeyValueAsString("/Subtype", "") == "/Form")
						{
							PdfCosDictionary formResources = current[PdfNames.Resources] as PdfCosDictionary;
							if (formResources != null)
							{
								FinalizeFonts(formResources, visited);
							}
						}
					}
				}
			}
		}


		internal static PdfCosDictionary MergeResources(PdfCosDictionary first, PdfCosDictionary second)
		{
			PdfCosDictionary nd = new PdfCosDictionary();
			// The first dictionary's categories are copied before the second's, so a name present
			// in both ends up with the second's value.
			MergeResourceCategory("/Font", nd, first);
			MergeResourceCategory("/XObject", nd, first);
			MergeResourceCategory("/ExtGState", nd, first);
			MergeResourceCategory("/Shading", nd, first);
			MergeResourceCategory("/Pattern", nd, first);
			MergeResourceCategory("/Properties", nd, first);
			MergeResourceCategory("/ColorSpace", nd, first);
			MergeResourceCategory("/Font", nd, second);
			MergeResourceCategory("/XObject", nd, second);
			MergeResourceCategory("/ExtGState", nd, second);
			MergeResourceCategory("/Shading", nd, second);
			MergeResourceCategory("/Pattern", nd, second);
			MergeResourceCategory("/Properties", nd, second);
			MergeResourceCategory("/ColorSpace", nd, second);
			// ProcSet is always set to this fixed list, whatever the inputs held.
			PdfCosArray procset = new PdfCosArray();
			procset.Add(new PdfCosName("/Pdf"));
			procset.Add(new PdfCosName("/Text"));
			procset.Add(new PdfCosName("/ImageB"));
			procset.Add(new PdfCosName("/ImageC"));
			nd["/ProcSet"] = procset;

			return nd;
		}

		private static void MergeResourceCategory(string category, PdfCosDictionary target, PdfCosDictionary source)
		{
			// A missing source or category adds nothing, not even an empty category dictionary.
			if (source == null || source[category] == null)
				return;

			PdfCosName fontKey = PdfNames.GetMatchingName(category);
			// An existing category dictionary in the target is reused, so entries from successive
			// sources accumulate.
			PdfCosDictionary nextLevel = target[fontKey] as PdfCosDictionary;
			if (nextLevel == null)
			{
				nextLevel = new PdfCosDictionary();
				target[category] = nextLevel;
			}

			source = source[fontKey] as PdfCosDictionary;
			if (source != null)
			{
				foreach (string fontName in source.Keys)
				{
					nextLevel[fontName] = source[fontName];
				}
			}
		}

		/// <summary>
		/// Walks up the Parent chain until the key is found. A Parent chain that returns to a node
		/// already visited ends the walk with null.
		/// </summary>
		internal static PdfCosObject GetInheritedValue(PdfCosDictionary node, PdfCosName key)
		{
			PdfCosDictionary next = null;
			PdfCosObject ret = node[key];
			if (ret == null)
			{
				next = node[PdfNames.Parent] as PdfCosDictionary;
				HashSet<PdfCosDictionary> seen = new HashSet<PdfCosDictionary>();
				while (next != null)
				{
					ret = next[key];
					if (ret != null)
						break;
					seen.Add(next);
					PdfCosDictionary n = next[PdfNames.Parent] as PdfCosDictionary;
					if (seen.Contains(n))
					{
						ret = null;
						break;
					}
					next = n;
				}
			}
			return ret;
		}

		internal static PdfCosArray GetPageBox(PdfCosDictionary page)
		{
			// The crop box is preferred over the media box, and each is looked up through
			// inherited Parent values. The result is null if neither is found.
			PdfCosArray ret = GetInheritedValue(page, PdfNames.CropBox) as PdfCosArray;
			if (ret == null)
				ret = GetInheritedValue(page, PdfNames.MediaBox) as PdfCosArray;
			return ret;
		}
		#endregion
	}
}
