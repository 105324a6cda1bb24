/*
 * Validates a PDF document's object tree against PDF/A rules for the selected part and conformance
 * level, then saves it with PDF/A identification in its XMP metadata. The static Save entry points
 * create a formatter, run CheckCatalog and throw one PdfAAggregateException when any problem was
 * recorded; otherwise SelectDisk writes the identification values and the document is saved.
 * CheckCatalog runs the catalog-level checks, reads the output intents and then walks the page
 * tree, descending into annotations, resources, XObjects, fonts, graphics states, colour spaces,
 * patterns and shadings. Every check appends to the shared _exceptions list instead of throwing.
 * Colour checks depend on two profile flags that ReadOutputIntents sets, so the output intents
 * must be read before the pages are checked.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;


namespace MivaFen.Standards
{
    /// <summary>
    /// Each instance is tied to one PdfAFormat chosen at construction. Its collected exceptions,
    /// visited-XObject table and profile flags are instance state that every check reads or writes.
    /// </summary>
    public class PdfAFormatter : PdfStandardFormatter
    {
        /// <summary>
        /// XObjects already checked during the current CheckCatalog run. A shared XObject is
        /// validated once, under the resource path where it is first met, and re-entering a form
        /// through its own resources is prevented.
        /// </summary>
        private Dictionary<PdfCosDictionary, bool> _forms;
        /// <summary>
        /// Selects which format-specific rules run; most PDF/A-1b-only checks compare against it
        /// directly or through the format parameter passed down the walk.
        /// </summary>
        private PdfAFormat _format;
        /// <summary>
        /// Text inserted after "PDF/" in error messages, such as "pdfa-part2" for any part 2
        /// format.
        /// </summary>
        private string _fileIdentifier;
        /// <summary>
        /// Accumulates every problem found, so one run reports all violations together instead of
        /// stopping at the first.
        /// </summary>
        private List<PdfAException> _exceptions;
        /// <summary>
        /// Set by ReadOutputIntents when a GTS_PDFA1 intent carries a three-component destination
        /// profile; the RGB content and annotation colour checks consult it.
        /// </summary>
        private bool _accessedRgbOutputProfile;
        /// <summary>
        /// Set by ReadOutputIntents when a GTS_PDFA1 intent carries a four-component destination
        /// profile; the CMYK content checks consult it.
        /// </summary>
        private bool _accessedCmykOutputProfile;

        /// <summary>
        /// Only reachable through the public constructor, which chains here so the exception list
        /// exists before anything else is set.
        /// </summary>
        private PdfAFormatter()
        {
            _exceptions = new List<PdfAException>();
        }

        public PdfAFormatter(PdfAFormat format)
            : this()
        {
            _format = format;

            // Fallback text for any PdfAFormat value the switch does not list; the listed values
            // replace it with their part number.
            _fileIdentifier = "pdfa-part";

            // Each level of a part (a, b, u) shares one identifier, so messages name the part but
            // not the conformance letter.
            switch (format)
            {
                case (PdfAFormat.PdfA1b):
                    _fileIdentifier = "pdfa-part1";
                    break;
                case (PdfAFormat.PdfA2a):
                case (PdfAFormat.PdfA2b):
                case (PdfAFormat.PdfA2u):
                    _fileIdentifier = "pdfa-part2";
                    break;
                case (PdfAFormat.PdfA3a):
                case (PdfAFormat.PdfA3b):
                case (PdfAFormat.PdfA3u):
                    _fileIdentifier = "pdfa-part3";
                    break;
            }
            // Starts empty; CheckCatalog clears it again before each run.
            _forms = new Dictionary<PdfCosDictionary, bool>();
        }

        /// <summary>
        /// Opens the target with FileMode.Create, which creates the file or truncates an existing
        /// one, and with FileShare.Read so other readers can open it while writing goes on.
        /// </summary>
        public static void Save(PdfFixedDocument document, string fileName, PdfAFormat format)
        {
            // The using block disposes the stream whether the inner Save returns or throws,
            // including when it throws a PdfAAggregateException.
            using (FileStream fs = new FileStream(fileName, System.IO.FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
            {
                Save(document, fs, format);

                // Pushes any buffered bytes to disk before the handle is closed.
                fs.Flush();

                fs.Close();
            }
        }

        /// <summary>
        /// Checks, stamps and writes the document in a fixed order: the value from
        /// SortSolution().Next() is taken first, handed to FormatCondition before checking, and
        /// assigned to DeployLine only after all checks have passed. Nothing is written to the
        /// stream when a check fails.
        /// </summary>
        public static void Save(PdfFixedDocument document, Stream stream, PdfAFormat format)
        {
            // Read before the formatter exists; the same value is used again at both
            // FormatCondition and DeployLine.
            int conformityLevel = document.DisableSelection.SortSolution().Next();

            // A new formatter per call, so exceptions and visited XObjects from other calls cannot
            // leak into this result.
            var formatter = new PdfAFormatter(format);

            document.FormatCondition(conformityLevel);

            // TrueType embedding checks are always enabled on this path; only FindTemplate lets
            // the caller turn them off.
            formatter.CheckCatalog(document.CosDictionary, true);

            // if any exceptions are found, throw
            if (formatter._exceptions.Count > 0)
            {
                // The aggregate carries the list itself, holding every problem found across the
                // catalog, pages and resources.
                throw new PdfAAggregateException(PdfAError.InvalidPdfADocument,
                                                 "PDF/A compliance problems found",
                                                 formatter._exceptions);
            }

            // set hard coded values
            formatter.SelectDisk(document);

            // Set only after validation and SelectDisk, immediately before the document is
            // written.
            document.DeployLine = conformityLevel;
            document.Save(stream);
        }

        /// <summary>
        /// Instance-level entry used through the PdfStandardFormatter base; it checks without
        /// saving and lets the caller decide whether TrueType fonts must be embedded.
        /// </summary>
        internal override void FindTemplate(PdfFixedDocument file, bool checkTrueTypeFonts)
        {
            // The instance can be run more than once, and CheckCatalog does not clear the list
            // itself, so it is emptied here to keep earlier results out of this run.
            _exceptions.Clear();

            CheckCatalog(file.CosDictionary, checkTrueTypeFonts);

            // if any exceptions are found, throw
            if (_exceptions.Count > 0)
            {
                throw new PdfAAggregateException(PdfAError.InvalidPdfADocument,
                                                 "PDF/A compliance problems found",
                                                 _exceptions);
            }
        }

        /// <summary>
        /// Writes the PDF/A identification into the document's XMP metadata: the part digit and the
        /// conformance letter matching _format, for example "2" and "U" for PdfA2u.
        /// </summary>
        internal override void SelectDisk(PdfFixedDocument file)
        {
            // Set for every format, including any value the switch below does not list.
            file.XmpMetadata.BatchBuildDatabase = true;
            // A format missing from this switch leaves both identification values unchanged.
            switch (_format)
            {
                case PdfAFormat.PdfA1b:
                    file.XmpMetadata.OpenRegistry = "1";
                    file.XmpMetadata.DisconnectFile = "B";
                    break;
                case PdfAFormat.PdfA2a:
                    file.XmpMetadata.OpenRegistry = "2";
                    file.XmpMetadata.DisconnectFile = "A";
                    break;
                case PdfAFormat.PdfA2b:
                    file.XmpMetadata.OpenRegistry = "2";
                    file.XmpMetadata.DisconnectFile = "B";
                    break;
                case PdfAFormat.PdfA2u:
                    file.XmpMetadata.OpenRegistry = "2";
                    file.XmpMetadata.DisconnectFile = "U";
                    break;
                case PdfAFormat.PdfA3a:
                    file.XmpMetadata.OpenRegistry = "3";
                    file.XmpMetadata.DisconnectFile = "A";
                    break;
                case PdfAFormat.PdfA3b:
                    file.XmpMetadata.OpenRegistry = "3";
                    file.XmpMetadata.DisconnectFile = "B";
                    break;
                case PdfAFormat.PdfA3u:
                    file.XmpMetadata.OpenRegistry = "3";
                    file.XmpMetadata.DisconnectFile = "U";
                    break;
            }
        }


        /// <summary>
        /// Order matters: catalog checks first, then ReadOutputIntents, then the page walk, because
        /// page, annotation, colour space and shading checks read the profile flags the intents
        /// set.
        /// </summary>
        private void CheckCatalog(PdfCosDictionary document, bool checkTrueTypeFonts)
        {
            // Without this, XObjects seen in a previous run on this instance would be skipped as
            // already checked.
            _forms.Clear();

            // Attachments and optional content are only rejected for PDF/A-1b; the part 2 and 3
            // formats skip both checks.
            if (_format == PdfAFormat.PdfA1b)
            {
                CheckEmbeddedFiles(document, _fileIdentifier);
            }
            if (_format == PdfAFormat.PdfA1b)
            {
                CheckOptionalContent(document, _fileIdentifier);
            }

            // Runs for every format; the remaining catalog checks below also apply to all formats.
            CheckDocumentActions(document, _fileIdentifier);

            CheckMetadata(document, _fileIdentifier);

            CheckAcroForm(document, _fileIdentifier);

            // Resets and recomputes both profile flags for this document, so values from an
            // earlier run never carry over.
            ReadOutputIntents(document);

            // The page walk receives the format and identifier as parameters and passes them on to
            // every nested check.
            CheckPages(document, checkTrueTypeFonts, _format, _fileIdentifier);
        }


        /// <summary>
        /// Only a Names dictionary whose EmbeddedFiles entry is itself a dictionary is reported; a
        /// missing Names entry or any other value type passes.
        /// </summary>
        private void CheckEmbeddedFiles(PdfCosDictionary catalog, string file)
        {
            var names = catalog[PdfNames.Names] as PdfCosDictionary;
            if (names != null)
            {
                if (names[PdfNames.EmbeddedFiles] is PdfCosDictionary)
                {
                    _exceptions.Add(new PdfAException(PdfAError.DocumentAttachmentsAreNotAllowed,
                                                      "Document attachments are not allowed in PDF/" + file + "."));
                }
            }
        }

        private void CheckOptionalContent(PdfCosDictionary catalog, string file)
        {
            if (catalog[PdfNames.OCProperties] is PdfCosDictionary)
            {
                _exceptions.Add(new PdfAException(PdfAError.OptionalContentIsNotAllowed,
                                                  "Optional content is not allowed in PDF/" + file + "."));
            }
        }

        /// <summary>
        /// Reports a catalog-level AA dictionary and an OpenAction dictionary whose action type is
        /// forbidden; an OpenAction that is not a dictionary is not inspected.
        /// </summary>
        private void CheckDocumentActions(PdfCosDictionary catalog, string file)
        {
            if (catalog[PdfNames.AA] is PdfCosDictionary)
            {
                _exceptions.Add(new PdfAException(PdfAError.DocumentAdditionalActionsAreNotAllowed,
                                                  "Document additional actions are not allowed in PDF/" + file + "."));
            }

            var openAction = catalog[PdfNames.OpenAction] as PdfCosDictionary;
            if (openAction != null)
            {
                // A missing S entry yields an empty string, which IsForbiddenAction does not
                // match, so an untyped open action passes.
                string type = openAction.GetKeyValueAsString(PdfNames.S, "");

                if (IsForbiddenAction(type))
                {
                    _exceptions.Add(new PdfAException(
                                        PdfAError.DocumentOpenActionTypeIsNotAllowed,
                                        "Document open action type is not allowed in PDF/" + file + "."));
                }
            }
        }

        /// <summary>
        /// The entry must be a stream; both a missing Metadata entry and a non-stream value are
        /// reported the same way.
        /// </summary>
        private void CheckMetadata(PdfCosDictionary catalog, string file)
        {
            if (!(catalog[PdfNames.Metadata] is PdfCosStream))
            {
                _exceptions.Add(new PdfAException(PdfAError.DocumentMetadataIsMissing,
                                                  "Document metadata is missing in PDF/" + file + "."));
            }
        }

        private void CheckAcroForm(PdfCosDictionary catalog, string file)
        {
            var dictionary = catalog[PdfNames.AcroForm] as PdfCosDictionary;
            if (dictionary != null)
            {
                // Reports the form when ListCondition returns true for NeedAppearances, with false
                // as its second argument; a catalog without an AcroForm dictionary passes.
                if (dictionary.ListCondition(PdfNames.NeedAppearances, false))
                {
                    _exceptions.Add(new PdfAException(PdfAError.DocumentAcroFormNeedAppearancesKeyIsNotAllowed,
                        "Document acro form NeedAppearances is not allowed in PDF/" + file + "."));
                }
            }
        }

        /// <summary>
        /// Derives the two profile flags from the catalog's OutputIntents array. Entries that are
        /// not dictionaries, intents of another subtype and profiles that are not streams are all
        /// skipped, and several intents can set both flags.
        /// </summary>
        private void ReadOutputIntents(PdfCosDictionary catalog)
        {
            _accessedRgbOutputProfile = false;
            _accessedCmykOutputProfile = false;
            var outputIntents = catalog[PdfNames.OutputIntents] as PdfCosArray;
            if (outputIntents != null)
            {
                for (int i = 0; i < outputIntents.Length; i++)
                {
                    var intent = outputIntents[i] as PdfCosDictionary;
                    if (intent != null)
                    {
                        // Only GTS_PDFA1 intents count; intents of other subtypes never set a
                        // flag.
                        if (intent.GetKeyValueAsString(PdfNames.S, "") == PdfOutputIntentType.GTS_PDFA1)
                        {
                            var outputProfile = intent[PdfNames.DestOutputProfile] as PdfCosStream;
                            if (outputProfile != null)
                            {
                                // A missing N entry yields 0, which matches neither 3 nor 4, so
                                // that profile sets no flag.
                                int colorComponents = outputProfile.GetKeyValueAsInt(PdfNames.N, 0);
                                if (colorComponents == 3)
                                {
                                    // Three components mark the profile as RGB and four as CMYK;
                                    // any other count sets neither flag. The flags are reset at
                                    // the start of each read, so they only reflect this document.
                                    _accessedRgbOutputProfile = true;
                                }
                                if (colorComponents == 4)
                                {
                                    _accessedCmykOutputProfile = true;
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Starts the page walk; a document without a Pages dictionary or without a Kids array is
        /// checked for no page content at all.
        /// </summary>
        private void CheckPages(PdfCosDictionary file, bool checkTrueTypeFonts, PdfAFormat format, string host)
        {
            // The page tree is walked from the root Pages node; a Kids entry that has Kids of its
            // own is an intermediate node and its children are visited in turn.
            var pages = file[PdfNames.Pages] as PdfCosDictionary;
            if (pages != null)
            {
                // The counter advances for every leaf Kids entry, including entries that are not
                // dictionaries, so page numbers in messages keep their position among the leaf
                // entries of the tree and start at 0.
                int pageCount = 0;
                var kids = pages[PdfNames.Kids] as PdfCosArray;
                if (kids != null)
                {
                    CheckPageNodes(kids, ref pageCount, new HashSet<PdfCosDictionary> { pages }, checkTrueTypeFonts, format, host);
                }
            }
        }

        /// <summary>
        /// Walks one Kids array depth first. pageCount is passed by ref so numbering continues
        /// across recursion: for root Kids [A, node{Kids:[B, C]}, D], leaves A, B, C and D get
        /// numbers 0, 1, 2 and 3, and the intermediate node uses no number.
        /// </summary>
        private void CheckPageNodes(PdfCosArray kids, ref int pageCount, HashSet<PdfCosDictionary> visited, bool checkTrueTypeFonts, PdfAFormat format, string host)
        {
            for (int i = 0; i < kids.Length; i++)
            {
                var page = kids[i] as PdfCosDictionary;
                // Whether an entry counts as an intermediate node depends only on having a Kids
                // array; a dictionary with a Kids entry of another type is checked as a page.
                var childKids = page != null ? page[PdfNames.Kids] as PdfCosArray : null;
                if (childKids != null)
                {
                    // The visited set, seeded with the root Pages node, stops cycles in the tree;
                    // a node met a second time is skipped whole, and its leaves are neither
                    // checked nor counted again.
                    if (visited.Add(page))
                    {
                        CheckPageNodes(childKids, ref pageCount, visited, checkTrueTypeFonts, format, host);
                    }
                    // Intermediate nodes never advance the counter, so numbers count leaves only.
                    continue;
                }
                if (page != null)
                {
                    CheckPage(page, pageCount, checkTrueTypeFonts, format, host);
                }
                // Advances even for an entry that was not a dictionary, so later pages keep their
                // place in the numbering.
                pageCount++;
            }
        }

        /// <summary>
        /// Checks one leaf page: annotations first, then (PDF/A-1b only) the page group, then the
        /// content streams, then the page resources under the prefix "Page N".
        /// </summary>
        private void CheckPage(PdfCosDictionary page, int pageNumber, bool checkTrueTypeFonts, PdfAFormat format, string host)
        {
            CheckAnnotations(page, pageNumber, checkTrueTypeFonts, format, host);

            if (format == PdfAFormat.PdfA1b)
            {
                CheckPageGroup(page, pageNumber, host);
            }

            CheckPageContents(page, pageNumber, host);

            var resources = page[PdfNames.Resources] as PdfCosDictionary;

            // The prefix becomes the start of every resource path in messages, for example "Page
            // 0/F1" for a font named F1 on the first page.
            CheckResources(resources, "Page " + pageNumber.ToString(), checkTrueTypeFonts, format, host);
        }

        /// <summary>
        /// A page group whose S entry is not Transparency, or a page without a Group dictionary,
        /// passes.
        /// </summary>
        private void CheckPageGroup(PdfCosDictionary page, int pageNumber, string file)
        {
            var group = page[PdfNames.Group] as PdfCosDictionary;
            if (group != null)
            {
                if (group.GetKeyValueAsString(PdfNames.S, "") == PdfTransparencyGroup.Transparency)
                {
                    _exceptions.Add(new PdfAException(PdfAError.XObjectTransparencyGroupIsNotAllowed,
                                                      "Page " + pageNumber.ToString() +
                                                      " group is a transparency group, it is not allowed in PDF/" + file + "."));
                }
            }
        }

        /// <summary>
        /// Parses the page's content streams to learn whether they use RGB or CMYK colour, and
        /// reports that use when the document read no output profile of either kind.
        /// </summary>
        private void CheckPageContents(PdfCosDictionary page, int pageNumber, string file)
        {
            var contents = page[PdfNames.Contents] as PdfCosArray;
            PdfCosStream contentsStream;

            // Contents may be an array of streams or a single stream. A single stream is wrapped
            // in a temporary array so one loop handles both; with no Contents the array stays
            // empty and the page passes.
            if (contents == null)
            {
                contents = new PdfCosArray();
                contentsStream = page[PdfNames.Contents] as PdfCosStream;
                if (contentsStream != null)
                {
                    contents.Add(contentsStream);
                }
            }

            bool hasRgb = false;
            bool hasCmyk = false;
            // Constructed with two null arguments, and given the page as Context so resources
            // referenced from the content can be looked up on it.
            var processor = new MethodStack(null, null);
            processor.Context = page;
            // Shared across all streams of the page, so a stream already parsed through an earlier
            // one is handed in as already processed.
            var processedStreams = new HashSet<PdfCosDictionary>();

            for (int i = 0; i < contents.Length; i++)
            {
                var contentsStore = contents[i] as PdfCosStream;

                if (contentsStore != null)
                {
                    processor.ParseContent(contentsStore.DecodedStream, false, false, processedStreams);
                }

                // The two processor flags are read after each stream and combined with OR, so once
                // any stream sets one, it stays set for the page.
                hasRgb = hasRgb || processor.ToggleXmlFile;
                hasCmyk = hasCmyk || processor.UnregisterFunction;
            }

            // Called once, after every stream of the page has been parsed.
            processor.HandleEndParsing();

            // Raised when the page uses either colour kind and neither profile flag is set; with
            // any profile read, this check stays silent, for example a page using only RGB in a
            // document with just a four-component profile.
            if ((hasRgb | hasCmyk) && !_accessedRgbOutputProfile && !_accessedCmykOutputProfile)
            {
                _exceptions.Add(new PdfAException(PdfAError.RgbCmykMixIsNotAllowed,
                                                  "Page " + pageNumber.ToString() + ": RGB and CMYK colors are mixed in graphic streams."));
            }
        }


        /// <summary>
        /// Runs the general checks on each entry of the page's Annots array and the extra widget
        /// checks on entries whose Subtype is Widget.
        /// </summary>
        private void CheckAnnotations(PdfCosDictionary catalog, int page, bool checkTrueTypeFonts, PdfAFormat format, string host)
        {
            // With null as its second argument, a page without annotations gives null and the loop
            // is skipped.
            var annotations = catalog.OpenStore(PdfNames.Annots, null);

            if (annotations != null)
            {
                for (int i = 0; i < annotations.Length; i++)
                {
                    var annotation = annotations[i] as PdfCosDictionary;
                    string subType = annotation.GetKeyValueAsString(PdfNames.Subtype, "");

                    CheckAnnotation(annotation, page, i, checkTrueTypeFonts, format, host);

                    // Widget checks run after the general annotation checks, so one widget can
                    // report from both.
                    if (subType == PdfAnnotationType.Widget)
                    {
                        CheckWidget(annotation, page, i, format, host);
                    }
                }
            }
        }

        /// <summary>
        /// Checks one annotation's type, actions, opacity, flags, colours and appearance
        /// dictionary. Messages identify it by page number and its index in Annots; the appearance
        /// checks can return early, skipping the later appearance steps.
        /// </summary>
        private void CheckAnnotation(PdfCosDictionary annotation, int page, int annot, bool checkTrueTypeFonts, PdfAFormat format, string file)
        {
            string type = annotation.GetKeyValueAsString(PdfNames.Subtype, "");

            // An annotation without a Subtype reads as an empty string, which matches no allowed
            // type and is reported.
            bool allowedType = type == PdfAnnotationType.Text ||
                type == PdfAnnotationType.Link ||
                type == PdfAnnotationType.FreeText ||
                type == PdfAnnotationType.Line ||
                type == PdfAnnotationType.Square ||
                type == PdfAnnotationType.Circle ||
                type == PdfAnnotationType.Highlight ||
                type == PdfAnnotationType.Underline ||
                type == PdfAnnotationType.Squiggly ||
                type == PdfAnnotationType.StrikeOut ||
                type == PdfAnnotationType.Stamp ||
                type == PdfAnnotationType.Ink ||
                type == PdfAnnotationType.Popup ||
                type == PdfAnnotationType.Widget ||
                type == PdfAnnotationType.PrinterMark ||
                type == PdfAnnotationType.TrapNet;

            if (!allowedType)
            {
                _exceptions.Add(new PdfAException(PdfAError.AnnotationTypeIsNotAllowed,
                                                  "Page " + page.ToString() + ": Annotation(" + annot.ToString() + ") type " + type +
                                                  " is not allowed in PDF/" + file + "."));
            }

            // Reported with an empty message, unlike the other annotation problems, which name the
            // page and index.
            if ((annotation[PdfNames.AA] is PdfCosDictionary))
            {
                _exceptions.Add(new PdfAException(PdfAError.AnnotationAdditionalActionsAreNotAllowed, ""));
            }

            // Only an A entry that is a dictionary is checked; the action type is tested with the
            // same list used for the document open action.
            var action = annotation[PdfNames.A] as PdfCosDictionary;
            string actionType;
            if (action != null)
            {
                actionType = action.GetKeyValueAsString(PdfNames.S, "");
                if (IsForbiddenAction(actionType))
                {
                    _exceptions.Add(new PdfAException(PdfAError.AnnotationActionTypeIsNotAllowed,
                                                      "Page " + page.ToString() + ": Annotation(" + annot.ToString() + ") action type " +
                                                      actionType + " is not allowed in PDF/" + file + "."));
                }
            }

            // Opacity is checked only for PDF/A-1b. A missing CA reads as 1.0 and passes; for
            // example CA 0.5 is reported.
            if (format == PdfAFormat.PdfA1b)
            {
                double opacity = annotation.GetKeyValueAsDouble(PdfNames.CA, 1.0);

                if (opacity < 1.0)
                {
                    _exceptions.Add(new PdfAException(PdfAError.AnnotationOpacityIsNotAllowed,
                                                      "Page " + page.ToString() + ": Annotation(" + annot.ToString() + ") opacity must be 1.0" +
                                                      " in PDF/" + file + "."));
                }
            }

            // A missing F entry is reported and no flag bits are tested; when F is present, its
            // bits are checked one by one below.
            if (annotation[PdfNames.F] == null)
            {
                _exceptions.Add(new PdfAException(PdfAError.AnnotationFKeyIsMissing,
                                                  "Page " + page.ToString() + ": Annotation(" + annot.ToString() + ") F key is missing" +
                                                  " in PDF/" + file + "."));
            }
            else
            {
                // Bits 1, 2 and 4 are the invisible, hidden and print flags, 8 and 16 noZoom and
                // noRotate. For example F = 4 passes for a Link, but for a Text annotation lacks 8
                // and 16 and adds two exceptions; F = 28 (4 + 8 + 16) passes.
                int flags = annotation.GetKeyValueAsInt(PdfNames.F, 0);
                if ((flags & 1) == 1)
                {
                    _exceptions.Add(new PdfAException(PdfAError.AnnotationIsNotVisible,
                                                      "Page " + page.ToString() + ": Annotation(" + annot.ToString() +
                                                      ") invisible flag is set in PDF/" + file + "."));
                }

                if ((flags & 2) == 2)
                {
                    _exceptions.Add(new PdfAException(PdfAError.AnnotationIsHidden,
                                                      "Page " + page.ToString() + ": Annotation(" + annot.ToString() +
                                                      ") hidden flag is set in PDF/" + file + "."));
                }

                // Every annotation type needs the print bit; F = 0 is reported here.
                if ((flags & 4) == 0) //should print bit is false
                {
                    _exceptions.Add(new PdfAException(PdfAError.AnnotationIsNotPrintable,
                                                      "Page " + page.ToString() + ": Annotation(" + annot.ToString() +
                                                      ") should print flag is not set in PDF/" + file + "."));
                }

                // The noZoom and noRotate requirements apply to Text annotations only.
                if (type == PdfAnnotationType.Text)
                {
                    if ((flags & 8) == 0)
                    {
                        _exceptions.Add(new PdfAException(PdfAError.TextAnnotationCanBeZoomed,
                                                          "Page " + page.ToString() + ": Annotation(" + annot.ToString() +
                                                          ") zoom must be off by setting noZoom flag in PDF/" + file + "."));
                    }

                    if ((flags & 16) == 0)
                    {
                        _exceptions.Add(new PdfAException(PdfAError.TextAnnotationCanBeRotated,
                                                          "Page " + page.ToString() + ": Annotation(" + annot.ToString() +
                                                          ") rotation must be off by setting noRotate flag in PDF/" + file + "."));
                    }
                }
            }

            // The C colour passes only as a three-element array while a three-component profile
            // was read. For example C [1 0 0] with only a CMYK profile is reported, as is a
            // four-element array; a C value that is not an array leaves rgbColor true and passes.
            if (annotation[PdfNames.C] != null)
            {
                bool rgbColor = true;
                var rColor = annotation[PdfNames.C] as PdfCosArray;
                if (rColor != null)
                {
                    // The second part of the condition only applies when the length is 3, so a
                    // wrong length is reported whatever profiles were read.
                    if (rColor.Length != 3 || (rColor.Length == 3 && !_accessedRgbOutputProfile))
                    {
                        rgbColor = false;
                    }
                }

                if (!rgbColor)
                {
                    _exceptions.Add(new PdfAException(PdfAError.AnnotationColorIsNotRgb,
                                                      "Page " + page.ToString() + ": Annotation(" + annot.ToString() +
                                                      ") color is not rgb color in PDF/" + file + "."));
                }
            }

            // Same rule as for C, applied to the interior colour IC.
            if (annotation[PdfNames.IC] != null)
            {
                bool rgbInteriorColor = true;
                var icColor = annotation[PdfNames.IC] as PdfCosArray;
                if (icColor != null)
                {
                    if (icColor.Length != 3 || (icColor.Length == 3 && !_accessedRgbOutputProfile))
                    {
                        rgbInteriorColor = false;
                    }
                }

                if (!rgbInteriorColor)
                {
                    _exceptions.Add(new PdfAException(PdfAError.AnnotationInteriorColorIsNotRgb,
                                                      "Page " + page.ToString() + ": Annotation(" + annot.ToString() +
                                                      ") interior color is not rgb color in PDF/" + file + "."));
                }
            }

            // Annotations without an AP dictionary skip all appearance checks here; widgets still
            // get their own appearance check in CheckWidget.
            var appearanceStreams = annotation[PdfNames.AP] as PdfCosDictionary;
            if (appearanceStreams != null)
            {
                // Without an N entry nothing else in AP is checked.
                if (appearanceStreams[PdfNames.N] == null)
                {
                    _exceptions.Add(new PdfAException(PdfAError.AnnotationNormalAppearanceIsMissing,
                                                      "Page " + page.ToString() + ": Annotation(" + annot.ToString() +
                                                      ") N entry must be presented in Ap dictionary" +
                                                      " in PDF/" + file + "."));
                    return;
                }

                // Any extra entries such as D or R are reported, but checking continues with N.
                if (appearanceStreams.Count != 1)
                {
                    _exceptions.Add(new PdfAException(PdfAError.AnnotationAppearancesAreNotAllowed,
                                                      "Page " + page.ToString() + ": Annotation(" + annot.ToString() +
                                                      ") only N entry should present in Ap dictionary" +
                                                      " in PDF/" + file + "."));
                }

                // N must be a dictionary (a stream or a state subdictionary); any other value is
                // reported and ends the checks.
                var appearanceStreamsN = appearanceStreams[PdfNames.N] as PdfCosDictionary;

                if (appearanceStreamsN == null)
                {
                    _exceptions.Add(new PdfAException(PdfAError.AnnotationNormalAppearanceIsMissing,
                                                      "Page " + page.ToString() + ": Annotation(" + annot.ToString() +
                                                      ") N entry must be presented in Ap dictionary" +
                                                      " in PDF/" + file + "."));
                    return;
                }

                // An N carrying BBox is handled as one appearance stream, and only its resources
                // are checked.
                if (appearanceStreamsN[PdfNames.BBox] != null) //N is stream
                {
                    var resourcesN = appearanceStreamsN[PdfNames.Resources] as PdfCosDictionary;
                    CheckResources(resourcesN,
                                   "Page " + page.ToString() + ": Annotation(" + annot.ToString(), checkTrueTypeFonts, format, file);
                    return;
                }

                // Otherwise N is treated as a subdictionary of appearance states; every state
                // entry must be a stream, and each stream's resources are checked under the same
                // annotation prefix.
                foreach (string key in appearanceStreamsN.Keys)
                {
                    var appearanceStreamsNN = appearanceStreamsN[key] as PdfCosStream;

                    if (appearanceStreamsNN == null)
                    {
                        _exceptions.Add(new PdfAException(PdfAError.AnnotationAppearanceIsInvalid,
                                                          "Page " + page.ToString() + ": Annotation(" + annot.ToString() +
                                                          ") appearance stream is not a stream object" +
                                                          " in PDF/" + file + "."));
                    }
                    else
                    {
                        var resourcesNN = appearanceStreamsNN[PdfNames.Resources] as PdfCosDictionary;
                        CheckResources(resourcesNN,
                                       "Page " + page.ToString() + ": Annotation(" + annot.ToString(), checkTrueTypeFonts, format, file);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the widget-only rules: no A action, a non-empty AP dictionary, and no AA dictionary
        /// on any ancestor field.
        /// </summary>
        private void CheckWidget(PdfCosDictionary annotation, int page, int annot, PdfAFormat format, string file)
        {
            if (annotation[PdfNames.A] is PdfCosDictionary)
            {
                _exceptions.Add(new PdfAException(PdfAError.FieldWidgetActionIsNotAllowed,
                                                  "Page " + page.ToString() + ": Annotation(" + annot.ToString() +
                                                  ") is a form widget but has action in it in PDF/" + file + "."));
            }

            var appearanceStreams = annotation[PdfNames.AP] as PdfCosDictionary;
            // Both a missing AP and an AP with no entries count as missing.
            if ((appearanceStreams == null) || (appearanceStreams.Count == 0))
            {
                _exceptions.Add(new PdfAException(PdfAError.FieldWidgetAppearanceIsMissing,
                                                  "Page " + page.ToString() + ": Annotation(" + annot.ToString() +
                                                  ") is a form widget but has no appearance in it in PDF/" + file + "."));
            }

            // Climbs the Parent chain of the field hierarchy, checking every ancestor for an AA
            // dictionary.
            var parent = annotation[PdfNames.Parent] as PdfCosDictionary;
            var visitedParents = new HashSet<PdfCosDictionary>();
            // The visited set ends the climb if a Parent entry leads back to a field already seen,
            // so a cyclic chain cannot loop forever.
            while (parent != null && visitedParents.Add(parent))
            {
                // Each ancestor with AA adds its own exception, so two such ancestors give two
                // reports for one widget.
                if (parent[PdfNames.AA] as PdfCosDictionary != null)
                {
                    _exceptions.Add(new PdfAException(PdfAError.FieldAdditionalActionsAreNotAllowed,
                                                      "Page " + page.ToString() + ": Annotation(" + annot.ToString() +
                                                      ") is a form widget but has additional action in it in PDF/" + file + "."));
                }
                parent = parent[PdfNames.Parent] as PdfCosDictionary;
            }
        }


        /// <summary>
        /// Fans one resource dictionary out to the per-category checks in a fixed order. It is
        /// re-entered from XObjects, tiling patterns and appearance streams, which is how nested
        /// resources are reached; a null dictionary is a no-op.
        /// </summary>
        private void CheckResources(PdfCosDictionary resources, string name, bool checkTrueTypeFonts, PdfAFormat format, string file)
        {
            if (resources == null)
            {
                return;
            }

            // XObjects
            var xObjectResources = resources[PdfNames.XObject] as PdfCosDictionary;
            if (xObjectResources != null)
            {
                CheckXObjects(xObjectResources, name, checkTrueTypeFonts, format, file);
            }

            // fonts
            var fonts = resources[PdfNames.Font] as PdfCosDictionary;
            if (fonts != null)
            {
                CheckFonts(fonts, name, checkTrueTypeFonts, file);
            }

            // ExtGState
            var extGStates = resources[PdfNames.ExtGState] as PdfCosDictionary;
            if (extGStates != null)
            {
                CheckExtGStates(extGStates, name, format, file);
            }

            // ColorSpace
            var colorSpaces = resources[PdfNames.ColorSpace] as PdfCosDictionary;
            if (colorSpaces != null)
            {
                CheckColorSpaces(colorSpaces, name, file);
            }

            // Pattern
            var patterns = resources[PdfNames.Pattern] as PdfCosDictionary;
            if (patterns != null)
            {
                CheckPatterns(patterns, name, checkTrueTypeFonts, format, file);
            }

            // Shading
            var shadings = resources[PdfNames.Shading] as PdfCosDictionary;
            if (shadings != null)
            {
                CheckShadings(shadings, name);
            }
        }

        /// <summary>
        /// Checks each XObject in the dictionary whose entry is not yet in _forms, with messages
        /// naming the path name + "/" + key. Nested resources are checked with the same name,
        /// without the key.
        /// </summary>
        private void CheckXObjects(PdfCosDictionary xObjects, string name, bool checkTrueTypeFonts, PdfAFormat format, string file)
        {
            foreach (string key in xObjects.Keys)
            {
                var xObject = xObjects[key] as PdfCosStream;
                // A form XObject shared by several pages or resources is checked only where it is
                // first met during this run.
                if (!_forms.ContainsKey(xObject))
                {
                    if (format == PdfAFormat.PdfA1b)
                    {
                        CheckXObjectTransparency(xObject, name + "/" + key, file);
                    }
                    string xObjectType = xObject.GetKeyValueAsString(PdfNames.Subtype, "");

                    if (xObjectType == PdfSubType.Image)
                    {
                        CheckImage(xObject, name + "/" + key, file);
                    }
                    if (xObjectType == PdfSubType.Form)
                    {
                        CheckFormXObject(xObject, name + "/" + key, file);
                    }
                    if (xObjectType == PdfSubType.PostScript)
                    {
                        _exceptions.Add(new PdfAException(PdfAError.PostScriptFormXObjectIsNotAllowed,
                                                          name + "/" + key + " form XObject Subtype PS is not allowed in PDF/" + file + "."));
                    }
                    // Marked before its resources are visited, so a form that reaches itself
                    // through its own resources is not entered again.
                    _forms[xObject] = true;

                    var resources = xObject[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        CheckResources(resources, name, checkTrueTypeFonts, format, file);
                    }
                }
            }
        }

        /// <summary>
        /// PDF/A-1b only: reports a soft mask and a transparency group on an XObject.
        /// </summary>
        private void CheckXObjectTransparency(PdfCosStream xObject, string name, string file)
        {
            // A missing SMask reads as the name None and passes; any other value is reported.
            if (xObject.GetKeyValueAsString(PdfNames.SMask, PdfNames.None.Value) != PdfNames.None.Value)
            {
                _exceptions.Add(new PdfAException(PdfAError.XObjectSoftMaskIsNotAllowed,
                                                  name + " XObject is attached with wrong blend mode" +
                                                  " in PDF/" + file + "."));
            }

            var dictionary = xObject[PdfNames.Group] as PdfCosDictionary;
            if (dictionary != null)
            {
                if (dictionary.GetKeyValueAsString(PdfNames.S, "") == PdfTransparencyGroup.Transparency)
                {
                    _exceptions.Add(new PdfAException(PdfAError.XObjectTransparencyGroupIsNotAllowed,
                                                      name + " XObject is a transparency group but attached without metadata" +
                                                      " in " + file + "."));
                }
            }
        }

        /// <summary>
        /// Checks an image XObject for the forbidden Alternates and OPI keys, a true Interpolate,
        /// and a rendering intent outside the four standard ones.
        /// </summary>
        private void CheckImage(PdfCosStream xObject, string name, string file)
        {
            if (xObject[PdfNames.Alternates] != null)
            {
                _exceptions.Add(new PdfAException(PdfAError.ImageAlternatesKeyIsNotAllowed,
                                                  name + " XObject has Alternates key, it is forbidden in PDF/" + file + "."));
            }

            if (xObject[PdfNames.OPI] != null)
            {
                _exceptions.Add(new PdfAException(PdfAError.ImageOPIKeyIsNotAllowed,
                                                  name + " XObject has OPI key, it is forbidden in " + file + "."));
            }

            // Reports the image when ListCondition returns true for Interpolate, with false as its
            // second argument.
            if (xObject.ListCondition(PdfNames.Interpolate, false))
            {
                _exceptions.Add(new PdfAException(PdfAError.ImageInterpolateKeyIsNotAllowed,
                                                  name + " XObject has Interpolate key with true value, it is forbidden in " + file + "."));
            }

            // A missing Intent defaults to RelativeColorimetric; AbsoluteColorimetric, Saturation
            // and Perceptual also pass, and any other value, for example an unknown name, is
            // reported.
            string intent = xObject.GetKeyValueAsString(PdfNames.Intent, PdfRenderingIntent.RelativeColorimetric);
            if (intent != PdfRenderingIntent.RelativeColorimetric)
            {
                if (intent != PdfRenderingIntent.AbsoluteColorimetric &&
                    intent != PdfRenderingIntent.Saturation &&
                    intent != PdfRenderingIntent.Perceptual
                    )
                {
                    _exceptions.Add(new PdfAException(PdfAError.ImageRenderingIntentIsNotAllowed,
                                                      name + " XObject metadata has wrong intent key (not a PDF name)" +
                                                      " in PDF/" + file + "."));
                }
            }
        }

        /// <summary>
        /// A form XObject is reported for each of OPI, Subtype2, PS and Ref that is present,
        /// whatever its value.
        /// </summary>
        private void CheckFormXObject(PdfCosStream xObject, string name, string file)
        {
            if (xObject[PdfNames.OPI] != null)
            {
                _exceptions.Add(new PdfAException(PdfAError.XObjectOPIKeyIsNotAllowed,
                                                  name + " form XObject has OPI key, it is forbidden in PDF/" + file + "."));
            }

            if (xObject[PdfNames.Subtype2] != null)
            {
                _exceptions.Add(new PdfAException(PdfAError.XObjectSubtype2KeyIsNotAllowed,
                                                  name + " form XObject has Subtype2 key, it is forbidden in PDF/" + file + "."));
            }

            if (xObject[PdfNames.PS] != null)
            {
                _exceptions.Add(new PdfAException(PdfAError.XObjectPSKeyIsNotAllowed,
                                                  name + " form XObject has PS key, it is forbidden in PDF/" + file + "."));
            }

            if (xObject[PdfNames.Ref] != null)
            {
                _exceptions.Add(new PdfAException(PdfAError.XObjectRefKeyIsNotAllowed,
                                                  name + " form XObject has Ref key, it is forbidden in PDF/" + file + "."));
            }
        }

        /// <summary>
        /// Each font is checked under the path name + "/" + key, for example "Page 0/F1".
        /// </summary>
        private void CheckFonts(PdfCosDictionary fonts, string name, bool checkTrueTypeFonts, string file)
        {
            foreach (string key in fonts.Keys)
            {
                PdfCosDictionary font = fonts[key] as PdfCosDictionary;
                CheckFont(font, name + "/" + key, checkTrueTypeFonts, file);
            }
        }

        /// <summary>
        /// Decides whether a font program is embedded by looking for FontFile, FontFile2 or
        /// FontFile3 streams in its descriptor, using the first descendant font's descriptor when
        /// the font has none of its own.
        /// </summary>
        private void CheckFont(PdfCosDictionary font, string name, bool checkTrueTypeFonts, string file)
        {
            var descriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;

            // Composite fonts keep their descriptor in the first DescendantFonts entry; from here
            // on, font refers to that descendant.
            if (descriptor == null)
            {
                var descendants = font[PdfNames.DescendantFonts] as PdfCosArray;
                if (descendants != null)
                {
                    font = descendants[0] as PdfCosDictionary;
                    if (font != null)
                    {
                        descriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }
            // A font without any descriptor, even after the descendant lookup, is reported as a
            // standard PDF font and checked no further.
            if (descriptor == null)
            {
                _exceptions.Add(new PdfAException(PdfAError.StandardPdfFontIsNotAllowed,
                                                  name + " font is a standard PDF font, it is not allowed in PDF/" + file + "."));
                return;
            }

            // Each flag is true only when the entry is a stream object.
            bool hasSubtype1 = descriptor[PdfNames.FontFile] is PdfCosStream;
            bool hasSubtype2 = descriptor[PdfNames.FontFile2] is PdfCosStream;
            bool hasSubtype3 = descriptor[PdfNames.FontFile3] is PdfCosStream;

            string fontType = font.GetKeyValueAsString(PdfNames.Subtype, "");

            if (fontType == PdfFontType.Type1 && !hasSubtype3 && !hasSubtype1)
            {
                _exceptions.Add(new PdfAException(PdfAError.Type1FontIsNotEmbedded,
                                                  name + " font is not embedded Type1 font in PDF/" + file + "."));
            }
            // Covers MMType1 and TrueType fonts; the report is made only when checkTrueTypeFonts
            // is true, so FindTemplate callers can turn it off.
            if ((fontType == PdfFontType.MMType1 || fontType == PdfFontType.TrueType) && !hasSubtype2)
            {
                if (checkTrueTypeFonts)
                {
                    _exceptions.Add(new PdfAException(PdfAError.TrueTypeFontIsNotEmbedded,
                                                      name + " font is not embedded TrueType font in PDF/" + file + "."));
                }
            }
            // A Type0 font is reported when FontFile3 is not a stream.
            if (fontType == PdfFontType.Type0 && !hasSubtype3)
            {
                _exceptions.Add(new PdfAException(PdfAError.Type0FontIsNotEmbedded,
                                                  name + " font is not embedded Type0 font in PDF/" + file + "."));
            }
        }

        /// <summary>
        /// Each graphics state is checked under the path name + "/" + key.
        /// </summary>
        private void CheckExtGStates(PdfCosDictionary extGStates, string name, PdfAFormat format, string file)
        {
            foreach (string key in extGStates.Keys)
            {
                var extGState = extGStates[key] as PdfCosDictionary;
                CheckExtGState(extGState, name + "/" + key, format, file);
            }
        }

        /// <summary>
        /// Checks one graphics state. TR, TR2 and RI are checked for every format; soft mask, blend
        /// mode and the CA and ca alpha keys are checked only for PDF/A-1b.
        /// </summary>
        private void CheckExtGState(PdfCosDictionary state, string name, PdfAFormat format, string file)
        {
            if (state[PdfNames.TR] != null)
            {
                _exceptions.Add(new PdfAException(PdfAError.ExtendedGraphicStateTRKeyIsNotAllowed,
                                                  name + " extGState TR key is not allowed in PDF/" + file + "."));
            }

            // A missing TR2 reads as Default and passes; any other value is reported.
            if (state.GetKeyValueAsString(PdfNames.TR2, PdfNames.Default.Value) != PdfNames.Default.Value)
            {
                _exceptions.Add(new PdfAException(PdfAError.ExtendedGraphicStateTR2KeyIsNotAllowed,
                                                  name + " extGState TR2 key is not allowed in PDF/" + file + "."));
            }
            // Uses the same four accepted rendering intents as CheckImage, and a missing RI
            // defaults to RelativeColorimetric.
            string intent = state.GetKeyValueAsString(PdfNames.RI, PdfRenderingIntent.RelativeColorimetric);
            if (intent != PdfRenderingIntent.RelativeColorimetric)
            {
                if (intent != PdfRenderingIntent.AbsoluteColorimetric &&
                    intent != PdfRenderingIntent.Saturation && intent != PdfRenderingIntent.Perceptual)
                {
                    _exceptions.Add(new PdfAException(
                                        PdfAError.ExtendedGraphicStateRenderingIntentIsNotAllowed,
                                        name + " extGState RI key is not a PDF name: " + intent +
                                        " in PDF/" + file + "."));
                }
            }

            // In PDF/A-1b any CA or ca key is reported whatever its value, so even CA 1.0 is
            // reported; a missing SMask passes.
            if (format == PdfAFormat.PdfA1b)
            {
                if (state.GetKeyValueAsString(PdfNames.SMask, PdfNames.None.Value) != PdfNames.None.Value)
                {
                    _exceptions.Add(new PdfAException(PdfAError.ExtendedGraphicStateSoftMaskIsNotAllowed,
                                                      name + " extGState/SMask key is not allowed in PDF/" + file + "."));
                }

                // A missing BM defaults to Normal; only Normal and Compatible are accepted.
                string blendMode = state.GetKeyValueAsString(PdfNames.BM, PdfBlending.Normal);

                if (blendMode != PdfBlending.Normal)
                {
                    if (blendMode != PdfBlending.Compatible)
                    {
                        _exceptions.Add(new PdfAException(PdfAError.ExtendedGraphicStateBlendModeIsNotAllowed,
                                                          name + " extGState BM key value is not allowed: " + blendMode +
                                                          " in PDF/" + file + "."));
                    }
                }

                if (state[PdfNames.CA] != null)
                {
                    _exceptions.Add(new PdfAException(PdfAError.ExtendedGraphicStateAlphaChannelIsNotAllowed,
                                                      name + " extGState CA key is not allowed in PDF/" + file + "."));
                }

                if (state[PdfNames.ca] != null)
                {
                    _exceptions.Add(new PdfAException(PdfAError.ExtendedGraphicStateAlphaChannelIsNotAllowed,
                                                      name + " extGState ca key is not allowed in PDF/" + file + "."));
                }
            }
        }

        /// <summary>
        /// Looks at array colour spaces whose element 0 is ICCBased or Separation, and takes
        /// element 2 as DeviceRGB or DeviceCMYK to mark RGB or CMYK use. The marks are combined
        /// over the whole dictionary and then checked against each other and against the profile
        /// flags.
        /// </summary>
        private void CheckColorSpaces(PdfCosDictionary spaces, string catalog, string format)
        {
            bool rgbColor = false;
            bool cmykColor = false;
            foreach (string key in spaces.Keys)
            {
                // With null as the second argument, an entry that gives no array, such as a plain
                // name, is skipped.
                var spaceArray = spaces.OpenStore(key, null);
                if (spaceArray != null)
                {
                    var spaceType = spaceArray[0] as PdfCosName;
                    if (spaceType != null)
                    {
                        // For ICCBased, element 2 is only counted when it is a name.
                        if (spaceType.Value == PdfColorSpace.ICCBased)
                        {
                            var iccProperties = spaceArray[2] as PdfCosName;

                            if (iccProperties != null)
                            {
                                if (iccProperties.Value == PdfColorSpace.DeviceRGB)
                                {
                                    rgbColor = true;
                                }
                                if (iccProperties.Value == PdfColorSpace.DeviceCMYK)
                                {
                                    cmykColor = true;
                                }
                            }
                        }
                        // For a Separation array, element 2 is the alternate space; for example
                        // [/Separation /Spot /DeviceCMYK ...] in a document with only a
                        // three-component profile adds a CMYK profile mismatch.
                        if (spaceType.Value == PdfColorSpace.Separation)
                        {
                            var solidColors = spaceArray[2] as PdfCosName;
                            if (solidColors != null)
                            {
                                if (solidColors.Value == PdfColorSpace.DeviceRGB)
                                {
                                    rgbColor = true;
                                }
                                if (solidColors.Value == PdfColorSpace.DeviceCMYK)
                                {
                                    cmykColor = true;
                                }
                            }
                        }
                    }
                }
            }

            // Both kinds in one dictionary are reported as a mix, and each kind can also add its
            // own profile mismatch below, so one dictionary can produce three exceptions.
            if (rgbColor && cmykColor)
            {
                _exceptions.Add(new PdfAException(PdfAError.RgbCmykMixIsNotAllowed,
                                                  catalog + " colorspaces have both RBG and CMYK color in PDF/" + format + "."));
            }
            if (rgbColor && !_accessedRgbOutputProfile)
            {
                _exceptions.Add(new PdfAException(PdfAError.RgbOutputProfileDoesNotMatchDocumentContent,
                                                  catalog + " has rgb color in document content, but output intent dictionary doesn't have rgb output profile."));
            }
            if (cmykColor && !_accessedCmykOutputProfile)
            {
                _exceptions.Add(new PdfAException(PdfAError.CmykOutputProfileDoesNotMatchDocumentContent,
                                                  catalog + " has cmyk color in document content, but output intent dictionary doesn't have cmky output profile."));
            }
        }

        /// <summary>
        /// Checks tiling patterns (type 1) through their resources and shading patterns (type 2)
        /// through their graphics state and shading; any other PatternType is ignored.
        /// </summary>
        private void CheckPatterns(PdfCosDictionary patterns, string resource, bool checkTrueTypeFonts, PdfAFormat star, string file)
        {
            foreach (string key in patterns.Keys)
            {
                // The key is turned into a name through GetMatchingName before the lookup, while
                // the raw key is used in the message paths.
                var name = PdfNames.GetMatchingName(key);
                var pattern = patterns[name] as PdfCosDictionary;
                // A missing PatternType defaults to 1, so such a pattern is checked as a tiling
                // pattern.
                int patternType = pattern.GetKeyValueAsInt(PdfNames.PatternType, 1);

                // Tiling pattern resources go back through CheckResources with " pattern" appended
                // to the path, so everything nested in the pattern is checked too.
                switch (patternType)
                {
                    // tiling pattern
                    case 1:
                        {
                            var resources = pattern[PdfNames.Resources] as PdfCosDictionary;
                            if (resources != null)
                            {
                                CheckResources(resources, resource + "/" + key + " pattern", checkTrueTypeFonts, star, file);
                            }
                        }
                        break;
                    // shading pattern
                    case 2:
                        {
                            var extGState = pattern[PdfNames.ExtGState] as PdfCosDictionary;
                            if (extGState != null)
                            {
                                CheckExtGState(extGState, resource + "/" + key, star, file);
                            }

                            var shading = pattern[PdfNames.Shading] as PdfCosDictionary;
                            if (shading != null)
                            {
                                CheckShading(shading, resource + "/" + key);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Each shading in the dictionary is checked under the path resource + "/" + key.
        /// </summary>
        private void CheckShadings(PdfCosDictionary shadings, string resource)
        {
            foreach (string key in shadings.Keys)
            {
                var shading = shadings[key] as PdfCosDictionary;
                CheckShading(shading, resource + "/" + key);
            }
        }


        /// <summary>
        /// Compares a shading's ColorSpace value, read as a string, with the profile flags. A
        /// missing value reads as an empty string and triggers nothing.
        /// </summary>
        private void CheckShading(PdfCosDictionary shading, string name)
        {
            string colorSpace = shading.GetKeyValueAsString(PdfNames.ColorSpace, "");

            // ICCBased counts as both RGB and CMYK here, so an ICCBased shading needs both
            // profiles; with only an RGB profile it adds one CMYK mismatch.
            if (colorSpace == PdfColorSpace.DeviceRGB || colorSpace == PdfColorSpace.ICCBased)
            {
                if (!_accessedRgbOutputProfile)
                {
                    _exceptions.Add(new PdfAException(PdfAError.RgbOutputProfileDoesNotMatchDocumentContent,
                                                      name + " has rgb color in document content, but output intent dictionary doesn't have rgb output profile."));
                }
            }
            if (colorSpace == PdfColorSpace.DeviceCMYK || colorSpace == PdfColorSpace.ICCBased)
            {
                if (!_accessedCmykOutputProfile)
                {
                    _exceptions.Add(new PdfAException(PdfAError.CmykOutputProfileDoesNotMatchDocumentContent,
                                                      name + " has cmyk color in document content, but output intent dictionary doesn't have cmky output profile."));
                }
            }
        }

        /// <summary>
        /// True for exactly six action types; an empty or unknown type returns false, so untyped
        /// actions pass.
        /// </summary>
        private bool IsForbiddenAction(string type)
        {
            return type == PdfActionType.GoTo3D ||
                    type == PdfActionType.JavaScript ||
                    type == PdfActionType.Launch ||
                    type == PdfActionType.Movie ||
                    type == PdfActionType.Sound ||
                    type == PdfActionType.Thread;
        }
    }
}
