/*
 * Wraps a PDF byte stream that has been read through a ConfigEventArgs parser. The parser's
 * catalog, Info dictionary and security handler are copied into fields. The extract methods then
 * read pages, metadata, outlines, destinations and attachments through the parser, and turn
 * destinations that point at page objects into page-number destinations. Static helpers build a
 * throwaway parser to report the encryption algorithm or test a password, then put the stream
 * position back. Saving numbers objects through a ComponentTable, writes them, and ends with
 * either a classic cross-reference table and trailer dictionary or a cross-reference stream,
 * optionally packing non-stream objects into object streams.
 */
using System;
using System.Text;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Destinations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Wpf;


namespace MivaFen.Core
{
/// <summary>
/// Represents a PDF file.
/// </summary>
public class PdfFile
{
    /// <summary>
    /// Seeded by GenerateRandomNumberGenerator; CreateObjectStreams draws the id of its inner
    /// ComponentTable from it.
    /// </summary>
    private Random m_random;
    /// <summary>
    /// Document catalog taken from the parser, or built by the parameterless constructor; every
    /// save path starts numbering and writing from it.
    /// </summary>
    private StoreToken m_catalog;
    /// <summary>
    /// Info dictionary, numbered before the catalog-linked objects on every save path, so a full
    /// save gives it object number 1.
    /// </summary>
    private PdfCosDictionaryContainer m_info;
    private PdfCosDictionaryContainer m_encrypt;
    private PdfSecurityHandler m_securityHandler;
    /// <summary>
    /// Parser over the loaded stream; page counts, the xref table and page lookups are all read
    /// from it, so it must exist before those members are used.
    /// </summary>
    private ConfigEventArgs m_parser;
    /// <summary>
    /// Cross-reference entries rebuilt by SaveCommand when keepNewXref is set; while it is null,
    /// XrefContent falls back to the parser's table.
    /// </summary>
    private PdfXrefEntry[] m_newXref;

