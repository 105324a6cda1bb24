/*
 * Models a PDF file-attachment annotation that holds a file specification, whose embedded-file
 * dictionary carries the attached bytes. It exposes the icon name, colors, payload, file name and
 * description by reading and writing the annotation dictionary and that file specification.
 * Changing a standard icon name or either color calls CreateStandardAppearance, which rebuilds a
 * compressed 20 by 20 form XObject from the current colors and icon and stores it as the normal
 * appearance. XFDF export writes the annotation attributes, then the embedded stream's stored
 * bytes as hex in a child element. LoadXfdf reads them back through the same setters and refills
 * the embedded stream and its filter list.
 */
using System;
using System.Linq;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Win;
using XmlWriter = System.Xml.XmlWriter;

namespace MivaFen.Annotations
{
    public class PdfFileAttachmentAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Shared by Payload, FileName, Description and the XFDF methods; it stays null when the
        /// loading constructor finds no FS dictionary, and only the Payload setter creates it
        /// again.
        /// </summary>
        FileSpecification fileSpecification;

        public PdfFileAttachmentAnnotation() : base()
        {
            // Builds the chain file specification, embedded-file dictionary, embedded file, so
            // Payload and the XFDF methods can reach File without null checks on a new annotation.
            EmbeddedFile embeddedFile = new EmbeddedFile();

            EmbeddedFileDictionary embeddedFiles = new EmbeddedFileDictionary();
            embeddedFiles.File = embeddedFile;
            fileSpecification = new FileSpecification();
            fileSpecification.EmbeddedFiles = embeddedFiles;
            // Subtype, default icon, file specification, a 20 by 20 Rect and a white
            // three-component C array are written before the appearance is built, because
            // CreateStandardAppearance reads IconName, InteriorColor and OutlineColor back from
            // this dictionary.
            this.AnnotationDictionary[PdfNames.Subtype] = PdfNames.FileAttachment;

            this.AnnotationDictionary[PdfNames.Name] = (PdfCosObject)PdfNames.PushPin;
            this.AnnotationDictionary[PdfNames.FS] = fileSpecification.CosDictionary;
            this.AnnotationDictionary[PdfNames.Rect] = (PdfCosObject)new PdfCosArray(new double[] { 0, 0, 20, 20 });
            
            this.AnnotationDictionary[PdfNames.C] = (PdfCosObject)new PdfCosArray(new double[] { 1,1,1});

            this.NoZoom = true;
            this.NoRotate = true;
            this.Print = true;

            this.annotationType = PdfAnnotationType.FileAttachment;

            // The standard appearance is drawn last, once every entry it reads exists; it returns
            // at once if isInitialization is set.
            CreateStandardAppearance(true);
        }

        /// <summary>
        /// Wraps an existing dictionary and draws no appearance, so any stored AP entry is kept as
        /// it is.
        /// </summary>
        internal PdfFileAttachmentAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            this.annotationType = PdfAnnotationType.FileAttachment;

