/*
 * Stamps, reads and removes Bates numbers on pages. Writing draws the provider's string inside a
 * marked-content sequence whose properties carry Subtype BatesN, and records the provider's
 * options under a Bates entry in the page's PieceInfo. Reading and removing both hand the page's
 * content streams to BatesContentParser. Reading collects strings from it, while removing turns on
 * StripBatesNumbers and puts the parser's output in place of the old stream data.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics.Operators;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents bates number on a pdf document page.
	/// </summary>
	public class PdfBatesNumber
	{
		internal PdfBatesNumber()
		{
		}

		/// <summary>
		/// Writes bates number on each page of the specified document.
		/// </summary>
		/// <param name="document">Pdf document.</param>
		/// <param name="batesNumberProvider">Bates number provider.</param>
		/// <param name="batesNumberAppearance">Bates number appearance.</param>
		public static void WriteBatesNumber(PdfFixedDocument document, PdfBatesNumberProvider batesNumberProvider, PdfBatesNumberAppearance batesNumberAppearance)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}

			// Each page goes through the per-page overload, which looks up its own index. With the
			// default provider (start 1, six digits), the third page is stamped 000003.
			for (int i = 0; i < document.Pages.Count; i++)
			{
				WriteBatesNumber(document.Pages[i], batesNumberProvider, batesNumberAppearance);
			}
		}

		/// <summary>
		/// Writes bates number on the specified page.
		/// </summary>
		/// <param name="page">Pdf document page.</param>
		/// <param name="batesNumberProvider">Bates number provider.</param>
		/// <param name="batesNumberAppearance">Bates number appearance.</param>
		public static void WriteBatesNumber(PdfPage page, PdfBatesNumberProvider batesNumberProvider, PdfBatesNumberAppearance batesNumberAppearance)
		{
			if (page == null)
			{
				throw new ArgumentNullException("page");
			}
			else if (batesNumberProvider == null)
			{
				throw new ArgumentNullException("batesNumberProvider");
			}
			else if (batesNumberAppearance == null)
			{
				throw new ArgumentNullException("batesNumberAppearance");
			}

			PdfCosDictionary properties = new PdfCosDictionary();
			properties[PdfNames.Type] = PdfNames.Pagination;
			properties[PdfNames.Subtype] = PdfNames.BatesN;

			string options = batesNumberProvider.GetOptions();

			// A page not attached to a document keeps -1, so the default provider computes 1 + -1
			// = 0 and pads it to 000000.
			int pageIndex = -1;

			if (page.Document != null)
			{
				pageIndex = page.Document.Pages.IndexOf(page);
			}

			string batesNumber = batesNumberProvider.GetBatesNumber(pageIndex);

			PdfStringAppearanceOptions appearance = new PdfStringAppearanceOptions(batesNumberAppearance.Font, null, batesNumberAppearance.Brush);

			PdfStringLayoutOptions layout = new PdfStringLayoutOptions();
			layout.X = batesNumberAppearance.Location.X;
			layout.Y = batesNumberAppearance.Location.Y;
			layout.HorizontalAlign = batesNumberAppearance.HorizontalAlign;
			layout.VerticalAlign = batesNumberAppearance.VerticalAlign;

			properties[PdfNames.Contents] = new PdfCosString(batesNumber);

			// BatesContentParser finds the stamp by the Subtype BatesN in these properties.
			// Because the text is drawn between this begin and the matching end, stripping removes
			// the text along with the markers.
			page.Graphics.BeginMarkedContent("Bates", properties);

			page.Graphics.DrawString(batesNumber, appearance, layout);

			page.Graphics.EndMarkedContent();

			// An existing PieceInfo is reused, so its other entries survive; only the Bates entry
			// is replaced on each call.
			PdfCosDictionary pieceInfo = page.CosDictionary[PdfNames.PieceInfo] as PdfCosDictionary;

			if (pieceInfo == null)
			{
				pieceInfo = new PdfCosDictionary();
				page.CosDictionary[PdfNames.PieceInfo] = pieceInfo;
			}

			PdfCosDictionary batesInfo = new PdfCosDictionary();
			pieceInfo["Bates"] = batesInfo;

			batesInfo["LastModified"] = new PdfCosString(ResourceTable.DisconnectCommand(DateTime.Now));
			batesInfo["Private"] = new PdfCosName("BatesN");
			batesInfo["Options"] = new PdfCosString(options);
		}

		/// <summary>
		/// Reads bates number on the specified document page.
		/// </summary>
		/// <param name="page">Pdf document page.</param>
		/// <returns>Bates number.</returns>
		public static string ReadBatesNumber(PdfPage page)
		{
			string batesNumber = "";

			// Only a Contents array is parsed; for any other Contents value the result is the
			// empty string.
			PdfCosArray Contents = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

			if (Contents != null)
			{
				BatesContentParser parser = new BatesContentParser(page, null);
				parser.Context = page.ContentStreamContainer;

				for (int i = 0; i < Contents.Length; i++)
				{
					PdfCosStream stream = Contents[i] as PdfCosStream;

					if (stream != null)
					{
						// One parser reads every stream in order, so strings from all streams
						// accumulate and the last one collected is returned.
						parser.ParseContent(stream.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
					}
				}

				parser.HandleEndParsing();

				if (parser.BatesNumbers.Count > 0)
				{
					batesNumber = parser.BatesNumbers[parser.BatesNumbers.Count - 1];
				}
			}

			return batesNumber;
		}

		/// <summary>
		/// Removes bates number from the specified page.
		/// </summary>
		/// <param name="page">Pdf document page.</param>
		public static void RemoveBatesNumber(PdfPage page)
		{
			// Content is rewritten first; then the BatesN markers are cleared from the page's
			// PieceInfo and its form XObjects.
			RemoveBatesContent(page);
			RemoveBatesPieceInfo(page.CosDictionary);
		}

		private static void RemoveBatesContent(PdfPage page)
		{
			PdfCosArray Contents = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

			if (Contents != null)
			{
				BatesContentParser parser = new BatesContentParser(page, null);
				parser.Context = page.ContentStreamContainer; //page content stream is page context.
				parser.StripBatesNumbers = true;

				PdfBlockStream mergedStream = new PdfBlockStream();

				int index = 0;
				int firstIndex = -1;
				int mergedCount = 0;
				HashSet<PdfCosDictionary> ancestors = new HashSet<PdfCosDictionary>();

				do
				{
					PdfCosStream stream = Contents[index] as PdfCosStream;

					if (stream != null)
					{
						// A merged run is rewritten when a JoinBitmap stream follows it or when
						// the array ends.
						if (!stream.JoinBitmap)
						{
							// Consecutive streams without JoinBitmap are concatenated. Parsing
							// them as one byte sequence lets a Bates sequence opened in one stream
							// and closed in a later one be removed whole.
							if (firstIndex == -1)
								firstIndex = index;

							stream.DecodedStream.WriteTo(mergedStream);
							mergedCount++;
						}
						else if (mergedStream.Position > 0)
						{
							MergeRun();

							// Step back so the JoinBitmap stream, now right after the merged one,
							// is handled next.
							index = firstIndex;
							// For Contents [A, B, J], where J is a JoinBitmap stream, MergeRun
							// turns the array into [M, J]. The index becomes 0 and is incremented
							// to 1, so J is processed next with an empty mergedStream.
							firstIndex = -1;
							mergedStream.SetLength(0);
						}
						else
						{
							// A JoinBitmap stream with no pending run is stripped alone. Its
							// output goes through Filter.BuildActivity only when the stream
							// declares a Filter.
							parser.OutputStream = new PdfBlockStream();
							parser.ParseContent(stream.DecodedStream, true, true, ancestors);
							parser.OutputStream.Position = 0;

							if (stream[PdfNames.Filter] != null)
							{
								stream.InternalStream = Filter.BuildActivity(parser.OutputStream);
							}
							else
							{
								stream.InternalStream = parser.OutputStream;
							}
						}
					}

					index++;

				} while (index < Contents.Length);

				// A run still pending at the end of the array is merged here, because no
				// JoinBitmap stream followed to trigger it.
				if (mergedStream.Position > 0)
				{
					MergeRun();
				}

				// Parses the gathered run as one and puts a single Flate-compressed stream in
				// place of its members.
				void MergeRun()
				{
					mergedStream.Position = 0;

					parser.OutputStream = new PdfBlockStream();
					parser.ParseContent(mergedStream, true, true, ancestors);
					parser.OutputStream.Position = 0;

					PdfCosStream merged = new PdfCosStream();
					merged[PdfNames.Filter] = PdfNames.FlateDecode;
					merged.InternalStream = Filter.BuildActivity(parser.OutputStream);

					// Each RemoveAt at firstIndex shifts the next entry down, so mergedCount calls
					// clear that many entries from the run's first position. The loop also leaves
					// mergedCount at zero for the next run.
					for (; mergedCount > 0; mergedCount--)
					{
						Contents.RemoveAt(firstIndex);
					}

					Contents.Insert(firstIndex, merged);
				}
			}
		}

		/// <summary>
		/// Sets to null every PieceInfo entry whose AddDomain result for Private is BatesN, then
		/// repeats on each Form XObject in Resources, including forms nested through their own
		/// Resources.
		/// </summary>
		private static void RemoveBatesPieceInfo(PdfCosDictionary dictionary)
		{
			PdfCosDictionary PieceInfo = dictionary[PdfNames.PieceInfo] as PdfCosDictionary;

			if (PieceInfo != null)
			{
				foreach (string key in PieceInfo.Keys)
				{
					PdfCosDictionary en = PieceInfo[key] as PdfCosDictionary;

					if (en != null)
					{
						if (en.AddDomain("Private", "") == "BatesN")
						{
							PieceInfo[key] = null;
						}
					}
				}
			}

			PdfCosDictionary Resources = dictionary[PdfNames.Resources] as PdfCosDictionary;

			if (Resources != null)
			{
				PdfCosDictionary XObject = Resources[PdfNames.XObject] as PdfCosDictionary;

				if (XObject != null)
				{
					foreach (string key in XObject.Keys)
					{
						PdfCosDictionary en = XObject[key] as PdfCosDictionary;

						if (en != null)
						{
							if (en.AddDomain("Subtype", "") == "Form")
							{
								RemoveBatesPieceInfo(en);
							}
						}
					}
				}
			}
		}
	}
}
