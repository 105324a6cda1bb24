/*
 * Wraps a PDF that has been parsed into a StructureMap, and supports both extracting from it and
 * writing it back out. The constructors and Load build the map from a stream, with a ParseLoop
 * fallback, then copy its catalog, Info dictionary and security handler into fields. The extract
 * and save methods share those fields. Extraction turns destinations that point at page objects
 * into page-index destinations. Saving numbers the objects and writes them through a
 * CosObjectOutput, then emits a cross-reference table or stream and a trailer. Incremental saves
 * append to the existing bytes and link back through _prevFile.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Filters;
using MivaFen.Core.Security;
using MivaFen.Destinations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Core;

/// <summary>
/// Represents physical PDF file.
/// </summary>
public class PdfFile
{
    /// <summary>
    /// Seed source for object-stream sections: CreateObjectStreams draws the first argument of its
    /// section CosObjectOutput from here. It is created once per instance by CreateRandomGenerator.
    /// </summary>
    private Random _keySeed;
    /// <summary>
    /// Start-of-xref offset of a file read by the limited loader, negated when that file used a
    /// cross-reference stream. Its sign selects stream or table form on incremental save, and
    /// Math.Abs recovers the offset for Prev. It stays 0 on the other load paths, which means no
    /// Prev entry is written.
    /// </summary>
    private long _prevFile;
    private CosCatalog _catalog;
    private PdfCosDictionaryContainer _info;
    private PdfCosDictionaryContainer _encryptDic;
    private PdfSecurityHandler _securityHandler;
    private StructureMap _structureMap;
    /// <summary>
    /// Offsets and object links rebuilt by a save with rebuildXrefEntries. While this is null,
    /// UpgradedObjects falls back to the StructureMap entries.
    /// </summary>
    private PdfXrefEntry[] _indirectObjects;
    /// <summary>
    /// Raw bytes written right after the version header in CreatePrologue.
    /// </summary>
    private byte[] _extraPrologue;
    /// <summary>
    /// Raw bytes written by WriteTrailer between its first closing chunk and the startxref chunk.
    /// </summary>
    private byte[] _extraEpilogue;

    /// <summary>
    /// Creates a new instance of the PdfFile class from the specified file stream.
    /// </summary>
    /// <param name="stream">The input stream that contains PDF file content.</param>
    public PdfFile(Stream stream)
        : this(stream, null)
    {
    }

    /// <summary>
    /// Creates a new instance of the PdfFile class from the specified stream.
    /// </summary>
    /// <param name="stream">The input stream that contains PDF file content.</param>
    /// <param name="password">The password to open the file.</param>
    public PdfFile(Stream stream, string password)
    {
        // This constructor runs only ReadPdfFileInternal. Unlike Load, it does not load pages,
        // build access flags or release the parser. It must run before the copies below, because
        // they read _structureMap.
        ReadPdfFileInternal(stream, password);

        // The extract and save methods read these cached fields rather than the map.
        _catalog = _structureMap.Catalog;
        _info = _structureMap.Info;
        _securityHandler = _structureMap.SecurityHandler;

        _keySeed = CreateRandomGenerator();
    }

    /// <summary>
    /// Builds an empty document: a catalog holding a resolved version name and a Pages root whose
    /// Count is 0. No StructureMap is created, so members that read _structureMap need one assigned
    /// through the StructureMap property first.
    /// </summary>
    internal PdfFile()
    {
        PdfCosDictionaryContainer pagesRoot = new PdfCosDictionaryContainer();
        pagesRoot[PdfNames.Type] = PdfNames.Pages;
        pagesRoot[PdfNames.Count] = new PdfCosNumber(0);

        _catalog = new CosCatalog();
        _catalog[PdfNames.Type] = PdfNames.Catalog;
        _catalog[PdfNames.Version] = new PdfCosName(StringResolver.GetString(1512));
        _catalog[PdfNames.Pages] = pagesRoot;

        _keySeed = CreateRandomGenerator();
    }

    internal PdfFile(Stream stream, string password, PdfDocumentFeatures features)
    {
        // Delegates all parsing and field setup to Load, which rejects empty streams and wraps
        // unexpected errors.
        Load(stream, password, features);
    }

    /// <summary>
    /// Gets file encryption algorithm.
    /// </summary>
    /// <param name="stream">The input stream that contains PDF file content.</param>
    /// <param name="keySize">The bit size of file encryption key.</param>
    public static PdfEncryptionAlgorithm GetPdfFileEncryptionAlgorithm(Stream stream, out int keySize)
    {
        // These defaults are what a file with no security handler returns: None and a key size of
        // 0.
        PdfEncryptionAlgorithm encryptionAlgorithm = PdfEncryptionAlgorithm.None;
        keySize = 0;

        // The starting offset is kept so that both the ParseLoop fallback and the final rewind use
        // the same point.
        var position = stream.Position;

        var structureMap = new StructureMap(stream);
        // Parses with no password and false as the second argument. If that fails, ParseLoop
        // rescans from the saved position.
        var parsed = structureMap.ReadStructure(null, false);
        if (parsed == false)
        {
            parsed = structureMap.ParseLoop(position);
        }

        if (parsed)
        {
            // Runs only after a successful parse, with an empty password and mode 0. The result is
            // discarded, and the handler type is inspected afterwards.
            structureMap.ValidatePassword("", 0);
        }

        // The caller's stream is rewound to where it was, so it can be handed straight on to a
        // constructor.
        stream.Position = position;

        // Key size comes only from the RC4 and AES handlers. The null handler maps to None, and
        // any other handler type yields Unknown with key size 0.
        if (structureMap.SecurityHandler != null)
        {
            if (structureMap.SecurityHandler is PdfNullSecurityHandler)
            {
                encryptionAlgorithm = PdfEncryptionAlgorithm.None;
            }
            else if (structureMap.SecurityHandler is PdfRc4SecurityHandler)
            {
                encryptionAlgorithm = PdfEncryptionAlgorithm.RC4;
                keySize = (structureMap.SecurityHandler as PdfRc4SecurityHandler).KeySize;
            }
            else if (structureMap.SecurityHandler is PdfAesSecurityHandler)
            {
                encryptionAlgorithm = PdfEncryptionAlgorithm.AES;
                keySize = (structureMap.SecurityHandler as PdfAesSecurityHandler).KeySize;
            }
            else
            {
                encryptionAlgorithm = PdfEncryptionAlgorithm.Unknown;
            }
        }

        return encryptionAlgorithm;
    }

    /// <summary>
    /// Gets a value that indicates whether the input stream contains encrypted PDF file.
    /// </summary>
    /// <param name="stream">The input stream that contains PDF file content.</param>
    public static bool IsPdfFileEncrypted(Stream stream)
    {
        int keySize = 0;
        // Any result other than None counts as encrypted, including Unknown for unrecognized
        // handler types.
        return GetPdfFileEncryptionAlgorithm(stream, out keySize) != PdfEncryptionAlgorithm.None;
    }

    /// <summary>
    /// Gets a value that indicates whether the specified password is user password of the file.
    /// </summary>
    /// <param name="stream">The input stream that contains PDF file content.</param>
    /// <param name="password">The password to open the file.</param>
    public static bool IsPdfFileUserPassword(Stream stream, string password)
    {
        // Mode 1 selects user-password validation; IsPdfFileOwnerPassword passes 2 for the owner
        // password.
        return IsPdfFilePasswordInternal(stream, password, 1);
    }

    /// <summary>
    /// Gets a value that indicates whether the specified password is owner password of the file.
    /// </summary>
    /// <param name="stream">The input stream that contains PDF file content.</param>
    /// <param name="password">The password to open the file.</param>
    public static bool IsPdfFileOwnerPassword(Stream stream, string password)
    {
        return IsPdfFilePasswordInternal(stream, password, 2);
    }

    /// <summary>
    /// Shared by the user and owner checks. It parses with the given password, falls back to
    /// ParseLoop, validates under the requested mode and restores the stream position. It returns
    /// false, without throwing, when neither parse succeeds.
    /// </summary>
    private static bool IsPdfFilePasswordInternal(Stream stream, string password, int mode)
    {
        bool isPasswordMatch = false;
        long position = stream.Position;

        var structureMap = new StructureMap(stream);
        bool successfullyParsed = structureMap.ReadStructure(password, false);

        if (successfullyParsed == false)
        {
            successfullyParsed = structureMap.ParseLoop(position);
        }

        if (successfullyParsed)
        {
            isPasswordMatch = structureMap.ValidatePassword(password, mode);
        }

        stream.Position = position;
        return isPasswordMatch;
    }

    /// <summary>
    /// Return amount of PDF objects in PDF file.
    /// </summary>
    /// <returns>An object that contains amount of PDF objects in PDF file</returns>
    public int GetCosObjectCount()
    {
        // Counts the slots of the entry array, which is indexed by object number, so empty slots
        // and slot 0 are included.
        return _structureMap.IndirectObjects.Length;
    }

    /// <summary>
    /// Gets COS object with specified object number.
    /// </summary>
    /// <returns>A COS object</returns>
    public PdfCosObject GetCosObjectByNumber(uint objectNumber, bool loadStreamContent = true)
    {
        // Objects load lazily: a cached ReferencedObject is returned as is, otherwise the object
        // is read once and cached on its entry.
        PdfCosObject result = null;

        // Numbers beyond the table, and slots with no entry, yield null rather than an exception.
        if (objectNumber < _structureMap.IndirectObjects.Length)
        {
            var indirectReference = _structureMap.IndirectObjects[objectNumber];
            if (indirectReference != null)
            {
                result = indirectReference.ReferencedObject;

                var streamObject = result as PdfCosStream;
                // A stream whose content was deferred is read again only when the caller asks for
                // content. With loadStreamContent false, the deferred stream comes back unchanged.
                bool isStreamReadForced = streamObject != null && streamObject.IsContentDeferred
                                                                && loadStreamContent;

                if (result == null || isStreamReadForced)
                {
                    // Always read as generation 0, decrypted with this file's security handler,
                    // with an empty string as the last argument.
                    var cosReference = new PdfCosIndirectReference((int)objectNumber, 0);
                    result = _structureMap.ReadObject(cosReference, _securityHandler, loadStreamContent, "");

                    // Because of the cache, later calls return this same instance, including any
                    // changes a caller made to it.
                    indirectReference.ReferencedObject = result;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Extracts document information.
    /// </summary>
    public PdfDocumentInformation ExtractDocumentInformation()
    {
        // Returns null when the file has no Info dictionary; otherwise it returns a wrapper over
        // the cached _info.
        PdfDocumentInformation information = null;

        if (_info != null)
        {
            information = new PdfDocumentInformation(_info);
        }

        return information;
    }

    /// <summary>
    /// Extracts XMP metadata stream.
    /// </summary>
    public string ExtractXmpMetadata()
    {
        string metaDataStr = null;

        // Metadata may sit directly in the catalog or behind an indirect reference. The reference
        // path goes through GetCosObjectByNumber, so the stream content is loaded and cached.
        var metaDataStream = _structureMap.Catalog[PdfNames.Metadata] as PdfCosStream;
        if (metaDataStream == null)
        {
            PdfCosIndirectReference metaDataReference = _structureMap.Catalog[PdfNames.Metadata] as PdfCosIndirectReference;
            if (metaDataReference != null)
            {
                metaDataStream = GetCosObjectByNumber((uint)metaDataReference.ObjectNumber) as PdfCosStream;
            }
        }

        if (metaDataStream != null)
        {
            // The decoded bytes are read in full and interpreted as UTF-8. The method returns null
            // when there is no Metadata stream.
            var metaDataBytes = (metaDataStream.DecodedStream as PdfBlockStream).ToArray();
            metaDataStr = Encoding.UTF8.GetString(metaDataBytes, 0, metaDataBytes.Length);
        }

        return metaDataStr;
    }

    /// <summary>
    /// Extracts page content.
    /// </summary>
    /// <param name="pageNumber">Number of page to extract content from.</param>
    /// <param name="includeAnnotations">Indicates whether the appearances of annotations are included in the content.</param>
    /// <param name="includeFormFields">Indicates whether the appearances of form fields are included in the content.</param>
    public PdfPageContent ExtractPageContent(int pageNumber, bool includeAnnotations = false, bool includeFormFields = false)
    {
        // No clip rectangle is applied. Appearances are merged into the content only when a flag
        // asks for them.
        return ExtractPageContent(pageNumber, null, includeAnnotations, includeFormFields);
    }

    /// <summary>
    /// Extracts page content.
    /// </summary>
    /// <param name="pageNumber">Number of page to extract content from.</param>
    /// <param name="clipRectangle">The clip rectangle that is used to limit page content.</param>
    /// <param name="includeAnnotations">Indicates whether the appearances of annotations are included in the content.</param>
    /// <param name="includeFormFields">Indicates whether the appearances of form fields are included in the content.</param>
    public PdfPageContent ExtractPageContent(int pageNumber, PdfVisualRectangle clipRectangle, bool includeAnnotations = false, bool includeFormFields = false)
    {
        // The page dictionary returned here is changed below (CropBox, Contents, Annots), and the
        // result wraps it.
        PdfCosDictionary pageDictionary = _structureMap.ExtractPageInformation(pageNumber);

        if (clipRectangle != null)
        {
            // CropBox is preferred, with MediaBox used when it is absent. Either box is read as
            // four numbers at indexes 0 to 3.
            PdfCosArray cropBox = pageDictionary[PdfNames.CropBox] as PdfCosArray;

            if (cropBox == null)
            {
                cropBox = pageDictionary[PdfNames.MediaBox] as PdfCosArray;
            }

            double pageX = cropBox.GetElementAsNumber(0);
            double pageY = cropBox.GetElementAsNumber(1);
            double pageWidth = cropBox.GetElementAsNumber(2);
            double pageHeight = cropBox.GetElementAsNumber(3);
            // A page without Rotate is treated as unrotated (0).
            int pageRotateAngle = pageDictionary.GetKeyValueAsInt(PdfNames.Rotate, 0);

            // The clip rectangle is given as Left, Top, Width and Height. Its two corners are
            // converted into page-space points using the box and rotation, and they become the new
            // CropBox. For example, Left 10, Top 20, Width 100, Height 50 gives corner inputs (10,
            // 20) and (110, 70).
            PdfPoint reorgLeftBottom = PdfFileStructureMap.ReorganizePointCoordinates(new PdfPoint(clipRectangle.Left, clipRectangle.Top), pageX, pageY, pageWidth, pageHeight, pageRotateAngle);
            PdfPoint reorgRightTop = PdfFileStructureMap.ReorganizePointCoordinates(new PdfPoint(clipRectangle.Left + clipRectangle.Width, clipRectangle.Top + clipRectangle.Height), pageX, pageY, pageWidth, pageHeight, pageRotateAngle);

            PdfStandardRectangle reorgClipRectangle = new PdfStandardRectangle(reorgLeftBottom.X, reorgLeftBottom.Y, reorgRightTop.X, reorgRightTop.Y);

            pageDictionary[PdfNames.CropBox] = reorgClipRectangle.CosObject;
        }

        // Appearances of the chosen annotations are drawn into one extra content stream appended
        // to Contents, so the returned content renders them as page content.
        if (includeAnnotations || includeFormFields)
        {
            PdfCosStream formFieldsAnnotationsStream = null;

            // Contents is normalized into a new array. A single object becomes a one-element
            // array, a missing entry becomes an empty array, and an existing array is copied so
            // later inserts leave the original array untouched.
            var resultContent = pageDictionary[PdfNames.Contents] as PdfCosArray;
            if (resultContent == null)
            {
                resultContent = new PdfCosArray();

                if (pageDictionary[PdfNames.Contents] != null)
                {
                    resultContent.Add(pageDictionary[PdfNames.Contents]);
                }
            }
            else
            {
                PdfCosArray newContents = new PdfCosArray();
                newContents.AddRange(resultContent);
                pageDictionary[PdfNames.Contents] = newContents;
                resultContent = newContents;
            }

            // The variable is always null at this point, so every call creates a fresh appearance
            // stream with an empty buffer.
            if (formFieldsAnnotationsStream == null)
            {
                formFieldsAnnotationsStream = new PdfCosStream();
                formFieldsAnnotationsStream[PdfCustomNames.AddShadingToPages] = PdfCustomNames.TrueValue;
                formFieldsAnnotationsStream.InternalStream = new PdfBlockStream();
            }

            // This flag is set once any appearance has been written. Only then are the state
            // chunks and the appearance stream added to Contents.
            bool inlineFormIsAdded = false;
            int annotationIndex = 0;
            var annotations = pageDictionary[PdfNames.Annots] as PdfCosArray;

            if (annotations != null)
            {
                // The Annots array is copied so that removing drawn annotations does not change
                // the shared original.
                PdfCosArray newAnnotations = new PdfCosArray();
                newAnnotations.AddRange(annotations);
                annotations = newAnnotations;

                if (annotations.Length > 0)
                {
                    if (includeAnnotations)
                    {
                        // First pass: annotations whose Subtype differs from the resolved name.
                        // Drawn ones are removed from the copied array, and removal slides the
                        // next entry into the current slot. So the index only advances past
                        // entries that are skipped.
                        while (annotationIndex < annotations.Length) // Annotations that are not linked to form fields.
                        {
                            PdfCosDictionary annotation = annotations[annotationIndex] as PdfCosDictionary;
                            if (annotation != null)
                            {
                                // F defaults to 0, so an annotation without flags passes both
                                // visibility tests.
                                int annotationFlags = annotation.GetKeyValueAsInt(PdfNames.F, 0);

                                // Bit values 2 and 32 of F are the ones the inline comments label
                                // hidden and not visible. Either bit keeps the annotation out of
                                // the drawn content and leaves it in the array.
                                if (annotation.GetKeyValueAsString(PdfNames.Subtype, "") != StringResolver.GetString(12772)
                                        // Not hidden |
                                        && (annotationFlags & 2) != 2
                                        // Not none visible |
                                        && (annotationFlags & 32) != 32)
                                {
                                    annotation[PdfNames.P] = pageDictionary;

                                    PdfPageAddAssistant.WriteInlineWidgetAppearances(null, annotation, formFieldsAnnotationsStream.InternalStream, false, false);
                                    inlineFormIsAdded = true;

                                    // Remove this annotation from the collection.
                                    annotations.Remove(annotation);
                                }
                                else
                                {
                                    ++annotationIndex;
                                }
                            }
                            else
                            {
                                ++annotationIndex;
                            }
                        }
                    }

                    // Second pass: it restarts at index 0 over whatever the first pass left. It
                    // takes only annotations whose Subtype equals the resolved name, with the same
                    // visibility tests and removal.
                    if (includeFormFields)
                    {
                        annotationIndex = 0;
                        while (annotationIndex < annotations.Length) // Annotations that are linked to form fields.
                        {
                            PdfCosDictionary annotation = annotations[annotationIndex] as PdfCosDictionary;
                            if (annotation != null)
                            {
                                int annotationFlags = annotation.GetKeyValueAsInt(PdfNames.F, 0);

                                if (annotation.GetKeyValueAsString(PdfNames.Subtype, "") == StringResolver.GetString(12772)
                                        // Not hidden |
                                        && (annotationFlags & 2) != 2
                                        // Not none visible |
                                        && (annotationFlags & 32) != 32)
                                {
                                    annotation[PdfNames.P] = pageDictionary;

                                    PdfPageAddAssistant.WriteInlineWidgetAppearances(null, annotation, formFieldsAnnotationsStream.InternalStream, false, false);
                                    inlineFormIsAdded = true;

                                    // Remove this annotation from the collection.
                                    annotations.Remove(annotation);
                                }
                                else
                                {
                                    ++annotationIndex;
                                }
                            }
                            else
                            {
                                ++annotationIndex;
                            }
                        }
                    }
                }
            }

            // The final order of Contents is: opening chunk, the page's original streams, closing
            // chunk, then the appearance stream. The appearances are therefore drawn after the
            // bracketed original content.
            if (inlineFormIsAdded)
            {
                PdfCosStream savedState = new PdfCosStream();
                savedState.InternalStream = new PdfBlockStream();
                ChunkProducer.WriteChunkAscii(savedState.InternalStream, StringResolver.GetString(486557));
                resultContent.Insert(0, savedState);

                PdfCosStream restoreState = new PdfCosStream();
                restoreState.InternalStream = new PdfBlockStream();
                ChunkProducer.WriteChunkAscii(restoreState.InternalStream, StringResolver.GetString(486564));
                resultContent.Add(restoreState);

                resultContent.Add(formFieldsAnnotationsStream);
            }

            // Contents is replaced only when the array holds more than one entry. When the page
            // already had an array, Contents already points at the copy.
            if (resultContent.Length > 1)
            {
                pageDictionary[PdfNames.Contents] = resultContent;
            }
        }

        // Annots is always cleared, so the returned content never carries annotation objects,
        // whether or not their appearances were drawn.
        pageDictionary[PdfNames.Annots] = null;

        PdfPageContent result = new PdfPageContent(pageDictionary);

        // Separation information is attached only when the page has a dictionary under this
        // resolved key. It is built with access to the StructureMap.
        var separationInfoDictionary = pageDictionary[StringResolver.GetString(486573)] as PdfCosDictionary;
        if (separationInfoDictionary != null)
        {
            result.SeparationInfo = new PdfSeparationInfo(separationInfoDictionary, _structureMap);
        }

        return result;
    }

    /// <summary>
    /// Extracts page content.
    /// </summary>
    /// <param name="fromPage">Starting page number.</param>
    /// <param name="toPage">Ending page number (inclusive).</param>
    /// <param name="includeAnnotations">Indicates whether the appearances of annotations are included in the content.</param>
    /// <param name="includeFormFields">Indicates whether the appearances of form fields are included in the content.</param>
    public PdfPageContent[] ExtractPageContent(int fromPage, int toPage, bool includeAnnotations = false, bool includeFormFields = false)
    {
        // The range is inclusive, with no swap and no checks here. If fromPage is greater than
        // toPage, the result is an empty array. Each page goes through the single-page overload
        // without a clip.
        List<PdfPageContent> resultList = new List<PdfPageContent>();

        for (int i = fromPage; i <= toPage; ++i)
        {
            PdfPageContent pageContent = ExtractPageContent(i, includeAnnotations, includeFormFields);
            resultList.Add(pageContent);
        }

        return resultList.ToArray();
    }

    /// <summary>
    /// Extracts the array of OCG names used in the specified page.
    /// </summary>
    /// <param name="pageNumber">Number of page to extract content from.</param>
    public string[] ExtractPageOptionalContentGroupNames(int pageNumber)
    {
        // Page numbers are zero-based, valid from 0 to PageCount - 1.
        if (pageNumber < 0 || pageNumber >= _structureMap.PageCount)
        {
            throw new ArgumentOutOfRangeException(StringResolver.GetString(486487));
        }

        PdfCosDictionary[] pages = _structureMap.SelectPagesByPageIndicies(new[] { pageNumber }, true, false);

        List<string> names = new List<string>();

        // Only direct dictionaries are examined. Resources or Properties values that are not
        // dictionaries, and property entries that are not dictionaries, are skipped.
        PdfCosDictionary resources = pages[0][PdfNames.Resources] as PdfCosDictionary;

        if (resources != null)
        {
            PdfCosDictionary ocgDictionary = resources[PdfNames.Properties] as PdfCosDictionary;
            if (ocgDictionary != null)
            {
                foreach (string key in ocgDictionary.Keys)
                {
                    PdfCosDictionary ocg = ocgDictionary[key] as PdfCosDictionary;

                    if (ocg != null)
                    {
                        // Only property entries whose Type equals the resolved name contribute.
                        // One without a Name adds an empty string.
                        if (ocg.GetKeyValueAsString(PdfNames.Type, "") == StringResolver.GetString(12739))
                        {
                            string ocgName = ocg.GetKeyValueAsString(PdfNames.Name, "");
                            names.Add(ocgName);
                        }
                    }
                }
            }
        }

        // When no groups match, the result is null, not an empty array.
        if (names.Count > 0)
        {
            return names.ToArray();
        }
        return null;
    }

    /// <summary>
    /// Extracts page optional content group (OCG) from page (including all attached resources in content).
    /// </summary>
    /// <param name="pageNumber">Number of page to extract content from.</param>
    /// <param name="ocgName">Name of OCG.</param>
    public PdfPageOptionalContent ExtractPageOptionalContentGroup(int pageNumber, string ocgName)
    {
        PdfPageOptionalContent result = null;

        // There is no range check here; the page lookup is left to ExtractPageInformation.
        PdfCosDictionary pageInformation = _structureMap.ExtractPageInformation(pageNumber);

        PdfCosArray contentArray = pageInformation[PdfNames.Contents] as PdfCosArray;

        // Contents is normalized to an array. A page whose Contents is neither an array nor a
        // stream produces a null result.
        if (contentArray == null)
        {
            PdfCosStream contentObject = pageInformation[PdfNames.Contents] as PdfCosStream;
            if (contentObject != null)
            {
                contentArray = new PdfCosArray();
                contentArray.Add(contentObject);
            }
        }

        if (contentArray != null)
        {
            // One parser handles every stream, so its state carries from one stream to the next.
            // The group name and the page dictionary as context are set before any parsing.
            OptionalContentGroupParser ocgParser = new OptionalContentGroupParser((PdfContentStreamContainer)null, (byte[])null);
            ocgParser.OptionalContentGroupName = ocgName;
            ocgParser.Context = pageInformation;

            for (int i = 0; i < contentArray.Length; ++i)
            {
                PdfCosStream content = contentArray[i] as PdfCosStream;
                if (content != null)
                {
                    // Each stream is parsed with a new empty set and false for both flags. Entries
                    // that are not streams are skipped.
                    ocgParser.ParseContent(content.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
                }
            }

            // Called after the last stream, so any pending output is completed before the length
            // check.
            ocgParser.HandleEndParsing();

            // Empty output means the named group drew nothing, and the method returns null.
            if (ocgParser.OcgVisibilityStream.Length > 0)
            {
                // Rewound so that Filter.Encode reads the whole buffer from the start.
                ocgParser.OcgVisibilityStream.Position = 0;

                PdfCosStream contentStream = new PdfCosStream();
                contentStream.InternalStream = Filter.Encode(ocgParser.OcgVisibilityStream);
                contentStream[PdfNames.Filter] = PdfNames.FlateDecode;

                // The result is a minimal page dictionary: the filtered content, the resources
                // gathered by the parser, and the source page's MediaBox, CropBox and Rotate. Any
                // of those three is null when the page lacks it.
                result = new PdfPageOptionalContent(new PdfCosDictionary
                {
                    [PdfNames.Contents] = contentStream,
                    [PdfNames.Resources] = ocgParser.OcgResourcesDictionary,
                    [PdfNames.MediaBox] = pageInformation[PdfNames.MediaBox],
                    [PdfNames.CropBox] = pageInformation[PdfNames.CropBox],
                    [PdfNames.Rotate] = pageInformation[PdfNames.Rotate]
                });
            }
        }

        return result;
    }

    /// <summary>
    /// Extracts page.
    /// </summary>
    /// <param name="pageNumber">Number of page to extract.</param>
    public PdfPage ExtractPage(int pageNumber)
    {
        if (pageNumber < 0 || pageNumber >= _structureMap.PageCount)
        {
            throw new ArgumentOutOfRangeException(StringResolver.GetString(486487));
        }

        // Single-page form of ExtractPages, with the same zero-based check and false for
        // fromPagesTree.
        return InlinePages(new[] { pageNumber }, false/* fromPagesTree */)[0];
    }

    /// <summary>
    /// Extracts set of pages.
    /// </summary>
    /// <param name="fromPage">Starting page number.</param>
    /// <param name="toPage">Ending page number (inclusive).</param>
    /// <remarks>
    /// <para>The <i>fromPage</i> and <i>toPage</i> parameters specify page range.</para>
    /// <para>If the fromPage parameter is greater than the toPage parameter, the method swaps values of parameters.</para>
    /// <para>The method returns an array of extracted PdfPage instances.</para>
    /// </remarks>
    public PdfPage[] ExtractPages(int fromPage, int toPage)
    {
        // Both bounds are zero-based and checked before any swap, each with its own message.
        if (fromPage < 0 || fromPage >= _structureMap.PageCount)
        {
            throw new ArgumentOutOfRangeException(StringResolver.GetString(486604));
        }
        if (toPage < 0 || toPage >= _structureMap.PageCount)
        {
            throw new ArgumentOutOfRangeException(StringResolver.GetString(486621));
        }
        if (fromPage > toPage)
        {
            int tmp = fromPage; fromPage = toPage; toPage = tmp;
        }

        // Example: fromPage 4 and toPage 2 are swapped to 2 and 4, giving indexes 2, 3 and 4.
        int[] pageIndicies = new int[toPage - fromPage + 1];
        for (int i = 0; i < pageIndicies.Length; ++i)
        {
            pageIndicies[i] = fromPage + i;
        }

        return InlinePages(pageIndicies, false/* fromPagesTree */);
    }

    /// <summary>
    /// Extracts page information.
    /// </summary>
    /// <param name="pageNumber">Number of required page.</param>
    public PdfPageInfo ExtractPageInfo(int pageNumber)
    {
        if (pageNumber < 0 || pageNumber >= _structureMap.PageCount)
        {
            throw new ArgumentOutOfRangeException(StringResolver.GetString(486487));
        }

        // The info wraps the selected dictionary directly. Unlike InlinePages, it does no
        // destination or field rewriting.
        PdfCosDictionary[] pageArrayInternal = _structureMap.SelectPagesByPageIndicies(new[] { pageNumber }, false, false);

        PdfPageInfo pageInfo = new PdfPageInfo(pageArrayInternal[0]);

        var separationInfoDictionary = pageArrayInternal[0][StringResolver.GetString(486573)] as PdfCosDictionary;
        if (separationInfoDictionary != null)
        {
            pageInfo.SeparationInfo = new PdfSeparationInfo(separationInfoDictionary, _structureMap);
        }

        return pageInfo;
    }

    /// <summary>
    /// Turns selected page dictionaries into standalone PdfPage objects tied to this file's map.
    /// The result follows the order of indicies, and the selector's array is read index for index
    /// alongside it.
    /// </summary>
    internal PdfPage[] InlinePages(int[] indicies, bool fromPagesTree)
    {
        PdfCosDictionary[] pageArrayInternal = _structureMap.SelectPagesByPageIndicies(indicies, true, fromPagesTree);

        PdfCosDictionary pageIteration = null;

        PdfPage[] result = new PdfPage[indicies.Length];
        for (int i = 0; i < result.Length; ++i)
        {
            pageIteration = pageArrayInternal[i];

            pageIteration.RegisterField(PdfNames.Parent);

            // A missing CropBox takes the MediaBox value and a missing Rotate becomes 0, so every
            // returned page has explicit values for both.
            if (pageIteration[PdfNames.CropBox] == null)
            {
                pageIteration[PdfNames.CropBox] = pageIteration[PdfNames.MediaBox];
            }
            if (pageIteration[PdfNames.Rotate] == null)
            {
                pageIteration[PdfNames.Rotate] = new PdfCosNumber(0);
            }

            PdfPage newPage = new PdfPage(pageIteration as PdfCosDictionaryContainer, 3, true, true);
            newPage.AssignOwnerFile(_structureMap);

            // Link destinations and widget actions are turned into page-index form, and signature
            // fields are reset, before InlinePageReferences resolves the remaining references
            // through the map's replacement table.
            BindPageAnnotationLinks(newPage);
            newPage.ResetSignatureFields(_structureMap.ObjectInventory);
            UnbindPageFormFields(newPage);

            newPage.InlinePageReferences(_structureMap.ReferenceReplacementTable);

            result[i] = newPage;
        }
        return result;
    }

    /// <summary>
    /// Rewrites link annotations that target a page of this file into page-number destinations. The
    /// destination is taken directly, or from a GoTo action when none is set. Its first element may
    /// be an indirect reference, or an already loaded page dictionary matched by its
    /// OriginalObjectNumber.
    /// </summary>
    private void BindPageAnnotationLinks(PdfPage page)
    {
        for (int i = 0; i < page.Annotations.Count; ++i)
        {
            if (page.Annotations[i].Type == PdfAnnotationType.Link)
            {
                PdfLinkAnnotation annotation = page.Annotations[i] as PdfLinkAnnotation;

                // GoTo destination.
                PdfPageDirectDestination destinationObject = annotation.Destination as PdfPageDirectDestination;
                if (destinationObject == null)
                {
                    // GoTo action destination.
                    PdfGoToAction actionObject = annotation.Action as PdfGoToAction;
                    if (actionObject != null)
                    {
                        destinationObject = actionObject.Destination as PdfPageDirectDestination;
                    }
                }

                if (destinationObject != null)
                {
                    // Get page object number.
                    long refPageObjectNumber = -1;
                    PdfCosIndirectReference reference = destinationObject.DestinationContent[0] as PdfCosIndirectReference;
                    if (reference != null)
                    {
                        refPageObjectNumber = reference.ObjectNumber;
                    }
                    else
                    {
                        PdfCosDictionaryContainer referencedPage = destinationObject.DestinationContent[0] as PdfCosDictionaryContainer;
                        if (referencedPage != null)
                        {
                            refPageObjectNumber = referencedPage.OriginalObjectNumber;
                        }
                    }

                    // The value -1 marks a first element of neither form. Such links are left as
                    // they are, as are links whose page is not found (index below 0).
                    if (refPageObjectNumber != -1)
                    {
                        int pageIndex = _structureMap.GetPageIndex(refPageObjectNumber);

                        if (pageIndex >= 0)
                        {
                            // The existing content array is edited in place and then wrapped. For
                            // example, if the referenced page object is found at index 2, the
                            // first element becomes the number 2.
                            destinationObject.DestinationContent[0] = new PdfCosNumber(pageIndex);
                            PdfPageNumberDestination replacementObject = new PdfPageNumberDestination(destinationObject.DestinationContent);

                            // Set it back.
                            annotation.Destination = replacementObject;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies the same page-index rewriting to GoTo actions on each widget's eight mouse and page
    /// events. Events holding no action or another action type cast to null and are skipped.
    /// </summary>
    private void UnbindPageFormFields(PdfPage page)
    {
        for (int i = 0; i < page.Fields.Count; ++i)
        {
            for (int j = 0; j < page.Fields[i].Widgets.Count; ++j)
            {
                PdfFieldWidget widget = page.Fields[i].Widgets[j];

                ReplaceEventActionDestination(widget.MouseDown as PdfGoToAction);
                ReplaceEventActionDestination(widget.MouseUp as PdfGoToAction);
                ReplaceEventActionDestination(widget.MouseEnter as PdfGoToAction);
                ReplaceEventActionDestination(widget.MouseLeave as PdfGoToAction);
                ReplaceEventActionDestination(widget.PageOpen as PdfGoToAction);
                ReplaceEventActionDestination(widget.PageClose as PdfGoToAction);
                ReplaceEventActionDestination(widget.PageVisible as PdfGoToAction);
                ReplaceEventActionDestination(widget.PageInvisible as PdfGoToAction);
            }
        }
    }

    /// <summary>
    /// Same lookup as in BindPageAnnotationLinks, applied to one action. A direct destination whose
    /// page is found is replaced on the action itself.
    /// </summary>
    private void ReplaceEventActionDestination(PdfGoToAction eventActionObject)
    {
        if (eventActionObject != null)
        {
            PdfPageDirectDestination actionDestObject = eventActionObject.Destination as PdfPageDirectDestination;
            if (actionDestObject != null)
            {
                // Get page object number.
                long refPageObjectNumber = -1;
                PdfCosIndirectReference reference = actionDestObject.DestinationContent[0] as PdfCosIndirectReference;
                if (reference != null)
                {
                    refPageObjectNumber = reference.ObjectNumber;
                }
                else
                {
                    PdfCosDictionaryContainer referencedPage = actionDestObject.DestinationContent[0] as PdfCosDictionaryContainer;
                    if (referencedPage != null)
                    {
                        refPageObjectNumber = referencedPage.OriginalObjectNumber;
                    }
                }

                if (refPageObjectNumber != -1)
                {
                    int pageIndex = _structureMap.GetPageIndex(refPageObjectNumber);

                    if (pageIndex >= 0)
                    {
                        actionDestObject.DestinationContent[0] = new PdfCosNumber(pageIndex);
                        PdfPageNumberDestination replacementObject = new PdfPageNumberDestination(actionDestObject.DestinationContent);

                        // Set it back.
                        eventActionObject.Destination = replacementObject;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gets the collection of JavaScript blocks.
    /// </summary>
    public PdfJavaScriptBlockCollection ExtractJavaScriptFragments()
    {
        _structureMap.ReadAllObjects();
        return new PdfJavaScriptBlockCollection(_catalog);
    }

    /// <summary>
    /// Gets the collection of named destinations.
    /// </summary>
    public PdfNamedDestinationCollection ExtractNamedDestinations()
    {
        return ExtractNamedDestinations(false);
    }

    /// <summary>
    /// Gets the collection of named destinations.
    /// </summary>
    /// <param name="enableFastLookup">Indicates whether to enable fast named destination lookup by name.</param>
    public PdfNamedDestinationCollection ExtractNamedDestinations(bool enableFastLookup)
    {
        // The page lookup table is built first, and the loop then maps each destination's page
        // reference to an index through GetPageIndex.
        _structureMap.BuildPageLookupTable();
        PdfNamedDestinationCollection namedDestinations = new PdfNamedDestinationCollection(_catalog, enableFastLookup);

        for (int i = 0; i < namedDestinations.Count; ++i)
        {
            PdfPageDirectDestination destinationObject = namedDestinations[i].Destination as PdfPageDirectDestination;
            if (destinationObject != null)
            {
                // Only indirect page references are rewritten here. A destination whose first
                // element is already a dictionary, or whose page is not found, keeps its direct
                // form.
                PdfCosIndirectReference pageIndirectRef = destinationObject.DestinationContent[0] as PdfCosIndirectReference;
                if (pageIndirectRef != null)
                {
                    int pageIndex = _structureMap.GetPageIndex(pageIndirectRef.ObjectNumber);
                    if (pageIndex >= 0)
                    {
                        destinationObject.DestinationContent[0] = new PdfCosNumber(pageIndex);
                        PdfPageNumberDestination replacementObject = new PdfPageNumberDestination(destinationObject.DestinationContent);

                        // Set it back.
                        namedDestinations[i].Destination = replacementObject;
                        destinationObject = null;
                    }
                }
            }
        }

        return namedDestinations;
    }

    /// <summary>
    /// Gets the collection of document file attachments.
    /// </summary>
    public PdfDocumentFileAttachmentCollection ExtractFileAttachments()
    {
        // Same pattern as ExtractJavaScriptFragments: every object is read before the collection
        // is built from the catalog, here with true passed to ReadAllObjects.
        _structureMap.ReadAllObjects(true);
        return new PdfDocumentFileAttachmentCollection(_catalog);
    }

    /// <summary>
    /// Gets a root document outlines.
    /// </summary>
    public PdfOutlineItemCollection ExtractOutlines()
    {
        // A temporary document supplies an outline collection to add items to. Its OwnerOutline is
        // cleared afterwards, so the returned collection is not tied to that document.
        PdfFixedDocument fakeDocument = new PdfFixedDocument();
        // A file without an outline root returns an empty collection.
        PdfCosDictionary outlineRoot = _structureMap.GetOutlinesRoot();
        if (outlineRoot != null)
        {
            PdfCosDictionary firstOutlineItem = outlineRoot[PdfNames.First] as PdfCosDictionary;
            ExtractOutlines(firstOutlineItem, fakeDocument.Outline);
        }

        PdfOutlineItemCollection result = fakeDocument.Outline;
        result.OwnerOutline = null;
        fakeDocument = null;

        return result;
    }

    /// <summary>
    /// Walks one sibling chain with a loop and each item's children by recursion, so recursion
    /// depth follows the nesting depth, not the number of siblings. Next is captured before the
    /// item is wrapped. Destinations naming a page of this file by indirect reference become
    /// page-number destinations.
    /// </summary>
    private void ExtractOutlines(PdfCosDictionary outlineItem, PdfOutlineItemCollection targetCollection)
    {
        PdfCosDictionary loopNextOutlineItem = null;
        while (outlineItem != null)
        {
            loopNextOutlineItem = outlineItem[PdfNames.Next] as PdfCosDictionary;

            PdfOutlineItem outlineItemWrapper = new PdfOutlineItem(outlineItem);
            targetCollection.Add(outlineItemWrapper);

            // A direct destination on the item is handled first. Only items without one fall
            // through to their GoTo action's destination.
            PdfPageDirectDestination directDestination = outlineItemWrapper.Destination as PdfPageDirectDestination;

            if (directDestination != null)
            {
                PdfCosIndirectReference reference = directDestination.DestinationContent[0] as PdfCosIndirectReference;
                if (reference != null)
                {
                    int pageIndex = _structureMap.GetPageIndex(reference.ObjectNumber);
                    if (pageIndex >= 0)
                    {
                        directDestination.DestinationContent[0] = new PdfCosNumber(pageIndex);
                        PdfPageNumberDestination replacementDestinationObject = new PdfPageNumberDestination(directDestination.DestinationContent);

                        // Set it back.
                        outlineItemWrapper.Destination = replacementDestinationObject;
                        directDestination = null;
                    }
                }
            }
            else
            {
                PdfGoToAction goToAction = outlineItemWrapper.Action as PdfGoToAction;
                if (goToAction != null)
                {
                    directDestination = goToAction.Destination as PdfPageDirectDestination;

                    if (directDestination != null)
                    {
                        PdfCosIndirectReference reference = directDestination.DestinationContent[0] as PdfCosIndirectReference;
                        if (reference != null)
                        {
                            int pageIndex = _structureMap.GetPageIndex(reference.ObjectNumber);
                            if (pageIndex >= 0)
                            {
                                directDestination.DestinationContent[0] = new PdfCosNumber(pageIndex);
                                PdfPageNumberDestination replacementObject = new PdfPageNumberDestination(directDestination.DestinationContent);

                                // Set it back.
                                goToAction.Destination = replacementObject;
                                directDestination = null;
                            }
                        }
                    }
                }
            }

            ExtractOutlines(outlineItem[PdfNames.First] as PdfCosDictionary, outlineItemWrapper.Items);
            outlineItem = loopNextOutlineItem;
        }
    }

    internal CosCatalog CatalogInternal
    {
        get
        {
            return _catalog;
        }
    }

    internal PdfCosDictionaryContainer InfoInternal
    {
        get
        {
            return _info;
        }

        set
        {
            _info = value;
        }
    }

    internal PdfCosDictionaryContainer EncryptionDictionary
    {
        get
        {
            return _encryptDic;
        }

        set
        {
            _encryptDic = value;
        }
    }

    /// <summary>
    /// Gets a security handler responsible for encryption.
    /// </summary>
    public PdfSecurityHandler SecurityHandler
    {
        get
        {
            return _securityHandler;
        }
    }

    internal StructureMap StructureMap
    {
        get
        {
            return _structureMap;
        }

        set
        {
            _structureMap = value;
        }
    }

    /// <summary>
    /// Returns the entries rebuilt by the last save that used rebuildXrefEntries, or the loaded
    /// file's entries when no such save has run.
    /// </summary>
    internal PdfXrefEntry[] UpgradedObjects
    {
        get
        {
            if (_indirectObjects == null)
            {
                return _structureMap.IndirectObjects;
            }
            return _indirectObjects;
        }
    }

    internal byte[] ExtraPrologue
    {
        get
        {
            return _extraPrologue;
        }

        set
        {
            _extraPrologue = value;
        }
    }

    internal byte[] ExtraEpilogue
    {
        get
        {
            return _extraEpilogue;
        }
        set
        {
            _extraEpilogue = value;
        }
    }

    /// <summary>
    /// Gets the number of pages contained in PDF file.
    /// </summary>
    public int PageCount
    {
        get
        {
            return _structureMap.PageCount;
        }
    }

    /// <summary>
    /// Multiplies the current ticks by every non-zero GUID byte, with wraparound in unchecked
    /// arithmetic. The low and high 32-bit halves of the product are then added to form the seed.
    /// </summary>
    internal Random CreateRandomGenerator()
    {
        // Create random generator that is unique in case of multiple instances on same thread.
        Guid guid = Guid.NewGuid();

        byte[] guidBytes = guid.ToByteArray();

        long time = DateTime.Now.Ticks;
        for (int i = 0; i < guidBytes.Length; ++i)
        {
            if (guidBytes[i] != 0)
            {
                time = time * guidBytes[i];
            }
        }

        // The cast keeps the low 32 bits of time and the shift keeps the high 32 bits; their int
        // sum may itself wrap.
        int timeHiBits = (int)time;
        int timeLowBits = (int)((time >> 32) & 0x00000000ffffffff);

        return new Random(timeHiBits + timeLowBits);
    }

    internal void Load(Stream stream, string password, PdfDocumentFeatures features)
    {
        // A null or zero-length stream is rejected before any parsing. Reading Length requires a
        // stream that supports it.
        if (stream == null || stream.Length == 0)
        {
            throw new PdfException(StringResolver.GetString(486634));
        }

        // With a feature set, the limited loader runs and its signed startxref offset is kept in
        // _prevFile. Without one, the full read runs. Password, encryption and invalid-data
        // exceptions pass through unchanged; any other exception is wrapped in a PdfException that
        // keeps it as the inner exception.
        try
        {
            if (features != null)
            {
                _prevFile = ReadPdfFileInternalLimited(stream, password, features);
            }
            else
            {
                ReadPdfFile(stream, password);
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
            throw new PdfException(StringResolver.GetString(486715), ex);
        }

        // Reached only when reading succeeded. These are the same field copies the public
        // constructor makes.
        _catalog = _structureMap.Catalog;
        _info = _structureMap.Info;
        _securityHandler = _structureMap.SecurityHandler;

        _keySeed = CreateRandomGenerator();
    }

    /// <summary>
    /// Used by Load when no feature set is given. On top of ReadPdfFileInternal, it loads every
    /// page, builds access flags and then releases the parser.
    /// </summary>
    private void ReadPdfFile(Stream stream, string password)
    {
        ReadPdfFileInternal(stream, password);
        _structureMap.LoadPages();
        _structureMap.ConstructAccessFlags();
        _structureMap.ReleaseParser();
    }

    /// <summary>
    /// The start position is kept so that ParseLoop can rescan from the beginning of the PDF data
    /// when ReadStructure fails.
    /// </summary>
    private void ReadPdfFileInternal(Stream stream, string password)
    {
        long position = stream.Position;

        _structureMap = new StructureMap(stream);
        var parsed = _structureMap.ReadStructure(password, true);

        if (parsed == false)
        {
            parsed = _structureMap.ParseLoop(position);
        }

        if (parsed)
        {
            // The security handler is initialized with the password before the catalog, Info, page
            // tree, outlines and pages root are loaded, so those loads run with the handler
            // already set.
            _structureMap.InitializeSecurityHandler(password);
            _structureMap.LoadCatalog();
            _structureMap.LoadInfo();
            _structureMap.LoadPageTree();
            _structureMap.LoadOutlines();
            _structureMap.GetPagesRoot();
            _structureMap.CompleteLoading();
        }
        else
        {
            throw new PdfException("The PDF file structure cannot be read.");
        }
    }

    /// <summary>
    /// Loads only what the feature set enables. It returns the startxref offset, negated when the
    /// file uses a cross-reference stream, or 0 when parsing fails. Example: startxref 51200 in a
    /// file with an xref stream returns -51200.
    /// </summary>
    private long ReadPdfFileInternalLimited(Stream stream, string password, PdfDocumentFeatures features)
    {
        long position = stream.Position;

        _structureMap = new StructureMap(stream);

        long prevFile = 0;

        bool parsed = _structureMap.ReadStructure(password, true);

        if (parsed == false)
        {
            parsed = _structureMap.ParseLoop(position);
        }

        if (parsed)
        {
            prevFile = _structureMap.StartXrefPosition;
            if (_structureMap.IsXrefStream)
            {
                prevFile = -prevFile;
            }

            _structureMap.InitializeSecurityHandler(password);
            _structureMap.LoadCatalog();
            _structureMap.LoadInfo();

            if (features.EnablePages)
            {
                _structureMap.GetPagesRoot();
                _structureMap.LoadPages();
            }

            // Known catalog keys are registered as lookup types only when their feature is
            // enabled, and some keys register other names instead. One key can register up to four
            // names, one per enabled feature. Keys not in the list are always registered.
            foreach (string featureName in _structureMap.Catalog.Keys)
            {
                if (featureName == StringResolver.GetString(455430))
                {
                    if (features.EnablePages)
                    {
                        _structureMap.RegisterLookupType(featureName);
                    }
                }
                else if (featureName == StringResolver.GetString(455302))
                {
                    if (features.EnableDocumentOutline)
                    {
                        _structureMap.RegisterLookupType(StringResolver.GetString(455302));
                    }
                }
                else if (featureName == StringResolver.GetString(450933))
                {
                    if (features.EnableDocumentFormFields)
                    {
                        _structureMap.RegisterLookupType(StringResolver.GetString(450933));
                    }
                }
                else if (featureName == StringResolver.GetString(454929))
                {
                    if (features.EnableDocumentJavaScriptBlocks)
                    {
                        _structureMap.RegisterLookupType(StringResolver.GetString(23719));
                    }

                    if (features.EnableDocumentFileAttachments)
                    {
                        _structureMap.RegisterLookupType(StringResolver.GetString(452943));
                    }

                    if (features.EnableDocumentNamedDestinations)
                    {
                        _structureMap.RegisterLookupType(StringResolver.GetString(452588));
                    }

                    if (features.EnablePageOCG)
                    {
                        _structureMap.RegisterLookupType(StringResolver.GetString(457377));
                    }
                }
                else if (featureName == StringResolver.GetString(457173))
                {
                    if (features.CopyAnnotation)
                    {
                        _structureMap.RegisterLookupType(StringResolver.GetString(457173));
                    }
                }
                else
                {
                    _structureMap.RegisterLookupType(featureName);
                }
            }

            if (features.EnablePages)
            {
                // Page information is generated for every page, passing through the annotation and
                // graphics feature switches.
                for (int i = 0; i < _structureMap.PageCount; ++i)
                {
                    _structureMap.GeneratePageInformation(i, features.EnablePageAnnotations, features.EnablePageGraphics);
                }
            }

            _structureMap.Catalog.TrackChanges = false;
        }

        return prevFile;
    }

    #region Save

    /// <summary>
    /// Full save that leaves the existing cross-reference entries alone.
    /// </summary>
    internal void SaveToStream(Stream target, byte[] permanentId, byte[] changingId, PdfSecurityHandler handler, bool useObjectStreams, int version)
    {
        SaveToStream(target, permanentId, changingId, handler, useObjectStreams, version, false);
    }

    /// <summary>
    /// Writes a complete file: header and prologue bytes, every object, a classic table when object
    /// streams are off, then the trailer. With object streams, xrefPosition stays 0 here, and
    /// WriteTrailer builds a cross-reference stream and uses that stream's position.
    /// </summary>
    internal void SaveToStream(Stream target, byte[] permanentId, byte[] changingId, PdfSecurityHandler handler, bool useObjectStreams, int version, bool rebuildXrefEntries)
    {
        CreatePrologue(target);
        CosObjectOutput dataOutput = CreateObjectOutput(target, handler, useObjectStreams, version, rebuildXrefEntries);

        long xrefPosition = 0;
        if (useObjectStreams == false)
        {
            xrefPosition = WriteCrossReferenceTable(dataOutput);
        }

        WriteTrailer(dataOutput, xrefPosition, 0, permanentId, changingId, useObjectStreams);
    }

    private void CreatePrologue(Stream outputStream)
    {
        // The catalog Version value, or the resolved default, loses its first character before
        // being written as the header.
        string versionString = _catalog.GetKeyValueAsString(PdfNames.Version, StringResolver.GetString(1512));

        versionString = versionString.Substring(1);
        ChunkProducer.WritePdfBytes(outputStream, versionString);

        if (_extraPrologue != null)
        {
            outputStream.Write(_extraPrologue, 0, _extraPrologue.Length);
        }
    }

    /// <summary>
    /// Numbers and writes every object reachable from the catalog. Numbering starts at 1 with Info,
    /// then the encryption dictionary when a handler is given, then the catalog's collected objects
    /// in list order. Each assignment returns the number the next one starts from.
    /// </summary>
    private CosObjectOutput CreateObjectOutput(Stream outputStream, PdfSecurityHandler handler, bool useObjectStreams, int version, bool rebuildXrefEntries)
    {
        PdfSecurityHandler curSecurityHandler = handler;
        if (handler == null)
        {
            curSecurityHandler = new PdfNullSecurityHandler();
        }

        CosObjectOutput result = new CosObjectOutput(version, outputStream, curSecurityHandler, false);
        long refResult = 1;
        result.NextObjectNumber = refResult;

        if (_info != null)
        {
            refResult = _info.AssignNumber(result, refResult);
        }
        if (handler != null)
        {
            // A new encryption dictionary is created from the handler on every save. With no
            // handler the field is cleared, so the trailer omits Encrypt.
            _encryptDic = handler.CreateSecurityDictionary();
            refResult = _encryptDic.AssignNumber(result, refResult);
        }
        else
        {
            _encryptDic = null;
        }

        LinkedList<PdfPartition> linkedList = _catalog.CollectObjects(result);
        foreach (var item in linkedList)
        {
            refResult = item.AssignObjectNumberNoCheck(result, refResult);
        }

        // Sized from NextObjectNumber up to refResult, which is one past the last assigned number.
        // Example: if NextObjectNumber is still 1 and numbers 1 to 10 were assigned, refResult is
        // 11 and the array has 11 slots, with index 0 for the free entry.
        result.IndirectReferenceEntries = new long[refResult - result.NextObjectNumber + 1];

        if (_info != null)
        {
            // Info is written through the output's current security handler, unlike the encryption
            // dictionary below.
            _info.WriteObject(result, _info.AssignedNumber);
            if (rebuildXrefEntries)
            {
                _info.OriginalObjectNumber = _info.AssignedNumber;
            }
        }
        if (_encryptDic != null)
        {
            // The encryption dictionary itself is never encrypted.
            curSecurityHandler = result.SecurityHandler;
            result.SecurityHandler = new PdfNullSecurityHandler();
            _encryptDic.WriteObject(result, _encryptDic.AssignedNumber);
            result.SecurityHandler = curSecurityHandler;
            if (rebuildXrefEntries)
            {
                _encryptDic.OriginalObjectNumber = _encryptDic.AssignedNumber;
            }
        }

        // With object streams, stream objects and the catalog are written as regular objects and
        // everything else is packed. Object streams take numbers from refResult upward, so the
        // entry table is grown and NextObjectNumber moved past them before anything is written.
        if (useObjectStreams)
        {
            List<PdfPartition> flattenLinkedList = new List<PdfPartition>();
            List<PdfPartition> skippedItems = new List<PdfPartition>();
            foreach (var linkItem in linkedList)
            {
                if (linkItem is PdfCosStream)
                {
                    // Streams cannot be stored in object streams.
                    skippedItems.Add(linkItem);
                    continue;
                }

                // The catalog is not stored in object streams.
                if (ReferenceEquals(linkItem, _catalog))
                {
                    skippedItems.Add(linkItem);
                    continue;
                }

                flattenLinkedList.Add(linkItem);
            }

            List<PdfCosStream> objStreams = CreateObjectStreams(result, flattenLinkedList, ref refResult);

            result.ResizeEntries(refResult);
            result.NextObjectNumber = refResult;

            for (int i = 0; i < skippedItems.Count; ++i)
            {
                // Regular objects are written first, then the object streams holding the packed
                // ones. Info and the encryption dictionary were already written above.
                skippedItems[i].WriteNoCheck(result, skippedItems[i].Number);
            }

            for (int i = 0; i < objStreams.Count; ++i)
            {
                objStreams[i].WriteNoCheck(result, objStreams[i].Number);
            }
        }
        else
        {
            foreach (var item in linkedList)
            {
                item.WriteNoCheck(result, item.Number);
            }
        }

        // When rebuilding, each slot becomes an entry with its offset, generation 0 and type 'n'.
        // Info, the encryption dictionary and each written dictionary or array container are
        // linked to their slot. The containers also take their assigned number as their original
        // number, so UpgradedObjects reflects this output.
        if (rebuildXrefEntries)
        {
            _indirectObjects = new PdfXrefEntry[result.IndirectReferenceEntries.Length];

            for (int i = 0; i < _indirectObjects.Length; ++i)
            {
                _indirectObjects[i] = new PdfXrefEntry(result.IndirectReferenceEntries[i], 0, 'n');
            }

            if (_info != null)
            {
                // The slots follow the numbers assigned to Info and Encrypt above.
                _indirectObjects[_info.AssignedNumber].ReferencedObject = _info;
            }

            if (_encryptDic != null)
            {
                _indirectObjects[_encryptDic.AssignedNumber].ReferencedObject = _encryptDic;
            }

            foreach (var item in linkedList)
            {
                var pdfCosDictionaryInteriorItem = item as PdfCosDictionaryContainer;
                if (pdfCosDictionaryInteriorItem != null)
                {
                    pdfCosDictionaryInteriorItem.OriginalObjectNumber = pdfCosDictionaryInteriorItem.AssignedNumber;
                    _indirectObjects[pdfCosDictionaryInteriorItem.AssignedNumber].ReferencedObject = pdfCosDictionaryInteriorItem;
                }
                else
                {
                    var pdfCosArrayInteriorItem = item as PdfCosArrayContainer;

                    if (pdfCosArrayInteriorItem != null)
                    {
                        pdfCosArrayInteriorItem.OriginalObjectNumber = pdfCosArrayInteriorItem.AssignedNumber;
                        _indirectObjects[pdfCosArrayInteriorItem.AssignedNumber].ReferencedObject = pdfCosArrayInteriorItem;
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Writes the classic table: a header formatted with the entry count, a fixed resolved chunk,
    /// then one formatted row per slot from 1 up. It returns the position where the table starts,
    /// which the trailer records.
    /// </summary>
    private long WriteCrossReferenceTable(CosObjectOutput objectOutput)
    {
        long position = objectOutput.OutputStream.Position;

        string headerString = string.Format(CultureInfo.InvariantCulture, StringResolver.GetString(486758), objectOutput.IndirectReferenceEntries.Length);
        ChunkProducer.WriteChunkAscii(objectOutput.OutputStream, headerString);

        ChunkProducer.WriteChunkAscii(objectOutput.OutputStream, StringResolver.GetString(486785));

        for (int i = 1; i < objectOutput.IndirectReferenceEntries.Length; ++i)
        {
            string tableRowString = string.Format(CultureInfo.InvariantCulture, StringResolver.GetString(486826), objectOutput.IndirectReferenceEntries[i]);
            ChunkProducer.WriteChunkAscii(objectOutput.OutputStream, tableRowString);
        }

        return position;
    }

    /// <summary>
    /// A classic trailer dictionary is written when prevXrefPosition is not negative and no xref
    /// stream is requested; otherwise a cross-reference stream carries the same keys. The file ID
    /// holds the first 16 bytes of each of the two IDs.
    /// </summary>
    private void WriteTrailer(CosObjectOutput objectOutput, long xrefPosition, long prevXrefPosition, byte[] permanentId, byte[] changingId, bool useXrefStream)
    {
        PdfCosArray fileId = new PdfCosArray();
        fileId.Add(new CosHexString(ArrayUtility.SubArray(permanentId, 0, 16)));
        fileId.Add(new CosHexString(ArrayUtility.SubArray(changingId, 0, 16)));

        // A negative prevXrefPosition comes from _prevFile when the loaded file used an xref
        // stream, which keeps incremental updates in stream form.
        if (prevXrefPosition >= 0 && useXrefStream == false)
        {
            ChunkProducer.WriteChunkAscii(objectOutput.OutputStream, StringResolver.GetString(486875));

            PdfCosDictionary trailer = new PdfCosDictionary();
            trailer[PdfNames.Size] = new PdfCosNumber(objectOutput.IndirectReferenceEntries.Length);
            trailer[PdfNames.Root] = _catalog;
            if (_info != null)
            {
                trailer[PdfNames.Info] = _info;
            }
            if (_encryptDic != null)
            {
                trailer[PdfNames.Encrypt] = _encryptDic;
            }
            if (prevXrefPosition != 0)
            {
                // Only the magnitude is written; the sign serves only to mark the form of the
                // previous section.
                trailer[PdfNames.Prev] = new PdfCosNumber(Math.Abs(prevXrefPosition));
            }
            trailer[PdfNames.ID] = fileId;
            trailer.WriteObject(objectOutput, 0);
        }
        else
        {
            PdfCosStream xrefStream = null;
            if (useXrefStream)
            {
                // A full cross-reference stream starts here. Its own position replaces the passed
                // xrefPosition and is the value written after the startxref chunk.
                xrefPosition = objectOutput.OutputStream.Position;
                xrefStream = CreateCrossReferenceStream(objectOutput, xrefPosition);
                if (_encryptDic != null)
                {
                    xrefStream[PdfNames.Encrypt] = _encryptDic;
                }
            }
            else
            {
                // Reached when prevXrefPosition is negative and useXrefStream is false.
                // xrefPosition stays as the caller passed it.
                xrefStream = CreateIncrementalCrossReferenceStream(objectOutput);
            }

            xrefStream[PdfNames.Root] = _catalog;
            xrefStream[PdfNames.Size] = new PdfCosNumber(objectOutput.IndirectReferenceEntries.Length);
            if (prevXrefPosition != 0)
            {
                xrefStream[PdfNames.Prev] = new PdfCosNumber(Math.Abs(prevXrefPosition));
            }
            xrefStream[PdfNames.ID] = fileId;

            // The cross reference stream is never encrypted.
            objectOutput.SecurityHandler = new PdfNullSecurityHandler();
            xrefStream.WriteObject(objectOutput, 0);
        }

        // Closing sequence: a resolved chunk, any extra epilogue bytes, another chunk, the xref
        // position as a number, and a final chunk.
        ChunkProducer.WriteChunkAscii(objectOutput.OutputStream, StringResolver.GetString(82325));
        if (_extraEpilogue != null)
        {
            objectOutput.OutputStream.Write(_extraEpilogue, 0, _extraEpilogue.Length);
        }
        ChunkProducer.WriteChunkAscii(objectOutput.OutputStream, StringResolver.GetString(486894));
        ChunkProducer.WriteNumbers(objectOutput.OutputStream, new long[] { xrefPosition });
        ChunkProducer.WriteChunkAscii(objectOutput.OutputStream, StringResolver.GetString(486917));
    }

    /// <summary>
    /// Starts output with the page tree. Object number 1 means a new file, so the prologue is
    /// written and output is not incremental; any other number appends incrementally. The next free
    /// number is stored on the output for CompleteOutput.
    /// </summary>
    internal CosObjectOutput CreatePageTreeOutput(Stream outputStream, PdfSecurityHandler handler, long objectNumber, int version)
    {
        bool incremental = true;
        if (objectNumber == 1)
        {
            CreatePrologue(outputStream);
            incremental = false;
        }

        // The encryption dictionary is created now, but CompleteOutput numbers and writes it.
        if (handler != null)
        {
            _encryptDic = handler.CreateSecurityDictionary();
        }

        handler = handler ?? new PdfNullSecurityHandler();
        CosObjectOutput dataOutput = new CosObjectOutput(version, outputStream, handler, incremental);

        PdfCosDictionaryContainer pagesRoot = _catalog[PdfNames.Pages] as PdfCosDictionaryContainer;
        objectNumber = AssignPageTreeNumbers(pagesRoot, dataOutput, objectNumber);
        dataOutput.NextObjectNumber = objectNumber;

        return dataOutput;
    }

    /// <summary>
    /// Numbers the node before its kids, recursing through Kids in order and skipping kids that are
    /// not dictionaries. Example: a root with two leaf kids, starting at 5 with one number per
    /// node, gets 5, 6 and 7 and returns 8.
    /// </summary>
    private long AssignPageTreeNumbers(PdfCosDictionaryContainer pageTreeNode, CosObjectOutput dataOutput, long objectNumber)
    {
        objectNumber = pageTreeNode.AssignNumber(dataOutput, objectNumber);

        PdfCosArray kids = pageTreeNode[PdfNames.Kids] as PdfCosArray;
        if (kids != null)
        {
            for (int i = 0; i < kids.Length; ++i)
            {
                PdfCosDictionaryContainer kid = kids[i] as PdfCosDictionaryContainer;
                if (kid != null)
                {
                    objectNumber = AssignPageTreeNumbers(kid, dataOutput, objectNumber);
                }
            }
        }

        return objectNumber;
    }

    /// <summary>
    /// Finishes what CreatePageTreeOutput started. It numbers Info, the encryption dictionary and
    /// the catalog objects reported as modified, then writes them. Cross-reference data and a
    /// trailer with _prevFile as Prev follow.
    /// </summary>
    internal void CompleteOutput(CosObjectOutput dataOutput, byte[] permanentId, byte[] changingId)
    {
        long objectNumber = dataOutput.NextObjectNumber;

        if (_info != null)
        {
            objectNumber = _info.AssignNumber(dataOutput, objectNumber);
        }
        if (_encryptDic != null)
        {
            objectNumber = _encryptDic.AssignNumber(dataOutput, objectNumber);
        }

        Dictionary<PdfPartition, bool> pendingItems = _catalog.CollectModifiedObjects();
        foreach (var item in pendingItems)
        {
            objectNumber = item.Key.AssignObjectNumber(dataOutput, objectNumber);
        }

        dataOutput.NextObjectNumber = objectNumber;

        // With objectNumber one past the last number assigned, the entry table is sized to
        // objectNumber - 1, or to objectNumber when the cross-reference stream needs its slot.
        dataOutput.ResizeEntries(_prevFile < 0 ? objectNumber : objectNumber - 1);

        if (_info != null)
        {
            _info.WriteObject(dataOutput, _info.AssignedNumber);
        }
        if (_encryptDic != null)
        {
            // The encryption dictionary itself is never encrypted.
            PdfSecurityHandler curSecurityHandler = dataOutput.SecurityHandler;
            dataOutput.SecurityHandler = new PdfNullSecurityHandler();
            _encryptDic.WriteObject(dataOutput, _encryptDic.AssignedNumber);
            dataOutput.SecurityHandler = curSecurityHandler;
        }

        foreach (var item in pendingItems)
        {
            item.Key.Write(dataOutput, item.Key.Number);
        }

        long xrefPosition = 0;
        // UseXrefStream selects sectioned output, whose form depends on whether _prevFile is
        // negative; otherwise the full classic table is written.
        if (dataOutput.UseXrefStream)
        {
            xrefPosition = WriteCrossReferenceSections(dataOutput, _prevFile < 0);
        }
        else
        {
            xrefPosition = WriteCrossReferenceTable(dataOutput);
        }

        WriteTrailer(dataOutput, xrefPosition, _prevFile, permanentId, changingId, false);
    }

    /// <summary>
    /// Appends an update after the existing bytes. It seeks to the end and writes a line feed (byte
    /// 10). Info and the modified objects follow, then cross-reference sections and a trailer
    /// pointing back through _prevFile.
    /// </summary>
    internal void SaveIncrementalUpdate(Stream stream, byte[] permanentId, byte[] changingId, PdfSecurityHandler handler, long objectNumber)
    {
        stream.Seek(0, SeekOrigin.End);
        stream.WriteByte(10);

        CosObjectOutput objectOutput = CreateIncrementalOutput(stream, handler, objectNumber);

        long xrefPosition = WriteCrossReferenceSections(objectOutput, _prevFile < 0);
        WriteTrailer(objectOutput, xrefPosition, _prevFile, permanentId, changingId, false);
    }

    /// <summary>
    /// Numbering continues from objectNumber, the first number free in the existing file. Only Info
    /// and the modified catalog objects are written on this path.
    /// </summary>
    private CosObjectOutput CreateIncrementalOutput(Stream stream, PdfSecurityHandler handler, long objectNumber)
    {
        Random generator = new Random();
        PdfSecurityHandler curSecurityHandler = handler;
        if (handler == null)
        {
            curSecurityHandler = new PdfNullSecurityHandler();
        }
        handler = curSecurityHandler;

        CosObjectOutput objectOutput = new CosObjectOutput(generator.Next(), stream, handler, true);
        objectOutput.NextObjectNumber = objectNumber;

        if (_info != null)
        {
            objectNumber = _info.AssignNumber(objectOutput, objectNumber);
        }

        Dictionary<PdfPartition, bool> pendingItems = _catalog.CollectModifiedObjects();
        foreach (var item in pendingItems)
        {
            objectNumber = item.Key.AssignObjectNumber(objectOutput, objectNumber);
        }

        objectOutput.NextObjectNumber = objectNumber;

        // One extra slot is added when _prevFile is negative, matching the cross-reference stream
        // that WriteTrailer numbers next.
        if (_prevFile < 0)
        {
            objectNumber++;
        }
        objectOutput.IndirectReferenceEntries = new long[objectNumber];

        if (_info != null)
        {
            _info.WriteObject(objectOutput, _info.AssignedNumber);
        }

        foreach (var item in pendingItems)
        {
            item.Key.Write(objectOutput, item.Key.Number);
        }

        return objectOutput;
    }

    /// <summary>
    /// In table form, only non-zero slots are written, grouped into runs of consecutive numbers,
    /// each run headed by its first number and length. Example: non-zero slots 3, 4 and 6 give runs
    /// (3, 2) and (6, 1). In stream form nothing is written here.
    /// </summary>
    private long WriteCrossReferenceSections(CosObjectOutput objectOutput, bool useXrefStream)
    {
        long position = objectOutput.OutputStream.Position;

        if (useXrefStream == false)
        {
            ChunkProducer.WriteChunkAscii(objectOutput.OutputStream, StringResolver.GetString(486936));

            for (int index = 1; index < objectOutput.IndirectReferenceEntries.Length; ++index)
            {
                if (objectOutput.IndirectReferenceEntries[index] != 0)
                {
                    int count = 0;
                    int next = index;
                    while (next < objectOutput.IndirectReferenceEntries.Length && objectOutput.IndirectReferenceEntries[next] != 0)
                    {
                        count++;
                        next++;
                    }

                    string sectionString = string.Format(CultureInfo.InvariantCulture, StringResolver.GetString(486947), index, count);
                    ChunkProducer.WriteChunkAscii(objectOutput.OutputStream, sectionString);

                    next = index;
                    while (next < index + count)
                    {
                        string tableRowString = string.Format(CultureInfo.InvariantCulture, StringResolver.GetString(486826), objectOutput.IndirectReferenceEntries[next]);
                        ChunkProducer.WriteChunkAscii(objectOutput.OutputStream, tableRowString);
                        next++;
                    }
                    // Skips the run; the loop increment then steps past the zero slot that ended
                    // it.
                    index += count;
                }
            }

            // If only the opening chunk was written (five bytes or fewer), one more resolved chunk
            // is added.
            if (objectOutput.OutputStream.Position - position <= 5)
            {
                ChunkProducer.WriteChunkAscii(objectOutput.OutputStream, StringResolver.GetString(486964));
            }
        }

        return position;
    }

    /// <summary>
    /// Writes value big-endian across the whole buffer, low byte last; bytes beyond the buffer
    /// length are dropped. Example: 0x012345 into three bytes gives 01 23 45.
    /// </summary>
    private void ConvertValueToPrimitiveByteArray(long value, byte[] buffer)
    {
        for (int i = 0; i < buffer.Length; ++i)
        {
            buffer[buffer.Length - i - 1] = (byte)(value & 0xFF);
            value >>= 8;
        }
    }

    /// <summary>
    /// The last slot takes the stream's own position, and the field width is that value's byte
    /// count. For example, 70000 needs three bytes, so each row is 1 + 3 + 1 bytes. Rows are type 1
    /// offsets, or type 2 for negative entries, which pack an object-stream number and an index.
    /// </summary>
    private PdfCosStream CreateCrossReferenceStream(CosObjectOutput objectOutput, long xrefPosition)
    {
        objectOutput.IndirectReferenceEntries[objectOutput.IndirectReferenceEntries.Length - 1] = xrefPosition;
        long maxEntry = objectOutput.IndirectReferenceEntries[objectOutput.IndirectReferenceEntries.Length - 1];

        int numberOfBytes = 0;
        while (maxEntry > 0)
        {
            numberOfBytes++;
            maxEntry = maxEntry >> 8;
        }

        byte[] numberBuffer = new byte[numberOfBytes];

        PdfBlockStream encodedWindow = new PdfBlockStream();

        // Entry for the free object 0.
        encodedWindow.WriteByte(0);
        ConvertValueToPrimitiveByteArray(65535, numberBuffer);
        encodedWindow.Write(numberBuffer, 0, numberOfBytes);
        encodedWindow.WriteByte(0);

        for (int i = 1; i < objectOutput.IndirectReferenceEntries.Length; ++i)
        {
            byte entryType = 1;
            byte entryIndex = 0;
            long val = objectOutput.IndirectReferenceEntries[i];
            // Example: -3075 becomes 3075. Its low byte, 3, is the index, and 3075 >> 8 = 12 is
            // the object-stream number, matching how CreateObjectStreams encodes the fourth object
            // of stream 12.
            if (val < 0)
            {
                // Object stored in an object stream.
                val = -val;
                entryIndex = (byte)(val & 0xFF);
                val >>= 8;
                entryType = 2;
            }

            encodedWindow.WriteByte(entryType);
            ConvertValueToPrimitiveByteArray(val, numberBuffer);
            encodedWindow.Write(numberBuffer, 0, numberOfBytes);
            encodedWindow.WriteByte(entryIndex);
        }

        PdfCosStream streamObject = new PdfCosStream();
        objectOutput.NextObjectNumber = streamObject.AssignNumber(objectOutput, objectOutput.NextObjectNumber);
        streamObject.InternalStream = Filter.Encode(encodedWindow);
        streamObject[PdfNames.Filter] = PdfNames.FlateDecode;
        streamObject[PdfNames.Type] = PdfNames.XRef;
        // W records the three field widths. Index declares one run starting at 0 and covering the
        // whole table.
        streamObject[PdfNames.W] = new PdfCosArray(new[] { 1d, numberOfBytes, 1d });

        var sizeArr = new PdfCosArray();
        sizeArr.Add(new PdfCosNumber(0));
        sizeArr.Add(new PdfCosNumber(objectOutput.IndirectReferenceEntries.Length));
        streamObject[PdfNames.Index] = sizeArr;

        if (_info != null)
        {
            streamObject[PdfNames.Info] = _info;
        }

        return streamObject;
    }

    /// <summary>
    /// The width comes from the largest slot value, and only runs of non-zero slots are encoded,
    /// each listed in Index as first number and count. Every row is a type 1 offset with 0 in the
    /// last field, and no row is written for object 0.
    /// </summary>
    private PdfCosStream CreateIncrementalCrossReferenceStream(CosObjectOutput objectOutput)
    {
        long maxEntry = objectOutput.IndirectReferenceEntries[0];
        for (int i = 1; i < objectOutput.IndirectReferenceEntries.Length; ++i)
        {
            if (objectOutput.IndirectReferenceEntries[i] > maxEntry)
            {
                maxEntry = objectOutput.IndirectReferenceEntries[i];
            }
        }

        int numberOfBytes = 0;
        while (maxEntry > 0)
        {
            numberOfBytes++;
            maxEntry = maxEntry >> 8;
        }

        byte[] numberBuffer = new byte[numberOfBytes];

        PdfCosArray indexManifest = new PdfCosArray();

        PdfBlockStream encodedWindow = new PdfBlockStream();

        for (int i = 1; i < objectOutput.IndirectReferenceEntries.Length; ++i)
        {
            if (objectOutput.IndirectReferenceEntries[i] != 0)
            {
                int count = 0;
                int next = i;
                while (next < objectOutput.IndirectReferenceEntries.Length && objectOutput.IndirectReferenceEntries[next] != 0)
                {
                    count++;
                    next++;
                }

                indexManifest.Add(new PdfCosNumber(i));
                indexManifest.Add(new PdfCosNumber(count));

                next = i;
                while (next < i + count)
                {
                    encodedWindow.WriteByte(1);
                    long val = objectOutput.IndirectReferenceEntries[next];
                    ConvertValueToPrimitiveByteArray(val, numberBuffer);
                    encodedWindow.Write(numberBuffer, 0, numberOfBytes);
                    encodedWindow.WriteByte(0);
                    next++;
                }
                i += count;
            }
        }

        PdfCosStream streamObject = new PdfCosStream();
        objectOutput.NextObjectNumber = streamObject.AssignNumber(objectOutput, objectOutput.NextObjectNumber);
        streamObject.InternalStream = Filter.Encode(encodedWindow);
        streamObject[PdfNames.Filter] = PdfNames.FlateDecode;
        streamObject[PdfNames.Type] = PdfNames.XRef;
        streamObject[PdfNames.W] = new PdfCosArray(new[] { 1d, numberOfBytes, 1d });
        streamObject[PdfNames.Index] = indexManifest;

        if (_info != null)
        {
            streamObject[PdfNames.Info] = _info;
        }

        return streamObject;
    }

    /// <summary>
    /// Packs dictionaries and arrays into compressed object streams. For each object, a header pair
    /// records its number and its offset in the pending body, and its content is written without a
    /// number. Its slot becomes -((stream number &lt;&lt; 8) + index). Streams are numbered upward
    /// from objectStreamNumber.
    /// </summary>
    private List<PdfCosStream> CreateObjectStreams(CosObjectOutput objectOutput, List<PdfPartition> objects, ref long objectStreamNumber)
    {
        List<PdfCosStream> objectStreams = new List<PdfCosStream>();

        int historyCount = 0;

        PdfBlockStream pendingStream = new PdfBlockStream();

        CosObjectOutput section = new CosObjectOutput(this._keySeed.Next(), pendingStream, new PdfNullSecurityHandler(), false);
        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < objects.Count; ++i)
        {
            // First is set to the header length, so the offsets recorded here are relative to the
            // start of the body.
            sb.AppendFormat(StringResolver.GetString(486973), objects[i].Number, pendingStream.Position);
            var dictionary = objects[i] as PdfCosDictionaryContainer;
            if (dictionary != null)
            {
                dictionary.WriteContent(section, 0);
            }
            else
            {
                var array = objects[i] as PdfCosArrayContainer;
                if (array != null)
                {
                    array.WriteContent(section, 0);
                }
            }
            objectOutput.IndirectReferenceEntries[objects[i].Number] = -((objectStreamNumber << 8) + historyCount);

            historyCount++;
            // The count passes 255 on the 256th object, so indexes 0 to 255 fit the single byte
            // the cross-reference stream stores. The last object always closes a stream.
            if (historyCount > 255 || (i == objects.Count - 1))
            {
                PdfCosStream internalStream = new PdfCosStream();

                byte[] linesData = WinAnsiEncodingResolver.StandardWinEncoding.GetBytes(sb.ToString());

                PdfBlockStream prepend = new PdfBlockStream();
                FlateEncodingStream flateEncodingStream = new FlateEncodingStream(prepend);
                // Header and body are compressed together into one Flate stream, header first,
                // followed by the body rewound to its start.
                flateEncodingStream.Write(new MemoryStream(linesData));
                pendingStream.Position = 0;
                flateEncodingStream.Write(pendingStream);
                flateEncodingStream.Flush();

                internalStream.InternalStream = prepend;

                internalStream[PdfNames.Filter] = PdfNames.FlateDecode;
                internalStream[PdfNames.Type] = PdfNames.ObjStm;
                internalStream[PdfNames.N] = new PdfCosNumber(historyCount);
                internalStream[PdfNames.First] = new PdfCosNumber(sb.Length);

                // After numbering, objectStreamNumber advances, and the caller reads the final
                // value back through ref to size its entry table.
                internalStream.AssignObjectNumber(section, objectStreamNumber);
                objectStreams.Add(internalStream);

                // The body buffer, the count and the header text are reset for the next stream.
                pendingStream.SetLength(0);
                historyCount = 0;
                objectStreamNumber = objectStreamNumber + 1;

                sb.Remove(0, sb.Length);
            }
        }

        return objectStreams;
    }
    #endregion

}
