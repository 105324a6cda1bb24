/*
 * Stamps, reads and strips Bates numbers on the pages of a PDF document. WriteBatesNumber draws
 * each page's formatted number inside a marked-content span. That span's property dictionary
 * carries Subtype BatesN and the number as Contents, and the method also records a BatesNumber
 * entry in the page's PieceInfo. ReadBatesNumber and the content-removal step both run
 * BatesNumberContentParser over the page's content streams: in read mode it collects the Contents
 * values of those spans, and in remove mode it rewrites the streams without them.
 * RemoveBatesNumber then clears the PieceInfo entries marked Private BatesN, on the page and on
 * form XObjects reachable from it.
 */
namespace MivaFen.Content
{
    using System;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.NetCore;

    /// <summary>
    /// Represents a Bates number.
    /// </summary>
    public class PdfBatesNumber
    {
        internal PdfBatesNumber()
        {
        }

        /// <summary>
        /// Applies a specified Bates number to all pages in a specified document.
        /// </summary>
        /// <param name="document">The PdfFixedDocument instance to apply a Bates number to.</param>
        /// <param name="batesNumberProvider">The Bates number provider.</param>
        /// <param name="batesNumberAppearance">The Bates number appearance options.</param>
        /// <exception cref="T:System.ArgumentNullException"></exception>
        public static void WriteBatesNumber(PdfFixedDocument document, PdfBatesNumberProvider batesNumberProvider, PdfBatesNumberAppearance batesNumberAppearance)
        {
            // All three arguments are checked before anything is drawn, so a null argument leaves
            // the document untouched.
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (batesNumberProvider == null)
            {
                throw new ArgumentNullException("batesNumberProvider");
            }

            if (batesNumberAppearance == null)
            {
                throw new ArgumentNullException("batesNumberAppearance");
            }

            // One property dictionary is built before the loop and reused for every page; only its
            // Contents entry changes per page, and it is set just before the marked-content span
            // is opened.
            var pdfCosDictionary = new PdfCosDictionary();
            pdfCosDictionary[PdfNames.Type] = PdfNames.Pagination;
            pdfCosDictionary[PdfNames.Subtype] = PdfNames.BatesN;
            // The provider's XML definition is fetched once and stored as DocSettings in every
            // page's PieceInfo entry.
            var batesNumberSettings = batesNumberProvider.GetXmlDefinition();
            for (var i = 0; i < document.Pages.Count; i++)
            {
                // The zero-based page index is what the provider formats, so the first page gets
                // FormatNumber(0), the second FormatNumber(1), and so on.
                var batesNumberString = batesNumberProvider.FormatNumber(i);
                // Appearance values are read again for each page, so every page gets the number
                // with the same font, brush, point and alignment.
                var options = new PdfStringAppearanceOptions(batesNumberAppearance.Font, null, batesNumberAppearance.Brush);
                var location = new PdfStringLayoutOptions();
                location.X = batesNumberAppearance.Location.X;
                location.Y = batesNumberAppearance.Location.Y;
                location.HorizontalAlign = batesNumberAppearance.HorizontalAlign;
                location.VerticalAlign = batesNumberAppearance.VerticalAlign;
                pdfCosDictionary[PdfNames.Contents] = new PdfCosString(batesNumberString);
                // Wrapping the text as an Artifact with Subtype BatesN lets RemoveBatesNumberFromContent cut exactly
                // this span out again.
                document.Pages[i].Graphics.BeginMarkedContent("/Artifact", pdfCosDictionary);
                document.Pages[i].Graphics.DrawString(batesNumberString, options, location);
                document.Pages[i].Graphics.EndMarkedContent();
                // Any existing PieceInfo dictionary is kept and only the BatesNumber key is set,
                // so writing again replaces the earlier entry for that key rather than adding a
                // second one.
                var pdfCosDictionary2 = document.Pages[i].CosDictionary[PdfNames.PieceInfo] as PdfCosDictionary;
                if (pdfCosDictionary2 == null)
                {
                    pdfCosDictionary2 = new PdfCosDictionary();
                    document.Pages[i].CosDictionary[PdfNames.PieceInfo] = pdfCosDictionary2;
                }

                var pdfCosDictionary3 = new PdfCosDictionary();
                pdfCosDictionary2["/MIVOZA.PDF:BatesNumber"] = pdfCosDictionary3;
                // LastModified records the local time of this call, formatted as a PDF date
                // string.
                pdfCosDictionary3["/LastModified"] = new PdfCosString(PdfStreamLiteralValue.ToPdfDateString(DateTime.Now));
                // Private /BatesN is the marker that the PieceInfo walk in RemoveBatesNumber
                // matches when removing.
                pdfCosDictionary3["/Private"] = new PdfCosName("/BatesN");
                pdfCosDictionary3["/DocSettings"] = new PdfCosString(batesNumberSettings);
            }
        }

