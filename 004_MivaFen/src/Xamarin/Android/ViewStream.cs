/*
 * Converts points and rectangles between PDF page space and a view space taken from the crop box
 * (or media box) and the page rotation. At rotation 0 that view space is measured down from the
 * box's top-left corner. ConnectForm and ShowDomain undo each other, and JoinImage and
 * ReduceOutline apply them to rectangle corners. The file also walks resource dictionaries to
 * embed OpenType font data and merges two resource dictionaries into one. It looks up attributes
 * along the Parent chain too. The font walk shares a visited set and stamps each finished font
 * with a number, so repeat calls skip done work.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Text;
namespace MivaFen.Xamarin.Android {
	internal class ViewStream {
		/// <summary>
		/// Uses the crop box, or the media box when there is none, and converts a copy so the
		/// caller's point is untouched.
		/// </summary>
		internal static PdfPoint ConnectForm(PdfPoint versionCache, PdfPage currentHandler) {
			var boundingBox = currentHandler.CropBox;
			if (boundingBox == null) boundingBox = currentHandler.MediaBox;
			var point = new PdfPoint(versionCache.X, versionCache.Y);
			ConnectForm(point, boundingBox.LLX, boundingBox.LLY, boundingBox.URX, boundingBox.URY, currentHandler.Rotation);
			return point;
		}
		/// <summary>
		/// Converts in place for rotations 0, 90, 180 and 270 or their negatives; any other
		/// rotation leaves both coordinates 0. Example: with box 0,0,612,792, point (100, 700)
		/// becomes (100, 92) at rotation 0 and (700, 100) at rotation 90.
		/// </summary>
		internal static void ConnectForm(PdfPoint versionCache, double currentHandler, double activeTimer, double optionsCount, double sessionSet, int nodeCache) {
			double tempPointX = 0;
			double tempPointY = 0;
			switch (nodeCache) {
				case 0:
					tempPointX = versionCache.X - currentHandler;
					tempPointY = sessionSet - versionCache.Y;
					break;
				case 90:
				case -270:
					tempPointX = versionCache.Y - activeTimer;
					tempPointY = versionCache.X - currentHandler;
					break;
				case 180:
				case -180:
					tempPointX = optionsCount - versionCache.X;
					tempPointY = versionCache.Y - activeTimer;
					break;
				case 270:
				case -90:
					tempPointX = sessionSet - versionCache.Y;
					tempPointY = optionsCount - versionCache.X;
					break;
			}
			versionCache.X = tempPointX;
			versionCache.Y = tempPointY;
		}
		internal static PdfPoint ShowDomain(PdfPoint versionCache, PdfPage currentHandler) {
			var boundingBox = currentHandler.CropBox;
			if (boundingBox == null) boundingBox = currentHandler.MediaBox;
			var llx = boundingBox.LLX;
			var lly = boundingBox.LLY;
			var urx = boundingBox.URX;
			var ury = boundingBox.URY;
			var rotation = currentHandler.Rotation;
			var tempPoint = ShowDomain(versionCache, llx, lly, urx, ury, rotation);
			return tempPoint;
		}
		/// <summary>
		/// Reverses ConnectForm case by case and returns a new point. Example: at rotation 0 with
		/// ury 792, (100, 92) goes back to (100, 700). At 90, X is llx + Y and Y is lly + X.
		/// Unlisted rotations give (0, 0).
		/// </summary>
		internal static PdfPoint ShowDomain(PdfPoint versionCache, double currentHandler, double activeTimer, double optionsCount, double sessionSet, int nodeCache) {
			double tempPointX = 0;
			double tempPointY = 0;
			switch (nodeCache) {
				case 0:
					tempPointX = currentHandler + versionCache.X;
					tempPointY = sessionSet - versionCache.Y;
					break;
				case 90:
				case -270:
					tempPointX = currentHandler + versionCache.Y;
					tempPointY = activeTimer + versionCache.X;
					break;
				case 180:
				case -180:
					tempPointX = optionsCount - versionCache.X;
					tempPointY = activeTimer + versionCache.Y;
					break;
				case 270:
				case -90:
					tempPointX = optionsCount - versionCache.Y;
					tempPointY = sessionSet - versionCache.X;
					break;
			}
			var result = new PdfPoint(tempPointX, tempPointY);
			return result;
		}
		/// <summary>
		/// Min and absolute difference are needed because conversion can swap the corners. At
		/// rotation 0 the lower-left corner gets the larger view Y: (0, 0) maps to Y 792 on a
		/// 792-high box.
		/// </summary>
		internal static PdfVisualRectangle JoinImage(PdfStandardRectangle versionCache, PdfPage currentHandler) {
			var ll = ConnectForm(versionCache.LL, currentHandler);
			var ur = ConnectForm(versionCache.UR, currentHandler);
			var left = System.Math.Min(ll.X, ur.X);
			var top = System.Math.Min(ll.Y, ur.Y);
			var width = System.Math.Abs(ur.X - ll.X);
			var height = System.Math.Abs(ur.Y - ll.Y);
			var result = new PdfVisualRectangle(left, top, width, height);
			return result;
		}
		/// <summary>
		/// The view corners (Left, Top) and (Left + Width, Top + Height) are converted and stored
		/// as given, with no min or max applied.
		/// </summary>
		internal static PdfStandardRectangle ReduceOutline(PdfVisualRectangle versionCache, PdfPage currentHandler) {
			var ll = ShowDomain(new PdfPoint(versionCache.Left, versionCache.Top), currentHandler);
			var ur = ShowDomain(new PdfPoint(versionCache.Left + versionCache.Width, versionCache.Top + versionCache.Height), currentHandler);
			var result = new PdfStandardRectangle(ll.X, ll.Y, ur.X, ur.Y);
			return result;
		}
		/// <summary>
		/// Marking a dictionary as visited before going deeper stops repeated work and endless
		/// recursion through shared resources.
		/// </summary>
		internal static void ConnectServer(PdfCosDictionary versionCache, Dictionary<PdfCosDictionary, PdfCosDictionary> currentHandler,
			int activeTimer) {
			if (currentHandler.ContainsKey(versionCache)) return;
			currentHandler[versionCache] = versionCache;
			var fonts = versionCache[PdfNames.Font] as PdfCosDictionary;
			if (fonts != null) {
				foreach (var key in fonts.Keys) {
					var name = PdfNames.GetMatchingName(key);
					var font = fonts[name] as PdfCosDictionary;
					if (font == null) continue;
					// Only fonts with a DriveQueue under the custom key are handled. A font whose
					// stored number already equals activeTimer was finished by an earlier call and
					// is skipped.
					var fontSource = font[PdfCustomNames.activeTimer] as DriveQueue;
					if (fontSource == null) continue;
					var versionNumber = font[PdfCustomNames.optionsCount] as PdfCosNumber;
					if (versionNumber != null)	if (versionNumber.Value == activeTimer) continue;
					var otfFont = fontSource.RegisterDrive as OtfFont;
					// When the subtype matches a fixed string, an entry named by another fixed
					// string receives otfFont.DeletePartition().
					var subtype = font.DetachStub(TextFileStack.ShowDomain(24812), "");
					if (subtype == TextFileStack.ShowDomain(24831))
						font[TextFileStack.ShowDomain(24854)] = (PdfCosObject) otfFont.DeletePartition();
					// Fonts whose SortClient is false keep only that change and are neither
					// embedded nor stamped.
					if (!otfFont.SortClient) continue;
					var cidSetStream = new PdfBlockStream();
					var outputStream = otfFont.NavigateFile(cidSetStream);
					var useOriginalNames = otfFont.FreeTreeNode;
					// Unless FreeTreeNode is set, BaseFont here, the descendant's BaseFont and the
					// descriptor's FontName are all rewritten by ChangePage.
					if (!useOriginalNames)	ChangePage(font, PdfNames.BaseFont);
					var fontDescriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
					// A font without its own descriptor uses the one in the first entry of
					// DescendantFonts.
					if (fontDescriptor == null) {
						var descendantFonts = font[PdfNames.DescendantFonts] as PdfCosArray;
						if (descendantFonts != null) {
							var descendantFont = descendantFonts[0] as PdfCosDictionary;
							if (descendantFont != null) {
								if (!useOriginalNames) ChangePage(descendantFont, PdfNames.BaseFont);
								fontDescriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
							}
						}
					}
					if (fontDescriptor != null) {
						if (!useOriginalNames) ChangePage(fontDescriptor, PdfNames.FontName);
						var embeddedFontStream = new PdfCosStream();
						embeddedFontStream.InternalStream = Filter.FindCommand(outputStream);
						embeddedFontStream[PdfNames.Filter] = (PdfCosObject) PdfNames.FlateDecode;
						// Length1 holds the length of outputStream itself, not of the filtered
						// stream.
						embeddedFontStream[PdfNames.Length1] =
							(PdfCosObject) new PdfCosNumber(outputStream.Length);
						fontDescriptor[PdfNames.FontFile2] = (PdfCosObject) embeddedFontStream;
						// CIDSet is added only when NavigateFile wrote into cidSetStream.
						if (cidSetStream.Length > 0) {
							var cidSet = new PdfCosStream();
							cidSet.InternalStream = Filter.FindCommand(cidSetStream);
							cidSet[PdfNames.Filter] = (PdfCosObject) PdfNames.FlateDecode;
							fontDescriptor[PdfNames.CIDSet] = (PdfCosObject) cidSet;
						}
					}
					// Stamping activeTimer lets later calls with the same number skip this font.
					font[PdfCustomNames.optionsCount] = (PdfCosObject) new ConditionTree(activeTimer);
				}
			}
			var xObjects = versionCache[PdfNames.XObject] as PdfCosDictionary;
			if (xObjects == null) return;
			var keys = xObjects.Keys;
			PdfCosName name1 = null;
			for (var index = 0; index < keys.Length; index++) {
				name1 = PdfNames.GetMatchingName(keys[index]);
				var xObject = xObjects[name1] as PdfCosDictionary;
				if (xObject == null) continue;
				var subType = xObject.DetachStub(TextFileStack.ShowDomain(439), "");
				// Only XObjects whose subtype matches a fixed string have their Resources
				// processed, recursively, with the same visited set and number.
				if (subType != TextFileStack.ShowDomain(14871)) continue;
				var resources = xObject[PdfNames.Resources] as PdfCosDictionary;
				if (resources != null) ConnectServer(resources, currentHandler, activeTimer);
			}
		}
		/// <summary>
		/// If a fixed marker occurs in the entry's text, the text up to and including the match's
		/// first character is dropped. Another fixed string is put in front, and the result is
		/// stored back as a name. Otherwise the entry is unchanged.
		/// </summary>
		private static void ChangePage(PdfCosDictionary versionCache, PdfCosName currentHandler) {
			var baseFont = versionCache.GetKeyValueAsString(currentHandler, "");
			var offset = baseFont.IndexOf(TextFileStack.ShowDomain(24875));
			if (offset != -1) {
				baseFont = TextFileStack.ShowDomain(131) + baseFont.Substring(offset + 1);
				versionCache[currentHandler] =
					(PdfCosObject) new PdfCosName(baseFont);
			}
		}
		/// <summary>
		/// Copies seven fixed categories from versionCache first and currentHandler second. Because
		/// entries are copied only when absent, versionCache wins on a clash. A fixed array of four
		/// names is then stored under another key.
		/// </summary>
		internal static PdfCosDictionary EditComponent(PdfCosDictionary versionCache, PdfCosDictionary currentHandler) {
			var result = new PdfCosDictionary();
			EditComponent(TextFileStack.ShowDomain(24878), result, versionCache);
			EditComponent(TextFileStack.ShowDomain(24889), result, versionCache);
			EditComponent(TextFileStack.ShowDomain(24906), result, versionCache);
			EditComponent(TextFileStack.ShowDomain(24927), result, versionCache);
			EditComponent(TextFileStack.ShowDomain(14973), result, versionCache);
			EditComponent(TextFileStack.ShowDomain(24944), result, versionCache);
			EditComponent(TextFileStack.ShowDomain(1384), result, versionCache);
			EditComponent(TextFileStack.ShowDomain(24878), result, currentHandler);
			EditComponent(TextFileStack.ShowDomain(24889), result, currentHandler);
			EditComponent(TextFileStack.ShowDomain(24906), result, currentHandler);
			EditComponent(TextFileStack.ShowDomain(24927), result, currentHandler);
			EditComponent(TextFileStack.ShowDomain(14973), result, currentHandler);
			EditComponent(TextFileStack.ShowDomain(24944), result, currentHandler);
			EditComponent(TextFileStack.ShowDomain(1384), result, currentHandler);
			var procSetArray = new PdfCosArray();
			procSetArray.Add(new PdfCosName(TextFileStack.ShowDomain(24967)));
			procSetArray.Add(new PdfCosName(TextFileStack.ShowDomain(16202)));
			procSetArray.Add(new PdfCosName(TextFileStack.ShowDomain(24976)));
			procSetArray.Add(new PdfCosName(TextFileStack.ShowDomain(24991)));
			result[TextFileStack.ShowDomain(25006)] = (PdfCosObject) procSetArray;
			return result;
		}
		/// <summary>
		/// Returns when the source is null or lacks the category. Otherwise it creates the target
		/// category if missing and copies each source entry not yet present.
		/// </summary>
		private static void EditComponent(string versionCache, PdfCosDictionary currentHandler, PdfCosDictionary activeTimer) {
			if ((activeTimer == null) || (activeTimer[versionCache] == null)) return;
			var key = PdfNames.GetMatchingName(versionCache);
			var target = currentHandler[key] as PdfCosDictionary;
			if (target == null) {
				target = new PdfCosDictionary();
				currentHandler[versionCache] = (PdfCosObject) target;
			}
			activeTimer = activeTimer[key] as PdfCosDictionary;
			if (activeTimer != null) {
				var keys = activeTimer.Keys;
				foreach (var name in keys) {
					if (target[name] == null) {
						target[name] = activeTimer[name];
					}
				}
			}
		}
		/// <summary>
		/// Checks the dictionary, then each Parent in turn, and returns the first value found or
		/// null; a parent pointing to itself ends the search.
		/// </summary>
		internal static PdfCosObject PrintDockingPane(PdfCosDictionary versionCache, PdfCosName currentHandler) {
			var result = versionCache[currentHandler];
			if (result == null) {
				var dict = versionCache[PdfNames.Parent] as PdfCosDictionary;
				while (dict != null) {
					result = dict[currentHandler];
					if (result != null) break;
					var newDict = dict[PdfNames.Parent] as PdfCosDictionary;
					if (newDict == dict) {
						result = null;
						break;
					}
					dict = newDict;
				}
			}
			return result;
		}
		/// <summary>
		/// Returns the inherited CropBox array, or the inherited MediaBox when no CropBox array is
		/// found.
		/// </summary>
		internal static PdfCosArray UpdateQueue(PdfCosDictionary versionCache) {
			var boundingBoxArray = PrintDockingPane(versionCache, PdfNames.CropBox) as PdfCosArray;
			if (boundingBoxArray == null) boundingBoxArray = PrintDockingPane(versionCache, PdfNames.MediaBox) as PdfCosArray;
			return boundingBoxArray;
		}
	}
}