            // A missing FS entry, or one that is not a dictionary, leaves fileSpecification null.
            PdfCosDictionary fsDictionary = dictionary[PdfNames.FS] as PdfCosDictionary;
            if (fsDictionary is PdfCosDictionary)
            {
                fileSpecification = new FileSpecification(fsDictionary);
            }
        }

        /// <summary>
        /// Fragments of content-stream operators for the icon glyphs, taken from the string table;
        /// CreateStandardAppearance writes the start, middle and end parts with color operators
        /// between them.
        /// </summary>
        private static string graphIconStart = StringTable.GetString(648578);
        private static string graphIconMiddle = StringTable.GetString(648780);
        private static string graphIconEnd = StringTable.GetString(649332);
        private static string paperclipIcon = StringTable.GetString(649882);
        private static string pushPinIcon = StringTable.GetString(651944);
        private static string tagIconStart = StringTable.GetString(652774);
        private static string tagIconEnd = StringTable.GetString(654508);

        public string IconName
        {
            get
            {
                // Drops the first character of the stored name value; the setter prepends the same
                // table string before storing, so a round trip returns the plain icon name.
                return PdfNameEncoding.Decode(this.AnnotationDictionary.GetNameValue(StringTable.GetString(23799), StringTable.GetString(525)).Substring(1));
            }
            set
            {
                // An empty string is rejected as well as null, with the same exception.
                if (value == null || value == "" )
                {
                    throw new ArgumentNullException(StringTable.GetString(1155));
                }

                if (value != this.IconName)
                {
                    // Only the four standard names trigger a redraw; any other name is
                    // name-encoded and stored, and the old appearance stays in place.
                    if (PdfFileAttachmentAnnotationName.IsStandardName(value))
                    {
                        this.AnnotationDictionary[PdfNames.Name] = (PdfCosObject)new PdfCosName(StringTable.GetString(525) + value);
                        CreateStandardAppearance(true);
                    }
                    else
                    {
                        this.AnnotationDictionary[PdfNames.Name] = (PdfCosObject)new PdfCosName(StringTable.GetString(525) + PdfNameEncoding.Encode(value));
                    }
                }
            }
        }

        public byte[] Payload
        {
            get
            {
                // Returns null when any link in the file specification chain is missing, instead
                // of throwing.
                byte[] content = null;
                if (fileSpecification != null 
                    && fileSpecification.EmbeddedFiles != null)
                {
                    if (fileSpecification.EmbeddedFiles.File != null)
                    {
                        content = fileSpecification.EmbeddedFiles.File.Data;
                    }

                }
                return content;
            }
            set
            {
                // Each missing link is created on demand, so setting a payload also works on an
                // annotation loaded without an FS dictionary.
                if (fileSpecification == null)
                {
                    fileSpecification = new FileSpecification();
                }

                if (fileSpecification.EmbeddedFiles == null)
                {
                    fileSpecification.EmbeddedFiles = new EmbeddedFileDictionary();
                }

                if (fileSpecification.EmbeddedFiles.File == null)
                {
                    fileSpecification.EmbeddedFiles.File = new EmbeddedFile();
                }

                fileSpecification.EmbeddedFiles.File.Data = value;

                // Both dates are reset to the current time on every assignment, even when the
                // bytes are unchanged.
                fileSpecification.EmbeddedFiles.File.CreationDate = DateTime.Now;
                fileSpecification.EmbeddedFiles.File.ModifiedDate = DateTime.Now;
            }
        }

        public string FileName
        {
            get
            {
                return fileSpecification.FileName;
            }
            set
            {
                if (value != this.FileName)
                {
                    fileSpecification.FileName = value;
                }
            }
        }

        public int Size
        {
            get
            {
                // Reads the length of Payload, so it depends on that whole chain being present.
                return this.Payload.Length;
            }
        }

        public string Description
        {
            get
            {
                return fileSpecification.Description;
            }
            set
            {
                // Assigns only when the value differs from the one already stored in the file
                // specification.
                if (value != this.Description)
                {
                    fileSpecification.Description = value;
                }
            }
        }

        public PdfColor InteriorColor
        {
            get
            {
                PdfColor color = null;

                // The C entry is read as the interior color; its component count picks the color
                // type.
                PdfCosArray cosColorArray = this.AnnotationDictionary[PdfNames.C] as PdfCosArray;

                if (cosColorArray is PdfCosArray)
                {
                    double[] components = cosColorArray.ToDoubleArray();

                    switch (components.Length)
                    {
                        case 1:
                            // One component is gray, three are RGB, four are CMYK; any other count
                            // returns null.
                            color = new PdfGrayColor(components[0]);
                            break;
                        case 3:
                            // Components in 0..1 are scaled to bytes with rounding: 0.5 gives
                            // 127.5 + 0.5 = 128, and the default 1 gives 255.5, which truncates to
                            // 255.
                            color = new PdfRgbColor((byte)(255 * components[0] + 0.5), 
                                (byte)(255 * components[1] + 0.5), 
                                (byte)(255 * components[2] + 0.5));
                            break;
                        case 4:
                            color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                            break;
                        default:
                            break;
                    }
                }
                return color;
            }
            set
            {
                if (value != null)
                {
                    // Only gray, RGB and CMYK colors are accepted, because the getter can rebuild
                    // only those from a 1, 3 or 4 element array.
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray
                        && value.ColorSpace.Type != PdfColorSpaceType.Rgb
                        && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException(StringTable.GetString(645561), StringTable.GetString(645588));
                    }

                    double[] components = value.Components;

                    var cosColorArray = new PdfCosArray(components);

                    this.AnnotationDictionary[PdfNames.C] = cosColorArray;
                }
                else
                {
                    // Null sets C to null, and the redraw below then writes no interior color.
                    this.AnnotationDictionary[PdfNames.C] = null;
                }

                CreateStandardAppearance(true);
            }
        }

        public PdfColor OutlineColor
        {
            get
            {
                // Black is returned when the entry is absent, is not an array or has an
                // unsupported number of components, so callers never get null here.
                PdfColor color = new PdfRgbColor(0, 0, 0);

                PdfCosArray cosColorArray = this.AnnotationDictionary[StringTable.GetString(648324)] as PdfCosArray;
                if (cosColorArray is PdfCosArray)
                {
                    double[] components = cosColorArray.ToDoubleArray();

                    switch (components.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(components[0]);
                            break;
                        case 3:
                            color = new PdfRgbColor((byte)(255 * components[0] + 0.5), 
                                (byte)(255 * components[1] + 0.5), 
                                (byte)(255 * components[2] + 0.5));
                            break;
                        case 4:
                            color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                            break;
                        default:
                            break;
                    }
                }
                return color;
            }
            set
            {
                // Unlike InteriorColor, null is rejected, because the appearance always writes an
                // outline color.
                if (value == null)
                {
                    throw new ArgumentNullException(StringTable.GetString(648343));
                }

                if (value.ColorSpace.Type != PdfColorSpaceType.Gray
                        && value.ColorSpace.Type != PdfColorSpaceType.Rgb
                        && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                {
                    throw new ArgumentOutOfRangeException(StringTable.GetString(648343), StringTable.GetString(648368));
                }
                else
                {
                    double[] components = value.Components;

                    var cosColorArray = new PdfCosArray(components);

                    this.AnnotationDictionary[StringTable.GetString(648324)] = cosColorArray;
                }

                CreateStandardAppearance(true);
            }
        }

        public override PdfAnnotationAppearance NormalAppearance
        {
            get
            {
                return base.appearance;
            }
            set
            {
                // Nothing is rewritten when the same appearance object is assigned again.
                if (base.appearance != value)
                {
                    base.appearance = value;

                    if (base.appearance != null)
                    {
                        // A new AP dictionary that holds only the N entry replaces any earlier
                        // one.
                        PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
                        appearanceDictionary[PdfNames.N] = base.appearance.ContentStreamContainer;
                        this.AnnotationDictionary[PdfNames.AP] = appearanceDictionary;

                        // Marks that a custom appearance is in use, as opposed to the one
                        // CreateStandardAppearance produces.
                        this.hasStandardAppearance = false;

                        PdfVisualRectangle visualRectangle = this.VisualRectangle;
                        if (visualRectangle is PdfVisualRectangle)
                        {
                            // The visual rectangle takes the appearance's size, but Rect is
                            // rewritten only when the annotation is attached to a page, because
                            // the conversion needs that page.
                            visualRectangle.Width = base.appearance.Width;
                            visualRectangle.Height = base.appearance.Height;

                            if (this.page is PdfPage)
                            {
                                PdfStandardRectangle standardRectangle = RectangleConverter.ToStandardRectangle(visualRectangle, this.page);
                                this.AnnotationDictionary[PdfNames.Rect] = standardRectangle.CosArray;
                            }
                        }
                    }
                    else
                    {
                        this.AnnotationDictionary[PdfNames.AP] = null;
                    }

                }
            }
        }

        public PdfPoint Location
        {
            get
            {
                if (this.VisualRectangle is PdfVisualRectangle)
                {
                    // Returns the top-left corner of the visual rectangle, or null when there is
                    // none.
                    return new PdfPoint(this.VisualRectangle.Left, this.VisualRectangle.Top);
                }

                return null;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(StringTable.GetString(643591));
                }
                // The icon is always placed as a 20 by 20 box at the given point, matching the
                // appearance BBox.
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
                    throw new ArgumentNullException(StringTable.GetString(647529));
                }

                // Only Left and Top are kept; any width and height passed in are replaced by 20 by
                // 20.
                base.VisualRectangle = new PdfVisualRectangle(value.Left, value.Top, 20, 20);
            }
        }

        internal override void CreateStandardAppearance(bool update)
        {
            // Returns early while isInitialization is set, leaving the appearance unchanged.
            if (this.isInitialization)
            {
                return;
            }

            PdfCosStream cosStream = new PdfCosStream();

            cosStream[PdfNames.Type] = PdfNames.XObject;
            cosStream[PdfNames.Subtype] = PdfNames.Form;
            // The stream is set up as a form XObject whose resources name only the PDF procedure
            // set, unless opacity adds a graphics state.
            cosStream[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray cosProcsetArray = new PdfCosArray();
            cosProcsetArray.Add(PdfNames.PDF);

            PdfCosDictionary cosResourceDictionary = new PdfCosDictionary();
            cosResourceDictionary[PdfNames.ProcSet] = cosProcsetArray;

            string operatorString = "";

            // An opacity in [0, 1) adds a graphics state with CA and ca both equal to Opacity,
            // plus a leading operator string from the table; an opacity of 1 writes neither.
            if (Opacity < 1 && Opacity >= 0)
            {
                PdfCosDictionaryContainer cosExtGStateDictionary = new PdfCosDictionaryContainer();
                cosExtGStateDictionary[PdfNames.Type] = PdfNames.ExtGState;
                cosExtGStateDictionary[PdfNames.CA] = new PdfCosNumber(Opacity);
                cosExtGStateDictionary[PdfNames.ca] = new PdfCosNumber(Opacity);

                PdfCosDictionary cosResourceExtGStateDictionary = new PdfCosDictionary();
                cosResourceExtGStateDictionary[StringTable.GetString(645311)] = cosExtGStateDictionary;
                cosResourceDictionary[PdfNames.ExtGState] = cosResourceExtGStateDictionary;

                operatorString = StringTable.GetString(645328);
            }

            cosStream[PdfNames.Resources] = cosResourceDictionary;

            // The BBox matches the 20 by 20 Rect, so the glyph is drawn at one-to-one scale.
            double[] bbox = new double[] { 0, 0, 20, 20 };
            cosStream[PdfNames.BBox] = new PdfCosArray(bbox);

            cosStream.InternalStream = new PdfBlockStream();

            ContentStreamWriter.WriteOperators(cosStream.InternalStream, operatorString);

            // CopyComponents returns how many components it wrote into the shared doubleBuffer;
            // size must be taken again before each write, because the interior color overwrites
            // the same buffer.
            int size = OutlineColor.CopyComponents(doubleBuffer, 0);
            // The outline color is written with the flag true and the interior color with false,
            // before any icon glyph is drawn.
            ContentStreamWriter.WriteColor(cosStream.InternalStream, doubleBuffer, 0, size, true);

            if (InteriorColor != null)
            {
                size = InteriorColor.CopyComponents(doubleBuffer, 0);
                ContentStreamWriter.WriteColor(cosStream.InternalStream, doubleBuffer, 0, size, false);
            }

            // An icon name that is not one of the four standard names falls through to default, so
            // the stream holds only the color setup and no glyph.
            switch (this.IconName)
            {
                case PdfFileAttachmentAnnotationName.Graph: ;
                    // The outline components are copied again because the interior color may have
                    // overwritten doubleBuffer above.
                    size = OutlineColor.CopyComponents(doubleBuffer, 0);
                    ContentStreamWriter.WriteOperators(cosStream.InternalStream, graphIconStart);
                    ContentStreamWriter.WriteColor(cosStream.InternalStream, doubleBuffer, 0, size, false);
                    ContentStreamWriter.WriteOperators(cosStream.InternalStream, graphIconMiddle);
                    ContentStreamWriter.WriteColor(cosStream.InternalStream, doubleBuffer, 0, size, true);

                    if (InteriorColor != null)
                    {
                        size = InteriorColor.CopyComponents(doubleBuffer, 0);
                        ContentStreamWriter.WriteColor(cosStream.InternalStream, doubleBuffer, 0, size, false);
                    }
                    // In the Graph glyph the outline color is written once with each flag, and the
                    // interior color again with false, between its three fragments.
                    ContentStreamWriter.WriteOperators(cosStream.InternalStream, graphIconEnd);
                    break;

                case PdfFileAttachmentAnnotationName.Paperclip: ;
                    ContentStreamWriter.WriteOperators(cosStream.InternalStream, paperclipIcon);
                    break;

                case PdfFileAttachmentAnnotationName.PushPin: ;
                    ContentStreamWriter.WriteOperators(cosStream.InternalStream, pushPinIcon);
                    break;

                case PdfFileAttachmentAnnotationName.Tag: ;
                    size = OutlineColor.CopyComponents(doubleBuffer, 0);
                    ContentStreamWriter.WriteOperators(cosStream.InternalStream, tagIconStart);
                    ContentStreamWriter.WriteColor(cosStream.InternalStream, doubleBuffer, 0, size, false);
                    ContentStreamWriter.WriteOperators(cosStream.InternalStream, tagIconEnd);
                    break;
                default:
                    break;
            }

            // The Filter entry must name the compression just applied, or readers would treat the
            // deflated bytes as raw operators.
            cosStream.InternalStream = Filter.Compress(cosStream.InternalStream);
            cosStream[PdfNames.Filter] = PdfNames.FlateDecode;

            // Create the N entry of the AP dicionary
            cosResourceDictionary = new PdfCosDictionary();
            cosResourceDictionary[PdfNames.N] = cosStream;
            // The AP dictionary is replaced as a whole, so any earlier appearance states are
            // dropped.
            this.AnnotationDictionary[PdfNames.AP] = cosResourceDictionary;

            // Update current appearance
            this.appearance = new PdfAnnotationAppearance(cosStream);
        }

        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            // Writes the element name from the table and returns true to show that an element was
            // opened.
            xtw.WriteStartElement(StringTable.GetString(648184));

            return true;
        }

        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            if (this.InteriorColor != null)
            {
                // The interior color is always exported as RGB, whatever its stored color space.
                xtw.WriteAttributeString(StringTable.GetString(645686), this.InteriorColor.ToRgbColor().DeviceColorToString());
            }

            xtw.WriteAttributeString(StringTable.GetString(648492), this.IconName);

            byte[] payload = this.Payload;
            // A missing payload writes a fixed table string in place of the byte count.
            xtw.WriteAttributeString(StringTable.GetString(648501), (payload != null ? payload.Length.ToString() : StringTable.GetString(33497)));
            if (fileSpecification.EmbeddedFiles.File != null)
            {
                DateTime modifiedDate = fileSpecification.EmbeddedFiles.File.ModifiedDate;
                // A date left at DateTime.MinValue is treated as unset and is not written.
                if (modifiedDate != DateTime.MinValue)
                {
                    xtw.WriteAttributeString(StringTable.GetString(648510), XfdfEncoding.FormatDate(modifiedDate));
                }
                DateTime creationDate = fileSpecification.EmbeddedFiles.File.CreationDate;
                if (creationDate != DateTime.MinValue)
                {
                    xtw.WriteAttributeString(StringTable.GetString(648535), XfdfEncoding.FormatDate(creationDate));
                }
                string fileName = this.FileName;
                if (!String.IsNullOrEmpty(fileName))
                {
                    xtw.WriteAttributeString(StringTable.GetString(482704), fileName);
                }

                // The relative file name is written whenever an embedded file exists, even when it
                // is empty.
                xtw.WriteAttributeString(StringTable.GetString(648552), fileSpecification.EmbeddedFiles.File.RelativeFileName);
            }
        }

        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);

            xtw.WriteStartElement(StringTable.GetString(84985));

            // The child element's two leading attributes are fixed table strings; the encoding
            // value is the one LoadXfdf checks for hex data.
            xtw.WriteAttributeString(StringTable.GetString(645979), StringTable.GetString(520267));
            xtw.WriteAttributeString(StringTable.GetString(645988), StringTable.GetString(646005));

            if (fileSpecification.EmbeddedFiles.File != null)
            {
                // The stored stream bytes are exported, so any compression stays applied and the
                // filter attribute below names what a reader must undo.
                byte[] dataBuffer = fileSpecification.EmbeddedFiles.File.CosStream.InternalStream.ToArray();
                xtw.WriteAttributeString(StringTable.GetString(646012), dataBuffer.Length.ToString());

                string filterString = "";

                PdfCosName cosFilter = fileSpecification.EmbeddedFiles.File.CosStream[PdfNames.Filter] as PdfCosName;
                if (cosFilter is PdfCosName)
                {
                    // The first character of the filter name is dropped, just as IconName does for
                    // the icon name.
                    filterString = cosFilter.Value.Substring(1);
                }
                else
                {
                    PdfCosArray cosFilterList = fileSpecification.EmbeddedFiles.File.CosStream[PdfNames.Filter] as PdfCosArray;
                    if (cosFilterList is PdfCosArray)
                    {
                        for (int i = 0; i < cosFilterList.Length; i++)
                        {
                            cosFilter = cosFilterList[i] as PdfCosName;
                            if (cosFilter is PdfCosName)
                            {
                                // Each array filter is followed by a separator string, so the list
                                // ends with one as well.
                                filterString += cosFilter.Value.Substring(1) + StringTable.GetString(71875);
                            }
                        }
                    }
                }

                xtw.WriteAttributeString(StringTable.GetString(646025), filterString);

                StringBuilder stringBuilder = new StringBuilder();
                // The hex text is built in a StringBuilder and written as the element's text
                // content.
                XfdfEncoding.WriteHex(dataBuffer, 0, dataBuffer.Length, stringBuilder);

                xtw.WriteString(stringBuilder.ToString());
            }
            else
            {
                // With no embedded file the element gets the fallback length attribute and no
                // content.
                xtw.WriteAttributeString(StringTable.GetString(646012), StringTable.GetString(33497));
            }

            xtw.WriteEndElement();
        }

        internal override void LoadXfdf(XmlNode node, XmlNameCache nameCache)
        {
            // Attributes are applied through the public setters, so an interior color or a
            // standard icon name each redraw the appearance, and an empty icon attribute throws.
            base.LoadXfdf(node, nameCache);

            string interiorColorString;
            if (node.Attributes.TryGetValue(nameCache.GetName(StringTable.GetString(645686)), out interiorColorString))
            {
                this.InteriorColor = PdfRgbColor.ParseColorString(interiorColorString);
            }

            string iconNameString;
            if (node.Attributes.TryGetValue(nameCache.GetName(StringTable.GetString(648492)), out iconNameString))
            {
                this.IconName = iconNameString;
            }

            string modifiedDateString;
            if (node.Attributes.TryGetValue(nameCache.GetName(StringTable.GetString(648510)), out modifiedDateString))
            {
                this.ModifiedDate = XfdfEncoding.ParseDate(modifiedDateString);
            }

            string creationDate;
            if (node.Attributes.TryGetValue(nameCache.GetName(StringTable.GetString(648535)), out creationDate))
            {
                this.CreationDate = XfdfEncoding.ParseDate(creationDate);
            }

            string fileName;
            if (node.Attributes.TryGetValue(nameCache.GetName(StringTable.GetString(482704)), out fileName))
            {
                this.FileName = fileName;
            }

            string relativeFileString;
            if (node.Attributes.TryGetValue(nameCache.GetName(StringTable.GetString(648552)), out relativeFileString))
            {
                // Unlike FileName, this reaches the embedded file directly, so it needs the full
                // file specification chain.
                fileSpecification.EmbeddedFiles.File.RelativeFileName = relativeFileString;
            }

            XmlNode pathComponentNode = node.SelectSingleNode(new string[] { StringTable.GetString(84985) });
            if (pathComponentNode is XmlNode)
            {
                string dataSizeString = null;
                pathComponentNode.Attributes.TryGetValue(nameCache.GetName(StringTable.GetString(645979)), out dataSizeString);
                if(dataSizeString == null)
                {
                    // The size is looked up under a second attribute name when the first is
                    // absent.
                    pathComponentNode.Attributes.TryGetValue(nameCache.GetName(StringTable.GetString(648569)), out dataSizeString);
                }

                string dataEncoding;
                pathComponentNode.Attributes.TryGetValue(nameCache.GetName(StringTable.GetString(645988)), out dataEncoding);                

                string dataString = pathComponentNode.Content;                
                byte[] dataBuffer = null;

                // For the hex encoding, three table strings are removed first, then each pair of
                // characters is parsed as one byte.
                if (dataEncoding == StringTable.GetString(646005))
                {
                    dataString = dataString.Replace(StringTable.GetString(23853), "");
                    dataString = dataString.Replace(StringTable.GetString(72035), "");
                    dataString = dataString.Replace(StringTable.GetString(18305), "");
                    // Length is halved by integer division, so "4A6" yields one byte 0x4A and the
                    // odd last character is dropped; a pair that fails to parse leaves that byte
                    // 0.
                    dataBuffer = new byte[dataString.Length / 2];
                    for (int i = 0; i < dataBuffer.Length; ++i)
                    {
                        byte.TryParse(dataString.Substring(2 * i, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out dataBuffer[i]);
                    }
                }
                else if (dataEncoding == StringTable.GetString(646073))
                {
                    // The other accepted encoding is handed to XfdfEncoding.DecodeData; any other
                    // value leaves dataBuffer null.
                    dataBuffer = XfdfEncoding.DecodeData(dataString); 
                }

                // The stream is emptied before writing, so an unknown encoding or missing data
                // leaves an empty embedded file rather than the old bytes.
                this.fileSpecification.EmbeddedFiles.File.CosStream.InternalStream = new PdfBlockStream();

                if (dataBuffer is Array)
                {
                    this.fileSpecification.EmbeddedFiles.File.CosStream.InternalStream.Position = 0;
                    this.fileSpecification.EmbeddedFiles.File.CosStream.InternalStream.Write(dataBuffer, 0, dataBuffer.Length);
                }

                string filter;
                if (pathComponentNode.Attributes.TryGetValue(nameCache.GetName(StringTable.GetString(646025)), out filter))
                {
                    PdfCosArray cosFilterList = new PdfCosArray();
                    // The list is split on commas, and only a component equal to the table's flate
                    // name is kept, as FlateDecode; every other name is dropped.
                    string[] filters = filter.Split(new char[] { ',' });
                    foreach (string filterComponent in filters)
                    {
                        if (filterComponent == StringTable.GetString(646084))
                        {
                            cosFilterList.Add(PdfNames.FlateDecode);
                        }
                    }
                    // Filter is set to the array even when no component matched, which leaves an
                    // empty filter list.
                    fileSpecification.EmbeddedFiles.File.CosStream[PdfNames.Filter] = (PdfCosObject)cosFilterList;
                }
            }
        }
    }
}