        /// <summary>
        /// Reads the Bates number on a specified PdfPage instance.
        /// </summary>
        /// <param name="page">The PdfPage instance on which to read the Bates number.</param>
        /// <returns>A string that contains the Bates number.</returns>
        public static string ReadBatesNumber(PdfPage page)
        {
            // An empty string is returned when Contents is not an array or no Bates span is found;
            // a page whose Contents is a single stream rather than an array also takes this path.
            var result = "";
            var pdfCosArray = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            if (pdfCosArray != null)
            {
                // One read-mode parser serves every stream in the array, so numbers found in each
                // stream, and in forms drawn by them, accumulate in one list.
                var pdfContentParser = new BatesNumberContentParser();
                pdfContentParser.Context = page.ContentStreamContainer;
                for (var i = 0; i < pdfCosArray.Length; i++)
                {
                    var pdfCosStream = pdfCosArray[i] as PdfCosStream;
                    if (pdfCosStream != null)
                    {
                        // The stream position is saved and restored around the parse, so reading
                        // the number leaves the stream where it was.
                        var position = pdfCosStream.InternalStream.Position;
                        pdfContentParser.ParseContent(pdfCosStream.DecodedStream, false, false);
                        pdfCosStream.InternalStream.Position = position;
                    }
                }

                pdfContentParser.HandleEndParsing();
                if (pdfContentParser.BatesNumbers.Count > 0)
                {
                    // With several numbers on a page, the last one collected in content order is
                    // returned; for example, spans holding A1 then B2 give B2.
                    result = pdfContentParser.BatesNumbers[pdfContentParser.BatesNumbers.Count - 1];
                }
            }

            return result;
        }

        /// <summary>
        /// Removes the Bates number on a specified PdfPage instance.
        /// </summary>
        /// <param name="page">The PdfPage instance on which to remove the Bates number.</param>
        public static void RemoveBatesNumber(PdfPage page)
        {
            // Content is rewritten first, then the PieceInfo entries are cleared, starting from
            // the page dictionary with a new visited set for each call.
            RemoveBatesNumberFromContent(page);
            RemoveBatesNumber(page.CosDictionary, new System.Collections.Generic.HashSet<PdfCosDictionary>());
        }

