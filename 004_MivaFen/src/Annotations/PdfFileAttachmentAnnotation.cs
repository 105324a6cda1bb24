/*
 * Models a PDF file attachment annotation: a fixed 20×20 icon on a page that carries an attached
 * file's bytes, file name and description, and can be imported from and exported to XFDF.
 * Annotation entries are read and written through the GenerateTreeNode indexer. The attached file
 * is reached through the FS object as FS.ExtractDisk.OrderMenuItem. Setters that change the icon's
 * look (interior color, outline color, a standard icon name) call PublishPartition, which rebuilds
 * the normal appearance stream from the current colors and icon name and stores it under /AP.
 * ShowAspect loads XFDF attributes and a data child into these same properties, and the WriteXFDF
 * overrides write them back out, with the payload as hexadecimal text.
 */
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Xamarin.Android;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Specifies name of standard file attachment annotation icon.
    /// </summary>
    public class PdfFileAttachmentAnnotationName
    {
        /// <summary>
        /// The private constructor blocks instances, so the class only serves its constants and the
        /// static check.
        /// </summary>
        private PdfFileAttachmentAnnotationName() { }

        /// <summary>
        /// Gets graph icon.
        /// </summary>
        public const string Graph = "Graph";

        /// <summary>
        /// Gets paperclip icon.
        /// </summary>
        public const string Paperclip = "Paperclip";

        /// <summary>
        /// Gets push pin icon.
        /// </summary>
        public const string PushPin = "PushPin";

        /// <summary>
        /// Gets tag icon.
        /// </summary>
        public const string Tag = "Tag";

        /// <summary>
        /// Checks whether specified file attachment annotation name is one of standard names.
        /// </summary>
        /// <param name="name">The name of the file attachment annotation.</param>
        /// <returns>True, if specified name is standard; otherwise false.</returns>
        public static bool IsStandardName(string name)
        {
            // The comparison is ordinal and case-sensitive, so "pushpin" is not standard; null and
            // empty strings return false.
            if (name == Graph || name == Paperclip || name == PushPin || name == Tag) return true;
            return false;
        }
    }

    /// <summary>
    /// Represents file attachment annotation in PDF document.
    /// </summary>
    public class PdfFileAttachmentAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Initializes new instance of PdfFileAttachmentAnnotation class.
        /// </summary>
        public PdfFileAttachmentAnnotation()
        {
            // Builds the chain FS → ExtractDisk → OrderMenuItem up front, so Payload, FileName and
            // the XFDF writers find every level non-null on a new annotation.
            DiskOptions embeddedFile = new DiskOptions();
            FileDesigner embeddedFiles = new FileDesigner();
            embeddedFiles.OrderMenuItem = embeddedFile;
            FS = new ActionSet();
            FS.ExtractDisk = embeddedFiles;
            GenerateTreeNode[PdfNames.Subtype] = PdfNames.FileAttachment;
            // The default icon is PushPin, and the default Rect of 0,0,20,20 matches the fixed
            // 20×20 BBox that PublishPartition draws into.
            GenerateTreeNode[PdfNames.Name] = (PdfCosObject)PdfNames.PushPin;
            // /FS gets FS.NavigateMenuItem, so later changes made through FS are the ones the
            // annotation dictionary carries.
            GenerateTreeNode[PdfNames.FS] = (PdfCosObject)FS.NavigateMenuItem;
            GenerateTreeNode[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 20, 20 });
            // C holds three components of 1, which the InteriorColor getter turns into RGB
            // (255,255,255).
            GenerateTreeNode[PdfNames.C] = new PdfCosArray(new double[] { 1, 1, 1 });

            NoZoom = true;
            NoRotate = true;
            Print = true;

            annotationType = PdfAnnotationType.FileAttachment;

            // Draws the initial appearance, unless the base class's isInitialization flag makes
            // PublishPartition return at once.
            PublishPartition(true);
        }

        /// <summary>
        /// Wraps an existing annotation dictionary. FS is set only when /FS is a dictionary;
        /// otherwise it stays null, and the Payload, FileName and Description getters then return
        /// null.
        /// </summary>
        internal PdfFileAttachmentAnnotation(PdfCosDictionary annotationDictionary)
            : base(annotationDictionary)
        {
            annotationType = PdfAnnotationType.FileAttachment;

            PdfCosDictionary fs = annotationDictionary[PdfNames.FS] as PdfCosDictionary;
            if (fs != null)
            {
                FS = new ActionSet(fs);
            }
        }

        private ActionSet FS;

        /// <summary>
        /// Drawing fragments are loaded once for each icon. Graph and Tag are split into parts so
        /// that PublishPartition can write color operators between them.
        /// </summary>
        private static string graphIconStart = FunctionResolver.OpenNode(627231);
        private static string graphIconMiddle = FunctionResolver.OpenNode(627433);
        private static string graphIconEnd = FunctionResolver.OpenNode(627985);
        private static string paperclipIcon = FunctionResolver.OpenNode(628535);
        private static string pushPinIcon = FunctionResolver.OpenNode(630597);
        private static string tagIconStart = FunctionResolver.OpenNode(631427);
        private static string tagIconEnd = FunctionResolver.OpenNode(633161);

        /// <summary>
        /// Gets or sets an icon name used in annotation display.
        /// </summary>
        public string IconName
        {
            get
            {
                // Substring(1) drops the leading name sign, so "/PushPin" becomes "PushPin" before
                // it goes through FunctionSettings.EnableMenu.
                string name = GenerateTreeNode.NavigateControl(PdfNames.Name, PdfNames.NameSign).Substring(1);

                return FunctionSettings.EnableMenu(name);
            }
            set
            {
                // Both null and the empty string are rejected with ArgumentNullException.
                if (value == null || value == "") throw new System.ArgumentNullException("value");
                // Assigning the current name does nothing, so the appearance is not rebuilt.
                if (value != IconName)
                {
                    // Only standard names rebuild the appearance. Other names are stored after
                    // passing through FunctionSettings.ExtractDisk, and the existing appearance is
                    // left as it is.
                    if (PdfFileAttachmentAnnotationName.IsStandardName(value))
                    {
                        GenerateTreeNode[PdfNames.Name] = new PdfCosName(PdfNames.NameSign + value);
                        PublishPartition(true);
                    }
                    else
                    {
                        GenerateTreeNode[PdfNames.Name] = new PdfCosName(PdfNames.NameSign + FunctionSettings.ExtractDisk(value));
                    }
                }
            }
        }

        /// <summary>
        /// Gets payload of the file attachment, could be null.
        /// </summary>
        public byte[] Payload
        {
            get
            {
                // Each level of the FS chain is checked, so the result is null when any level is
                // missing.
                byte[] bytes = null;
                if (FS != null)
                {
                    if (FS.ExtractDisk != null)
                    {
                        if (FS.ExtractDisk.OrderMenuItem != null)
                        {
                            bytes = FS.ExtractDisk.OrderMenuItem.NavigateMenuItem;
                        }
                    }
                }

                return bytes;
            }
            set
            {
                // Creates any missing level of the chain, so assigning a payload works even on a
                // loaded annotation that had no /FS dictionary.
                if (FS == null) FS = new ActionSet();
                if (FS.ExtractDisk == null) FS.ExtractDisk = new FileDesigner();
                if (FS.ExtractDisk.OrderMenuItem == null) FS.ExtractDisk.OrderMenuItem = new DiskOptions();
                FS.ExtractDisk.OrderMenuItem.NavigateMenuItem = value;
                // Both timestamps are set to the local current time on each assignment.
                // WriteXFDFAttributes exports QuoteSolution as the creation date and ExtractDisk
                // as the modification date.
                FS.ExtractDisk.OrderMenuItem.QuoteSolution = System.DateTime.Now;
                FS.ExtractDisk.OrderMenuItem.ExtractDisk = System.DateTime.Now;
            }
        }

        /// <summary>
        /// Gets file name of attached file.
        /// </summary>
        public string FileName
        {
            // Returns null when there is no FS object.
            get { return FS != null ? FS.OrderMenuItem : null; }
            set
            {
                // Assigning an equal string does nothing.
                if (value != FileName)
                {
                    FS.OrderMenuItem = value;
                }
            }
        }

        /// <summary>
        /// Gets size in bytes of the attached file.
        /// </summary>
        public int Size
        {
            // Reads Payload once and returns its length, or 0 when there is no payload.
            get { byte[] payload = Payload; return payload != null ? payload.Length : 0; }
        }

        /// <summary>
        /// Gets the description of the type of file attached to annotation.
        /// </summary>
        public string Description
        {
            get
            {
                // Returns null when there is no FS object.
                return FS != null ? FS.QuoteSolution : null;
            }
            set
            {
                // Assigning an equal string does nothing.
                if (value != Description)
                {
                    FS.QuoteSolution = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets interior color of annotation, could be null. Color should be one of types RGB, Gray or CMYK.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">The specified value does not reference color of one of types RGB, Gray or CMYK.</exception>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor color = null;

                // The number of entries in C picks the color type: 1 gives Gray, 3 gives RGB and 4
                // gives CMYK. Any other length, or a missing C, gives null.
                PdfCosArray c = GenerateTreeNode[PdfNames.C] as PdfCosArray;
                if (c != null)
                {
                    double[] colors = c.DeleteBuilder();

                    switch (colors.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(colors[0]);
                            break;
                        case 3:
                            // RGB components in the range 0..1 are scaled to bytes with rounding.
                            // For example, 0.5 becomes (byte)(127.5 + 0.5) = 128, and 1 becomes
                            // 255.
                            color = new PdfRgbColor((byte)(255 * colors[0] + 0.5), (byte)(255 * colors[1] + 0.5), (byte)(255 * colors[2] + 0.5));
                            break;
                        case 4:
                            color = new PdfCmykColor(colors[0], colors[1], colors[2], colors[3]);
                            break;
                    }
                }

                return color;
            }
            set
            {
                // A null value removes the interior color by setting C to null, so the getter then
                // returns null.
                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray &&
                        value.ColorSpace.Type != PdfColorSpaceType.Rgb &&
                        value.ColorSpace.Type != PdfColorSpaceType.Cmyk) throw new System.ArgumentOutOfRangeException("value", "Value reference color with not supported color type.");
                    // The stored array holds the color's components, so its length later tells the
                    // getter which color type to rebuild.
                    GenerateTreeNode[PdfNames.C] = new PdfCosArray(value.RegisterTreeNode);
                }
                else
                    GenerateTreeNode[PdfNames.C] = null;

                // The appearance is rebuilt after every set, including a set to null.
                PublishPartition(true);
            }
        }

        /// <summary>
        /// Gets or sets outline color of annotation. Could be one of types RGB, Gray or CMYK.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">The object to set is a null reference</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">The object set does not reference color of one of types RGB, Gray or CMYK.</exception>
        public PdfColor OutlineColor
        {
            get
            {
                // Black is returned when the "/XFPDF:OC" entry is absent or has an unsupported
                // length, so this getter never returns null.
                PdfColor color = new PdfRgbColor(0, 0, 0);

                // The outline color is read from and written to the "/XFPDF:OC" key, using the
                // same length rules as C in InteriorColor.
                PdfCosArray c = GenerateTreeNode["/XFPDF:OC"] as PdfCosArray;
                if (c != null)
                {
                    double[] colors = c.DeleteBuilder();

                    switch (colors.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(colors[0]);
                            break;
                        case 3:
                            color = new PdfRgbColor((byte)(255 * colors[0] + 0.5), (byte)(255 * colors[1] + 0.5), (byte)(255 * colors[2] + 0.5));
                            break;
                        case 4:
                            color = new PdfCmykColor(colors[0], colors[1], colors[2], colors[3]);
                            break;
                    }
                }

                return color;
            }
            set
            {
                // Unlike InteriorColor, this property cannot be cleared; null throws.
                if (value == null) throw new System.ArgumentNullException("value");
                if (value.ColorSpace.Type != PdfColorSpaceType.Gray &&
                    value.ColorSpace.Type != PdfColorSpaceType.Rgb &&
                    value.ColorSpace.Type != PdfColorSpaceType.Cmyk) throw new System.ArgumentOutOfRangeException("value", "Value reference color with not supported color type.");

                GenerateTreeNode["/XFPDF:OC"] = new PdfCosArray(value.RegisterTreeNode);

                PublishPartition(true);
            }
        }

        /// <summary>
        /// Gets or sets normal appearance of annotation, could be null.
        /// </summary>
        public override PdfAnnotationAppearance NormalAppearance
        {
            get { return this.appearance; }
            set
            {
                // The check compares references, so assigning the same appearance object again
                // does nothing.
                if (this.appearance != value)
                {
                    this.appearance = value;

                    if (this.appearance != null)
                    {
                        PdfCosDictionary ap = new PdfCosDictionary();
                        ap[PdfNames.N] = this.appearance.ContentStreamContainer;
                        GenerateTreeNode[PdfNames.AP] = ap;

                        // Marks the appearance as caller-supplied. PublishPartition still replaces
                        // it when a color or standard icon name changes later.
                        this.hasStandardAppearance = false;

                        PdfVisualRectangle visualRectangle = VisualRectangle;
                        if (visualRectangle != null)
                        {
                            // The visual rectangle takes the appearance's size. When the
                            // annotation is on a page, the rectangle is converted to page
                            // coordinates through StreamHelper.OrderMenuItem and written to /Rect.
                            visualRectangle.Width = this.appearance.Width;
                            visualRectangle.Height = this.appearance.Height;

                            if (this.page != null)
                            {
                                PdfStandardRectangle rect = StreamHelper.OrderMenuItem(visualRectangle, this.page);
                                GenerateTreeNode[PdfNames.Rect] = rect.OpenNode;
                            }
                        }
                    }
                    else
                    {
                        // Clearing the appearance removes /AP from the dictionary.
                        GenerateTreeNode[PdfNames.AP] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets location of annotation icon.
        /// Location of annotation icon is the coordinates of its top left point.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">The object to set is a null reference</exception>
        public PdfPoint Location
        {
            get
            {
                PdfVisualRectangle rect = VisualRectangle;
                // The location is the top-left corner of the visual rectangle, or null when there
                // is none.
                if (rect != null) return new PdfPoint(VisualRectangle.Left, VisualRectangle.Top);
                return null;
            }
            set
            {
                if (value == null) throw new System.ArgumentNullException("value");
                // Size is always forced to 20×20 here, so only X and Y of the value are used.
                base.VisualRectangle = new PdfVisualRectangle(value.X, value.Y, 20, 20);
            }
        }

        /// <summary>
        /// Gets or sets visual rectangle of annotation.
        /// Visual rectangle of annotation is the coordinates of a bounding box which exactly bounds icon shown for annotation on the page. Do not confuse with content rectangle.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">The object to set is a null reference</exception>
        public override Graphics.PdfVisualRectangle VisualRectangle
        {
            get
            {
                return base.VisualRectangle;
            }
            set
            {
                if (value == null) throw new System.ArgumentNullException("value");
                // Only Left and Top are kept; the incoming width and height are replaced by 20×20
                // to match the icon BBox.
                base.VisualRectangle = new PdfVisualRectangle(value.Left, value.Top, 20, 20);
            }
        }

        internal override void PublishPartition(bool regenerate)
        {
            // While the base class reports initialization, no appearance is built and /AP is left
            // untouched.
            if (isInitialization) return;

            // The appearance is a Form XObject with FormType 1 and a ProcSet containing only PDF.
            PdfCosStream stream = new PdfCosStream();
            stream[PdfNames.Type] = PdfNames.XObject;
            stream[PdfNames.Subtype] = PdfNames.Form;
            stream[PdfNames.FormType] = new PdfCosNumber(1);
            
            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);

            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procSet;
            string state = "";

            // An opacity in [0, 1) adds an ExtGState named TPDFExtendedGraphicsState0, with CA and
            // ca both set to the opacity, and starts the content with "/TPDFExtendedGraphicsState0
            // gs". An opacity of 1 or outside this range adds no state.
            if (Opacity < 1 && Opacity >= 0)
            {
                PdfCosDictionaryContainer gs = new PdfCosDictionaryContainer();
                gs[PdfNames.Type] = PdfNames.ExtGState;
                gs[PdfNames.CA] = new PdfCosNumber(base.Opacity);
                gs[PdfNames.ca] = new PdfCosNumber(base.Opacity);

                PdfCosDictionary _extGState = new PdfCosDictionary();
                _extGState["TPDFExtendedGraphicsState0"] = gs;

                resources[PdfNames.ExtGState] = _extGState;
                state = "/TPDFExtendedGraphicsState0 gs";
            }

            stream[PdfNames.Resources] = resources;

            // The BBox is fixed at 20×20, matching the sizes forced by Location and
            // VisualRectangle.
            double[] bbox = new double[] { 0, 0, 20, 20 };
            stream[PdfNames.BBox] = new PdfCosArray(bbox);

            stream.InternalStream = new PdfBlockStream();
            ActionDictionary.OpenNode(stream.InternalStream, state);

            // AttachAspect writes the color's components into doubleBuffer and returns how many it
            // wrote. FreeDialog is passed true for the outline color and false for the interior
            // color.
            int strokingColorLen = OutlineColor.AttachAspect(doubleBuffer, 0);
            ActionDictionary.FreeDialog(stream.InternalStream, doubleBuffer, 0, strokingColorLen, true);

            if (InteriorColor != null)
            {
                int nonStrokingColorLen = InteriorColor.AttachAspect(doubleBuffer, 0);
                ActionDictionary.FreeDialog(stream.InternalStream, doubleBuffer, 0, nonStrokingColorLen, false);
            }

            // Each standard icon appends its own fragments. Graph and Tag also rewrite the outline
            // color, passing false, between their parts. Names that are not standard match no
            // case, so only the state and color setup is written.
            switch (IconName)
            {
                case PdfFileAttachmentAnnotationName.Graph:
                    strokingColorLen = OutlineColor.AttachAspect(doubleBuffer, 0);
                    ActionDictionary.OpenNode(stream.InternalStream, graphIconStart);
                    ActionDictionary.FreeDialog(stream.InternalStream, doubleBuffer, 0, strokingColorLen, false);
                    ActionDictionary.OpenNode(stream.InternalStream, graphIconMiddle);
                    ActionDictionary.FreeDialog(stream.InternalStream, doubleBuffer, 0, strokingColorLen, true);
                    if (InteriorColor != null)
                    {
                        int interiorColorLen = InteriorColor.AttachAspect(doubleBuffer, 0);
                        ActionDictionary.FreeDialog(stream.InternalStream, doubleBuffer, 0, interiorColorLen, false);
                    }
                    ActionDictionary.OpenNode(stream.InternalStream, graphIconEnd);
                    break;
                case PdfFileAttachmentAnnotationName.Paperclip:
                    ActionDictionary.OpenNode(stream.InternalStream, paperclipIcon);
                    break;
                case PdfFileAttachmentAnnotationName.PushPin:
                    ActionDictionary.OpenNode(stream.InternalStream, pushPinIcon);
                    break;
                case PdfFileAttachmentAnnotationName.Tag:
                    strokingColorLen = OutlineColor.AttachAspect(doubleBuffer, 0);
                    ActionDictionary.OpenNode(stream.InternalStream, tagIconStart);
                    ActionDictionary.FreeDialog(stream.InternalStream, doubleBuffer, 0, strokingColorLen, false);
                    ActionDictionary.OpenNode(stream.InternalStream, tagIconEnd);
                    break;
            }

            // The content is passed through Filter.RemoveStream, and /Filter is set to
            // FlateDecode. The two steps must stay together so readers decode the stream
            // correctly.
            stream.InternalStream = Filter.RemoveStream(stream.InternalStream);
            stream[PdfNames.Filter] = PdfNames.FlateDecode;

            // Replaces any existing /AP, including one set through NormalAppearance, and updates
            // the appearance field so the getter returns the new stream.
            PdfCosDictionary normalAppearance = new PdfCosDictionary();
            normalAppearance[PdfNames.N] = stream;
            GenerateTreeNode[PdfNames.AP] = normalAppearance;
            this.appearance = new PdfAnnotationAppearance(stream);
        }

        internal override void ShowAspect(XmlNode node, XmlNameCache nameCache)
        {
            // Base attributes are applied first. Setting InteriorColor and then IconName can each
            // rebuild the appearance.
            base.ShowAspect(node, nameCache);

            string attributeValue;
            if (node.Attributes.TryGetValue(nameCache.GetName(PdfXfdfNames.InteriorColor), out attributeValue))
            {
                // The attribute is parsed with PdfRgbColor.EditFunction before it is assigned.
                InteriorColor = PdfRgbColor.EditFunction(attributeValue);
            }

            if (node.Attributes.TryGetValue(nameCache.GetName(PdfXfdfNames.IconName), out attributeValue))
            {
                IconName = attributeValue;
            }

            if (node.Attributes.TryGetValue(nameCache.GetName(PdfXfdfNames.ModificationDate), out attributeValue))
            {
                // Dates are parsed with DirectoryInvoker.AttachDatabase into the base ModifiedDate
                // and CreationDate properties.
                ModifiedDate = DirectoryInvoker.AttachDatabase(attributeValue);
            }

            if (node.Attributes.TryGetValue(nameCache.GetName(PdfXfdfNames.CreationDate), out attributeValue))
            {
                CreationDate = DirectoryInvoker.AttachDatabase(attributeValue);
            }

            if (node.Attributes.TryGetValue(nameCache.GetName(PdfXfdfNames.FileName), out attributeValue))
            {
                FileName = attributeValue;
            }

            if (node.Attributes.TryGetValue(nameCache.GetName(PdfXfdfNames.Description), out attributeValue))
            {
                // The description goes to FS.ExtractDisk.OrderMenuItem.OrderMenuItem, the same
                // field WriteXFDFAttributes exports, and not to the Description property.
                FS.ExtractDisk.OrderMenuItem.OrderMenuItem = attributeValue;
            }

            XmlNode dataNode = node.SelectSingleNode(new string[] { PdfXfdfNames.DataPath });
            if (dataNode != null)
            {
                string mimeType;
                dataNode.Attributes.TryGetValue(nameCache.GetName(PdfXfdfNames.MimeType), out mimeType);
                if (mimeType == null)
                    dataNode.Attributes.TryGetValue(nameCache.GetName(PdfXfdfNames.ContentType), out mimeType);

                string encoding;
                dataNode.Attributes.TryGetValue(nameCache.GetName(PdfXfdfNames.Encoding), out encoding);
                string encodedData = dataNode.Content;

                byte[] data = null;
                // Hex data has its spaces, tabs and newlines removed, then each pair of characters
                // becomes a byte. For example, "4A 6B\n" gives "4A6B", which gives the bytes 0x4A
                // and 0x6B. An odd trailing character is dropped, and a pair that fails to parse
                // leaves its byte as 0.
                if (encoding == PdfXfdfNames.Hexadecimal)
                {
                    encodedData = encodedData.Replace(" ", "");
                    encodedData = encodedData.Replace("\t", "");
                    encodedData = encodedData.Replace("\n", "");

                    data = new byte[encodedData.Length / 2];
                    for (int i = 0; i < data.Length; i++)
                    {
                        byte.TryParse(encodedData.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out data[i]);
                    }
                }
                else if (encoding == PdfXfdfNames.Base64)
                {
                    // Base64 data is decoded by DirectoryInvoker.OrderMenuItem. Any other encoding
                    // leaves data null.
                    data = DirectoryInvoker.OrderMenuItem(encodedData);
                }

                // The stream is replaced by an empty one even when data is null, so an
                // unrecognized encoding clears the old bytes.
                FS.ExtractDisk.OrderMenuItem.OpenNode.InternalStream = new PdfBlockStream();
                if (data != null)
                {
                    FS.ExtractDisk.OrderMenuItem.OpenNode.InternalStream.Position = 0;
                    FS.ExtractDisk.OrderMenuItem.OpenNode.InternalStream.Write(data, 0, data.Length);
                }

                string filterList;
                // The list is split on commas, and only FlateDecode entries are kept, so unknown
                // filters are dropped and the array may end up empty. The bytes are stored as
                // given, so the filter describes how they are already encoded.
                if (dataNode.Attributes.TryGetValue(nameCache.GetName(PdfXfdfNames.Filters), out filterList))
                {
                    PdfCosArray filters = new PdfCosArray();
                    string[] pdfFilters = filterList.Split(',');
                    foreach (string pdfFilter in pdfFilters)
                    {
                        if (pdfFilter == PdfXfdfNames.FlateDecode)
                        {
                            filters.Add(PdfNames.FlateDecode);
                        }
                    }

                    FS.ExtractDisk.OrderMenuItem.OpenNode[PdfNames.Filter] = filters;
                }
            }
        }

        /// <summary>
        /// Returning true tells the caller the element was started, so attributes and child nodes
        /// are written into it.
        /// </summary>
        protected override bool WriteXFDFStartElement(System.Xml.XmlWriter xtw)
        {
            xtw.WriteStartElement(PdfXfdfNames.FileAttachment);
            return true;
        }

        protected override void WriteXFDFAttributes(System.Xml.XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            if (InteriorColor != null)
            {
                // The interior color is exported through ToRgbColor, so Gray and CMYK colors are
                // written as RGB.
                xtw.WriteAttributeString(PdfXfdfNames.InteriorColor, InteriorColor.ToRgbColor().SplitTeltanex());
            }

            xtw.WriteAttributeString(PdfXfdfNames.IconName, IconName);

            byte[] payload = Payload;
            // Size is the payload length, or PdfNames.blankSpace when there is no payload.
            xtw.WriteAttributeString(PdfXfdfNames.Size, payload != null ? payload.Length.ToString() : PdfNames.blankSpace);

            if (FS.ExtractDisk.OrderMenuItem != null)
            {
                System.DateTime modifiedDate = FS.ExtractDisk.OrderMenuItem.ExtractDisk;
                // DateTime.MinValue stands for an unset date, and no attribute is written for it.
                if (modifiedDate != System.DateTime.MinValue)
                {
                    xtw.WriteAttributeString(PdfXfdfNames.ModificationDate, DirectoryInvoker.SplitTextFile(modifiedDate));
                }

                System.DateTime creationDate = FS.ExtractDisk.OrderMenuItem.QuoteSolution;
                if (creationDate != System.DateTime.MinValue)
                {
                    xtw.WriteAttributeString(PdfXfdfNames.CreationDate, DirectoryInvoker.SplitTextFile(creationDate));
                }

                string fileName = FileName;
                if (!string.IsNullOrEmpty(fileName))
                {
                    xtw.WriteAttributeString(PdfXfdfNames.FileName, fileName);
                }

                // The description attribute is written whenever the OrderMenuItem level exists.
                xtw.WriteAttributeString(PdfXfdfNames.Description, FS.ExtractDisk.OrderMenuItem.OrderMenuItem);
            }
        }

        protected override void WriteXFDFChildNodes(System.Xml.XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);

            xtw.WriteStartElement(PdfXfdfNames.DataPath);

            // The MIME type is always "MimeTypeUnknown", and the encoding is always hexadecimal,
            // which ShowAspect reads back through its hex branch.
            xtw.WriteAttributeString(PdfXfdfNames.MimeType, "MimeTypeUnknown");
            xtw.WriteAttributeString(PdfXfdfNames.Encoding, PdfXfdfNames.Hexadecimal);

            if (FS.ExtractDisk.OrderMenuItem != null)
            {
                // These are the stream's stored bytes, not decoded ones, so Size here is the
                // stored length and the filters attribute says how to decode it.
                byte[] data = FS.ExtractDisk.OrderMenuItem.OpenNode.InternalStream.ToArray();
                xtw.WriteAttributeString(PdfXfdfNames.Size, data.Length.ToString());

                string filterList = "";
                // /Filter may be a single name or an array. Each name loses its leading sign, and
                // array entries each get a trailing comma; for example, [/FlateDecode] gives
                // "FlateDecode,". ShowAspect ignores the empty entry that this trailing comma
                // produces when split.
                PdfCosName filter = FS.ExtractDisk.OrderMenuItem.OpenNode[PdfNames.Filter] as PdfCosName;
                if (filter != null)
                {
                    filterList = filter.Value.Substring(1);
                }
                else
                {
                    PdfCosArray filterArray = FS.ExtractDisk.OrderMenuItem.OpenNode[PdfNames.Filter] as PdfCosArray;
                    if (filterArray != null)
                    {
                        for (int i = 0; i < filterArray.Length; i++)
                        {
                            filter = filterArray[i] as PdfCosName;
                            if (filter != null) filterList += filter.Value.Substring(1) + ",";
                        }
                    }
                }

                xtw.WriteAttributeString(PdfXfdfNames.Filters, filterList);

                StringBuilder sb = new StringBuilder();
                // output hex string
                DirectoryInvoker.EnableMenu(data, 0, data.Length, sb);
                xtw.WriteString(sb.ToString());
            }
            else
            {
                // Without OrderMenuItem, the data element gets a blank Size and no content.
                xtw.WriteAttributeString(PdfXfdfNames.Size, PdfNames.blankSpace);
            }

            // Closes the data element that was opened before the OrderMenuItem check, on both
            // branches.
            xtw.WriteEndElement();
        }
    }
}
