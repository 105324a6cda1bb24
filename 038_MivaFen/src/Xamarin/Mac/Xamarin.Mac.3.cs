/*
 * Wraps PDF COS dictionaries in typed objects whose property setters write each change back into
 * the underlying dictionary. It also maps page-label number styles to and from names. Three
 * deduplicators walk each page's Resources, enter each nested form XObject once through a shared
 * visited set, and overwrite any entry that matches an object seen earlier with that earlier
 * object, so equal resources end up as one shared instance. The last class draws a rounded,
 * gradient-filled text label into a new form XObject whose size comes from the measured text
 * width.
 */
namespace MivaFen.Xamarin.Mac
{
    using System;
    using System.Collections.Generic;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;

    /// <summary>
    /// Typed view over a dictionary whose F entry may hold a stream; the field and the F entry are
    /// kept in step by the UnregisterConfig setter.
    /// </summary>
    internal class GroupManager
    {
        private readonly PdfCosDictionary dictionary;
        /// <summary>
        /// Cached wrapper for the stream under F; null when F was absent or not a stream at
        /// construction, or after null is assigned.
        /// </summary>
        private AssemblyProvider embeddedFile;

        internal GroupManager()
        {
            // Starts from an empty dictionary, so UnregisterConfig stays null until it is set.
            this.dictionary = new PdfCosDictionary();
        }

        internal GroupManager(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;

            // Only a stream value is wrapped; any other type under F leaves embeddedFile null and
            // leaves the dictionary entry as it was.
            if (dictionary[PdfNames.F] is PdfCosStream)
            {
                this.embeddedFile = new AssemblyProvider((PdfCosStream)dictionary[PdfNames.F]);
            }
        }

        /// <summary>
        /// Returns the live dictionary held in the field, so edits made through the other
        /// properties are seen through this one too.
        /// </summary>
        internal PdfCosDictionary IncreaseTreeNode => this.dictionary;

        internal AssemblyProvider UnregisterConfig
        {
            get => this.embeddedFile;
            set
            {
                this.embeddedFile = value;

                if (this.embeddedFile != null)
                {
                    // Writes the provider's AttachToolbar object under F, so the dictionary and
                    // the cached wrapper refer to the same data.
                    this.dictionary[PdfNames.F] = this.embeddedFile.AttachToolbar;
                }
                else
                {
                    // Clearing the wrapper also clears F, so the field and the entry never
                    // disagree.
                    this.dictionary[PdfNames.F] = null;
                }
            }
        }
    }

    /// <summary>
    /// Typed view over a dictionary holding a name written under both F and UF, an optional Desc,
    /// and an optional EF sub-dictionary wrapped as a GroupManager.
    /// </summary>
    internal class ConfigDictionary
    {
        private readonly PdfCosDictionary dictionary;
        private GroupManager embeddedFiles;

        internal ConfigDictionary()
            : this(new PdfCosDictionaryContainer())
        {
            // The chained constructor runs first and finds no EF in the fresh container, so
            // DeleteNetwork starts null; only the Type entry is stamped here.
            this.dictionary[PdfNames.Type] = PdfNames.Filespec;
        }

        internal ConfigDictionary(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;

            // A non-dictionary EF value is ignored, which leaves embeddedFiles null.
            if (dictionary[PdfNames.EF] is PdfCosDictionary)
            {
                this.embeddedFiles = new GroupManager((PdfCosDictionary)dictionary[PdfNames.EF]);
            }
        }

        internal PdfCosDictionary IncreaseTreeNode => this.dictionary;

        internal string UnregisterConfig
        {
            get
            {
                // The first lookup passes null as its default, so a missing first key can be told
                // apart and the second key is tried, with string.Empty as its default.
                string name = this.dictionary.OrderAssistant(MemoryContext.AttachToolbar(456), null);

                if (name == null)
                {
                    name = this.dictionary.OrderAssistant(MemoryContext.AttachToolbar(463), string.Empty);
                }

                return name;
            }

            set
            {
                // Null and empty are both rejected before anything is written, so F and UF are
                // only ever set together to the same non-empty text.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(MemoryContext.AttachToolbar(468));
                }

                this.dictionary[PdfNames.F] = new PdfCosString(value);
                this.dictionary[PdfNames.UF] = new PdfCosString(value);
            }
        }

