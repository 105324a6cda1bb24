/*
 * Checks a PDF document's object tree against PDF/A rules, collecting every violation as a
 * PdfAException instead of stopping at the first one, then writes PDF/A identification into the
 * XMP metadata before saving. ValidateDocument starts at the catalog dictionary. It runs the
 * catalog-level checks, records which output intents (RGB or CMYK) exist, and then walks pages,
 * annotations and resource dictionaries, recursing through XObject and pattern resources. The
 * output-intent flags and the list of collected errors are instance state shared by all checks, so
 * DetectOutputIntents has to run before the page walk. The static Save methods build a formatter,
 * validate, throw one PdfAAggregateException if anything was collected, and otherwise call
 * CloseConnection and save; CheckBuilder is the same validate-and-throw step for a caller that
 * already holds an instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Standards
{
    /// <summary>
    /// Represents a class that wraps PDF/A document creation functionality.
    /// <para>
    /// You can use the class to create standard PDF or PDF/A documents.
    /// </para>
    /// </summary>
    public class PdfAFormatter : PdfStandardFormatter
    {
        #region Private fields

        /// <summary>
        /// XObject streams already checked during the current ValidateDocument run. A stream found
        /// here is skipped, which avoids repeated reports for shared images or forms and stops
        /// endless recursion when a form lists itself in its own resources. Only the keys matter;
        /// every value stored is true.
        /// </summary>
        private Dictionary<PdfCosDictionary, bool> _processedDictionaries;
        /// <summary>
        /// Format chosen at construction; it selects the PDF/A-1b-only checks and the values
        /// CloseConnection writes.
        /// </summary>
        private PdfAFormat _format;
        /// <summary>
        /// Color space name picked from the format in the constructor; ValidateDocument hands it to
        /// every check as the version text that appears in error messages.
        /// </summary>
        private string _checkStrokingColorSpace;
        /// <summary>
        /// Every violation found is appended here. The list is only thrown, wrapped in
        /// PdfAAggregateException, after a full pass, so one failed save reports all problems at
        /// once.
        /// </summary>
        private List<PdfAException> _aggregatedExceptions;
        /// <summary>
        /// Set by DetectOutputIntents when an OutputIntent's DestOutputProfile has N equal to 3,
        /// and read by the page content, annotation color, color space and shading checks. It is
        /// only ever set to true here and never cleared, so on a reused instance it keeps the value
        /// from earlier runs.
        /// </summary>
        private bool isRGBOutputIntent;
        /// <summary>
        /// Counterpart for a profile with N equal to 4; both flags can be true when the document
        /// carries two output intents.
        /// </summary>
        private bool isCMYKOutputIntent;

        #endregion

        #region Constructors

        /// <summary>
        /// Shared by the public constructor through this(), so the error list exists before any
        /// validation can add to it.
        /// </summary>
        private PdfAFormatter()
        {
            _aggregatedExceptions = new List<PdfAException>();
        }

        /// <summary>
        /// Creates an instance of the <see cref="PdfAFormatter" />
        /// </summary>
        /// <param name="format">
        /// <see cref="PdfAFormat"/>
        /// </param>
        public PdfAFormatter(PdfAFormat format)
            : this()
        {
            _format = format;

            // DeviceGray is the value kept for any format not named in the switch.
            _checkStrokingColorSpace = PdfCosName.DeviceGray.Value;
            // PDF/A-1b maps to DeviceRGB, and all six A-2 and A-3 variants map to DeviceCMYK; for
            // example PdfA2u ends with _checkStrokingColorSpace equal to the DeviceCMYK name.
            switch (format)
            {
                case PdfAFormat.PdfA1b:
                    _checkStrokingColorSpace = PdfCosName.DeviceRGB.Value;
                    break;
                case PdfAFormat.PdfA2a:
                case PdfAFormat.PdfA2b:
                case PdfAFormat.PdfA2u:
                    _checkStrokingColorSpace = PdfCosName.DeviceCMYK.Value;
                    break;
                case PdfAFormat.PdfA3a:
                case PdfAFormat.PdfA3b:
                case PdfAFormat.PdfA3u:
                    _checkStrokingColorSpace = PdfCosName.DeviceCMYK.Value;
                    break;
            }

            // Created empty here; ValidateDocument clears it at the start of each run.
            _processedDictionaries = new Dictionary<PdfCosDictionary, bool>();
        }

        #endregion

        #region Public static members

        /// <summary>
        /// Saves PDF/A document to the specified file.
        /// </summary>
        /// <param name="document">
        /// <see cref="PdfFixedDocument"/>
        /// </param>
        /// <param name="fileName">
        /// Name of the file for saving a PDF/A document.
        /// </param>
        /// <param name="format">
        /// <see cref="PdfAFormat"/>
        /// </param>
        public static void Save(PdfFixedDocument document, String fileName, PdfAFormat format)
        {
            // FileMode.Create creates the file or truncates an existing one, and FileShare.Read
            // lets other readers open it during the write. If the stream overload throws, the
            // using block still disposes the stream, and an existing file at this path has already
            // been truncated.
            using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
            {
                // Validation, the metadata update and writing all happen inside the stream
                // overload; this wrapper only owns the file handle.
                Save(document, fileStream, format);
                fileStream.Flush();
                fileStream.Close();
            }
        }

        /// <summary>
        /// Saves PDF/A document to the specified stream.
        /// </summary>
        /// <param name="document">
        /// <see cref="PdfFixedDocument"/>
        /// </param>
        /// <param name="stream">
        /// Stream for saving PDF/A document.
        /// </param>
        /// <param name="format">
        /// <see cref="PdfAFormat"/>
        /// </param>
        public static void Save(PdfFixedDocument document, Stream stream, PdfAFormat format)
        {
            // The value obtained from TestDisk is captured before any other step, passed to
            // DeleteDialog, and later written back to FindNetwork just before the document is
            // saved.
            var previousFlags = document.TestDisk.EnableContext().Next();
            // A fresh formatter per call, so its error list, processed set and output-intent flags
            // all start empty.
            var converter = new PdfAFormatter(format);
            document.DeleteDialog(previousFlags);
            // Strict mode is always used here, which turns on the TrueType embedding check in
            // CheckFont.
            converter.ValidateDocument(document.CosDictionary, true);
            // Any collected violation aborts the save before CloseConnection, the FindNetwork
            // assignment or writing, so nothing is written to the stream for an invalid document.
            if (converter._aggregatedExceptions.Count > 0)
            {
                throw new PdfAAggregateException(PdfAError.InvalidPdfADocument, "Document is not PDF/A compatible.", converter._aggregatedExceptions);
            }
            // Identification is written only after validation has passed. CheckMetadata runs
            // before this step, so it needs the Metadata stream to exist already.
            converter.CloseConnection(document);
            document.FindNetwork = previousFlags;
            // Writes the document with the updated metadata properties.
            document.Save(stream);
        }

        #endregion

        #region Public non-static members

        /// <summary>
        /// Clears errors left from an earlier call on this instance, validates with the caller's
        /// strict flag, and throws one PdfAAggregateException carrying every violation. Unlike the
        /// static Save, it neither writes metadata nor saves.
        /// </summary>
        internal override void CheckBuilder(PdfFixedDocument document, bool strict)
        {
            _aggregatedExceptions.Clear();
            ValidateDocument(document.CosDictionary, strict);
            if (_aggregatedExceptions.Count > 0)
            {
                throw new PdfAAggregateException(PdfAError.InvalidPdfADocument, "Document is not PDF/A compatible.", _aggregatedExceptions);
            }
        }

        /// <summary>
        /// Writes PDF/A identification to the document's XmpMetadata. ShowDockingPane is set for
        /// every format, and then each case assigns a fixed GenerateMenuItem string and EditToolbar
        /// value. The three A-2 cases share one GenerateMenuItem string and differ only in
        /// EditToolbar, and the three A-3 cases do the same. A format with no case keeps whatever
        /// those two properties already held.
        /// </summary>
        internal override void CloseConnection(PdfFixedDocument document)
        {
            document.XmpMetadata.ShowDockingPane = true;
            switch (_format)
            {
                case PdfAFormat.PdfA1b:
                    document.XmpMetadata.GenerateMenuItem = "1.3.6.1.4.1.18636.1.7.1";
                    document.XmpMetadata.EditToolbar = "203";
                    break;
                case PdfAFormat.PdfA2a:
                    document.XmpMetadata.GenerateMenuItem = "1.3.6.1.4.1.18636.1.7.2.1";
                    document.XmpMetadata.EditToolbar = "204";
                    break;
                case PdfAFormat.PdfA2b:
                    document.XmpMetadata.GenerateMenuItem = "1.3.6.1.4.1.18636.1.7.2.1";
                    document.XmpMetadata.EditToolbar = "203";
                    break;

                case PdfAFormat.PdfA2u:
                    document.XmpMetadata.GenerateMenuItem = "1.3.6.1.4.1.18636.1.7.2.1";
                    document.XmpMetadata.EditToolbar = "205";
                    break;
                case PdfAFormat.PdfA3a:
                    document.XmpMetadata.GenerateMenuItem = "1.3.6.1.4.1.18636.1.7.3.1";
                    document.XmpMetadata.EditToolbar = "204";
                    break;
                case PdfAFormat.PdfA3b:
                    document.XmpMetadata.GenerateMenuItem = "1.3.6.1.4.1.18636.1.7.3.1";
                    document.XmpMetadata.EditToolbar = "203";
                    break;

                case PdfAFormat.PdfA3u:
                    document.XmpMetadata.GenerateMenuItem = "1.3.6.1.4.1.18636.1.7.3.1";
                    document.XmpMetadata.EditToolbar = "205";
                    break;
            }
        }

        #endregion

        #region Non-public members

        /// <summary>
        /// Runs the catalog checks, then detects output intents, then walks the pages. The order
        /// matters: DetectOutputIntents must finish before CheckPages, because page content,
        /// annotation colors, color spaces and shadings are compared against the isRGBOutputIntent
        /// and isCMYKOutputIntent flags.
        /// </summary>
        private void ValidateDocument(PdfCosDictionary dictionary, bool strict)
        {
            // Cleared per run, so XObjects checked in an earlier validation on this instance are
            // checked again.
            _processedDictionaries.Clear();

            // Embedded files and optional content are only rejected for PDF/A-1b; other formats
            // skip both checks.
            if (this._format == PdfAFormat.PdfA1b)
            {
                CheckEmbeddedFiles(dictionary, _checkStrokingColorSpace);
            }

            if (this._format == PdfAFormat.PdfA1b)
            {
                CheckOptionalContent(dictionary, _checkStrokingColorSpace);
            }

            // The remaining catalog checks run for every format.
            CheckDocumentActions(dictionary, _checkStrokingColorSpace);
            CheckMetadata(dictionary, _checkStrokingColorSpace);
            CheckAcroForm(dictionary, _checkStrokingColorSpace);
            DetectOutputIntents(dictionary);
            // strict and the format are passed down through the whole page walk, and the color
            // space name travels along as versionName.
            CheckPages(dictionary, strict, this._format, _checkStrokingColorSpace);
        }

        /// <summary>
        /// Reports an error when the catalog's Names dictionary holds an EmbeddedFiles dictionary.
        /// A missing Names entry, or an EmbeddedFiles value of another type, passes.
        /// </summary>
        private void CheckEmbeddedFiles(PdfCosDictionary document, string pdfAVersion)
        {
            PdfCosDictionary names = document[PdfNames.Names] as PdfCosDictionary;
            if (names != null)
            {
                if (names[PdfNames.EmbeddedFiles] is PdfCosDictionary)
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.DocumentAttachmentsAreNotAllowed, "In order to generate " + pdfAVersion + " document, remove attachments from the document."));                
            }
        }

        /// <summary>
        /// Any OCProperties dictionary in the catalog counts as optional content and is reported.
        /// </summary>
        private void CheckOptionalContent(PdfCosDictionary document, string pdfAVersion)
        {
            if (document[PdfNames.OCProperties] is PdfCosDictionary)
                _aggregatedExceptions.Add(new PdfAException(PdfAError.OptionalContentIsNotAllowed, "In order to generate " + pdfAVersion + " document, remove optional content from the document."));            
        }

        /// <summary>
        /// Checks the catalog for a document-level AA dictionary, which is always an error. It also
        /// checks for an OpenAction dictionary whose S type is on the list in
        /// IsActionTypeNotAllowed. An OpenAction given as an array is not a dictionary and is not
        /// checked.
        /// </summary>
        private void CheckDocumentActions(PdfCosDictionary document, string pdfAVersion)
        {
            if (document[PdfNames.AA] is PdfCosDictionary)
                _aggregatedExceptions.Add(new PdfAException(PdfAError.DocumentAdditionalActionsAreNotAllowed, "In order to generate " + pdfAVersion + " document, remove Additional actions."));
            PdfCosDictionary openAction = document[PdfNames.OpenAction] as PdfCosDictionary;
            if (openAction != null)
            {
                // If DetachIcon yields the empty string, the action passes, since
                // IsActionTypeNotAllowed only matches its six named types.
                string actionType = openAction.DetachIcon(PdfNames.S.Value, string.Empty);
                if (IsActionTypeNotAllowed(actionType))
                {
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.DocumentOpenActionTypeIsNotAllowed, "In order to generate " + pdfAVersion + " document, remove document open actions that are not allowed."));
                }
            }
        }

        /// <summary>
        /// The catalog's Metadata entry must be a stream; a missing entry or one of another type
        /// adds DocumentMetadataIsMissing.
        /// </summary>
        private void CheckMetadata(PdfCosDictionary document, string pdfAVersion)
        {
            if (!(document[PdfNames.Metadata] is PdfCosStream))
                _aggregatedExceptions.Add(new PdfAException(PdfAError.DocumentMetadataIsMissing, "In order to generate " + pdfAVersion + " document, you must attach XMP metadata in to the document, see XmpMetadata class."));            
        }

        /// <summary>
        /// Only a NeedAppearances value that RemoveContext reports as true fails; a false value or
        /// a missing AcroForm passes.
        /// </summary>
        private void CheckAcroForm(PdfCosDictionary document, string pdfAVersion)
        {
            PdfCosDictionary acroform = document[PdfNames.AcroForm] as PdfCosDictionary;
            if (acroform != null)
            {
                if (acroform.RemoveContext(PdfNames.NeedAppearances.Value, false) == true)
                {
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.DocumentAcroFormNeedAppearancesKeyIsNotAllowed, "In order to generate " + pdfAVersion + " document, remove AcroForm/NeedAppearances key from the document."));
                }
            }
        }

        /// <summary>
        /// Scans the catalog's OutputIntents array and sets the RGB or CMYK flag from each
        /// OutputIntent's DestOutputProfile stream. Entries that are not dictionaries, or whose
        /// Type is not OutputIntent, are skipped. For example, one intent with N 3 and another with
        /// N 4 set both flags, while a profile with N 1 sets neither.
        /// </summary>
        private void DetectOutputIntents(PdfCosDictionary document)
        {
            var outputIntents = document[PdfNames.OutputIntents] as PdfCosArray;
            if (outputIntents != null)
            {
                for (int i = 0; i < outputIntents.Length; i++)
                {
                    if (!(outputIntents[i] is PdfCosDictionary))
                        continue;
                    PdfCosDictionary outputIntent = (PdfCosDictionary)outputIntents[i];
                    string type = outputIntent.DetachIcon(PdfNames.Type.Value, string.Empty);
                    if (type != PdfNames.OutputIntent.Value)
                        continue;
                    var outputProfileElement = outputIntent[PdfNames.DestOutputProfile] as PdfCosStream;
                    if (outputProfileElement != null)
                    {
                        // N is the number of color components in the ICC profile stream; only 3
                        // and 4 are recognized.
                        int N = outputProfileElement.AddQueue(PdfNames.N.Value, 0);
                        if (N == 3)
                            isRGBOutputIntent = true;
                        if (N == 4)
                            isCMYKOutputIntent = true;
                    }
                }
            }
        }

        /// <summary>
        /// Walks the Kids array of the catalog's root Pages node and treats each dictionary entry
        /// as a page, without following Kids further down the page tree. The index counts every
        /// Kids position, so with Kids [page, non-dictionary, page] the checked pages are numbered
        /// 0 and 2 in messages.
        /// </summary>
        private void CheckPages(PdfCosDictionary document, bool strict, PdfAFormat pdfAVersion, string versionName)
        {
            PdfCosDictionary pdfPages = document[PdfNames.Pages] as PdfCosDictionary;
            if (pdfPages != null)
            {
                int index = 0;
                PdfCosArray kids = pdfPages[PdfNames.Kids] as PdfCosArray;
                if (kids != null)
                {
                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosDictionary page = kids[i] as PdfCosDictionary;
                        if (page != null)
                            CheckPage(page, index, strict, pdfAVersion, versionName);
                        index++;
                    }
                }
            }
        }

        /// <summary>
        /// Checks one page in a fixed order: annotations, then the transparency group (PDF/A-1b
        /// only), then the content streams, then the page's Resources, labelled as PDF page plus
        /// the index.
        /// </summary>
        private void CheckPage(PdfCosDictionary page, int pageIndex, bool strict, PdfAFormat pdfAVersion, string versionName)
        {
            CheckAnnotations(page, pageIndex, strict, pdfAVersion, versionName);
            if (pdfAVersion == PdfAFormat.PdfA1b)
                CheckPageTransparencyGroup(page, pageIndex, versionName);
            CheckPageContent(page, pageIndex, versionName);

            PdfCosDictionary resources = page[PdfNames.Resources] as PdfCosDictionary;
            // CheckResources returns at once when the page has no Resources dictionary.
            CheckResources(resources, "PDF page " + pageIndex.ToString(), strict, pdfAVersion, versionName);
        }

        /// <summary>
        /// A Group dictionary on the page only fails when its S type is Transparency; other group
        /// types pass.
        /// </summary>
        private void CheckPageTransparencyGroup(PdfCosDictionary page, int pageIndex, string versionName)
        {
            PdfCosDictionary transparencyGroup = page[PdfNames.Group] as PdfCosDictionary;
            if (transparencyGroup != null)
            {
                if (transparencyGroup.DetachIcon(PdfNames.S.Value, string.Empty) == PdfNames.Transparency.Value)
                {
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.XObjectTransparencyGroupIsNotAllowed, "PDF page " + pageIndex.ToString() + ". In order to generate " + versionName + " document, remove transparency group from the page."));
                }
            }
        }

        /// <summary>
        /// Parses the page's content and reports an RGB/CMYK mix error when lines or shapes are
        /// drawn while the document has no output intent of either kind.
        /// </summary>
        private void CheckPageContent(PdfCosDictionary page, int pageIndex, string versionName)
        {
            // Contents may be an array of streams or a single stream. The single-stream case is
            // wrapped in a new array so that one loop handles both, and a missing entry gives an
            // empty array.
            PdfCosArray contents = page[PdfNames.Contents] as PdfCosArray;
            if (contents == null)
            {
                contents = new PdfCosArray();
                var stream = page[PdfNames.Contents] as PdfCosStream;
                if (stream != null)
                {
                    contents.Add(stream);
                }
            }

            bool areLinesDrawn = false;
            bool areShapesDrawn = false;
            bool areTextsDrawn = false;
            // The parser takes the page as its context, and resourceDictionaries is one set shared
            // by all streams of the page.
            var controller = new ComponentSettings(null, null);
            controller.Context = page;
            var resourceDictionaries = new HashSet<PdfCosDictionary>();
            for (int i = 0; i < contents.Length; i++)
            {
                var stream = contents[i] as PdfCosStream;
                if (stream != null)
                {
                    // Every ParseContent call gets the same two false arguments and the same
                    // shared set.
                    controller.ParseContent(stream.DecodedStream, false, false, resourceDictionaries);
                }
                // The OR keeps a flag true once any stream has set it, so drawing in the first of
                // three streams still counts after the last one.
                areLinesDrawn |= controller.RebuildConnection;
                areShapesDrawn |= controller.GeneratePlugin;
                areTextsDrawn |= controller.ViewContext;
            }
            // HandleEndParsing is called once, after all streams of the page.
            controller.HandleEndParsing();

            // Text drawing alone does not trigger this error, and with either output intent flag
            // set the page passes whatever it draws.
            if ((areLinesDrawn || areShapesDrawn) && !isRGBOutputIntent && !isCMYKOutputIntent)
            {
                _aggregatedExceptions.Add(new PdfAException(PdfAError.RgbCmykMixIsNotAllowed, "PDF page " + pageIndex.ToString() + ". In order to generate the document, change OutputIntent from Rgb to Cmyk or vice versa."));
            }
        }

        /// <summary>
        /// Runs CheckAnnotation on each entry of the page's Annots array, and also CheckFieldWidget
        /// for widget annotations. The loop index i is the annotation number used in every message.
        /// </summary>
        private void CheckAnnotations(PdfCosDictionary page, int pageIndex, bool strict, PdfAFormat pdfAVersion, string versionName)
        {
            PdfCosArray annotations = page.FormatOptions(PdfNames.Annots.Value, null);
            if (annotations != null)
            {
                for (int i = 0; i < annotations.Length; ++i)
                {
                    PdfCosDictionary annotaion = annotations[i] as PdfCosDictionary;

                    // The subtype is read here as well as inside CheckAnnotation, only to decide
                    // whether the widget checks apply.
                    string subtype = annotaion.DetachIcon(PdfNames.Subtype.Value, string.Empty);
                    CheckAnnotation(annotaion, pageIndex, i, strict, pdfAVersion, versionName);
                    if (subtype == PdfAnnotation.Widget)
                        CheckFieldWidget(annotaion, pageIndex, i, pdfAVersion, versionName);
                }
            }
        }

        /// <summary>
        /// Applies the per-annotation rules and keeps going after each finding, so one annotation
        /// can add several errors. Only the two normal-appearance failures end the method early.
        /// </summary>
        private void CheckAnnotation(PdfCosDictionary annot, int pageIndex, int annotationIndex, bool strict, PdfAFormat format, string versionName)
        {
            string subtype = annot.DetachIcon(PdfNames.Subtype.Value, string.Empty);
            // Sixteen subtypes are accepted. Anything else, including an empty subtype, is
            // reported with the subtype text in the message.
            if (!(subtype == PdfAnnotation.Text ||
                subtype == PdfAnnotation.Link ||
                subtype == PdfAnnotation.FreeText ||
                subtype == PdfAnnotation.Line ||
                subtype == PdfAnnotation.Square ||
                subtype == PdfAnnotation.Circle ||
                subtype == PdfAnnotation.Polygon ||
                subtype == PdfAnnotation.PolyLine ||
                subtype == PdfAnnotation.Highlight ||
                subtype == PdfAnnotation.Underline ||
                subtype == PdfAnnotation.Squiggly ||
                subtype == PdfAnnotation.StrikeOut ||
                subtype == PdfAnnotation.Stamp ||
                subtype == PdfAnnotation.Widget ||
                subtype == PdfAnnotation.FileAttachment ||
                subtype == PdfAnnotation.Popup))
            {
                _aggregatedExceptions.Add(new PdfAException(PdfAError.AnnotationTypeIsNotAllowed, "PDF page " + pageIndex.ToString() + ", annotation " + annotationIndex.ToString() + ". Annotation type " + subtype + " is not allowed in " + versionName + "."));
            }
            // Any AA dictionary on the annotation is reported; this error carries an empty
            // message.
            PdfCosDictionary additionalActions = annot[PdfNames.AA] as PdfCosDictionary;
            if (additionalActions != null)
            {
                _aggregatedExceptions.Add(new PdfAException(PdfAError.AnnotationAdditionalActionsAreNotAllowed, ""));
            }
            // An A action dictionary passes unless its S type is one of the six types
            // IsActionTypeNotAllowed rejects.
            PdfCosDictionary actionDictionary = annot[PdfNames.A] as PdfCosDictionary;
            if (actionDictionary != null)
            {
                string actionType = actionDictionary.DetachIcon(PdfNames.S.Value, string.Empty);
                if (IsActionTypeNotAllowed(actionType))
                {
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.AnnotationActionTypeIsNotAllowed, "PDF page " + pageIndex.ToString() + ", annotation " + annotationIndex.ToString() + ". Annotation action type " + actionType + " is not allowed in " + versionName + "."));
                }
            }
            // Opacity is only limited for PDF/A-1b; there a CA of 0.5 fails and 1.0 passes.
            if (format == PdfAFormat.PdfA1b)
            {
                if (annot.OrderView(PdfNames.CA.Value, 1.0) < 1.0) //default value = 1.0
                {
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.AnnotationOpacityIsNotAllowed, "PDF page " + pageIndex.ToString() + ", annotation " + annotationIndex.ToString() + ". In order to generate " + versionName + " document, set default 1.0 value to annotation opacity."));
                }
            }
            // A missing F key is itself an error; the bit checks below only run when F exists.
            if (annot[PdfNames.F] == null)
            {
                _aggregatedExceptions.Add(new PdfAException(PdfAError.AnnotationFKeyIsMissing, "PDF page " + pageIndex.ToString() + ", annotation " + annotationIndex.ToString() + ". In order to generate " + versionName + " document, set PDF annotation \"F\" key."));
            }
            else
            {
                // F is a bit set: 1 (Invisible) and 2 (Hidden) must be clear, and 4 (Print) must
                // be set. For example, F 4 passes, F 6 fails as hidden, and F 0 fails as not
                // printable.
                int flags = annot.AddQueue(PdfNames.F.Value, 0);
                if ((flags & 1) == 1)
                {
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.AnnotationIsNotVisible, "PDF page " + pageIndex.ToString() + ", annotation " + annotationIndex.ToString() + ". In order to generate " + versionName + " document, set PDF annotation \"F\" key correctly - InvisibleFlag has to be off in order to show annotation on document."));
                }
                if ((flags & 2) == 2)
                {
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.AnnotationIsHidden, "PDF page " + pageIndex.ToString() + ", annotation " + annotationIndex.ToString() + ". In order to generate " + versionName + " document, set PDF annotation \"F\" key correctly - HiddenFlag has to be off in order to show annotation on document."));
                }
                if ((flags & 4) == 0)
                {
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.AnnotationIsNotPrintable, "PDF page " + pageIndex.ToString() + ", annotation " + annotationIndex.ToString() + ". In order to generate " + versionName + " document, you have to use PDF annotation with Print flag set. See PDF/A-1 strict rules."));
                }
                // Text annotations must also set 8 (NoZoom) and 16 (NoRotate). So F 4 gives two
                // errors for a Text annotation, while F 28, that is 4 plus 8 plus 16, passes.
                if (subtype == PdfAnnotation.Text)
                {
                    if ((flags & 8) == 0)//NoZoom
                    {
                        _aggregatedExceptions.Add(new PdfAException(PdfAError.TextAnnotationCanBeZoomed, "PDF page " + pageIndex.ToString() + ", annotation " + annotationIndex.ToString() + ". In order to generate " + versionName + " document, set the PDF \"NoZoom\" flag in the PDF Text annotation."));
                    }
                    if ((flags & 16) == 0)//NoRotate
                    {
                        _aggregatedExceptions.Add(new PdfAException(PdfAError.TextAnnotationCanBeRotated, "PDF page " + pageIndex.ToString() + ", annotation " + annotationIndex.ToString() + ". In order to generate " + versionName + " document, set the PDF \"NoRotate\" flag in the PDF Text annotation."));
                    }
                }
            }
            // C passes when it is not an array, or when it has exactly three components and the
            // document has an RGB output intent. For example, C [1 0 0] with an RGB intent passes,
            // the same array with only a CMYK intent fails, and [0 0 0 1] or an empty array always
            // fails.
            if (annot[PdfNames.C] != null)
            {
                bool isRgbRelatedColorSpace = true;
                var array = annot[PdfNames.C] as PdfCosArray;
                if (array != null)
                {
                    if (array.Length != 3 || (array.Length == 3 && !isRGBOutputIntent))
                    {
                        isRgbRelatedColorSpace = false;
                    }
                }
                if (!isRgbRelatedColorSpace)
                {
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.AnnotationColorIsNotRgb, "PDF page " + pageIndex.ToString() + ", annotation " + annotationIndex.ToString() + ". In order to generate " + versionName + " document, remove PDF annotation \"Color\" key."));
                }
            }
            // IC, the interior color, follows the same rule as C above.
            if (annot[PdfNames.IC] != null)
            {
                bool isRgbRelatedColorSpace = true;
                var array = annot[PdfNames.IC] as PdfCosArray;
                if (array != null)
                {
                    if (array.Length != 3 || (array.Length == 3 && !isRGBOutputIntent))
                    {
                        isRgbRelatedColorSpace = false;
                    }
                }
                if (!isRgbRelatedColorSpace)
                {
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.AnnotationInteriorColorIsNotRgb, "PDF page " + pageIndex.ToString() + ", annotation " + annotationIndex.ToString() + ". In order to generate " + versionName + " document, remove PDF annotation \"InteriorColor\" key."));
                }
            }
            // With an AP dictionary present, N must exist, AP must hold no other entry, and N must
            // be a dictionary; for example, AP holding both N and D adds the extra-appearances
            // error. An annotation with no AP at all passes here.
            PdfCosDictionary appearance = annot[PdfNames.AP] as PdfCosDictionary;
            if (appearance != null)
            {
                if (appearance[PdfNames.N] == null)
                {
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.AnnotationNormalAppearanceIsMissing, "PDF page " + pageIndex.ToString() + ", annotation " + annotationIndex.ToString() + ". In order to generate " + versionName + " document, PDF annotation's normal appearance is mandatory."));
                    return;
                }
                // Reached only when N exists, so a Count other than 1 means N plus other
                // appearance entries.
                if (appearance.Count != 1)
                {
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.AnnotationAppearancesAreNotAllowed, "PDF page " + pageIndex.ToString() + ", annotation " + annotationIndex.ToString() + ". In order to generate " + versionName + " document, remove all PDF annotation appearances except for the normal appearance state."));
                }
                var n = appearance[PdfNames.N] as PdfCosDictionary;
                if (n == null)
                {
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.AnnotationNormalAppearanceIsMissing, "PDF page " + pageIndex.ToString() + ", annotation " + annotationIndex.ToString() + ". In order to generate " + versionName + " document, PDF annotation's normal appearance is mandatory."));
                    return;
                }
                // A BBox marks N as a form XObject itself, so its own Resources are checked.
                // Otherwise N is read as a map from appearance state names to form streams.
                if (n[PdfNames.BBox] != null)
                {
                    //n can be directly formXObject
                    var resources = n[PdfNames.Resources] as PdfCosDictionary;
                    CheckResources(resources, "PDF page " + pageIndex.ToString() + ", annotation " + annotationIndex.ToString(), strict, format, versionName);
                }
                else
                {
                    // Each state must be a stream; a non-stream state is reported and the loop
                    // continues with the next state.
                    foreach (var state in n.Keys)
                    {
                        var stateAppearanceXObject = n[state] as PdfCosStream;
                        if (stateAppearanceXObject == null)
                        {
                            _aggregatedExceptions.Add(new PdfAException(PdfAError.AnnotationAppearanceIsInvalid, "PDF page " + pageIndex.ToString() + ", annotation " + annotationIndex.ToString() + ". PDF annotation's appearance object did not found or it is invalid."));
                        }
                        else
                        {
                            var resources = stateAppearanceXObject[PdfNames.Resources] as PdfCosDictionary;
                            CheckResources(resources, "PDF page " + pageIndex.ToString() + ", annotation " + annotationIndex.ToString(), strict, format, versionName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Widget-only checks: the widget may not carry an A action, it must have a non-empty AP
        /// dictionary, and no field above it in the Parent chain may have an AA dictionary. The
        /// widget's own AA is covered by CheckAnnotation.
        /// </summary>
        private void CheckFieldWidget(PdfCosDictionary annotaion, int pageIndex, int annotationIndex, PdfAFormat pdfAVersion, string versionName)
        {
            if (annotaion[PdfNames.A] is PdfCosDictionary)
            {
                _aggregatedExceptions.Add(new PdfAException(PdfAError.FieldWidgetActionIsNotAllowed, "PDF page " + pageIndex.ToString() + ", annotation " + annotationIndex.ToString() + ". In order to generate " + versionName + " document, remove PDF field widget's action."));
            }
            PdfCosDictionary appearance = annotaion[PdfNames.AP] as PdfCosDictionary;
            // An AP with zero entries fails the same way as a missing one.
            if (appearance == null || appearance.Count == 0)
            {
                _aggregatedExceptions.Add(new PdfAException(PdfAError.FieldWidgetAppearanceIsMissing, "PDF page " + pageIndex.ToString() + ", annotation " + annotationIndex.ToString() + ". In order to generate " + versionName + " document, PDF field widget's updated appearance is mandatory."));
            }
            PdfCosDictionary pdfParent = annotaion[PdfNames.Parent] as PdfCosDictionary;
            // Walks upward through Parent links until an entry is not a dictionary. Each ancestor
            // with AA adds one error, so two such ancestors give two errors.
            while (pdfParent != null)
            {
                if (pdfParent[PdfNames.AA] is PdfCosDictionary)
                {
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.FieldAdditionalActionsAreNotAllowed, "PDF page " + pageIndex.ToString() + ", annotation " + annotationIndex.ToString() + ". In order to generate " + versionName + " document, remove PDF field's additional action."));
                }
                pdfParent = pdfParent[PdfNames.Parent] as PdfCosDictionary;
            }
        }

        /// <summary>
        /// Checks one resource dictionary by kind: XObjects, fonts, graphics states, color spaces,
        /// patterns and shadings, each only when its entry is a dictionary. pdfItemName says where
        /// the resources came from, such as a page or an annotation, and each sub-check appends the
        /// resource key to it. Calls come from pages, annotation appearances, XObject resources and
        /// tiling patterns, so this is the point where the recursion turns.
        /// </summary>
        private void CheckResources(PdfCosDictionary resources, string pdfItemName, bool strict, PdfAFormat pdfAVersion, string versionName)
        {
            // Null is allowed and means there is nothing to check.
            if (resources == null)
                return;
            var xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
            if (xObjects != null)
            {
                CheckXObjects(xObjects, pdfItemName, strict, pdfAVersion, versionName);
            }

            var fonts = resources[PdfNames.Font] as PdfCosDictionary;
            if (fonts != null)
            {
                CheckFonts(fonts, pdfItemName, strict, versionName);
            }

            var extGState = resources[PdfNames.ExtGState] as PdfCosDictionary;
            if (extGState != null)
            {
                CheckExtGStates(extGState, pdfItemName, pdfAVersion, versionName);
            }

            var colorSpace = resources[PdfNames.ColorSpace] as PdfCosDictionary;
            if (colorSpace != null)
            {
                CheckColorSpaces(colorSpace, pdfItemName, versionName);
            }

            var patterns = resources[PdfNames.Pattern] as PdfCosDictionary;
            if (patterns != null)
            {
                CheckPatterns(patterns, pdfItemName, strict, pdfAVersion, versionName);
            }

            var shadings = resources[PdfNames.Shading] as PdfCosDictionary;
            if (shadings != null)
            {
                CheckShadings(shadings, pdfItemName);
            }
        }

        /// <summary>
        /// Checks each XObject once per validation run, choosing checks by Subtype, and then
        /// recurses into the XObject's own Resources.
        /// </summary>
        private void CheckXObjects(PdfCosDictionary xObjects, string pdfItemName, bool strict, PdfAFormat pdfAVersion, string versionName)
        {
            // xObjects which can be image or form (PostScript or not)
            foreach (var key in xObjects.Keys)
            {
                var xObjectStream = xObjects[key] as PdfCosStream;
                // An XObject reachable from several pages or appearances is checked only the first
                // time it is seen, so its errors appear once, labelled with the first place it was
                // found.
                if (_processedDictionaries.ContainsKey(xObjectStream))
                    continue;

                // The soft mask and transparency group checks apply only to PDF/A-1b.
                if (pdfAVersion == PdfAFormat.PdfA1b)
                {
                    CheckXObjectTransparency(xObjectStream, pdfItemName + " - " + key, versionName);
                }
                string subtype = xObjectStream.DetachIcon(PdfNames.Subtype.Value, string.Empty);
                if (subtype == PdfXObject.Image)
                {
                    CheckImage(xObjectStream, pdfItemName + " - " + key, versionName);
                }
                if (subtype == PdfXObject.Form)
                {
                    CheckFormXObject(xObjectStream, pdfItemName + " - " + key, versionName);
                }
                // A PostScript subtype is always reported; beyond its resources it gets no further
                // checks.
                if (subtype == PdfXObject.PostScript)
                {
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.PostScriptFormXObjectIsNotAllowed, pdfItemName + " - " + key + ". In order to generate " + versionName + " document, PostScript form xObject is not allowed in PDF/A, so the following replacement can change the PDF file visual."));
                }
                // Marked before descending into its Resources, so a form whose resources list the
                // same form again is skipped on the second visit rather than recursing without
                // end.
                _processedDictionaries[xObjectStream] = true;
                var xObjectSelfResources = xObjectStream[PdfNames.Resources] as PdfCosDictionary;
                if (xObjectSelfResources != null)
                {
                    // Nested resources keep the outer label, not the label with this XObject's key
                    // appended.
                    this.CheckResources(xObjectSelfResources, pdfItemName, strict, pdfAVersion, versionName);
                }
            }
        }

        /// <summary>
        /// For PDF/A-1b, an XObject fails when the High key lookup gives anything other than "A",
        /// which is reported as a soft mask, or when its Group dictionary has S Transparency.
        /// </summary>
        private void CheckXObjectTransparency(PdfCosStream pdfStream, string pdfItemName, string versionName)
        {
            if (pdfStream.DetachIcon(PdfNames.High.Value, "A") != "A")
            {
                _aggregatedExceptions.Add(new PdfAException(PdfAError.XObjectSoftMaskIsNotAllowed, pdfItemName + ". In order to generate " + versionName + " document, PDF XObject SMask is not allowed in PDF/A."));
            }
            var pdfGroup = pdfStream[PdfNames.Group] as PdfCosDictionary;
            if (pdfGroup != null)
            {
                if (pdfGroup.DetachIcon(PdfNames.S.Value, string.Empty) == PdfNames.Transparency.Value)
                {
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.XObjectTransparencyGroupIsNotAllowed, pdfItemName + ". In order to generate " + versionName + " document, remove PDF Form XObject transparency group."));
                }
            }
        }

        /// <summary>
        /// Rejects Alternates and OPI entries, an Interpolate value of true, and a rendering Intent
        /// outside the four standard names.
        /// </summary>
        private void CheckImage(PdfCosStream pdfStream, string pdfItemName, string versionName)
        {
            if (pdfStream[PdfNames.Alternates] != null)
            {
                _aggregatedExceptions.Add(new PdfAException(PdfAError.ImageAlternatesKeyIsNotAllowed, pdfItemName + ". In order to generate " + versionName + " document, remove PDF image \"Alternates\" key."));
            }
            if (pdfStream[PdfNames.OPI] != null)
            {
                _aggregatedExceptions.Add(new PdfAException(PdfAError.ImageOPIKeyIsNotAllowed, pdfItemName + ". In order to generate " + versionName + " document, remove PDF image \"OPI\" key."));
            }
            if (pdfStream.RemoveContext(PdfNames.Interpolate.Value, false) == true)
            {
                _aggregatedExceptions.Add(new PdfAException(PdfAError.ImageInterpolateKeyIsNotAllowed, pdfItemName + ". In order to generate " + versionName + " document, remove PDF image \"Interpolate\" key."));
            }
            // The nested ifs pass RelativeColorimetric, Saturation, Perceptual and
            // AbsoluteColorimetric; only a name matching none of the four is reported.
            string pdfIntent = pdfStream.DetachIcon(PdfNames.Intent.Value, PdfNames.RelativeColorimetric.Value);
            if (pdfIntent != PdfNames.RelativeColorimetric.Value)
            {
                if (pdfIntent != PdfNames.Saturation.Value)
                {
                    if (pdfIntent != PdfNames.Perceptual.Value)
                    {
                        if (pdfIntent != PdfNames.AbsoluteColorimetric.Value)
                        {
                            _aggregatedExceptions.Add(new PdfAException(PdfAError.ImageRenderingIntentIsNotAllowed, pdfItemName + ". In order to generate " + versionName + " document, remove PDF image \"Intent\" key."));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reports each of the OPI, Subtype2, PS and Ref keys present on a form XObject, so a form
        /// with both OPI and PS adds two errors.
        /// </summary>
        private void CheckFormXObject(PdfCosStream pdfStream, string pdfItemName, string versionName)
        {
            if (pdfStream[PdfNames.OPI] != null)
            {
                _aggregatedExceptions.Add(new PdfAException(PdfAError.XObjectOPIKeyIsNotAllowed, pdfItemName + ". In order to generate " + versionName + " document, remove PDF XObject \"OPI\" key."));
            }
            if (pdfStream[PdfNames.Subtype2] != null)
            {
                _aggregatedExceptions.Add(new PdfAException(PdfAError.XObjectSubtype2KeyIsNotAllowed, pdfItemName + ". In order to generate " + versionName + " document, remove PDF XObject \"Subtype2\" key."));
            }
            if (pdfStream[PdfNames.PS] != null)
            {
                _aggregatedExceptions.Add(new PdfAException(PdfAError.XObjectPSKeyIsNotAllowed, pdfItemName + ". In order to generate " + versionName + " document, remove PDF XObject \"PS\" key."));
            }
            if (pdfStream[PdfNames.Ref] != null)
            {
                _aggregatedExceptions.Add(new PdfAException(PdfAError.XObjectRefKeyIsNotAllowed, pdfItemName + ". In order to generate " + versionName + " document, remove PDF XObject \"Ref\" key."));
            }
        }

        /// <summary>
        /// Checks every font in the resource dictionary, labelling each with its resource key.
        /// </summary>
        private void CheckFonts(PdfCosDictionary fonts, string pdfItemName, bool strict, string versionName)
        {
            foreach (var key in fonts.Keys)
            {
                var font = fonts[key] as PdfCosDictionary;
                CheckFont(font, pdfItemName + " - " + key, strict, versionName);
            }
        }

        /// <summary>
        /// Requires an embedded font program for Type1, TrueType, CIDFontType2, Type0 and
        /// CIDFontType0 fonts; other subtypes only need a FontDescriptor.
        /// </summary>
        private void CheckFont(PdfCosDictionary font, string pdfItemName, bool strict, string versionName)
        {
            var fontDescriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
            // A composite font has no FontDescriptor of its own, so the first DescendantFonts
            // entry is used instead. font is replaced by that descendant, which means the subtype
            // tests below see the descendant's subtype. For example, a Type0 font whose descendant
            // is CIDFontType2 is judged by the TrueType rule.
            if (fontDescriptor == null)
            {
                var descendantsArray = font[PdfNames.DescendantFonts] as PdfCosArray;
                if (descendantsArray != null)
                {
                    font = descendantsArray[0] as PdfCosDictionary;
                    if (font != null)
                    {
                        fontDescriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }
            // When neither the font nor its first descendant has a descriptor, it is treated as a
            // standard, non-embedded font and no further checks run.
            if (fontDescriptor == null)
            {
                _aggregatedExceptions.Add(new PdfAException(PdfAError.StandardPdfFontIsNotAllowed, pdfItemName + ". In order to generate " + versionName + " document, remove standard fonts."));
                return;
            }

            // FontFile, FontFile2 and FontFile3 are the three embedded-program keys, and each
            // counts only when it holds a stream.
            bool isEmbeddedType1 = fontDescriptor[PdfNames.FontFile] is PdfCosStream;
            bool isEmbeddedType2 = fontDescriptor[PdfNames.FontFile2] is PdfCosStream;
            bool isEmbeddedType3 = fontDescriptor[PdfNames.FontFile3] is PdfCosStream;
            string subtype = font.DetachIcon(PdfNames.Subtype.Value, string.Empty);
            // Type1 passes with either FontFile or FontFile3.
            if (subtype == PdfNames.Type1.Value && !isEmbeddedType3 && !isEmbeddedType1)
            {
                _aggregatedExceptions.Add(new PdfAException(PdfAError.Type1FontIsNotEmbedded, pdfItemName + ". In order to generate " + versionName + " document, embed all Type1 fonts."));
            }
            if ((subtype == PdfNames.TrueType.Value || subtype == PdfNames.CIDFontType2.Value) && !isEmbeddedType2)
            {
                // The TrueType and CIDFontType2 embedding check runs only when strict is true.
                // Non-strict validation lets these fonts through without FontFile2.
                if (strict != false)
                {
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.TrueTypeFontIsNotEmbedded, pdfItemName + ". In order to generate " + versionName + " document, embed all TrueType fonts."));
                }
            }
            // Type0 and CIDFontType0 pass only with FontFile3, so a CIDFontType0 with FontFile
            // alone fails.
            if ((subtype == PdfNames.Type0.Value || subtype == PdfNames.CIDFontType0.Value) && !isEmbeddedType3)
            {
                _aggregatedExceptions.Add(new PdfAException(PdfAError.Type0FontIsNotEmbedded, pdfItemName + ". In order to generate " + versionName + " document, embed all Type0 fonts."));
            }
        }

        /// <summary>
        /// Checks each named graphics state, labelling it with its resource key.
        /// </summary>
        private void CheckExtGStates(PdfCosDictionary extGs, string pdfItemName, PdfAFormat pdfAVersion, string versionName)
        {
            foreach (var key in extGs.Keys)
            {
                var extG = extGs[key] as PdfCosDictionary;
                CheckExtGState(extG, pdfItemName + " - " + key, pdfAVersion, versionName);
            }
        }

        /// <summary>
        /// Any TR key fails, TR2 must read Identity, and the RI intent must be one of the four
        /// standard names. For PDF/A-1b the state also may not have a High value other than "A", a
        /// blend mode other than Normal or Compatible, or any CA or ca key.
        /// </summary>
        private void CheckExtGState(PdfCosDictionary extG, string pdfItemName, PdfAFormat pdfAVersion, string versionName)
        {
            if (extG[PdfNames.TR] != null)
            {
                _aggregatedExceptions.Add(new PdfAException(PdfAError.ExtendedGraphicStateTRKeyIsNotAllowed, pdfItemName + ". In order to generate " + versionName + " document, remove ExtGState TR (Transfer Function) key."));
            }
            // Only a TR2 lookup that gives something other than Identity fails.
            if (extG.DetachIcon(PdfNames.TR2.Value, "Identity") != "Identity")
            {
                _aggregatedExceptions.Add(new PdfAException(PdfAError.ExtendedGraphicStateTR2KeyIsNotAllowed, pdfItemName + ". In order to generate " + versionName + " document, remove ExtGState TR2 key."));
            }
            string intent = extG.DetachIcon(PdfNames.RI.Value, PdfNames.RelativeColorimetric.Value);
            if (intent != PdfNames.RelativeColorimetric.Value)
            {
                if (intent != PdfNames.Saturation.Value)
                {
                    if (intent != PdfNames.Perceptual.Value)
                    {
                        if (intent != PdfNames.AbsoluteColorimetric.Value)
                        {
                            _aggregatedExceptions.Add(new PdfAException(PdfAError.ExtendedGraphicStateRenderingIntentIsNotAllowed, pdfItemName + ". Set ExtGState rendering intent correctly (remove " + intent + " value) in order to generate " + versionName + " document."));
                        }
                    }
                }
            }
            if (pdfAVersion == PdfAFormat.PdfA1b)
            {
                if (extG.DetachIcon(PdfNames.High.Value, "A") != "A")
                {
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.ExtendedGraphicStateSoftMaskIsNotAllowed, pdfItemName + ". In order to generate " + versionName + " document, remove ExtGState SGMask (Alpha channel) key"));
                }
                string blendMode = extG.DetachIcon(PdfNames.BM.Value, "Normal");
                if (blendMode != "Normal")
                {
                    if (blendMode != "Compatible")
                    {
                        _aggregatedExceptions.Add(new PdfAException(PdfAError.ExtendedGraphicStateBlendModeIsNotAllowed, pdfItemName + ". Set ExtGState blend mode correctly (remove " + blendMode + " value) in order to generate " + versionName + " document."));
                    }
                }
                // Unlike the annotation opacity check, mere presence fails here, so CA 1.0 is
                // reported too. CA and ca are checked separately, and each adds its own error.
                if (extG[PdfNames.CA] != null)
                {
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.ExtendedGraphicStateAlphaChannelIsNotAllowed, pdfItemName + ". In order to generate " + versionName + " document, remove ExtGState CA (Alpha channel) key"));
                }
                if (extG[PdfNames.ca] != null)
                {
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.ExtendedGraphicStateAlphaChannelIsNotAllowed, pdfItemName + ". In order to generate " + versionName + " document, remove ExtGState ca (Alpha channel) key"));
                }
            }
        }

        /// <summary>
        /// Scans array-form color spaces for Indexed and ICCBased entries that name DeviceRGB or
        /// DeviceCMYK. It then reports a mix of both, and any kind that has no matching output
        /// intent. Entries given as a plain name are not arrays and are skipped.
        /// </summary>
        private void CheckColorSpaces(PdfCosDictionary colorSpace, string pdfItemName, string versionName)
        {
            bool gray = false;
            bool cmyk = false;
            bool rgb = false;
            foreach (var key in colorSpace.Keys)
            {
                PdfCosArray currentColorspace = colorSpace.FormatOptions(key, null);
                if (currentColorspace != null)
                {
                    PdfCosName colorSpaceName0 = currentColorspace[0] as PdfCosName;
                    if (colorSpaceName0 != null)
                    {
                        // For Indexed, the base color space sits at position 1, for example
                        // [Indexed DeviceRGB 255 lookup].
                        if (colorSpaceName0.Value == PdfNames.Indexed.Value)
                        {
                            PdfCosName colorSpaceBase = currentColorspace[1] as PdfCosName;
                            if (colorSpaceBase != null)
                            {
                                if (colorSpaceBase.Value == PdfNames.DeviceCMYK.Value)
                                    cmyk = true;
                                if (colorSpaceBase.Value == PdfNames.DeviceRGB.Value)
                                    rgb = true;
                            }
                        }
                        // For ICCBased, position 2 is read as a name, and only a DeviceRGB or
                        // DeviceCMYK name there counts.
                        if (colorSpaceName0.Value == PdfNames.ICCBased.Value)
                        {
                            PdfCosName colorSpaceBase = currentColorspace[2] as PdfCosName;
                            if (colorSpaceBase != null)
                            {
                                if (colorSpaceBase.Value == PdfNames.DeviceCMYK.Value)
                                    cmyk = true;
                                if (colorSpaceBase.Value == PdfNames.DeviceRGB.Value)
                                    rgb = true;
                            }
                        }
                    }
                }
            }
            // One Indexed DeviceRGB and one Indexed DeviceCMYK in the same resource dictionary add
            // the mix error, and then each kind is still checked against its output intent flag.
            if (cmyk && rgb)
            {
                _aggregatedExceptions.Add(new PdfAException(PdfAError.RgbCmykMixIsNotAllowed, pdfItemName + " - ColorSpace. In order to generate " + versionName + " document, PDF/A agregator tool found \"RGB\" and \"CMYK\", that refers to input device characterization profile, and \"RGB\" or \"CMYK\", that can refer to device independent color value. Mixing those in one document is not allowed in PDF/A."));
            }
            // With only a CMYK output intent, an RGB-based entry adds the RGB profile error; the
            // reverse holds for CMYK below.
            if ((gray || rgb) && !isRGBOutputIntent)
            {
                _aggregatedExceptions.Add(new PdfAException(PdfAError.RgbOutputProfileDoesNotMatchDocumentContent, pdfItemName + ". PDF/X aggregator tool found some colourants, assigned to RGB color space in ColorSpacesResources dictionary."));
            }
            if ((gray || cmyk) && !isCMYKOutputIntent)
            {
                _aggregatedExceptions.Add(new PdfAException(PdfAError.CmykOutputProfileDoesNotMatchDocumentContent, pdfItemName + ". PDF/X aggregator tool found some colourants, assigned to CMYK color space in ColorSpacesResources dictionary."));
            }
        }

        /// <summary>
        /// Handles pattern type 1 (tiling) by checking its resources, and type 2 (shading) by
        /// checking its ExtGState and Shading; other types are ignored.
        /// </summary>
        private void CheckPatterns(PdfCosDictionary patterns, string pdfItemName, bool strict, PdfAFormat pdfAVersion, string versionName)
        {
            foreach (var key in patterns.Keys)
            {
                // The key is mapped through GetMatchingName before the lookup, while the plain key
                // is used in the label.
                var name = PdfNames.GetMatchingName(key);
                var pattern = patterns[name] as PdfCosDictionary;
                var type = pattern.AddQueue(PdfNames.PatternType.Value, 1); //Default type = 1 - tiling pattern
                switch (type)
                {
                    case 1:  //tiling, check out resources                     
                        var resources = pattern[PdfNames.Resources] as PdfCosDictionary;
                        // The continue moves on to the next pattern key, since it applies to the
                        // foreach loop rather than the switch.
                        if (resources == null)
                            continue;
                        // Tiling pattern resources go through the full recursion, so XObjects
                        // inside a pattern are also recorded in _processedDictionaries.
                        CheckResources(resources, pdfItemName + " - " + key + " pattern", strict, pdfAVersion, versionName);
                        break;
                    case 2: //shading, check out ExtGStates and shading steams                        
                        // In a shading pattern, ExtGState and Shading are each a single
                        // dictionary, so they go straight to CheckExtGState and CheckShading
                        // instead of the walkers that expect a map of names.
                        var patExtGStates = pattern[PdfNames.ExtGState] as PdfCosDictionary;
                        if (patExtGStates != null)
                        {
                            CheckExtGState(patExtGStates, pdfItemName + " - " + key, pdfAVersion, versionName);
                        }
                        var patShadings = pattern[PdfNames.Shading] as PdfCosDictionary;
                        if (patShadings != null)
                        {
                            CheckShading(patShadings, pdfItemName + " - " + key);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Checks each shading resource, labelling it with its key.
        /// </summary>
        private void CheckShadings(PdfCosDictionary shadings, string pdfItemName)
        {
            foreach (var key in shadings.Keys)
            {
                var shading = shadings[key] as PdfCosDictionary;
                CheckShading(shading, pdfItemName + " - " + key);
            }
        }

        /// <summary>
        /// Compares the shading's ColorSpace, read as a string, with the output intent flags:
        /// DeviceRGB or CalRGB needs an RGB intent. Any other value is not checked here.
        /// </summary>
        private void CheckShading(PdfCosDictionary shading, string pdfItemName)
        {
            string colorSpaceName = shading.GetKeyValueAsString(PdfNames.ColorSpace, string.Empty);
            if (colorSpaceName == PdfNames.DeviceRGB.Value || colorSpaceName == PdfNames.CalRGB.Value)
            {
                if (!isRGBOutputIntent)
                {
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.RgbOutputProfileDoesNotMatchDocumentContent, pdfItemName + ". PDF/X aggregator tool found some colourants, assigned to RGB color space in Shading dictionary."));
                }
            }
            // DeviceCMYK needs a CMYK intent.
            if (colorSpaceName == PdfNames.DeviceCMYK.Value)
            {
                if (!isCMYKOutputIntent)
                {
                    _aggregatedExceptions.Add(new PdfAException(PdfAError.CmykOutputProfileDoesNotMatchDocumentContent, pdfItemName + ". PDF/X aggregator tool found some colourants, assigned to CMYK color space in Shading dictionary."));
                }
            }
        }

        /// <summary>
        /// Returns true for Launch, Thread, JavaScript, Sound, Movie and Hide; every other value,
        /// including the empty string, is allowed. It is used for the document OpenAction and for
        /// annotation A actions.
        /// </summary>
        private bool IsActionTypeNotAllowed(string subtype)
        {
            if (subtype == PdfActionType.Launch)
                return true;
            if (subtype == PdfActionType.Thread)
                return true;
            if (subtype == PdfActionType.JavaScript)
                return true;
            if (subtype == PdfActionType.Sound)
                return true;
            if (subtype == PdfActionType.Movie)
                return true;
            if (subtype == PdfActionType.Hide)
                return true;
            return false;
        }

        #endregion

    }
}
