using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Filters;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Win;

namespace MivaFen.Redaction
{
    /// <summary>
    /// Provides methods to perform content redaction on PDF pages.
    /// </summary>
    /// <example>
    /// This sample shows how to redact text from PDF:
    /// <code lang="cs"><![CDATA[
    /// using System;
    /// using System.IO;
    /// using System.Reflection;
    /// using MivaFen;
    /// using MivaFen.Redaction;
    /// 
    /// string templateDocumentPath = @".\Data\TestDocument.pdf";
    /// byte[] sourceData = File.ReadAllBytes(templateDocumentPath);
    /// MemoryStream output = new MemoryStream(sourceData.Length);
    /// 
    /// using (PdfFixedDocument doc = new PdfFixedDocument(sourceData))
    /// {
    ///     // Redact 2 areas on the first page of the document. 
    ///     PdfContentRedactor cr = new PdfContentRedactor(doc.Pages[0]);
    ///     cr.RedactArea(new PdfVisualRectangle(new PointF(70, 55), new PointF(467, 108)));
    ///     cr.RedactArea(new PdfVisualRectangle(new PointF(70, 566), new PointF(294, 595)));
    ///     
    ///     PdfContentRedactionOptions options = new PdfContentRedactionOptions();
    ///     options.IncludePartialCharacters = false;
    ///     options.DuplicateRedactedImages = false;
    ///     options.RedactedPixelsColor = null;
    ///     
    ///     // Redact 2 more areas on the second page of the document.
    ///     cr = new PdfContentRedactor(doc.Pages[1]);
    ///     cr.BeginRedaction();
    ///     cr.RedactArea(new PdfVisualRectangle(new PointF(188, 98), new PointF(556, 130)), options);
    ///     cr.RedactArea(new PdfVisualRectangle(new PointF(188, 355), new PointF(510, 384)), options);
    /// 
    ///     // Apply all the changes on the second page at once.
    ///     cr.ApplyRedaction();
    ///     
    ///     // Redact all annotations on the first page of the document.
    ///     cr = new PdfContentRedactor(doc.Pages[0]);
    ///     cr.RedactAnnotations();
    /// 
    ///     // Save redacted document.
    ///     doc.Save(output);
    /// }
    /// ]]></code>
    /// </example>
    public class PdfContentRedactor
    {
        /// <summary>
        /// The six lists and the flag below are parallel per-area buffers. Entry i of each list
        /// belongs to area i, and RedactArea appends to all of them together.
        /// </summary>
        private PdfPage propertyPage;
        private List<PdfStandardRectangle> propertyRedactionArea;
        private List<PdfColor> propertyRedactionColor;
        private List<PdfColor> propertyRedactedPixelsColor;
        private List<PdfContentRedactType> propertyContentRedactTypes;
        private List<bool> propertyIncludePartialCharacters;
        /// <summary>
        /// True between BeginRedaction and ApplyRedaction. While it is set, RedactArea only queues
        /// areas; while it is clear, each RedactArea call redacts at once.
        /// </summary>
        private bool propertyPerformRedaction;
        private bool duplicateRedactedImages;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfContentRedactor"/> class and associates the redactor with a specified page.
        /// </summary>
        /// <param name="page">The page to associate the redactor with.</param>
        public PdfContentRedactor(PdfPage page)
        {
            this.propertyPage = page;
            propertyPerformRedaction = false;
            this.propertyRedactionArea = new List<PdfStandardRectangle>();
            this.propertyRedactionColor = new List<PdfColor>();
            this.propertyRedactedPixelsColor = new List<PdfColor>();
            this.propertyContentRedactTypes = new List<PdfContentRedactType>();
            propertyIncludePartialCharacters = new List<bool>();
        }

        /// <summary>
        /// Prepares redactor for redaction operation. Changes that modify and redact content in the redaction areas will not be applied until the <see cref="ApplyRedaction"/> method call.
        /// Use this method before using the <see cref="RedactArea(PdfVisualRectangle, PdfContentRedactionOptions)"/> method.
        /// </summary>
        public void BeginRedaction()
        {
            propertyPerformRedaction = true;
        }

        /// <summary>
        /// Applies the changes made to the document by redaction operation. Redaction changes must not be applied until this method is called.
        /// Use this method after using the <see cref="RedactArea(PdfVisualRectangle, PdfContentRedactionOptions)"/> method.
        /// </summary>
        public void ApplyRedaction()
        {
            // Throws if there was no BeginRedaction or no area was queued, so an empty apply
            // cannot run silently.
            if (!propertyPerformRedaction || propertyRedactionArea.Count == 0)
            {
                throw new InvalidOperationException(ActivatorEditor.ConnectActivity(23889));
            }
            // All queued areas are processed in one pass over the content streams, which is the
            // point of batching them.
            RedactContent(propertyRedactionArea, propertyRedactionColor, propertyRedactedPixelsColor, propertyContentRedactTypes, propertyIncludePartialCharacters, duplicateRedactedImages);
            // The buffers are not cleared here. The next RedactArea call without BeginRedaction
            // clears them, so areas that were already applied are not redacted twice.
            propertyPerformRedaction = false;
        }