        internal string FreePane
        {
            // Reads Desc with an empty-string default; the setter removes the value by assigning
            // null instead of storing an empty string.
            get => this.dictionary.OrderAssistant(MemoryContext.AttachToolbar(485), string.Empty);
            set
            {
                if (value != null)
                {
                    this.dictionary[PdfNames.Desc] = new PdfCosString(value);
                }
                else
                {
                    this.dictionary[PdfNames.Desc] = null;
                }
            }
        }

        internal GroupManager DeleteNetwork
        {
            get => this.embeddedFiles;
            set
            {
                // Same write-through pattern as GroupManager.UnregisterConfig: the field and the
                // EF entry change together, and EF receives the wrapper's own dictionary.
                this.embeddedFiles = value;

                if (this.embeddedFiles != null)
                {
                    this.dictionary[PdfNames.EF] = this.embeddedFiles.IncreaseTreeNode;
                }
                else
                {
                    this.dictionary[PdfNames.EF] = null;
                }
            }
        }
    }

    /// <summary>
    /// Extension methods that translate between PdfPageLabelNumberStyle and PdfNames entries; for
    /// the five listed styles each method reverses the other.
    /// </summary>
    internal static class StoreQueue
    {
        internal static PdfCosName FormatTemplate(this PdfPageLabelNumberStyle style)
        {
            // Any style without a case, None included, falls through and returns null.
            PdfCosName result = null;
            switch (style)
            {
                case PdfPageLabelNumberStyle.Arabic:
                    result = PdfNames.D;
                    break;
                case PdfPageLabelNumberStyle.UppercaseRoman:
                    result = PdfNames.R;
                    break;
                case PdfPageLabelNumberStyle.LowercaseRoman:
                    result = PdfNames.r;
                    break;
                case PdfPageLabelNumberStyle.UppercaseLetter:
                    result = PdfNames.A;
                    break;
                case PdfPageLabelNumberStyle.LowercaseLetter:
                    result = PdfNames.a;
                    break;
            }
            return result;
        }

        internal static PdfPageLabelNumberStyle AttachToolbar(this PdfCosName name)
        {
            // R and r, and A and a, are tested separately, so the letter case alone picks the
            // upper or lower variant; a name that matches none gives None.
            var result = PdfPageLabelNumberStyle.None;
            if (PdfNames.D.Equals(name))
            {
                result = PdfPageLabelNumberStyle.Arabic;
            }
            else if (PdfNames.R.Equals(name))
            {
                result = PdfPageLabelNumberStyle.UppercaseRoman;
            }
            else if (PdfNames.r.Equals(name))
            {
                result = PdfPageLabelNumberStyle.LowercaseRoman;
            }
            else if (PdfNames.A.Equals(name))
            {
                result = PdfPageLabelNumberStyle.UppercaseLetter;
            }
            else if (PdfNames.a.Equals(name))
            {
                result = PdfPageLabelNumberStyle.LowercaseLetter;
            }
            return result;
        }
    }

    /// <summary>
    /// Merges equivalent ColorSpace entries across every page and nested form, so matching entries
    /// end up pointing at one shared object.
    /// </summary>
    internal class DialogLoader
    {
        internal DialogLoader()
        { }

        /// <summary>
        /// Empties RemoveTextFile and then calls OrderSymbol with the Pages dictionary; the loop
        /// then walks whatever OrderSymbol placed in RemoveTextFile.
        /// </summary>
        internal static void FormatTemplate(DockingPaneEventArgs document)
        {
            // One map and one visited set span all pages, so a color space first seen on page 1
            // can replace an equal one on page 5, and a form shared by pages is processed once.
            var uniqueColorSpaces = new Dictionary<string, PdfCosObject>();
            var visitedForms = new HashSet<PdfCosDictionaryContainer>();
            var pagesDictionary = document.ViewForm[PdfNames.Pages] as PdfCosDictionary;
            document.RemoveTextFile.Clear();
            document.OrderSymbol(pagesDictionary);
            for (var pageIndex = 0; pageIndex < document.RemoveTextFile.Count; pageIndex++)
            {
                var resources = document.RemoveTextFile[pageIndex][PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    ProcessResources(resources, uniqueColorSpaces, visitedForms);
                }
            }
        }

        /// <summary>
        /// Same walk for a PdfFixedDocument, reading each page's CosDictionary directly instead of
        /// rebuilding a page list.
        /// </summary>
        internal static void FormatTemplate(PdfFixedDocument document)
        {
            var uniqueColorSpaces = new Dictionary<string, PdfCosObject>();
            var visitedForms = new HashSet<PdfCosDictionaryContainer>();
            for (var pageIndex = 0; pageIndex < document.Pages.Count; pageIndex++)
            {
                var resources = document.Pages[pageIndex].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    ProcessResources(resources, uniqueColorSpaces, visitedForms);
                }
            }
        }

        /// <summary>
        /// First rewrites ColorSpace entries against the shared map, then recurses into XObjects
        /// whose Subtype equals the MemoryContext.AttachToolbar(14871) string.
        /// </summary>
        private static void ProcessResources(PdfCosDictionary resources, Dictionary<string, PdfCosObject> uniqueColorSpaces, HashSet<PdfCosDictionaryContainer> visitedForms)
        {
            var colorSpaces = resources[PdfNames.ColorSpace] as PdfCosDictionary;
            if (colorSpaces != null)
            {
                foreach (var key in colorSpaces.Keys)
                {
                    var colorSpace = colorSpaces[key];
                    var replaced = false;
                    // Linear scan over every unique object kept so far, so the work grows with the
                    // number of entries times the number of unique objects.
                    foreach (var entry in uniqueColorSpaces)
                    {
                        if (AreEquivalent(entry.Value, colorSpace))
                        {
                            // The entry now holds the earlier object, so both resource
                            // dictionaries share one instance from here on.
                            colorSpaces[key] = entry.Value;
                            replaced = true;
                            break;
                        }
                    }
                    if (!replaced)
                    {
                        // The key is the prefix plus the current count: the first new object goes
                        // under prefix+"0", the next under prefix+"1". Keys only keep the values
                        // apart and are never read.
                        uniqueColorSpaces[MemoryContext.AttachToolbar(14866) + uniqueColorSpaces.Count.ToString()] = colorSpace;
                    }
                }
            }
            var xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
            if (xObjects != null)
            {
                foreach (var xObjectKey in xObjects.Keys)
                {
                    var form = xObjects[xObjectKey] as PdfCosDictionaryContainer;
                    if (form != null && form.GetKeyValueAsString(PdfNames.Subtype, string.Empty) == MemoryContext.AttachToolbar(14871))
                    {
                        var formResources = form[PdfNames.Resources] as PdfCosDictionary;
                        // The form is marked before recursing, which stops repeat visits and loops
                        // where forms reference each other or are shared between pages.
                        if (!visitedForms.Contains(form))
                        {
                            visitedForms.Add(form);
                            if (formResources != null)
                            {
                                ProcessResources(formResources, uniqueColorSpaces, visitedForms);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Equivalence is left entirely to IsLogicalMatch, called on the object already kept in the
        /// map.
        /// </summary>
        private static bool AreEquivalent(PdfCosObject first, PdfCosObject second)
        {
            return first.IsLogicalMatch(second);
        }
    }

    /// <summary>
    /// Same walk as DialogLoader, applied to ExtGState entries. It keeps its own map and visited
    /// set, so running both passes visits every form in each pass.
    /// </summary>
    internal class PartitionEventArgs
    {
        internal PartitionEventArgs()
        { }

        internal static void FormatTemplate(DockingPaneEventArgs document)
        {
            var uniqueStates = new Dictionary<string, PdfCosObject>();
            var visitedForms = new HashSet<PdfCosDictionaryContainer>();
            var pagesDictionary = document.ViewForm[PdfNames.Pages] as PdfCosDictionary;
            document.RemoveTextFile.Clear();
            document.OrderSymbol(pagesDictionary);
            for (var pageIndex = 0; pageIndex < document.RemoveTextFile.Count; pageIndex++)
            {
                var resources = document.RemoveTextFile[pageIndex][PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    ProcessResources(resources, uniqueStates, visitedForms);
                }
            }
        }

        internal static void FormatTemplate(PdfFixedDocument document)
        {
            var uniqueStates = new Dictionary<string, PdfCosObject>();
            var visitedForms = new HashSet<PdfCosDictionaryContainer>();
            for (var pageIndex = 0; pageIndex < document.Pages.Count; pageIndex++)
            {
                var resources = document.Pages[pageIndex].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    ProcessResources(resources, uniqueStates, visitedForms);
                }
            }
        }

        private static void ProcessResources(PdfCosDictionary resources, Dictionary<string, PdfCosObject> uniqueStates, HashSet<PdfCosDictionaryContainer> visitedForms)
        {
            var states = resources[PdfNames.ExtGState] as PdfCosDictionary;
            if (states != null)
            {
                foreach (var key in states.Keys)
                {
                    var state = states[key];
                    var replaced = false;
                    foreach (var entry in uniqueStates)
                    {
                        if (AreEquivalent(entry.Value, state))
                        {
                            states[key] = entry.Value;
                            replaced = true;
                            break;
                        }
                    }
                    if (!replaced)
                    {
                        // Same count-suffixed key scheme as the color-space pass, with its own
                        // prefix string.
                        uniqueStates[MemoryContext.AttachToolbar(14882) + uniqueStates.Count.ToString()] = state;
                    }
                }
            }
            var xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
            if (xObjects != null)
            {
                foreach (var xObjectKey in xObjects.Keys)
                {
                    var form = xObjects[xObjectKey] as PdfCosDictionaryContainer;
                    if (form != null && form.GetKeyValueAsString(PdfNames.Subtype, string.Empty) == MemoryContext.AttachToolbar(14871))
                    {
                        var formResources = form[PdfNames.Resources] as PdfCosDictionary;
                        if (!visitedForms.Contains(form))
                        {
                            visitedForms.Add(form);
                            if (formResources != null)
                            {
                                ProcessResources(formResources, uniqueStates, visitedForms);
                            }
                        }
                    }
                }
            }
        }

        private static bool AreEquivalent(PdfCosObject first, PdfCosObject second)
        {
            return first.IsLogicalMatch(second);
        }
    }

    /// <summary>
    /// Deduplicates image XObjects: a stream that passes AreEquivalent is replaced by the first
    /// matching stream found anywhere in the document.
    /// </summary>
    internal class AssistantDictionary
    {
        internal AssistantDictionary()
        { }

        internal static void FormatTemplate(DockingPaneEventArgs document)
        {
            var uniqueImages = new Dictionary<string, PdfCosStream>();
            var visitedForms = new HashSet<PdfCosDictionaryContainer>();
            var pagesDictionary = document.ViewForm[PdfNames.Pages] as PdfCosDictionary;
            document.RemoveTextFile.Clear();
            document.OrderSymbol(pagesDictionary);
            for (var pageIndex = 0; pageIndex < document.RemoveTextFile.Count; pageIndex++)
            {
                var resources = document.RemoveTextFile[pageIndex][PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    ProcessResources(resources, uniqueImages, visitedForms);
                }
            }
        }

        internal static void FormatTemplate(PdfFixedDocument document)
        {
            var uniqueImages = new Dictionary<string, PdfCosStream>();
            var visitedForms = new HashSet<PdfCosDictionaryContainer>();
            for (var pageIndex = 0; pageIndex < document.Pages.Count; pageIndex++)
            {
                var resources = document.Pages[pageIndex].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    ProcessResources(resources, uniqueImages, visitedForms);
                }
            }
        }

        /// <summary>
        /// Here the objects being merged and the nested forms both come from the XObject
        /// dictionary, so one loop runs both subtype checks on each stream.
        /// </summary>
        private static void ProcessResources(PdfCosDictionary resources, Dictionary<string, PdfCosStream> uniqueImages, HashSet<PdfCosDictionaryContainer> visitedForms)
        {
            var xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
            if (xObjects != null)
            {
                foreach (var key in xObjects.Keys)
                {
                    var stream = xObjects[key] as PdfCosStream;
                    if (stream != null)
                    {
                        var subtype = stream.GetKeyValueAsString(PdfNames.Subtype, string.Empty);
                        // Only streams whose Subtype equals the MemoryContext.AttachToolbar(12840)
                        // string are compared; a stream matching neither check is left alone.
                        if (subtype == MemoryContext.AttachToolbar(12840))
                        {
                            var replaced = false;
                            foreach (var entry in uniqueImages)
                            {
                                if (AreEquivalent(entry.Value, stream))
                                {
                                    xObjects[key] = entry.Value;
                                    replaced = true;
                                    break;
                                }
                            }
                            if (!replaced)
                            {
                                uniqueImages[MemoryContext.AttachToolbar(14887) + uniqueImages.Count.ToString()] = stream;
                            }
                        }
                        if (subtype == MemoryContext.AttachToolbar(14871))
                        {
                            var formResources = stream[PdfNames.Resources] as PdfCosDictionary;
                            // The stream must also be a PdfCosDictionaryContainer here, or the
                            // cast throws.
                            if (!visitedForms.Contains((PdfCosDictionaryContainer)stream))
                            {
                                visitedForms.Add((PdfCosDictionaryContainer)stream);
                                if (formResources != null)
                                {
                                    ProcessResources(formResources, uniqueImages, visitedForms);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cheap dictionary checks come before the byte comparison, and each one rejects on any
        /// mismatch. Width, height, bits and Length also reject when both values are 0, which is
        /// ExtractControl's default for a missing key. Two 100×50 8-bit images pass the first three
        /// checks, while two images of width 0 fail at once.
        /// </summary>
        private static bool AreEquivalent(PdfCosStream first, PdfCosStream second)
        {
            var firstWidth = first.ExtractControl(PdfNames.Width, 0);
            var secondWidth = second.ExtractControl(PdfNames.Width, 0);
            if (firstWidth != secondWidth || firstWidth == secondWidth && firstWidth == 0)
            {
                return false;
            }
            var firstHeight = first.ExtractControl(PdfNames.Height, 0);
            var secondHeight = second.ExtractControl(PdfNames.Height, 0);
            if (firstHeight != secondHeight || firstHeight == secondHeight && firstHeight == 0)
            {
                return false;
            }
            var firstBits = first.ExtractControl(PdfNames.BitsPerComponent, 0);
            var secondBits = second.ExtractControl(PdfNames.BitsPerComponent, 0);
            if (firstBits != secondBits || firstBits == secondBits && firstBits == 0)
            {
                return false;
            }
            var firstColorSpace = first.GetKeyValueAsString(PdfNames.ColorSpace, string.Empty);
            var secondColorSpace = second.GetKeyValueAsString(PdfNames.ColorSpace, string.Empty);
            // Reached when the ColorSpace strings differ or are both empty. The pair survives only
            // if both ImageMask values match and firstColorSpace differs from the default string,
            // so differing color spaces on their own do not reject.
            if (firstColorSpace != secondColorSpace || firstColorSpace == secondColorSpace && firstColorSpace == string.Empty)
            {
                var firstImageMask = first.GetKeyValueAsString(PdfNames.ImageMask, MemoryContext.AttachToolbar(14892));
                var secondImageMask = second.GetKeyValueAsString(PdfNames.ImageMask, MemoryContext.AttachToolbar(14892));
                if (firstImageMask != secondImageMask || (firstImageMask == secondImageMask && firstColorSpace == MemoryContext.AttachToolbar(14892)))
                {
                    return false;
                }
            }
            var firstLength = first.ExtractControl(PdfNames.Length, 0);
            var secondLength = second.ExtractControl(PdfNames.Length, 0);
            if (firstLength != secondLength || firstLength == secondLength && firstLength == 0)
            {
                return false;
            }
            // Both InternalStream values are cast to PdfBlockStream, and their total lengths must
            // match before the block scan starts.
            var firstStream = (PdfBlockStream)first.InternalStream;
            var secondStream = (PdfBlockStream)second.InternalStream;
            if (firstStream.Length != secondStream.Length)
            {
                return false;
            }
            // Walks the block arrays side by side and stops at the first differing byte. Each step
            // compares the smaller of the remaining bytes and the current block size of the first
            // stream, at the same block and byte positions in the second. With Length 10 and
            // 4-byte blocks it compares 4, 4, then 2 bytes.
            var remaining = firstStream.Length;
            var firstBlocks = firstStream.ResolvePlugin;
            var secondBlocks = secondStream.ResolvePlugin;
            var blockIndex = 0;
            while (remaining > 0)
            {
                var count = (int)Math.Min(remaining, firstBlocks[blockIndex].Length);
                for (var byteIndex = 0; byteIndex < count; byteIndex++)
                {
                    if (firstBlocks[blockIndex][byteIndex] != secondBlocks[blockIndex][byteIndex])
                    {
                        return false;
                    }
                }
                remaining -= count;
                blockIndex++;
            }
            // The soft masks must be the very same object or both absent; equal but distinct mask
            // streams still reject.
            var firstSoftMask = first[PdfNames.SMask] as PdfCosStream;
            var secondSoftMask = second[PdfNames.SMask] as PdfCosStream;
            if (!ReferenceEquals(firstSoftMask, secondSoftMask))
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Builds a bordered, shaded text label at a fixed font size as a form XObject, and reports a
    /// label size from the same measurements.
    /// </summary>
    internal class PageStream
    {
        public PageStream()
        { }
        /// <summary>
        /// Static layout values shared by both methods: font size, padding around the text on each
        /// side, and a margin outside the border.
        /// </summary>
        private static double fontSize = 24;
        private static double padding = 10;
        private static double borderMargin = 1;
        internal static PdfFormXObject UnregisterConfig(string text, PdfRgbColor color, double opacity)
        {
            // One ProjectManager instance measures the text with BuildControl and later produces
            // its content with CopyWindow.
            QueueList measurer = new ProjectManager();
            var textWidth = measurer.BuildControl(text, PageStream.fontSize);
            // Each side adds padding plus margin. For a text width of 100 the form is 100 +
            // 2·(10+1) = 122 wide and 24 + 22 = 46 high.
            var form = new PdfFormXObject(textWidth + 2 * (PageStream.padding + PageStream.borderMargin), PageStream.fontSize + 2 * (PageStream.padding + PageStream.borderMargin));
            // An ExtGState is added only for partial opacity; at 1 or above nothing extra is set
            // and the label is drawn opaque.
            if (opacity < 1)
            {
                var graphicState = new PdfExtendedGraphicState();
                graphicState.StrokeAlpha = opacity;
                graphicState.FillAlpha = opacity;
                form.Graphics.SetExtendedGraphicState(graphicState);
            }
            var borderPen = new PdfPen(color, 2);
            var borderPath = new PdfPath();
            // The path is inset by the margin plus half the 2-unit pen width, so the stroke stays
            // inside the form. In a 122×46 form it spans x 2 to 120 and y 2 to 44, with corner
            // size 20.
            borderPath.AddRoundRectangle(PageStream.borderMargin + borderPen.Width / 2, PageStream.borderMargin + borderPen.Width / 2, form.Width - borderPen.Width - 2 * PageStream.borderMargin, form.Height - borderPen.Width - 2 * PageStream.borderMargin, PageStream.padding * 2, PageStream.padding * 2);
            form.Graphics.DrawPath(borderPen, borderPath);
            // Save, clip and restore keep the gradient inside the rounded rectangle and remove the
            // clip before the text is written.
            form.Graphics.SaveGraphicsState();
            form.Graphics.SetClip(borderPath);
            var shading = new PdfAxialShading();
            shading.StartPoint = new PdfPoint(0, 0);
            shading.EndPoint = new PdfPoint(form.Width, form.Height);
            // The gradient runs diagonally from the origin to the far corner, between two colors
            // that ChangeDrive derives from the base color.
            shading.StartColor = color.ChangeDrive(0.9);
            shading.EndColor = color.ChangeDrive(0.7);
            form.Graphics.DrawShading(shading);
            form.Graphics.RestoreGraphicsState();
            // Translating by the height and then scaling y by -1 maps y to height minus y, which
            // puts the origin at the top-left with y growing downward.
            form.Graphics.TranslateTransform(0, form.Height);
            form.Graphics.ScaleTransform(1, -1);
            var content = new PdfContentStream(form.Graphics);
            var rgb = color.ChangeMenu;
            // CopyWindow's result is written as raw bytes in the platform default encoding, after
            // the fill color and the offset are set.
            var textContent = measurer.CopyWindow(text, PageStream.fontSize, MemoryContext.AttachToolbar(14903));
            content.SetRgbFillColor(rgb[0], rgb[1], rgb[2]);
            // Centres the text. The x offset is half the spare width, so width 122 and text 100
            // give 11. The y offset is half of the form height minus
            // ReplaceStream·0.000488·fontSize.
            content.ConcatenateMatrix(1, 0, 0, 1, (form.Width - textWidth) / 2, (form.Height - measurer.ReplaceStream * 0.000488 * PageStream.fontSize) / 2);
            content.WriteBytes(System.Text.Encoding.Default.GetBytes(textContent));
            // Must come after all drawing, including the bytes written through content, since it
            // finishes the form's graphics.
            form.Graphics.CompressAndClose();
            return form;
        }
        /// <summary>
        /// Adds padding only, without borderMargin, so the result is 2·borderMargin smaller on each
        /// axis than the form UnregisterConfig builds: text width 100 gives 120 by 44 here against
        /// 122 by 46.
        /// </summary>
        internal static PdfSize FreePane(string text)
        {
            var measurer = new ProjectManager();
            return new PdfSize(measurer.BuildControl(text, PageStream.fontSize) + 2 * padding, PageStream.fontSize + 2 * padding);
        }
    }
}
