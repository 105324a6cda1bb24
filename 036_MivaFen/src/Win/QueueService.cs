/*
 * Converts points and rectangles between PDF page space and a crop-box-relative space turned by
 * the page's rotation, using one quarter-turn formula per case in each direction. It also prepares
 * font resources for output: it walks a resource dictionary and the Form XObjects nested in it,
 * marking each processed font with a pass identifier so a font is handled once per pass. The
 * remaining helpers merge two resource dictionaries into a new one and look up entries that may be
 * inherited through Parent links.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Class with common functionality required in multiple places.
	/// </summary>
	internal class QueueService
	{
		/// <summary>
		/// Applies rotation to the specified "unrotated" point.
		/// </summary>
		/// <param name="point">PdfPoint to transform.</param>
		/// <param name="page">The page.</param>
		/// <returns>The transformed point.</returns>
		internal static PdfPoint AttachEditor(PdfPoint point, PdfPage page)
		{
			// The box's edges set where the origin lands; without a CropBox the MediaBox is used.
			PdfStandardRectangle cropBox = page.CropBox;
			if (cropBox == null)
			{
				cropBox = page.MediaBox;
			}
			// Working on a new point keeps the caller's point unchanged, because the overload
			// below overwrites the point it receives.
			PdfPoint pdfPoint = new PdfPoint(point.reasonSet, point.wrapperSet);
			AttachEditor(pdfPoint, cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY, page.Rotation);
			return pdfPoint;
		}

		/// <summary>
		/// Applies rotation to the specified "unrotated" point.
		/// </summary>
		/// <param name="pdfPoint">PdfPoint to transform.</param>
		/// <param name="llx">Low left X coordinate.</param>
		/// <param name="lly">Low left Y coordinate.</param>
		/// <param name="urx">Upper right X coordinate.</param>
		/// <param name="ury">Upper right Y coordinate.</param>
		/// <param name="rotation">Rotation.</param>
		internal static void AttachEditor(PdfPoint pdfPoint, double llx, double lly, double urx, double ury, int rotation)
		{
			// Only 0, ±90, ±180 and ±270 match a case; any other rotation leaves both values at 0.
			// Example for 0 with box (0,0,612,792): point (100,700) becomes (100,92), its distance
			// from the left edge and from the top edge.
			double num = 0.0;
			double num2 = 0.0;
			switch (rotation)
			{
			case 0:
				num = pdfPoint.reasonSet - llx;
				num2 = ury - pdfPoint.wrapperSet;
				break;
			// Example for 90 with box (0,0,612,792): point (100,700) becomes (700,100), since the
			// coordinates swap roles.
			case 90:
			case -270:
				num = pdfPoint.wrapperSet - lly;
				num2 = pdfPoint.reasonSet - llx;
				break;
			case 180:
			case -180:
				num = urx - pdfPoint.reasonSet;
				num2 = pdfPoint.wrapperSet - lly;
				break;
			case 270:
			case -90:
				num = ury - pdfPoint.wrapperSet;
				num2 = urx - pdfPoint.reasonSet;
				break;
			}
			// Both results are computed before either field is written, because every case reads
			// both original values.
			pdfPoint.reasonSet = num;
			pdfPoint.wrapperSet = num2;
		}

		/// <summary>
		/// Reverts the applied rotation.
		/// </summary>
		/// <param name="pdfPoint">The rotated PdfPoint.</param>
		/// <param name="page">The page.</param>
		/// <returns>The unrotated point.</returns>
		internal static PdfPoint JoinLine(PdfPoint pdfPoint, PdfPage page)
		{
			PdfStandardRectangle cropBox = page.CropBox;
			if (cropBox == null)
			{
				cropBox = page.MediaBox;
			}
			double llx = cropBox.LLX;
			double lly = cropBox.LLY;
			double urx = cropBox.URX;
			double ury = cropBox.URY;
			int rotation = page.Rotation;
			return JoinLine(pdfPoint, llx, lly, urx, ury, rotation);
		}

		/// <summary>
		/// Reverts the applied rotation.
		/// </summary>
		/// <param name="pdfPoint">The rotated PdfPoint.</param>
		/// <param name="llx">Low left X coordinate.</param>
		/// <param name="lly">Low left Y coordinate.</param>
		/// <param name="urx">Upper right X coordinate.</param>
		/// <param name="ury">Upper right Y coordinate.</param>
		/// <param name="rotation">Rotation.</param>
		internal static PdfPoint JoinLine(PdfPoint pdfPoint, double llx, double lly, double urx, double ury, int rotation)
		{
			// Each case undoes the arithmetic of the same case in AttachEditor. For 0 with box top
			// 792, (100,92) maps back to (100,700). An unmatched rotation yields (0,0).
			double num = 0.0;
			double num2 = 0.0;
			switch (rotation)
			{
			case 0:
				num = llx + pdfPoint.X;
				num2 = ury - pdfPoint.Y;
				break;
			case 90:
			case -270:
				num = llx + pdfPoint.Y;
				num2 = lly + pdfPoint.X;
				break;
			case 180:
			case -180:
				num = urx - pdfPoint.X;
				num2 = lly + pdfPoint.Y;
				break;
			case 270:
			case -90:
				num = urx - pdfPoint.Y;
				num2 = ury - pdfPoint.X;
				break;
			}
			return new PdfPoint(num, num2);
		}

		/// <summary>
		/// Returns PdfVisualRectangle corrected for page rotation and cropbox.
		/// </summary>
		/// <param name="pdfStandardRectangle">The rectangle in page coordinates.</param>
		/// <param name="page">The page.</param>
		/// <returns>The visual rectangle.</returns>
		internal static PdfVisualRectangle SortTeltanex(PdfStandardRectangle pdfStandardRectangle, PdfPage page)
		{
			// Rotation can make the transformed lower-left corner no longer the smallest, so Min
			// and Abs rebuild the rectangle. Example for 0 with box top 792: LL (100,100) and UR
			// (300,200) become (100,692) and (300,592), giving left 100, top 592, width 200,
			// height 100.
			PdfPoint pdfPoint = AttachEditor(pdfStandardRectangle.LL, page);
			PdfPoint pdfPoint2 = AttachEditor(pdfStandardRectangle.UR, page);
			double num = Math.Min(pdfPoint.X, pdfPoint2.X);
			double num2 = Math.Min(pdfPoint.Y, pdfPoint2.Y);
			double num3 = Math.Abs(pdfPoint2.X - pdfPoint.X);
			double num4 = Math.Abs(pdfPoint2.Y - pdfPoint.Y);
			return new PdfVisualRectangle(num, num2, num3, num4);
		}

		/// <summary>
		/// Returns PdfStandardRectangle corrected for page rotation and cropbox.
		/// </summary>
		/// <param name="pdfRectangle">The visual rectangle.</param>
		/// <param name="page">The page.</param>
		/// <returns>The rectangle in page coordinates.</returns>
		internal static PdfStandardRectangle CloneStore(PdfVisualRectangle pdfRectangle, PdfPage page)
		{
			// The corners are passed to the constructor as mapped, with no Min or Max. In the
			// rotation-0 example, (100,592) and (300,692) map to (100,200) and (300,100), so the
			// first point holds the larger Y.
			PdfPoint pdfPoint = JoinLine(new PdfPoint(pdfRectangle.Left, pdfRectangle.Top), page);
			PdfPoint pdfPoint2 = JoinLine(new PdfPoint(pdfRectangle.Left + pdfRectangle.Width, pdfRectangle.Top + pdfRectangle.Height), page);
			return new PdfStandardRectangle(pdfPoint.X, pdfPoint.Y, pdfPoint2.X, pdfPoint2.Y);
		}

		/// <summary>
		/// Searches page resources.
		/// </summary>
		/// <param name="resourceDict">The resource dictionary to search.</param>
		/// <param name="searchedDicts">Resource dictionaries already searched.</param>
		/// <param name="passId">Identifier of the current pass.</param>
		internal static void SearchQueue(PdfCosDictionary resourceDict, Dictionary<PdfCosDictionary, PdfCosDictionary> searchedDicts, int passId)
		{
			// searchedDicts records each dictionary already visited, so a dictionary reached
			// twice, whether shared or through nested XObjects, is processed only once per call
			// chain.
			if (searchedDicts.ContainsKey(resourceDict))
			{
				return;
			}
			searchedDicts[resourceDict] = resourceDict;
			PdfCosDictionary pdfCosDictionary = resourceDict[PdfNames.Font] as PdfCosDictionary;
			if (pdfCosDictionary != null)
			{
				foreach (string item in pdfCosDictionary.Keys)
				{
					PdfCosName matchingName = PdfNames.GetMatchingName(item);
					PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[matchingName] as PdfCosDictionary;
					if (pdfCosDictionary2 != null)
					{
						// Only font dictionaries holding a PackageManager under the custom queryID
						// key are processed; all other fonts are left as they are.
						PackageManager packageManager = pdfCosDictionary2[PdfCustomNames.queryID] as PackageManager;
						if (packageManager != null)
						{
							PdfCosNumber pdfCosNumber = pdfCosDictionary2[PdfCustomNames.containerHeader] as PdfCosNumber;
							// A containerHeader number equal to passId means this font was handled
							// earlier in the same pass, so it is skipped.
							if (pdfCosNumber != null && pdfCosNumber.Value == passId)
							{
								continue;
							}
							OtfFont otfFont = packageManager.ConnectClient as OtfFont;
							// When the string entry under one key equals a given value, the entry
							// under another key is set from ResolvePackage.
							if (pdfCosDictionary2.CloneRegistry(ProcessAttribute.JoinLine(26303), "") == ProcessAttribute.JoinLine(26322))
							{
								pdfCosDictionary2[ProcessAttribute.JoinLine(26345)] = otfFont.ResolvePackage();
							}
							if (otfFont.FormatDisk)
							{
								// HidePartition receives pdfBlockStream and returns a second
								// stream; the returned stream becomes FontFile2, and
								// pdfBlockStream becomes CIDSet only if something was written into
								// it.
								PdfBlockStream pdfBlockStream = new PdfBlockStream();
								PdfBlockStream pdfBlockStream2 = otfFont.HidePartition(pdfBlockStream);
								bool registerMethod = otfFont.RegisterMethod;
								// When RegisterMethod is false, the name entries are rewritten on
								// the font, its first descendant font and its descriptor, so all
								// three carry the edited name.
								if (!registerMethod)
								{
									InsertOutline(pdfCosDictionary2, PdfNames.BaseFont);
								}
								PdfCosDictionary pdfCosDictionary3 = pdfCosDictionary2[PdfNames.FontDescriptor] as PdfCosDictionary;
								// A font without its own FontDescriptor has it looked up on the
								// first entry of DescendantFonts.
								if (pdfCosDictionary3 == null)
								{
									PdfCosArray pdfCosArray = pdfCosDictionary2[PdfNames.DescendantFonts] as PdfCosArray;
									if (pdfCosArray != null)
									{
										PdfCosDictionary pdfCosDictionary4 = pdfCosArray[0] as PdfCosDictionary;
										if (pdfCosDictionary4 != null)
										{
											if (!registerMethod)
											{
												InsertOutline(pdfCosDictionary4, PdfNames.BaseFont);
											}
											pdfCosDictionary3 = (pdfCosDictionary4[PdfNames.FontDescriptor] as PdfCosDictionary);
										}
									}
								}
								if (pdfCosDictionary3 != null)
								{
									if (!registerMethod)
									{
										InsertOutline(pdfCosDictionary3, PdfNames.FontName);
									}
									PdfCosStream pdfCosStream = new PdfCosStream();
									// Length1 holds the length of the stream before
									// ReplaceEmulator, and the Filter entry declares FlateDecode
									// for the data it produces.
									pdfCosStream.InternalStream = Filter.ReplaceEmulator(pdfBlockStream2);
									pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
									pdfCosStream[PdfNames.Length1] = new PdfCosNumber(pdfBlockStream2.Length);
									pdfCosDictionary3[PdfNames.FontFile2] = pdfCosStream;
									if (pdfBlockStream.Length > 0)
									{
										PdfCosStream pdfCosStream2 = new PdfCosStream();
										pdfCosStream2.InternalStream = Filter.ReplaceEmulator(pdfBlockStream);
										pdfCosStream2[PdfNames.Filter] = PdfNames.FlateDecode;
										pdfCosDictionary3[PdfNames.CIDSet] = pdfCosStream2;
									}
								}
								// The pass marker is written even when no descriptor was found, so
								// later calls with the same passId skip this font.
								pdfCosDictionary2[PdfCustomNames.containerHeader] = new IconResolver(passId);
							}
						}
					}
				}
			}

			// XObject entries whose string value under one key equals a given value and that have
			// their own Resources are searched recursively, sharing the visited set and passId.
			PdfCosDictionary pdfCosDictionary5 = resourceDict[PdfNames.XObject] as PdfCosDictionary;
			if (pdfCosDictionary5 != null)
			{
				string[] keys = pdfCosDictionary5.Keys;
				PdfCosName pdfCosName = null;
				for (int i = 0; i < keys.Length; i++)
				{
					pdfCosName = PdfNames.GetMatchingName(keys[i]);
					PdfCosDictionary pdfCosDictionary6 = pdfCosDictionary5[pdfCosName] as PdfCosDictionary;
					if (pdfCosDictionary6 != null && pdfCosDictionary6.CloneRegistry(ProcessAttribute.JoinLine(1103), "") == ProcessAttribute.JoinLine(14802))
					{
						PdfCosDictionary pdfCosDictionary7 = pdfCosDictionary6[PdfNames.Resources] as PdfCosDictionary;
						if (pdfCosDictionary7 != null)
						{
							SearchQueue(pdfCosDictionary7, searchedDicts, passId);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns without a change when the name lacks the searched text. Otherwise it drops
		/// everything up to and including the character at the match position, prepends a fixed
		/// prefix, and stores the result as a name.
		/// </summary>
		private static void InsertOutline(PdfCosDictionary dict, PdfCosName key)
		{
			string text = dict.GetKeyValueAsString(key, "");
			int num = text.IndexOf(ProcessAttribute.JoinLine(26366));
			if (num != -1)
			{
				text = ProcessAttribute.JoinLine(525) + text.Substring(num + 1);
				dict[key] = new PdfCosName(text);
			}
		}

		/// <summary>
		/// Combines two PdfResources dictionaries.
		/// </summary>
		/// <param name="mainDict">The first resource dictionary.</param>
		/// <param name="secondDict">The second resource dictionary.</param>
		/// <returns>Combined dictionary.</returns>
		internal static PdfCosDictionary IncreaseStream(PdfCosDictionary mainDict, PdfCosDictionary secondDict)
		{
			// Copies seven resource categories into a new dictionary, taking mainDict first. The
			// helper only adds keys the target lacks, so on a name clash the entry from mainDict
			// wins.
			PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
			IncreaseStream(ProcessAttribute.JoinLine(26369), pdfCosDictionary, mainDict);
			IncreaseStream(ProcessAttribute.JoinLine(26380), pdfCosDictionary, mainDict);
			IncreaseStream(ProcessAttribute.JoinLine(26397), pdfCosDictionary, mainDict);
			IncreaseStream(ProcessAttribute.JoinLine(26418), pdfCosDictionary, mainDict);
			IncreaseStream(ProcessAttribute.JoinLine(14973), pdfCosDictionary, mainDict);
			IncreaseStream(ProcessAttribute.JoinLine(26435), pdfCosDictionary, mainDict);
			IncreaseStream(ProcessAttribute.JoinLine(528), pdfCosDictionary, mainDict);
			// The second pass can only add keys missing after the first, so running it after
			// mainDict sets the priority.
			IncreaseStream(ProcessAttribute.JoinLine(26369), pdfCosDictionary, secondDict);
			IncreaseStream(ProcessAttribute.JoinLine(26380), pdfCosDictionary, secondDict);
			IncreaseStream(ProcessAttribute.JoinLine(26397), pdfCosDictionary, secondDict);
			IncreaseStream(ProcessAttribute.JoinLine(26418), pdfCosDictionary, secondDict);
			IncreaseStream(ProcessAttribute.JoinLine(14973), pdfCosDictionary, secondDict);
			IncreaseStream(ProcessAttribute.JoinLine(26435), pdfCosDictionary, secondDict);
			IncreaseStream(ProcessAttribute.JoinLine(528), pdfCosDictionary, secondDict);
			// The four-name array is stored under its key every time, whatever the inputs contain.
			PdfCosArray pdfCosArray = new PdfCosArray();
			pdfCosArray.Add(new PdfCosName(ProcessAttribute.JoinLine(26458)));
			pdfCosArray.Add(new PdfCosName(ProcessAttribute.JoinLine(16202)));
			pdfCosArray.Add(new PdfCosName(ProcessAttribute.JoinLine(26467)));
			pdfCosArray.Add(new PdfCosName(ProcessAttribute.JoinLine(26482)));
			pdfCosDictionary[ProcessAttribute.JoinLine(26497)] = pdfCosArray;
			return pdfCosDictionary;
		}

		/// <summary>
		/// A null source or an absent category leaves targetDict unchanged; the target
		/// subdictionary is created only when the source has that category.
		/// </summary>
		private static void IncreaseStream(string resourceType, PdfCosDictionary targetDict, PdfCosDictionary sourceDict)
		{
			if (sourceDict == null || sourceDict[resourceType] == null)
			{
				return;
			}
			PdfCosName matchingName = PdfNames.GetMatchingName(resourceType);
			PdfCosDictionary pdfCosDictionary = targetDict[matchingName] as PdfCosDictionary;
			if (pdfCosDictionary == null)
			{
				pdfCosDictionary = new PdfCosDictionary();
				targetDict[resourceType] = pdfCosDictionary;
			}
			// If the source's category entry is not a dictionary, the target still keeps the empty
			// subdictionary created above.
			sourceDict = (sourceDict[matchingName] as PdfCosDictionary);
			if (sourceDict != null)
			{
				foreach (string item in sourceDict.Keys)
				{
					// Keys already present in the target are never overwritten.
					if (pdfCosDictionary[item] == null)
					{
						pdfCosDictionary[item] = sourceDict[item];
					}
				}
			}
		}

		/// <summary>
		/// Searches resource dict for the specified resource. Takes into account inherited resources.
		/// </summary>
		/// <param name="resourceDict">The dictionary to search.</param>
		/// <param name="resourceName">The name of the entry.</param>
		/// <returns>The entry, or null if not found.</returns>
		internal static PdfCosObject ProcessResource(PdfCosDictionary resourceDict, PdfCosName resourceName)
		{
			// The entry is taken from resourceDict itself first; only when it is absent does the
			// search climb the Parent chain.
			PdfCosDictionary pdfCosDictionary = null;
			PdfCosObject pdfCosObject = resourceDict[resourceName];
			if (pdfCosObject == null)
			{
				pdfCosDictionary = (resourceDict[PdfNames.Parent] as PdfCosDictionary);
				while (pdfCosDictionary != null)
				{
					pdfCosObject = pdfCosDictionary[resourceName];
					if (pdfCosObject != null)
					{
						break;
					}
					PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.Parent] as PdfCosDictionary;
					// A dictionary whose Parent is itself ends the search with null instead of
					// looping.
					if (pdfCosDictionary2 == pdfCosDictionary)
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
		/// Searches pageDict for MediaBox \ CropBox entries.
		/// </summary>
		/// <param name="pageDict">The page dictionary.</param>
		/// <returns>The CropBox array, or the MediaBox array if there is no CropBox.</returns>
		internal static PdfCosArray DetachPane(PdfCosDictionary pageDict)
		{
			// A CropBox, whether direct or inherited, takes priority over a MediaBox; the result
			// is null when neither resolves to an array.
			PdfCosArray pdfCosArray = ProcessResource(pageDict, PdfNames.CropBox) as PdfCosArray;
			if (pdfCosArray == null)
			{
				pdfCosArray = (ProcessResource(pageDict, PdfNames.MediaBox) as PdfCosArray);
			}
			return pdfCosArray;
		}
	}
}
