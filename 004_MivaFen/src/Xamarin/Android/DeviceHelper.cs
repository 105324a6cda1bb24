/*
 * Converts points and rectangles between a page's own coordinates and a rotated view with its
 * origin at the top-left, using the crop box (or the media box) and the page rotation.
 * RemoveDevice and SelectSymbol reverse each other case by case, and ResolvePage and
 * ViewConnection apply them to rectangle corners. IncreaseControl walks a resource dictionary and
 * the XObjects under it, and embeds font programs from attached OtfFont objects once per stamp
 * value. ConnectStub merges two resource dictionaries, and ToggleView and CloneLine look up page
 * entries inherited through the Parent chain.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Collections;
using MivaFen;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Interactive;
using MivaFen.Core.Objects;
using MivaFen.Core.Security;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class DeviceHelper
	{
		/// <summary>
		/// Uses the crop box, or the media box when the page has none, and transforms a new point
		/// built from the input's fields, so the caller's point is not modified.
		/// </summary>
		internal static PdfPoint RemoveDevice(PdfPoint point, PdfPage page)
		{
			PdfStandardRectangle pageBox = page.CropBox;
			if (pageBox == null)
			{
				pageBox = page.MediaBox;
			}
			PdfPoint result = new PdfPoint(point.currentWindow, point.managerLength);
			RemoveDevice(result, pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, page.Rotation);
			return result;
		}

		/// <summary>
		/// Rewrites the point in place. Each negative angle uses the formulas of the positive angle
		/// 360 degrees away, so -90 works as 270 and -270 as 90. Example at rotation 0 with box (0,
		/// 0, 612, 792): point (100, 700) becomes (100, 92). Any rotation other than the seven
		/// listed leaves x and y at 0, so the point ends at (0, 0).
		/// </summary>
		internal static void RemoveDevice(PdfPoint point, double left, double bottom, double right, double top, int rotation)
		{
			double x = 0.0;
			double y = 0.0;
			switch (rotation)
			{
			case 90:
			{
				x = point.managerLength - bottom;
				y = point.currentWindow - left;
				break;
			}
			case 180:
			{
				x = right - point.currentWindow;
				y = point.managerLength - bottom;
				break;
			}
			case 270:
			{
				x = top - point.managerLength;
				y = right - point.currentWindow;
				break;
			}
			case -270:
			{
				x = point.managerLength - bottom;
				y = point.currentWindow - left;
				break;
			}
			case -180:
			{
				x = right - point.currentWindow;
				y = point.managerLength - bottom;
				break;
			}
			case -90:
			{
				x = top - point.managerLength;
				y = right - point.currentWindow;
				break;
			}
			case 0:
			{
				x = point.currentWindow - left;
				y = top - point.managerLength;
				break;
			}
			}

			// Both fields are written only after the switch, because every case reads both
			// original coordinates.
			point.currentWindow = x;
			point.managerLength = y;
		}

		internal static PdfPoint SelectSymbol(PdfPoint point, PdfPage page)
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
			PdfPoint result = SelectSymbol(point, left, bottom, right, top, rotation);
			return result;
		}

		/// <summary>
		/// Returns a new point. Each case reverses the matching case of the in-place RemoveDevice,
		/// so at rotation 0 with box (0, 0, 612, 792) the view point (100, 92) maps back to (100,
		/// 700). Unlisted rotations give (0, 0).
		/// </summary>
		internal static PdfPoint SelectSymbol(PdfPoint point, double left, double bottom, double right, double top, int rotation)
		{
			double x = 0.0;
			double y = 0.0;
			switch (rotation)
			{
			case 90:
			{
				x = left + point.Y;
				y = bottom + point.X;
				break;
			}
			case 180:
			{
				x = right - point.X;
				y = bottom + point.Y;
				break;
			}
			case 270:
			{
				x = right - point.Y;
				y = top - point.X;
				break;
			}
			case -270:
			{
				x = left + point.Y;
				y = bottom + point.X;
				break;
			}
			case -180:
			{
				x = right - point.X;
				y = bottom + point.Y;
				break;
			}
			case -90:
			{
				x = right - point.Y;
				y = top - point.X;
				break;
			}
			case 0:
			{
				x = left + point.X;
				y = top - point.Y;
				break;
			}
			}
			PdfPoint result = new PdfPoint(x, y);
			return result;
		}

		/// <summary>
		/// Takes the minimum and the absolute differences because rotation can change which corner
		/// comes out smaller. Example at rotation 0 with box (0, 0, 612, 792): corners (100, 100)
		/// and (200, 300) become (100, 692) and (200, 492), giving left 100, top 492, width 100 and
		/// height 200.
		/// </summary>
		internal static PdfVisualRectangle ResolvePage(PdfStandardRectangle rectangle, PdfPage page)
		{
			PdfPoint lowerLeft = RemoveDevice(rectangle.LL, page);
			PdfPoint upperRight = RemoveDevice(rectangle.UR, page);
			double left = Math.Min(lowerLeft.X, upperRight.X);
			double top = Math.Min(lowerLeft.Y, upperRight.Y);
			double width = Math.Abs(upperRight.X - lowerLeft.X);
			double height = Math.Abs(upperRight.Y - lowerLeft.Y);
			PdfVisualRectangle result = new PdfVisualRectangle(left, top, width, height);
			return result;
		}

		/// <summary>
		/// The corners are passed in the order they come out and are not reordered. At rotation 0
		/// the mapped top-left has the larger y.
		/// </summary>
		internal static PdfStandardRectangle ViewConnection(PdfVisualRectangle rectangle, PdfPage page)
		{
			PdfPoint topLeft = SelectSymbol(new PdfPoint(rectangle.Left, rectangle.Top), page);
			PdfPoint bottomRight = SelectSymbol(new PdfPoint(rectangle.Left + rectangle.Width, rectangle.Top + rectangle.Height), page);
			PdfStandardRectangle result = new PdfStandardRectangle(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y);
			return result;
		}

		/// <summary>
		/// Embeds the program of every font here that carries a StubContext and lacks the given
		/// stamp, then recurses into the resources of matching XObjects. The stamp written at the
		/// end lets a later call with the same stamp skip that font. Fonts whose NavigateClient is
		/// false are skipped before stamping, so they are examined again on every call.
		/// </summary>
		internal static void IncreaseControl(PdfCosDictionary resources, Dictionary<PdfCosDictionary, PdfCosDictionary> visited, int stamp)
		{
			// Each dictionary reached twice, whether shared between XObjects or leading back to
			// itself, is processed once, and this check also ends the recursion.
			if (visited.ContainsKey(resources))
			{
				return;
			}
			visited[resources] = resources;
			PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
			if (fonts != null)
			{
				// Keys come back as strings and are turned into names before lookup, and the
				// enumerator is disposed in the finally block if it is disposable.
				IEnumerator enumerator = fonts.Keys.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						object current = enumerator.Current;
						string fontKeyName = current as string;
						PdfCosName fontKey = PdfNames.GetMatchingName(fontKeyName);
						PdfCosDictionary font = fonts[fontKey] as PdfCosDictionary;
						if (font == null)
						{
							continue;
						}
						StubContext stubContext = font[PdfCustomNames.currentMessage] as StubContext;
						if (stubContext == null)
						{
							continue;
						}
						PdfCosNumber fontStamp = font[PdfCustomNames.caption] as PdfCosNumber;
						if (fontStamp != null && fontStamp.Value == (double)stamp)
						{
							continue;
						}
						OtfFont otfFont = stubContext.PrintServer as OtfFont;
						string subtype = font.CleanAssembly(ReferenceFactory.SelectSymbol(24812), "");
						// For one particular subtype an extra entry is refreshed from EditView
						// before the NavigateClient check, so it is updated even for fonts that
						// are not embedded.
						if (subtype == ReferenceFactory.SelectSymbol(24831))
						{
							font[ReferenceFactory.SelectSymbol(24854)] = otfFont.EditView();
						}
						if (!otfFont.NavigateClient)
						{
							continue;
						}
						PdfBlockStream cidSetData = new PdfBlockStream();
						// Fills cidSetData as a second output and returns the font program.
						PdfBlockStream fontProgram = otfFont.UnregisterDatabase(cidSetData);
						// When CleanPage is false, the names on the font, on its first descendant
						// font and on the descriptor all pass through ViewQueue.
						bool cleanPage = otfFont.CleanPage;
						if (!cleanPage)
						{
							ViewQueue(font, PdfNames.BaseFont);
						}
						PdfCosDictionary descriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
						// Composite fonts keep their descriptor on the first DescendantFonts entry
						// rather than on the font itself.
						if (descriptor == null)
						{
							PdfCosArray descendantFonts = font[PdfNames.DescendantFonts] as PdfCosArray;
							if (descendantFonts != null)
							{
								PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;
								if (descendantFont != null)
								{
									if (!cleanPage)
									{
										ViewQueue(descendantFont, PdfNames.BaseFont);
									}
									descriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
								}
							}
						}
						if (descriptor != null)
						{
							if (!cleanPage)
							{
								ViewQueue(descriptor, PdfNames.FontName);
							}
							PdfCosStream fontFile = new PdfCosStream();
							fontFile.InternalStream = MivaFen.Core.Filters.Filter.ReduceSymbol(fontProgram);
							fontFile[PdfNames.Filter] = PdfNames.FlateDecode;
							// Length1 records the length of the uncompressed program, while the
							// stored data carries the FlateDecode filter.
							fontFile[PdfNames.Length1] = new PdfCosNumber((double)fontProgram.Length);
							descriptor[PdfNames.FontFile2] = fontFile;
							if (cidSetData.Length > 0)
							{
								PdfCosStream cidSet = new PdfCosStream();
								cidSet.InternalStream = MivaFen.Core.Filters.Filter.ReduceSymbol(cidSetData);
								cidSet[PdfNames.Filter] = PdfNames.FlateDecode;
								descriptor[PdfNames.CIDSet] = cidSet;
							}
						}
						// A font with no descriptor is still stamped, so it is not revisited for
						// this stamp.
						font[PdfCustomNames.caption] = new AssemblyInfo(stamp);
					}
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
			}
			PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
			if (xObjects == null)
			{
				return;
			}
			// Only XObjects whose subtype matches the fixed name and that have their own Resources
			// are descended into, using the same visited map and stamp.
			string[] keys = xObjects.Keys;
			PdfCosName xObjectKey = null;
			for (int i = 0; i < keys.Length; i++)
			{
				string xObjectName = keys[i];
				xObjectKey = PdfNames.GetMatchingName(xObjectName);
				PdfCosDictionary xObject = xObjects[xObjectKey] as PdfCosDictionary;
				if (xObject != null)
				{
					string xObjectSubtype = xObject.CleanAssembly(ReferenceFactory.SelectSymbol(439), "");
					if (xObjectSubtype == ReferenceFactory.SelectSymbol(14871))
					{
						PdfCosDictionary formResources = xObject[PdfNames.Resources] as PdfCosDictionary;
						if (formResources != null)
						{
							IncreaseControl(formResources, visited, stamp);
						}
					}
				}
			}
		}

		/// <summary>
		/// When the value contains the separator, everything up to and including the character at
		/// the found index is replaced by a fixed prefix, and the result is stored back as a name.
		/// Values without the separator, and missing values (read as empty), are left unchanged.
		/// </summary>
		private static void ViewQueue(PdfCosDictionary dictionary, PdfCosName key)
		{
			string keyValueAsString = dictionary.GetKeyValueAsString(key, "");
			int plusIndex = keyValueAsString.IndexOf(ReferenceFactory.SelectSymbol(24875));
			if (plusIndex != -1)
			{
				keyValueAsString = ReferenceFactory.SelectSymbol(131) + keyValueAsString.Substring(plusIndex + 1);
				dictionary[key] = new PdfCosName(keyValueAsString);
			}
		}

		/// <summary>
		/// Copies seven named sub-dictionaries from first and then from second. Keys are added only
		/// when they are missing, so first wins on a clash, and either argument may be null. A
		/// fixed four-name array is stored at the end.
		/// </summary>
		internal static PdfCosDictionary ConnectStub(PdfCosDictionary first, PdfCosDictionary second)
		{
			PdfCosDictionary merged = new PdfCosDictionary();
			ConnectStub(ReferenceFactory.SelectSymbol(24878), merged, first);
			ConnectStub(ReferenceFactory.SelectSymbol(24889), merged, first);
			ConnectStub(ReferenceFactory.SelectSymbol(24906), merged, first);
			ConnectStub(ReferenceFactory.SelectSymbol(24927), merged, first);
			ConnectStub(ReferenceFactory.SelectSymbol(14973), merged, first);
			ConnectStub(ReferenceFactory.SelectSymbol(24944), merged, first);
			ConnectStub(ReferenceFactory.SelectSymbol(1384), merged, first);
			ConnectStub(ReferenceFactory.SelectSymbol(24878), merged, second);
			ConnectStub(ReferenceFactory.SelectSymbol(24889), merged, second);
			ConnectStub(ReferenceFactory.SelectSymbol(24906), merged, second);
			ConnectStub(ReferenceFactory.SelectSymbol(24927), merged, second);
			ConnectStub(ReferenceFactory.SelectSymbol(14973), merged, second);
			ConnectStub(ReferenceFactory.SelectSymbol(24944), merged, second);
			ConnectStub(ReferenceFactory.SelectSymbol(1384), merged, second);
			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(new PdfCosName(ReferenceFactory.SelectSymbol(24967)));
			procSet.Add(new PdfCosName(ReferenceFactory.SelectSymbol(16202)));
			procSet.Add(new PdfCosName(ReferenceFactory.SelectSymbol(24976)));
			procSet.Add(new PdfCosName(ReferenceFactory.SelectSymbol(24991)));
			merged[ReferenceFactory.SelectSymbol(25006)] = procSet;
			return merged;
		}

		/// <summary>
		/// Creates the target entry if needed and copies only the keys the target does not already
		/// have. If the source entry exists but is not a dictionary, the target is still left with
		/// an empty dictionary under that name.
		/// </summary>
		private static void ConnectStub(string entryName, PdfCosDictionary target, PdfCosDictionary source)
		{
			if (source == null || source[entryName] == null)
			{
				return;
			}
			PdfCosName entryKey = PdfNames.GetMatchingName(entryName);
			PdfCosDictionary targetEntry = target[entryKey] as PdfCosDictionary;
			if (targetEntry == null)
			{
				targetEntry = new PdfCosDictionary();
				target[entryName] = targetEntry;
			}
			source = source[entryKey] as PdfCosDictionary;
			if (source != null)
			{
				string[] keys = source.Keys;
				for (int i = 0; i < keys.Length; i++)
				{
					string key = keys[i];
					if (targetEntry[key] == null)
					{
						targetEntry[key] = source[key];
					}
				}
			}
		}

		/// <summary>
		/// Returns the first value found on the dictionary or up its Parent chain, or null. The
		/// walk stops when a node's Parent is the node itself, so a direct self-reference cannot
		/// loop.
		/// </summary>
		internal static PdfCosObject ToggleView(PdfCosDictionary dictionary, PdfCosName key)
		{
			PdfCosDictionary parent = null;
			PdfCosObject value = dictionary[key];
			if (value == null)
			{
				parent = (dictionary[PdfNames.Parent] as PdfCosDictionary);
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
		/// Returns null when neither the inherited crop box nor the inherited media box is an
		/// array.
		/// </summary>
		internal static PdfCosArray CloneLine(PdfCosDictionary page)
		{
			PdfCosArray box = ToggleView(page, PdfNames.CropBox) as PdfCosArray;
			if (box == null)
			{
				box = (ToggleView(page, PdfNames.MediaBox) as PdfCosArray);
			}
			return box;
		}
	}
}