        /// <summary>
        /// Applies the redaction on the specified redaction area.
        /// </summary>
        /// <param name="redactionArea"> The area to apply redaction on.</param>
        public void RedactArea(PdfVisualRectangle redactionArea)
        {
            RedactArea(redactionArea, (PdfColor)null);
        }

        /// <summary>
        /// Applies the redaction on the specified redaction area.
        /// </summary>
        /// <param name="redactionArea"> The area to apply redaction on.</param>
        /// <param name="redactionColor">The color of the mask to use instead of the redacted area.</param>
        public void RedactArea(PdfVisualRectangle redactionArea, PdfColor redactionColor)
        {
            // Defaults to removing both images and text, matching the defaults of
            // PdfContentRedactionOptions.
            RedactArea(redactionArea, redactionColor, PdfContentRedactType.Image | PdfContentRedactType.Text);
        }

        /// <summary>
        /// Applies the redaction on the specified redaction area.
        /// </summary>
        /// <param name="redactionArea"> The area to apply redaction on.</param>
        /// <param name="redactionColor">The color of the mask to use instead of the redacted area.</param>
        /// <param name="contentRedactType">The type of content to redact.</param>
        public void RedactArea(PdfVisualRectangle redactionArea, PdfColor redactionColor, PdfContentRedactType contentRedactType)
        {
            // The other options keep their defaults, so partial characters are included and images
            // are not duplicated.
            PdfContentRedactionOptions options = new PdfContentRedactionOptions();
            options.RedactionColor = redactionColor;
            options.ContentRedactType = contentRedactType;

            RedactArea(redactionArea, options);
        }

        /// <summary>
        /// Applies the redaction on the specified redaction area.
        /// </summary>
        /// <param name="redactionArea">The area to apply redaction on.</param>
        /// <param name="redactionOptions">The options to use during redaction.</param>
        public void RedactArea(PdfVisualRectangle redactionArea, PdfContentRedactionOptions redactionOptions)
        {
            if (redactionOptions == null)
            {
                throw new ArgumentNullException(ActivatorEditor.ConnectActivity(24041));
            }
            
            // In immediate mode the buffers may still hold areas from an earlier call or batch.
            // They are cleared so that only this one area is redacted.
            if (!propertyPerformRedaction)
            {
                propertyRedactionArea.Clear();
                propertyRedactionColor.Clear();
                propertyRedactedPixelsColor.Clear();
                propertyContentRedactTypes.Clear();
                propertyIncludePartialCharacters.Clear();
            }

            // The visual rectangle is converted into the page's standard coordinates before it is
            // stored; RedactContent turns it back into visual coordinates only when it draws the
            // cover.
            PdfStandardRectangle rect = BookmarkDictionary.OrderDockingPane(redactionArea, propertyPage);
            propertyRedactionArea.Add(rect);
            propertyRedactionColor.Add(redactionOptions.RedactionColor);
            propertyRedactedPixelsColor.Add(redactionOptions.RedactedPixelsColor);
            propertyContentRedactTypes.Add(redactionOptions.ContentRedactType);
            propertyIncludePartialCharacters.Add(redactionOptions.IncludePartialCharacters);
            // Overwritten on every call, so in a batch the last call's DuplicateRedactedImages
            // setting applies to all areas.
            duplicateRedactedImages = redactionOptions.DuplicateRedactedImages;

            if (!propertyPerformRedaction)
            {
                RedactContent(propertyRedactionArea, propertyRedactionColor, propertyRedactedPixelsColor, propertyContentRedactTypes, propertyIncludePartialCharacters, duplicateRedactedImages);
            }
        }

