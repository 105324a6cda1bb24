/*
 * Writes, reads and removes Bates numbers on PDF pages. Writing takes the number string from a
 * PdfBatesNumberProvider and draws it in a marked-content block tagged with a pagination
 * dictionary, then adds a registry dictionary to the page's PieceInfo. Reading parses the page's
 * content streams with a MenuSite parser and returns the last entry it collected in
 * ToggleBookmark. Removal rewrites the content streams through the same parser with ViewConnection
 * set. It then clears PieceInfo entries that carry the same key and name pair that writing stores,
 * searching into XObjects with a rule of the same kind.
 */
namespace MivaFen.Content
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Filters;
    using MivaFen.Graphics;
    using System;
    using System.Collections.Generic;
    using MivaFen.Wpf;

    /// <summary>
    /// Represents common methods used with Bates Number feature.
    /// </summary>
    public class PdfBatesNumber
    {
        /// <summary>
        /// All members are static, and this constructor is internal, so code outside the assembly
        /// cannot create instances.
        /// </summary>
        internal PdfBatesNumber()
        {
        }

        /// <summary>
        /// Writes Bates Number to PdfFixedDocument
        /// </summary>
        /// <param name="document">Document to which Bates number should be written.</param>
        /// <param name="batesNumberProvider">Provider of bates numbers.</param>
        /// <param name="batesNumberAppearance">Defines appearance of bates number.</param>
        public static void WriteBatesNumber(PdfFixedDocument document, PdfBatesNumberProvider batesNumberProvider, PdfBatesNumberAppearance batesNumberAppearance)
        {
            // Only the document is checked here, and the page overload checks the provider and
            // appearance. A document with zero pages therefore returns without writing anything,
            // even when the provider or appearance is null.
            if (document == null)
            {
                throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(450803));
            }

            // Pages are stamped in index order. Each page's own call asks the provider for that
            // page's number.
            for (int i = 0; i < document.Pages.Count; i++)
            {
                WriteBatesNumber(document.Pages[i], batesNumberProvider, batesNumberAppearance);
            }
        }

        /// <summary>
        /// Writes Bates Number to PdfPage
        /// </summary>
        /// <param name="page">Page to which Bates number should be written.</param>
        /// <param name="batesNumberProvider">Provider of bates numbers.</param>
        /// <param name="batesNumberAppearance">Defines appearance of bates number.</param>
        public static void WriteBatesNumber(PdfPage page, PdfBatesNumberProvider batesNumberProvider, PdfBatesNumberAppearance batesNumberAppearance)
        {
            if (page == null)
            {
                throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(450803));
            }

            if (batesNumberProvider == null)
            {
                throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(610472));
            }

            if (batesNumberAppearance == null)
            {
                throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(610511));
            }

            // This dictionary becomes the property list of the marked-content block. Its Contents
            // entry is filled below with the same string that is drawn.
            PdfCosDictionary dic = new PdfCosDictionary();
            dic[PdfNames.Type] = PdfNames.Pagination;
            dic[PdfNames.Subtype] = PdfNames.BatesN;

            // The provider's LoadDisk result is not drawn. It is stored in the PieceInfo registry
            // under the third key written below.
            string phNum = batesNumberProvider.LoadDisk();

            // The index stays -1 when the page belongs to no document, and GetBatesNumber then
            // receives -1. For the third page of a document, IndexOf gives 2, the same zero-based
            // index the document overload loops over.
            int indexOfPage = -1;

            if (page.Document != null)
            {
                indexOfPage = page.Document.Pages.IndexOf(page);
            }

            string stringBatesNumber = batesNumberProvider.GetBatesNumber(indexOfPage);
            // The string takes its font and brush from the appearance, and the second argument is
            // null.
            PdfStringAppearanceOptions appearance = new PdfStringAppearanceOptions(batesNumberAppearance.Font, null, batesNumberAppearance.Brush);
            PdfStringLayoutOptions layout = new PdfStringLayoutOptions();
            layout.X = batesNumberAppearance.Location.X;
            layout.Y = batesNumberAppearance.Location.Y;
            layout.HorizontalAlign = batesNumberAppearance.HorizontalAlign;
            layout.VerticalAlign = batesNumberAppearance.VerticalAlign;
            dic[PdfNames.Contents] = new PdfCosString(stringBatesNumber);
            // DrawString sits between BeginMarkedContent and EndMarkedContent, so the drawn text
            // is enclosed in the marked sequence that carries dic. The begin and end calls must
            // stay paired.
            page.Graphics.BeginMarkedContent(MemoryInfo.BatchBuildMethod(78338), dic);
            page.Graphics.DrawString(stringBatesNumber, appearance, layout);
            page.Graphics.EndMarkedContent();

            // An existing PieceInfo dictionary is reused and its other entries are kept. A new one
            // is created only when the page has none or the entry is not a dictionary.
            PdfCosDictionary pieceInfo = page.CosDictionary[PdfNames.PieceInfo] as PdfCosDictionary;

            if (pieceInfo == null)
            {
                pieceInfo = new PdfCosDictionary();
                page.CosDictionary[PdfNames.PieceInfo] = pieceInfo;
            }

            // A fresh registry dictionary is assigned under a fixed key, so stamping the same page
            // again replaces the earlier registry entry rather than adding a second one.
            PdfCosDictionary registryAF = new PdfCosDictionary();
            pieceInfo[MemoryInfo.BatchBuildMethod(610554)] = registryAF;

            // The timestamp comes from DateTime.Now, which is local time, formatted by
            // TextFileCollection.ReplaceFile.
            registryAF[MemoryInfo.BatchBuildMethod(610603)] = new PdfCosString(TextFileCollection.ReplaceFile(DateTime.Now));
            // RemovePieceInfo compares this name value, under the same key, to decide which
            // PieceInfo entries to clear.
            registryAF[MemoryInfo.BatchBuildMethod(457275)] = new PdfCosName(MemoryInfo.BatchBuildMethod(452285));
            registryAF[MemoryInfo.BatchBuildMethod(610630)] = new PdfCosString(phNum);
        }

        /// <summary>
        /// Returns Bates Number that is set on page.
        /// </summary>
        /// <param name="page">Page on which Bates number is set.</param>
        /// <returns>Value of Bates number or empty string if it is not set.</returns>
        public static string ReadBatesNumber(PdfPage page)
        {
            // The result stays empty when the page's Contents is not an array of streams, such as
            // a single stream or no Contents at all. It also stays empty when the parser collects
            // nothing.
            string num = "";

            PdfCosArray kids = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            if (kids != null)
            {
                // One parser is used across every stream, so state carries from one stream to the
                // next. HandleEndParsing runs once, after the last stream.
                MenuSite parser = new MenuSite(page, null);
                parser.Context = page.ContentStreamContainer;

                for (int i = 0; i < kids.Length; i++)
                {
                    PdfCosStream stream = kids[i] as PdfCosStream;

                    if (stream != null)
                    {
                        parser.ParseContent(stream.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
                    }
                }

                parser.HandleEndParsing();
                // When several entries were collected, for example after stamping a page twice,
                // only the last one is returned.
                if (parser.ToggleBookmark.Count > 0)
                {
                    num = parser.ToggleBookmark[parser.ToggleBookmark.Count - 1];
                }
            }

            return num;
        }

        /// <summary>
        /// Removes Bates Number from PdfPage.
        /// </summary>
        /// <param name="page">Page on which bates number is set.</param>
        public static void RemoveBatesNumber(PdfPage page)
        {
            // Content streams are rewritten first, then the PieceInfo registry entries are
            // cleared.
            RemoveMarkedContent(page);
            RemovePieceInfo(page.CosDictionary);
        }

        /// <summary>
        /// Streams with BuildTeltanex true are parsed one at a time, and each gets the parser's
        /// AddAssembly output as its InternalStream. Runs of consecutive streams with BuildTeltanex
        /// false are concatenated and replaced by a single merged stream. Every ParseContent call
        /// shares one registers set.
        /// </summary>
        private static void RemoveMarkedContent(PdfPage page)
        {
            PdfCosArray kids = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

            if (kids != null)
            {
                MenuSite parser = new MenuSite(page, null);
                parser.Context = page.ContentStreamContainer;

                parser.ViewConnection = true;

                PdfBlockStream block = new PdfBlockStream();

                int start = -1;
                int length = 0;

                HashSet<PdfCosDictionary> registers = new HashSet<PdfCosDictionary>();

                for (int i = 0; i < kids.Length; i++)
                {
                    PdfCosStream stream = kids[i] as PdfCosStream;

                    if (stream != null)
                    {
                        // Consecutive streams for which BuildTeltanex is false are collected into
                        // one buffer and then replaced together by a single Flate-encoded stream.
                        if (!stream.BuildTeltanex)
                        {
                            if (start == -1)
                            {
                                start = i;
                            }

                            stream.DecodedStream.WriteTo(block);
                            length++;
                        }
                        else
                        {
                            // Reaching a BuildTeltanex stream after a run merges the run first.
                            // Resetting i to start makes the loop's increment land on the stream
                            // that triggered the merge. For example, [A, B, C] with only C true
                            // becomes [M, C] after the merge, i goes 0 then 1, and C is parsed
                            // next. This relies on MergeCollectedStreams leaving length at 0.
                            if (block.Position > 0)
                            {
                                MergeCollectedStreams();

                                i = start;
                                start = -1;
                                block.SetLength(0);
                            }
                            else
                            {
                                parser.AddAssembly = new PdfBlockStream();
                                parser.ParseContent(stream.DecodedStream, true, true, registers);
                                parser.AddAssembly.Position = 0;
                                // A stream that had a Filter entry gets its output through
                                // Filter.SelectAssistant. A stream without a Filter takes the
                                // parser output directly.
                                if (stream[PdfNames.Filter] != null)
                                {
                                    stream.InternalStream = Filter.SelectAssistant(parser.AddAssembly);
                                }
                                else
                                {
                                    stream.InternalStream = parser.AddAssembly;
                                }
                            }
                        }
                    }
                }

                // A run that reaches the end of the array has no BuildTeltanex stream after it to
                // trigger the merge, so it is merged here.
                if (block.Position > 0)
                {
                    MergeCollectedStreams();
                }

                // Parses the collected streams in block into one Flate-encoded stream, which
                // replaces the length source streams from the start index.
                void MergeCollectedStreams()
                {
                    // The collected bytes must be rewound before parsing. The output is rewound
                    // likewise before it is encoded.
                    block.Position = 0;
                    parser.AddAssembly = new PdfBlockStream();
                    parser.ParseContent(block, true, true, registers);
                    parser.AddAssembly.Position = 0;

                    PdfCosStream merged = new PdfCosStream();
                    // The merged stream is always marked FlateDecode, whatever filters the source
                    // streams had.
                    merged[PdfNames.Filter] = PdfNames.FlateDecode;
                    merged.InternalStream = Filter.SelectAssistant(parser.AddAssembly);

                    // Removing at the same start index repeatedly deletes the whole run, because
                    // later entries shift down after each removal. The loop also counts length
                    // back to 0 for the next run.
                    for (; length > 0; length--)
                    {
                        kids.RemoveAt(start);
                    }

                    kids.Insert(start, merged);
                }
            }
        }

        /// <summary>
        /// This is called first with the page dictionary and then recursively with XObject
        /// dictionaries. Each level clears its own matching PieceInfo entries.
        /// </summary>
        private static void RemovePieceInfo(PdfCosDictionary dictionary)
        {
            PdfCosDictionary pieceInfo = dictionary[PdfNames.PieceInfo] as PdfCosDictionary;

            if (pieceInfo != null)
            {
                foreach (string pieceDefKey in pieceInfo.Keys)
                {
                    PdfCosDictionary registryAF = pieceInfo[pieceDefKey] as PdfCosDictionary;

                    if (registryAF != null)
                    {
                        // An entry matches when its value under the key WriteBatesNumber uses
                        // equals the name WriteBatesNumber stores. Dictionaries without that key
                        // do not match and stay in place.
                        if (registryAF.DetachIcon(MemoryInfo.BatchBuildMethod(457275), "") == MemoryInfo.BatchBuildMethod(452285))
                        {
                            pieceInfo[pieceDefKey] = null;
                        }
                    }
                }
            }

            PdfCosDictionary resources = dictionary[PdfNames.Resources] as PdfCosDictionary;

            if (resources != null)
            {
                PdfCosDictionary xObject = resources[PdfNames.XObject] as PdfCosDictionary;

                if (xObject != null)
                {
                    foreach (string resourceKey in xObject.Keys)
                    {
                        PdfCosDictionary item = xObject[resourceKey] as PdfCosDictionary;

                        if (item != null)
                        {
                            // Only XObjects whose value under this key equals the given name are
                            // searched recursively. Their own Resources are then searched in turn.
                            if (item.DetachIcon(MemoryInfo.BatchBuildMethod(510), "") == MemoryInfo.BatchBuildMethod(14802))
                            {
                                RemovePieceInfo(item);
                            }
                        }
                    }
                }
            }
        }
    }
}
