/*
 * Models a PDF file attachment annotation. The embedded file's bytes, name, description and dates
 * live in a three-level wrapper chain held in _fileSpecification, while the icon name, colors,
 * rectangle and appearance live in the annotation dictionary reached through SearchConnection.
 * Setting a standard icon name or a color calls ShowNode, which redraws a 20 by 20 form XObject
 * from fixed content fragments and stores it as the normal appearance. Location and
 * VisualRectangle both pin the rectangle to 20 by 20. The XFDF writers export the annotation as an
 * element, its attributes and a child holding the file data, and SplitPartition reads the same
 * names back.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Wpf;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents the file attachment annotation.
    /// </summary>
    public class PdfFileAttachmentAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Chain of ReferenceSerializer, then its ConnectPath (SolutionFactory), then that object's
        /// AttachEmulator (ComponentStream), which holds the file bytes and dates. Stays null after
        /// loading a dictionary that has no FS entry.
        /// </summary>
        private ReferenceSerializer _fileSpecification;

        /// <summary>
        /// Initializes new instance of the PdfFileAttachmentAnnotation class.
        /// </summary>
        public PdfFileAttachmentAnnotation()
            : base()
        {
            // Builds the chain from the inside out. The ComponentStream goes into a
            // SolutionFactory as AttachEmulator, and that goes into the ReferenceSerializer as
            // ConnectPath. Payload, WriteXFDFAttributes and SplitPartition all walk this same
            // chain.
            var embeddedFile = new ComponentStream();
            var fileSpecification = new SolutionFactory() { AttachEmulator = embeddedFile };
            _fileSpecification = new ReferenceSerializer() { ConnectPath = fileSpecification };
            SearchConnection[PdfNames.Subtype] = PdfNames.FileAttachment;
            SearchConnection[PdfNames.Name] = PdfNames.PushPin;
            SearchConnection[PdfNames.FS] = _fileSpecification.GenerateIcon;
            // The default placement is a 20 by 20 box at the origin, the same size that ShowNode
            // uses for BBox and that VisualRectangle enforces.
            SearchConnection[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 20, 20 });
            // Three components, so InteriorColor reads this back as RGB. Each 1 maps to (byte)(255
            // * 1 + 0.5) = 255, which gives white.
            SearchConnection[PdfNames.C] = new PdfCosArray(new double[] { 1, 1, 1 });
            NoZoom = true;
            NoRotate = true;
            Print = true;
            annotationType = PdfAnnotationType.FileAttachment;
            // Builds the initial appearance last, after the name and color entries it reads are in
            // place. ShowNode does nothing while isInitialization is set.
            ShowNode(true);
        }

        /// <summary>
        /// Wraps an annotation dictionary read from a document. The stored subtype, name and colors
        /// are kept, and no appearance is generated here.
        /// </summary>
        internal PdfFileAttachmentAnnotation(PdfCosDictionary handlerHeader)
            : base(handlerHeader)
        {
            annotationType = PdfAnnotationType.FileAttachment;
            var pdfFS = handlerHeader[PdfNames.FS] as PdfCosDictionary;
            // Without an FS dictionary, _fileSpecification stays null. Payload then returns null,
            // and its setter builds a fresh chain.
            if (pdfFS != null)
            {
                _fileSpecification = new ReferenceSerializer(pdfFS);
            }
        }

        /// <summary>
        /// Content stream fragments for the icons, loaded once per type. ShowNode writes them
        /// between color calls, so the One and Four fragments must stay in the order used there.
        /// </summary>
        private static string iconOneStart = MemoryInfo.BatchBuildMethod(615383);
        private static string iconOneMiddle = MemoryInfo.BatchBuildMethod(615585);
        private static string iconOneEnd = MemoryInfo.BatchBuildMethod(616137);
        private static string iconTwoContent = MemoryInfo.BatchBuildMethod(616687);
        private static string iconThreeContent = MemoryInfo.BatchBuildMethod(618749);
        private static string iconFourStart = MemoryInfo.BatchBuildMethod(619579);
        private static string iconFourEnd = MemoryInfo.BatchBuildMethod(621313);
        public string IconName
        {
            get
            {
                // Reads the Name entry with a fallback default, drops its leading character with
                // Substring(1), and passes the rest through PathSite.SelectActivator. The setter
                // applies PathSite.ConnectPath to non-standard names before storing them.
                return PathSite.SelectActivator(SearchConnection.DetachIcon(MemoryInfo.BatchBuildMethod(23799), MemoryInfo.BatchBuildMethod(202)).Substring(1));                
            }
            set
            {
                // An empty string is rejected the same way as null, with ArgumentNullException.
                if (value == null || value == "")
                {
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(567));
                }
                // Assigning the current name does nothing, so no redraw happens.
                if (value != IconName)
                {
                    // Only the four standard names trigger ShowNode, because only they have
                    // drawing branches there. A custom name is stored encoded, and the existing
                    // appearance is kept.
                    if (PdfFileAttachmentAnnotationName.IsStandardName(value))
                    {
                        SearchConnection[PdfNames.Name] = new PdfCosName(MemoryInfo.BatchBuildMethod(202) + value);
                        ShowNode(true);
                        return;
                    }
                    SearchConnection[PdfNames.Name] = new PdfCosName(MemoryInfo.BatchBuildMethod(202) + PathSite.ConnectPath(value));
                }
            }
        }

        /// <summary>
        /// Gets or sets the embedded file data.
        /// </summary>
        public byte[] Payload
        {
            get
            {
                // Returns null when any level of the chain is missing, instead of throwing.
                byte[] result = null;
                if (_fileSpecification != null && _fileSpecification.ConnectPath != null)
                {
                    if (_fileSpecification.ConnectPath.AttachEmulator != null)
                    {
                        result = _fileSpecification.ConnectPath.AttachEmulator.GenerateIcon;
                    }
                }
                return result;
            }
            set
            {
                // Creates each missing level of the chain, so assigning Payload works even on an
                // annotation loaded without an FS dictionary.
                if ((_fileSpecification == null))
                {
                    _fileSpecification = new ReferenceSerializer();
                }
                if ((_fileSpecification.ConnectPath == null))
                {
                    _fileSpecification.ConnectPath = new SolutionFactory();
                }
                if ((_fileSpecification.ConnectPath.AttachEmulator == null))
                {
                    _fileSpecification.ConnectPath.AttachEmulator = new ComponentStream();
                }
                _fileSpecification.ConnectPath.AttachEmulator.GenerateIcon = value;
                // Both timestamps of the stream are set to the current local time on every
                // assignment. WriteXFDFAttributes writes them unless they equal DateTime.MinValue.
                _fileSpecification.ConnectPath.AttachEmulator.LoadDisk = DateTime.Now;
                _fileSpecification.ConnectPath.AttachEmulator.ConnectPath = DateTime.Now;
            }
        }

        /// <summary>
        /// Gets or sets the file name of the embedded file.
        /// </summary>
        public string FileName
        {
            get
            {
                // Reads the name stored on the ReferenceSerializer, not on the embedded stream. It
                // expects _fileSpecification to exist, as it does after the public constructor or
                // a Payload assignment.
                return _fileSpecification.AttachEmulator;
            }
            set
            {
                if (value != FileName)
                {
                    _fileSpecification.AttachEmulator = value;
                }
            }
        }

        /// <summary>
        /// Gets the size of the embedded file.
        /// </summary>
        public int Size
        {
            get
            {
                // Counts the bytes returned by Payload, so it reflects the data last assigned or
                // loaded.
                return Payload.Length;
            }
        }

        /// <summary>
        /// Gets or sets the description of the embedded file.
        /// </summary>
        public string Description
        {
            get
            {
                // Stored on the ReferenceSerializer next to FileName, and it has the same
                // expectation that _fileSpecification exists.
                return _fileSpecification.LoadDisk;
            }
            set
            {
                if (value != Description)
                {
                    _fileSpecification.LoadDisk = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the interior color of the annotation icon.
        /// </summary>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor pdfColor = null;
                // A missing C entry, or a component count other than 1, 3 or 4, yields null.
                // ShowNode treats that as no interior fill.
                var pdfColorArray = SearchConnection[PdfNames.C] as PdfCosArray;
                if (pdfColorArray != null)
                {
                    var colorComponents = pdfColorArray.CloneView();
                    switch (colorComponents.Length)
                    {
                        case 1:
                            pdfColor = new PdfGrayColor(colorComponents[0]);
                            break;
                        case 3:
                            // RGB components stored in the 0 to 1 range are scaled to bytes with
                            // rounding. For example, 0.5 gives (byte)(255 * 0.5 + 0.5) = 128, and
                            // 0.2 gives (byte)51.5 = 51.
                            pdfColor = new PdfRgbColor((byte)(byte.MaxValue * colorComponents[0] + 0.5), (byte)(byte.MaxValue * colorComponents[1] + 0.5), (byte)(byte.MaxValue * colorComponents[2] + 0.5));
                            break;
                        case 4:
                            pdfColor = new PdfCmykColor(colorComponents[0], colorComponents[1], colorComponents[2], colorComponents[3]);
                            break;
                    }
                }
                return pdfColor;
            }
            set
            {
                if (value != null)
                {
                    // Only gray, RGB and CMYK colors are accepted, matching the 1, 3 and 4
                    // component cases that the getter can read back.
                    if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) & (value.ColorSpace.Type != PdfColorSpaceType.Rgb) & (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
                    {
                        throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(614613), MemoryInfo.BatchBuildMethod(614640));
                    }
                    var colorComponents = value.HideDialog;
                    SearchConnection[PdfNames.C] = new PdfCosArray(colorComponents);
                }
                else
                {
                    // Null removes the interior color, so the getter returns null and ShowNode
                    // skips the fill steps.
                    SearchConnection[PdfNames.C] = null;
                }
                // Redraws the appearance in both branches so that the icon shows the new color.
                ShowNode(true);
            }
        }

        /// <summary>
        /// Gets or sets the outline color of the annotation icon.
        /// </summary>
        public PdfColor OutlineColor
        {
            get
            {
                // Starts from black, so a missing or unreadable entry still gives ShowNode an
                // outline color. Unlike InteriorColor, this getter never returns null.
                PdfColor pdfColor = new PdfRgbColor(0, 0, 0);
                var pdfColorArray = SearchConnection[MemoryInfo.BatchBuildMethod(615036)] as PdfCosArray;
                if (pdfColorArray != null)
                {
                    var colorComponents = pdfColorArray.CloneView();
                    switch (colorComponents.Length)
                    {
                        case 1:
                            pdfColor = new PdfGrayColor(colorComponents[0]);
                            break;
                        case 3:
                            pdfColor = new PdfRgbColor((byte)(byte.MaxValue * colorComponents[0] + 0.5), (byte)(byte.MaxValue * colorComponents[1] + 0.5), (byte)(byte.MaxValue * colorComponents[2] + 0.5));
                            break;
                        case 4:
                            pdfColor = new PdfCmykColor(colorComponents[0], colorComponents[1], colorComponents[2], colorComponents[3]);
                            break;
                    }
                }
                return pdfColor;
            }
            set
            {
                // The outline color cannot be cleared: null is rejected before the color space
                // check.
                if (value == null)
                {
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(615055));
                }
                if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) & (value.ColorSpace.Type != PdfColorSpaceType.Rgb) & (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(615055), MemoryInfo.BatchBuildMethod(615080));
                }
                var colorComponents = value.HideDialog;
                SearchConnection[MemoryInfo.BatchBuildMethod(615036)] = new PdfCosArray(colorComponents);
                ShowNode(true);
            }
        }

        /// <summary>
        /// Gets or sets annotation normal appearance.
        /// </summary>
        public override PdfAnnotationAppearance NormalAppearance
        {
            get
            {
                return appearance;
            }
            set
            {
                // Compares references through object casts, so any equality operator on
                // PdfAnnotationAppearance is bypassed. Assigning the same instance again does
                // nothing.
                if ((object)appearance != (object)value)
                {
                    appearance = value;
                    if (appearance != null)
                    {
                        var apDictionary = new PdfCosDictionary();
                        apDictionary[PdfNames.N] = appearance.ContentStreamContainer;
                        SearchConnection[PdfNames.AP] = apDictionary;
                        // Marks the appearance as user supplied. A later ShowNode call, for
                        // example from setting IconName or a color, still replaces both the AP
                        // entry and the appearance field.
                        hasStandardAppearance = false;
                        var visualRect = VisualRectangle;
                        if (visualRect != null)
                        {
                            // The rectangle takes the appearance's size, is converted for the page
                            // through ControlStack.AttachEmulator, and is written to Rect. Without
                            // a page, Rect is not updated.
                            visualRect.Width = appearance.Width;
                            visualRect.Height = appearance.Height;
                            if (page != null)
                            {
                                var pdfStandardRectangle = ControlStack.AttachEmulator(visualRect, page);
                                SearchConnection[PdfNames.Rect] = pdfStandardRectangle.BatchBuildMethod;
                            }
                        }
                    }
                    else
                    {
                        // Removes the AP entry and leaves Rect unchanged.
                        SearchConnection[PdfNames.AP] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets location of the annotation on the page.
        /// </summary>
        public PdfPoint Location
        {
            get
            {
                // Returns the top-left corner, or null when no rectangle is set.
                if (VisualRectangle != null)
                {
                    return new PdfPoint(VisualRectangle.Left, VisualRectangle.Top);
                }
                return null;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(610666));
                }
                // The point becomes the left-top corner of a fixed 20 by 20 rectangle. Assigning
                // base.VisualRectangle directly bypasses this class's override.
                base.VisualRectangle = new PdfVisualRectangle(value.X, value.Y, 20, 20);
            }
        }

        public override PdfVisualRectangle VisualRectangle
        {
            get
            {
                return base.VisualRectangle;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(613808));
                }
                // Only Left and Top are kept, and any requested size becomes 20 by 20. For
                // example, a rectangle at Left 10, Top 700 with width 50 and height 30 becomes a
                // 20 by 20 one at Left 10, Top 700, matching the BBox that ShowNode draws into.
                base.VisualRectangle = new PdfVisualRectangle(value.Left, value.Top, 20, 20);
            }
        }

        internal override void ShowNode(bool handlerHeader)
        {
            if (isInitialization)
            {
                return;
            }

            // Builds a form XObject with Type XObject, Subtype Form and FormType 1, plus resources
            // whose ProcSet holds PDF.
            var formXObject = new PdfCosStream();
            formXObject[PdfNames.Type] = PdfNames.XObject;
            formXObject[PdfNames.Subtype] = PdfNames.Form;
            formXObject[PdfNames.FormType] = new PdfCosNumber(1);
            var procSetArray = new PdfCosArray();
            procSetArray.Add(PdfNames.PDF);
            var resourcesDictionary = new PdfCosDictionary();
            resourcesDictionary[PdfNames.ProcSet] = procSetArray;
            var prefix = MemoryInfo.BatchBuildMethod(29);
            // A graphics state dictionary is added only for Opacity in [0, 1). For example, 0.5
            // adds it with CA and ca both 0.5, while 1 or any negative value leaves out ExtGState
            // and keeps the default prefix.
            if (Opacity < 1 && Opacity >= 0)
            {
                var gs = new PdfCosDictionaryContainer();
                gs[PdfNames.Type] = PdfNames.ExtGState;
                gs[PdfNames.CA] = new PdfCosNumber(Opacity);
                gs[PdfNames.ca] = new PdfCosNumber(Opacity);
                var extGStateDictionary = new PdfCosDictionary();
                extGStateDictionary[MemoryInfo.BatchBuildMethod(614721)] = gs;
                resourcesDictionary[PdfNames.ExtGState] = extGStateDictionary;
                // The prefix switches together with the ExtGState entry, so the two must change as
                // a pair.
                prefix = MemoryInfo.BatchBuildMethod(614738);
            }
            formXObject[PdfNames.Resources] = resourcesDictionary;
            // BBox matches the 20 by 20 rectangle that Location and VisualRectangle enforce.
            var boundingBox = new double[] { 0, 0, 20, 20 };
            formXObject[PdfNames.BBox] = new PdfCosArray(boundingBox);
            formXObject.InternalStream = new PdfBlockStream();
            PackageInvoker.BatchBuildMethod(formXObject.InternalStream, prefix);
            // Each color is turned into colorMatrix by ToggleAspect before ConnectTemplate writes
            // it. The outline goes first with the flag true, then the interior with false when one
            // is set.
            var colorMatrix = OutlineColor.ToggleAspect(doubleBuffer, 0);
            PackageInvoker.ConnectTemplate(formXObject.InternalStream, doubleBuffer, 0, colorMatrix, true);
            if (InteriorColor != null)
            {
                colorMatrix = InteriorColor.ToggleAspect(doubleBuffer, 0);
                PackageInvoker.ConnectTemplate(formXObject.InternalStream, doubleBuffer, 0, colorMatrix, false);
            }
            // The icon name is compared against the same four strings that IsStandardName accepts.
            // Any other name adds no icon content, leaving only the prefix and the color settings.
            var iconName = IconName;
            if (iconName == MemoryInfo.BatchBuildMethod(615159))
            {
                colorMatrix = OutlineColor.ToggleAspect(doubleBuffer, 0);
                // The first icon interleaves its fragments with color calls: outline with false,
                // then outline with true, then interior when set, followed by the closing
                // fragment.
                PackageInvoker.BatchBuildMethod(formXObject.InternalStream, iconOneStart);
                PackageInvoker.ConnectTemplate(formXObject.InternalStream, doubleBuffer, 0, colorMatrix, false);
                PackageInvoker.BatchBuildMethod(formXObject.InternalStream, iconOneMiddle);
                PackageInvoker.ConnectTemplate(formXObject.InternalStream, doubleBuffer, 0, colorMatrix, true);
                if (InteriorColor != null)
                {
                    colorMatrix = InteriorColor.ToggleAspect(doubleBuffer, 0);
                    PackageInvoker.ConnectTemplate(formXObject.InternalStream, doubleBuffer, 0, colorMatrix, false);
                }
                PackageInvoker.BatchBuildMethod(formXObject.InternalStream, iconOneEnd);
            }
            else if (iconName == MemoryInfo.BatchBuildMethod(615170))
            {
                // The second and third icons are single fragments with no extra color calls.
                PackageInvoker.BatchBuildMethod(formXObject.InternalStream, iconTwoContent);
            }
            else if (iconName == MemoryInfo.BatchBuildMethod(615189))
            {
                PackageInvoker.BatchBuildMethod(formXObject.InternalStream, iconThreeContent);
            }
            else if (iconName == MemoryInfo.BatchBuildMethod(88733))
            {
                colorMatrix = OutlineColor.ToggleAspect(doubleBuffer, 0);
                PackageInvoker.BatchBuildMethod(formXObject.InternalStream, iconFourStart);
                PackageInvoker.ConnectTemplate(formXObject.InternalStream, doubleBuffer, 0, colorMatrix, false);
                PackageInvoker.BatchBuildMethod(formXObject.InternalStream, iconFourEnd);
            }
            // The stream returned by Filter.SelectAssistant replaces the raw content, and Filter
            // is declared as FlateDecode. These two steps belong together so that readers decode
            // the stream correctly.
            formXObject.InternalStream = Filter.SelectAssistant(formXObject.InternalStream);
            formXObject[PdfNames.Filter] = PdfNames.FlateDecode;
            var apDictionary = new PdfCosDictionary();
            apDictionary[PdfNames.N] = formXObject;
            // Replaces any existing AP dictionary, including one set through NormalAppearance, and
            // points appearance at the same form XObject.
            SearchConnection[PdfNames.AP] = apDictionary;
            appearance = new PdfAnnotationAppearance(formXObject);
        }

        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement(MemoryInfo.BatchBuildMethod(614504));
            return true;
        }

        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);
            if (InteriorColor != null)
            {
                // The interior color is always written as RGB, through ToRgbColor and ToggleQueue.
                // SplitPartition reads it back with PdfRgbColor.EnableContext, so a gray or CMYK
                // color returns as RGB.
                xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(614794), InteriorColor.ToRgbColor().ToggleQueue());
            }
            // The icon name attribute is always written, and SplitPartition assigns it back
            // through the IconName setter.
            xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(615204), IconName);
            var pdfData = Payload;
            // Size is the payload length, or a fixed fallback string when there is no payload.
            xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(615213), (pdfData != null) ? pdfData.Length.ToString() : MemoryInfo.BatchBuildMethod(33281));
            if (_fileSpecification != null && _fileSpecification.ConnectPath != null && _fileSpecification.ConnectPath.AttachEmulator != null)
            {
                // The stream's ConnectPath and LoadDisk dates are written only when set.
                // SplitPartition reads these two attributes into the annotation's own ModifiedDate
                // and CreationDate.
                var dateTime = _fileSpecification.ConnectPath.AttachEmulator.ConnectPath;
                if (dateTime != DateTime.MinValue)
                {
                    xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(615222), TextFileCollection.ReplaceFile(dateTime));
                }
                dateTime = _fileSpecification.ConnectPath.AttachEmulator.LoadDisk;
                if (dateTime != DateTime.MinValue)
                {
                    xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(615247), TextFileCollection.ReplaceFile(dateTime));
                }
                var fileName = FileName;
                if (!string.IsNullOrEmpty(fileName))
                {
                    xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(450820), fileName);
                }
                // SplitPartition reads this value back into the same AttachEmulator property of
                // the stream.
                xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(615264), _fileSpecification.ConnectPath.AttachEmulator.AttachEmulator);
            }
        }

        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);
            // Writes a child element with two fixed attributes. It then adds either the stored
            // file bytes as text, or a fallback length when the chain is missing.
            xtw.WriteStartElement(MemoryInfo.BatchBuildMethod(84758));
            xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(615281), MemoryInfo.BatchBuildMethod(487367));
            xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(615290), MemoryInfo.BatchBuildMethod(615307));
            if (_fileSpecification != null && _fileSpecification.ConnectPath != null && _fileSpecification.ConnectPath.AttachEmulator != null)
            {
                // The bytes come straight from InternalStream and are written together with the
                // Filter names, so a reader knows how they are encoded.
                var fileData = _fileSpecification.ConnectPath.AttachEmulator.BatchBuildMethod.InternalStream.ToArray();
                xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(615314), fileData.Length.ToString());
                var compressType = string.Empty;
                var pdfName = _fileSpecification.ConnectPath.AttachEmulator.BatchBuildMethod[PdfNames.Filter] as PdfCosName;
                if (pdfName != null)
                {
                    // A single filter name is written with its first character removed.
                    compressType = pdfName.Value.Substring(1);
                }
                else
                {
                    var pdfArray = _fileSpecification.ConnectPath.AttachEmulator.BatchBuildMethod[PdfNames.Filter] as PdfCosArray;
                    if (pdfArray != null)
                    {
                        for (var i = 0; i < pdfArray.Length; i++)
                        {
                            pdfName = pdfArray[i] as PdfCosName;
                            if (pdfName != null)
                            {
                                // For a filter array, every name, the last one included, is
                                // followed by the separator. SplitPartition splits on ',' and
                                // keeps only names equal to its one recognized filter.
                                compressType = compressType + pdfName.Value.Substring(1) + MemoryInfo.BatchBuildMethod(73244);
                            }
                        }
                    }
                }
                xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(615327), compressType);
                var sb = new StringBuilder();
                // TextFileCollection.SelectActivator encodes all the bytes into sb, which becomes
                // the element's text. SplitPartition decodes it according to the representation
                // attribute.
                TextFileCollection.SelectActivator(fileData, 0, fileData.Length, sb);
                xtw.WriteString(sb.ToString());
            }
            else
            {
                xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(615314), MemoryInfo.BatchBuildMethod(33281));
            }
            xtw.WriteEndElement();
        }

        internal override void SplitPartition(MivaFen.Core.Xml.XmlNode handlerHeader, XmlNameCache timerID)
        {
            // Base attributes are read first, then this type's attributes. InteriorColor and
            // IconName are assigned through their setters, so each may redraw the appearance.
            base.SplitPartition(handlerHeader, timerID);
            var colorValue = string.Empty;
            if (handlerHeader.Attributes.TryGetValue(timerID.GetName(MemoryInfo.BatchBuildMethod(614794)), out colorValue))
            {
                InteriorColor = PdfRgbColor.EnableContext(colorValue);
            }
            var stateValue = string.Empty;
            if (handlerHeader.Attributes.TryGetValue(timerID.GetName(MemoryInfo.BatchBuildMethod(615204)), out stateValue))
            {
                IconName = stateValue;
            }
            var dateValue = string.Empty;
            if (handlerHeader.Attributes.TryGetValue(timerID.GetName(MemoryInfo.BatchBuildMethod(615222)), out dateValue))
            {
                // Dates are parsed with TextFileCollection.ShowDockingPane and stored on the
                // annotation itself, not on the embedded stream.
                ModifiedDate = TextFileCollection.ShowDockingPane(dateValue);
            }
            if (handlerHeader.Attributes.TryGetValue(timerID.GetName(MemoryInfo.BatchBuildMethod(615247)), out dateValue))
            {
                CreationDate = TextFileCollection.ShowDockingPane(dateValue);
            }
            string fileName;
            if (handlerHeader.Attributes.TryGetValue(timerID.GetName(MemoryInfo.BatchBuildMethod(450820)), out fileName))
            {
                FileName = fileName;
            }
            string pdfData;
            if (handlerHeader.Attributes.TryGetValue(timerID.GetName(MemoryInfo.BatchBuildMethod(615264)), out pdfData))
            {
                // Writes into the stream at the end of the chain, and expects that chain to exist,
                // as it does after the public constructor.
                _fileSpecification.ConnectPath.AttachEmulator.AttachEmulator = pdfData;
            }
            var childNode = handlerHeader.SelectSingleNode(new string[] { MemoryInfo.BatchBuildMethod(84758) });
            if (childNode != null)
            {
                string encoding;
                childNode.Attributes.TryGetValue(timerID.GetName(MemoryInfo.BatchBuildMethod(615281)), out encoding);
                // When the first attribute name is absent, a second attribute name is tried for
                // the same value.
                if (encoding == null)
                {
                    childNode.Attributes.TryGetValue(timerID.GetName(MemoryInfo.BatchBuildMethod(615340)), out encoding);
                }
                string representationType;
                childNode.Attributes.TryGetValue(timerID.GetName(MemoryInfo.BatchBuildMethod(615290)), out representationType);
                var content = childNode.Content;
                var fileData = default(byte[]);
                if (representationType == MemoryInfo.BatchBuildMethod(615307))
                {
                    // Three substrings are removed before pairs of characters are parsed as
                    // hexadecimal bytes.
                    content = content.Replace(MemoryInfo.BatchBuildMethod(24582), MemoryInfo.BatchBuildMethod(29));
                    content = content.Replace(MemoryInfo.BatchBuildMethod(71733), MemoryInfo.BatchBuildMethod(29));
                    content = content.Replace(MemoryInfo.BatchBuildMethod(18305), MemoryInfo.BatchBuildMethod(29));
                    // The length is halved with integer division, so a trailing odd character is
                    // ignored. For example, "4A0F1" gives 2 bytes, 0x4A = 74 and 0x0F = 15. A pair
                    // that fails to parse stays 0, since TryParse sets its output to zero on
                    // failure.
                    fileData = new byte[content.Length / 2];
                    for (var i = 0; i < fileData.Length; i++)
                    {
                        byte.TryParse(content.Substring(2 * i, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out fileData[i]);
                    }
                }
                else if (representationType == MemoryInfo.BatchBuildMethod(615349))
                {
                    // The other recognized representation is decoded by
                    // TextFileCollection.AttachEmulator. Any other value leaves fileData null.
                    fileData = TextFileCollection.AttachEmulator(content);
                }
                // The stream is replaced with an empty one even when no data was decoded, so any
                // old content is discarded.
                _fileSpecification.ConnectPath.AttachEmulator.BatchBuildMethod.InternalStream = new PdfBlockStream();
                if (fileData != null)
                {
                    _fileSpecification.ConnectPath.AttachEmulator.BatchBuildMethod.InternalStream.Position = 0;
                    _fileSpecification.ConnectPath.AttachEmulator.BatchBuildMethod.InternalStream.Write(fileData, 0, fileData.Length);
                }
                var attributeValue = string.Empty;
                // Filter is replaced only when this attribute exists. Each comma-separated name
                // matching the recognized filter adds FlateDecode, and other names are dropped, so
                // an attribute with no match leaves an empty array.
                if (childNode.Attributes.TryGetValue(timerID.GetName(MemoryInfo.BatchBuildMethod(615327)), out attributeValue))
                {
                    var filters = new PdfCosArray();
                    var filtersName = attributeValue.Split(new char[] { ',' });
                    foreach (var filterName in filtersName)
                    {
                        if (filterName == MemoryInfo.BatchBuildMethod(615360))
                        {
                            filters.Add(PdfNames.FlateDecode);
                        }
                    }
                    _fileSpecification.ConnectPath.AttachEmulator.BatchBuildMethod[PdfNames.Filter] = filters;
                }
            }
        }
    }
}
