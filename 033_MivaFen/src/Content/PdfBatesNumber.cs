/*
 * Stamps a formatted Bates number onto PDF pages as a marked-content artifact, reads it back by
 * parsing page content streams, and removes it again. Writing draws the text inside an /Artifact
 * block whose properties carry the number, then records a PieceInfo entry on the page tagged
 * /Private /BatesN. Reading and removal both parse page content through a ConditionOptions
 * instance bound to the page's content container. Removal first rewrites the content streams and
 * then deletes the tagged PieceInfo entries from the page and from its form XObjects.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Uwp;

namespace MivaFen.Content
{
	/// <summary>
	/// Provides access to Bates number write and read methods.
	/// </summary>
	public class PdfBatesNumber
	{
		/// <summary>
		/// Internal, so code outside the assembly cannot create instances; every member is static.
		/// </summary>
		internal PdfBatesNumber()
		{

		}

		/// <summary>
		/// Writes text with specified formatted document number on the last page of PDF document.
		/// </summary>
		/// <param name="document">The PDF document.</param>
		/// <param name="batesNumberProvider">The PDF Bates number provider.</param>
		/// <param name="batesNumberAppearance">The PDF Bates number appearance.</param>
		public static void WriteBatesNumber(PdfFixedDocument document, PdfBatesNumberProvider batesNumberProvider, PdfBatesNumberAppearance batesNumberAppearance)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}

			// Pages are stamped in index order; the per-page overload checks provider and
			// appearance, so a null one throws on the first page, while an empty document writes
			// nothing and throws nothing.
			for (int i = 0; i < document.Pages.Count; i++)
			{
				WriteBatesNumber(document.Pages[i], batesNumberProvider, batesNumberAppearance);
			}
		}

		/// <summary>
		/// Writes text with specified formatted document number on the specified page.
		/// </summary>
		/// <param name="page">The PDF document page.</param>
		/// <param name="batesNumberProvider">The PDF Bates number provider.</param>
		/// <param name="batesNumberAppearance">The PDF Bates number appearance.</param>
		public static void WriteBatesNumber(PdfPage page, PdfBatesNumberProvider batesNumberProvider, PdfBatesNumberAppearance batesNumberAppearance)
		{
			if (page == null)
			{
				throw new ArgumentNullException("page");
			}

			if (batesNumberProvider == null)
			{
				throw new ArgumentNullException("batesNumberProvider");
			}

			if (batesNumberAppearance == null)
			{
				throw new ArgumentNullException("batesNumberAppearance");
			}

			// Properties of the marked-content block; Contents is added later, once the number
			// text is known.
			PdfCosDictionary properties = new PdfCosDictionary();

			properties[PdfNames.Type] = PdfNames.Pagination;
			properties[PdfNames.Subtype] = PdfNames.BatesN;

			string batesDocSettings = batesNumberProvider.HideRegistry();

			// The provider receives the zero-based page index, so the first page of a document
			// gets 0.
			int n = -1; // use -1 if the page is not attached to the document

			if (page.Document != null)
			{
				n = page.Document.Pages.IndexOf(page);
			}

			// gets the formatted bates number

			string batesNumber = batesNumberProvider.GetBatesNumber(n);

			// draw the bates number

			PdfStringAppearanceOptions sao = new PdfStringAppearanceOptions(batesNumberAppearance.Font, null, batesNumberAppearance.Brush);
			PdfStringLayoutOptions slo = new PdfStringLayoutOptions();

			// Position and alignment come straight from the appearance; its default location is
			// (0, 0).
			slo.X = batesNumberAppearance.Location.X;
			slo.Y = batesNumberAppearance.Location.Y;
			slo.HorizontalAlign = batesNumberAppearance.HorizontalAlign;
			slo.VerticalAlign = batesNumberAppearance.VerticalAlign;

			properties[PdfNames.Contents] = new PdfCosString(batesNumber);

			// BeginMarkedContent and EndMarkedContent must bracket DrawString so the drawn text
			// sits inside the /Artifact block.
			page.Graphics.BeginMarkedContent("/Artifact", properties);
			page.Graphics.DrawString(batesNumber, sao, slo);
			page.Graphics.EndMarkedContent();

			// update page data

			PdfCosDictionary pieceInfo = page.CosDictionary[PdfNames.PieceInfo] as PdfCosDictionary;

			// An existing PieceInfo dictionary is reused and its other entries are kept.
			if (pieceInfo == null)
			{
				pieceInfo = new PdfCosDictionary();
				page.CosDictionary[PdfNames.PieceInfo] = pieceInfo;
			}

			PdfCosDictionary batesRegestry = new PdfCosDictionary();

			// Writing again replaces this record, so a page keeps one record even though the text
			// is drawn once per call.
			pieceInfo["/MIVOZA.PDF:BatesNumber"] = batesRegestry;

			batesRegestry["/LastModified"] = new PdfCosString(WindowTree.RemoveProject(DateTime.Now));
			// RemoveBatesNumberPieceInfo deletes records by matching this /BatesN value.
			batesRegestry["/Private"] = new PdfCosName("/BatesN");
			batesRegestry["/DocSettings"] = new PdfCosString(batesDocSettings);
		}

		/// <summary>
		/// Reads Bates number text from specified page.
		/// </summary>
		/// <param name="page">The PDF document page.</param>
		public static string ReadBatesNumber(PdfPage page)
		{
			// Stays empty when Contents is not an array or when parsing collects no entries.
			string batesNumber = "";

			PdfCosArray pageContents = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

			if (pageContents != null)
			{
				ConditionOptions ps = new ConditionOptions(page, null);

				ps.Context = page.ContentStreamContainer;

				for (int i = 0; i < pageContents.Length; i++)
				{
					PdfCosStream pageContent = pageContents[i] as PdfCosStream;

					if (pageContent != null)
					{
						// The same parser state runs over every stream in order, so content split
						// across streams is read as one sequence.
						ps.ParseContent(pageContent.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
					}
				}

				ps.HandleEndParsing();

				// The last collected entry wins, so with several numbers on a page the one latest
				// in content order is returned.
				if (ps.BatchBuildNode.Count > 0)
				{
					batesNumber = ps.BatchBuildNode[ps.BatchBuildNode.Count - 1];
				}
			}

			return batesNumber;
		}

		/// <summary>
		/// Removes Bates number text from specified page.
		/// </summary>
		/// <param name="page">The PDF document page.</param>
		public static void RemoveBatesNumber(PdfPage page)
		{
			// Content streams are rewritten before the PieceInfo records are removed.
			RemoveBatesNumberFromContent(page);

			RemoveBatesNumberPieceInfo(page.CosDictionary);
		}

		/// <summary>
		/// Consecutive streams whose TestServer is false are merged and reparsed as one replacement
		/// stream; any other stream is reparsed in place.
		/// </summary>
		private static void RemoveBatesNumberFromContent(PdfPage page)
		{
			PdfCosArray pageContents = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

			if (pageContents != null)
			{
				ConditionOptions ps = new ConditionOptions(page, null);

				ps.Context = page.ContentStreamContainer;
				ps.HidePath = true;

				PdfBlockStream rawContent = new PdfBlockStream();

				int streamFirst = -1;
				int streamCount = 0;

				// One set is shared by every parse in this call.
				HashSet<PdfCosDictionary> processedDictionaries = new HashSet<PdfCosDictionary>();

				// Running one step past the end, with a null stream, flushes a run still held in
				// rawContent.
				for (int i = 0; i <= pageContents.Length; ++i)
				{
					PdfCosStream pageContent = i < pageContents.Length ? pageContents[i] as PdfCosStream : null;

					if (pageContent != null || rawContent.Position > 0)
					{
						if (pageContent != null && pageContent.TestServer == false)
						{
							if (streamFirst == -1)
							{
								streamFirst = i;
							}

							pageContent.DecodedStream.WriteTo(rawContent);

							++streamCount;
						}
						else if (rawContent.Position > 0)
						{
							// A run has ended, either at a stream that is not merged or at the
							// end; its combined bytes are parsed into CheckConfig and stored as
							// one FlateDecode stream in place of the run.
							rawContent.Position = 0;

							ps.CheckConfig = new PdfBlockStream();

							ps.ParseContent(rawContent, true, true, processedDictionaries);

							ps.CheckConfig.Position = 0;

							pageContent = new PdfCosStream();

							pageContent[PdfNames.Filter] = PdfNames.FlateDecode;
							pageContent.InternalStream = Filter.Allocate(ps.CheckConfig);

							for (; streamCount > 0; --streamCount)
							{
								pageContents.RemoveAt(streamFirst);
							}

							pageContents.Insert(streamFirst, pageContent);

							// Example: with streams A, B, C where only C is not merged, A and B
							// are replaced by D at 0; i becomes 0, the loop steps to 1, and C is
							// reached again with rawContent empty, so it takes the in-place
							// branch.
							i = streamFirst;

							streamFirst = -1;

							rawContent.SetLength(0);
						}
						else
						{
							ps.CheckConfig = new PdfBlockStream();

							ps.ParseContent(pageContent.DecodedStream, true, true, processedDictionaries);

							ps.CheckConfig.Position = 0;

							// The parsed output goes back through Filter.Allocate only if the
							// stream already had a Filter entry; otherwise it is stored as it is.
							if (pageContent[PdfNames.Filter] != null)
							{
								pageContent.InternalStream = Filter.Allocate(ps.CheckConfig);
							}
							else
							{
								pageContent.InternalStream = ps.CheckConfig;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Drops every PieceInfo entry whose /Private is /BatesN, then repeats this for each form
		/// XObject listed in the Resources.
		/// </summary>
		private static void RemoveBatesNumberPieceInfo(PdfCosDictionary pageDictionary)
		{
			PdfCosDictionary pieceInfo = pageDictionary[PdfNames.PieceInfo] as PdfCosDictionary;

			if (pieceInfo != null)
			{
				foreach (string key in pieceInfo.Keys)
				{
					PdfCosDictionary fileRecord = pieceInfo[key] as PdfCosDictionary;

					if (fileRecord != null)
					{
						if (fileRecord.JoinForm("/Private", "") == "/BatesN")
						{
							pieceInfo[key] = null;
						}
					}
				}
			}

			PdfCosDictionary resources = pageDictionary[PdfNames.Resources] as PdfCosDictionary;

			if (resources != null)
			{
				PdfCosDictionary xobjectResources = resources[PdfNames.XObject] as PdfCosDictionary;

				if (xobjectResources != null)
				{
					foreach (string key in xobjectResources.Keys)
					{
						PdfCosDictionary xobject = xobjectResources[key] as PdfCosDictionary;

						if (xobject != null)
						{
							if (xobject.JoinForm("/Subtype", "") == "/Form")
							{
								RemoveBatesNumberPieceInfo(xobject);
							}
						}
					}
				}
			}
		}
	}
}