    /// <summary>
    /// Bytes written right after the version header when not null.
    /// </summary>
    private byte[] m_newLine;
    /// <summary>
    /// Bytes written into the trailer after the first fixed string, when not null.
    /// </summary>
    private byte[] m_buildVersion;
    /// <summary>
    /// Cross-reference offset returned by the feature-based LoadDocument and used as Prev by
    /// incremental saves. A negative value records that the parser's AttachAssembly was true, and
    /// it makes those saves end with a cross-reference stream instead of a table; zero means no
    /// Prev entry.
    /// </summary>
    private long m_previousXrefOffset;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfFile" /> class.
    /// </summary>
    /// <param name="stream">A <see cref="Stream" /> containing the existing Adobe PDF file.</param>
    public PdfFile(Stream stream) : this(stream, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfFile" /> class
    /// using the specified <see cref="Stream" /> and password.
    /// </summary>
    /// <param name="stream">A <see cref="Stream" /> containing the existing Adobe PDF file.</param>
    /// <param name="password">A <see cref="string" /> containing the password.</param>
    public PdfFile(Stream stream, string password)
    {
        // Only the header and version stage runs here, without the EnableContext,
        // UnregisterTreeNode and AddQueue steps that LoadFile adds, and no errors are wrapped in
        // PdfException.
        LoadDocumentHeaderVersion(stream, password);
        this.m_catalog = this.m_parser.JoinStore;
        this.m_info = this.m_parser.OrderTeltanex;
        this.m_securityHandler = this.m_parser.BuildRegistry;
        this.m_random = GenerateRandomNumberGenerator();
    }

    /// <summary>
    /// Builds an empty document: a catalog of version 1.5 with a Pages node whose Count is 0.
    /// m_parser is not created here, so members that read it depend on Parser being assigned first.
    /// </summary>
    internal PdfFile()
    {
        PdfCosDictionaryContainer pages = new PdfCosDictionaryContainer();
        pages[PdfNames.Type] = PdfNames.Pages;
        pages[PdfNames.Count] = new PdfCosNumber(0);

        this.m_catalog = new StoreToken();
        this.m_catalog[PdfNames.Type] = PdfNames.Catalog;
        this.m_catalog[PdfNames.Version] = new PdfCosName("1.5");
        this.m_catalog[PdfNames.Pages] = pages;

        this.m_random = GenerateRandomNumberGenerator();
    }

    internal PdfFile(Stream stream, string password, PdfDocumentFeatures features)
    {
        // Unlike the public constructors, this goes through LoadFile, which checks the stream,
        // wraps unexpected failures and records the previous xref offset when features are given.
        LoadFile(stream, password, features);
    }

    /// <summary>
    /// Returns the encryption algorithm used by the specified Adobe PDF file.
    /// </summary>
    /// <param name="stream">A <see cref="Stream" /> containing the existing Adobe PDF file.</param>
    /// <param name="keySize">An <see cref="int" />containing the key size in bits.</param>
    /// <returns>A <see cref="PdfEncryptionAlgorithm" /> value which indicates the encryption algorithm used by the Adobe PDF file.</returns>
    public static PdfEncryptionAlgorithm GetPdfFileEncryptionAlgorithm(Stream stream, out int keySize)
    {
        // keySize stays 0 and the result stays None when the parser ends up with no security
        // handler.
        PdfEncryptionAlgorithm result = PdfEncryptionAlgorithm.None;
        keySize = 0;

        // Records the caller's position so the stream can be left where it was found, even though
        // the parser reads from elsewhere.
        long position = stream.Position;

        ConfigEventArgs parser = new ConfigEventArgs(stream);

        // JoinForm is tried first without a password; if it fails, BuildMethod gets the start
        // position as a second attempt to locate the file structure.
        bool found = parser.JoinForm(null, false);
        if (!found)
        {
            found = parser.BuildMethod(position);
        }

        if (found)
        {
            // The result of HideDialog is ignored here; only the handler type left in
            // BuildRegistry afterwards matters.
            parser.HideDialog("", 0);
        }

        stream.Position = position;


        // Maps the handler type to the enum. ImageInvoker, the same handler the save paths use
        // when no encryption is requested, counts as None. RC4 and AES also report their key size
        // in bits, and any other handler type gives Unknown with keySize 0.
        if (parser.BuildRegistry != null)
        {
            if (parser.BuildRegistry is ImageInvoker)
            {
                result = PdfEncryptionAlgorithm.None;
            }
            else if (parser.BuildRegistry is PdfRc4SecurityHandler)
            {
                result = PdfEncryptionAlgorithm.RC4;
                keySize = (parser.BuildRegistry as PdfRc4SecurityHandler).KeySize;
            }
            else if (parser.BuildRegistry is PdfAesSecurityHandler)
            {
                result = PdfEncryptionAlgorithm.AES;
                keySize = (parser.BuildRegistry as PdfAesSecurityHandler).KeySize;
            }
            else
            {
                result = PdfEncryptionAlgorithm.Unknown;
            }
        }

        return result;
    }


    /// <summary>
    /// Returns a value indicating whether the specified Adobe PDF file is encrypted.
    /// </summary>
    /// <param name="stream">A <see cref="Stream" /> containing the existing Adobe PDF file.</param>
    /// <returns>true if the specified Adobe PDF file is encrypted; otherwise, false.</returns>
    public static bool IsPdfFileEncrypted(Stream stream)
    {
        int keySize = 0;
        // Encrypted means any result other than None, so Unknown also counts as encrypted.
        return (GetPdfFileEncryptionAlgorithm(stream, out keySize) != PdfEncryptionAlgorithm.None);
    }

    /// <summary>
    /// Returns a value indicating whether the specifed password is the user password,
    /// allowing to open the given Adobe PDF file subject to restrictions imposed by the security handler.
    /// </summary>
    /// <param name="stream">A <see cref="Stream" /> containing the existing Adobe PDF file.</param>
    /// <param name="password">A <see cref="string" />containing the password to ckeck.</param>
    /// <returns>true if the specifed password is the user password; otherwise, false.</returns>
    public static bool IsPdfFileUserPassword(Stream stream, string password)
    {
        return IsPdfFileOpenPassword(stream, password, 1);
    }

    /// <summary>
    /// Returns a value indicating whether the specifed password is the owner password,
    /// allowing to open the given Adobe PDF file without restrictions imposed by the security handler.
    /// </summary>
    /// <param name="stream">A <see cref="Stream" /> containing the existing Adobe PDF file.</param>
    /// <param name="password">A <see cref="string" />containing the password to ckeck.</param>
    /// <returns>true if the specifed password is the owner password; otherwise, false.</returns>
    public static bool IsPdfFileOwnerPassword(Stream stream, string password)
    {
        return IsPdfFileOpenPassword(stream, password, 2);
    }

    /// <summary>
    /// passwordType is 1 for the user password and 2 for the owner password, as passed by the two
    /// public wrappers. The result is false when the file structure can't be located.
    /// </summary>
    private static bool IsPdfFileOpenPassword(Stream stream, string password, int passwordType)
    {
        bool result = false;

        long filePosition = stream.Position;

        ConfigEventArgs parser = new ConfigEventArgs(stream);

        // The same two-step lookup as GetPdfFileEncryptionAlgorithm, but JoinForm receives the
        // password under test.
        bool found = parser.JoinForm(password, false);
        if (!found)
        {
            found = parser.BuildMethod(filePosition);
        }

        if (found)
        {
            result = parser.HideDialog(password, passwordType);
        }

        // Puts the caller's stream position back whatever the outcome.
        stream.Position = filePosition;

        return result;
    }

    /// <summary>
    /// Returns the number of COS objects in the document.
    /// </summary>
    /// <returns>An <see cref="int" /> value containing the number of COS objects.</returns>
    public int GetCosObjectCount()
    {
        // The count is the length of the parser's xref array, which includes slot 0 and any empty
        // slots, not only objects that exist.
        return m_parser.SavePackage.Length;
    }

    /// <summary>
    /// Returns the COS object by number.
    /// </summary>
    /// <param name="objectNumber">An <see cref="uint" /> value containing the PDF object number.</param>
    /// <param name="loadStreamContent">A <see cref="bool" /> value indicating whether the stream
    /// object content should be loaded.</param>
    /// <returns>The requested <see cref="PdfCosObject" /> or null if object is not found.</returns>
    public PdfCosObject GetCosObjectByNumber(uint objectNumber, bool loadStreamContent = true)
    {
        PdfCosObject cosObject = null;

        // Numbers at or past the table length, and slots without an entry, give null instead of an
        // exception.
        if (objectNumber < m_parser.SavePackage.Length)
        {
            PdfXrefEntry xrefEntry = m_parser.SavePackage[(int)objectNumber];
            if (xrefEntry != null)
            {
                cosObject = xrefEntry.ReferencedObject;

                PdfCosStream stream = cosObject as PdfCosStream;
                // A stream that is already cached is loaded again only when its PrintAspect flag
                // is set and the caller asked for stream content.
                bool reloadStream = ((stream != null) && stream.PrintAspect && loadStreamContent);

                if (cosObject == null || reloadStream)
                {
                    // The reference always uses generation 0, whatever generation the xref entry
                    // records.
                    PdfCosIndirectReference reference = new PdfCosIndirectReference((int)objectNumber, 0);
                    cosObject = m_parser.RemoveServer(reference, m_securityHandler, loadStreamContent, "");
                    // The loaded object is stored back in the xref entry, so later calls return it
                    // without asking the parser again.
                    xrefEntry.ReferencedObject = cosObject;
                }
            }
        }

        return cosObject;
    }

    /// <summary>
    /// Returns the document information.
    /// </summary>
    /// <returns>A <see cref="PdfDocumentInformation" /> object containing the document information.</returns>
    public PdfDocumentInformation ExtractDocumentInformation()
    {
        PdfDocumentInformation info = null;

        if (m_info != null)
        {
            info = new PdfDocumentInformation(m_info);
        }

        return info;
    }

    /// <summary>
    /// Returns the document XML Metadata
    /// </summary>
    /// <returns>The <see cref="string" /> containing the document XMP metadata.</returns>
    public string ExtractXmpMetadata()
    {
        string result = null;

        // Metadata may sit in the catalog as a direct stream or as an indirect reference; the
        // reference is resolved through GetCosObjectByNumber, which also caches it.
        PdfCosStream xmlMetadataStream = m_parser.JoinStore[PdfNames.Metadata] as PdfCosStream;
        if (xmlMetadataStream == null)
        {
            PdfCosIndirectReference xmlMetadataReference = m_parser.JoinStore[PdfNames.Metadata] as PdfCosIndirectReference;
            if (xmlMetadataReference != null)
            {
                xmlMetadataStream = GetCosObjectByNumber((uint)xmlMetadataReference.ObjectNumber) as PdfCosStream;
            }
        }

        if (xmlMetadataStream != null)
        {
            // The decoded bytes are read as UTF-8. A missing Metadata entry, or one that resolves
            // to a non-stream, gives null.
            byte[] buffer = (xmlMetadataStream.DecodedStream as PdfBlockStream).ToArray();
            result = Encoding.UTF8.GetString(buffer, 0, buffer.Length);
        }

        return result;
    }

    /// <summary>
    /// Extracts the page content.
    /// </summary>
    /// <param name="pageNumber">The page number.</param>
    /// <param name="includeAnnotations">true to include annotations; otherwise false. Default is false.</param>
    /// <param name="includeFormFields">true to include form fields; otherwise false. Default is false.</param>
    /// <returns>The <see cref="PdfPageContent" />.</returns>
    public PdfPageContent ExtractPageContent(int pageNumber, bool includeAnnotations = false, bool includeFormFields = false)
    {
        return ExtractPageContent(pageNumber, null, includeAnnotations, includeFormFields);
    }

    /// <summary>
    /// Extracts the page content.
    /// </summary>
    /// <param name="pageNumber">The page number.</param>
    /// <param name="clipRectangle">The clip rectangle. Rectangle coordinate system: 0 point is on upper left, y axis goes downwards.</param>
    /// <param name="includeAnnotations">true to include annotations; otherwise false. Default is false.</param>
    /// <param name="includeFormFields">true to include form fields; otherwise false. Default is false.</param>
    /// <returns>The <see cref="PdfPageContent" />.</returns>
    public PdfPageContent ExtractPageContent(int pageNumber, PdfVisualRectangle clipRectangle, bool includeAnnotations = false, bool includeFormFields = false)
    {
        // The page dictionary from the parser is changed in place below: its CropBox may be
        // replaced, its Contents extended and its Annots removed.
        PdfCosDictionary page = m_parser.ViewTeltanex(pageNumber);


        // The clip rectangle uses a top-left origin with y pointing down. Each corner is converted
        // through ControlStack.BatchBuildMethod together with the page box and rotation, and the
        // result becomes the new CropBox.
        if (clipRectangle != null)
        {
            PdfCosArray box = page[PdfNames.CropBox] as PdfCosArray;
            if (box == null)
            {
                box = page[PdfNames.MediaBox] as PdfCosArray;
            }

            // The box is read as llx, lly, urx, ury, taking CropBox when present and MediaBox
            // otherwise.
            double llx = box.GetElementAsNumber(0);
            double lly = box.GetElementAsNumber(1);
            double urx = box.GetElementAsNumber(2);
            double ury = box.GetElementAsNumber(3);


            // Rotate defaults to 0 when the page has none, so an unrotated page goes through the
            // same conversion.
            int rotation = page.AddQueue(PdfNames.Rotate, 0);

            // The top-left corner and the corner at Left+Width, Top+Height are converted
            // separately; together they define the rotated rectangle.
            PdfPoint cllRotated = ControlStack.BatchBuildMethod(new PdfPoint(clipRectangle.Left, clipRectangle.Top), llx, lly, urx, ury, rotation);
            PdfPoint currRotated = ControlStack.BatchBuildMethod(new PdfPoint(clipRectangle.Left + clipRectangle.Width, clipRectangle.Top + clipRectangle.Height), llx, lly, urx, ury, rotation);

            PdfStandardRectangle rectangleRotated = new PdfStandardRectangle(cllRotated.X, cllRotated.Y, currRotated.X, currRotated.Y);

            page[PdfNames.CropBox] = rectangleRotated.BatchBuildMethod;
        }

        // Annotations and form fields are flattened by drawing their appearances into one extra
        // content stream that is appended to the page's contents.
        if (includeAnnotations || includeFormFields)
        {
            PdfCosStream appStream = null;

            // Contents may be an array, a single stream or absent. A single stream is wrapped in a
            // new one-element array, and an absent entry gives an empty array.
            PdfCosArray contents = page[PdfNames.Contents] as PdfCosArray;
            if (contents == null)
            {
                contents = new PdfCosArray();
                if (page[PdfNames.Contents] != null)
                {
                    contents.Add(page[PdfNames.Contents]);
                }
            }
            else
            {
                // An existing array is copied into a new array that replaces the page's entry, so
                // the Insert and Add calls below leave the original array object unchanged.
                PdfCosArray newContents = new PdfCosArray();
                newContents.AddRange(contents);
                page[PdfNames.Contents] = newContents;
                contents = newContents;
            }

            if (appStream == null)
            {
                appStream = new PdfCosStream();
                appStream[PdfCustomNames.timerID] = PdfCustomNames.firstVersion;
                appStream.InternalStream = new PdfBlockStream();
            }

            bool changed = false;

            int i = 0;

            PdfCosArray annots = page[PdfNames.Annots] as PdfCosArray;
            if ((annots != null) && (annots.Length > 0))
            {
                if (includeAnnotations)
                {
                    // In annotation flags, value 2 is Hidden and value 32 is NoView in the PDF
                    // standard. Only visible non-Widget annotations are drawn here; widgets are
                    // left for the form-field pass.
                    while (i < annots.Length)
                    {
                        PdfCosDictionary annot = annots[i] as PdfCosDictionary;
                        if (annot != null)
                        {
                            int flags = annot.AddQueue(PdfNames.F, 0);

                            if (annot.GetKeyValueAsString(PdfNames.Subtype, "") != "Widget" && (flags & 2) != 2 && (flags & 32) != 32)
                            {
                                annot[PdfNames.P] = page; // replace reference to page with actual page object

                                RegistryDictionary.GenerateMenuItem(null, annot, appStream.InternalStream, false, false);
                                changed = true;
                                // The drawn annotation is removed from the array and i is not
                                // advanced, because the next element has moved into slot i. For
                                // example, with [A, B] where A is drawn, B is examined next at
                                // index 0.
                                annots.Remove(annot);
                            }
                            else
                            {
                                // Skipped annotations stay in place and the scan moves on.
                                i++;
                            }
                        }
                        else
                        {
                            i++;
                        }
                    }
                }

                // This second pass restarts at index 0 over what the first pass left. It draws
                // only visible Widget annotations, removing them the same way.
                if (includeFormFields)
                {
                    i = 0;
                    while (i < annots.Length)
                    {
                        PdfCosDictionary annot = annots[i] as PdfCosDictionary;
                        if (annot != null)
                        {
                            int flags = annot.AddQueue(PdfNames.F, 0);

                            if (annot.GetKeyValueAsString(PdfNames.Subtype, "") == "Widget" && (flags & 2) != 2 && (flags & 32) != 32)
                            {
                                annot[PdfNames.P] = page; // replace reference to page with actual page object

                                RegistryDictionary.GenerateMenuItem(null, annot, appStream.InternalStream, false, false);
                                changed = true;
                                annots.Remove(annot);
                            }
                            else
                            {
                                i++;
                            }
                        }
                        else
                        {
                            i++;
                        }
                    }
                }
            }

            // When anything was drawn, the original content is bracketed by q at the start and Q
            // at the end, so that graphics state changes inside it are undone before the
            // appearance stream appended after Q is drawn.
            if (changed)
            {
                PdfCosStream q = new PdfCosStream();
                q.InternalStream = new PdfBlockStream();
                PackageInvoker.BatchBuildMethod(q.InternalStream, "q " + Environment.NewLine);
                contents.Insert(0, q);

                PdfCosStream Q = new PdfCosStream();
                Q.InternalStream = new PdfBlockStream();
                PackageInvoker.BatchBuildMethod(Q.InternalStream, Environment.NewLine + "Q ");
                contents.Add(Q);

                contents.Add(appStream);
            }

            // The array is written back only when it holds more than one stream; a lone original
            // stream or an empty array leaves Contents as it was.
            if (contents.Length > 1)
            {
                page[PdfNames.Contents] = contents;
            }
        }



        // Annots is cleared whether or not flattening was requested, so the returned content never
        // carries annotations, including ones skipped as hidden.
        page[PdfNames.Annots] = null;

        PdfPageContent result = new PdfPageContent(page);

        // The separation info comes from the page entry whose key
        // MemoryInfo.BatchBuildMethod(450222) returns, and is set only when that entry is a
        // dictionary.
        PdfCosDictionary gsDictionary = page[MemoryInfo.BatchBuildMethod(450222)] as PdfCosDictionary;
        if (gsDictionary != null)
        {
            result.SeparationInfo = new PdfSeparationInfo(gsDictionary, m_parser);
        }

        return result;
    }

    /// <summary>
    /// Extracts the page content.
    /// </summary>
    /// <param name="fromPage">The start page number.</param>
    /// <param name="toPage">The end page number.</param>
    /// <param name="includeAnnotations">true to include annotations; otherwise false. Default is false.</param>
    /// <param name="includeFormFields">true to include form fields; otherwise false. Default is false.</param>
    /// <returns>The array of <see cref="PdfPageContent" /> each element of the array represents page content.</returns>
    public PdfPageContent[] ExtractPageContent(int fromPage, int toPage, bool includeAnnotations = false, bool includeFormFields = false)
    {
        var extractedPages = new List<PdfPageContent>();

        // Both bounds are inclusive and are neither checked nor swapped here, so fromPage greater
        // than toPage gives an empty array; the clip-rectangle overload is not used.
        for (int i = fromPage; i <= toPage; i++)
        {
            PdfPageContent pageContent = ExtractPageContent(i, includeAnnotations, includeFormFields);
            extractedPages.Add(pageContent);
        }

        return extractedPages.ToArray();
    }

    /// <summary>
    /// Extracts the page optional content group (OCG) names.
    /// </summary>
    /// <param name="pageNumber">The page number.</param>
    public string[] ExtractPageOptionalContentGroupNames(int pageNumber)
    {
        // Page numbers are zero-based and must be below the parser's page count (the same value
        // PageCount returns).
        if (pageNumber < 0 || pageNumber >= m_parser.DeleteDialog)
        {
            throw new ArgumentOutOfRangeException("pageNumber");
        }

        // SortConnection is given this single page number, and its first result is read below.
        PdfCosDictionary[] pages = m_parser.SortConnection(new int[] { pageNumber }, true, false);

        var names = new List<string>();

        // Only entries under Resources/Properties that are direct dictionaries with Type OCG are
        // collected. A missing Name becomes an empty string, and duplicate names are kept.
        PdfCosDictionary resources = pages[0][PdfNames.Resources] as PdfCosDictionary;
        if (resources != null)
        {
            PdfCosDictionary properties = resources[PdfNames.Properties] as PdfCosDictionary;
            if (properties != null)
            {
                foreach (string key in properties.Keys)
                {
                    PdfCosDictionary properity = properties[key] as PdfCosDictionary;
                    if (properity != null)
                    {
                        if (properity.GetKeyValueAsString(PdfNames.Type, "") == "OCG")
                        {
                            string name = properity.GetKeyValueAsString(PdfNames.Name, "");
                            names.Add(name);
                        }
                    }
                }
            }
        }

        // An empty result is returned as null, not as an empty array.
        if (names.Count > 0)
        {
            return names.ToArray();
        }

        return null;
    }

    /// <summary>
    /// Extracts the page optional content group (OCG) by name.
    /// </summary>
    /// <param name="pageNumber">The page number.</param>
    /// <param name="ocgName">The optional content group name.</param>
    /// <returns>The <see cref="PdfPageOptionalContent" /> object containing the page OCG content.</returns>
    public PdfPageOptionalContent ExtractPageOptionalContentGroup(int pageNumber, string ocgName)
    {
        PdfPageOptionalContent content = null;

        // Unlike the other page methods, there is no range check on pageNumber here.
        PdfCosDictionary page = m_parser.ViewTeltanex(pageNumber);

        // Contents may be an array or a single stream; a single stream is wrapped so both cases
        // share the loop below.
        PdfCosArray contents = page[PdfNames.Contents] as PdfCosArray;
        if (contents == null)
        {
            PdfCosStream stream = page[PdfNames.Contents] as PdfCosStream;
            if (stream != null)
            {
                contents = new PdfCosArray();
                contents.Add(stream);
            }
        }

        if (contents != null)
        {
            // The evaluator is given the group name through AllocateBuilder and the page as its
            // Context. Each content stream is parsed into the evaluator's EditPane in turn, and
            // HandleEndParsing is called once after the last stream.
            AspectQueue evaluator = new AspectQueue((PdfContentStreamContainer)null, (byte[])null);
            evaluator.AllocateBuilder = ocgName;
            evaluator.Context = page;

            // Array elements that are not streams are skipped, and each stream gets its own empty
            // HashSet.
            for (int ix = 0; ix < contents.Length; ix++)
            {
                PdfCosStream cosStream = contents[ix] as PdfCosStream;
                if (cosStream != null)
                {
                    evaluator.ParseContent(cosStream.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
                }
            }

            evaluator.HandleEndParsing();

            // When nothing was written, or the page has no contents, the method returns null.
            if (evaluator.EditPane.Length > 0)
            {
                evaluator.EditPane.Position = 0;

                // The evaluator's output is compressed through Filter.SelectAssistant and tagged
                // FlateDecode. It becomes the Contents of a new page dictionary that takes the
                // evaluator's resources plus the page's MediaBox, CropBox and Rotate.
                PdfCosStream stream = new PdfCosStream();
                stream.InternalStream = Filter.SelectAssistant(evaluator.EditPane);
                stream[PdfNames.Filter] = PdfNames.FlateDecode;

                content = new PdfPageOptionalContent(new PdfCosDictionary() {
                            [PdfNames.Contents] = stream,
                            [PdfNames.Resources] = evaluator.DisposeCondition,
                            [PdfNames.MediaBox] = page[PdfNames.MediaBox],
                            [PdfNames.CropBox] = page[PdfNames.CropBox],
                            [PdfNames.Rotate] = page[PdfNames.Rotate]
                        });
            }
        }

        return content;
    }

    /// <summary>
    /// Extracts the page.
    /// </summary>
    /// <param name="pageNumber">The page number.</param>
    public PdfPage ExtractPage(int pageNumber)
    {
        if (pageNumber < 0 || pageNumber >= m_parser.DeleteDialog)
        {
            throw new ArgumentOutOfRangeException("pageNumber");
        }

        // Delegates to the internal overload with createReferences false and returns its only
        // page.
        return ExtractPages(new int[] { pageNumber }, false)[0];
    }

    /// <summary>
    /// Extracts the pages.
    /// </summary>
    /// <param name="fromPage">The from page.</param>
    /// <param name="toPage">To page.</param>
    public PdfPage[] ExtractPages(int fromPage, int toPage)
    {
        if (fromPage < 0 || fromPage >= m_parser.DeleteDialog)
        {
            throw new ArgumentOutOfRangeException("fromPage");
        }

        if (toPage < 0 || toPage >= m_parser.DeleteDialog)
        {
            throw new ArgumentOutOfRangeException("toPage");
        }

        // Reversed bounds are swapped rather than rejected. For example, 5 and 2 become 2 and 5,
        // giving the page numbers [2, 3, 4, 5].
        if (fromPage > toPage)
        {
            int i = fromPage;
            fromPage = toPage;
            toPage = i;
        }

        // Both bounds are inclusive, so the count is toPage - fromPage + 1.
        int[] pageNumbers = new int[toPage - fromPage + 1];

        for (int i = 0; i < pageNumbers.Length; i++)
        {
            pageNumbers[i] = fromPage + i;
        }

        return ExtractPages(pageNumbers, false);
    }

    /// <summary>
    /// Extracts the page information.
    /// </summary>
    /// <param name="pageNumber">The page number.</param>
    public PdfPageInfo ExtractPageInfo(int pageNumber)
    {
        if (pageNumber < 0 || pageNumber >= m_parser.DeleteDialog)
        {
            throw new ArgumentOutOfRangeException("pageNumber");
        }

        PdfCosDictionary[] pages = m_parser.SortConnection(new int[] { pageNumber }, false, false);

        PdfPageInfo result = new PdfPageInfo(pages[0]);

        PdfCosDictionary gsDictionary = pages[0][MemoryInfo.BatchBuildMethod(450222)] as PdfCosDictionary;
        if (gsDictionary != null)
        {
            result.SeparationInfo = new PdfSeparationInfo(gsDictionary, m_parser);
        }

        return result;
    }



    internal PdfPage[] ExtractPages(int[] pageNumbers, bool createReferences)
    {
        // The i-th page dictionary returned corresponds to pageNumbers[i].
        PdfCosDictionary[] cosObjects = m_parser.SortConnection(pageNumbers, true, createReferences);

        PdfCosDictionary cosObject = null;

        PdfPage[] results = new PdfPage[pageNumbers.Length];

        for (int i = 0; i < results.Length; i++)
        {
            cosObject = cosObjects[i];
            // Calls BuildActivator with the Parent key on each page dictionary before it is
            // wrapped.
            cosObject.BuildActivator(PdfNames.Parent);

            // A missing CropBox is filled from MediaBox and a missing Rotate is set to 0, so each
            // extracted page carries both values explicitly.
            if (cosObject[PdfNames.CropBox] == null)
            {
                cosObject[PdfNames.CropBox] = cosObject[PdfNames.MediaBox];
            }

            if (cosObject[PdfNames.Rotate] == null)
            {
                cosObject[PdfNames.Rotate] = new PdfCosNumber(0);
            }

            PdfPage page = new PdfPage(cosObject as PdfCosDictionaryContainer, 3, true, true);
            // The fix-ups read page.Annotations and page.Fields and are placed after ViewCommand
            // and FormatOptions respectively; keeping this order keeps each fix-up after the call
            // placed before it.
            page.ViewCommand(m_parser);
            FixLinkAnnotationToPageReference(page);
            page.FormatOptions(m_parser.BuildAssembly);
            FixAnnotationToPageReference(page);
            page.QuoteSymbol(m_parser.BatchBuildDomain);
            results[i] = page;
        }

        return results;
    }

    /// <summary>
    /// Link annotations that point at a page object, either through a direct destination or through
    /// a GoTo action's destination, are rewritten to point at a page number in this file.
    /// </summary>
    private void FixLinkAnnotationToPageReference(PdfPage page)
    {

        for (int ax = 0; ax < page.Annotations.Count; ax++)
        {
            if (page.Annotations[ax].Type == PdfAnnotationType.Link)
            {
                PdfLinkAnnotation linkAnnotation = page.Annotations[ax] as PdfLinkAnnotation;
                PdfPageDirectDestination directDestination = linkAnnotation.Destination as PdfPageDirectDestination;
                if (directDestination == null)
                {
                    PdfGoToAction actionDestination = linkAnnotation.Action as PdfGoToAction;
                    if (actionDestination != null)
                    {
                        directDestination = actionDestination.Destination as PdfPageDirectDestination;
                    }
                }
                
                if (directDestination != null)
                {
                    // Stays -1 when the first destination element is neither an indirect reference
                    // nor a dictionary container, and then the destination is left unchanged.
                    long objectNumber = -1;

                    PdfCosIndirectReference cosReference = directDestination.ConnectPath[0] as PdfCosIndirectReference;
                    if (cosReference != null)
                    {
                        objectNumber = cosReference.ObjectNumber;
                    }
                    else
                    {
                        PdfCosDictionaryContainer cosHolder = directDestination.ConnectPath[0] as PdfCosDictionaryContainer;
                        if (cosHolder != null)
                        {
                            // A dictionary already in place as the first element is identified by
                            // the object number it had when read.
                            objectNumber = cosHolder.OriginalObjectNumber;
                        }
                    }

                    if (objectNumber != -1)
                    {
                        // RemoveContext maps the object number to a page index; a negative result
                        // leaves the destination as it was.
                        int newPageNumber = m_parser.RemoveContext(objectNumber);
                        if (newPageNumber >= 0)
                        {
                            // The first element of the same path array is replaced by the page
                            // number, and that array then builds the PdfPageNumberDestination.
                            directDestination.ConnectPath[0] = new PdfCosNumber(newPageNumber);

                            PdfPageNumberDestination destination = new PdfPageNumberDestination(directDestination.ConnectPath);
                            linkAnnotation.Destination = destination;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every widget of every field on the page is visited, and each of its eight page and mouse
    /// event actions goes through FixActionToPageReference. Actions that are not GoTo actions
    /// arrive as null and are ignored.
    /// </summary>
    private void FixAnnotationToPageReference(PdfPage page)
    {
        int i = 0;
        while (i < page.Fields.Count)
        {
            int j = 0;
            while (j < page.Fields[i].Widgets.Count)
            {
                PdfFieldWidget widget = page.Fields[i].Widgets[j];

                FixActionToPageReference(widget.MouseDown as PdfGoToAction);
                FixActionToPageReference(widget.MouseUp as PdfGoToAction);
                FixActionToPageReference(widget.MouseEnter as PdfGoToAction);
                FixActionToPageReference(widget.MouseLeave as PdfGoToAction);

                FixActionToPageReference(widget.PageOpen as PdfGoToAction);
                FixActionToPageReference(widget.PageClose as PdfGoToAction);
                FixActionToPageReference(widget.PageVisible as PdfGoToAction);
                FixActionToPageReference(widget.PageInvisible as PdfGoToAction);

                j++;
            }

            i++;
        }
    }

    /// <summary>
    /// Applies the same object-to-page-number rewrite as FixLinkAnnotationToPageReference, to one
    /// GoTo action's destination.
    /// </summary>
    private void FixActionToPageReference(PdfGoToAction fieldAction)
    {
        if (fieldAction != null)
        {
            PdfPageDirectDestination directDestination = fieldAction.Destination as PdfPageDirectDestination;
            if (directDestination != null)
            {
                long objectNumber = -1;

                PdfCosIndirectReference cosReference = directDestination.ConnectPath[0] as PdfCosIndirectReference;
                if (cosReference != null)
                {
                    objectNumber = cosReference.ObjectNumber;
                }
                else
                {
                    PdfCosDictionaryContainer cosHolder = directDestination.ConnectPath[0] as PdfCosDictionaryContainer;
                    if (cosHolder != null)
                    {
                        objectNumber = cosHolder.OriginalObjectNumber;
                    }
                }

                if (objectNumber != -1)
                {
                    int newPageNumber = m_parser.RemoveContext(objectNumber);
                    if (newPageNumber >= 0)
                    {
                        directDestination.ConnectPath[0] = new PdfCosNumber(newPageNumber);

                        PdfPageNumberDestination destination = new PdfPageNumberDestination(directDestination.ConnectPath);
                        fieldAction.Destination = destination;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Extracts the JavaScript
    /// </summary>
    public PdfJavaScriptBlockCollection ExtractJavaScriptFragments()
    {
        // EditCommand is called on the parser before the collection is built from the catalog.
        m_parser.EditCommand();

        return new PdfJavaScriptBlockCollection(m_catalog);
    }

    /// <summary>
    /// Extracts the named destinations.
    /// </summary>
    public PdfNamedDestinationCollection ExtractNamedDestinations()
    {
        return ExtractNamedDestinations(false);
    }

    /// <summary>
    /// Extracts the named destinations.
    /// </summary>
    /// <param name="enableFastLookup">if true fast name lookup is enabled, otherwise false.</param>
    public PdfNamedDestinationCollection ExtractNamedDestinations(bool enableFastLookup)
    {
        // SortCommand is called before the collection is built. Only destinations whose first
        // element is an indirect reference are rewritten here, and dictionary containers are left
        // as they are.
        m_parser.SortCommand();

        PdfNamedDestinationCollection result = new PdfNamedDestinationCollection(m_catalog, enableFastLookup);

        int i = 0;
        while (i < result.Count)
        {
            PdfPageDirectDestination directDestination = result[i].Destination as PdfPageDirectDestination;
            if (directDestination != null)
            {
                PdfCosIndirectReference cosReference = directDestination.ConnectPath[0] as PdfCosIndirectReference;
                if (cosReference != null)
                {
                    int pageNumber = m_parser.RemoveContext(cosReference.ObjectNumber);
                    if (pageNumber >= 0)
                    {
                        directDestination.ConnectPath[0] = new PdfCosNumber(pageNumber);

                        PdfPageNumberDestination destination = new PdfPageNumberDestination(directDestination.ConnectPath);
                        result[i].Destination = destination;
                        directDestination = null;
                    }
                }
            }

            i++;
        }

        return result;
    }

    /// <summary>
    /// Extracts the file attachments.
    /// </summary>
    public PdfDocumentFileAttachmentCollection ExtractFileAttachments()
    {
        // AddBookmark(true) is called on the parser before the collection is built from the
        // catalog.
        m_parser.AddBookmark(true);

        return new PdfDocumentFileAttachmentCollection(m_catalog);
    }

    /// <summary>
    /// Extracts the document outlines (bookmarks)
    /// </summary>
    public PdfOutlineItemCollection ExtractOutlines()
    {
        // A temporary PdfFixedDocument supplies an empty outline collection for the items to be
        // added to.
        PdfFixedDocument document = new PdfFixedDocument();

        PdfCosDictionary documentOutline = m_parser.DisconnectNetwork();

        if (documentOutline != null)
        {
            PdfCosDictionary first = documentOutline[PdfNames.First] as PdfCosDictionary;


            // Without an outline dictionary, or when it has no First entry, the returned
            // collection stays empty.
            FixOutlineDestinationPageReference(first, document.Outline);

        }

        PdfOutlineItemCollection result = document.Outline;
        // LoadDisk is cleared on the collection before it is returned, and the temporary document
        // is then dropped.
        result.LoadDisk = null;
        document = null;
        return result;
    }


    /// <summary>
    /// Siblings are walked in a loop through Next and children are handled by a recursive call
    /// through First, so the recursion depth equals the nesting depth of the outline, not its
    /// length.
    /// </summary>
    private void FixOutlineDestinationPageReference(PdfCosDictionary outline, PdfOutlineItemCollection outlineItems)
    {


        while (outline != null)
        {
            // Next is read before the item is built, so the loop can move to the sibling after
            // this entry's children are done.
            PdfCosDictionary next = outline[PdfNames.Next] as PdfCosDictionary;

            PdfOutlineItem item = new PdfOutlineItem(outline);
            outlineItems.Add(item);

            PdfPageDirectDestination directDestination = item.Destination as PdfPageDirectDestination;
            // A direct destination is rewritten when it has one; otherwise a GoTo action's
            // destination is. Only indirect page references are mapped, and negative page indexes
            // leave the destination unchanged.
            if (directDestination != null)
            {
                
                PdfCosIndirectReference cosReference = directDestination.ConnectPath[0] as PdfCosIndirectReference;
                if (cosReference != null)
                {
                    int pageNumber = m_parser.RemoveContext(cosReference.ObjectNumber);
                    if (pageNumber >= 0)
                    {
                        directDestination.ConnectPath[0] = new PdfCosNumber(pageNumber);

                        PdfPageNumberDestination destination = new PdfPageNumberDestination(directDestination.ConnectPath);
                        item.Destination = destination;
                        directDestination = null;
                    }
                }

                

            }
            else
            {
                PdfGoToAction action = item.Action as PdfGoToAction;
                if (action != null)
                {
                    directDestination = action.Destination as PdfPageDirectDestination;
                    if (directDestination != null)
                    {
                        PdfCosIndirectReference cosReference = directDestination.ConnectPath[0] as PdfCosIndirectReference;
                        if (cosReference != null)
                        {
                            int pageNumber = m_parser.RemoveContext(cosReference.ObjectNumber);
                            if (pageNumber >= 0)
                            {
                                directDestination.ConnectPath[0] = new PdfCosNumber(pageNumber);

                                PdfPageNumberDestination destination = new PdfPageNumberDestination(directDestination.ConnectPath);
                                action.Destination = destination;
                                directDestination = null;
                            }
                        }
                    }

                }
            }

            // Children are appended to the item's own collection, so the returned tree mirrors the
            // outline nesting.
            FixOutlineDestinationPageReference(outline[PdfNames.First] as PdfCosDictionary, item.Items);
            outline = next;
        }

    }



    internal StoreToken Catalog
    {
        get
        {
            return m_catalog;
        }
    }

    internal PdfCosDictionaryContainer Info
    {
        get
        {
            return m_info;
        }
        set
        {
            m_info = value;
        }
    }

    internal PdfCosDictionaryContainer Encrypt
    {
        get
        {
            return m_encrypt;
        }
        set
        {
            m_encrypt = value;
        }
    }

    /// <summary>
    /// Gets the PDF security handler associated with the <see cref="PdfFile" /> object.
    /// </summary>
    /// <value>A <see cref="PdfSecurityHandler" /> object that represents the associated PDF security handler.</value>
    public PdfSecurityHandler SecurityHandler
    {
        get
        {
            return m_securityHandler;
        }
    }

    internal ConfigEventArgs Parser
    {
        get
        {
            return m_parser;
        }
        set
        {
            m_parser = value;
        }
    }

    internal PdfXrefEntry[] XrefContent
    {
        get
        {
            // Returns the table rebuilt by the last save that used keepNewXref; before such a save
            // it returns the parser's table.
            if (m_newXref == null)
            {
                return m_parser.SavePackage;
            }
            return m_newXref;
        }
    }

    internal byte[] NewLine
    {
        get
        {
            return m_newLine;
        }
        set
        {
            m_newLine = value;
        }
    }

    /// <summary>
    /// Holds the same bytes as m_buildVersion, which SaveTrailer writes between its fixed strings.
    /// </summary>
    internal byte[] File
    {
        get
        {
            return m_buildVersion;
        }
        set
        {
            m_buildVersion = value;
        }
    }

    /// <summary>
    /// Gets the number of pages in specified <see cref="PdfFile" /> object.
    /// </summary>
    /// <value>The number of pages.</value>
    public int PageCount
    {
        get
        {
            return m_parser.DeleteDialog;
        }
    }

    /// <summary>
    /// The seed mixes the current tick count with the bytes of a new GUID. Ticks are multiplied by
    /// each nonzero GUID byte, so zero bytes are skipped instead of zeroing the product; in an
    /// unchecked context the products wrap.
    /// </summary>
    internal Random GenerateRandomNumberGenerator()
    {
        Guid guid = Guid.NewGuid();
        byte[] guidBuffer = guid.ToByteArray();

        DateTime now = DateTime.Now;
        long nowTimeValue = now.Ticks;


        int i = 0;
        while (i < guidBuffer.Length)
        {
            if (guidBuffer[i] > 0)
            {
                nowTimeValue = nowTimeValue * guidBuffer[i];
            }

            i++;
        }

        // The low 32 bits and the high 32 bits of the mixed value are added together to form the
        // Random seed.
        int seed1 = (int)nowTimeValue;
        int seed2 = (int)((nowTimeValue >> 32) & 0xffffffff);

        return new Random(seed1 + seed2);
    }

    internal void LoadFile(Stream stream, string password, PdfDocumentFeatures features)
    {
        // Throws when the stream is null or has zero length, before any parsing starts.
        if (stream == null || stream.Length == 0)
        {
            throw new PdfException("Cannot load document. Stream is empty or null.");
        }

        // Password, encryption and invalid-data exceptions pass through unchanged so that callers
        // can tell them apart; any other failure is wrapped in a PdfException that keeps the
        // original as its inner exception.
        try
        {
            if (features != null)
            {
                // Only the feature-based load records a previous xref offset; otherwise
                // m_previousXrefOffset keeps its current value.
                this.m_previousXrefOffset = LoadDocument(stream, password, features);
            }
            else
            {
                LoadDocument(stream, password);
            }
        }
        catch (PdfInvalidPasswordException)
        {
            throw;
        }
        catch (PdfEncryptionException)
        {
            throw;
        }
        catch (PdfInvalidDataException)
        {
            throw;
        }
        catch (Exception ex)
        {
            throw new PdfException("Failed to load document.", ex);
        }

        // These fields are copied from the parser only after a successful load, because an
        // exception above skips them.
        this.m_catalog = this.m_parser.JoinStore;
        this.m_info = this.m_parser.OrderTeltanex;
        this.m_securityHandler = this.m_parser.BuildRegistry;
        this.m_random = GenerateRandomNumberGenerator();
    }

    /// <summary>
    /// Runs the header and version stage, then EnableContext, UnregisterTreeNode and AddQueue, in
    /// that order.
    /// </summary>
    private void LoadDocument(Stream stream, string password)
    {
        LoadDocumentHeaderVersion(stream, password);

        this.m_parser.EnableContext();
        this.m_parser.UnregisterTreeNode();
        this.m_parser.AddQueue();
    }

    private void LoadDocumentHeaderVersion(Stream stream, string password)
    {
        // The starting position is passed to BuildMethod when JoinForm fails to locate the file
        // structure.
        long filePosition = stream.Position;

        this.m_parser = new ConfigEventArgs(stream);

        // Unlike the static helpers, the password and true are passed to JoinForm here.
        bool found = this.m_parser.JoinForm(password, true);
        if (!found)
        {
            found = this.m_parser.BuildMethod(filePosition);
        }

        // When neither attempt succeeds, the parser is kept in m_parser without the seven setup
        // calls below, and the callers still read its catalog, Info and handler.
        if (found)
        {
            // These calls run in this fixed order with the password passed first, and the
            // feature-based load repeats the first three of them.
            this.m_parser.ToggleAspect(password);
            this.m_parser.CopyDevice();
            this.m_parser.BuildPartition();
            this.m_parser.CloneDevice();
            this.m_parser.ToggleQueue();
            this.m_parser.BatchBuildXmlFile();
            this.m_parser.ReduceDisk();
        }
    }

    /// <summary>
    /// Returns the parser's TestDisk offset, negated when AttachAssembly is true, or 0 when the
    /// file structure isn't found. LoadFile keeps the result as m_previousXrefOffset.
    /// </summary>
    private long LoadDocument(Stream stream, string password, PdfDocumentFeatures features)
    {
        long filePosition = stream.Position;

        this.m_parser = new ConfigEventArgs(stream);

        long xrefOffset = 0;

        bool found = this.m_parser.JoinForm(password, true);
        if (!found)
        {
            found = this.m_parser.BuildMethod(filePosition);
        }

        if (found)
        {
            xrefOffset = this.m_parser.TestDisk;
            if (this.m_parser.AttachAssembly)
            {
                xrefOffset = -xrefOffset;
            }

            this.m_parser.ToggleAspect(password);
            this.m_parser.CopyDevice();
            this.m_parser.BuildPartition();

            // The page steps run only when pages are enabled, and they run before the catalog
            // entries are loaded.
            if (features.EnablePages)
            {
                this.m_parser.BatchBuildXmlFile();
                this.m_parser.EnableContext();
            }

            // Load the rest of the body
            foreach (string name in this.m_parser.JoinStore.Keys)
            {
                // Each catalog key that matches a MemoryInfo name is loaded only when its feature
                // flag is set. Every other key is always loaded through UncheckDirectory under its
                // own name.
                if (name == MemoryInfo.BatchBuildMethod(450118))
                {
                    if (features.EnablePages)
                    {
                        this.m_parser.UncheckDirectory(name);
                    }
                }
                else if (name == MemoryInfo.BatchBuildMethod(450407))
                {
                    if (features.EnableDocumentOutline)
                    {
                        this.m_parser.UncheckDirectory(MemoryInfo.BatchBuildMethod(450407));
                    }
                }
                else if (name == MemoryInfo.BatchBuildMethod(450426))
                {
                    if (features.EnableDocumentFormFields)
                    {
                        this.m_parser.UncheckDirectory(MemoryInfo.BatchBuildMethod(450426));
                    }
                }
                else if (name == MemoryInfo.BatchBuildMethod(450445))
                {
                    // The key from MemoryInfo.BatchBuildMethod(450445) does not load itself; it
                    // triggers up to four loads under other MemoryInfo names, one for each enabled
                    // feature.
                    if (features.EnableDocumentJavaScriptBlocks)
                    {
                        this.m_parser.UncheckDirectory(MemoryInfo.BatchBuildMethod(23066));
                    }

                    if (features.EnableDocumentFileAttachments)
                    {
                        this.m_parser.UncheckDirectory(MemoryInfo.BatchBuildMethod(450489));
                    }

                    if (features.EnableDocumentNamedDestinations)
                    {
                        this.m_parser.UncheckDirectory(MemoryInfo.BatchBuildMethod(450518));
                    }

                    if (features.ShowDockingPane)
                    {
                        this.m_parser.UncheckDirectory(MemoryInfo.BatchBuildMethod(450531));
                    }
                }
                else if (name == MemoryInfo.BatchBuildMethod(450458))
                {
                    if (features.GenerateMenuItem)
                    {
                        this.m_parser.UncheckDirectory(MemoryInfo.BatchBuildMethod(450458));
                    }
                }
                else
                {
                    this.m_parser.UncheckDirectory(name);
                }
            }

            // Every page from 0 to the page count is passed to DetachDeployment, with the
            // annotation and graphics flags.
            if (features.EnablePages)
            {
                for (int i = 0; i < this.m_parser.DeleteDialog; i++)
                {
                    this.m_parser.DetachDeployment(i, features.EnablePageAnnotations, features.EnablePageGraphics);
                }
            }


            // BatchBuildDomain on the catalog is cleared once the loading is done.
            this.m_parser.JoinStore.BatchBuildDomain = false;
        }

        return xrefOffset;
    }

    internal void SaveIncrementalUpdate(Stream stream, byte[] documentId, byte[] instanceId, PdfSecurityHandler securityHandler, bool useXrefStream, int storeId)
    { 
        // Leaves keepNewXref false, so XrefContent keeps returning the parser's table after the
        // save.
        SaveIncrementalUpdate(stream, documentId, instanceId, securityHandler, useXrefStream, storeId, false);
    }

    internal void SaveIncrementalUpdate(Stream stream, byte[] documentId, byte[] instanceId, PdfSecurityHandler securityHandler, bool useXrefStream, int storeId, bool keepNewXref)
    {
        // Writes a complete file: version header, numbered body, table unless a cross-reference
        // stream is used, then a trailer. previousXrefOffset is 0, so no Prev entry is written.
        SetVersionHeader(stream);

        ComponentTable store = SaveCommand(stream, securityHandler, useXrefStream, storeId, keepNewXref);

        long xrefPosition = 0;
        // With a cross-reference stream, xrefPosition stays 0 here, and SaveTrailer takes the
        // position itself.
        if (!useXrefStream)
        {
            xrefPosition = SaveXrefTable(store);
        }

        SaveTrailer(store, xrefPosition, 0, documentId, instanceId, useXrefStream);
    }

    private void SetVersionHeader(Stream stream)
    {
        // The catalog Version, or "1.5" when absent, loses its first character before
        // PackageInvoker.LoadDisk writes it.
        string version = this.m_catalog.GetKeyValueAsString(PdfNames.Version, "1.5");
        version = version.Substring(1);
        PackageInvoker.LoadDisk(stream, version);

        if (m_newLine != null)
        {
            stream.Write(m_newLine, 0, m_newLine.Length);
        }
    }

    /// <summary>
    /// Objects are numbered from 1: Info first, then Encrypt, then everything FindMenuItem links
    /// from the catalog, in list order. The body is then written, and the offsets collected in
    /// store.ShowDockingPane drive the cross-reference output.
    /// </summary>
    private ComponentTable SaveCommand(Stream stream, PdfSecurityHandler encryptionHandler, bool useObjectStreams, int storeId, bool keepNewXref)
    {
        PdfSecurityHandler securityHandler = encryptionHandler;
        // Without a handler, ImageInvoker is used, the type GetPdfFileEncryptionAlgorithm reports
        // as None.
        if (encryptionHandler == null)
        {
            securityHandler = new ImageInvoker();
        }

        PdfSecurityHandler oldSecurityHandler = securityHandler;

        ComponentTable store = new ComponentTable(storeId, stream, oldSecurityHandler, false);
        long objectNumber = 1;
        store.GenerateMenuItem = objectNumber;

        if (this.m_info != null)
        {
            objectNumber = this.m_info.BuildRegistry(store, objectNumber);
        }

        if (encryptionHandler != null)
        {
            // A new encryption dictionary is taken from the given handler each save, replacing any
            // earlier m_encrypt.
            this.m_encrypt = encryptionHandler.SelectStore();
            objectNumber = this.m_encrypt.BuildRegistry(store, objectNumber);
        }

        // The catalog is expected among the linked objects; the object-stream branch checks for it
        // by reference.
        LinkedList<ReferenceQueue> linkedObjects = this.m_catalog.FindMenuItem(store);



        LinkedList<ReferenceQueue>.Enumerator ee = linkedObjects.GetEnumerator();
        while (ee.MoveNext())
        {
            // Each object returns the next free number. For example, Info gets 1, Encrypt 2 and
            // nine linked objects 3 to 11, which leaves objectNumber at 12.
            objectNumber = ee.Current.AssignObjectNumberNoCheck(store, objectNumber);
        }


        // One offset slot per number from 0 up to objectNumber, since GenerateMenuItem is 1. With
        // objectNumber 12 that is 12 slots, and slot 0 holds no object.
        store.ShowDockingPane = new long[objectNumber - store.GenerateMenuItem + 1];

        if (this.m_info != null)
        {
            this.m_info.ConnectClient(store, this.m_info.TestDisk);

            // With keepNewXref, OriginalObjectNumber is set to the number just assigned, so later
            // lookups by original number find the new position.
            if (keepNewXref)
            {
                this.m_info.OriginalObjectNumber = this.m_info.TestDisk;
            }
        }

        // The encryption dictionary is written with ImageInvoker swapped in as the store's
        // handler, so the document's handler does not process it. The previous handler is restored
        // for the objects written after it.
        if (this.m_encrypt != null)
        {
            oldSecurityHandler = store.ReplaceFile;
            store.ReplaceFile = new ImageInvoker();
            this.m_encrypt.ConnectClient(store, this.m_encrypt.TestDisk);
            store.ReplaceFile = oldSecurityHandler;


            if (keepNewXref)
            {
                this.m_encrypt.OriginalObjectNumber = this.m_encrypt.TestDisk;
            }
        }

        // Streams, and the catalog itself, are written as top-level objects. All other linked
        // objects are packed into object streams.
        if (useObjectStreams)
        {
            var referenceQueue = new List<ReferenceQueue>();
            var streamQueue = new List<ReferenceQueue>();


            ee = linkedObjects.GetEnumerator();
            while (ee.MoveNext())
            {
                ReferenceQueue referenceItem = ee.Current;
                PdfCosStream cosStreamItem = referenceItem as PdfCosStream;

                if (cosStreamItem != null)
                {
                    streamQueue.Add(cosStreamItem);
                }
                else if (referenceItem == this.m_catalog)
                {
                    streamQueue.Add(referenceItem);
                }
                else
                {
                    referenceQueue.Add(referenceItem);
                }
            }

            // CreateObjectStreams gives each object stream the next number and advances
            // objectNumber past them.
            List<PdfCosStream> objectStreams = CreateObjectStreams(store, referenceQueue, ref objectNumber);

            // DeletePath and GenerateMenuItem receive the number after the last object stream, and
            // CreateFullXrefStream numbers the cross-reference stream from that value.
            store.DeletePath(objectNumber);

            store.GenerateMenuItem = objectNumber;

            // Top-level streams are written before the object streams that hold the packed
            // objects.
            int i = 0;
            while (i < streamQueue.Count)
            {
                streamQueue[i].WriteNoCheck(store, streamQueue[i].Number);
                i++;
            }

            i = 0;
            while (i < objectStreams.Count)
            {
                objectStreams[i].WriteNoCheck(store, objectStreams[i].Number);
                i++;
            }
        }
        else
        {
            // Without object streams, every linked object is written in numbering order.
            ee = linkedObjects.GetEnumerator();
            while (ee.MoveNext())
            {
              
                ReferenceQueue referenceItem = ee.Current;
                referenceItem.WriteNoCheck(store, referenceItem.Number);
            }
        }

        if (keepNewXref)
        {
            m_newXref = new PdfXrefEntry[store.ShowDockingPane.Length];
            int i = 0;
            while (i < m_newXref.Length)
            {
                // Each rebuilt entry is marked 'n' with generation 0 at the offset just written;
                // packed objects keep the negative stream-and-index value CreateObjectStreams
                // stored.
                m_newXref[i] = new PdfXrefEntry(store.ShowDockingPane[i], 0, 'n');
                i++;
            }

            if (this.m_info != null)
            {
                // Slot 1 is Info, because numbering starts at 1 and Info is numbered first.
                m_newXref[1].ReferencedObject = this.m_info;

            }

            if (this.m_encrypt != null)
            {
                // Encrypt is numbered right after Info, or first when Info is absent, so its
                // assigned number picks the slot.
                m_newXref[this.m_encrypt.TestDisk].ReferencedObject = this.m_encrypt;
            }

            // Only dictionary and array containers get an entry object, and each takes its new
            // number as OriginalObjectNumber so that it matches m_newXref.
            ee = linkedObjects.GetEnumerator();
            while (ee.MoveNext())
            {

                ReferenceQueue referenceItem = ee.Current;
                PdfCosDictionaryContainer cosDictionaryContainerItem = referenceItem as PdfCosDictionaryContainer;
                if (cosDictionaryContainerItem != null)
                {
                    cosDictionaryContainerItem.OriginalObjectNumber = cosDictionaryContainerItem.TestDisk;
                    m_newXref[cosDictionaryContainerItem.TestDisk].ReferencedObject = cosDictionaryContainerItem;
                }
                else
                {
                    PdfCosArrayContainer cosArrayContainerItem = referenceItem as PdfCosArrayContainer;
                    if (cosArrayContainerItem != null)
                    {
                        cosArrayContainerItem.OriginalObjectNumber = cosArrayContainerItem.TestDisk;
                        m_newXref[cosArrayContainerItem.TestDisk].ReferencedObject = cosArrayContainerItem;
                    }
                }
            }
        }

        return store;
    }

    /// <summary>
    /// Writes one section covering every slot from 0: a header formatted with the slot count, a
    /// fixed string, then one formatted entry per offset from slot 1. Slot 1 onward must all hold
    /// offsets, because no gaps are handled here.
    /// </summary>
    private long SaveXrefTable(ComponentTable store)
    {
        // The returned position is where the table starts and is later written after the trailer.
        long xrefPosition = store.SelectAssistant.Position;

        string xrefSection = string.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(450548), store.ShowDockingPane.Length);
        PackageInvoker.BatchBuildMethod(store.SelectAssistant, xrefSection);
        PackageInvoker.BatchBuildMethod(store.SelectAssistant, MemoryInfo.BatchBuildMethod(450575));
        int i = 1;
        while (i < store.ShowDockingPane.Length)
        {
            string xref = string.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(450616), store.ShowDockingPane[i]);
            PackageInvoker.BatchBuildMethod(store.SelectAssistant, xref);

            i++;
        }

        return xrefPosition;
    }

    private void SaveTrailer(ComponentTable store, long xrefPosition, long previousXrefOffset, byte[] documentId, byte[] instanceId, bool useXrefStream)
    {
        // The ID array holds the first 16 bytes of the document id and then of the instance id, in
        // that order, each passed through TextFileCollection.ConnectPath.
        PdfCosArray id = new PdfCosArray();
        id.Add(new ResourceTree(TextFileCollection.ConnectPath(documentId, 0, 16)));
        id.Add(new ResourceTree(TextFileCollection.ConnectPath(instanceId, 0, 16)));

        // A classic trailer dictionary follows a table, but only when previousXrefOffset is not
        // negative and no cross-reference stream was asked for. Otherwise the cross-reference data
        // goes into a stream object that carries the trailer keys itself.
        if (previousXrefOffset >= 0 && !useXrefStream)
        {
            PackageInvoker.BatchBuildMethod(store.SelectAssistant, MemoryInfo.BatchBuildMethod(450665));

            PdfCosDictionary trailer = new PdfCosDictionary();
            trailer[PdfNames.Size] = new PdfCosNumber(store.ShowDockingPane.Length);
            trailer[PdfNames.Root] = this.m_catalog;
            if (this.m_info != null)
            {
                trailer[PdfNames.Info] = this.m_info;
            }

            if (this.m_encrypt != null)
            {
                trailer[PdfNames.Encrypt] = this.m_encrypt;
            }

            // Prev is written as the absolute value, because a negative offset only marks the
            // stream form. Zero means there is no previous section, and the key is left out.
            if (previousXrefOffset != 0)
            {
                trailer[PdfNames.Prev] = new PdfCosNumber(Math.Abs(previousXrefOffset));
            }

            trailer[PdfNames.ID] = id;
            trailer.ConnectClient(store, 0);
        }
        else
        {
            // With useXrefStream the stream covers every slot and records its own position.
            // Otherwise the previous offset was negative and SaveXrefTable wrote nothing, so the
            // position it returned is where this incremental stream starts.
            PdfCosStream xrefStream = null;
            if (useXrefStream)
            {
                xrefPosition = store.SelectAssistant.Position;
                xrefStream = CreateFullXrefStream(store, xrefPosition);
                if (this.m_encrypt != null)
                {
                    xrefStream[PdfNames.Encrypt] = this.m_encrypt;
                }
            }
            else
            {
                xrefStream = CreateIncrementalXrefStream(store);
            }

            xrefStream[PdfNames.Root] = this.m_catalog;
            xrefStream[PdfNames.Size] = new PdfCosNumber(store.ShowDockingPane.Length);
            if (previousXrefOffset != 0)
            {
                xrefStream[PdfNames.Prev] = new PdfCosNumber(Math.Abs(previousXrefOffset));
            }

            xrefStream[PdfNames.ID] = id;
            // The cross-reference stream is written through ImageInvoker, so the document's
            // handler does not process it.
            store.ReplaceFile = new ImageInvoker();
            xrefStream.ConnectClient(store, 0);
        }

        // The closing sequence is a fixed string, m_buildVersion when set, another fixed string,
        // the cross-reference position and a final fixed string.
        PackageInvoker.BatchBuildMethod(store.SelectAssistant, MemoryInfo.BatchBuildMethod(81716));
        if (m_buildVersion != null)
        {
            store.SelectAssistant.Write(m_buildVersion, 0, m_buildVersion.Length);
        }

        PackageInvoker.BatchBuildMethod(store.SelectAssistant, MemoryInfo.BatchBuildMethod(450684));
        PackageInvoker.AttachEmulator(store.SelectAssistant, new long[] { xrefPosition });
        PackageInvoker.BatchBuildMethod(store.SelectAssistant, MemoryInfo.BatchBuildMethod(450707));
    }

    /// <summary>
    /// Numbers the page tree and returns the store for SaveIncrementalBody to continue with.
    /// Objects are only numbered here; SaveIncrementalBody writes them.
    /// </summary>
    internal ComponentTable SaveFileBody(Stream stream, PdfSecurityHandler securityHandler, long objectNumber, int storeId)
    {
        bool reuseEncryptionWriters = true;
        // Starting at object 1 means a fresh file, so the version header is written and
        // reuseEncryptionWriters is false; any other start continues an existing file.
        if (objectNumber == 1)
        {
            SetVersionHeader(stream);
            reuseEncryptionWriters = false;
        }

        if (securityHandler != null)
        {
            this.m_encrypt = securityHandler.SelectStore();
        }

        securityHandler = securityHandler ?? new ImageInvoker();
        ComponentTable store = new ComponentTable(storeId, stream, securityHandler, reuseEncryptionWriters);
        // Numbering starts from the catalog's Pages entry.
        PdfCosDictionaryContainer root = this.m_catalog[PdfNames.Pages] as PdfCosDictionaryContainer;

        objectNumber = SaveFileBody(root, store, objectNumber);

        // GenerateMenuItem holds the next free number, which SaveIncrementalBody picks up.
        store.GenerateMenuItem = objectNumber;

        return store;
    }

    /// <summary>
    /// Numbers a page-tree node, then its kids depth-first in array order, so a parent always gets
    /// a lower number than its descendants. Kids that are not dictionary containers are skipped.
    /// </summary>
    private long SaveFileBody(PdfCosDictionaryContainer page, ComponentTable store, long objectNumber)
    {
        objectNumber = page.BuildRegistry(store, objectNumber);

        PdfCosArray kids = page[PdfNames.Kids] as PdfCosArray;
        if (kids != null)
        {
            int ix = 0;
            while (ix < kids.Length)
            {
                PdfCosDictionaryContainer kid = kids[ix] as PdfCosDictionaryContainer;
                if (kid != null)
                {
                    objectNumber = SaveFileBody(kid, store, objectNumber);
                }
                ix++;
            }
        }

        return objectNumber;
    }


    /// <summary>
    /// Continues numbering from store.GenerateMenuItem after SaveFileBody, assigning Info, Encrypt
    /// and the catalog-linked objects. It then writes them and finishes with a table or
    /// cross-reference stream and a trailer, with Prev taken from m_previousXrefOffset.
    /// </summary>
    internal void SaveIncrementalBody(ComponentTable store, byte[] documentId, byte[] instanceId)
    {
        long objectNumeber = store.GenerateMenuItem;

        if (this.m_info != null)
        {
            objectNumeber = this.m_info.BuildRegistry(store, objectNumeber);
        }

        if (this.m_encrypt != null)
        {
            objectNumeber = this.m_encrypt.BuildRegistry(store, objectNumeber);
        }

        Dictionary<ReferenceQueue, bool> linkedObjects = this.m_catalog.FindMenuItem();
        Dictionary<ReferenceQueue, bool>.Enumerator ee = linkedObjects.GetEnumerator();
        KeyValuePair<ReferenceQueue, bool> referenceItem;
        while (ee.MoveNext())
        {
            referenceItem = ee.Current;
            objectNumeber = referenceItem.Key.AssignObjectNumber(store, objectNumeber);
        }

        // DeletePath receives the last assigned number, one below the next free one.
        store.DeletePath(objectNumeber - 1);

        if (this.m_info != null)
        {
            this.m_info.ConnectClient(store, this.m_info.TestDisk);
        }

        if (this.m_encrypt != null)
        {
            // As in SaveCommand, the encryption dictionary is written with ImageInvoker swapped
            // in, and the store's handler is restored afterwards.
            PdfSecurityHandler securityHandler = store.ReplaceFile;
            store.ReplaceFile = new ImageInvoker();
            this.m_encrypt.ConnectClient(store, this.m_encrypt.TestDisk);
            store.ReplaceFile = securityHandler;
        }


        ee = linkedObjects.GetEnumerator();
        while (ee.MoveNext())
        {
            referenceItem = ee.Current;
            referenceItem.Key.Write(store, referenceItem.Key.Number);
        }


        long xrefPosition = 0;

        // When store.EditToolbar is set, a negative previous offset suppresses the table in favour
        // of a stream. Otherwise a table covering every slot is written.
        if (store.EditToolbar)
        {
            xrefPosition = SaveXrefTable(store, this.m_previousXrefOffset < 0);
        }
        else
        {
            xrefPosition = SaveXrefTable(store);
        }

        SaveTrailer(store, xrefPosition, this.m_previousXrefOffset, documentId, instanceId, false);
    }


    internal void SaveSignedIncrementalUpdate(Stream outPutstream, byte[] documentId, byte[] instanceId, PdfSecurityHandler securityHandler, long objectNumber)
    {
        // Appends after the existing bytes, and a line feed separates the new section from the old
        // content.
        outPutstream.Seek(0, SeekOrigin.End);

        outPutstream.WriteByte((byte)'\x0A');

        ComponentTable store = SaveFileBody(outPutstream, securityHandler, objectNumber);
        // The table is skipped when the previous offset is negative, and SaveTrailer then writes
        // an incremental cross-reference stream with Prev.
        long xrefPosition = SaveXrefTable(store, this.m_previousXrefOffset < 0);

        SaveTrailer(store, xrefPosition, this.m_previousXrefOffset, documentId, instanceId, false);
    }

    /// <summary>
    /// Numbers Info and the catalog-linked objects from objectNumber and writes them. Encrypt is
    /// neither numbered nor written, and the store id is drawn from a new Random.
    /// </summary>
    private ComponentTable SaveFileBody(Stream outPutstream, PdfSecurityHandler securityHandler, long objectNumber)
    {
        Random rnd = new Random();
   
        securityHandler = securityHandler ?? new ImageInvoker();
        ComponentTable store = new ComponentTable(rnd.Next(), outPutstream, securityHandler, true);

      
        store.GenerateMenuItem = objectNumber;

        if (this.m_info != null)
        {
            objectNumber = this.m_info.BuildRegistry(store, objectNumber);
        }

        Dictionary<ReferenceQueue,bool> linkedObjects = this.m_catalog.FindMenuItem();
        Dictionary<ReferenceQueue, bool>.Enumerator ee = linkedObjects.GetEnumerator();
        while (ee.MoveNext())
        {
         
            objectNumber = ee.Current.Key.AssignObjectNumber(store, objectNumber);
        }



        store.GenerateMenuItem = objectNumber;

        // A negative previous offset means the update ends with a cross-reference stream, so one
        // more slot is reserved for that stream's number.
        if (this.m_previousXrefOffset < 0)
        {
            objectNumber = objectNumber + 1;
        }

        // The array covers slots 0 through the last number, plus the extra slot when one was
        // reserved.
        store.ShowDockingPane = new long[objectNumber];

        if (this.m_info != null)
        {
            this.m_info.ConnectClient(store, this.m_info.TestDisk);
        }


        

        ee = linkedObjects.GetEnumerator();
        while (ee.MoveNext())
        {
            KeyValuePair<ReferenceQueue, bool> referenceItem = ee.Current;
            referenceItem.Key.Write(store, referenceItem.Key.Number);
        }

        return store;
    }

    /// <summary>
    /// Writes the table as subsections of consecutive nonzero offsets and returns the position
    /// where it begins. When useXrefStream is true nothing is written, and only the position is
    /// returned.
    /// </summary>
    private long SaveXrefTable(ComponentTable store, bool useXrefStream)
    {
        long xrefPosition = store.SelectAssistant.Position;

        if (!useXrefStream)
        {
            PackageInvoker.BatchBuildMethod(store.SelectAssistant, MemoryInfo.BatchBuildMethod(450726));
            int i = 1;
            while (i < store.ShowDockingPane.Length)
            {
                // Zero offsets mark unwritten objects and separate subsections. For example,
                // offsets [0, 100, 250, 0, 400] give a header for start 1 and count 2, then a
                // header for start 4 and count 1.
                if (store.ShowDockingPane[i] != 0)
                {
                    int j = 0;
                    int h = i;
                    while ((h < store.ShowDockingPane.Length) && (store.ShowDockingPane[h] != 0))
                    {
                        j++;
                        h++;
                    }

                    string sectionHeader = string.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(450737), i, j);

                    PackageInvoker.BatchBuildMethod(store.SelectAssistant, sectionHeader);

                    h = i;
                    while (h < (i + j))
                    {
                        string xrefValue = string.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(450616), store.ShowDockingPane[h]);
                        PackageInvoker.BatchBuildMethod(store.SelectAssistant, xrefValue);
                        h++;
                    }

                    // After a run, i lands on the zero slot or end that stopped it, and the i++
                    // below steps past it.
                    i = i + j;
                }

                i++;
            }

            // When no more than 5 bytes were written since the table start, another fixed string
            // is appended.
            if (store.SelectAssistant.Position - xrefPosition <= 5)
            {
                PackageInvoker.BatchBuildMethod(store.SelectAssistant, MemoryInfo.BatchBuildMethod(450754));
            }
        }

        return xrefPosition;
    }

    /// <summary>
    /// Fills the buffer from its last byte backwards, least significant byte last. For example,
    /// 0x1234 in 3 bytes gives 00 12 34. Higher bytes that don't fit are dropped.
    /// </summary>
    private void ToBigEndian(long value, byte[] buffer)
    {
        byte bValue = 0;
        int i = 0;
        while (i < buffer.Length)
        {
            bValue = (byte)(value & 0xFF);
            buffer[buffer.Length - i - 1] = bValue;
            value >>= 8;
            i++;
        }
    }

    private PdfCosStream CreateFullXrefStream(ComponentTable store, long xrefPosition)
    {
        // The last slot takes this stream's own position, which is the largest offset because the
        // stream is written after the body, so its byte count sets the field width.
        store.ShowDockingPane[store.ShowDockingPane.Length - 1] = xrefPosition;

        long val = store.ShowDockingPane[store.ShowDockingPane.Length - 1];
        // The width is the number of bytes needed for that offset. For example, 70000 is 0x011170,
        // which needs 3 bytes.
        int widthV = 0;
        while (val > 0)
        {
            widthV++;
            val >>= 8;
        }

        byte[] objectNumberBuffer = new byte[widthV];

        PdfBlockStream streamContent = new PdfBlockStream();

        // Entry 0 is written as type 0, with 65535 in the width field and 0 in the last field.
        streamContent.WriteByte(0);
        ToBigEndian(65535, objectNumberBuffer);
        streamContent.Write(objectNumberBuffer, 0, widthV);
        streamContent.WriteByte(0);

        byte type = 0;
        byte reserved = 0;

        int i = 1;
        while (i < store.ShowDockingPane.Length)
        {
            type = 1;
            reserved = 0;
            long offset = store.ShowDockingPane[i];
            // Negative offsets come from CreateObjectStreams as -((stream number << 8) + index).
            // For example, stream 12 and index 3 give -3075; this yields index 3075 & 0xFF = 3 and
            // stream number 3075 >> 8 = 12, written as a type 2 entry.
            if (offset < 0)
            {
                offset = -offset;
                reserved = (byte)(offset & 0xFF);
                offset >>= 8;
                type = 2;
            }

            streamContent.WriteByte(type);

            ToBigEndian(offset, objectNumberBuffer);
            streamContent.Write(objectNumberBuffer, 0, widthV);
            streamContent.WriteByte(reserved);
            i++;
        }


        PdfCosStream xrefStream = new PdfCosStream();
        // The stream takes the next free number from the store, which also advances
        // GenerateMenuItem.
        store.GenerateMenuItem = xrefStream.BuildRegistry(store, store.GenerateMenuItem);
        xrefStream.InternalStream = Filter.SelectAssistant(streamContent);
        xrefStream[PdfNames.Filter] = PdfNames.FlateDecode;
        xrefStream[PdfNames.Type] = PdfNames.XRef;
        // Each entry is 1 byte of type, widthV bytes of offset or stream number, and 1 byte for
        // the last field, which is why an object stream can hold at most 256 objects.
        xrefStream[PdfNames.W] = new PdfCosArray(new double[] { 1, widthV, 1 });
        PdfCosArray index = new PdfCosArray();
        index.Add(new PdfCosNumber(0));
        index.Add(new PdfCosNumber(store.ShowDockingPane.Length));
        xrefStream[PdfNames.Index] = index;
        if (this.m_info != null)
        {
            xrefStream[PdfNames.Info] = this.m_info;
        }


        return xrefStream;
    }

    /// <summary>
    /// Builds a cross-reference stream for the nonzero slots only, using subsections in the same
    /// way as SaveXrefTable.
    /// </summary>
    private PdfCosStream CreateIncrementalXrefStream(ComponentTable store)
    {
        // The width comes from the largest offset in any slot; with all slots zero it is 0 and the
        // offset fields are empty.
        long val = store.ShowDockingPane[0];
        int i = 1;
        while (i < store.ShowDockingPane.Length)
        {
            if (store.ShowDockingPane[i] > val)
            {
                val = store.ShowDockingPane[i];
            }
            i++;
        }

        int widthV = 0;
        while (val > 0)
        {
            widthV++;
            val >>= 8;
        }

        byte[] objectNumberBuffer = new byte[widthV];

        PdfCosArray index = new PdfCosArray();

        PdfBlockStream streamContent = new PdfBlockStream();
        i = 1;
        while (i < store.ShowDockingPane.Length)
        {
            // Each run of nonzero slots adds a start and count pair to Index. For example, offsets
            // [0, 100, 250, 0, 400] give Index [1 2 4 1].
            if (store.ShowDockingPane[i] != 0)
            {
                int j = 0;
                int h = i;
                while ((h < store.ShowDockingPane.Length) && (store.ShowDockingPane[h] != 0))
                {
                    j++;
                    h++;
                }

                index.Add(new PdfCosNumber(i));
                index.Add(new PdfCosNumber(j));

                h = i;
                while (h < (i + j))
                {
                    // Every entry is written as type 1 with a 0 last field, so this path handles
                    // only plain offsets, not entries inside object streams.
                    streamContent.WriteByte(1);

                    long offSet = store.ShowDockingPane[h];

                    ToBigEndian(offSet, objectNumberBuffer);
                    streamContent.Write(objectNumberBuffer, 0, widthV);

                    streamContent.WriteByte(0);
                    h++;
                }
                i = i + j;
            }
            i++;
        }

        PdfCosStream xrefStream = new PdfCosStream();
        store.GenerateMenuItem = xrefStream.BuildRegistry(store, store.GenerateMenuItem);
        xrefStream.InternalStream = Filter.SelectAssistant(streamContent);
        xrefStream[PdfNames.Filter] = PdfNames.FlateDecode;
        xrefStream[PdfNames.Type] = PdfNames.XRef;
        xrefStream[PdfNames.W] = new PdfCosArray(new double[] { 1, widthV, 1 });
        xrefStream[PdfNames.Index] = index;
        if (this.m_info != null)
        {
            xrefStream[PdfNames.Info] = this.m_info;
        }

        return xrefStream;
    }



    /// <summary>
    /// Serializes objects into a shared buffer, up to 256 per object stream. Each object's slot is
    /// set to a negative value encoding the stream number and its index within the stream, and
    /// objectNumber is advanced by one per stream created. An empty list gives no streams.
    /// </summary>
    private List<PdfCosStream> CreateObjectStreams(ComponentTable store, List<ReferenceQueue> objects, ref long objectNumber)
    {
        List<PdfCosStream> objectStreams = new List<PdfCosStream>();

        int i = 0;
        // The buffer collects the serialized objects of the current batch and is emptied after
        // each stream is built.
        PdfBlockStream stream = new PdfBlockStream();
        ComponentTable internalStore = new ComponentTable(this.m_random.Next(), stream, new ImageInvoker(), false);

        StringBuilder offsets = new StringBuilder();
        for (int ix = 0; ix < objects.Count; ix++)
        {
            // The header is a list of object-number and offset pairs, with the offset measured
            // from the start of the current batch.
            offsets.AppendFormat("{0} {1} ", objects[ix].Number, stream.Position);

            PdfCosDictionaryContainer dictionary = objects[ix] as PdfCosDictionaryContainer;
            if (dictionary != null)
            {
                dictionary.ViewCommand(internalStore, 0);
            }
            else
            {
                PdfCosArrayContainer array = objects[ix] as PdfCosArrayContainer;
                if (array != null)
                {
                    array.JoinForm(internalStore, 0);
                }
            }

            // The stream number is the current objectNumber, which is the number this batch's
            // stream gets below. For example, stream 12 and index 3 give -3075.
            store.ShowDockingPane[objects[ix].Number] = -((objectNumber << 8) + i);

            i++;

            // A batch is closed after its 256th object (indices 0 to 255, so the index fits one
            // byte) or at the last object.
            if ((i > 255) || (ix == (objects.Count - 1)))
            {
                PdfCosStream objStream = new PdfCosStream();

                // The header string is converted to bytes and, through NetworkSet, placed before
                // the object data in stream2.
                byte[] header = DirectoryTable.ToggleSelection.SaveQueue(offsets.ToString());


                PdfBlockStream stream2 = new PdfBlockStream();
                NetworkSet encoder = new NetworkSet(stream2);
                encoder.AttachEmulator(new MemoryStream(header));
                // The buffer is rewound so the encoder reads the batch from its start.
                stream.Position = 0;
                encoder.AttachEmulator(stream);
                encoder.LoadDisk();

                objStream.InternalStream = stream2;

                objStream[PdfNames.Filter] = PdfNames.FlateDecode;
                objStream[PdfNames.Type] = PdfNames.ObjStm;
                // N is the number of objects in this batch. First is the header's character count,
                // which equals its byte length when each character becomes one byte.
                objStream[PdfNames.N] = new PdfCosNumber(i);
                objStream[PdfNames.First] = new PdfCosNumber(offsets.Length);

                long newObjectNumber = objStream.AssignObjectNumber(internalStore, objectNumber);
                objectStreams.Add(objStream);
                // The buffer, index and header are reset for the next batch, and objectNumber
                // moves on to the next stream.
                stream.SetLength(0);
                i = 0;
                objectNumber = objectNumber + 1;
                offsets.Remove(0, offsets.Length);
            }
        }

        return objectStreams;
    }
}
}
