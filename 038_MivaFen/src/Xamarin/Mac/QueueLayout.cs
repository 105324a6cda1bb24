/*
 * Shares identical image streams between XObject resources. Each page's Resources dictionary is
 * walked, and every stream of one subtype is compared with the streams already kept. A match
 * replaces the resource entry with the kept stream; otherwise the new stream is added to the kept
 * set. Streams of a second subtype have their own Resources walked recursively. A visited set
 * keeps each such stream from being walked more than once. Both ReplaceSelection overloads share
 * one kept dictionary across all pages, so matches are found across the whole document.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Provides support for sharing identical images across document resources.
	/// </summary>
	internal class QueueLayout
	{
		/// <summary>
		/// Creates a new instance of QueueLayout.
		/// </summary>
		internal QueueLayout()
		{
		}

		/// <summary>
		/// Replaces duplicate images in the page resources with shared instances.
		/// </summary>
		internal static void ReplaceSelection(DomainInvoker firstGenerator)
		{
			PdfCosDictionary declarationClaim;
			int declarationRule;
			Dictionary<string, PdfCosStream> patternAct = new Dictionary<string, PdfCosStream>();
			HashSet<PdfCosDictionaryContainer> redirectOption = new HashSet<PdfCosDictionaryContainer>();

			// get the pages tree
			PdfCosDictionary chartReset = firstGenerator.FormatVector[PdfNames.Pages] as PdfCosDictionary;

			// collect the pages
			firstGenerator.RebuildPath.Clear();
			// SplitToolbar fills RebuildPath from the pages tree; it was cleared first so that
			// pages from an earlier walk are not processed again.
			firstGenerator.SplitToolbar(chartReset);

			for (declarationRule = 0; declarationRule < firstGenerator.RebuildPath.Count; declarationRule++)
			{
				// register the images in the page resources
				declarationClaim = firstGenerator.RebuildPath[declarationRule][PdfNames.Resources] as PdfCosDictionary;
				if (declarationClaim != null)
				{
					// Pages without a Resources dictionary are skipped.
					RegisterOutline(declarationClaim, patternAct, redirectOption);
				}
			}
		}

		/// <summary>
		/// Replaces duplicate images in the page resources with shared instances.
		/// </summary>
		internal static void ReplaceSelection(PdfFixedDocument document)
		{
			Dictionary<string, PdfCosStream> deviceRoute = new Dictionary<string, PdfCosStream>();
			HashSet<PdfCosDictionaryContainer> readingToggle = new HashSet<PdfCosDictionaryContainer>();

			for (int waitHistory = 0; waitHistory < document.Pages.Count; waitHistory++)
			{
				// register the images in the page resources
				PdfCosDictionary perimeterBind = document.Pages[waitHistory].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
				if (perimeterBind != null)
				{
					RegisterOutline(perimeterBind, deviceRoute, readingToggle);
				}
			}
		}

		/// <summary>
		/// Registers the images in the resources and replaces duplicates, descending into forms.
		/// </summary>
		private static void RegisterOutline(PdfCosDictionary firstGenerator, Dictionary<string, PdfCosStream> childData, HashSet<PdfCosDictionaryContainer> addressDisposed)
		{
			PdfCosDictionary subAppend = firstGenerator[PdfNames.XObject] as PdfCosDictionary;
			// A resources dictionary with no XObject entry has nothing to share.
			if (subAppend == null)
			{
				return;
			}

			bool clearDivided;
			foreach (string tapForm in subAppend.Keys)
			{
				PdfCosStream markerWatch = subAppend[tapForm] as PdfCosStream;
				if (markerWatch == null)
				{
					continue;
				}

				string replaceAssign = markerWatch.GetKeyValueAsString(PdfNames.Subtype, "");
				if (replaceAssign == BookmarkSet.RegisterOutline(12840))
				{
					bool fileMatch = false;
					// Each candidate is checked by a linear scan over every kept stream, so the
					// cost grows with the number of distinct images.
					foreach (KeyValuePair<string, PdfCosStream> spacePattern in childData)
					{
						if (!PrintTextFile(spacePattern.Value, markerWatch))
						{
							continue;
						}

						// The resource name stays the same but now points at the kept stream, so
						// identical images end up as one shared object.
						subAppend[tapForm] = spacePattern.Value;
						fileMatch = true;
						break;
					}

					if (!fileMatch)
					{
						// The key is a fixed prefix plus the current count. Keys are only ever
						// added here, so they run 0, 1, 2 and never collide.
						childData[BookmarkSet.RegisterOutline(14887) + childData.Count.ToString()] = markerWatch;
					}
				}

				if (replaceAssign != BookmarkSet.RegisterOutline(14871))
				{
					continue;
				}

				PdfCosDictionary movesSetup = markerWatch[PdfNames.Resources] as PdfCosDictionary;
				// The visited check stops a form that is used by several pages, or that reaches
				// itself, from being walked again.
				if (!addressDisposed.Contains(markerWatch))
				{
					clearDivided = addressDisposed.Add(markerWatch);
					if (movesSetup != null)
					{
						RegisterOutline(movesSetup, childData, addressDisposed);
					}
				}
			}
		}

		/// <summary>
		/// Checks whether two image streams are identical.
		/// </summary>
		private static bool PrintTextFile(PdfCosStream firstGenerator, PdfCosStream childData)
		{
			// ListEmulator returns 0 when the key is missing, so a stream that lacks a dimension
			// never matches. Example: widths 100 and 100 pass, but 0 and 0 fail.
			int exportPoint = firstGenerator.ListEmulator(PdfNames.Width, 0);
			int frameReceive = childData.ListEmulator(PdfNames.Width, 0);
			if (exportPoint != frameReceive || exportPoint == frameReceive && exportPoint == 0)
			{
				return false;
			}

			int filterAssign = firstGenerator.ListEmulator(PdfNames.Height, 0);
			int addreceiveMarker = childData.ListEmulator(PdfNames.Height, 0);
			if (filterAssign != addreceiveMarker || filterAssign == addreceiveMarker && filterAssign == 0)
			{
				return false;
			}

			int movesScript = firstGenerator.ListEmulator(PdfNames.BitsPerComponent, 0);
			int formUpdate = childData.ListEmulator(PdfNames.BitsPerComponent, 0);
			if (movesScript != formUpdate || movesScript == formUpdate && movesScript == 0)
			{
				return false;
			}

			string utilityZero = firstGenerator.GetKeyValueAsString(PdfNames.ColorSpace, "");
			string logInfo = childData.GetKeyValueAsString(PdfNames.ColorSpace, "");
			// When the colour spaces differ or both are empty, the streams can still match only if
			// their ImageMask values agree and differ from the default.
			if (utilityZero != logInfo || utilityZero == logInfo && utilityZero == "")
			{
				string sizeTag = firstGenerator.GetKeyValueAsString(PdfNames.ImageMask, BookmarkSet.RegisterOutline(14892));
				string errorCard = childData.GetKeyValueAsString(PdfNames.ImageMask, BookmarkSet.RegisterOutline(14892));
				if (sizeTag != errorCard || sizeTag == errorCard && sizeTag == BookmarkSet.RegisterOutline(14892))
				{
					return false;
				}
			}

			int widgetTarget = firstGenerator.ListEmulator(PdfNames.Length, 0);
			int swapHide = childData.ListEmulator(PdfNames.Length, 0);
			if (widgetTarget != swapHide || widgetTarget == swapHide && widgetTarget == 0)
			{
				return false;
			}

			// The casts assume both internal streams are block streams.
			PdfBlockStream denyRotate = (PdfBlockStream)firstGenerator.InternalStream;
			PdfBlockStream correctFocus = (PdfBlockStream)childData.InternalStream;
			if (denyRotate.Length != correctFocus.Length)
			{
				return false;
			}

			long searchControl = denyRotate.Length;
			List<byte[]> securityAchieve = denyRotate.GenerateBuilder;
			List<byte[]> logActual = correctFocus.GenerateBuilder;
			int allowWave = 0;
			while (searchControl > 0)
			{
				// The byte compare walks both chunk lists by the same index. Example: for length
				// 10 with 8-byte then 4-byte chunks, it checks 8 bytes and then the first 2 of the
				// next chunk.
				int optionBind = (int)System.Math.Min(searchControl, securityAchieve[allowWave].Length);
				for (int queueReveal = 0; queueReveal < optionBind; queueReveal++)
				{
					if (securityAchieve[allowWave][queueReveal] != logActual[allowWave][queueReveal])
					{
						return false;
					}
				}

				searchControl -= optionBind;
				allowWave++;
			}

			// compare the soft masks
			PdfCosStream clearStack = firstGenerator[PdfNames.SMask] as PdfCosStream;
			PdfCosStream edgeSafe = childData[PdfNames.SMask] as PdfCosStream;
			// Soft masks are compared by reference, so two images are merged only if both lack a
			// mask or they share the same mask object.
			if (clearStack != edgeSafe)
			{
				return false;
			}

			return true;
		}
	}
}