        /// <summary>
        /// Rewrites the page's Contents array in place without any Bates span. Streams without
        /// IsGeneratedContent are concatenated into pdfBlockStream; num2 holds the index of the
        /// first stream in that run and num3 its length. When a generated stream or the end of the
        /// array is reached, the run is parsed as one and replaced by a single Flate-encoded stream
        /// at num2. The same parser is used throughout, so its span depth carries over from one
        /// stream to the next.
        /// </summary>
        private static void RemoveBatesNumberFromContent(PdfPage page)
        {
            var pdfCosArray = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            if (pdfCosArray != null)
            {
                var pdfContentParser = new BatesNumberContentParser();
                pdfContentParser.Context = page.ContentStreamContainer;
                pdfContentParser.RemoveMode = true;
                var pdfBlockStream = new PdfBlockStream();
                var num = 0;
                var num2 = -1;
                var num3 = 0;
                do
                {
                    var pdfCosStream = pdfCosArray[num] as PdfCosStream;
                    if (pdfCosStream != null)
                    {
                        // Streams without IsGeneratedContent set are buffered so a run of them is parsed
                        // as one, since a marked-content span may cross a stream boundary.
                        if (!pdfCosStream.IsGeneratedContent)
                        {
                            if (num2 == -1)
                            {
                                num2 = num;
                            }

                            pdfCosStream.DecodedStream.WriteTo(pdfBlockStream);
                            num3++;
                        }
                        else if (pdfBlockStream.Position > 0L)
                        {
                            // Reached when a generated stream follows buffered ones: the buffered
                            // run is parsed first, so the output keeps the original stream order.
                            pdfBlockStream.Position = 0L;
                            pdfContentParser.OutputStream = new PdfBlockStream();
                            pdfContentParser.ParseContent(pdfBlockStream, true, true);
                            pdfContentParser.OutputStream.Position = 0L;
                            pdfCosStream = new PdfCosStream();
                            pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
                            pdfCosStream.InternalStream = StreamFilters.FlateEncode(pdfContentParser.OutputStream);
                            // Removing at num2 num3 times deletes the whole run, since each
                            // removal shifts the next stream of the run down to num2.
                            while (num3 > 0)
                            {
                                pdfCosArray.RemoveAt(num2);
                                num3--;
                            }

                            pdfCosArray.Insert(num2, pdfCosStream);
                            // num is set to num2 so that the increment lands on the generated
                            // stream, which now sits just after the merged one. Example: buffered
                            // streams at 0 and 1 and a generated one at 2 give num2 = 0 and num3 =
                            // 2; after the swap the array holds the merged stream then the
                            // generated one, and the next pass reaches index 1.
                            num = num2;
                            num2 = -1;
                            pdfBlockStream.SetLength(0L);
                        }
                        else
                        {
                            // A generated stream with nothing buffered is rewritten in its own
                            // PdfCosStream; it is Flate-encoded again when it has a Filter entry
                            // and stored as the parser's raw output otherwise.
                            pdfContentParser.OutputStream = new PdfBlockStream();
                            pdfContentParser.ParseContent(pdfCosStream.DecodedStream, true, true);
                            pdfContentParser.OutputStream.Position = 0L;
                            if (pdfCosStream[PdfNames.Filter] != null)
                            {
                                pdfCosStream.InternalStream = StreamFilters.FlateEncode(pdfContentParser.OutputStream);
                            }
                            else
                            {
                                pdfCosStream.InternalStream = pdfContentParser.OutputStream;
                            }
                        }
                    }

                    num++;
                }
                while (num < pdfCosArray.Length);

                // A run still buffered when the array ends is flushed here the same way, since no
                // generated stream followed it to trigger the flush inside the loop.
                if (pdfBlockStream.Position > 0L)
                {
                    pdfBlockStream.Position = 0L;
                    pdfContentParser.OutputStream = new PdfBlockStream();
                    pdfContentParser.ParseContent(pdfBlockStream, true, true);
                    pdfContentParser.OutputStream.Position = 0L;
                    var pdfCosStream2 = new PdfCosStream();
                    pdfCosStream2[PdfNames.Filter] = PdfNames.FlateDecode;
                    pdfCosStream2.InternalStream = StreamFilters.FlateEncode(pdfContentParser.OutputStream);
                    while (num3 > 0)
                    {
                        pdfCosArray.RemoveAt(num2);
                        num3--;
                    }

                    pdfCosArray.Insert(num2, pdfCosStream2);
                }
            }
        }

        /// <summary>
        /// Recurses into form XObjects, since Bates marks may also sit on forms the page draws;
        /// visited dictionaries are skipped, so forms that point back to each other end the walk.
        /// </summary>
        private static void RemoveBatesNumber(PdfCosDictionary cosDictionary, System.Collections.Generic.HashSet<PdfCosDictionary> visited)
        {
            if (!visited.Add(cosDictionary))
            {
                return;
            }

            // Only PieceInfo entries whose own dictionary has Private equal to /BatesN are
            // cleared, which matches what WriteBatesNumber stores; other entries stay as they are.
            var pdfCosDictionary = cosDictionary[PdfNames.PieceInfo] as PdfCosDictionary;
            if (pdfCosDictionary != null)
            {
                var enumerator = pdfCosDictionary.Keys.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var current = (string)enumerator.Current;
                    var pdfCosDictionary2 = pdfCosDictionary[current] as PdfCosDictionary;
                    if (pdfCosDictionary2 != null)
                    {
                        var text = pdfCosDictionary2.GetKeyValueAsString("/Private", "");
                        if (text == "/BatesN")
                        {
                            pdfCosDictionary[current] = null;
                        }
                    }
                }
            }

            // Form XObjects are found through Resources/XObject and walked with the same visited
            // set; XObjects of any other subtype are not followed.
            var pdfCosDictionary3 = cosDictionary[PdfNames.Resources] as PdfCosDictionary;
            if (pdfCosDictionary3 != null)
            {
                var pdfCosDictionary4 = pdfCosDictionary3[PdfNames.XObject] as PdfCosDictionary;
                if (pdfCosDictionary4 != null)
                {
                    var enumerator2 = pdfCosDictionary4.Keys.GetEnumerator();
                    while (enumerator2.MoveNext())
                    {
                        var current2 = (string)enumerator2.Current;
                        var pdfCosDictionary5 = pdfCosDictionary4[current2] as PdfCosDictionary;
                        if (pdfCosDictionary5 != null)
                        {
                            var text = pdfCosDictionary5.GetKeyValueAsString("/Subtype", "");
                            if (text == "/Form")
                            {
                                RemoveBatesNumber(pdfCosDictionary5, visited);
                            }
                        }
                    }
                }
            }
        }
    }
}