        /// <summary>
        /// Applies the redaction on all <see cref="PdfRedactionAnnotation"/> annotations on the page this content redactor is associated with.
        /// The content under those areas will be removed and the areas will be covered by a color or an image specified in the <see cref="PdfRedactionAnnotation"/> annotations.
        /// </summary>
        public void RedactAnnotations()
        {
            // Annotation areas use fixed settings: no cover colour, text and images removed,
            // partial characters included, and images always duplicated. The appearance of each
            // annotation is drawn instead of a colour.
            List<PdfStandardRectangle> redactionRectangles = new List<PdfStandardRectangle>();
            List<PdfColor> redactionColors = new List<PdfColor>();
            List<PdfColor> redactedPixelsColors = new List<PdfColor>();
            List<PdfContentRedactType> redactTypes = new List<PdfContentRedactType>();
            List<bool> partialCharacters = new List<bool>();
            List<PdfRedactionAnnotation> redactionAnnotations = new List<PdfRedactionAnnotation>();

            for (int i = 0; i < propertyPage.Annotations.Count; i++)
            {
                PdfRedactionAnnotation redactionAnnotation = propertyPage.Annotations[i] as PdfRedactionAnnotation;
                if (redactionAnnotation != null)
                {
                    redactionRectangles.Add(redactionAnnotation.DeleteToolbox);
                    redactionColors.Add(null);
                    redactedPixelsColors.Add(null);
                    redactTypes.Add(PdfContentRedactType.Image | PdfContentRedactType.Text);
                    partialCharacters.Add(true);
                    redactionAnnotations.Add(redactionAnnotation);
                }
            }

            // Runs even when the page has no redaction annotations. In that case only the
            // separator byte is appended to the page graphics stream.
            RedactContent(redactionRectangles, redactionColors, redactedPixelsColors, redactTypes, partialCharacters, true);

            // The appearances are drawn after the content is redacted. Drawing them earlier would
            // put them inside the content that is being removed.
            for (int i = 0; i < redactionAnnotations.Count; i++)
            {
                PdfFormXObject appearanceXObject = new PdfFormXObject(redactionAnnotations[i].LoadResource());
                PdfVisualRectangle rect = redactionAnnotations[i].VisualRectangle;
                propertyPage.Graphics.DrawFormXObject(appearanceXObject, rect.Left, rect.Top, rect.Width, rect.Height);
            }
        }

        /// <summary>
        /// Applies the redaction on the <see cref="PdfRedactionAnnotation"/> annotation specified.
        /// The associated content under the redaction annotation area will be removed and the area will be covered by a color or an image specified in <see cref="PdfRedactionAnnotation"/> annotation.
        /// </summary>
        /// <param name="redactionAnnotation"></param>
        public void RedactAnnotation(PdfRedactionAnnotation redactionAnnotation)
        {
            if (redactionAnnotation == null)
            {
                throw new ArgumentNullException(ActivatorEditor.ConnectActivity(24106));
            }
                       
            // The annotation's rectangle is only meaningful for its own page. Redacting it here
            // would remove content from the wrong page.
            if (redactionAnnotation.Page != propertyPage)
            {
                throw new ArgumentException(ActivatorEditor.ConnectActivity(24145));
            }

            List<PdfStandardRectangle> redactionRectangle = new List<PdfStandardRectangle>();
            redactionRectangle.Add(redactionAnnotation.DeleteToolbox);
            List<PdfColor> redactionColors = new List<PdfColor>();
            redactionColors.Add(null);
            List<PdfColor> redactedPixelsColors = new List<PdfColor>();
            redactedPixelsColors.Add(null);
            List<PdfContentRedactType> redactTypes = new List<PdfContentRedactType>();
            redactTypes.Add(PdfContentRedactType.Image | PdfContentRedactType.Text);
            List<bool> partialCharacters = new List<bool>();
            partialCharacters.Add(true);

            RedactContent(redactionRectangle, redactionColors, redactedPixelsColors, redactTypes, partialCharacters, true);

            PdfFormXObject appearanceXObject = new PdfFormXObject(redactionAnnotation.LoadResource());
            PdfVisualRectangle rect = redactionAnnotation.VisualRectangle;
            propertyPage.Graphics.DrawFormXObject(appearanceXObject, rect.Left, rect.Top, rect.Width, rect.Height);
        }

