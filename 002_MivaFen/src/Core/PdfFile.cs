/*
 * Loads a PDF from a stream through a reader driven by the cross-reference section, and writes it
 * back out either as a full file or as an incremental update. Each public-facing constructor opens
 * the stream, reading the cross-reference or rebuilding it from the start position. It then copies
 * the catalog, document information and security handler from the reader into fields that the
 * extraction and save methods share. Extraction methods ask the reader for page dictionaries,
 * outlines, destinations, attachments and scripts, and rewrite direct page references into page
 * indexes. Saving numbers the objects collected from the catalog, writes them, then emits a
 * classic xref table or a compressed xref stream and a trailer. An incremental save appends after
 * the existing data and chains to the earlier section through /Prev.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;
using MivaFen.Destinations;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Core
{
    /// <summary>Represents a PDF file.</summary>
    public class PdfFile
    {
        /// <summary>
        /// Seed source for the SaveContext that WriteObjects and CreateObjectStreams create; each
        /// constructor builds it through CreateRandom. BeginSave and WriteIncrementalObjects seed
        /// their contexts from a fresh Random instead.
        /// </summary>
        private Random random;
        /// <summary>
        /// Offset of the loaded file's last cross-reference section, stored negated when that
        /// section is an xref stream. Only LoadFileWithFeatures sets it, so the other constructors
        /// leave it at 0. The incremental writers read its sign to choose between a table and an
        /// xref stream, and WriteTrailer writes its absolute value as /Prev, omitting /Prev when it
        /// is 0.
        /// </summary>
        private long previousXref;
        /// <summary>
        /// Taken from reader.Catalog after loading; the Extract methods ask the reader to load a
        /// part first and then build their collections from this field, and every save path starts
        /// its object collection here.
        /// </summary>
        private PdfCatalog catalog;
        /// <summary>
        /// Document information dictionary, or null when the file has none; when present it gets
        /// the first object number in every save path and is linked as /Info from the trailer or
        /// xref stream.
        /// </summary>
        private PdfCosDictionaryContainer info;
        /// <summary>
        /// Encryption dictionary for the output. WriteObjects always replaces it, and BeginSave
        /// replaces it when given a handler. Wherever it is written, a pass-through handler is
        /// used, so its own entries stay unencrypted.
        /// </summary>
        private PdfCosDictionaryContainer encryptDictionary;
        /// <summary>
        /// Security handler of the loaded file; GetCosObjectByNumber passes it to the reader when
        /// an object has to be read on demand.
        /// </summary>
        private PdfSecurityHandler fileSecurityHandler;
        /// <summary>
        /// Reader over the source stream; it holds the cross-reference table, the page tree and the
        /// loaded objects that most public members query directly.
        /// </summary>
        private PdfFileReader reader;

        /// <summary>Initializes a new instance of the <see cref="PdfFile"/> class.</summary>
        /// <param name="stream">The stream to load from.</param>
        public PdfFile(Stream stream)
            : this(stream, null)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="PdfFile"/> class.</summary>
        /// <param name="stream">The stream to load from.</param>
        /// <param name="password">The password to use for non empty user password.</param>
        public PdfFile(Stream stream, string password)
        {
            // Only opens the file. The length check, eager loading and exception wrapping of the
            // internal constructor are not applied here, and previousXref keeps its default of 0.
            this.OpenFile(stream, password);

            // Copied after OpenFile returns; when the cross-reference could be neither read nor
            // rebuilt, OpenFile reads nothing further and these come from the reader as it stands.
            this.catalog = this.reader.Catalog;
            this.info = this.reader.DocumentInformation;
            this.fileSecurityHandler = this.reader.SecurityHandler;

            this.random = this.CreateRandom();
        }

        /// <summary>Initializes a new instance of the <see cref="PdfFile"/> class.</summary>
        internal PdfFile()
        {
            // Builds an empty document: a page tree root with /Count 0 and no /Kids, hung from a
            // catalog that declares version 1.4. No reader and no information dictionary are
            // created.
            PdfCosDictionaryContainer pages = new PdfCosDictionaryContainer();
            pages[PdfNames.Type] = PdfNames.Pages;
            pages[PdfNames.Count] = new PdfCosNumber(0);

            this.catalog = new PdfCatalog();
            this.catalog[PdfNames.Type] = PdfNames.Catalog;
            // The version is stored as a name; WriteHeader strips the leading slash and writes 1.4
            // into the file header.
            this.catalog[PdfNames.Version] = new PdfCosName("/1.4");
            this.catalog[PdfNames.Pages] = pages;

            this.random = this.CreateRandom();
        }

        /// <summary>Initializes a new instance of the <see cref="PdfFile"/> class.</summary>
        /// <param name="stream">The stream to load from.</param>
        /// <param name="password">The password to use for non empty user password.</param>
        /// <param name="features">The features.</param>
        internal PdfFile(Stream stream, string password, PdfDocumentFeatures features)
        {
            // A missing or zero-length stream is rejected before any reader is created.
            if (stream == null || stream.Length == 0)
            {
                throw new PdfException("Invalid PDF file, its length is 0 bytes.");
            }

            try
            {
                // With features, only the enabled parts are read, and the start-xref offset is
                // kept for incremental saves. Without them, the whole file is loaded eagerly and
                // previousXref stays 0.
                if (features != null)
                {
                    this.previousXref = this.LoadFileWithFeatures(stream, password, features);
                }
                else
                {
                    this.LoadFile(stream, password);
                }
            }
            #region catch(PdfInvalidPasswordException exception)
            catch (PdfInvalidPasswordException)
            {
                // Password, encryption and invalid-data failures are rethrown unchanged so callers
                // can tell them apart. These clauses must stay ahead of the general catch below,
                // which would otherwise wrap them.
                throw;
            }
            #endregion
            #region catch(PdfEncryptionException encryptionException)
            catch (PdfEncryptionException)
            {
                throw;
            }
            #endregion
            #region catch(PdfInvalidDataException invalidDataException)
            catch (PdfInvalidDataException)
            {
                throw;
            }
            #endregion
            #region catch(Exception exception)
            catch (Exception exception)
            {
                // Any other failure is wrapped in a PdfException that keeps the original as its
                // inner exception.
                throw new PdfException("Cannot load PDF file.", exception);
            }
            #endregion

            // Reached only when loading did not throw; the fields are then copied from the reader
            // as in the public constructor.
            this.catalog = this.reader.Catalog;
            this.info = this.reader.DocumentInformation;
            this.fileSecurityHandler = this.reader.SecurityHandler;

            this.random = this.CreateRandom();
        }

        /// <summary>Gets the selected encryption technique.</summary>
        /// <param name="stream">The stream to load from.</param>
        /// <param name="keySize">The reference variable that receive key size in bits.</param>
        /// <returns>The selected encryption technique.</returns>
        public static PdfEncryptionAlgorithm GetPdfFileEncryptionAlgorithm(Stream stream, out int keySize)
        {
            // Starts from None with a key size of 0, which is also the result when the reader ends
            // up with no security handler.
            PdfEncryptionAlgorithm encryption = PdfEncryptionAlgorithm.None;
            keySize = 0;
            // The starting position anchors a rebuild of a damaged cross-reference and is restored
            // afterwards, so the same stream can be opened again from where it was.
            var position = stream.Position;

            PdfFileReader reader = new PdfFileReader(stream);
            bool isSuccess = reader.ReadCrossReference();
            if (!isSuccess)
            {
                isSuccess = reader.RebuildCrossReference(position);
            }

            if (isSuccess)
            {
                // Called with an empty password and type 0; its result is ignored, and the
                // reader's SecurityHandler is inspected afterwards. When the cross-reference could
                // not be read or rebuilt, the call is skipped.
                reader.ConnectQueue("", 0);
            }

            stream.Position = position;

            // RC4 and AES handlers report their key size in bits; a handler of any type not listed
            // here reports Unknown with a key size of 0.
            if (reader.SecurityHandler != null)
            {
                // PassThroughSecurityHandler is the pass-through handler, so it counts as no encryption.
                if (reader.SecurityHandler is PassThroughSecurityHandler)
                {
                    encryption = PdfEncryptionAlgorithm.None;
                }
                else if (reader.SecurityHandler is PdfRc4SecurityHandler)
                {
                    encryption = PdfEncryptionAlgorithm.RC4;
                    keySize = (reader.SecurityHandler as PdfRc4SecurityHandler).KeySize;
                }
                else if (reader.SecurityHandler is PdfAesSecurityHandler)
                {
                    encryption = PdfEncryptionAlgorithm.AES;
                    keySize = (reader.SecurityHandler as PdfAesSecurityHandler).KeySize;
                }
                else
                {
                    encryption = PdfEncryptionAlgorithm.Unknown;
                }
            }

            return encryption;
        }

        /// <summary>Determines is file encrypted.</summary>
        /// <param name="stream">The stream to load from.</param>
        /// <returns><c>true</c> if it is encrypted file, <c>false</c> otherwise.</returns>
        public static bool IsPdfFileEncrypted(Stream stream)
        {
            // Only None gives false, so an Unknown algorithm counts as encrypted; the key size is
            // discarded.
            int keySize = 0;
            return PdfFile.GetPdfFileEncryptionAlgorithm(stream, out keySize) != PdfEncryptionAlgorithm.None;
        }

        /// <summary>Determines is passed password user password.</summary>
        /// <param name="stream">The stream to load from.</param>
        /// <param name="password">The password to check.</param>
        /// <returns><c>true</c> if password is user password, <c>false</c> otherwise.</returns>
        public static bool IsPdfFileUserPassword(Stream stream, string password)
        {
            return CheckPassword(stream, password, 1);
        }

        /// <summary>Determines is passed password owner password.</summary>
        /// <param name="stream">The stream to load from.</param>
        /// <param name="password">The password to check.</param>
        /// <returns><c>true</c> if password is owner password, <c>false</c> otherwise.</returns>
        public static bool IsPdfFileOwnerPassword(Stream stream, string password)
        {
            return CheckPassword(stream, password, 2);
        }

        /// <summary>
        /// Uses a throwaway reader. It returns false when the cross-reference can be neither read
        /// nor rebuilt, and otherwise whatever ConnectQueue returns for the password and type. The
        /// user check passes 1 and the owner check passes 2. The stream position is put back on
        /// both outcomes.
        /// </summary>
        private static bool CheckPassword(Stream stream, string password, int passwordType)
        {
            bool isSuccess = false;

            var position = stream.Position;
            MivaFen.NetCore.PdfFileReader reader = new MivaFen.NetCore.PdfFileReader(stream);

            isSuccess = reader.ReadCrossReference();
            if (!isSuccess)
            {
                isSuccess = reader.RebuildCrossReference(position);
            }

            if (isSuccess)
            {
                isSuccess = reader.ConnectQueue(password, passwordType);
            }

            stream.Position = position;
            return isSuccess;
        }

        /// <summary>Gets the total count of COS objects in file including deleted objects.</summary>
        /// <returns>The total count of COS objects in file including deleted objects.</returns>
        public int GetCosObjectCount()
        {
            // The count is the table length, so object numbers 0 through count - 1 are the ones
            // GetCosObjectByNumber can return anything for.
            return this.reader.CrossReferenceTable.Length;
        }

        /// <summary>Gets the cos object by number.</summary>
        /// <param name="objectNumber">The object number.</param>
        /// <param name="loadStreamContent">if set to <c>true</c> load wrapper object content.</param>
        /// <returns>The COS object.</returns>
        public PdfCosObject GetCosObjectByNumber(uint objectNumber, bool loadStreamContent = true)
        {
            // Numbers past the table and empty slots both give null.
            PdfCosObject cosObject = null;
            if (objectNumber < this.reader.CrossReferenceTable.Length)
            {
                var entry = this.reader.CrossReferenceTable[objectNumber];
                if (entry != null)
                {
                    cosObject = entry.ReferencedObject;

                    // The cached object is reused unless it is missing, or it is a stream with
                    // pending content and the caller asked for content. For example, a call with
                    // loadStreamContent false returns a pending stream as is; a later call with
                    // true reads it again and replaces the cache.
                    if (cosObject == null || (cosObject is PdfCosStream && (cosObject as PdfCosStream).IsContentPending && loadStreamContent))
                    {
                        // Always read with generation 0 and the file's security handler; the
                        // result is stored back in the table entry so later calls reuse it.
                        var indirectReference = new PdfCosIndirectReference((int)objectNumber, 0);
                        cosObject = this.reader.ReadIndirectObject(indirectReference, this.fileSecurityHandler, loadStreamContent, "");
                        entry.ReferencedObject = cosObject;
                    }
                }
            }

            return cosObject;
        }

        /// <summary>Extracts the document information.</summary>
        /// <returns>The document information.</returns>
        public PdfDocumentInformation ExtractDocumentInformation()
        {
            PdfDocumentInformation documentInformation = null;
            // A missing information dictionary gives null rather than an empty wrapper; each call
            // builds a new wrapper over the same dictionary.
            if (this.info != null)
            {
                documentInformation = new PdfDocumentInformation(this.info);
            }

            return documentInformation;
        }

        /// <summary>Extracts the XMP meta data.</summary>
        /// <returns>The PDF file XMP meta data.</returns>
        public string ExtractXmpMetadata()
        {
            string metadata = null;

            // /Metadata may hold the stream directly or an indirect reference. The reference is
            // resolved by object number alone through GetCosObjectByNumber, which also caches what
            // it reads.
            PdfCosStream stream = this.reader.Catalog[PdfNames.Metadata] as PdfCosStream;
            if (stream == null)
            {
                PdfCosIndirectReference reference = this.reader.Catalog[PdfNames.Metadata] as PdfCosIndirectReference;
                if (reference != null)
                {
                    stream = this.GetCosObjectByNumber((uint)reference.ObjectNumber) as PdfCosStream;
                }
            }

            if (stream != null)
            {
                // The decoded stream is read whole and decoded as UTF-8; a missing or unresolvable
                // /Metadata leaves the result null.
                byte[] bytes = (stream.DecodedStream as PdfBlockStream).ToArray();
                metadata = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            }

            return metadata;
        }

        /// <summary>Extracts page content for specified page from PDF file.</summary>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="includeAnnotations"><c>true</c> to include annotations into page contents; <c>false</c> otherwise.</param>
        /// <param name="includeFormFields"><c>true</c> to include form fields into page contents; <c>false</c> otherwise.</param>
        /// <returns>The PDF page content.</returns>
        public PdfPageContent ExtractPageContent(int pageNumber, bool includeAnnotations = false, bool includeFormFields = false)
        {
            return this.ExtractPageContent(pageNumber, null, includeAnnotations, includeFormFields);
        }

        /// <summary>Extracts page content for specified page from PDF file.</summary>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="clipRectangle">The clipping rectangle.</param>
        /// <param name="includeAnnotations"><c>true</c> to include annotations into page contents; <c>false</c> otherwise.</param>
        /// <param name="includeFormFields"><c>true</c> to include form fields into page contents; <c>false</c> otherwise.</param>
        /// <returns>The PDF page content.</returns>
        public PdfPageContent ExtractPageContent(int pageNumber, PdfVisualRectangle clipRectangle, bool includeAnnotations = false, bool includeFormFields = false)
        {
            // Every change below (crop box, contents and annotations) is made to the dictionary
            // returned by CopyPageDictionary before it is wrapped.
            var pageObject = this.reader.CopyPageDictionary(pageNumber);
            if (clipRectangle != null)
            {
                // The clip is mapped using the crop box, or the media box when there is no crop
                // box, and the page rotation (default 0), so that view-space coordinates become
                // user-space ones.
                PdfCosArray box = pageObject[PdfNames.CropBox] as PdfCosArray;
                if (box == null)
                {
                    box = pageObject[PdfNames.MediaBox] as PdfCosArray;
                }

                var left = box.GetElementAsNumber(0);
                var bottom = box.GetElementAsNumber(1);
                var right = box.GetElementAsNumber(2);
                var top = box.GetElementAsNumber(3);

                var rotate = pageObject.GetKeyValueAsInteger(PdfNames.Rotate, 0);
                // Opposite corners are converted: top-left (Left, Top) and bottom-right (Left +
                // Width, Top + Height). A clip at Left 10, Top 20, Width 100 and Height 50 sends
                // (10, 20) and (110, 70) through ViewToUser, and the two user points become the
                // new /CropBox.
                PdfPoint point = PageHelper.ViewToUser(new PdfPoint(clipRectangle.Left, clipRectangle.Top), left, bottom, right, top, rotate);
                PdfPoint point2 = PageHelper.ViewToUser(new PdfPoint(clipRectangle.Left + clipRectangle.Width, clipRectangle.Top + clipRectangle.Height), left, bottom, right, top, rotate);
                var cropRectangle = new PdfStandardRectangle(point.X, point.Y, point2.X, point2.Y);
                pageObject[PdfNames.CropBox] = cropRectangle.Array;
            }

            if (includeAnnotations || includeFormFields)
            {
                PdfCosStream appearanceStream = null;

                // Contents is normalised to an array: a single stream is wrapped in a new one.
                // When Contents already is an array, the inserts below change that array in place.
                PdfCosArray contents = pageObject[PdfNames.Contents] as PdfCosArray;
                if (contents == null)
                {
                    contents = new PdfCosArray();
                    contents.Add(pageObject[PdfNames.Contents]);
                }

                // appearanceStream is always null here, so a fresh stream is always created. It is
                // tagged with the reserved FormFieldsLayer type and collects every appearance
                // drawn below.
                if (appearanceStream == null)
                {
                    appearanceStream = new PdfCosStream();
                    appearanceStream[ReservedNames.TypeName] = ReservedNames.FormFieldsLayer;
                    appearanceStream.InternalStream = new PdfBlockStream();
                }

                bool hasAppearances = false;

                var annotations = pageObject[PdfNames.Annots] as PdfCosArray;
                if (annotations != null)
                {
                    if (annotations.Length > 0)
                    {
                        // Non-widget annotations are drawn into the shared appearance stream and
                        // removed from /Annots. The index advances only when nothing was removed,
                        // because a removal shifts the next entry into the current slot. Entries
                        // that are not direct dictionaries are stepped over.
                        int index = 0;
                        if (includeAnnotations)
                        {
                            while (index < annotations.Length)
                            {
                                PdfCosDictionary annotation = annotations[index] as PdfCosDictionary;
                                if (annotation != null)
                                {
                                    if (annotation.GetKeyValueAsString(PdfNames.Subtype, "") != "/Widget")
                                    {
                                        annotation[PdfNames.P] = pageObject;
                                        FormFieldHelper.DrawAppearance(null, annotation, appearanceStream.InternalStream, false);
                                        hasAppearances = true;

                                        annotations.Remove(annotation);
                                    }
                                    else
                                    {
                                        index++;
                                    }
                                }
                                else
                                {
                                    index++;
                                }
                            }
                        }

                        // Widgets get the same draw-and-remove pass. When both flags are set,
                        // field appearances are written after annotation appearances in the same
                        // stream.
                        if (includeFormFields)
                        {
                            index = 0;
                            while (index < annotations.Length)
                            {
                                PdfCosDictionary widget = annotations[index] as PdfCosDictionary;

                                if (widget != null)
                                {
                                    if (widget.GetKeyValueAsString(PdfNames.Subtype, "") == "/Widget")
                                    {
                                        widget[PdfNames.P] = pageObject;
                                        FormFieldHelper.DrawAppearance(null, widget, appearanceStream.InternalStream, false);
                                        hasAppearances = true;

                                        annotations.Remove(widget);
                                    }
                                    else
                                    {
                                        index++;
                                    }
                                }
                                else
                                {
                                    index++;
                                }
                            }
                        }
                    }
                }

                // The original content is bracketed by q and Q, so its graphics state changes end
                // before the appended appearances. A single original stream A becomes [q, A, Q,
                // appearances].
                if (hasAppearances)
                {
                    PdfCosStream contents2 = new PdfCosStream();
                    contents2.InternalStream = new PdfBlockStream();
                    ContentStreamWriter.WriteText(contents2.InternalStream, "q\r\n");
                    contents.Insert(0, contents2);

                    PdfCosStream graphicState = new PdfCosStream();
                    graphicState.InternalStream = new PdfBlockStream();
                    ContentStreamWriter.WriteText(graphicState.InternalStream, " Q\r\n");
                    contents.Add(graphicState);
                    contents.Add(appearanceStream);
                }

                // Contents is replaced only when it now has more than one entry; with no drawn
                // appearances and a single original stream, the page keeps its original /Contents
                // value.
                if (contents.Length > 1)
                {
                    pageObject[PdfNames.Contents] = contents;
                }
            }

            // /Annots is set to null whatever the flags, so the returned content carries no
            // annotation objects; with the flags set, their appearances survive only as drawn
            // content.
            pageObject[PdfNames.Annots] = null;

            PdfPageContent pageContent = new PdfPageContent(pageObject);

            // Separation information, when it is a direct dictionary, is wrapped together with the
            // reader.
            PdfCosDictionary separationInfo = pageObject["/SeparationInfo"] as PdfCosDictionary;
            if (separationInfo != null)
            {
                pageContent.SeparationInfo = new PdfSeparationInfo(separationInfo, this.reader);
            }

            return pageContent;
        }

        /// <summary>Extracts the page contents in specified range from PDF file.</summary>
        /// <param name="fromPage">Index of the first page to extract.</param>
        /// <param name="toPage">Index of the last page to exrtact.</param>
        /// <param name="includeAnnotations"><c>true</c> to include annotations into page contents; <c>false</c> otherwise.</param>
        /// <param name="includeFormFields"><c>true</c> to include form fields into page contents; <c>false</c> otherwise.</param>
        /// <returns>The array of PDF page contents.</returns>
        public PdfPageContent[] ExtractPageContent(int fromPage, int toPage, bool includeAnnotations = false, bool includeFormFields = false)
        {
            // The range is inclusive and is not validated here; from greater than to gives an
            // empty array. Every page goes through the overload without a clip rectangle.
            List<PdfPageContent> result = new List<PdfPageContent>();
            for (int i = fromPage; i <= toPage; i++)
            {
                PdfPageContent content = this.ExtractPageContent(i, includeAnnotations, includeFormFields);
                result.Add(content);
            }

            return result.ToArray();
        }

        /// <summary>Extracts the names of the page optional content groups.</summary>
        /// <param name="pageNumber">Page number to extract optional content groups names (zero based).</param>
        /// <returns>Array of optional content group names present on page or null if page does not have any optional content groups.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Specified page number is out of range.</exception>
        public string[] ExtractPageOptionalContentGroupNames(int pageNumber)
        {
            if (pageNumber < 0 || pageNumber >= this.reader.PageCount)
            {
                throw new ArgumentOutOfRangeException("pageNumber");
            }

            PdfCosDictionary[] pages = this.reader.ReadPages(new int[] { pageNumber }, true, false);

            // Resources and /Properties are followed only when they are direct dictionaries, and
            // only groups whose /Type is /OCG count. A group without /Name adds an empty string,
            // and duplicate names are kept.
            List<string> result = new List<string>();
            PdfCosDictionary resources = pages[0][PdfNames.Resources] as PdfCosDictionary;
            if (resources != null)
            {
                PdfCosDictionary d = resources[PdfNames.Properties] as PdfCosDictionary;
                if (d != null)
                {
                    foreach (string propName in d.Keys)
                    {
                        PdfCosDictionary group = d[propName] as PdfCosDictionary;
                        if (group != null)
                        {
                            if (group.GetKeyValueAsString(PdfNames.Type, "") == "/OCG")
                            {
                                string name = group.GetKeyValueAsString(PdfNames.Name, "");
                                result.Add(name);
                            }
                        }
                    }
                }
            }

            // No matching group gives null, not an empty array, so callers must test for null.
            if (result.Count > 0)
            {
                return result.ToArray();
            }

            return null;
        }

        /// <summary>Extracts the content of page optional content group into new page.</summary>
        /// <param name="pageNumber">Page from which to extract optional content group.</param>
        /// <param name="ocgName">Name of the optional content group to extract.</param>
        /// <returns>Page optional content instance</returns>
        public PdfPageOptionalContent ExtractPageOptionalContentGroup(int pageNumber, string ocgName)
        {
            // No page-number check is made here. The result stays null when the page has no
            // content stream or the extractor produces nothing for the named group.
            PdfPageOptionalContent content = null;
            PdfCosDictionary page = this.reader.CopyPageDictionary(pageNumber);

            // Contents may be one stream or an array of streams; both become an array, so the
            // streams are parsed in order through the same extractor.
            PdfCosArray pageContentStreams = page[PdfNames.Contents] as PdfCosArray;
            if (pageContentStreams == null)
            {
                PdfCosStream temp = page[PdfNames.Contents] as PdfCosStream;
                if (temp != null)
                {
                    pageContentStreams = new PdfCosArray();
                    pageContentStreams.Add(temp);
                }
            }

            if (pageContentStreams != null)
            {
                LayerContentExtractor parser = new LayerContentExtractor();
                parser.LayerName = ocgName;
                parser.Context = page;

                // Entries that are not direct streams are skipped. The internal stream position is
                // saved and restored around parsing, so later readers of the stream find it where
                // it was.
                int i = 0;
                while (i < pageContentStreams.Length)
                {
                    PdfCosStream pageContent = pageContentStreams[i] as PdfCosStream;
                    if (pageContent != null)
                    {
                        long position = pageContent.InternalStream.Position;
                        parser.ParseContent(pageContent.DecodedStream, false, false);
                        pageContent.InternalStream.Position = position;
                    }

                    i++;
                }

                // Runs once, after the last stream, and before the output length is checked.
                parser.HandleEndParsing();

                if (parser.OutputStream.Length > 0)
                {
                    // The output is rewound before compression. The new page gets the extractor's
                    // layer resources plus the source page's media box, crop box and rotation, any
                    // of which may be null when the source lacks them.
                    parser.OutputStream.Position = 0;
                    PdfCosStream pageContent = new PdfCosStream();
                    pageContent.InternalStream = StreamFilters.FlateEncode(parser.OutputStream);
                    pageContent[PdfNames.Filter] = PdfNames.FlateDecode;

                    content = new PdfPageOptionalContent(new PdfCosDictionary()
                    {
                        [PdfNames.Contents] = pageContent,
                        [PdfNames.Resources] = parser.LayerResources,
                        [PdfNames.MediaBox] = page[PdfNames.MediaBox],
                        [PdfNames.CropBox] = page[PdfNames.CropBox],
                        [PdfNames.Rotate] = page[PdfNames.Rotate]
                    });
                }
            }

            return content;
        }

        /// <summary>Extracts the page with specified index from PDF file.</summary>
        /// <param name="pageNumber">The page index (zero-based).</param>
        /// <returns>The extracted page.</returns>
        public PdfPage ExtractPage(int pageNumber)
        {
            if (pageNumber < 0 || pageNumber >= this.reader.PageCount)
            {
                throw new ArgumentOutOfRangeException("pageNumber");
            }

            PdfPage[] pages = this.ExtractPagesByNumber(new int[] { pageNumber }, false);
            return pages[0];
        }

        /// <summary>Extracts the pages in specified range from PDF file.</summary>
        /// <param name="fromPage">Index of the first page to extract.</param>
        /// <param name="toPage">Index of the last page to exrtact.</param>
        /// <returns>Array of extracted pages.</returns>
        public PdfPage[] ExtractPages(int fromPage, int toPage)
        {
            if (fromPage < 0 || fromPage >= this.reader.PageCount)
            {
                throw new ArgumentOutOfRangeException("fromPage");
            }

            if (toPage < 0 || toPage >= this.reader.PageCount)
            {
                throw new ArgumentOutOfRangeException("toPage");
            }

            // A reversed range is swapped rather than rejected: from 5 to 2 yields pages 2, 3, 4
            // and 5.
            if (fromPage > toPage)
            {
                int temp = fromPage;
                fromPage = toPage;
                toPage = temp;
            }

            int[] pageNumbers = new int[toPage - fromPage + 1];
            for (int j = 0; j < pageNumbers.Length; j++)
            {
                pageNumbers[j] = fromPage + j;
            }

            return this.ExtractPagesByNumber(pageNumbers, false);
        }

        /// <summary>Extracts the page information for page from PDF file.</summary>
        /// <param name="pageNumber">The page index (zero-based).</param>
        /// <returns>The page info instance.</returns>
        public PdfPageInfo ExtractPageInfo(int pageNumber)
        {
            if (pageNumber < 0 || pageNumber >= this.reader.PageCount)
            {
                throw new ArgumentOutOfRangeException("pageNumber");
            }

            // Both ReadPages flags are false here, whereas ExtractPagesByNumber passes true for
            // the first.
            PdfCosDictionary[] pages = this.reader.ReadPages(new int[] { pageNumber }, false, false);

            PdfPageInfo pageInfo = new PdfPageInfo(pages[0]);

            PdfCosDictionary separationInfo = pages[0]["/SeparationInfo"] as PdfCosDictionary;
            if (separationInfo != null)
            {
                pageInfo.SeparationInfo = new PdfSeparationInfo(separationInfo, this.reader);
            }

            return pageInfo;
        }

        internal PdfPage[] ExtractPagesByNumber(int[] pageNumbers, bool searchOption)
        {
            // result[i] is built from pages[i], so the returned dictionaries are expected to line
            // up with pageNumbers.
            PdfCosDictionary[] pages = this.reader.ReadPages(pageNumbers, true, searchOption);

            PdfCosDictionary page = null;
            PdfPage[] result = new PdfPage[pageNumbers.Length];
            for (int i = 0; i < result.Length; i++)
            {
                page = pages[i];

                // A missing /CropBox takes the media box and a missing /Rotate becomes 0, so the
                // PdfPage always sees explicit values.
                if (page[PdfNames.CropBox] == null)
                {
                    page[PdfNames.CropBox] = page[PdfNames.MediaBox];
                }

                if (page[PdfNames.Rotate] == null)
                {
                    page[PdfNames.Rotate] = new PdfCosNumber(0);
                }

                PdfPage pdfPage = new PdfPage(page as PdfCosDictionaryContainer, 3, true, true);
                // Annotations are loaded before ConvertLinkDestinations walks page.Annotations.
                // Fields are then registered against the document's AcroForm, and optional content
                // groups are loaded from the reader.
                pdfPage.LoadAnnotations();
                this.ConvertLinkDestinations(pdfPage);

                pdfPage.RegisterFields(this.reader.AcroForm);
                pdfPage.LoadOptionalContentGroups(this.reader.OptionalContent);
                result[i] = pdfPage;
            }

            return result;
        }

        /// <summary>
        /// Replaces direct page references in link destinations with page indexes, so the links
        /// still resolve after the page is detached from this file. References that GetPageIndex
        /// cannot map (negative result) are left unchanged.
        /// </summary>
        private void ConvertLinkDestinations(PdfPage page)
        {
            // The GoTo action is consulted only when the link's destination is not a direct page
            // destination; a direct destination whose page cannot be mapped is left as is, and the
            // action is not examined.
            for (int j = 0; j < page.Annotations.Count; j++)
            {
                if (page.Annotations[j].Type == PdfAnnotationType.Link)
                {
                    PdfLinkAnnotation annotation = page.Annotations[j] as PdfLinkAnnotation;
                    PdfPageDirectDestination directDestination = annotation.Destination as PdfPageDirectDestination;
                    if (directDestination != null)
                    {
                        PdfCosIndirectReference pageRef = directDestination.CosArray[0] as PdfCosIndirectReference;
                        if (pageRef != null)
                        {
                            int newPageNumber = this.reader.GetPageIndex(pageRef.ObjectNumber);
                            if (newPageNumber >= 0)
                            {
                                // The first array element is overwritten in place, and the same
                                // array backs the new page-number destination. A destination
                                // starting with a reference to object 12 that GetPageIndex maps to
                                // 3 becomes one starting with 3.
                                directDestination.CosArray[0] = new PdfCosNumber(newPageNumber);
                                PdfPageNumberDestination pageNumberDestination = new PdfPageNumberDestination(directDestination.CosArray);
                                annotation.Destination = pageNumberDestination;
                                directDestination = null;
                            }
                        }
                    }
                    else
                    {
                        PdfGoToAction goToAction = annotation.Action as PdfGoToAction;
                        if (goToAction != null)
                        {
                            directDestination = goToAction.Destination as PdfPageDirectDestination;
                            if (directDestination != null)
                            {
                                PdfCosIndirectReference pageRef = directDestination.CosArray[0] as PdfCosIndirectReference;
                                if (pageRef != null)
                                {
                                    int newPageNumber = this.reader.GetPageIndex(pageRef.ObjectNumber);
                                    if (newPageNumber >= 0)
                                    {
                                        directDestination.CosArray[0] = new PdfCosNumber(newPageNumber);
                                        PdfPageNumberDestination pageNumberDestination = new PdfPageNumberDestination(directDestination.CosArray);
                                        goToAction.Destination = pageNumberDestination;
                                        directDestination = null;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>Extracts the java script blocks from PDF file.</summary>
        /// <returns>The java script block collection.</returns>
        public PdfJavaScriptBlockCollection ExtractJavaScriptFragments()
        {
            // The reader loads the script entries first; the collection is then built from the
            // catalog field.
            this.reader.ReadJavaScript();
            return new PdfJavaScriptBlockCollection(this.catalog);
        }

        /// <summary>Extracts the named destinations from PDF file.</summary>
        /// <returns>The PDF file named destinations.</returns>
        public PdfNamedDestinationCollection ExtractNamedDestinations()
        {
            return this.ExtractNamedDestinations(false);
        }

        /// <summary>Extracts the named destinations from the PDF file.</summary>
        /// <param name="enableFastLookup">Whether to enable faster named destination lookup.</param>
        /// <returns>The PDF file named destinations.</returns>
        public PdfNamedDestinationCollection ExtractNamedDestinations(bool enableFastLookup)
        {
            // The reader loads the destinations before the collection is built. Each direct page
            // destination is then turned into a page-number destination as in
            // ConvertLinkDestinations; those whose page reference cannot be mapped keep the
            // reference.
            this.reader.ReadDests();
            PdfNamedDestinationCollection destinations = new PdfNamedDestinationCollection(this.catalog, enableFastLookup);
            for (int i = 0; i < destinations.Count; i++)
            {
                PdfPageDirectDestination destination = destinations[i].Destination as PdfPageDirectDestination;
                if (destination != null)
                {
                    PdfCosIndirectReference pageRef = destination.CosArray[0] as PdfCosIndirectReference;
                    if (pageRef != null)
                    {
                        int newPageNumber = this.reader.GetPageIndex(pageRef.ObjectNumber);
                        if (newPageNumber >= 0)
                        {
                            destination.CosArray[0] = new PdfCosNumber(newPageNumber);
                            PdfPageNumberDestination gotoPageNumberD = new PdfPageNumberDestination(destination.CosArray);
                            destinations[i].Destination = gotoPageNumberD;
                            destination = null;
                        }
                    }
                }
            }

            return destinations;
        }

        /// <summary>Extracts the file attachments PDF file.</summary>
        /// <returns>The PDF file attachments.</returns>
        public PdfDocumentFileAttachmentCollection ExtractFileAttachments()
        {
            // Embedded files are loaded by the reader before the collection reads them from the
            // catalog.
            this.reader.ReadEmbeddedFiles();
            return new PdfDocumentFileAttachmentCollection(this.catalog);
        }

        /// <summary>Extracts the document outlines from PDF file.</summary>
        /// <returns>The PDF file outlines.</returns>
        public PdfOutlineItemCollection ExtractOutlines()
        {
            // A throwaway PdfFixedDocument supplies the outline collection, and its Document link
            // is cleared before returning. A file without outlines yields an empty collection, not
            // null.
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfCosDictionary outline = this.reader.ReadOutlines();
            if (outline != null)
            {
                PdfCosDictionary first = outline[PdfNames.First] as PdfCosDictionary;
                this.LoadOutlineItems(first, doc.Outline);
            }
            PdfOutlineItemCollection outlines = doc.Outline;
            outlines.Document = null;
            doc = null;
            return outlines;
        }

        /// <summary>
        /// Walks the outline tree depth first. /Next is read before the item is processed, and
        /// children under /First are loaded recursively into item.Items, so recursion depth equals
        /// nesting depth. Only direct dictionaries are followed, and destinations are rewritten by
        /// the same rules as ConvertLinkDestinations.
        /// </summary>
        private void LoadOutlineItems(PdfCosDictionary outlineItem, PdfOutlineItemCollection items)
        {
            while (outlineItem != null)
            {
                PdfCosDictionary next = outlineItem[PdfNames.Next] as PdfCosDictionary;

                PdfOutlineItem item = new PdfOutlineItem(outlineItem);
                items.Add(item);

                PdfPageDirectDestination destination = item.Destination as PdfPageDirectDestination;
                if (destination != null)
                {
                    PdfCosIndirectReference pageRef = destination.CosArray[0] as PdfCosIndirectReference;
                    if (pageRef != null)
                    {
                        int newPageNumber = this.reader.GetPageIndex(pageRef.ObjectNumber);
                        if (newPageNumber >= 0)
                        {
                            destination.CosArray[0] = new PdfCosNumber(newPageNumber);
                            PdfPageNumberDestination pageNumberDestination = new PdfPageNumberDestination(destination.CosArray);
                            item.Destination = pageNumberDestination;
                            destination = null;
                        }
                    }
                }
                else
                {
                    PdfGoToAction goToAction = item.Action as PdfGoToAction;
                    if (goToAction != null)
                    {
                        destination = goToAction.Destination as PdfPageDirectDestination;

                        if (destination != null)
                        {
                            PdfCosIndirectReference pageRef = destination.CosArray[0] as PdfCosIndirectReference;
                            if (pageRef != null)
                            {
                                int newPageNumber = this.reader.GetPageIndex(pageRef.ObjectNumber);
                                if (newPageNumber >= 0)
                                {
                                    destination.CosArray[0] = new PdfCosNumber(newPageNumber);
                                    PdfPageNumberDestination pageNumberDestination = new PdfPageNumberDestination(destination.CosArray);
                                    goToAction.Destination = pageNumberDestination;
                                    destination = null;
                                }
                            }
                        }
                    }
                }

                this.LoadOutlineItems(outlineItem[PdfNames.First] as PdfCosDictionary, item.Items);

                outlineItem = next;
            }
        }

        /// <summary>Gets the PDF file catalog.</summary>
        /// <value>The catalog.</value>
        internal PdfCatalog Catalog => this.catalog;

        /// <summary>
        /// A null value makes every save path skip the information dictionary and its /Info link.
        /// </summary>
        internal PdfCosDictionaryContainer Info
        {
            get { return this.info; }
            set { this.info = value; }
        }

        /// <summary>
        /// WriteObjects always overwrites this value, and BeginSave overwrites it when given a
        /// handler. EndSave numbers, writes and links whatever value is current.
        /// </summary>
        internal PdfCosDictionaryContainer EncryptDictionary
        {
            get { return this.encryptDictionary; }
            set { this.encryptDictionary = value; }
        }

        /// <summary>Gets the pdf file security handler.</summary>
        /// <value>The security handler.</value>
        public PdfSecurityHandler SecurityHandler => this.fileSecurityHandler;

        /// <summary>
        /// Every reader-backed member goes through this instance, so a reader set here replaces the
        /// source of pages, objects and page counts.
        /// </summary>
        internal PdfFileReader Reader
        {
            get { return this.reader; }
            set { this.reader = value; }
        }

        /// <summary>Gets the total count of pages in file.</summary>
        /// <value>The total count of pages in file.</value>
        public int PageCount => this.reader.PageCount;

        /// <summary>
        /// The seed is the DateTime.Now ticks multiplied by each nonzero byte of a new GUID, with
        /// zero bytes skipped so they cannot zero the product. The low and high 32-bit halves are
        /// then added. With ticks 1000 and bytes 2, 0, 3, the product is 6000, lo is 6000, hi is 0,
        /// and the seed is 6000. Products and the sum wrap in the default unchecked context.
        /// </summary>
        private Random CreateRandom()
        {
            Guid applicationId = Guid.NewGuid();
            var bytes = applicationId.ToByteArray();
            var ticks = DateTime.Now.Ticks;

            for (int i = 0; i < bytes.Length; i++)
            {
                if (bytes[i] != 0)
                {
                    ticks *= (int)bytes[i];
                }
            }

            int lo = (int)ticks;
            int hi = (int)((ticks >> 32) & 0xFFFFFFFF);

            return new Random(lo + hi);
        }

        /// <summary>
        /// Eager load for the path without features: after opening, every page dictionary, object
        /// and stream is read and all references are resolved.
        /// </summary>
        private void LoadFile(Stream stream, string password)
        {
            this.OpenFile(stream, password);
            this.reader.LoadPageDictionaries();
            this.reader.ReadAllObjectsAndStreams();
            this.reader.ResolveAllReferences();
        }

        /// <summary>
        /// The start position anchors a rebuild when reading the cross-reference fails; when both
        /// fail, nothing else is read. Otherwise the password is applied first, then the catalog,
        /// information, form and optional-content data, and finally the page numbering are read, in
        /// that order.
        /// </summary>
        private void OpenFile(Stream stream, string password)
        {
            long startPosition = stream.Position;
            this.reader = new PdfFileReader(stream);

            bool isSuccess = this.reader.ReadCrossReference();
            if (!isSuccess)
            {
                isSuccess = this.reader.RebuildCrossReference(startPosition);
            }

            if (isSuccess)
            {
                this.reader.BatchBuildMemory(password);
                this.reader.ReadCatalog();
                this.reader.ReadDocumentInformation();
                this.reader.ReadAcroForm();
                this.reader.ReadOptionalContent();
                PdfCosDictionary catalog = this.reader.GetPagesDictionary();
                this.reader.LoadOriginalPageNumbers();
            }
        }

        /// <summary>
        /// Returns the start-xref offset, negated when the file uses cross-reference streams, so
        /// one value carries both position and format. A stream section at 12345 gives -12345, and
        /// 0 means no cross-reference could be read or rebuilt.
        /// </summary>
        private long LoadFileWithFeatures(Stream stream, string password, PdfDocumentFeatures features)
        {
            long startPosition = stream.Position;
            this.reader = new PdfFileReader(stream);

            long result = 0;

            bool isSuccess = this.reader.ReadCrossReference();
            if (!isSuccess)
            {
                isSuccess = this.reader.RebuildCrossReference(startPosition);
            }

            if (isSuccess)
            {
                result = this.reader.StartXrefOffset;
                if (this.reader.UsesCrossReferenceStreams)
                {
                    result = -result;
                }

                this.reader.BatchBuildMemory(password);
                this.reader.ReadCatalog();
                this.reader.ReadDocumentInformation();

                if (features.EnablePages)
                {
                    this.reader.GetPagesDictionary();
                    this.reader.LoadPageDictionaries();
                }

                // Each catalog key triggers ReadNameTree only when its feature is enabled. /Names
                // is split into its script, attachment, destination and thread trees, and keys not
                // listed in the switch are always read.
                foreach (string key in this.reader.Catalog.Keys)
                {
                    switch (key)
                    {
                        case "/Pages": if (features.EnablePages) { this.reader.ReadNameTree(key); } break;
                        case "/Outlines": if (features.EnableDocumentOutline) { this.reader.ReadNameTree(key); } break;
                        case "/AcroForm": if (features.EnableDocumentFormFields) { this.reader.ReadNameTree(key); } break;
                        case "/Names":
                            if (features.EnableDocumentJavaScriptBlocks) { this.reader.ReadNameTree("/JavaScript"); }
                            if (features.EnableDocumentFileAttachments) { this.reader.ReadNameTree("/EmbeddedFiles"); }
                            if (features.EnableDocumentNamedDestinations) { this.reader.ReadNameTree("/Dests"); }
                            if (features.EnableDocumentThreads) { this.reader.ReadNameTree("/Threads"); }
                            break;
                        case "/StructTreeRoot": if (features.EnableDocumentStructureTree) { this.reader.ReadNameTree(key); } break;
                        default: this.reader.ReadNameTree(key); break;
                    }
                }

                if (features.EnablePages)
                {
                    // Every page is read with the annotation and graphics flags; the returned
                    // dictionary is not kept, and the call is made only for the loading it does.
                    for (int i = 0; i < this.reader.PageCount; i++)
                    {
                        PdfCosDictionary page = this.reader.ReadPage(i, features.EnablePageAnnotations, features.EnablePageGraphics);
                    }
                }

                this.reader.Catalog.MayContainReferences = false;
            }

            return result;
        }

        /// <summary>
        /// Full save. With object streams no table is written, and WriteTrailer builds an xref
        /// stream at the current position. Without them, the table's position is passed on.
        /// previousOffset 0 means no /Prev is written.
        /// </summary>
        internal void Save(Stream stream, byte[] fileId, PdfSecurityHandler securityHandler, bool useObjectStreams)
        {
            this.WriteHeader(stream);
            SaveContext writer = this.WriteObjects(stream, securityHandler, useObjectStreams);

            long xrefPosition = 0;

            if (!useObjectStreams)
            {
                xrefPosition = this.WriteXrefTable(writer);
            }

            this.WriteTrailer(writer, xrefPosition, 0, fileId, useObjectStreams);
        }

        private void WriteHeader(Stream stream)
        {
            // The catalog stores the version as a name such as /1.4; dropping the first character
            // gives the 1.4 written in the header.
            string version = this.catalog.GetKeyValueAsString(PdfNames.Version, "/1.4");
            version = version.Substring(1);

            ContentStreamWriter.WriteFileHeader(stream, version);
        }

        private SaveContext WriteObjects(Stream stream, PdfSecurityHandler securityHandler, bool useObjectStreams)
        {
            // Without a handler, objects are written through a pass-through handler and no
            // encryption dictionary is produced.
            PdfSecurityHandler handler = securityHandler;
            if (securityHandler == null)
            {
                handler = new PassThroughSecurityHandler();
            }

            SaveContext writer = new SaveContext(this.random.Next(), stream, handler, false);

            // Numbering starts at 1 in a fixed order: information dictionary, then encryption
            // dictionary, then each object collected from the catalog. Each call returns the
            // number to continue from.
            long num = 1;
            writer.NextObjectNumber = num;

            if (this.info != null)
            {
                num = this.info.AssignObjNum(writer, num);
            }

            if (securityHandler != null)
            {
                this.encryptDictionary = securityHandler.CreateEncryptDictionary();
                num = this.encryptDictionary.AssignObjNum(writer, num);
            }
            else
            {
                this.encryptDictionary = null;
            }

            LinkedList<IWritableObject> allObjects = this.catalog.CollectObjects(writer);
            foreach (IWritableObject pdfCosObject in allObjects)
            {
                num = pdfCosObject.AssignObjectNumberNoCheck(writer, num);
            }

            // Offsets are indexed by object number, starting at writer.NextObjectNumber (1). The
            // extra slot is kept for the xref stream's own entry, which CreateXrefStream fills
            // last.
            writer.Offsets = new long[num - writer.NextObjectNumber + 1];

            if (this.info != null)
            {
                this.info.Save(writer, this.info.ObjectNumber);
            }

            // The encryption dictionary is written with a pass-through handler because its entries
            // are what a reader needs to derive the key; the previous handler is restored
            // afterwards.
            if (this.encryptDictionary != null)
            {
                PdfSecurityHandler savedHandler = writer.SecurityHandler;
                writer.SecurityHandler = new PassThroughSecurityHandler();
                this.encryptDictionary.Save(writer, this.encryptDictionary.ObjectNumber);
                writer.SecurityHandler = savedHandler;
            }

            // Streams cannot be stored inside an object stream and the catalog is kept out as
            // well; every other collected object is packed. The object streams are numbered after
            // all collected objects, so the offsets table is grown and NextObjectNumber is moved
            // past them before anything is written.
            if (useObjectStreams)
            {
                List<IWritableObject> objectsStreamAllowedObjects = new List<IWritableObject>();
                List<IWritableObject> objectsStreamUnallowedObjects = new List<IWritableObject>();
                foreach (IWritableObject cosObject in allObjects)
                {
                    PdfCosStream cosStream = cosObject as PdfCosStream;
                    if (cosStream != null)
                    {
                        objectsStreamUnallowedObjects.Add(cosStream);
                    }
                    else if (object.ReferenceEquals(cosObject, this.catalog))
                    {
                        objectsStreamUnallowedObjects.Add(cosObject);
                    }
                    else
                    {
                        objectsStreamAllowedObjects.Add(cosObject);
                    }
                }

                List<PdfCosStream> objStmStreams = this.CreateObjectStreams(writer, objectsStreamAllowedObjects, ref num);
                writer.ResizeOffsets(num);
                writer.NextObjectNumber = num;
                // Objects outside object streams are written first at their own offsets, then the
                // object streams themselves.
                for (int i = 0; i < objectsStreamUnallowedObjects.Count; i++)
                {
                    objectsStreamUnallowedObjects[i].WriteNoCheck(writer, objectsStreamUnallowedObjects[i].Number);
                }
                for (int i = 0; i < objStmStreams.Count; i++)
                {
                    objStmStreams[i].WriteNoCheck(writer, objStmStreams[i].Number);
                }
            }
            else
            {
                foreach (IWritableObject pdfCosObject in allObjects)
                {
                    pdfCosObject.WriteNoCheck(writer, pdfCosObject.Number);
                }
            }

            return writer;
        }

        /// <summary>
        /// Writes one subsection that starts at object 0 and covers every slot. Each entry is
        /// exactly 20 bytes, as the format requires; offset 1234 becomes 0000001234 00000 n
        /// followed by CR LF. Object 0 heads the free list with generation 65535. Returns the
        /// position of the xref keyword for startxref.
        /// </summary>
        private long WriteXrefTable(SaveContext writer)
        {
            long position = writer.Stream.Position;
            string xrefTitle = string.Format(CultureInfo.InvariantCulture, "xref\r\n0 {0}\r\n", writer.Offsets.Length);
            ContentStreamWriter.WriteText(writer.Stream, xrefTitle);

            ContentStreamWriter.WriteText(writer.Stream, "0000000000 65535 f\r\n");

            int j = 1;
            while (j < writer.Offsets.Length)
            {
                string xrefItem = string.Format(CultureInfo.InvariantCulture, "{0:0000000000} 00000 n\r\n", writer.Offsets[j]);
                ContentStreamWriter.WriteText(writer.Stream, xrefItem);
                j++;
            }

            return position;
        }

        private void WriteTrailer(SaveContext writer, long xrefOffset, long previousOffset, byte[] fileId, bool useXrefStream)
        {
            // fileId must hold at least 16 bytes. The first 16 become uppercase hex inside angle
            // brackets, so bytes 0A FF ... give <0AFF...>, and the same string fills both /ID
            // entries.
            string id = string.Format(CultureInfo.InvariantCulture, "<{0:X02}{1:X02}{2:X02}{3:X02}{4:X02}{5:X02}{6:X02}{7:X02}{8:X02}{9:X02}{10:X02}{11:X02}{12:X02}{13:X02}{14:X02}{15:X02}>", fileId[0], fileId[1], fileId[2], fileId[3], fileId[4], fileId[5], fileId[6], fileId[7], fileId[8], fileId[9], fileId[10], fileId[11], fileId[12], fileId[13], fileId[14], fileId[15]);

            PdfCosArray idArray = new PdfCosArray();
            idArray.Add(new PdfCosRawString(id));
            idArray.Add(new PdfCosRawString(id));

            // A trailer dictionary is written when previousOffset is not negative and no xref
            // stream is requested. A requested xref stream, or a negative previousOffset (an
            // earlier section that was an xref stream), takes the other branch.
            if (previousOffset >= 0 && !useXrefStream)
            {
                ContentStreamWriter.WriteText(writer.Stream, "trailer\r\n");
                PdfCosDictionary trailerDictionary = new PdfCosDictionary();
                trailerDictionary[PdfNames.Size] = new PdfCosNumber(writer.Offsets.Length);
                trailerDictionary[PdfNames.Root] = this.catalog;

                if (this.info != null)
                {
                    trailerDictionary[PdfNames.Info] = this.info;
                }

                if (this.encryptDictionary != null)
                {
                    trailerDictionary[PdfNames.Encrypt] = this.encryptDictionary;
                }

                // /Prev holds the absolute value, undoing the negative marking
                // LoadFileWithFeatures applies to xref-stream files; 0 means there is no earlier
                // section.
                if (previousOffset != 0)
                {
                    trailerDictionary[PdfNames.Prev] = new PdfCosNumber(Math.Abs(previousOffset));
                }

                trailerDictionary[PdfNames.ID] = idArray;

                trailerDictionary.Save(writer, 0L);
            }
            else
            {
                PdfCosStream xrefStream;
                // A full save records the xref stream's own offset as the current position. An
                // incremental update keeps the xrefOffset passed in, which the skipped
                // WriteIncrementalXrefTable returned as the current position, so it also points at
                // this stream.
                if (useXrefStream)
                {
                    xrefOffset = writer.Stream.Position;
                    xrefStream = this.CreateXrefStream(writer, xrefOffset);
                    if (this.encryptDictionary != null)
                    {
                        xrefStream[PdfNames.Encrypt] = this.encryptDictionary;
                    }
                }
                else
                {
                    xrefStream = this.CreateIncrementalXrefStream(writer);
                }

                xrefStream[PdfNames.Root] = this.catalog;
                xrefStream[PdfNames.Size] = new PdfCosNumber(writer.Offsets.Length);

                if (previousOffset != 0)
                {
                    xrefStream[PdfNames.Prev] = new PdfCosNumber(Math.Abs(previousOffset));
                }

                xrefStream[PdfNames.ID] = idArray;

                // Xref streams are written unencrypted, so the handler is switched to
                // pass-through; it is not restored, because only the startxref footer follows.
                writer.SecurityHandler = new PassThroughSecurityHandler();
                xrefStream.Save(writer, 0L);
            }

            // The footer points at xrefOffset: the xref table, or the xref stream in either
            // branch.
            ContentStreamWriter.WriteText(writer.Stream, "\r\nstartxref\r\n");
            ContentStreamWriter.WriteIntegers(writer.Stream, new long[] { xrefOffset });
            ContentStreamWriter.WriteText(writer.Stream, "\r\n%%EOF\r\n");
        }

        /// <summary>
        /// Starts a save that EndSave finishes. firstObjectNumber 1 means a new file, so the header
        /// is written and the context is not incremental; any other value continues an existing
        /// file. Page tree nodes are numbered first, and NextObjectNumber carries the next number
        /// to EndSave.
        /// </summary>
        internal SaveContext BeginSave(Stream stream, PdfSecurityHandler securityHandler, long firstObjectNumber)
        {
            bool isIncremental = true;
            if (firstObjectNumber == 1)
            {
                this.WriteHeader(stream);
                isIncremental = false;
            }

            if (securityHandler != null)
            {
                this.encryptDictionary = securityHandler.CreateEncryptDictionary();
            }

            // This context is seeded by a fresh Random, not by the random field.
            Random random = new Random();
            securityHandler = securityHandler ?? new PassThroughSecurityHandler();

            SaveContext writer = new SaveContext(random.Next(), stream, securityHandler, isIncremental);

            PdfCosDictionaryContainer pages = this.catalog[PdfNames.Pages] as PdfCosDictionaryContainer;
            firstObjectNumber = this.AssignPageTreeNumbers(pages, writer, firstObjectNumber);
            writer.NextObjectNumber = firstObjectNumber;
            return writer;
        }

        /// <summary>
        /// Numbers the page tree in pre-order: the node first, then each kid that is a direct
        /// dictionary container, recursing into its own kids. For a root with two leaf pages, the
        /// order is root, first page, second page. Returns the number to continue from.
        /// </summary>
        private long AssignPageTreeNumbers(PdfCosDictionaryContainer node, SaveContext writer, long objectNumber)
        {
            objectNumber = node.AssignObjNum(writer, objectNumber);

            PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    PdfCosDictionaryContainer pdfCosObject = kids[i] as PdfCosDictionaryContainer;
                    if (pdfCosObject != null)
                    {
                        objectNumber = this.AssignPageTreeNumbers(pdfCosObject, writer, objectNumber);
                    }
                }
            }

            return objectNumber;
        }

        internal void EndSave(SaveContext writer, byte[] fileId)
        {
            // Continues from the number BeginSave left, in this order: information dictionary,
            // encryption dictionary, then the objects collected from the catalog. Everything is
            // numbered before anything is written.
            long num = writer.NextObjectNumber;
            if (this.info != null)
            {
                num = this.info.AssignObjNum(writer, num);
            }

            if (this.encryptDictionary != null)
            {
                num = this.encryptDictionary.AssignObjNum(writer, num);
            }

            Dictionary<IWritableObject, bool> objectStack = this.catalog.CollectObjects();
            foreach (KeyValuePair<IWritableObject, bool> keyValuePair in objectStack)
            {
                num = keyValuePair.Key.AssignObjectNumber(writer, num);
            }

            // The argument is the last slot: the last assigned number, or num when the xref
            // stream of an update to an xref-stream file needs its slot.
            writer.NextObjectNumber = num;
            writer.ResizeOffsets(this.previousXref < 0 ? num : num - 1);

            if (this.info != null)
            {
                this.info.Save(writer, this.info.ObjectNumber);
            }

            if (this.encryptDictionary != null)
            {
                PdfSecurityHandler savedHandler = writer.SecurityHandler;
                writer.SecurityHandler = new PassThroughSecurityHandler();
                this.encryptDictionary.Save(writer, this.encryptDictionary.ObjectNumber);
                writer.SecurityHandler = savedHandler;
            }

            foreach (KeyValuePair<IWritableObject, bool> item in objectStack)
            {
                item.Key.Write(writer, item.Key.Number);
            }

            long xref = 0;

            // An incremental save lists only the written objects. When the source used xref
            // streams, the table is skipped and WriteTrailer emits an incremental xref stream
            // instead.
            if (writer.Incremental)
            {
                xref = this.WriteIncrementalXrefTable(writer, this.previousXref < 0);
            }
            else
            {
                xref = this.WriteXrefTable(writer);
            }

            this.WriteTrailer(writer, xref, this.previousXref, fileId, false);
        }

        internal void SaveIncremental(Stream stream, byte[] fileId, PdfSecurityHandler securityHandler, long firstObjectNumber)
        {
            // The update is appended after the existing data, preceded by a line feed that
            // separates it from the previous end-of-file marker.
            var num = stream.Seek(0, SeekOrigin.End);
            stream.WriteByte(10);

            SaveContext registry = this.WriteIncrementalObjects(stream, securityHandler, firstObjectNumber);
            // A negative previousXref means the source used xref streams, so no table is written
            // and WriteTrailer emits an xref stream chained through /Prev.
            long xref  = this.WriteIncrementalXrefTable(registry, this.previousXref < 0);
            this.WriteTrailer(registry, xref, this.previousXref, fileId, false);
        }

        /// <summary>
        /// Numbers the objects from objectNumber upward, information dictionary first, then writes
        /// them; no encryption dictionary is numbered or written on this path.
        /// </summary>
        private SaveContext WriteIncrementalObjects(Stream stream, PdfSecurityHandler securityHandler, long objectNumber)
        {
            Random random = new Random();
            securityHandler = securityHandler ?? new PassThroughSecurityHandler();

            SaveContext writer = new SaveContext(random.Next(), stream, securityHandler, true);
            writer.NextObjectNumber = objectNumber;

            if (this.info != null)
            {
                objectNumber = this.info.AssignObjNum(writer, objectNumber);
            }

            Dictionary<IWritableObject, bool> allObjects = this.catalog.CollectObjects();
            foreach (var pdfCosObject in allObjects)
            {
                objectNumber = pdfCosObject.Key.AssignObjectNumber(writer, objectNumber);
            }

            writer.NextObjectNumber = objectNumber;
            // When the source used xref streams, one extra slot is reserved for the xref stream's
            // own entry. The offsets array holds slots 0 through objectNumber - 1, and slots of
            // objects not written in this update stay 0, which both incremental xref writers treat
            // as absent.
            if (this.previousXref < 0)
            {
                objectNumber++;
            }

            writer.Offsets = new long[objectNumber];

            if (this.info != null)
            {
                this.info.Save(writer, this.info.ObjectNumber);
            }

            foreach (var pdfCosObject in allObjects)
            {
                pdfCosObject.Key.Write(writer, pdfCosObject.Key.Number);
            }

            return writer;
        }

        /// <summary>
        /// With skipTable set, nothing is written and the current position is returned, which then
        /// serves as the xref stream's offset. Otherwise each run of nonzero offsets becomes a
        /// subsection: offsets [0, 0, 500, 620, 0, 800] give subsection 2 2 with 500 and 620, then
        /// 5 1 with 800.
        /// </summary>
        private long WriteIncrementalXrefTable(SaveContext writer, bool skipTable)
        {
            long num = writer.Stream.Position;

            if (!skipTable)
            {
                ContentStreamWriter.WriteText(writer.Stream, "xref\n");
                int i = 1;
                while (i < writer.Offsets.Length)
                {
                    if (writer.Offsets[i] != 0L)
                    {
                        int count = 0;
                        int j = i;
                        while (j < writer.Offsets.Length && writer.Offsets[j] != 0L)
                        {
                            count++;
                            j++;
                        }

                        string subSection = string.Format(CultureInfo.InvariantCulture, "{0} {1}\n", i, count);
                        ContentStreamWriter.WriteText(writer.Stream, subSection);

                        j = i;
                        for (; j < i + count; j++)
                        {
                            string xrefItem = string.Format(CultureInfo.InvariantCulture, "{0:0000000000} 00000 n\r\n", writer.Offsets[j]);
                            ContentStreamWriter.WriteText(writer.Stream, xrefItem);
                        }

                        // After a run, the i++ below also steps over the slot that ended it, which
                        // is either zero or past the end.
                        i += count;
                    }

                    i++;
                }

                // Only the 5-byte xref keyword having been written means no entry was found, so an
                // empty 0 0 subsection is added to keep the section well formed.
                if (writer.Stream.Position - num <= 5)
                {
                    ContentStreamWriter.WriteText(writer.Stream, "0 0\n");
                }
            }

            return num;
        }

        /// <summary>
        /// Writes the low buffer.Length bytes of value, most significant first; higher bytes are
        /// dropped. 0x012345 written into a 2-byte buffer gives 23 45, and an empty buffer receives
        /// nothing.
        /// </summary>
        private void WriteBigEndian(long value, byte[] buffer)
        {
            byte b = 0;
            for (var i = 0; i < buffer.Length; i++)
            {
                b = (byte)(value & 0xFF);
                buffer[buffer.Length - i - 1] = b;
                value >>= 8;
            }
        }

        /// <summary>
        /// The last slot receives the stream's own offset, and the field width is the number of
        /// bytes that offset needs: 70000 (0x011170) needs 3. The stream starts after every object
        /// written before it, so no direct offset in the table is larger.
        /// </summary>
        private PdfCosStream CreateXrefStream(SaveContext writer, long xrefOffset)
        {
            writer.Offsets[writer.Offsets.Length - 1] = xrefOffset;

            long maxOffset = writer.Offsets[writer.Offsets.Length - 1];
            var totalWidth = 0;
            for (; maxOffset > 0; maxOffset >>= 8)
            {
                totalWidth++;
            }

            byte[] value = new byte[totalWidth];

            PdfBlockStream xrefStreamBlock = new PdfBlockStream();
            // Row 0 is a type 0 entry: its middle field is 0xFFFF cut to the field width, followed
            // by a 0 byte.
            xrefStreamBlock.WriteByte(0);
            this.WriteBigEndian(0xFFFF, value);
            xrefStreamBlock.Write(value, 0, totalWidth);
            xrefStreamBlock.WriteByte(0);
            byte type = 0;
            byte second = 0;

            for (int j = 1; j < writer.Offsets.Length; j++)
            {
                type = 1;
                second = 0;

                // Positive offsets become type 1 rows (offset, 0). Negative ones come from
                // CreateObjectStreams and become type 2 rows: the low byte of the magnitude is the
                // index inside the object stream and the rest is that stream's number, so -((9 <<
                // 8) + 4) gives stream 9, index 4.
                var value2 = writer.Offsets[j];
                if (value2 < 0)
                {
                    value2 = -value2;
                    second = (byte)(value2 & 0xFF);
                    value2 = value2 >> 8;
                    type = 2;
                }

                xrefStreamBlock.WriteByte(type);
                this.WriteBigEndian(value2, value);
                xrefStreamBlock.Write(value, 0, totalWidth);
                xrefStreamBlock.WriteByte(second);
            }
            PdfCosStream xrefStream = new PdfCosStream();
            // The stream takes the next object number. /Index covers slots 0 through
            // Offsets.Length - 1, and /W gives each row's 1, width, 1 byte layout.
            writer.NextObjectNumber = xrefStream.AssignObjNum(writer, writer.NextObjectNumber);

            xrefStream.InternalStream = StreamFilters.FlateEncode(xrefStreamBlock);
            xrefStream[PdfNames.Filter] = PdfNames.FlateDecode;
            xrefStream[PdfNames.Type] = PdfNames.XRef;
            xrefStream[PdfNames.W] = new PdfCosArray(new double[] { 1, totalWidth, 1 });
            PdfCosArray values = new PdfCosArray();
            values.Add(new PdfCosNumber(0));
            values.Add(new PdfCosNumber(writer.Offsets.Length));
            xrefStream[PdfNames.Index] = values;

            if (this.info != null)
            {
                xrefStream[PdfNames.Info] = this.info;
            }

            return xrefStream;

        }

        /// <summary>
        /// Only runs of nonzero offsets are listed, each as a start and count pair in /Index, and
        /// every row is type 1 with a trailing 0. Offsets [0, 0, 500, 620, 0, 800] give /Index [2 2
        /// 5 1].
        /// </summary>
        private PdfCosStream CreateIncrementalXrefStream(SaveContext writer)
        {
            // The width is taken from the largest offset in this update.
            var maxOffset = writer.Offsets[writer.Offsets.Length - 2];
            foreach (var entry in writer.Offsets)
                if (entry > maxOffset)
                    maxOffset = entry;
            var totalWidth = 0;

            // The width is the byte count of the largest offset; 800 (0x320) needs 2 bytes.
            for (; maxOffset > 0; maxOffset >>= 8)
            {
                totalWidth++;
            }

            byte[] indexSegment = new byte[totalWidth];

            PdfCosArray xrefIndex = new PdfCosArray();
            PdfBlockStream xrefStreamBlock = new PdfBlockStream();

            int j = 1;
            while (j < writer.Offsets.Length)
            {
                if (writer.Offsets[j] != 0)
                {
                    var numElements = 0;
                    int k = j;
                    while (k < writer.Offsets.Length && writer.Offsets[k] != 0)
                    {
                        numElements++;
                        k++;
                    }

                    xrefIndex.Add(new PdfCosNumber(j));
                    xrefIndex.Add(new PdfCosNumber(numElements));

                    k = j;
                    for (; k < j + numElements; k++)
                    {
                        xrefStreamBlock.WriteByte(1);

                        var offset = writer.Offsets[k];

                        this.WriteBigEndian(offset, indexSegment);
                        xrefStreamBlock.Write(indexSegment, 0, totalWidth);
                        xrefStreamBlock.WriteByte(0);
                    }

                    j += numElements;
                }

                j++;
            }

            PdfCosStream xrefStream = new PdfCosStream();
            writer.NextObjectNumber = xrefStream.AssignObjNum(writer, writer.NextObjectNumber);
            xrefStream.InternalStream = StreamFilters.FlateEncode(xrefStreamBlock);

            xrefStream[PdfNames.Filter] = PdfNames.FlateDecode;
            xrefStream[PdfNames.Type] = PdfNames.XRef;
            xrefStream[PdfNames.W] = new PdfCosArray(new double[] { 1, totalWidth, 1 });
            xrefStream[PdfNames.Index] = xrefIndex;

            if (this.info != null)
            {
                xrefStream[PdfNames.Info] = this.info;
            }

            return xrefStream;
        }

        /// <summary>
        /// Packs objects into object streams of at most 256 each. Each object is serialised with a
        /// pass-through handler into a shared body buffer, while a header of object number and body
        /// offset pairs is built. Each object's xref slot is set to the negative value that
        /// CreateXrefStream decodes as stream number and index. objectNumber numbers the current
        /// stream and is advanced past each finished one.
        /// </summary>
        private List<PdfCosStream> CreateObjectStreams(SaveContext writer, List<IWritableObject> objects, ref long objectNumber)
        {
            List<PdfCosStream> result = new List<PdfCosStream>();

            int i = 0;
            PdfBlockStream pdfBlockStream = new PdfBlockStream();

            SaveContext streamWriter = new SaveContext(this.random.Next(), pdfBlockStream, new PassThroughSecurityHandler(), false);
            StringBuilder sb = new StringBuilder();
            for (int j = 0; j < objects.Count; j++)
            {
                IWritableObject cosObject = objects[j];
                sb.AppendFormat("{0} {1} ", cosObject.Number, pdfBlockStream.Position);
                (cosObject as PdfCosDictionaryContainer).SaveInternal(streamWriter, 0L);

                // i stays within 0 to 255, so it fits the low byte: an object at index 4 of object
                // stream 9 stores -((9 << 8) + 4) = -2308.
                writer.Offsets[cosObject.Number] = -((objectNumber << 8) + i);

                i++;
                // A stream closes after its 256th object or at the last object, so 300 objects
                // give one stream with N 256 and one with N 44; an empty list creates no stream.
                if (i > 255 || j == objects.Count - 1)
                {
                    PdfCosStream objStm = new PdfCosStream();
                    // The header is compressed ahead of the body into one Flate stream, so the
                    // decoded data is header then objects, and /First is the header length. The
                    // header holds only digits and spaces, one WinAnsi byte each, so sb.Length
                    // equals its byte count.
                    byte[] objectTable = WinAnsiEncoding.Instance.GetBytes(sb.ToString());

                    PdfBlockStream stm = new PdfBlockStream();
                    FlateCompressor compressor = new FlateCompressor(stm);
                    compressor.Compress(new MemoryStream(objectTable));
                    pdfBlockStream.Position = 0;
                    compressor.Compress(pdfBlockStream);
                    compressor.Finish();

                    objStm.InternalStream = stm;
                    objStm[PdfNames.Filter] = PdfNames.FlateDecode;
                    objStm[PdfNames.Type] = PdfNames.ObjStm;
                    objStm[PdfNames.N] = new PdfCosNumber(i);
                    objStm[PdfNames.First] = new PdfCosNumber(sb.Length);
                    objStm.AssignObjectNumber(streamWriter, objectNumber);

                    result.Add(objStm);
                    // Body, index and header are reset for the next stream; body offsets restart
                    // at 0 because each header entry is relative to its own stream's body.
                    pdfBlockStream.SetLength(0);
                    i = 0;
                    objectNumber += 1;

                    sb.Remove(0, sb.Length);
                }
            }

            return result;
        }
    }
}
