/*
 * Checks a document's catalog dictionary against rules chosen by a PdfAFormat value and collects
 * every violation as a PdfAException instead of stopping at the first one. On success it writes
 * the part and conformance level into the XMP metadata before the document is saved. Save runs the
 * sequence: begin the save, validate, throw one aggregate exception if anything was collected,
 * then Allocate and write. Validation runs the catalog checks first, then CheckOutputIntents,
 * whose RGB and CMYK flags the later page, annotation, color space and shading checks read, so it
 * must run before CheckPages. Resource dictionaries are walked recursively, and m_resources
 * records XObject streams already visited so that shared ones are checked once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Uwp;

namespace MivaFen.Standards
{
   /// <summary>
   /// Represents PDF/A formatter.
   /// </summary>
   public class PdfAFormatter : PdfStandardFormatter
   {
      /// <summary>
      /// The format chosen at construction. It decides which checks run, since several apply to
      /// PdfA1b alone, and which part and conformance level Allocate writes.
      /// </summary>
      private PdfAFormat m_format;
      /// <summary>
      /// Label used only in error messages, such as "PDF/A-2" for PdfA2b. The constructor sets it
      /// and ValidateDocument passes it down as the standard parameter.
      /// </summary>
      private string m_standard;
      /// <summary>
      /// XObject streams already inspected in the current pass, keyed by stream instance. It is
      /// cleared at the start of each ValidateDocument, so a stream referenced from several pages
      /// or forms is checked once per pass.
      /// </summary>
      private Dictionary<PdfCosDictionary, bool> m_resources;
      /// <summary>
      /// Each rule violation found is appended here, and callers turn a non-empty list into a
      /// PdfAAggregateException. Entries are not deduplicated, so the same problem on two pages
      /// produces two entries.
      /// </summary>
      private List<PdfAException> m_reasons = new List<PdfAException>();
      /// <summary>
      /// Set to true by CheckOutputIntents when a /GTS_PDFA1 output intent has a 3-component
      /// profile. Page content, annotation colors, color spaces and shadings read it.
      /// </summary>
      private bool m_outputIntentRgbUse = false;
      /// <summary>
      /// Counterpart of the RGB flag for a 4-component profile. Both flags can be true when the
      /// catalog lists one intent of each kind.
      /// </summary>
      private bool m_outputIntentCmykUse = false;

      /// <summary>
      /// Reached only through the this() chain of the public constructor, so the field initializers
      /// of m_reasons and the two flags run here first.
      /// </summary>
      private PdfAFormatter()
      {
      }

      /// <summary>
      /// Creates new PDF/A formatter.
      /// </summary>
      /// <param name="format">PDF/A format.</param>
      public PdfAFormatter(PdfAFormat format): this()
      {
         this.m_format = format;
         // Default label, kept for any format value the switch below does not list.
         this.m_standard = "PDF/A";

         // Each case group shares one label. For example, PdfA3u falls into the third group and
         // gives "PDF/A-3".
         switch (format)
         {
            case PdfAFormat.PdfA1b:
               {
                  this.m_standard = "PDF/A-1";
                  break;
               }
            case PdfAFormat.PdfA2a:
            case PdfAFormat.PdfA2b:
            case PdfAFormat.PdfA2u:
               {
                  this.m_standard = "PDF/A-2";
                  break;
               }
            case PdfAFormat.PdfA3a:
            case PdfAFormat.PdfA3b:
            case PdfAFormat.PdfA3u:
               {
                  this.m_standard = "PDF/A-3";
                  break;
               }
         }

         // Created empty here. ValidateDocument clears it again before every pass.
         this.m_resources = new Dictionary<PdfCosDictionary, bool>();
      }

      /// <summary>
      /// Saves PDF/A document to the disk file.
      /// </summary>
      /// <param name="document">The document to save.</param>
      /// <param name="fileName">The name of the file.</param>
      /// <param name="format">Format of PDF/A standard.</param>
      public static void Save(PdfFixedDocument document, string fileName, PdfAFormat format)
      {
         // FileMode.Create truncates an existing file of that name, and FileShare.Read lets other
         // processes read the file while it is being written.
         using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
         {
            // Validation happens inside this call, so a validation exception leaves the using
            // block after the file has already been created or truncated. The block still disposes
            // the stream.
            Save(document, stream, format);

            // Flush and Close run explicitly. The Dispose at the end of the using block then finds
            // the stream already closed.
            stream.Flush();
            stream.Close();
         }
      }

      /// <summary>
      /// Saves PDF/A document to the stream.
      /// </summary>
      /// <param name="document">The document to save.</param>
      /// <param name="stream">The target output stream.</param>
      /// <param name="format">Format of PDF/A standard.</param>
      public static void Save(PdfFixedDocument document, Stream stream, PdfAFormat format)
      {
         // The token from CreateSequence().Next() is handed to BeginSave and is later assigned
         // back to document.SaveState, just before the real Save.
         int saveState = document.SaveSettings.CreateSequence().Next();
         // A new formatter for every save, so the reasons list, the visited-stream map and the
         // output-intent flags start out empty or false for this document.
         PdfAFormatter formatter = new PdfAFormatter(format);
         // BeginSave runs before validation, so validation reads the catalog dictionary as it
         // stands after BeginSave.
         document.BeginSave(saveState);
         // autoClone is passed as true. In this file it matters only in CheckFontDictionary, where
         // it decides whether a TrueType or CIDFontType2 font without /FontFile2 is reported.
         formatter.ValidateDocument(document.CosDictionary, true);
         // All collected violations are raised together. When any exist, Allocate and Save do not
         // run, so the XMP metadata is left unchanged and nothing is written to the stream.
         if (formatter.m_reasons.Count > 0) throw new PdfAAggregateException(PdfAError.InvalidPdfADocument, "One or more errors have occured.", formatter.m_reasons);
         // The XMP identification is written only once validation has found no violations.
         formatter.Allocate(document);
         // The token from the start of the method is restored on the document right before the
         // output is written.
         document.SaveState = saveState;
         document.Save(stream);
      }
      /// <summary>
      /// Validates the document against the PDF/A format.
      /// </summary>
      /// <param name="document">The document to validate.</param> 
      /// <param name="autoClone">Flag passed to the validation checks.</param>
      internal override void ExtractResource(PdfFixedDocument document, bool autoClone)
      {
         // Reasons left over from an earlier call on the same formatter are dropped, so the
         // exception below reflects only this document.
         m_reasons.Clear();
         ValidateDocument(document.CosDictionary, autoClone);
         // Same failure rule as Save: any collected reason ends the call with one aggregate
         // exception carrying all of them.
         if (m_reasons.Count > 0) throw new PdfAAggregateException(PdfAError.InvalidPdfADocument, "One or more errors have occured.", m_reasons);
      }
      /// <summary>
      /// Writes the PDF/A identification into the document's XMP metadata.
      /// </summary>
      /// <param name="document">The document to save.</param>
      internal override void Allocate(PdfFixedDocument document)
      {
         // Marks the XMP packet as carrying document metadata before the part and conformance
         // fields are filled in.
         document.XmpMetadata.HasDocumentMetadata = true;
         // Part is the digit of the standard and ConformanceLevel its letter. For example, PdfA2u
         // gives Part "2" and ConformanceLevel "U". A format value not listed leaves both fields
         // unchanged.
         switch (m_format)
         {
            case PdfAFormat.PdfA1b:
               {
                  document.XmpMetadata.Part = "1";
                  document.XmpMetadata.ConformanceLevel = "B";
                  break;
               }
            case PdfAFormat.PdfA2a:
               {
                  document.XmpMetadata.Part = "2";
                  document.XmpMetadata.ConformanceLevel = "A";
                  break;
               }
            case PdfAFormat.PdfA2b:
               {
                  document.XmpMetadata.Part = "2";
                  document.XmpMetadata.ConformanceLevel = "B";
                  break;
               }
            case PdfAFormat.PdfA2u:
               {
                  document.XmpMetadata.Part = "2";
                  document.XmpMetadata.ConformanceLevel = "U";
                  break;
               }
            case PdfAFormat.PdfA3a:
               {
                  document.XmpMetadata.Part = "3";
                  document.XmpMetadata.ConformanceLevel = "A";
                  break;
               }
            case PdfAFormat.PdfA3b:
               {
                  document.XmpMetadata.Part = "3";
                  document.XmpMetadata.ConformanceLevel = "B";
                  break;
               }
            case PdfAFormat.PdfA3u:
               {
                  document.XmpMetadata.Part = "3";
                  document.XmpMetadata.ConformanceLevel = "U";
                  break;
               }
         }
      }

      private void ValidateDocument(PdfCosDictionary targetDictionary, bool autoClone)
      {
         // Resets the visited-stream map, so every XObject is checked again in this pass even if
         // an earlier pass on this instance saw it.
         this.m_resources.Clear();

         // Attachments and optional content are checked for PdfA1b only. The PDF/A-2 and PDF/A-3
         // formats skip these two checks.
         if (this.m_format == PdfAFormat.PdfA1b) this.CheckEmbeddedFiles(targetDictionary, this.m_standard);
         if (this.m_format == PdfAFormat.PdfA1b) this.CheckOptionalContent(targetDictionary, this.m_standard);
         this.CheckDocumentActions(targetDictionary, this.m_standard);
         this.CheckMetadata(targetDictionary, this.m_standard);
         this.CheckAcroForm(targetDictionary, this.m_standard);
         // Adds no reasons of its own. It only sets the RGB and CMYK flags, which is why it has to
         // run before CheckPages reads them.
         this.CheckOutputIntents(targetDictionary);

         // Page-level checks run last. They cover annotations, content streams and all nested
         // resources.
         this.CheckPages(targetDictionary, autoClone, this.m_format, this.m_standard);
      }

      private void CheckEmbeddedFiles(PdfCosDictionary targetDictionary, string standard)
      {
         // /EmbeddedFiles is looked for inside the catalog's /Names dictionary. Its presence alone
         // is a violation, whatever it contains.
         PdfCosDictionary namesDictionary = targetDictionary[PdfNames.Names] as PdfCosDictionary;
         if (namesDictionary != null)
         {
            PdfCosDictionary embeddedFiles = namesDictionary[PdfNames.EmbeddedFiles] as PdfCosDictionary;
            if (embeddedFiles != null) this.m_reasons.Add(new PdfAException(PdfAError.DocumentAttachmentsAreNotAllowed, "Document: File attachments are not allowed in a " + standard + " document."));
         }
      }

      private void CheckOptionalContent(PdfCosDictionary targetDictionary, string standard)
      {
         // Any /OCProperties dictionary in the catalog counts, even an empty one.
         PdfCosDictionary ocProperties = targetDictionary[PdfNames.OCProperties] as PdfCosDictionary;
         if (ocProperties != null) this.m_reasons.Add(new PdfAException(PdfAError.OptionalContentIsNotAllowed, "Document: Optional content is not allowed in a " + standard + " document."));
      }

      private void CheckDocumentActions(PdfCosDictionary targetDictionary, string standard)
      {
         // A catalog-level /AA dictionary is reported whatever actions it holds.
         PdfCosDictionary docAction = targetDictionary[PdfNames.AA] as PdfCosDictionary;
         if (docAction != null) this.m_reasons.Add(new PdfAException(PdfAError.DocumentAdditionalActionsAreNotAllowed, "Document: Document additional actions are not allowed in a " + standard + " document."));
         // /OpenAction is inspected only when it is a dictionary. An array-form destination fails
         // the cast and is not checked.
         PdfCosDictionary openAction = targetDictionary[PdfNames.OpenAction] as PdfCosDictionary;

         if (openAction != null)
         {
            // A missing /S gives "", which IsProhibitedAction does not list, so an action without
            // a type passes.
            string type = openAction.GetNameValue("/S", "");
            if (IsProhibitedAction(type) == true) this.m_reasons.Add(new PdfAException(PdfAError.DocumentOpenActionTypeIsNotAllowed, "Document: The type of the document's open action is not allowed in a " + standard + " document."));
         }
      }

      private void CheckMetadata(PdfCosDictionary targetDictionary, string standard)
      {
         // The entry must be a stream object. A /Metadata entry of any other type is reported as
         // missing too.
         PdfCosStream metadataStream = targetDictionary[PdfNames.Metadata] as PdfCosStream;
         if (metadataStream == null) this.m_reasons.Add(new PdfAException(PdfAError.DocumentMetadataIsMissing, "Document: Document metadata is mandatory in a " + standard + " document."));
      }

      private void CheckAcroForm(PdfCosDictionary targetDictionary, string standard)
      {
         PdfCosDictionary acroForm = targetDictionary[PdfNames.AcroForm] as PdfCosDictionary;

         if (acroForm != null)
         {
            // An absent key defaults to false, so only an explicit true value is reported.
            if (acroForm.GetBooleanValue("/NeedAppearances", false) == true) this.m_reasons.Add(new PdfAException(PdfAError.DocumentAcroFormNeedAppearancesKeyIsNotAllowed, "Document: The /NeedAppearances key in document's AcroForm cannot be set to true in a " + standard + " document."));
         }
      }

      private void CheckOutputIntents(PdfCosDictionary targetDictionary)
      {
         PdfCosArray outputIntents = targetDictionary[PdfNames.OutputIntents] as PdfCosArray;

         if (outputIntents != null)
         {
            for (int i = 0; i < outputIntents.Length; i++)
            {
               // Entries that are not dictionaries are skipped.
               PdfCosDictionary outInentDictionary = outputIntents[i] as PdfCosDictionary;

               if (outInentDictionary != null)
               {
                  // Only intents whose /S is /GTS_PDFA1 are considered. Intents with any other
                  // subtype never set the flags.
                  if (outInentDictionary.GetNameValue("/S", "") == "/GTS_PDFA1")
                  {
                     PdfCosStream outputProfile = outInentDictionary[PdfNames.DestOutputProfile] as PdfCosStream;

                     if (outputProfile != null)
                     {
                        int n = outputProfile.GetIntegerValue("/N", 0); // number of components in output profile

                        // A value of 3 sets the RGB flag and 4 sets the CMYK flag. Any other
                        // count, including a missing /N read as 0, sets neither. A profile stored
                        // as something other than a stream is ignored as well.
                        if (n == 3) this.m_outputIntentRgbUse = true;
                        if (n == 4) this.m_outputIntentCmykUse = true;
                     }
                  }
               }
            }
         }
      }

      private void CheckPages(PdfCosDictionary targetDictionary, bool autoClone, PdfAFormat format, string standard)
      {
         // A catalog without a /Pages dictionary skips all page, annotation and resource checks.
         PdfCosDictionary pages = targetDictionary[PdfNames.Pages] as PdfCosDictionary;

         if (pages != null)
         {
            int pageIndex = 0;

            // Only the direct /Kids of the root /Pages dictionary are visited, and each dictionary
            // entry is treated as a page.
            PdfCosArray kidsArray = pages[PdfNames.Kids] as PdfCosArray;
            if (kidsArray != null)
            {
               for (int i = 0; i < kidsArray.Length; i++)
               {
                  PdfCosDictionary page = kidsArray[i] as PdfCosDictionary;
                  if (page != null) this.CheckPage(page, pageIndex, autoClone, format, standard);
                  // The index advances even for entries that are not dictionaries, so the
                  // zero-based numbers in messages match positions in /Kids.
                  pageIndex = pageIndex + 1;
               }
            }
         }
      }

      /// <summary>
      /// Runs annotation checks, then page transparency (PdfA1b only), then content, then
      /// resources. Every message for this page is prefixed "Page N".
      /// </summary>
      private void CheckPage(PdfCosDictionary page, int pageIndex, bool autoClone, PdfAFormat format, string standard)
      {
         this.CheckAnnotations(page, pageIndex, autoClone, format, standard);
         if (format == PdfAFormat.PdfA1b) this.CheckPageTransparency(page, pageIndex, standard);
         this.CheckPageContent(page, pageIndex, standard);

         // Pages without a /Resources dictionary pass null, and CheckResources returns at once in
         // that case.
         PdfCosDictionary resources = page[PdfNames.Resources] as PdfCosDictionary;
         this.CheckResources(resources, "Page " + pageIndex.ToString(), autoClone, format, standard);
      }

      private void CheckPageTransparency(PdfCosDictionary page, int pageIndex, string standard)
      {
         // A page /Group whose /S is /Transparency is reported. The report reuses the XObject
         // transparency-group error code.
         PdfCosDictionary group = page[PdfNames.Group] as PdfCosDictionary;

         if (group != null)
         {
            if (group.GetNameValue("/S", "") == "/Transparency") this.m_reasons.Add(new PdfAException(PdfAError.XObjectTransparencyGroupIsNotAllowed, "Page " + pageIndex.ToString() + ": Page transparency group is not allowed in a " + standard + " document."));
         }
      }

      private void CheckPageContent(PdfCosDictionary page, int pageIndex, string standard)
      {
         // /Contents may be an array of streams or a single stream. The single stream is wrapped
         // in a temporary array so one loop handles both, and a missing /Contents leaves the array
         // empty so nothing is parsed.
         PdfCosArray contents = page[PdfNames.Contents] as PdfCosArray;

         if (contents == null)
         {
            contents = new PdfCosArray();
            PdfCosStream contentStream = page[PdfNames.Contents] as PdfCosStream;
            if (contentStream != null) contents.Add(contentStream);
         }

         bool rgbIsUsed = false;
         bool cmykIsUsed = false;
         bool grayIsUsed = false;
         // One parser and one HashSet are shared by all content streams of the page, and the page
         // dictionary is set as the parser context.
         ContentStreamParser parser = new ContentStreamParser(null, null);
         parser.Context = page;
         HashSet<PdfCosDictionary> list = new HashSet<PdfCosDictionary>();

         for (int i = 0; i < contents.Length; i++)
         {
            PdfCosStream contentStream = contents[i] as PdfCosStream;
            // Parses the decoded data of each stream. Array entries that are not streams are
            // skipped, but the color flags are still merged for them.
            if (contentStream != null) parser.ParseContent(contentStream.DecodedStream, false, false, list);

            // ORing keeps a color family marked once any stream on the page has used it.
            rgbIsUsed = rgbIsUsed || parser.RgbIsUsed;
            cmykIsUsed = cmykIsUsed || parser.CmykIsUsed;
            grayIsUsed = grayIsUsed || parser.GrayIsUsed;
         }
         // Called once, after the last content stream has been parsed.
         parser.HandleEndParsing();

         // Reported only when neither output-intent flag is set. For example, a page drawing in
         // RGB passes when the document has only a 4-component profile, because the CMYK flag is
         // true.
         if ((rgbIsUsed || cmykIsUsed) && !this.m_outputIntentRgbUse && !this.m_outputIntentCmykUse) this.m_reasons.Add(new PdfAException(PdfAError.RgbCmykMixIsNotAllowed, "Page " + pageIndex.ToString() + ": RGB and/or CMYK colors cannot be used if the document does not include an output profile."));
      }

      private void CheckAnnotations(PdfCosDictionary page, int pageIndex, bool autoClone, PdfAFormat format, string standard)
      {
         // GetArray with a null default lets pages without /Annots skip the loop.
         PdfCosArray annots = page.GetArray("/Annots", null);

         if (annots != null)
         {
            for (int i = 0; i < annots.Length; i++)
            {
               PdfCosDictionary annotation = annots[i] as PdfCosDictionary;

               // The subtype is read again here only to pick out widgets for the extra checks
               // below.
               string type = annotation.GetNameValue("/Subtype", "");
               // Every annotation gets the general checks, and widgets also get
               // CheckAnnotationWidget. A widget whose /A is a listed action type is therefore
               // reported twice, once by each method.
               this.ProcessAnnotation(annotation, pageIndex, i, standard, format, autoClone);

               if (type == "/Widget")
               {
                  this.CheckAnnotationWidget(annotation, pageIndex, i, format, standard);
               }
            }
         }
      }

      /// <summary>
      /// annotationIndex is the position in /Annots. Together with pageIndex it builds the "Page N
      /// Annotation M" prefix of every message.
      /// </summary>
      private void ProcessAnnotation(PdfCosDictionary annotation, int pageIndex, int annotationIndex, string standard, PdfAFormat format, bool autoClone)
      {
         string type = annotation.GetNameValue("/Subtype", "");

         // Allowed list of subtypes. Anything else, including a missing subtype read as "", is
         // reported with that subtype quoted in the message.
         if (!(type == "/Text" ||
             type == "/Link" ||
             type == "/FreeText" ||
             type == "/Line" ||
             type == "/Square" ||
             type == "/Circle" ||
             type == "/Highlight" ||
             type == "/Underline" ||
             type == "/Squiggly" ||
             type == "/StrikeOut" ||
             type == "/Stamp" ||
             type == "/Ink" ||
             type == "/Popup" ||
             type == "/Widget" ||
             type == "/PrinterMark" ||
             type == "/TrapNet")) this.m_reasons.Add(new PdfAException(PdfAError.AnnotationTypeIsNotAllowed, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Annotation type \"" + type + "\" is not allowed in a " + standard + " document."));

         // Any annotation-level /AA dictionary is reported, whatever it contains.
         PdfCosDictionary anotationAction = annotation[PdfNames.AA] as PdfCosDictionary;
         if (anotationAction != null) this.m_reasons.Add(new PdfAException(PdfAError.AnnotationAdditionalActionsAreNotAllowed, ""));

         PdfCosDictionary action = annotation[PdfNames.A] as PdfCosDictionary;

         if (action != null)
         {
            string actionType = action.GetNameValue("/S", "");
            // Uses the same list of prohibited action types as the document's open action.
            if (IsProhibitedAction(actionType) == true) this.m_reasons.Add(new PdfAException(PdfAError.AnnotationActionTypeIsNotAllowed, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Annotation action type \"" + actionType + "\" is not allowed in a " + standard + " document."));
         }

         if (format == PdfAFormat.PdfA1b)
         {
            // Checked for PdfA1b only. A missing /CA defaults to 1.0 and passes.
            if (annotation.GetDoubleValue("/CA", 1.0) < 1.0) this.m_reasons.Add(new PdfAException(PdfAError.AnnotationOpacityIsNotAllowed, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Annotation opacity cannot be less than 1 in a " + standard + " document."));
         }

         // /F must be present. When it is absent none of the flag-bit checks below run, so only
         // this one reason is recorded.
         if (annotation[PdfNames.F] == null)
         {
            this.m_reasons.Add(new PdfAException(PdfAError.AnnotationFKeyIsMissing, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Annotation F (Flags) key is mandatory in a " + standard + " document."));
         }
         else
         {
            // Bits tested: 1 invisible, 2 hidden, 4 print, 8 NoZoom, 16 NoRotate. For example, F =
            // 4 passes the three general checks. A /Text annotation with F = 28 (4+8+16) passes
            // all five, while one with F = 4 gets both the NoZoom and the NoRotate reasons.
            int flags = annotation.GetIntegerValue("/F", 0);

            if ((flags & 1) == 1) this.m_reasons.Add(new PdfAException(PdfAError.AnnotationIsNotVisible, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Invisible annotation is not allowed in a " + standard + " document."));
            if ((flags & 2) == 2) this.m_reasons.Add(new PdfAException(PdfAError.AnnotationIsHidden, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Annotation cannot be hidden in a " + standard + " document."));
            if ((flags & 4) == 0) this.m_reasons.Add(new PdfAException(PdfAError.AnnotationIsNotPrintable, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Unprintable annotation is not allowed in a " + standard + " document."));

            if (type == "/Text")
            {
               if ((flags & 8) == 0) this.m_reasons.Add(new PdfAException(PdfAError.TextAnnotationCanBeZoomed, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Text annotation with NoZoom flag set to false is not allowed in a " + standard + " document."));
               if ((flags & 16) == 0) this.m_reasons.Add(new PdfAException(PdfAError.TextAnnotationCanBeRotated, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Text annotation with NoRotate flag set to false is not allowed in a " + standard + " document."));
            }
         }

         // When /C is present, a three-element array passes only if an RGB output profile was
         // found. Any other length, including an empty array, is reported. For example, [1 0 0]
         // with only a CMYK profile is reported. A /C value that is not an array leaves colorIsOk
         // true and passes.
         if (annotation[PdfNames.C] != null)
         {
            bool colorIsOk = true;
            PdfCosArray colorArray = annotation[PdfNames.C] as PdfCosArray;

            if (colorArray != null)
            {
               if (colorArray.Length != 3 || (colorArray.Length == 3 && !this.m_outputIntentRgbUse)) colorIsOk = false;
            }

            if (colorIsOk == false) this.m_reasons.Add(new PdfAException(PdfAError.AnnotationColorIsNotRgb, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Annotation color must be RGB and document Output Profile must be RGB in a " + standard + " document."));
         }

         // Same rule as for /C, applied to the interior color /IC.
         if (annotation[PdfNames.IC] != null)
         {
            bool colorIsOk = true;
            PdfCosArray colorArray = annotation[PdfNames.IC] as PdfCosArray;

            if (colorArray != null)
            {
               if (colorArray.Length != 3 || (colorArray.Length == 3 && !this.m_outputIntentRgbUse)) colorIsOk = false;
            }

            if (colorIsOk == false) this.m_reasons.Add(new PdfAException(PdfAError.AnnotationInteriorColorIsNotRgb, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Annotation interior color must be RGB and document Output Profile must be RGB in a " + standard + " document."));
         }

         // /AP is optional for annotations in general. The widget-specific requirement is enforced
         // in CheckAnnotationWidget.
         PdfCosDictionary appearance = annotation[PdfNames.AP] as PdfCosDictionary;

         if (appearance != null)
         {
            // When /AP exists it must carry /N. Without /N the remaining appearance checks are
            // skipped.
            if (appearance[PdfNames.N] == null)
            {
               this.m_reasons.Add(new PdfAException(PdfAError.AnnotationNormalAppearanceIsMissing, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Annotation normal appearance is mandatory in a " + standard + " document."));
            }
            else
            {
               // Any key besides /N, such as /D or /R, makes Count exceed 1 and is reported. The
               // /N checks still run afterwards.
               if (appearance.Count != 1) this.m_reasons.Add(new PdfAException(PdfAError.AnnotationAppearancesAreNotAllowed, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Annotation down and rollover appearances are not allowed in a " + standard + " document."));

               PdfCosDictionary appearanceN = appearance[PdfNames.N] as PdfCosDictionary;

               if (appearanceN == null)
               {
                  this.m_reasons.Add(new PdfAException(PdfAError.AnnotationNormalAppearanceIsMissing, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Annotation normal appearance is mandatory in a " + standard + " document."));
               }
               else
               {
                  // A /BBox entry is taken to mean that /N is itself the appearance form, so its
                  // /Resources are checked directly. Otherwise /N is treated as a dictionary of
                  // appearance states.
                  if (appearanceN[PdfNames.BBox] != null)
                  {
                     PdfCosDictionary resources = appearanceN[PdfNames.Resources] as PdfCosDictionary;
                     this.CheckResources(resources, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString(), autoClone, format, standard);
                  }
                  else
                  {
                     // Every state value must be a stream. Each non-stream value adds its own
                     // reason, and each stream has its /Resources checked under the same context.
                     foreach (string key in appearanceN.Keys)
                     {
                        PdfCosStream apStreamN = appearanceN[key] as PdfCosStream;

                        if (apStreamN == null)
                        {
                           this.m_reasons.Add(new PdfAException(PdfAError.AnnotationAppearanceIsInvalid, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Annotation normal appearance must be a form XObject in a " + standard + " document."));
                        }
                        else
                        {
                           PdfCosDictionary resources = apStreamN[PdfNames.Resources] as PdfCosDictionary;
                           this.CheckResources(resources, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString(), autoClone, format, standard);
                        }
                     }
                  }
               }
            }
         }
      }

      private void CheckAnnotationWidget(PdfCosDictionary annotation, int pageIndex, int annotationIndex, PdfAFormat format, string standard)
      {
         // Any /A dictionary on a widget is reported, unlike the general check, which rejects only
         // the listed action types.
         if (annotation[PdfNames.A] as PdfCosDictionary != null)
         {
            this.m_reasons.Add(new PdfAException(PdfAError.FieldWidgetActionIsNotAllowed, "Page " + pageIndex.ToString() + " Widget annotation " + annotationIndex.ToString() + ": Widget action is not allowed in a " + standard + " document."));
         }

         PdfCosDictionary appearance = annotation[PdfNames.AP] as PdfCosDictionary;

         // A missing or empty /AP is reported. Unlike ProcessAnnotation, this check does not look
         // for /N itself.
         if (appearance == null || appearance.Count == 0)
         {
            this.m_reasons.Add(new PdfAException(PdfAError.FieldWidgetAppearanceIsMissing, "Page " + pageIndex.ToString() + " Widget annotation " + annotationIndex.ToString() + ": Widget normal appearance is mandatory in a " + standard + " document."));
         }

         // Walks up the field hierarchy through /Parent and records one reason for each ancestor
         // with an /AA dictionary. The widget's own /AA is reported by ProcessAnnotation instead.
         // The walk stops at the first ancestor whose /Parent is not a dictionary.
         PdfCosDictionary parent = annotation[PdfNames.Parent] as PdfCosDictionary;

         while (parent != null)
         {
            if (parent[PdfNames.AA] as PdfCosDictionary != null)
            {
               this.m_reasons.Add(new PdfAException(PdfAError.FieldAdditionalActionsAreNotAllowed, "Page " + pageIndex.ToString() + " Widget annotation " + annotationIndex.ToString() + ": Widget additional actions are not allowed in a " + standard + " document."));
            }

            parent = parent[PdfNames.Parent] as PdfCosDictionary;
         }
      }

      private void CheckResources(PdfCosDictionary resources, string context, bool autoClone, PdfAFormat format, string standard)
      {
         // Lets callers pass a /Resources lookup result straight through without checking it for
         // null.
         if (resources == null) return;

         PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;

         if (xObjects != null)
         {
            // XObjects and tiling patterns are the two branches that lead back into this method
            // for nested resources.
            this.CheckXObjects(xObjects, context, autoClone, format, standard);
         }

         PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;

         if (fonts != null)
         {
            // Fonts are checked on every occurrence. Only XObject streams are deduplicated through
            // m_resources.
            this.CheckFonts(fonts, context, autoClone, standard);
         }

         PdfCosDictionary gStates = resources[PdfNames.ExtGState] as PdfCosDictionary;

         if (gStates != null)
         {
            this.CheckExtGStates(gStates, context, format, standard);
         }

         PdfCosDictionary colorSpaces = resources[PdfNames.ColorSpace] as PdfCosDictionary;

         if (colorSpaces != null)
         {
            this.CheckColorSpaces(colorSpaces, context, standard);
         }

         PdfCosDictionary patterns = resources[PdfNames.Pattern] as PdfCosDictionary;

         if (patterns != null)
         {
            this.CheckPatterns(patterns, context, autoClone, format, standard);
         }

         PdfCosDictionary shadings = resources[PdfNames.Shading] as PdfCosDictionary;

         if (shadings != null)
         {
            this.CheckShading(shadings, context);
         }
      }

      private void CheckXObjects(PdfCosDictionary xObjects, string context, bool autoClone, PdfAFormat format, string standard)
      {
         // Each entry's context gains its resource key, so messages name both the owner and the
         // XObject.
         foreach (string key in xObjects.Keys)
         {
            PdfCosStream stream = xObjects[key] as PdfCosStream;

            // A stream already in the map is skipped entirely. The stream is marked before its own
            // /Resources are walked, so a form that reaches itself through nested resources does
            // not recurse without end.
            if (this.m_resources.ContainsKey(stream) == false)
            {
               // The soft mask and transparency group tests apply to every XObject subtype, but
               // only for PdfA1b.
               if (format == PdfAFormat.PdfA1b) this.CheckXObjectsTransparency(stream, context + " " + key, standard);

               string streamType = stream.GetNameValue("/Subtype", "");

               if (streamType == "/Image")
               {
                  this.CheckXObjectImage(stream, context + " " + key, standard);
               }

               if (streamType == "/Form")
               {
                  this.CheckXObjectForm(stream, context + " " + key, standard);
               }

               // A PostScript XObject is reported, while any other unlisted subtype gets only the
               // transparency and resource checks.
               if (streamType == "/PS")
               {
                  this.m_reasons.Add(new PdfAException(PdfAError.PostScriptFormXObjectIsNotAllowed, context + " " + key + " XObject resource: PostScript form XObject is not allowed in a " + standard + " document."));
               }

               this.m_resources[stream] = true;

               PdfCosDictionary resources = stream[PdfNames.Resources] as PdfCosDictionary;
               // Nested resources keep the outer context rather than appending this key, so their
               // messages name the page or annotation but not this XObject.
               if (resources != null) this.CheckResources(resources, context, autoClone, format, standard);
            }
         }
      }

      private void CheckXObjectsTransparency(PdfCosStream stream, string context, string standard)
      {
         // A missing /SMask defaults to /None and passes. Any other value read as a name is
         // reported.
         string sMask = stream.GetNameValue("/SMask", "/None");
         if (sMask != "/None") this.m_reasons.Add(new PdfAException(PdfAError.XObjectSoftMaskIsNotAllowed, context + " XObject Resource: XObject softmask is not allowed in a " + standard + " document."));

         PdfCosDictionary group = stream[PdfNames.Group] as PdfCosDictionary;

         if (group != null)
         {
            if (group.GetNameValue("/S", "") == "/Transparency") this.m_reasons.Add(new PdfAException(PdfAError.XObjectTransparencyGroupIsNotAllowed, context + " XObject Resource: XObject transparency group is not allowed in a " + standard + " document."));
         }
      }

      private void CheckXObjectImage(PdfCosStream stream, string context, string standard)
      {
         // /Alternates and /OPI are reported when present with any value. /Interpolate is reported
         // only when true, and /Intent must be one of four names, with a missing entry defaulting
         // to /RelativeColorimetric.
         if (stream[PdfNames.Alternates] != null) this.m_reasons.Add(new PdfAException(PdfAError.ImageAlternatesKeyIsNotAllowed, context + " XObject Resource: /Alternates key in image XObject is not allowed in a " + standard + " document."));
         if (stream[PdfNames.OPI] != null) this.m_reasons.Add(new PdfAException(PdfAError.ImageOPIKeyIsNotAllowed, context + " XObject Resource: /OPI key in image XObject is not allowed in a " + standard + " document."));
         if (stream.GetBooleanValue("/Interpolate", false) == true) this.m_reasons.Add(new PdfAException(PdfAError.ImageInterpolateKeyIsNotAllowed, context + " XObject Resource: /Interpolate key in image XObject is not allowed in a " + standard + " document."));
         string intent = stream.GetNameValue("/Intent", "/RelativeColorimetric");
         if (intent != "/RelativeColorimetric" && intent != "/AbsoluteColorimetric" && intent != "/Perceptual" && intent != "/Saturation") this.m_reasons.Add(new PdfAException(PdfAError.ImageRenderingIntentIsNotAllowed, context + " XObject Resource: /Intent key in image XObject has a value that is not allowed in a " + standard + " document."));
      }

      private void CheckXObjectForm(PdfCosStream stream, string context, string standard)
      {
         // Each of the four keys is reported when present, whatever its value.
         if (stream[PdfNames.OPI] != null) this.m_reasons.Add(new PdfAException(PdfAError.XObjectOPIKeyIsNotAllowed, context + " XObject Resource: /OPI key in form XObject is not allowed in a " + standard + " document."));
         if (stream[PdfNames.Subtype2] != null) this.m_reasons.Add(new PdfAException(PdfAError.XObjectSubtype2KeyIsNotAllowed, context + " XObject Resource: /Subtype2 key in form XObject is not allowed in a " + standard + " document."));
         if (stream[PdfNames.PS] != null) this.m_reasons.Add(new PdfAException(PdfAError.XObjectPSKeyIsNotAllowed, context + " XObject Resource: /PS key in form XObject is not allowed in a " + standard + " document."));
         if (stream[PdfNames.Ref] != null) this.m_reasons.Add(new PdfAException(PdfAError.XObjectRefKeyIsNotAllowed, context + " XObject Resource: /Ref key in form XObject is not allowed in a " + standard + " document."));
      }

      private void CheckFonts(PdfCosDictionary fonts, string context, bool autoClone, string standard)
      {
         foreach (string key in fonts.Keys)
         {
            // Every entry is passed on as a dictionary, and the context gains the font's resource
            // key.
            PdfCosDictionary fontDictionary = fonts[key] as PdfCosDictionary;
            this.CheckFontDictionary(fontDictionary, context + " " + key, autoClone, standard);
         }
      }

      private void CheckFontDictionary(PdfCosDictionary fontDictionary, string context, bool autoClone, string standard)
      {
         // Type0 fonts carry no descriptor at the top level, so the first descendant font is used
         // instead. fontDictionary is replaced by it, which means the /Subtype read below is the
         // descendant's, such as /CIDFontType2.
         PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

         if (fontDescriptor == null)
         {
            PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;

            if (descendantFonts != null)
            {
               fontDictionary = descendantFonts[0] as PdfCosDictionary;
               if (fontDictionary != null) fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
            }
         }

         // When no descriptor is found the font is treated as a standard font, and the return
         // skips the embedding checks.
         if (fontDescriptor == null)
         {
            this.m_reasons.Add(new PdfAException(PdfAError.StandardPdfFontIsNotAllowed, context + " Font Resource: Standard base 14 PDF fonts are not allowed in a " + standard + " document."));
            return;
         }

         // Each flag is true only when the entry is a stream object.
         bool hasFontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream != null;
         bool hasFontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream != null;
         bool hasFontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream != null;
         string fontType = fontDictionary.GetNameValue("/Subtype", "");

         // Type1 accepts /FontFile or /FontFile3. TrueType and CIDFontType2 need /FontFile2,
         // reported only when autoClone is true, and CIDFontType0 needs /FontFile3. Other subtypes
         // are not tested for embedding. For example, a /TrueType font with only /FontFile3 is
         // reported when autoClone is true.
         if (fontType == "/Type1" && !hasFontFile3 && !hasFontFile) this.m_reasons.Add(new PdfAException(PdfAError.Type1FontIsNotEmbedded, context + " Font Resource: Type1 font must be embedded in a " + standard + " document."));
         if ((fontType == "/TrueType" || fontType == "/CIDFontType2") && !hasFontFile2 && autoClone) this.m_reasons.Add(new PdfAException(PdfAError.TrueTypeFontIsNotEmbedded, context + " Font Resource: TrueType font must be embedded in a " + standard + " document."));
         if (fontType == "/CIDFontType0" && !hasFontFile3) this.m_reasons.Add(new PdfAException(PdfAError.Type0FontIsNotEmbedded, context + " Font Resource: Type0 font must be embedded in a " + standard + " document."));
      }

      private void CheckExtGStates(PdfCosDictionary gStates, string context, PdfAFormat format, string standard)
      {
         foreach (string key in gStates.Keys)
         {
            // Each graphics state is checked under a context extended with its resource key.
            PdfCosDictionary gStateDictionary = gStates[key] as PdfCosDictionary;
            this.CheckExtGState(gStateDictionary, context + " " + key, format, standard);
         }
      }

      private void CheckExtGState(PdfCosDictionary gState, string context, PdfAFormat format, string standard)
      {
         // /TR is reported whenever present. /TR2 passes only as the name /Default or when
         // missing, and /RI must be one of the four rendering intents, with a missing entry
         // defaulting to /RelativeColorimetric.
         if (gState[PdfNames.TR] != null) this.m_reasons.Add(new PdfAException(PdfAError.ExtendedGraphicStateTRKeyIsNotAllowed, context + " Extended Graphic State Resource: /TR key is not allowed in an extended graphic state in a " + standard + " document."));
         if (gState.GetNameValue("/TR2", "/Default") != "/Default") this.m_reasons.Add(new PdfAException(PdfAError.ExtendedGraphicStateTR2KeyIsNotAllowed, context + " Extended Graphic State Resource: /TR2 key with a value other than \"Default\" is not allowed in an extended graphic state in a " + standard + " document."));
         string intent = gState.GetNameValue("/RI", "/RelativeColorimetric");
         if (intent != "/RelativeColorimetric" && intent != "/AbsoluteColorimetric" && intent != "/Perceptual" && intent != "/Saturation") this.m_reasons.Add(new PdfAException(PdfAError.ExtendedGraphicStateRenderingIntentIsNotAllowed, context + " Extended Graphic State Resource: Rendering intent \"" + intent + "\" is not allowed in an extended graphic state in a " + standard + " document."));
         // Transparency rules apply to PdfA1b only. /CA and /ca are reported whenever present,
         // even with a value of 1.0.
         if (format == PdfAFormat.PdfA1b)
         {
            if (gState.GetNameValue("/SMask", "/None") != "/None") this.m_reasons.Add(new PdfAException(PdfAError.ExtendedGraphicStateSoftMaskIsNotAllowed, context + " Extended Graphic State Resource: Softmask is not allowed in an extended graphic state in a " + standard + " document."));
            string blendMode = gState.GetNameValue("/BM", "/Normal");
            if (blendMode != "/Normal" && blendMode != "/Compatible") this.m_reasons.Add(new PdfAException(PdfAError.ExtendedGraphicStateBlendModeIsNotAllowed, context + " Extended Graphic State Resource: Blend mode \"" + blendMode + "\" is not allowed in an extended graphic state in a " + standard + " document."));
            if (gState[PdfNames.CA] != null) this.m_reasons.Add(new PdfAException(PdfAError.ExtendedGraphicStateAlphaChannelIsNotAllowed, context + " Extended Graphic State Resource: Stroke alpha is not allowed in an extended graphic state in a " + standard + " document."));
            if (gState[PdfNames.ca] != null) this.m_reasons.Add(new PdfAException(PdfAError.ExtendedGraphicStateAlphaChannelIsNotAllowed, context + " Extended Graphic State Resource: Fill alpha is not allowed in an extended graphic state in a " + standard + " document."));
         }
      }

      private void CheckColorSpaces(PdfCosDictionary colorSpaces, string context, string standard)
      {
         // The flags are local to one resource dictionary, so mixing RGB and CMYK is detected only
         // among color spaces defined side by side.
         bool separationRgbUse = false;
         bool separationCmykUse = false;
         bool deviceNRgbUse = false;
         bool deviceNCmykUse = false;

         foreach (string key in colorSpaces.Keys)
         {
            // Only array-form color spaces are examined. Entries whose first element is
            // /Separation or /DeviceN have their alternate space read from index 2 when it is a
            // plain name.
            PdfCosArray colorSpaceArray = colorSpaces.GetArray(key, null);

            if (colorSpaceArray != null)
            {
               PdfCosName colorSpaceName = colorSpaceArray[0] as PdfCosName;

               if (colorSpaceName != null)
               {
                  if (colorSpaceName.Value == "/Separation")
                  {
                     PdfCosName alternateColorSpace = colorSpaceArray[2] as PdfCosName;

                     if (alternateColorSpace != null)
                     {
                        if (alternateColorSpace.Value == "/DeviceRGB") separationRgbUse = true;
                        if (alternateColorSpace.Value == "/DeviceCMYK") separationCmykUse = true;
                     }
                  }

                  if (colorSpaceName.Value == "/DeviceN")
                  {
                     PdfCosName alternateColorSpace = colorSpaceArray[2] as PdfCosName;

                     if (alternateColorSpace != null)
                     {
                        if (alternateColorSpace.Value == "/DeviceRGB") deviceNRgbUse = true;
                        if (alternateColorSpace.Value == "/DeviceCMYK") deviceNCmykUse = true;
                     }
                  }
               }
            }
         }

         // The three reports are independent. For example, [/Separation /Spot /DeviceRGB ...] and
         // [/DeviceN [...] /DeviceCMYK ...] in one dictionary, with no output intent, add three
         // reasons: the mix, the missing RGB profile and the missing CMYK profile.
         if ((separationRgbUse || deviceNRgbUse) && (separationCmykUse || deviceNCmykUse)) this.m_reasons.Add(new PdfAException(PdfAError.RgbCmykMixIsNotAllowed, context + " ColorSpace Resource: RGB and CMYK colors cannot be used in the same time in a " + standard + " document."));
         if ((separationRgbUse || deviceNRgbUse) && !this.m_outputIntentRgbUse) this.m_reasons.Add(new PdfAException(PdfAError.RgbOutputProfileDoesNotMatchDocumentContent, context + " ColorSpace Resource: ColorSpace uses RGB colors but the document Output Profile is not set to RGB."));
         if ((separationCmykUse || deviceNCmykUse) && !this.m_outputIntentCmykUse) this.m_reasons.Add(new PdfAException(PdfAError.CmykOutputProfileDoesNotMatchDocumentContent, context + " ColorSpace Resource: ColorSpace uses CMYK colors but the document Output Profile is not set to CMYK."));
      }

      /// <summary>
      /// A missing /PatternType counts as 1. Tiling patterns recurse into their resources with
      /// "Pattern Resource" added to the context. Shading patterns (type 2) check their own
      /// /ExtGState and shading colors, and other types are not examined.
      /// </summary>
      private void CheckPatterns(PdfCosDictionary patterns, string context, bool autoClone, PdfAFormat format, string standard)
      {
         foreach (string key in patterns.Keys)
         {
            // The string key is turned into a name object before the lookup.
            PdfCosName name = PdfNames.GetMatchingName(key);
            PdfCosDictionary patternDictionary = patterns[name] as PdfCosDictionary;

            int patternType = patternDictionary.GetIntegerValue("/PatternType", 1);

            if (patternType == 1)
            {
               PdfCosDictionary resources = patternDictionary[PdfNames.Resources] as PdfCosDictionary;
               if (resources != null) this.CheckResources(resources, context + " " + key + " Pattern Resource", autoClone, format, standard);
            }
            else if (patternType == 2)
            {
               PdfCosDictionary gState = patternDictionary[PdfNames.ExtGState] as PdfCosDictionary;
               if (gState != null) this.CheckExtGState(gState, context + " " + key, format, standard);

               PdfCosDictionary shading = patternDictionary[PdfNames.Shading] as PdfCosDictionary;
               if (shading != null) this.CheckShadingColors(shading, context + " " + key);
            }
         }
      }

      private void CheckShading(PdfCosDictionary shadings, string context)
      {
         foreach (string key in shadings.Keys)
         {
            // Each shading is checked under a context extended with its resource key.
            PdfCosDictionary shading = shadings[key] as PdfCosDictionary;
            this.CheckShadingColors(shading, context + " " + key);
         }
      }

      private void CheckShadingColors(PdfCosDictionary shading, string context)
      {
         // For example, /DeviceGray with only a 4-component profile passes, and /DeviceGray with
         // neither profile is reported under the RGB error. /DeviceRGB needs the RGB flag even
         // when a CMYK profile is present.
         string colorSpace = shading.GetKeyValueAsString(PdfNames.ColorSpace, "");
         // DeviceGray shading requires an RGB or a CMYK output profile, either one is enough.
         if (((colorSpace == "/DeviceGray" && !this.m_outputIntentCmykUse) || colorSpace == "/DeviceRGB") && !this.m_outputIntentRgbUse) this.m_reasons.Add(new PdfAException(PdfAError.RgbOutputProfileDoesNotMatchDocumentContent, context + " Shading Resource: Shading content uses RGB colors but the document Output Profile is not set to RGB."));
         // /DeviceCMYK needs the CMYK flag. Any other color space value adds no reason here.
         if (colorSpace == "/DeviceCMYK" && !this.m_outputIntentCmykUse) this.m_reasons.Add(new PdfAException(PdfAError.CmykOutputProfileDoesNotMatchDocumentContent, context + " Shading Resource: Shading content uses CMYK colors but the document Output Profile is not set to CMYK."));
      }

      /// <summary>
      /// Compares against six name strings, each including the leading slash. An empty or unlisted
      /// type returns false, so actions without /S are allowed.
      /// </summary>
      private bool IsProhibitedAction(string type)
      {
         if (type == "/Launch" ||
             type == "/Sound" ||
             type == "/Movie" ||
             type == "/ResetForm" ||
             type == "/ImportData" ||
             type == "/JavaScript") return true;

         return false;
      }
   }
}