        /// <summary>
        /// The lists must have equal lengths, and index x of each list describes area x. The loop
        /// at the end indexes redactionColors by the position of each area.
        /// </summary>
        private void RedactContent(List<PdfStandardRectangle> redactionAreas, List<PdfColor> redactionColors, List<PdfColor> redactedPixelsColors, 
            List<PdfContentRedactType> redactTypes, List<bool> partialCharacters, bool duplicateImages)
        {
            // Throws while the page graphics are being updated, because the content streams are
            // about to be rewritten underneath them.
            if (propertyPage.Graphics.UpdateTemplate)
            {
                throw new PdfInvalidStateException(ActivatorEditor.ConnectActivity(24260));
            }

            // Only a Contents array is rewritten here. If Contents is a single stream or is
            // missing, no content is removed and only the colour covers are drawn.
            PdfCosArray contentArray = propertyPage.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            if (contentArray != null)
            {
                PackageAttribute parser = new PackageAttribute(propertyPage, null);
                SymbolCollection context = new SymbolCollection(propertyPage.ContentStreamContainer);
                context.OpenRegistry.AddRange(redactionAreas);
                context.DisconnectFile.AddRange(redactTypes);
                context.AllocatePartition.AddRange(redactedPixelsColors);
                context.OrderEditor.AddRange(partialCharacters);
                context.IncreaseSelection = duplicateImages;
                parser.Context = context;
                PdfBlockStream mergedData = new PdfBlockStream();
                int startIndex = 0;
                int joinStreamIndex = -1;
                int lastIndex = 0;
                // Shared across all streams on the page, so each font dictionary is handled once
                // per call.
                HashSet<PdfCosDictionary> fontCache = new HashSet<PdfCosDictionary>();
                for (; startIndex <= contentArray.Length; startIndex++)
                {
                    PdfCosStream contentStream = startIndex < contentArray.Length ? contentArray[startIndex] as PdfCosStream : null;
                    if (contentStream != null || startIndex == contentArray.Length)
                    {
                        // Consecutive streams for which ToggleAssembly is false are joined into
                        // one buffer. An operator sequence may be split across stream boundaries,
                        // and parsing the streams one by one would cut it apart.
                        if (contentStream != null && !contentStream.ToggleAssembly)
                        {
                            // Remembers where the first stream of the run sits, so the merged
                            // result replaces the run at the same place.
                            if (joinStreamIndex == -1)
                            {
                                joinStreamIndex = startIndex;
                            }
                            contentStream.DecodedStream.WriteTo(mergedData);
                            // A space between streams keeps the last token of one stream from
                            // running into the first token of the next.
                            mergedData.WriteByte((byte)' ');
                            lastIndex++;
                        }
                        else if (mergedData.Position > 0)
                        {
                            mergedData.Position = 0;
                            parser.ViewNetwork = new PdfBlockStream();
                            parser.ParseContent(mergedData, true, true, fontCache);
                            parser.ViewNetwork.Position = 0;
                            contentStream = new PdfCosStream();
                            contentStream[PdfNames.Filter] = PdfNames.FlateDecode;
                            contentStream.InternalStream = Filter.FindComponent(parser.ViewNetwork);
                            // Removes the run of lastIndex streams, all at joinStreamIndex because
                            // each removal shifts the rest left. For a run at positions 2 to 4,
                            // lastIndex is 3 and index 2 is removed three times.
                            for (; lastIndex > 0; lastIndex--)
                            {
                                // lastIndex is not reset when a run ends, so it also counts
                                // streams from earlier runs. A second run would remove more
                                // entries than it holds.
                                contentArray.RemoveAt(joinStreamIndex);
                            }
                            // The array is shorter after this change, so startIndex moves back to
                            // the inserted stream and the stream that ended the run is parsed next.
                            contentArray.Insert(joinStreamIndex, contentStream);
                            startIndex = joinStreamIndex;
                            joinStreamIndex = -1;
                            mergedData.SetLength(0);
                        }
                        else if (contentStream != null)
                        {
                            parser.ViewNetwork = new PdfBlockStream();
                            parser.ParseContent(contentStream.DecodedStream, true, true, fontCache);
                            parser.ViewNetwork.Position = 0;
                            // The stream keeps its original encoding: a filtered stream is
                            // recompressed and an unfiltered one gets the raw parser output.
                            if (contentStream[PdfNames.Filter] != null)
                            {
                                contentStream.InternalStream = Filter.FindComponent(parser.ViewNetwork);
                            }
                            else
                            {
                                contentStream.InternalStream = parser.ViewNetwork;
                            }
                        }
                    }
                }
            }

            PdfBrush brush = new PdfBrush();
            // New drawing is appended at the end of the page graphics stream. The space keeps the
            // added operators apart from any existing trailing token.
            propertyPage.Graphics.SelectDisk.InternalStream.Seek(0, System.IO.SeekOrigin.End);
            propertyPage.Graphics.SelectDisk.InternalStream.WriteByte((byte)' ');

            for (int x = 0; x < redactionAreas.Count; x++)
            {
                // Only areas with a colour get a filled rectangle. Null means the area is left
                // uncovered.
                if (redactionColors[x] != null)
                {
                    PdfVisualRectangle visrect = BookmarkDictionary.RegisterClient(redactionAreas[x], this.propertyPage);
                    brush.Color = redactionColors[x];
                    propertyPage.Graphics.DrawRectangle(brush, visrect.Left, visrect.Top, visrect.Width, visrect.Height);
                }
            }
        }
    }
}
