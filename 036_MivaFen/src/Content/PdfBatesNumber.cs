/*
 * Stamps, reads and strips Bates numbers on PDF pages. Writing draws the provider's number for a
 * page inside a marked-content block and records the provider settings in the page's PieceInfo
 * dictionary. Reading and removal both run every stream of the page's Contents array through a
 * BatesNumberContentParser. Reading keeps the last number that parser collects. Removal has the
 * parser drop the marked Bates blocks from those streams, then deletes the matching PieceInfo
 * entries from the page and from any Form XObjects it uses.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Win;
using MivaFen.Graphics.Operators;

namespace MivaFen.Content
{
    /// <summary>
    /// Provides the methods that are used to work with Bates Number.
    /// </summary>
    /// <remarks>Bates numbering is used to write unique numeric identifiers on a set of legal documents to make reference 
    /// to specific parts easier and to have a record about what has been provided in discovery. The legal community typically 
    /// refers to the process of adding Bates numbering as "endorsement," "redaction caption"</remarks>
    public class PdfBatesNumber
    {
        /// <summary>
        /// Every member is static, so this constructor only keeps the class from being created
        /// outside its assembly.
        /// </summary>
        internal PdfBatesNumber()
        {

        }

        /// <summary>
        /// Writes Bates Number on a set of pages in the specified document.
        /// </summary>
        /// <param name="document">A document in which Bates Number should be set.</param>
        /// <param name="batesNumberProvider">A provider that provides Bates numbers for each page.</param>
        /// <param name="batesNumberAppearance">An options that specify appearance of Bates numbering.</param>
        public static void WriteBatesNumber(PdfFixedDocument document, PdfBatesNumberProvider batesNumberProvider, PdfBatesNumberAppearance batesNumberAppearance)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            // Pages are stamped in index order, one call to the page overload per page; only the
            // page overload checks the provider and appearance, so a null one throws on the first
            // page.
            Int32 i = 0;
            while (i < document.Pages.Count)
            {
                PdfBatesNumber.WriteBatesNumber(document.Pages[i], batesNumberProvider, batesNumberAppearance);
                i++;
            }
        }

        /// <summary>
        /// Writes Bates number in a specified page.
        /// </summary>
        /// <param name="page">A page where Bates number should be set.</param>
        /// <param name="batesNumberProvider">A provider that provides Bates numbers for each page.</param>
        /// <param name="batesNumberAppearance">An options that specify appearance of Bates numbering.</param>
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
            // These properties go into the marked-content operator that wraps the drawn text, so
            // the block can be located in the content stream later.
            PdfCosDictionary markedContentProperties = new PdfCosDictionary();
            markedContentProperties[PdfNames.Type] = PdfNames.Pagination;
            markedContentProperties[PdfNames.Subtype] = PdfNames.BatesN;
            // With default provider settings (start 1, 6 digits, empty prefix and suffix) this
            // gives "1&6&&"; it is stored in PieceInfo below.
            String providerSettings = batesNumberProvider.GetSettingsString();
            // A page with no owning document keeps index -1, so with the default provider the
            // number is 1 + (-1) = 0, padded to "000000".
            Int32 pageIndex = -1;
            if (page.Document != null)
            {
                pageIndex = page.Document.Pages.IndexOf(page);
            }
            // With the default provider, page index 4 gives 1 + 4 = 5, padded to six digits:
            // "000005".
            String batesNumber = batesNumberProvider.GetBatesNumber(pageIndex);
            PdfStringAppearanceOptions stringAppearanceOptions = new PdfStringAppearanceOptions(batesNumberAppearance.Font, null, batesNumberAppearance.Brush);
            PdfStringLayoutOptions stringLayoutOptions = new PdfStringLayoutOptions();
            stringLayoutOptions.X = batesNumberAppearance.Location.X;
            stringLayoutOptions.Y = batesNumberAppearance.Location.Y;
            stringLayoutOptions.HorizontalAlign = batesNumberAppearance.HorizontalAlign;
            stringLayoutOptions.VerticalAlign = batesNumberAppearance.VerticalAlign;            
            // The drawn number is also stored as text in the marked-content properties, next to
            // the Type and Subtype set above.
            markedContentProperties[PdfNames.Contents] = new PdfCosString(batesNumber);
            // Begin, draw and end must stay in this order so that removal can drop the whole drawn
            // string as one marked block.
            page.Graphics.BeginMarkedContent("Paginate", markedContentProperties);
            page.Graphics.DrawString(batesNumber, stringAppearanceOptions, stringLayoutOptions);
            page.Graphics.EndMarkedContent();
            // An existing PieceInfo dictionary is reused so that entries under other keys survive;
            // a missing one is created and attached to the page.
            PdfCosDictionary pieceInfo = page.CosDictionary[PdfNames.PieceInfo] as PdfCosDictionary;
            if (pieceInfo == null)
            {
                pieceInfo = new PdfCosDictionary();
                page.CosDictionary[PdfNames.PieceInfo] = pieceInfo;
            }
            PdfCosDictionary pageData = new PdfCosDictionary();
            // The entry under this key is replaced on each call, so writing twice leaves one entry
            // but two drawn numbers.
            pieceInfo["PTEX.Fullbanner"] = pageData;
            // The timestamp is the string RegistryCollection.ReduceGroup returns for the current
            // local time.
            pageData["LastModified"] = new PdfCosString(RegistryCollection.ReduceGroup(DateTime.Now));
            pageData["Filter"] = new PdfCosName("Paginate");
            // The Filter name "Paginate" set above is the value ClearResources matches when it
            // deletes this entry.
            pageData["DistinctAttributeID"] = new PdfCosString(providerSettings);
        }

        /// <summary>
        /// Reads Bates number from a page.
        /// </summary>
        /// <param name="page">A page from which Bates number should be read.</param>
        /// <returns>A Bates number.</returns>
        public static String ReadBatesNumber(PdfPage page)
        {
            // Stays empty when Contents is not an array (a single stream, for example) or when the
            // parser finds no number.
            String batesNumber = "";
            PdfCosArray contents = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            if (contents != null)
            {
                // A single parser reads every stream in turn, so numbers from all the streams
                // gather in one list.
                BatesNumberContentParser parser = new BatesNumberContentParser(page, null);
                parser.Context = page.ContentStreamContainer;
                Int32 i = 0;
                while (i < contents.Length)
                {
                    PdfCosStream stream = contents[i] as PdfCosStream;
                    if (stream != null)
                    {
                        parser.ParseContent(stream.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
                    }
                    i++;
                }
                // Called once after the last stream has been fed to the parser, before its list is
                // read.
                parser.HandleEndParsing();
                if (parser.BatesNumbers.Count > 0)
                {
                    // When several numbers are found, the last one in content order wins.
                    batesNumber = parser.BatesNumbers[parser.BatesNumbers.Count - 1];
                }
            }
            return batesNumber;
        }

        /// <summary>
        /// Removes Bates number from a page.
        /// </summary>
        /// <param name="page">A page from which Bates number should be removed.</param>
        public static void RemoveBatesNumber(PdfPage page)
        {
            // Content goes first, then the PieceInfo records and Form XObject resources are
            // cleared.
            ClearContent(page);
            ClearResources(page.CosDictionary);
        }

        /// <summary>
        /// Contents streams whose ToggleAssembly is false are joined into one pending run, parsed
        /// as a single block and replaced by one new stream. A stream whose ToggleAssembly is true
        /// is rewritten in place. Does nothing when Contents is not an array.
        /// </summary>
        static void ClearContent(PdfPage page)
        {
            PdfCosArray contents = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            if (contents != null)
            {
                BatesNumberContentParser parser = new BatesNumberContentParser(page, null);
                parser.Context = page.ContentStreamContainer;
                parser.RemoveMode = true;
                // Gathers the decoded bytes of consecutive streams whose ToggleAssembly is false;
                // its Position is non-zero only while a run is pending.
                PdfBlockStream pendingContent = new PdfBlockStream();
                Int32 n = 0;
                Int32 firstPendingIndex = -1;
                Int32 pendingCount = 0;
                // One ancestor set serves the whole page, so Form XObjects already being parsed
                // are seen across every stream.
                HashSet<PdfCosDictionary> ancestors = new HashSet<PdfCosDictionary>();
                do
                {
                    PdfCosStream stream = contents[n] as PdfCosStream;
                    if (stream != null)
                    {
                        if (!stream.ToggleAssembly)
                        {
                            if (firstPendingIndex == -1)
                            {
                                firstPendingIndex = n;
                            }
                            stream.DecodedStream.WriteTo(pendingContent);
                            pendingCount++;
                        }
                        else if (pendingContent.Position > 0)
                        {
                            // For contents [A, B, C] where only C has ToggleAssembly set, A and B
                            // are merged into one stream S, which leaves [S, C].
                            ReplacePendingRun(contents, firstPendingIndex, pendingCount, pendingContent, parser, ancestors);
                            pendingCount = 0;
                            // Resetting n to the run's start, followed by the n++ below, makes the
                            // next pass look at the stream that ended the run (C in [S, C]), which
                            // now falls through to the in-place branch because the pending buffer
                            // was just emptied.
                            n = firstPendingIndex;
                            firstPendingIndex = -1;
                            pendingContent.SetLength(0);
                        }
                        else
                        {
                            // Each stream parsed in place gets a fresh output buffer, which then
                            // becomes its new data.
                            parser.OutputStream = new PdfBlockStream();
                            parser.ParseContent(stream.DecodedStream, true, true, ancestors);
                            parser.OutputStream.Position = 0;
                            // A stream that declares a Filter gets its new data through
                            // Filter.FindComponent; one without a Filter gets the parser output
                            // unchanged.
                            if (stream[PdfNames.Filter] != null)
                            {
                                stream.InternalStream = Filter.FindComponent(parser.OutputStream);
                            }
                            else
                            {
                                stream.InternalStream = parser.OutputStream;
                            }
                        }
                    }
                    n++;
                } while (n < contents.Length);
                // Flushes a run that is still pending when the array ends, for example when the
                // last stream has ToggleAssembly false.
                if (pendingContent.Position > 0)
                {
                    ReplacePendingRun(contents, firstPendingIndex, pendingCount, pendingContent, parser, ancestors);
                }
            }
        }

        /// <summary>
        /// Parses the pending streams as one block and replaces them, from firstPendingIndex on,
        /// with a single Flate-encoded stream.
        /// </summary>
        static void ReplacePendingRun(PdfCosArray contents, Int32 firstPendingIndex, Int32 pendingCount, PdfBlockStream pendingContent, BatesNumberContentParser parser, HashSet<PdfCosDictionary> ancestors)
        {
            // The buffer is rewound because it was just written to and must be read from the
            // start.
            pendingContent.Position = 0;
            parser.OutputStream = new PdfBlockStream();
            parser.ParseContent(pendingContent, true, true, ancestors);
            parser.OutputStream.Position = 0;
            PdfCosStream stream = new PdfCosStream();
            stream[PdfNames.Filter] = PdfNames.FlateDecode;
            stream.InternalStream = Filter.FindComponent(parser.OutputStream);
            // Removing at the same index pendingCount times deletes the whole run, since each
            // removal shifts the next stream into that slot.
            while (pendingCount > 0)
            {
                contents.RemoveAt(firstPendingIndex);
                pendingCount--;
            }
            // The merged stream takes the run's first slot, so the order relative to the other
            // streams is kept.
            contents.Insert(firstPendingIndex, stream);
        }

        /// <summary>
        /// Runs for the page dictionary first and then for each Form XObject found in its
        /// Resources.
        /// </summary>
        static void ClearResources(PdfCosDictionary dictionary)
        {
            PdfCosDictionary pieceInfo = dictionary[PdfNames.PieceInfo] as PdfCosDictionary;
            if (pieceInfo != null)
            {
                foreach (String key in pieceInfo.Keys)
                {
                    PdfCosDictionary pageData = pieceInfo[key] as PdfCosDictionary;
                    if (pageData != null)
                    {
                        // Deletes only PieceInfo entries whose Filter is "Paginate", the value
                        // WriteBatesNumber stores; other entries stay as they are.
                        if (pageData.ClearEditor("Filter", "") == "Paginate")
                        {
                            pieceInfo[key] = null;
                        }
                    }
                }
            }
            PdfCosDictionary resources = dictionary[PdfNames.Resources] as PdfCosDictionary;
            if (resources != null)
            {
                PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
                if (xObjects != null)
                {
                    foreach (String name in xObjects.Keys)
                    {
                        PdfCosDictionary xObject = xObjects[name] as PdfCosDictionary;
                        if (xObject != null)
                        {
                            // Only XObjects whose Subtype is "Form" are searched, since they carry
                            // their own PieceInfo and Resources.
                            if (xObject.ClearEditor("Subtype", "") == "Form")
                            {
                                ClearResources(xObject);
                            }
                        }
                    }
                }
            }
        }
    }
}
