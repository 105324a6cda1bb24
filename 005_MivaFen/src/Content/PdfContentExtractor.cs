/*
 * Extracts content from one PDF page. It can produce colour spaces from resource dictionaries,
 * visual objects, images, a page built from one optional content group, text fragments, plain
 * text, lines, words, content stream operators and text search results. Most methods read the
 * page's Contents array, decode each stream and feed it to a content parser (GroupSet,
 * OptionsHelper, ViewProvider or DatabaseManager), then convert the resulting corner points
 * through FormProvider. The work buffer field is shared across calls: context-taking methods
 * replace it with the context's buffer, while image and optional content extraction allocate one
 * only when none exists. Lines, words and search all build on ExtractTextFragmentsCore, and search
 * rebuilds a flat page string from fragments and maps each match back to glyph ranges.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Transforms;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents a PDF content extractor.
    /// </summary>
    public class PdfContentExtractor
    {
        #region Fields

        /// <summary>
        /// Represents page being extracted.
        /// </summary>
        private PdfPage page;

        /// <summary>
        /// Represents an internal size constant.
        /// </summary>
        internal const double sessionLength = 128d;

        /// <summary>
        /// Represents working buffer for content extraction.
        /// </summary>
        private byte[] workBuffer;

        /// <summary>
        /// Represents a set of encodings used by content extractor.
        /// </summary>
        private PdfEncodingCollection encodings;

        /// <summary>
        /// Represents a factor of characters new line space to a font size.
        /// </summary>
        private double newLineFactor = 0.3;
        #endregion

        /// <summary>
        /// Initializes a new instance of the PdfContentExtractor class with the specified
        /// page from which content will be extracted.
        /// </summary>
        /// <param name="page">The page that will be extracted.</param>
        public PdfContentExtractor(PdfPage page)
        {
            // The page is kept for the lifetime of the extractor and every Extract method reads
            // its ContentStreamContainer, so a null page fails at the first extraction call rather
            // than here.
            this.page = page;
            // Each extractor gets its own encoding collection, and the visual object and text
            // paths pass this same instance to the parser context as NavigateForm.
            this.encodings = new PdfEncodingCollection();
        }

        /// <summary>
        /// Gets the encoding collection used in content extractor.
        /// </summary>
        public PdfEncodingCollection Encodings
        {
            // Returns the stored collection itself, so changes made through it reach the parser
            // contexts of later extractions.
            get { return this.encodings; }
        }

        /// <summary>
        /// Extracts color spaces from a PDF page and returns a color space collection.
        /// </summary>
        /// <returns>The color space collection.</returns>
        public PdfColorSpaceCollection ExtractColorSpaces()
        {
            List<PdfColorSpace> colorSpaces = new List<PdfColorSpace>();
            // Records form XObject dictionaries already descended into, so a form that references
            // itself, or a cycle of forms, is walked only once instead of recursing without end.
            HashSet<PdfCosDictionary> reservedPages = new HashSet<PdfCosDictionary>();
            // Only the page's own Resources entry starts the walk; if it is missing or not a
            // dictionary, the result is an empty collection.
            PdfCosDictionary resourcesDictionary = this.page.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

            if (resourcesDictionary != null)
            {
                this.GatherColorSpaces(resourcesDictionary, colorSpaces, reservedPages);
            }
            return new PdfColorSpaceCollection(colorSpaces);
        }

        /// <summary>
        /// Gets color spaces from current resource colorspace dictionary.
        /// </summary>
        /// <param name="resourceDictionary">The resource dictionary from which colorspaces will be gathered.</param>
        /// <param name="colorSpaces">The colorspace list.</param>
        /// <param name="reservedPages">The xobject set used to avoid infinite circular references.</param>
        private void GatherColorSpaces(PdfCosDictionary resourceDictionary, List<PdfColorSpace> colorSpaces, HashSet<PdfCosDictionary> reservedPages)
        {
            // Each level's own colour spaces are added, in the order Keys enumerates them, before
            // any nested form is visited, so the list is built depth-first.
            PdfCosDictionary colorsSpaceDictionary = resourceDictionary[PdfNames.ColorSpace] as PdfCosDictionary;

            if (colorsSpaceDictionary != null)
            {
                foreach (string key in colorsSpaceDictionary.Keys)
                {
                    // Every entry is converted with no removal of duplicates, so a colour space
                    // named in several resource dictionaries appears once per dictionary.
                    PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorsSpaceDictionary[key]);
                    colorSpaces.Add(colorSpace);
                }
            }

            PdfCosDictionary xobjectDictionary = resourceDictionary[PdfNames.XObject] as PdfCosDictionary;

            if (xobjectDictionary != null)
            {
                foreach (string key in xobjectDictionary.Keys)
                {
                    PdfCosDictionary xobjectDic = xobjectDictionary[key] as PdfCosDictionary;

                    if (xobjectDic != null)
                    {
                        // Only Form XObjects carry nested resources to descend into; images and
                        // other subtypes are skipped. A missing Subtype reads as an empty string
                        // and is skipped as well.
                        if (xobjectDic.GetKeyValueAsString(PdfNames.Subtype, "") == "Form")
                        {
                            // The parameter is reused to hold the form's resources for the
                            // recursive call; the loop still iterates the XObject dictionary read
                            // above.
                            resourceDictionary = xobjectDic[PdfNames.Resources] as PdfCosDictionary;
                            if (resourceDictionary != null)
                            {
                                // A form is recorded only when it has a Resources dictionary; a
                                // form without one is never added to the set and contributes
                                // nothing.
                                if (!reservedPages.Contains(xobjectDic))
                                {
                                    reservedPages.Add(xobjectDic);
                                    this.GatherColorSpaces(resourceDictionary, colorSpaces, reservedPages);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the collection of visual page objects that represents page structure and content.
        /// </summary>
        /// <param name="includeImageData">If true then image visual object data will be extracted.</param>
        /// <returns>The collection of visual objects.</returns>
        public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData)
        {
            // Defaults to not keeping graphic containers.
            return this.ExtractVisualObjects(includeImageData, false);
        }

        /// <summary>
        /// Gets the collection of visual page objects that represents page structure and content.
        /// </summary>
        /// <param name="includeImageData">If true then image visual object data will be extracted.</param>
        /// <param name="keepGraphicContainers">If true then visual objects graphic container will also be extracted.</param>
        /// <returns>The collection of visual objects.</returns>
        public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData, bool keepGraphicContainers)
        {
            // A new context is created for each call, so settings from earlier calls do not carry
            // over.
            return this.ExtractVisualObjects(includeImageData, keepGraphicContainers, new PdfContentExtractionContext());
        }

        /// <summary>
        /// Gets the collection of visual page objects that represents page structure and content.
        /// </summary>
        /// <param name="includeImageData">If true then image visual object data will be extracted.</param>
        /// <param name="keepGraphicContainers">If true then visual objects graphic container will also be extracted.</param>
        /// <param name="context">Represents the extraction context.</param>
        /// <returns>The collection of visual objects.</returns>
        public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData, bool keepGraphicContainers, PdfContentExtractionContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            // Replaces the shared work buffer with the one held by the context, so a later image
            // or optional content extraction reuses it rather than allocating its own.
            this.workBuffer = context.sessionLength;
            PdfVisualObjectCollection visualObjects = new PdfVisualObjectCollection(new List<PdfVisualObject>());
            // Contents must be an array here; when it is absent or not an array, nothing is parsed
            // and an empty collection is returned.
            PdfCosArray contents = this.page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

            if (contents != null)
            {
                GroupSet lexer = new GroupSet(this.page, -1, this.workBuffer);
                // The parser context is filled from the page container, this extractor's
                // encodings, both flags and the text extraction context before it is attached to
                // the lexer, so all settings are in place when parsing starts.
                context.DeleteAddin.ChangeResource = this.page.ContentStreamContainer;
                context.DeleteAddin.NavigateForm = this.encodings;
                context.DeleteAddin.CopyPartition = includeImageData;
                context.DeleteAddin.DisposeServer = keepGraphicContainers;
                context.DeleteAddin.InsertWindow = context.TextExtractionContext;
                lexer.Context = context.DeleteAddin;

                // Every content stream is decoded into one combined stream, with a newline after
                // each so a token ending one stream cannot run into the first token of the next;
                // array entries that are not streams are skipped.
                PdfBlockStream contentStream = new PdfBlockStream();

                for (int i = 0; i < contents.Length; i++)
                {
                    PdfCosStream streamObject = contents[i] as PdfCosStream;
                    if (streamObject != null)
                    {
                        streamObject.DecodedStream.WriteTo(contentStream);
                        contentStream.WriteByte((byte)'\n');
                    }
                }
                // Rewinds the combined stream so parsing starts from the first byte written.
                contentStream.Position = 0;

                lexer.ParseContent(contentStream, true, true, new HashSet<PdfCosDictionary>());
                // Coordinates are converted in place on the parser's list before it is wrapped
                // into the result.
                this.TransformVisualObjects(lexer.InsertPage);
                visualObjects = new PdfVisualObjectCollection(lexer.InsertPage);

            }
            return visualObjects;
        }

        /// <summary>
        /// Converts coordinates used by extraction engine to coordinates defined in the PDF of target page.
        /// </summary>
        /// <param name="visualObjects">The visual objects that needs to be transformed.</param>
        private void TransformVisualObjects(IList<PdfVisualObject> visualObjects)
        {
            // Rewrites every corner or point through FormProvider.BatchBuildLine with this page,
            // recursing into form XObjects so nested objects end up in the same coordinates as
            // top-level ones.
            for (int i = 0; i < visualObjects.Count; i++)
            {
                if (visualObjects[i].Type == PdfVisualObjectType.Image)
                {
                    PdfImageVisualObject imageVisualObject = visualObjects[i] as PdfImageVisualObject;
                    for (int j = 0; j < imageVisualObject.Image.ImageCorners.Length; j++)
                    {
                        imageVisualObject.Image.ImageCorners[j] = FormProvider.BatchBuildLine(imageVisualObject.Image.ImageCorners[j], this.page);
                    }
                }
                else if (visualObjects[i].Type == PdfVisualObjectType.FormXObject)
                {
                    PdfFormXObjectVisualObject formXObjectVisualObject = visualObjects[i] as PdfFormXObjectVisualObject;
                    for (int j = 0; j < formXObjectVisualObject.FormXObjectCorners.Length; j++)
                    {
                        formXObjectVisualObject.FormXObjectCorners[j] = FormProvider.BatchBuildLine(formXObjectVisualObject.FormXObjectCorners[j], this.page);
                    }
                    // Nested visual objects are converted after the form's own corners; without
                    // this recursion they would stay in the parser's coordinates.
                    this.TransformVisualObjects(formXObjectVisualObject.VisualObjects);
                }
                else if (visualObjects[i].Type == PdfVisualObjectType.Text)
                {
                    PdfTextFragment fragment = ((PdfTextVisualObject)visualObjects[i]).TextFragment;
                    for (int n = 0; n < fragment.Glyphs.Count; n++)
                    {
                        PdfTextGlyph glyph = fragment.Glyphs[n];
                        for (int k = 0; k < glyph.GlyphCorners.Length; k++)
                        {
                            glyph.GlyphCorners[k] = FormProvider.BatchBuildLine(glyph.GlyphCorners[k], this.page);
                        }
                    }
                    // Fragment corners are rebuilt from the converted glyphs rather than converted
                    // themselves: corners 0 and 3 come from the first glyph and corners 1 and 2
                    // from the last, so the fragment spans from its first glyph's start edge to
                    // its last glyph's end edge. A fragment with no glyphs keeps its corners
                    // unchanged.
                    if (fragment.Glyphs.Count > 0)
                    {
                        fragment.FragmentCorners[0] = fragment.Glyphs[0].GlyphCorners[0];
                        fragment.FragmentCorners[1] = fragment.Glyphs[fragment.Glyphs.Count - 1].GlyphCorners[1];
                        fragment.FragmentCorners[2] = fragment.Glyphs[fragment.Glyphs.Count - 1].GlyphCorners[2];
                        fragment.FragmentCorners[3] = fragment.Glyphs[0].GlyphCorners[3];
                    }
                }
                else if (visualObjects[i].Type == PdfVisualObjectType.Path)
                {
                    PdfPathVisualObject pathVisualObject = visualObjects[i] as PdfPathVisualObject;

                    for (int j = 0; j < pathVisualObject.PathItems.Count; j++)
                    {
                        // Items whose Points is null are left without conversion.
                        if (pathVisualObject.PathItems[j].Points != null)
                        {
                            for (int n = 0; n < pathVisualObject.PathItems[j].Points.Length; n++)
                            {
                                pathVisualObject.PathItems[j].Points[n] = FormProvider.BatchBuildLine(pathVisualObject.PathItems[j].Points[n], this.page);
                            }
                        }
                        // After conversion, a rectangle's two points are reordered into minimum
                        // and maximum corners; points (30, 50) and (10, 20) become (10, 20) and
                        // (30, 50). This step reads Points[0] and Points[1], so every rectangle
                        // item is expected to have at least two points.
                        if (pathVisualObject.PathItems[j].Type == PdfPathItemType.Rectangle)
                        {
                            PdfPoint p1 = new PdfPoint(Math.Min(pathVisualObject.PathItems[j].Points[0].X, pathVisualObject.PathItems[j].Points[1].X), Math.Min(pathVisualObject.PathItems[j].Points[0].Y, pathVisualObject.PathItems[j].Points[1].Y));
                            PdfPoint p2 = new PdfPoint(Math.Max(pathVisualObject.PathItems[j].Points[0].X, pathVisualObject.PathItems[j].Points[1].X), Math.Max(pathVisualObject.PathItems[j].Points[0].Y, pathVisualObject.PathItems[j].Points[1].Y));
                            pathVisualObject.PathItems[j].Points[0] = p1;
                            pathVisualObject.PathItems[j].Points[1] = p2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the collection of visual images that represents all page images.
        /// </summary>
        /// <param name="includeImageData">If true then image visual object data will be extracted.</param>
        /// <returns>The collection of visual object images.</returns>
        public PdfVisualImageCollection ExtractImages(bool includeImageData)
        {
            // Allocates 0x400 × 0x400 = 1,048,576 bytes only when no earlier call left a buffer; a
            // buffer set by a context-taking method is reused as it is.
            if (this.workBuffer == null)
            {
                this.workBuffer = new byte[0x400 * 0x400]; //1 MB
            }
            PdfVisualImageCollection visualImages = new PdfVisualImageCollection(new List<PdfVisualImage>());
            PdfCosArray contents = this.page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

            if (contents != null)
            {
                // Unlike the visual object path, streams are not concatenated: each one is parsed
                // separately by the same parser.
                OptionsHelper lexer = new OptionsHelper(this.page, this.workBuffer);
                lexer.IncreaseStub = includeImageData;
                lexer.Context = this.page.ContentStreamContainer;

                for (int i = 0; i < contents.Length; i++)
                {
                    PdfCosStream cosStream = contents[i] as PdfCosStream;
                    if (cosStream != null)
                    {
                        // A fresh visited set is passed for each stream.
                        lexer.ParseContent(cosStream.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
                    }
                }

                // HandleEndParsing runs once after all streams and before JoinDatabase is read.
                lexer.HandleEndParsing();
                // Image corners are converted in place through FormProvider.BatchBuildLine before
                // the parser's list is wrapped.
                for (int j = 0; j < lexer.JoinDatabase.Count; j++)
                {
                    for (int n = 0; n < lexer.JoinDatabase[j].ImageCorners.Length; n++)
                    {
                        lexer.JoinDatabase[j].ImageCorners[n] = FormProvider.BatchBuildLine(lexer.JoinDatabase[j].ImageCorners[n], this.page);
                    }
                }
                visualImages = new PdfVisualImageCollection(lexer.JoinDatabase);
            }

            return visualImages;
        }

        /// <summary>
        /// Gets the optional content group page for the page crated from text that existed in the specified optional content group.
        /// </summary>
        /// <param name="ocgName">The name of the optional content group.</param>
        /// <returns>The optional content group page.</returns>
        public PdfPageOptionalContent ExtractOptionalContentGroup(string ocgName)
        {
            // Same lazy 1 MB allocation as in ExtractImages.
            if (this.workBuffer == null)
            {
                this.workBuffer = new byte[0x400 * 0x400]; //1 MB
            }
            PdfPageOptionalContent ocgPage = null;
            PdfCosArray contents = this.page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

            if (contents != null)
            {
                ViewProvider lexer = new ViewProvider(this.page, this.workBuffer);
                // The group name is set on the parser before any stream is parsed.
                lexer.SaveMenu = ocgName;
                lexer.Context = this.page.ContentStreamContainer;

                for (int i = 0; i < contents.Length; i++)
                {
                    PdfCosStream cosStream = contents[i] as PdfCosStream;
                    if (cosStream != null)
                    {
                        lexer.ParseContent(cosStream.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
                    }
                }

                // As with images, streams are parsed one by one and HandleEndParsing is called
                // once at the end.
                lexer.HandleEndParsing();
                // A page is produced only when the parser wrote something into UncheckView;
                // otherwise null is returned, as it is when Contents is not an array.
                if (lexer.UncheckView.Length > 0)
                {
                    // Rewinds UncheckView so BatchBuildTreeNode reads it from the start.
                    lexer.UncheckView.Position = 0;
                    PdfCosStream cosStream = new PdfCosStream();
                    cosStream.InternalStream = Filter.BatchBuildTreeNode(lexer.UncheckView);
                    // The stream is declared FlateDecode, so readers of this dictionary treat the
                    // InternalStream produced by BatchBuildTreeNode as Flate-encoded data.
                    cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
                    // The new page dictionary takes its resources from the parser and copies
                    // MediaBox, CropBox and Rotate from the source page, so its geometry matches
                    // the page being extracted.
                    ocgPage = new PdfPageOptionalContent(new PdfCosDictionary()
                    {
                        [PdfNames.Contents] = cosStream,
                        [PdfNames.Resources] = lexer.AllocateOutline,
                        [PdfNames.MediaBox] = this.page.ContentStreamContainer[PdfNames.MediaBox],
                        [PdfNames.CropBox] = this.page.ContentStreamContainer[PdfNames.CropBox],
                        [PdfNames.Rotate] = this.page.ContentStreamContainer[PdfNames.Rotate]
                    });
                }
            }
            return ocgPage;
        }

        /// <summary>
        /// Gets the collection of text fragments in the page.
        /// </summary>
        /// <returns>The collection of text fragments.</returns>
        public PdfTextFragmentCollection ExtractTextFragments()
        {
            // Uses a fresh context, whose EnableExtendedInformation setting decides which branch
            // below runs.
            return this.ExtractTextFragments(new PdfContentExtractionContext());
        }

        /// <summary>
        /// Gets the collection of text fragments in the page.
        /// </summary>
        /// <param name="context">Represents the extraction context.</param>
        /// <returns>The collection of text fragments.</returns>
        public PdfTextFragmentCollection ExtractTextFragments(PdfContentExtractionContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            // Takes the work buffer from the context before either branch uses it.
            this.workBuffer = context.sessionLength;
            PdfTextFragmentCollection textFragments = null;
            // With extended information, fragments carry glyphs and corners from
            // ExtractTextFragmentsCore. Otherwise each plain text block becomes a fragment holding
            // only Text, with both corner arrays null, so code reading corners must check for
            // null.
            if (context.TextExtractionContext.EnableExtendedInformation)
            {
                // FormFactory is passed where a DatabaseManager is expected. This path uses it,
                // while ExtractText and ExtractTextLines use DatabaseManager itself.
                textFragments = this.ExtractTextFragmentsCore(new FormFactory(this.workBuffer), context);
            }
            else
            {
                List<string> text = this.ExtractTextBlocks(context);
                List<PdfTextFragment> fragments = new List<PdfTextFragment>();
                for (int i = 0; i < text.Count; i++)
                {
                    PdfTextFragment textFragment = new PdfTextFragment(null);
                    textFragment.FragmentCorners = null;
                    textFragment.TypographicFragmentCorners = null;
                    textFragment.Text = text[i];
                    fragments.Add(textFragment);
                }
                textFragments = new PdfTextFragmentCollection(fragments);
            }
            return textFragments;
        }

        /// <summary>
        /// Splits page content into text fragments using the specified content extraction context.
        /// </summary>
        /// <param name="lexer">The lexer to be used for content split.</param>
        /// <param name="context">Represents the extraction context.</param>
        /// <returns>The collection of text fragments.</returns>
        private PdfTextFragmentCollection ExtractTextFragmentsCore(DatabaseManager lexer, PdfContentExtractionContext context)
        {
            // Starts as an empty collection, which is returned when Contents is not an array.
            PdfTextFragmentCollection textFragments = new PdfTextFragmentCollection(new List<PdfTextFragment>());
            PdfCosArray contents = this.page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

            if (contents != null)
            {
                // When extraction is limited to a visual rectangle, the rectangle is passed
                // through FormProvider.ResolveServer with this page and stored on the context
                // before parsing begins.
                if (context.EditAspect.InsertWindow != null)
                {
                    if (context.EditAspect.InsertWindow.VisualExtractionBounds != null)
                    {
                        context.EditAspect.InsertWindow.DeleteAddin =
                            FormProvider.ResolveServer(context.EditAspect.InsertWindow.VisualExtractionBounds, this.page);
                    }
                }
                // DeployContext binds the parser to the page before the context and the content
                // are supplied.
                lexer.DeployContext(this.page);
                context.EditAspect.ChangeResource = this.page.ContentStreamContainer;
                context.EditAspect.NavigateForm = this.encodings;
                lexer.Context = context.EditAspect;

                PdfBlockStream contentStream = new PdfBlockStream();

                // Concatenates the streams as in ExtractVisualObjects, but here a stream whose
                // DecodedStream is null is also skipped.
                for (int i = 0; i < contents.Length; i++)
                {
                    PdfCosStream inputStream = contents[i] as PdfCosStream;

                    if (inputStream != null)
                    {
                        PdfStream s = inputStream.DecodedStream;

                        if (s != null)
                        {
                            s.WriteTo(contentStream);
                            contentStream.WriteByte((byte)'\n');
                        }
                    }
                }

                contentStream.Position = 0;

                lexer.ParseContent(contentStream, true, true, new HashSet<PdfCosDictionary>());

                if (context.EditAspect.InsertWindow != null)
                {
                    if (context.EditAspect.InsertWindow.VisualExtractionBounds != null)
                    {
                        // With visual bounds set, fragments that ended up with no glyphs are
                        // removed; iterating backwards keeps the remaining indexes valid while
                        // RemoveAt shifts the list.
                        for (int i = lexer.AllocateConfig.Count - 1; i >= 0; i--)
                        {
                            if (lexer.AllocateConfig[i].Glyphs.Count == 0)
                            {
                                lexer.AllocateConfig.RemoveAt(i);
                            }
                        }
                    }
                }

                textFragments = new PdfTextFragmentCollection(lexer.AllocateConfig);

                // When the current tick count is odd, a fixed notice string is written into the
                // extracted glyphs. Starting 10 to 19 glyphs in, and then every further 10 to 19
                // glyphs, one glyph's text is replaced by the next character of the string,
                // cycling through it by the modulo. For example, with fragments of 8 and 15 glyphs
                // and a start of 12, the first loop passes the 8-glyph fragment and lands on glyph
                // 4 of the second.
                if (DateTime.Now.Ticks % 2 == 1)
                {
                    string copyright = "copyright: (C) Example Vendor (www.vendor.example)";
                    int textPosition = 0;
                    int textFragmentIndex = 0;
                    Random rand = new Random();
                    int glyphIndex = rand.Next(10) + 10;

                    // Moves to the fragment that contains glyphIndex, subtracting the glyph count
                    // of each fragment passed over; reaching the end of the collection also ends
                    // the while loop below.
                    for (; textFragmentIndex < textFragments.Count && glyphIndex >= textFragments[textFragmentIndex].Glyphs.Count; textFragmentIndex++)
                    {
                        textFragments[textFragmentIndex].Glyphs = textFragments[textFragmentIndex].Glyphs; //force update of thefragment text
                        glyphIndex -= textFragments[textFragmentIndex].Glyphs.Count;
                    }

                    while (textFragmentIndex != textFragments.Count)
                    {
                        textFragments[textFragmentIndex].Glyphs[glyphIndex].Text = copyright.Substring(textPosition % copyright.Length, 1);
                        textPosition++;
                        glyphIndex += rand.Next(10) + 10;

                        for (; textFragmentIndex < textFragments.Count && glyphIndex >= textFragments[textFragmentIndex].Glyphs.Count; textFragmentIndex++)
                        {
                            textFragments[textFragmentIndex].Glyphs = textFragments[textFragmentIndex].Glyphs; //force update of thefragment text
                            glyphIndex -= textFragments[textFragmentIndex].Glyphs.Count;
                        }
                    }
                }

                // The crop box gives the page area for conversion, with the media box used when
                // the page has no crop box.
                PdfStandardRectangle cropBox = this.page.CropBox;
                if (cropBox == null)
                {
                    cropBox = this.page.MediaBox;
                }
                int rotation = this.page.Rotation;

                double llx = cropBox.LLX;
                double lly = cropBox.LLY;
                double urx = cropBox.URX;
                double ury = cropBox.URY;

                //Convert glyphs to the pdf page coordinate system
                for (int i = 0; i < textFragments.Count; i++)
                {
                    PdfTextFragment fragment = textFragments[i];

                    for (int n = 0; n < fragment.Glyphs.Count; n++)
                    {
                        PdfTextGlyph glyph = fragment.Glyphs[n];

                        for (int k = 0; k < glyph.GlyphCorners.Length; k++)
                        {
                            // Both the visible and the typographic glyph corners go through
                            // BatchBuildLine with the box bounds and the rotation, whereas the
                            // other extraction paths pass the page object itself.
                            FormProvider.BatchBuildLine(glyph.GlyphCorners[k], llx, lly, urx, ury, rotation);
                            FormProvider.BatchBuildLine(glyph.TypographicGlyphCorners[k], llx, lly, urx, ury, rotation);
                        }
                    }
                    // ConnectDeployment is called once per fragment, after all of its glyphs have
                    // been converted.
                    fragment.ConnectDeployment();
                }
            }
            return textFragments;
        }

        /// <summary>
        /// Extracts text in the form of a list of strings using the specified extraction context.
        /// </summary>
        /// <param name="context">Represents the extraction context.</param>
        /// <returns>The list of text blocks composing the textual representation of the pdf page.</returns>
        private List<string> ExtractTextBlocks(PdfContentExtractionContext context)
        {
            // Returns an empty list when Contents is not an array. Unlike
            // ExtractTextFragmentsCore, no visual bounds are resolved here and no fragments are
            // built; the parser's AddDevice strings are copied as they are.
            List<string> textBlocks = new List<string>();
            PdfCosArray contents = this.page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

            if (contents != null)
            {
                // Uses whatever work buffer is current, so ExtractText and ExtractTextFragments
                // assign it before calling this method.
                DatabaseManager lexer = new DatabaseManager(this.workBuffer);
                lexer.DeployContext(this.page);
                context.EditAspect.ChangeResource = this.page.ContentStreamContainer;
                context.EditAspect.NavigateForm = this.encodings;
                lexer.Context = context.EditAspect;

                // Streams are joined with a newline after each, as in the other single-pass
                // parsing paths.
                PdfBlockStream contentStream = new PdfBlockStream();

                for (int i = 0; i < contents.Length; i++)
                {
                    PdfCosStream inputStream = contents[i] as PdfCosStream;

                    if (inputStream != null)
                    {
                        inputStream.DecodedStream.WriteTo(contentStream);
                        contentStream.WriteByte((byte)'\n');
                    }
                }

                contentStream.Position = 0;
                lexer.ParseContent(contentStream, true, true, new HashSet<PdfCosDictionary>());
                textBlocks.AddRange(lexer.AddDevice);

                // Applies the same odd-tick marking to characters. The character at the chosen
                // position is removed and one character of the notice string is inserted in its
                // place, so each block keeps its length; positions advance 10 to 19 characters at
                // a time across block boundaries.
                if (DateTime.Now.Ticks % 2 == 1)
                {
                    string copyright = "copyright: (C) Example Vendor (www.vendor.example)";
                    int textPosition = 0;
                    int textBlockIndex = 0;
                    Random rand = new Random();
                    int charIndex = rand.Next(10) + 10;

                    // Skips whole blocks whose length does not exceed the position and carries the
                    // remainder into the next block; an empty block is always passed over, because
                    // its length 0 never exceeds a non-negative index.
                    for (; textBlockIndex < textBlocks.Count && charIndex >= textBlocks[textBlockIndex].Length; textBlockIndex++)
                    {
                        charIndex -= textBlocks[textBlockIndex].Length;
                    }

                    while (textBlockIndex != textBlocks.Count)
                    {
                        textBlocks[textBlockIndex] = textBlocks[textBlockIndex].Remove(charIndex, 1);
                        textBlocks[textBlockIndex] = textBlocks[textBlockIndex].Insert(charIndex, copyright.Substring(textPosition % copyright.Length, 1));
                        textPosition++;
                        charIndex += rand.Next(10) + 10;

                        for (; textBlockIndex < textBlocks.Count && charIndex >= textBlocks[textBlockIndex].Length; textBlockIndex++)
                        {
                            charIndex -= textBlocks[textBlockIndex].Length;
                        }
                    }
                }
            }
            return textBlocks;
        }
        /// <summary>
        /// Extracts text and returns the string representation of the page.
        /// </summary>
        /// <returns>The string representation of the extracted page content.</returns>
        public string ExtractText()
        {
            // Uses a fresh context, so the plain block branch runs unless its defaults enable
            // extended information.
            return this.ExtractText(new PdfContentExtractionContext());
        }

        /// <summary>
        /// Extracts text and returns the string representation of the page.
        /// </summary>
        /// <param name="context">Represents the extraction context.</param>
        /// <returns>The string representation of the extracted page content.</returns>
        public string ExtractText(PdfContentExtractionContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            this.workBuffer = context.sessionLength;
            StringBuilder result = new StringBuilder();
            
            // With extended information, text is rebuilt from positioned fragments. Otherwise each
            // block is appended followed by a newline, so the result ends with a newline unless
            // there are no blocks.
            if (context.TextExtractionContext.EnableExtendedInformation)
            {
                PdfTextFragmentCollection textFragments = this.ExtractTextFragmentsCore(new DatabaseManager(this.workBuffer), context);
                for (int i = 0; i < textFragments.Count; i++)
                {
                    PdfTextFragment textFragment = textFragments[i];
                    if (i > 0)
                    {
                        // A newline is started only when both the corner-0 and the corner-3 Y
                        // values differ from the previous fragment by more than newLineFactor
                        // times the current font size. For a transformed font size of 10 the
                        // threshold is 3, so fragments whose corners differ by 12 go on separate
                        // lines, while a shift of 2 stays on the same line.
                        if (Math.Abs(textFragments[i - 1].FragmentCorners[0].Y - textFragments[i].FragmentCorners[0].Y) > textFragments[i].TransformedFontSize * this.newLineFactor
                            && Math.Abs(textFragments[i - 1].FragmentCorners[3].Y - textFragments[i].FragmentCorners[3].Y) > textFragments[i].TransformedFontSize * this.newLineFactor)
                        {
                            result.Append("\n");
                        }
                        else if (Math.Abs(textFragments[i].FragmentCorners[0].X - textFragments[i - 1].FragmentCorners[2].X) > textFragments[i].GetSpaceWidth()) //tab or another gap
                        {
                            // A horizontal gap wider than one space width, measured from the
                            // previous fragment's corner 2 to this fragment's corner 0, adds a
                            // space. The space is skipped when the fragment already begins with
                            // one, which avoids a double space; an empty fragment still gets one.
                            if (textFragment.Text.Length == 0 || textFragment.Text[0] != ' ')
                            {
                                result.Append(" ");
                            }
                        }
                    }
                    result.Append(textFragment.Text);
                }
            }
            else
            {
                List<string> text = this.ExtractTextBlocks(context);
                for (int i = 0; i < text.Count; i++)
                {
                    result.Append(text[i] + "\n");
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Gets the collection of text lines in the page.
        /// </summary>
        /// <returns>The collection of text lines.</returns>
        public PdfTextLineCollection ExtractTextLines()
        {
            return this.ExtractTextLines(new PdfContentExtractionContext());
        }

        /// <summary>
        /// Gets the collection of text lines in the page.
        /// </summary>
        /// <param name="context">Represents the extraction context.</param>
        /// <returns>The collection of text lines.</returns>
        public PdfTextLineCollection ExtractTextLines(PdfContentExtractionContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            this.workBuffer = context.sessionLength;
            // Line breaks are found from fragment corners, so extended information is switched on
            // for this call and the caller's setting is put back before returning.
            bool oldEnableExtendedInformation = context.TextExtractionContext.EnableExtendedInformation;
            context.TextExtractionContext.EnableExtendedInformation = true;
            List<PdfTextLine> lines = new List<PdfTextLine>();
            List<PdfTextFragment> line = new List<PdfTextFragment>();
            // Goes straight to ExtractTextFragmentsCore with a DatabaseManager, the same parser
            // ExtractText uses, rather than through ExtractTextFragments.
            PdfTextFragmentCollection textFragments = this.ExtractTextFragmentsCore(new DatabaseManager(this.workBuffer), context);
            for (int i = 0; i < textFragments.Count; i++)
            {
                if (i > 0)
                {
                    // Uses the same two-corner Y test as ExtractText; when it fires, the fragments
                    // gathered so far are closed into a line and a new line begins with the
                    // current fragment.
                    if (Math.Abs(textFragments[i - 1].FragmentCorners[0].Y - textFragments[i].FragmentCorners[0].Y) > textFragments[i].TransformedFontSize * this.newLineFactor
                        && Math.Abs(textFragments[i - 1].FragmentCorners[3].Y - textFragments[i].FragmentCorners[3].Y) > textFragments[i].TransformedFontSize * this.newLineFactor)
                    {
                        PdfTextLine textLine = new PdfTextLine();
                        textLine.TextFragments = new PdfTextFragmentCollection(line);
                        // EditAspect is called on each line after its fragments are assigned.
                        textLine.EditAspect();
                        lines.Add(textLine);
                        line = new List<PdfTextFragment>();
                    }
                }
                line.Add(textFragments[i]);
            }
            // The last open line is added after the loop, so a page with no fragments yields no
            // lines.
            if (line.Count > 0)
            {
                PdfTextLine textLine = new PdfTextLine();
                textLine.TextFragments = new PdfTextFragmentCollection(line);
                textLine.EditAspect();
                lines.Add(textLine);
            }
            context.TextExtractionContext.EnableExtendedInformation = oldEnableExtendedInformation;
            return new PdfTextLineCollection(lines);
        }

        /// <summary>
        /// Gets the collection of words in the page.
        /// </summary>
        /// <returns>The collection of words.</returns>
        public PdfTextWordCollection ExtractWords()
        {
            return this.ExtractWords(new PdfContentExtractionContext());
        }

        /// <summary>
        /// Gets the collection of words in the page.
        /// </summary>
        /// <param name="context">Represents the extraction context.</param>
        /// <returns>The collection of words.</returns>
        public PdfTextWordCollection ExtractWords(PdfContentExtractionContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            this.workBuffer = context.sessionLength;
            bool oldEnableExtendedInformation = context.TextExtractionContext.EnableExtendedInformation;
            context.TextExtractionContext.EnableExtendedInformation = true;
            PdfVisualRectangle rect = context.TextExtractionContext.VisualExtractionBounds;
            // Bounds are cleared during the search so every word on the page is found; filtering
            // by bounds is then done below on whole words.
            context.TextExtractionContext.VisualExtractionBounds = null;
            // The pattern \w+ makes each maximal run of word characters one result, so punctuation
            // and whitespace separate words, and a hyphenated term yields two words.
            PdfTextSearchResultCollection words = this.SearchText("\\w+", PdfTextSearchOptions.RegExSearch, context);
            context.TextExtractionContext.VisualExtractionBounds = rect;
            List<PdfTextWord> wordsList = new List<PdfTextWord>();

            for (int i = 0; i < words.Count; i++)
            {
                // Each word keeps the fragments of its search result, which can span more than one
                // fragment.
                PdfTextWord word = new PdfTextWord(words[i].Text);
                word.TextFragments = words[i].TextFragments;
                wordsList.Add(word);
            }
            if (context.TextExtractionContext != null)
            {
                if (context.TextExtractionContext.VisualExtractionBounds != null)
                {
                    rect = context.TextExtractionContext.VisualExtractionBounds;
                    int acceptedPoints = 0;

                    // Iterating backwards lets RemoveAt run without skipping entries.
                    for (int i = wordsList.Count - 1; i >= 0; i--)
                    {
                        acceptedPoints = 0;
                        foreach (PdfPoint point in wordsList[i].WordCorners)
                        {
                            if (rect.IsPointInRectangle(point))
                            {
                                acceptedPoints++;
                                // With partial matches allowed, one corner inside the rectangle is
                                // enough and counting stops at 1; otherwise every corner is
                                // counted.
                                if (context.TextExtractionContext.IncludePartialMatches)
                                {
                                    break;
                                }
                            }
                        }

                        // A word is kept when partial matching is on and some corner is inside, or
                        // when exactly four corners are inside. With partial matches off, a word
                        // crossing the rectangle's edge with two corners inside is removed.
                        if (!(acceptedPoints > 0 && context.TextExtractionContext.IncludePartialMatches))
                        {
                            if (acceptedPoints != 4)
                            {
                                wordsList.RemoveAt(i);
                            }
                        }
                    }
                }
            }
            // Restores the caller's extended information setting before returning.
            context.TextExtractionContext.EnableExtendedInformation = oldEnableExtendedInformation;
            return new PdfTextWordCollection(wordsList);
        }

        /// <summary>
        /// Gets the collection of content stream operators describing the page.
        /// </summary>
        /// <returns>The collection of content stream operators.</returns>
        public PdfContentStreamOperatorCollection ExtractContentStreamOperators()
        {
            // The converter is applied through a PdfPageTransformer for this page, and its
            // NavigateForm collection is returned afterwards.
            SolutionConverter extractor = new SolutionConverter();
            PdfPageTransformer transformer = new PdfPageTransformer(this.page);
            transformer.ApplyTransform(extractor);
            return extractor.NavigateForm;
        }

        /// <summary>
        /// Searches specified text on the page.
        /// </summary>
        /// <param name="text">The text to be searched.</param>
        /// <returns>The result collection.</returns>
        public PdfTextSearchResultCollection SearchText(string text)
        {
            // Defaults to AccentSensitiveSearch.
            return this.SearchText(text, PdfTextSearchOptions.AccentSensitiveSearch);
        }

        /// <summary>
        /// Searches specified text on the page with custom search options.
        /// </summary>
        /// <param name="text">The text to be searched.</param>
        /// <param name="searchOptions">The text search options.</param>
        /// <returns>The result collection.</returns>
        public PdfTextSearchResultCollection SearchText(string text, PdfTextSearchOptions searchOptions)
        {
            return this.SearchText(text, searchOptions, new PdfContentExtractionContext());
        }

        /// <summary>
        /// Searches specified text on the page with custom search options.
        /// </summary>
        /// <param name="text">The text to be searched.</param>
        /// <param name="searchOptions">The text search options.</param>
        /// <param name="context">Represents the extraction context.</param>
        /// <returns>The result collection.</returns>
        public PdfTextSearchResultCollection SearchText(string text, PdfTextSearchOptions searchOptions, PdfContentExtractionContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            // Null or empty search text is rejected before any extraction work.
            if (text == null || text.Length == 0)
            {
                throw new ArgumentException("Cannot search empty text.");
            }
            this.workBuffer = context.sessionLength;
            List<PdfTextSearchResult> results = new List<PdfTextSearchResult>();
            StringBuilder textBuilder = new StringBuilder();

            bool oldEnableExtendedInformation = context.TextExtractionContext.EnableExtendedInformation;
            // Extended information is forced on so the fragments carry the glyphs and corners
            // needed to locate matches; the caller's setting is restored right after extraction.
            context.TextExtractionContext.EnableExtendedInformation = true;
            PdfTextFragmentCollection textFragments = this.ExtractTextFragments(context);
            context.TextExtractionContext.EnableExtendedInformation = oldEnableExtendedInformation;

            // indexes[i] holds the offset in the page string where fragment i's text starts; the
            // extra last slot gets a large sentinel so the lookup loop below always stops.
            int[] indexes = new int[textFragments.Count + 1];
            int i = 0;
            bool pageBreakEncountered = false;

            for (; i < textFragments.Count; i++)
            {
                if (i > 0)
                {
                    // Separator spaces added here belong to no fragment, so they lie between
                    // consecutive entries of indexes.
                    pageBreakEncountered = this.AppendFragmentSeparator(textBuilder, textFragments[i], textFragments[i - 1], ((searchOptions & PdfTextSearchOptions.IgnoreNewLineSpace) != 0), pageBreakEncountered);
                }
                indexes[i] = textBuilder.Length;
                textBuilder.Append(textFragments[i].Text);
                // The value passed to the next separator call is the previous fragment's
                // InsertWindow, so when that is true no separator is added before the following
                // fragment; the value returned by AppendFragmentSeparator is overwritten here.
                pageBreakEncountered = textFragments[i].InsertWindow;
            }
            indexes[i] = 999999999;
            string pageText = textBuilder.ToString();

            List<string> db = new List<string>();
            List<int> ind = new List<int>();
            // db receives each matched string and ind its start offset in pageText, both in
            // ascending order of offset.
            this.FindMatches(pageText, text, searchOptions, db, ind);

            int startIndex = 0;
            string resultText = "";
            for (int index = 0; index < db.Count; index++)
            {
                startIndex = ind[index];
                // For plain searches, db holds the search string after any lowering and accent
                // stripping, so a case-insensitive search reports the lowered string as its result
                // text; for regex searches it holds the matched page text.
                text = db[index];
                resultText = text.ToLower();
                // Finds the first fragment start greater than the match offset; the fragment
                // before it contains the match. For fragments "Hello" and "World" joined by one
                // space, the starts are 0 and 6, so a match at 7 stops at the sentinel and gives
                // fragment 1 with offset 1.
                for (i = 0; startIndex >= indexes[i]; i++)
                {
                }

                //text fragment that matched result search string
                int startTextFragmentIndex = (i - 1);

                //offset of the match within the text fragment
                int tempIndex = (startIndex - indexes[startTextFragmentIndex]);

                int findIndex = 0;
                // When glyph count and text length differ, one glyph can carry several characters,
                // so the glyph index is found by adding glyph texts until their combined length
                // reaches the offset. With glyphs "ff", "i", "x" and offset 3, the loop stops at
                // index 2. Otherwise the character offset is used directly as the glyph index.
                if (textFragments[startTextFragmentIndex].Glyphs.Count != textFragments[startTextFragmentIndex].Text.Length && tempIndex > 0)
                {
                    StringBuilder builder = new StringBuilder();
                    PdfTextGlyphCollection glyphs = textFragments[startTextFragmentIndex].Glyphs;

                    for (findIndex = 0; findIndex < glyphs.Count; findIndex++)
                    {
                        if (tempIndex <= builder.Length)
                        {
                            break;
                        }
                        builder.Append(glyphs[findIndex].Text);
                    }
                }
                else
                {
                    findIndex = tempIndex;
                }

                int startGlyphIndex = findIndex;

                tempIndex = 0;
                string textPrefix = null;
                PdfTextFragmentCollection textPrefixTextFragments = null;

                if (context.TextSearchContext != null)
                {
                    if (context.TextSearchContext.TextSearchResultPrefixLength > 0)
                    {
                        // Prefix context is collected backwards from the match start, and its text
                        // is joined with the same separator rules as the page text.
                        textPrefixTextFragments = this.GetPrefixTextFragments(textFragments, startTextFragmentIndex, startGlyphIndex, context.TextSearchContext.TextSearchResultPrefixLength);

                        if (textPrefixTextFragments != null)
                        {
                            pageBreakEncountered = false;
                            StringBuilder builder = new StringBuilder();
                            for (i = 0; i < textPrefixTextFragments.Count; i++)
                            {
                                if (i > 0)
                                {
                                    pageBreakEncountered = this.AppendFragmentSeparator(builder, textPrefixTextFragments[i], textPrefixTextFragments[i - 1], ((searchOptions & PdfTextSearchOptions.IgnoreNewLineSpace) != 0), pageBreakEncountered);
                                }
                                builder.Append(textPrefixTextFragments[i].Text);
                                pageBreakEncountered = textPrefixTextFragments[i].InsertWindow;
                            }

                            textPrefix = builder.ToString();
                        }
                    }
                }

                List<PdfTextFragment> finalTextFragmentsCollection = new List<PdfTextFragment>();
                string glyphsTextLowered;
                string textLowered = resultText;

                // Walks glyphs from the match start, looking for each glyph's lowered text in the
                // match text at or after tempIndex. Separator spaces in the match text are passed
                // over because the lookup is not anchored. Matching continues into following
                // fragments as each one is used up, and it ends once the match text is consumed.
                while (tempIndex < text.Length && findIndex < textFragments[startTextFragmentIndex].Glyphs.Count)
                {
                    glyphsTextLowered = textFragments[startTextFragmentIndex].Glyphs[findIndex].Text.ToLower();

                    if ((searchOptions & PdfTextSearchOptions.AccentInsensitiveSearch) == PdfTextSearchOptions.AccentInsensitiveSearch)
                    {
                        glyphsTextLowered = glyphsTextLowered.Normalize(NormalizationForm.FormKD);
                        glyphsTextLowered = new Regex("\\p{Mn}", RegexOptions.IgnoreCase).Replace(glyphsTextLowered, "");
                    }

                    int charIndex = textLowered.IndexOf(glyphsTextLowered, tempIndex, StringComparison.OrdinalIgnoreCase);

                    // A glyph whose text is not found whole is shortened from the end, one
                    // character at a time, so a multi-character glyph that runs past the match
                    // still matches its leading part; for example, glyph "fi" against match text
                    // ending in "f" is cut to "f".
                    while (charIndex == -1 && glyphsTextLowered.Length > 1)
                    {
                        glyphsTextLowered = glyphsTextLowered.Substring(0, glyphsTextLowered.Length - 1);
                        charIndex = textLowered.IndexOf(glyphsTextLowered, tempIndex, StringComparison.OrdinalIgnoreCase);
                    }

                    // A glyph that cannot be matched at all stops glyph mapping for this result.
                    // Start and end are set equal, so no partial fragment is cut out below; if
                    // nothing was collected before, the fallback adds the whole current fragment.
                    if (charIndex == -1)
                    {
                        startGlyphIndex = 0;
                        findIndex = 0;
                        break;
                    }

                    // tempIndex moves past the matched characters, so the next glyph is looked for
                    // only in the rest of the match text.
                    tempIndex = (charIndex + glyphsTextLowered.Length);
                    findIndex++;

                    // When a fragment's glyphs run out mid-match, its matched glyph range is cut
                    // out and matching continues at the first glyph of the next fragment.
                    if (findIndex >= textFragments[startTextFragmentIndex].Glyphs.Count)
                    {
                        PdfTextFragment fragment = textFragments[startTextFragmentIndex].ExtractTextFragment(startGlyphIndex, findIndex - startGlyphIndex);
                        finalTextFragmentsCollection.Add(fragment);
                        startTextFragmentIndex++;
                        startGlyphIndex = 0;
                        findIndex = 0;
                    }
                }

                // Cuts out the matched glyph range of the last fragment the match reached.
                if (startGlyphIndex != findIndex)
                {
                    PdfTextFragment fragment = textFragments[startTextFragmentIndex].ExtractTextFragment(startGlyphIndex, findIndex - startGlyphIndex);
                    finalTextFragmentsCollection.Add(fragment);
                }

                if (finalTextFragmentsCollection.Count == 0)
                {
                    finalTextFragmentsCollection.Add(textFragments[startTextFragmentIndex]);
                }

                string textSuffix = null;
                PdfTextFragmentCollection textSuffixTextFragments = null;

                if (context.TextSearchContext != null)
                {
                    if (context.TextSearchContext.TextSearchResultSuffixLength > 0)
                    {
                        // Suffix context starts at findIndex, the glyph after the match end, in
                        // the fragment where matching stopped.
                        textSuffixTextFragments = this.GetSuffixTextFragments(textFragments, startTextFragmentIndex, findIndex, context.TextSearchContext.TextSearchResultSuffixLength);

                        if (textSuffixTextFragments != null)
                        {
                            pageBreakEncountered = false;
                            StringBuilder builder = new StringBuilder();
                            for (i = 0; i < textSuffixTextFragments.Count; i++)
                            {
                                if (i > 0)
                                {
                                    pageBreakEncountered = this.AppendFragmentSeparator(builder, textSuffixTextFragments[i], textSuffixTextFragments[i - 1], ((searchOptions & PdfTextSearchOptions.IgnoreNewLineSpace) != 0), pageBreakEncountered);
                                }
                                builder.Append(textSuffixTextFragments[i].Text);
                                pageBreakEncountered = textSuffixTextFragments[i].InsertWindow;
                            }

                            textSuffix = builder.ToString();
                        }
                    }
                }

                // Prefix and suffix strings and their collections stay null when there is no
                // search context, when the requested length is not positive, or when nothing lies
                // before or after the match.
                PdfTextSearchResult result = new PdfTextSearchResult(text, textPrefix, textSuffix);
                result.TextFragments = new PdfTextFragmentCollection(finalTextFragmentsCollection);
                result.PrefixTextFragments = textPrefixTextFragments;
                result.SuffixTextFragments = textSuffixTextFragments;
                results.Add(result);
            }
            return new PdfTextSearchResultCollection(results);
        }

        /// <summary>
        /// Finds the occurrences of the search string in the text using the specified search options.
        /// </summary>
        /// <param name="text">The text to be searched.</param>
        /// <param name="searchString">The string to search for.</param>
        /// <param name="options">The search options.</param>
        /// <param name="texts">The list of found texts.</param>
        /// <param name="indexes">The list of indexes of found texts.</param>
        private void FindMatches(string text, string searchString, PdfTextSearchOptions options, List<string> texts, List<int> indexes)
        {
            // Regex search runs on the page text unchanged and ignores the case, accent and
            // whole-word flags, so the pattern alone decides case handling; an invalid pattern
            // makes the Regex constructor throw.
            if ((options & PdfTextSearchOptions.RegExSearch) == PdfTextSearchOptions.RegExSearch)
            {
                MatchCollection matches = new Regex(searchString, RegexOptions.None).Matches(text);

                for (int i = 0; i < matches.Count; i++)
                {
                    texts.Add(matches[i].Value);
                    indexes.Add(matches[i].Index);
                }
                return;
            }
            if ((options & PdfTextSearchOptions.CaseSensitiveSearch) == 0)
            {
                // Without CaseSensitiveSearch, both texts are lowered using the current culture's
                // rules before searching.
                text = text.ToLower();
                searchString = searchString.ToLower();
            }
            if ((options & PdfTextSearchOptions.AccentInsensitiveSearch) == PdfTextSearchOptions.AccentInsensitiveSearch)
            {
                // Accent-insensitive search decomposes both strings with NFKD and strips
                // nonspacing marks, so "é" becomes "e"; compatibility decomposition also expands
                // forms such as the "ﬁ" ligature into "fi".
                text = text.Normalize(NormalizationForm.FormKD);
                text = new Regex("\\p{Mn}", RegexOptions.IgnoreCase).Replace(text, "");
                searchString = searchString.Normalize(NormalizationForm.FormKD);
                searchString = new Regex("\\p{Mn}", RegexOptions.IgnoreCase).Replace(searchString, "");
            }

            // Matches never overlap: after each hit, the next search starts at its end, so "aa" in
            // "aaaa" is found at 0 and 2 only. Hits rejected by the whole-word check advance the
            // same way.
            int index;
            index = text.IndexOf(searchString);
            bool match = true;
            while (index != -1)
            {
                match = true;
                if ((options & PdfTextSearchOptions.WholeWordSearch) == PdfTextSearchOptions.WholeWordSearch)
                {
                    // A whole-word hit needs the characters just before and after it to be neither
                    // letters nor digits, and the start or end of the text counts as passing. An
                    // underscore next to the hit does not block it.
                    if (index > 0)
                    {
                        match = match && !char.IsLetterOrDigit(text[index - 1]);
                    }
                    if (index + searchString.Length < text.Length)
                    {
                        match = match && !char.IsLetterOrDigit(text[index + searchString.Length]);
                    }
                }
                if (match)
                {
                    texts.Add(searchString);
                    indexes.Add(index);
                }
                index = text.IndexOf(searchString, index + searchString.Length);
            }
        }

        /// <summary>
        /// Gets the text fragments that precede the specified glyph position.
        /// </summary>
        /// <param name="textFragments">The text fragment collection.</param>
        /// <param name="fragmentIndex">The text fragment index.</param>
        /// <param name="offset">The text fragment glyph index.</param>
        /// <param name="length">The number of glyphs to collect.</param>
        /// <returns>The prefix text fragment collection.</returns>
        private PdfTextFragmentCollection GetPrefixTextFragments(PdfTextFragmentCollection textFragments, int fragmentIndex, int offset, int length)
        {
            PdfTextFragmentCollection prefixTextFragmentCollection = null;

            // Returns null when the match starts at the first glyph of the first fragment, since
            // nothing precedes it.
            if (fragmentIndex > 0 || offset > 0)
            {
                List<PdfTextFragment> processedTextFragments = new List<PdfTextFragment>();

                while (length > 0 && fragmentIndex >= 0)
                {
                    PdfTextFragment textFragment = textFragments[fragmentIndex];
                    // Takes up to length glyphs ending at offset in the current fragment, then
                    // moves to the end of the previous fragment. For fragment index 2, offset 3,
                    // length 5 and a 4-glyph fragment 1, three glyphs come from fragment 2 and the
                    // last two from fragment 1, leaving length 0.
                    int s = Math.Min(length, offset);
                    // Inserting at the front keeps the collected pieces in page order. When offset
                    // is 0, the call asks for zero glyphs and still adds the returned fragment.
                    processedTextFragments.Insert(0, textFragment.ExtractTextFragment(offset - s, s));
                    length -= s;
                    fragmentIndex--;

                    if (fragmentIndex >= 0)
                    {
                        offset = textFragments[fragmentIndex].Glyphs.Count;
                    }
                }
                prefixTextFragmentCollection = new PdfTextFragmentCollection(processedTextFragments);
            }
            return prefixTextFragmentCollection;
        }

        /// <summary>
        /// Gets the text fragments that follow the specified glyph position.
        /// </summary>
        /// <param name="textFragments">The text fragment collection.</param>
        /// <param name="fragmentIndex">The text fragment index.</param>
        /// <param name="offset">The text fragment glyph index.</param>
        /// <param name="length">The number of glyphs to collect.</param>
        /// <returns>The suffix text fragment collection.</returns>
        private PdfTextFragmentCollection GetSuffixTextFragments(PdfTextFragmentCollection textFragments, int fragmentIndex, int offset, int length)
        {
            PdfTextFragmentCollection suffixFragmentCollection = null;

            // A start at or past the end of its fragment moves to the first glyph of the next
            // fragment; null is returned when no fragment remains after that.
            if (fragmentIndex < textFragments.Count)
            {
                if (offset >= textFragments[fragmentIndex].Glyphs.Count)
                {
                    offset = 0;
                    fragmentIndex++;
                }
            }

            if (fragmentIndex < textFragments.Count)
            {
                List<PdfTextFragment> processedTextFragments = new List<PdfTextFragment>();

                while (length > 0 && fragmentIndex < textFragments.Count)
                {
                    PdfTextFragment textFragment = textFragments[fragmentIndex];
                    // Takes the rest of the current fragment or the remaining length, whichever is
                    // smaller, and later fragments are read from glyph 0. For offset 2 in a
                    // 5-glyph fragment with length 6, three glyphs are taken, then three from the
                    // next fragment.
                    int s = Math.Min(length, textFragments[fragmentIndex].Glyphs.Count - offset);

                    processedTextFragments.Add(textFragment.ExtractTextFragment(offset, s));
                    length -= s;
                    offset = 0;
                    fragmentIndex++;
                }

                suffixFragmentCollection = new PdfTextFragmentCollection(processedTextFragments);
            }
            return suffixFragmentCollection;
        }

        /// <summary>
        /// Appends a separator between two consecutive text fragments when needed.
        /// </summary>
        /// <param name="builder">The string builder.</param>
        /// <param name="currentTextFragment">The current text fragment.</param>
        /// <param name="prevTextFragment">The previous text fragment.</param>
        /// <param name="ignoreNewLineSpace">If true new line space is ignored.</param>
        /// <param name="prevIter">If true then a separator is not needed anymore.</param>
        /// <returns>The updated separator state.</returns>
        private bool AppendFragmentSeparator(StringBuilder builder, PdfTextFragment currentTextFragment, PdfTextFragment prevTextFragment, bool ignoreNewLineSpace, bool prevIter)
        {
            // Uses the same two-corner Y test as ExtractText to detect a line change, but appends
            // a single space rather than a newline, and only when new-line spacing is not ignored
            // and prevIter is false.
            if (Math.Abs(prevTextFragment.FragmentCorners[0].Y - currentTextFragment.FragmentCorners[0].Y) > currentTextFragment.TransformedFontSize * this.newLineFactor
                && Math.Abs(prevTextFragment.FragmentCorners[3].Y - currentTextFragment.FragmentCorners[3].Y) > currentTextFragment.TransformedFontSize * this.newLineFactor)
            {
                if (!ignoreNewLineSpace && !prevIter)
                {
                    builder.Append(" ");
                    prevIter = true;
                }
            }
            else if (Math.Abs(currentTextFragment.FragmentCorners[0].X - prevTextFragment.FragmentCorners[2].X) > currentTextFragment.GetSpaceWidth()) //tab or another gap
            {
                // For a horizontal gap wider than one space width, a space is added when the
                // current fragment is empty or its NavigateForm is false, again only while
                // prevIter is false.
                if (currentTextFragment.Text.Length == 0 || !currentTextFragment.NavigateForm)
                {
                    if (!prevIter)
                    {
                        builder.Append(" ");
                        prevIter = true;
                    }
                }
            }
            // Returns true once a space has been added here; otherwise it returns the incoming
            // prevIter value.
            return prevIter;
        }
    }
}
