/*
 * Converts points and rectangles between PDF page space and a top-left visual space, using the
 * crop box (or the media box) and the page rotation. It embeds font programs into font
 * dictionaries found in resources and merges resource dictionaries. It also resolves page
 * attributes that are inherited through the Parent chain. For rotations 0, ±90, ±180 and ±270, the
 * PublishDevice and ListMethod conversions undo each other, which the rectangle helpers rely on.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Xamarin.Android;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
	/// Provides utility methods.
	/// </summary>
	internal class OptionsTree
	{
		internal static PdfPoint PublishDevice(PdfPoint point, PdfPage page)
		{
			// The crop box takes precedence, and the media box is used only when no crop box is
			// set.
			PdfStandardRectangle pageBox = page.CropBox ?? page.MediaBox;
			var result = new PdfPoint(point.X, point.Y);
			PublishDevice(result, pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, page.Rotation);
			return result;
		}

		/// <summary>
		/// Changes the given point in place. With rotation 0 and box (0,0,612,792), the point
		/// (100,700) becomes (100,92), because y is measured down from ury. A rotation outside the
		/// listed values leaves x and y at 0.
		/// </summary>
		internal static void PublishDevice(PdfPoint point, double llx, double lly, double urx, double ury, int rotation)
		{
			double x = 0;
			double y = 0;
			if ((rotation == 0))
			{
				x = (point.X - llx);
				y = (ury - point.Y);
			}
			else
			{
				if (((rotation == 90) || (rotation == -270)))
				{
					x = (point.Y - lly);
					y = (point.X - llx);
				}
				else
				{
					if (((rotation == 180) || (rotation == -180)))
					{
						x = (urx - point.X);
						y = (point.Y - lly);
					}
					else
					{
						if (((rotation == 270) || (rotation == -90)))
						{
							x = (ury - point.Y);
							y = (urx - point.X);
						}
					}
				}
			}
			point.X = x;
			point.Y = y;
		}

		internal static PdfPoint ListMethod(PdfPoint point, PdfPage page)
		{
			PdfStandardRectangle pageBox = page.CropBox ?? page.MediaBox;
			PdfPoint result = ListMethod(point, pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, page.Rotation);
			return result;
		}

		/// <summary>
		/// Reverses PublishDevice for the same box and rotation and returns a new point. Example:
		/// with rotation 0 and box (0,0,612,792), (100,92) becomes (100,700). An unlisted rotation
		/// gives (0,0).
		/// </summary>
		internal static PdfPoint ListMethod(PdfPoint point, double llx, double lly, double urx, double ury, int rotation)
		{
			double x = 0;
			double y = 0;
			if ((rotation == 0))
			{
				x = (llx + point.X);
				y = (ury - point.Y);
			}
			else
			{
				if (((rotation == 90) || (rotation == -270)))
				{
					x = (llx + point.Y);
					y = (lly + point.X);
				}
				else
				{
					if (((rotation == 180) || (rotation == -180)))
					{
						x = (urx - point.X);
						y = (lly + point.Y);
					}
					else
					{
						if (((rotation == 270) || (rotation == -90)))
						{
							x = (urx - point.Y);
							y = (ury - point.X);
						}
					}
				}
			}
			PdfPoint result = new PdfPoint(x, y);
			return result;
		}
		
		internal static PdfVisualRectangle UpdateWindow(PdfStandardRectangle rectangle, PdfPage page)
		{
			PdfPoint lowerLeft = PublishDevice(rectangle.LL, page);
			PdfPoint upperRight = PublishDevice(rectangle.UR, page);
			// Taking the min and the absolute difference keeps the visual rectangle's width and
			// height non-negative, whichever way rotation swaps or flips the corners.
			double left = Math.Min(lowerLeft.X, upperRight.X);
			double top = Math.Min(lowerLeft.Y, upperRight.Y);
			double width = Math.Abs((upperRight.X - lowerLeft.X));
			double height = Math.Abs((upperRight.Y - lowerLeft.Y));
			PdfVisualRectangle result = new PdfVisualRectangle(left, top, width, height);
			return result;
		}

		internal static PdfStandardRectangle FreeBitmap(PdfVisualRectangle rectangle, PdfPage page)
		{
			PdfPoint topLeft = ListMethod(new PdfPoint(rectangle.Left, rectangle.Top), page);
			PdfPoint bottomRight = ListMethod(new PdfPoint((rectangle.Left + rectangle.Width), (rectangle.Top + rectangle.Height)), page);
			// The corners are passed in the order the conversion returns them and are not
			// normalized, unlike UpdateWindow.
			PdfStandardRectangle result = new PdfStandardRectangle(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y);
			return result;
		}

		internal static void CheckDatabase(PdfCosDictionary resources, Dictionary<PdfCosDictionary, PdfCosDictionary> visited, int version)
		{
			// The visited map keeps a resources dictionary that is shared or reached again through
			// XObjects from being processed twice, and stops endless recursion.
			if ((visited.ContainsKey(resources) == true))
			{
				return;
			}
			visited[resources] = resources;
			PdfCosDictionary fonts = (resources[PdfNames.Font] as PdfCosDictionary);
			if ((fonts != null))
			{
				foreach (string fontKey in fonts.Keys)
				{
					PdfCosName fontName = PdfNames.GetMatchingName(fontKey);
					PdfCosDictionary font = (fonts[fontName] as PdfCosDictionary);
					if ((font != null))
					{
						FileResolver fontResolver = (font[PdfCustomNames.uriLength] as FileResolver);
						if ((fontResolver != null))
						{
							// A font stamped with the same version number was already embedded for
							// this version and is skipped.
							PdfCosNumber fontVersion = (font[PdfCustomNames.timerList] as PdfCosNumber);
							if ((fontVersion != null))
							{
								if ((fontVersion.Value == version))
								{
									continue;
								}
							}
							OtfFont otfFont = (fontResolver.ExtractTreeNode as OtfFont);
							string keyValue = font.FreeAction(TemplateToken.ListMethod(24496), "");
							if ((keyValue == TemplateToken.ListMethod(24515)))
							{
								font[TemplateToken.ListMethod(24538)] = otfFont.SearchDatabase();
							}
							if ((otfFont.ConnectCommand == true))
							{
								PdfBlockStream cidSet = new PdfBlockStream();
								// Fills cidSet as a side effect. An empty cidSet means no CIDSet
								// entry is written further down.
								PdfBlockStream fontProgram = otfFont.BuildResource(cidSet);
								bool keepFontName = otfFont.FindCommand;
								if ((keepFontName == false))
								{
									DisconnectAssistant(font, PdfNames.BaseFont);
								}
								PdfCosDictionary descriptor = (font[PdfNames.FontDescriptor] as PdfCosDictionary);
								// A font with no direct descriptor is looked up through the first
								// DescendantFonts entry. The name rewriting also applies to that
								// descendant.
								if ((descriptor == null))
								{
									PdfCosArray descendantFonts = (font[PdfNames.DescendantFonts] as PdfCosArray);
									if ((descendantFonts != null))
									{
										PdfCosDictionary descendantFont = (descendantFonts[0] as PdfCosDictionary);
										if ((descendantFont != null))
										{
											if ((keepFontName == false))
											{
												DisconnectAssistant(descendantFont, PdfNames.BaseFont);
											}
											descriptor = (descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary);
										}
									}
								}
								if ((descriptor != null))
								{
									if ((keepFontName == false))
									{
										DisconnectAssistant(descriptor, PdfNames.FontName);
									}
									PdfCosStream fontFile = new PdfCosStream();
									fontFile.InternalStream = MivaFen.Core.Filters.Filter.AttachControl(fontProgram);
									fontFile[PdfNames.Filter] = PdfNames.FlateDecode;
									// Length1 records the font program's length before it goes
									// through AttachControl.
									fontFile[PdfNames.Length1] = new PdfCosNumber(fontProgram.Length);
									descriptor[PdfNames.FontFile2] = fontFile;
									if ((cidSet.Length > 0))
									{
										PdfCosStream cidSetStream = new PdfCosStream();
										cidSetStream.InternalStream = MivaFen.Core.Filters.Filter.AttachControl(cidSet);
										cidSetStream[PdfNames.Filter] = PdfNames.FlateDecode;
										descriptor[PdfNames.CIDSet] = cidSetStream;
									}
								}
								// The version is stamped only when ConnectCommand is true, so
								// fonts that were not embedded are looked at again on later calls.
								font[PdfCustomNames.timerList] = new XmlFileStream(version);
							}
						}
					}
				}
			}
			PdfCosDictionary xObjects = (resources[PdfNames.XObject] as PdfCosDictionary);
			if ((xObjects != null))
			{
				// Recurses only into XObjects whose matching key equals the expected token and
				// that have their own Resources dictionary.
				string[] keys = xObjects.Keys;
				PdfCosName keyName = null;
				for (int index = 0; (index < keys.Length); index = (index + 1))
				{
					keyName = PdfNames.GetMatchingName(keys[index]);
					PdfCosDictionary xObject = (xObjects[keyName] as PdfCosDictionary);
					if ((xObject != null))
					{
						string keyValue = xObject.FreeAction(TemplateToken.ListMethod(439), "");
						if ((keyValue == TemplateToken.ListMethod(14555)))
						{
							PdfCosDictionary xObjectResources = (xObject[PdfNames.Resources] as PdfCosDictionary);
							if ((xObjectResources != null))
							{
								CheckDatabase(xObjectResources, visited, version);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// When the name holds the separator, everything up to and including its first occurrence
		/// is replaced by a fixed prefix. A missing key gives an empty string, which is left
		/// unchanged.
		/// </summary>
		private static void DisconnectAssistant(PdfCosDictionary dictionary, PdfCosName key)
		{
			string name = dictionary.GetKeyValueAsString(key, "");
			int separatorIndex = name.IndexOf(TemplateToken.ListMethod(24559));
			if ((separatorIndex != -1))
			{
				name = (TemplateToken.ListMethod(131) + name.Substring((separatorIndex + 1)));
				dictionary[key] = new PdfCosName(name);
			}
		}
		
		/// <summary>
		/// Checks for resources.
		/// </summary>
		/// <param name="destination">The destination dictionary.</param>
		/// <param name="resources">The source of resources.</param>
		/// <returns>Merged dictionary.</returns>
		internal static PdfCosDictionary CheckComponent(PdfCosDictionary destination, PdfCosDictionary resources)
		{
			// Destination is merged before resources for each of the seven categories. Since
			// entries are only added when absent, destination entries win when the same name
			// appears in both.
			PdfCosDictionary merged = new PdfCosDictionary();
			CheckComponent(TemplateToken.ListMethod(24562), merged, destination);
			CheckComponent(TemplateToken.ListMethod(24573), merged, destination);
			CheckComponent(TemplateToken.ListMethod(24590), merged, destination);
			CheckComponent(TemplateToken.ListMethod(24611), merged, destination);
			CheckComponent(TemplateToken.ListMethod(14657), merged, destination);
			CheckComponent(TemplateToken.ListMethod(24628), merged, destination);
			CheckComponent(TemplateToken.ListMethod(1384), merged, destination);
			CheckComponent(TemplateToken.ListMethod(24562), merged, resources);
			CheckComponent(TemplateToken.ListMethod(24573), merged, resources);
			CheckComponent(TemplateToken.ListMethod(24590), merged, resources);
			CheckComponent(TemplateToken.ListMethod(24611), merged, resources);
			CheckComponent(TemplateToken.ListMethod(14657), merged, resources);
			CheckComponent(TemplateToken.ListMethod(24628), merged, resources);
			CheckComponent(TemplateToken.ListMethod(1384), merged, resources);
			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(new PdfCosName(TemplateToken.ListMethod(24651)));
			procSet.Add(new PdfCosName(TemplateToken.ListMethod(15886)));
			procSet.Add(new PdfCosName(TemplateToken.ListMethod(24660)));
			procSet.Add(new PdfCosName(TemplateToken.ListMethod(24675)));
			// A fixed array of four names is stored under its own key after the categories have
			// been merged.
			merged[TemplateToken.ListMethod(24690)] = procSet;
			return merged;
		}
		
		private static void CheckComponent(string key, PdfCosDictionary target, PdfCosDictionary source)
		{
			if (((source == null) 
						|| (source[key] == null)))
			{
				return;
			}
			PdfCosName keyName = PdfNames.GetMatchingName(key);
			PdfCosDictionary targetEntries = (target[keyName] as PdfCosDictionary);
			// The target sub-dictionary is created as soon as the source has the key, even if the
			// source value turns out not to be a dictionary.
			if ((targetEntries == null))
			{
				targetEntries = new PdfCosDictionary();
				target[key] = targetEntries;
			}
			source = (source[keyName] as PdfCosDictionary);
			if ((source != null))
			{
				string[] keys = source.Keys;
				for (int index = 0; (index < keys.Length); index = (index + 1))
				{
					// Existing target entries are never overwritten, so the first source merged
					// for a name wins.
					if ((targetEntries[keys[index]] == null))
					{
						targetEntries[keys[index]] = source[keys[index]];
					}
				}
			}
		}
		
		/// <summary>
		/// Returns the key's value from the dictionary or from the nearest Parent ancestor that has
		/// it, or null. A parent whose Parent is itself ends the walk.
		/// </summary>
		internal static PdfCosObject Replace(PdfCosDictionary dictionary, PdfCosName key)
		{
			PdfCosDictionary parent = null;
			PdfCosObject value = dictionary[key];
			if ((value == null))
			{
				parent = (dictionary[PdfNames.Parent] as PdfCosDictionary);
				while ((parent != null))
				{
					value = parent[key];
					if ((value != null))
					{
						break;
					}
					PdfCosDictionary nextParent = (parent[PdfNames.Parent] as PdfCosDictionary);
					if ((nextParent == parent))
					{
						value = null;
						break;
					}
					parent = nextParent;
				}
			}
			return value;
		}

		/// <summary>
		/// Looks for an inherited CropBox first and uses an inherited MediaBox only when no CropBox
		/// is found, so the result can be null.
		/// </summary>
		internal static PdfCosArray CloneDockingPane(PdfCosDictionary page)
		{
			PdfCosArray box = (Replace(page, PdfNames.CropBox) as PdfCosArray);
			
			if ((box == null))
			{
				box = (Replace(page, PdfNames.MediaBox) as PdfCosArray);
			}
			return box;
		}
	}
}
