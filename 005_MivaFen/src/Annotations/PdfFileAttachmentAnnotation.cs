/*
 * Models a PDF annotation that carries an embedded file and draws it as a 20 by 20 icon. The
 * annotation's dictionary (OrderMenu) holds the visible state, while the file bytes and dates live
 * in a chain of fileSpecification, DeleteAddin and ResolveServer, which Payload and XFDF export
 * check link by link. The icon and color setters and the default constructor call UpdateAssistant,
 * which rebuilds the appearance stream from the current IconName, OutlineColor, InteriorColor and
 * Opacity, so those values must be stored before it runs. XFDF export writes attributes plus a
 * child element with the stream bytes, and AddDirectory reads both back.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a PDF file attachment annotation. This type inherits from <see cref="PdfMarkupAnnotation"/>.
    /// </summary>
    public class PdfFileAttachmentAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Root of the file chain: its DeleteAddin holds an AspectResolver, whose ResolveServer
        /// holds the OutlineSet with the file bytes and dates. It stays null when a loaded
        /// dictionary has no FS dictionary, until the Payload setter builds one.
        /// </summary>
        private XmlFileInvoker fileSpecification;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFileAttachmentAnnotation"/> type.
        /// </summary>
        public PdfFileAttachmentAnnotation()
        {

            // Builds the chain from the bottom up, so the file spec is complete before its
            // DisconnectForm is stored under FS below.
            var embeddedFileData = new OutlineSet();
            var embeddedFiles = new AspectResolver();
            embeddedFiles.ResolveServer = embeddedFileData;

            this.fileSpecification = new XmlFileInvoker();
            this.fileSpecification.DeleteAddin = embeddedFiles;

            // Fixed dictionary entries for a new annotation; Name starts as PushPin, which
            // IconName then reads back.
            this.OrderMenu[PdfNames.Subtype] = PdfNames.FileAttachment;

            this.OrderMenu[PdfNames.Name] = PdfNames.PushPin;

            this.OrderMenu[PdfNames.FS] = this.fileSpecification.DisconnectForm;

            // Default 20 by 20 rectangle at the origin, matching the bounding box UpdateAssistant
            // draws in.
            this.OrderMenu[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 20, 20 });

            // Three components, so InteriorColor reads this as RGB: each 1.0 maps to (byte)(255 *
            // 1.0 + .5) = 255, giving white.
            this.OrderMenu[PdfNames.C] = new PdfCosArray(new double[] { 1.0, 1.0, 1.0 });

            // These flags keep the icon at a fixed size and orientation and allow it to print.
            this.NoZoom = true;

            this.NoRotate = true;

            this.Print = true;

            //set annotation type
            this.annotationType = PdfAnnotationType.FileAttachment;

            // Runs last so the generated appearance sees the icon name and color entries set
            // above; UpdateAssistant returns at once while isInitialization is true.
            this.UpdateAssistant(true);
        }


        /// <summary>
        /// Initializes type instance with existing <see cref="PdfCosDictionary"/> instance.
        /// </summary>
        internal PdfFileAttachmentAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            //set annotation type
            this.annotationType = PdfAnnotationType.FileAttachment;

            // A missing or non-dictionary FS entry leaves fileSpecification null; Payload then
            // returns null, and its setter creates a new chain.
            var fileSpecificationNode = dictionary[PdfNames.FS] as PdfCosDictionary;

            if (fileSpecificationNode != null)
            {
                this.fileSpecification = new XmlFileInvoker(fileSpecificationNode);
            }

        }

        #region "StandardIcons"

        /// <summary>
        /// Content stream fragments for the icons, resolved once when the type loads. The split
        /// start, middle and end fields let UpdateAssistant write color operators between the
        /// pieces.
        /// </summary>
        private static string graphAppearanceStart = SelectionResolver.NavigateProcess(627252);
        private static string graphAppearanceMiddle = SelectionResolver.NavigateProcess(627454);
        private static string graphAppearanceEnd = SelectionResolver.NavigateProcess(628006);
        private static string paperclipAppearance = SelectionResolver.NavigateProcess(628556);
        private static string pushPinAppearance = SelectionResolver.NavigateProcess(630618);
        private static string tagAppearanceStart = SelectionResolver.NavigateProcess(631448);
        private static string tagAppearanceEnd = SelectionResolver.NavigateProcess(633182);

        #endregion

        /// <summary>
        /// Represents the name of a <see cref="PdfFileAttachmentAnnotation"/> icon. 
        /// Icon name should have one of the following values: <see cref="PdfFileAttachmentAnnotationName.Graph"/> , 
        /// <see cref="PdfFileAttachmentAnnotationName.Paperclip"/> , <see cref="PdfFileAttachmentAnnotationName.PushPin"/> , <see cref="PdfFileAttachmentAnnotationName.Tag"/>.
        /// </summary>
        /// <remarks>
        /// <para>Item property setter also accept any valid name but file attachment annotation icon visual representation is omitted by rendering engine 
        /// in such case.</para>
        /// </remarks>
        /// <value>Icon name.</value>
        /// <exception cref="System.ArgumentNullException">
        /// Attempt to pass null value as argument.
        /// </exception>
        public string IconName
        {
            get
            {
                // ReplaceContext is given two resolved strings, the second being the same prefix
                // the setter prepends. Substring(1) drops the stored value's first character
                // before ImageSettings.BuildPage is applied.
                return( ImageSettings.BuildPage( this.OrderMenu.ReplaceContext(SelectionResolver.NavigateProcess(24452), SelectionResolver.NavigateProcess(131)).Substring(1)));
            }
            set
            {
                // Null and empty values both raise ArgumentNullException.
                if (value == null || value == "") throw new ArgumentNullException(SelectionResolver.NavigateProcess(14332));

                // Setting the current name does nothing, so the appearance is not rebuilt without
                // need.
                if (value != this.IconName)
                {

                    // Only names accepted by IsStandardName trigger UpdateAssistant, which has
                    // drawing code just for those names.
                    if (PdfFileAttachmentAnnotationName.IsStandardName(value) == true)
                    {
                        this.OrderMenu[PdfNames.Name] = new PdfCosName(SelectionResolver.NavigateProcess(131) + value);

                        this.UpdateAssistant(true);
                    }
                    else
                    {
                        // Any other name is passed through ImageSettings.DeleteAddin before it is
                        // stored, and the existing appearance stream is left as it is.
                        this.OrderMenu[PdfNames.Name] = new PdfCosName(SelectionResolver.NavigateProcess(131) + ImageSettings.DeleteAddin(value));
                    }

                }
            }
        }

        /// <summary>
        /// Gets or sets the content of the file attachment.
        /// </summary>
        /// <value>The content of the file attachment.</value>
        public byte[] Payload
        {
            get
            {
                // Returns null rather than throwing when any link of the file chain is missing.
                byte[] data = null;

                if (this.fileSpecification != null)
                {
                    if (this.fileSpecification.DeleteAddin != null)
                    {
                        if (this.fileSpecification.DeleteAddin.ResolveServer != null)
                        {
                            data = this.fileSpecification.DeleteAddin.ResolveServer.DisconnectForm;
                        }
                    }
                }

                return data;
            }
            set
            {
                //create XmlFileInvoker instance if it is null
                if (this.fileSpecification == null)
                {
                    // A newly created file spec is also stored under FS, so that the dictionary
                    // refers to the new chain.
                    this.fileSpecification = new XmlFileInvoker();
                    this.OrderMenu[PdfNames.FS] = this.fileSpecification.DisconnectForm;
                }

                //create AspectResolver instance if it is null
                if (this.fileSpecification.DeleteAddin == null)
                {
                    // Missing links are filled in one level at a time, so a partly built chain
                    // from a loaded document is kept.
                    this.fileSpecification.DeleteAddin = new AspectResolver();
                }

                //create OutlineSet instance if it is null
                if (this.fileSpecification.DeleteAddin.ResolveServer == null)
                {
                    this.fileSpecification.DeleteAddin.ResolveServer = new OutlineSet();
                }

                //set data and dates
                this.fileSpecification.DeleteAddin.ResolveServer.DisconnectForm = value;

                // Both OutlineSet dates are set to the same local time on every write. XFDF export
                // reads EditAspect as the creation date and DeleteAddin as the modification date.
                this.fileSpecification.DeleteAddin.ResolveServer.EditAspect = DateTime.Now;

                this.fileSpecification.DeleteAddin.ResolveServer.DeleteAddin = DateTime.Now;
            }
        }

        /// <summary>
        /// Gets or sets the filename attribute value.
        /// </summary>
        /// <value>The filename attribute value.</value>
        public string FileName
        {
            // Stored on the file spec itself, not on the OutlineSet that holds the bytes.
            get { return this.fileSpecification.ResolveServer; }
            set
            {
                if (value != this.FileName)
                {
                    this.fileSpecification.ResolveServer = value;
                }
            }
        }

        /// <summary>
        /// Gets the size in bytes of the file attachment.
        /// </summary>
        /// <value>The size in bytes of the file attachment.</value>
        public int Size
        {
            get
            {
                var data = this.Payload;
                // Derived from Payload on each call: 0 when no data exists, otherwise the byte
                // count, e.g. a 1,024-byte payload gives 1024.
                return (data != null) ? data.Length : 0;
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            // Kept in the file spec's EditAspect; XFDF export and import use the OutlineSet's
            // ResolveServer for the description attribute instead of this property.
            get { return this.fileSpecification.EditAspect; }
            set
            {
                if (value != this.Description)
                {
                    this.fileSpecification.EditAspect = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of the annotation interior (background) (usually a gray scale, rgb or CMYK color).
        /// Value null value means transparent.
        /// </summary>
        /// <value>The color of the annotation background.</value>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor color = null;

                // The interior color lives under the C entry as 1, 3 or 4 numbers.
                var interiorColorArray = this.OrderMenu[PdfNames.C] as PdfCosArray;

                if (interiorColorArray != null)
                {
                    var colorValues = interiorColorArray.PublishToolbox();

                    // The component count picks the color space; any other count, including an
                    // empty array, yields null, as if no color were set.
                    switch (colorValues.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(colorValues[0]);
                            break;
                        case 3:
                            // Scales each component to a byte with rounding, e.g. 0.5 gives 255 *
                            // 0.5 + .5 = 128.
                            color = new PdfRgbColor((byte)((255 * colorValues[0]) + .5), (byte)((255 * colorValues[1]) + .5), (byte)((255 * colorValues[2]) + .5));
                            break;
                        case 4:
                            color = new PdfCmykColor(colorValues[0], colorValues[1], colorValues[2], colorValues[3]);
                            break;
                    }
                }

                return color;
            }
            set
            {
                // Only gray, RGB and CMYK are accepted; any other color space throws before the
                // dictionary is touched.
                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray)
                    {
                        if (value.ColorSpace.Type != PdfColorSpaceType.Rgb)
                        {
                            if (value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                            {
                                throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(626482), SelectionResolver.NavigateProcess(626509));
                            }
                        }
                    }

                    // Stores the color's components (ViewTreeNode) so the getter can rebuild the
                    // color from their count.
                    var colorValues = value.ViewTreeNode;
                    this.OrderMenu[PdfNames.C] = new PdfCosArray(colorValues);
                }
                else
                {
                    // Null removes the entry, which the getter and UpdateAssistant treat as no
                    // interior fill.
                    this.OrderMenu[PdfNames.C] = null;
                }

                // Rebuilds the appearance after either branch so the icon's fill matches the new
                // value.
                this.UpdateAssistant(true);
            }
        }

        /// <summary>
        /// Gets or sets the color of the annotation outline (usually a gray scale, rgb or CMYK color).
        /// Default color is black.
        /// </summary>
        /// <value>The color of the annotation outline.</value>
        /// <exception cref="System.ArgumentNullException">
        /// Attempt to set the color of the annotation outline to null (Nothing in Visual Basic).
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// Attempt to set color which is not a <see cref="PdfGrayColor" />, <see cref="PdfRgbColor" /> or <see cref="PdfCmykColor" />.
        /// </exception>
        public PdfColor OutlineColor
        {
            get
            {
                // Black is returned when the entry is absent or has an unexpected component count,
                // so UpdateAssistant always has a stroke color.
                PdfColor color = new PdfRgbColor(0, 0, 0);

                // Unlike InteriorColor, the key comes from a resolved string rather than a
                // PdfNames member; the setter uses the same key.
                var outlineColorArray = this.OrderMenu[SelectionResolver.NavigateProcess(626905)] as PdfCosArray;

                if (outlineColorArray != null)
                {
                    var colorValues = outlineColorArray.PublishToolbox();

                    switch (colorValues.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(colorValues[0]);
                            break;
                        case 3:
                            color = new PdfRgbColor((byte)((255 * colorValues[0]) + .5), (byte)((255 * colorValues[1]) + .5), (byte)((255 * colorValues[2]) + .5));
                            break;
                        case 4:
                            color = new PdfCmykColor(colorValues[0], colorValues[1], colorValues[2], colorValues[3]);
                            break;
                    }
                }

                return color;
            }
            set
            {
                // Unlike InteriorColor, null is rejected, because the getter always supplies a
                // color.
                if (value == null) throw new ArgumentNullException(SelectionResolver.NavigateProcess(626924));

                if (value.ColorSpace.Type != PdfColorSpaceType.Gray)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Rgb)
                    {
                        if (value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                        {
                            throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(626924), SelectionResolver.NavigateProcess(626949));
                        }
                    }
                }

                var colorValues = value.ViewTreeNode;

                this.OrderMenu[SelectionResolver.NavigateProcess(626905)] = new PdfCosArray(colorValues);

                // Regenerates the icon so its outline strokes use the new color.
                this.UpdateAssistant(true);
            }
        }


        /// <summary>
        /// Gets or sets the annotation normal appearance.
        /// </summary>
        /// <value>The annotation normal appearance.</value>
        public override PdfAnnotationAppearance NormalAppearance
        {
            get
            {
                // Returns the cached appearance, which UpdateAssistant replaces each time it
                // rebuilds the stream.
                return this.appearance;
            }
            set
            {
                // Reassigning the same object does nothing.
                if (this.appearance != value)
                {
                    this.appearance = value;

                    if (this.appearance != null)
                    {
                        var appearanceDictionary = new PdfCosDictionary();

                        // A new AP dictionary holding only N replaces any earlier one.
                        appearanceDictionary[PdfNames.N] = this.appearance.ContentStreamContainer;

                        this.OrderMenu[PdfNames.AP] = appearanceDictionary;

                        // Marks the appearance as supplied by the caller rather than generated.
                        this.hasStandardAppearance = false;

                        // The rectangle is resized to the appearance. When a page is attached, it
                        // is converted with FormProvider.ResolveServer for that page, written to
                        // Rect, and the setter returns.
                        var rectangle = this.VisualRectangle;

                        if (rectangle != null)
                        {
                            rectangle.Width = this.appearance.Width;
                            rectangle.Height = this.appearance.Height;

                            if (this.page != null)
                            {
                                var standardRectangle = FormProvider.ResolveServer(rectangle, this.page);
                                this.OrderMenu[PdfNames.Rect] = standardRectangle.NavigateProcess;

                                return;
                            }
                        }
                    }
                    else
                    {
                        // Clearing the appearance removes AP but leaves hasStandardAppearance and
                        // Rect unchanged.
                        this.OrderMenu[PdfNames.AP] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the annotation location.
        /// </summary>
        /// <value>The annotation location.</value>
        /// <exception cref="System.ArgumentNullException">
        /// Attempt to set the location to null (Nothing in Visual Basic).
        /// </exception>
        public PdfPoint Location
        {
            get
            {
                // Location is the rectangle's Left and Top, or null when there is no rectangle.
                if (this.VisualRectangle != null) return new PdfPoint(this.VisualRectangle.Left, this.VisualRectangle.Top);

                return null;
            }
            set
            {
                if (value == null) throw new ArgumentNullException(SelectionResolver.NavigateProcess(623751));

                // Any location yields a 20 by 20 rectangle at that point, matching the fixed icon
                // size.
                base.VisualRectangle = new PdfVisualRectangle(value.X, value.Y, 20, 20);
            }
        }

        /// <summary>
        /// Gets or sets the annotation visual square (should contain its normal appearance).
        /// </summary>
        /// <value>The annotation normal appearance.</value>
        /// <exception cref="System.ArgumentNullException">
        /// Attempt to set the visual square to null (Nothing in Visual Basic).
        /// </exception>
        public override PdfVisualRectangle VisualRectangle
        {
            get { return base.VisualRectangle; }
            set
            {
                if (value == null) throw new ArgumentNullException(SelectionResolver.NavigateProcess(625677));

                // Only Left and Top are kept; the given width and height are replaced by 20, so
                // the box always matches the 20 by 20 BBox of the generated appearance.
                base.VisualRectangle = new PdfVisualRectangle(value.Left, value.Top, 20, 20);
            }
        }


        /// <summary>
        /// Updates the rectangle, appearance stream.<para>This method also calls the <see cref="PdfAnnotation.UpdateAssistant"/> method.</para>
        /// </summary>
        /// <param name="dateTimeChanged">Indicates whether the date and time have changed.</param>
        internal override void UpdateAssistant(bool dateTimeChanged)
        {

            // Skipped during initialization so that entries still being set are not drawn.
            if (this.isInitialization == true) return;

            // Builds a new form XObject on each call; nothing from the previous appearance is
            // reused.
            var appearanceStreamContainer = new PdfCosStream();

            appearanceStreamContainer[PdfNames.Type] = PdfNames.XObject;

            appearanceStreamContainer[PdfNames.Subtype] = PdfNames.Form;

            appearanceStreamContainer[PdfNames.FormType] = new PdfCosNumber(1);

            var procSet = new PdfCosArray();

            procSet.Add(PdfNames.PDF);

            var resources = new PdfCosDictionary();

            resources[PdfNames.ProcSet] = procSet;

            var stateOptions = "";

            // Transparency is added only when 0 <= Opacity < 1. For example, Opacity 0.5 sets both
            // CA and ca to 0.5, while 1 leaves the resources without ExtGState and stateOptions
            // empty.
            if (this.Opacity < 1 && this.Opacity >= 0)
            {
                var extendedGraphicsState = new PdfCosDictionaryContainer();

                extendedGraphicsState[PdfNames.Type] = PdfNames.ExtGState;

                extendedGraphicsState[PdfNames.CA] = new PdfCosNumber(this.Opacity);

                extendedGraphicsState[PdfNames.ca] = new PdfCosNumber(this.Opacity);

                var ExtGState = new PdfCosDictionary();

                // Registers the state under a resolved name inside the ExtGState resource
                // dictionary; stateOptions, which is written first into the stream, is set only in
                // this branch.
                ExtGState[SelectionResolver.NavigateProcess(626590)] = extendedGraphicsState;

                resources[PdfNames.ExtGState] = ExtGState;

                stateOptions = SelectionResolver.NavigateProcess(626607);
            }

            appearanceStreamContainer[PdfNames.Resources] = resources;

            // Bounding box matching the fixed 20 by 20 rectangle enforced by Location and
            // VisualRectangle.
            var bbox = new double[]{ 0, 0, 20, 20 };

            appearanceStreamContainer[PdfNames.BBox] = new PdfCosArray(bbox);

            appearanceStreamContainer.InternalStream = new PdfBlockStream();


            // stateOptions is written first, so it is empty text when no transparency was set up.
            NodeEditor.NavigateProcess(appearanceStreamContainer.InternalStream, stateOptions);

            // ChangeResource fills doubleBuffer from index 0 and returns the int that
            // BatchBuildLine takes along with the buffer. The outline call passes true and the
            // interior call false. Each ChangeResource call overwrites the shared buffer, so it
            // must come right before its BatchBuildLine.
            int paletteIndex = this.OutlineColor.ChangeResource(this.doubleBuffer, 0);
            NodeEditor.BatchBuildLine(appearanceStreamContainer.InternalStream, this.doubleBuffer, 0, paletteIndex, true);

            // Interior color operators are written only when an interior color is set.
            if (this.InteriorColor != null)
            {
                paletteIndex = this.InteriorColor.ChangeResource(this.doubleBuffer, 0);
                NodeEditor.BatchBuildLine(appearanceStreamContainer.InternalStream, this.doubleBuffer, 0, paletteIndex, false);
            }

            // Read once. The comparisons use the same resolved strings as IsStandardName, so a
            // non-standard name matches no branch and the stream keeps only the color operators.
            var iconName = this.IconName;

            // First standard name: its three fragments are interleaved with color writes, first
            // the outline with the false flag, then the outline with the true flag, then the
            // interior when set.
            if (iconName == SelectionResolver.NavigateProcess(627028))
            {
                paletteIndex = this.OutlineColor.ChangeResource(this.doubleBuffer, 0);
                NodeEditor.NavigateProcess(appearanceStreamContainer.InternalStream, graphAppearanceStart);

                NodeEditor.BatchBuildLine(appearanceStreamContainer.InternalStream, this.doubleBuffer, 0, paletteIndex, false);

                NodeEditor.NavigateProcess(appearanceStreamContainer.InternalStream, graphAppearanceMiddle);

                NodeEditor.BatchBuildLine(appearanceStreamContainer.InternalStream, this.doubleBuffer, 0, paletteIndex, true);

                if (this.InteriorColor != null)
                {
                    paletteIndex = this.InteriorColor.ChangeResource(this.doubleBuffer, 0);
                    NodeEditor.BatchBuildLine(appearanceStreamContainer.InternalStream, this.doubleBuffer, 0, paletteIndex, false);
                }

                NodeEditor.NavigateProcess(appearanceStreamContainer.InternalStream, graphAppearanceEnd);
            }
            else if (iconName == SelectionResolver.NavigateProcess(627039))
            {
                // The second and third standard names each draw one fixed fragment, with no extra
                // color writes.
                NodeEditor.NavigateProcess(appearanceStreamContainer.InternalStream, paperclipAppearance);
            }
            else if (iconName == SelectionResolver.NavigateProcess(627058))
            {
                NodeEditor.NavigateProcess(appearanceStreamContainer.InternalStream, pushPinAppearance);
            }
            else if (iconName == SelectionResolver.NavigateProcess(81581))
            {
                // Fourth standard name: one outline color write between its two fragments.
                paletteIndex = this.OutlineColor.ChangeResource(this.doubleBuffer, 0);
                NodeEditor.NavigateProcess(appearanceStreamContainer.InternalStream, tagAppearanceStart);

                NodeEditor.BatchBuildLine(appearanceStreamContainer.InternalStream, this.doubleBuffer, 0, paletteIndex, false);

                NodeEditor.NavigateProcess(appearanceStreamContainer.InternalStream, tagAppearanceEnd);
            }

            // The finished stream goes through Filter.BatchBuildTreeNode and is then marked
            // FlateDecode; readers decode it according to that entry, so the two steps belong
            // together.
            appearanceStreamContainer.InternalStream = Filter.BatchBuildTreeNode(appearanceStreamContainer.InternalStream);

            appearanceStreamContainer[PdfNames.Filter] = PdfNames.FlateDecode;

            // The new AP replaces any appearance set through NormalAppearance.
            var appearanceDictionary = new PdfCosDictionary();

            appearanceDictionary[PdfNames.N] = appearanceStreamContainer;

            this.OrderMenu[PdfNames.AP] = appearanceDictionary;

            // Caches the wrapper so NormalAppearance returns the stream just built.
            this.appearance = new PdfAnnotationAppearance(appearanceStreamContainer);
        }


        #region "XFDF"

        /// <summary>
        /// Writes the XFDF start element.
        /// </summary>
        /// <param name="xtw">The xtw.</param>
        /// <returns>true if annotation node will be written with child nodes, false - otherwise.</returns>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            // Returning true makes the XFDF writer also emit child nodes through
            // WriteXFDFChildNodes, which holds the embedded data element.
            xtw.WriteStartElement(SelectionResolver.NavigateProcess(626340));
            return true;
        }

        /// <summary>
        /// Adds interior color, icon, size, dates, file name and description after the attributes
        /// written by the base class.
        /// </summary>
        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            //write base attributes
            base.WriteXFDFAttributes(xtw);

            if (this.InteriorColor != null)
            {
                // A color in any space is converted to RGB for the attribute.
                xtw.WriteAttributeString(SelectionResolver.NavigateProcess(626663), this.InteriorColor.ToRgbColor().FreeAddin());
            }

            xtw.WriteAttributeString(SelectionResolver.NavigateProcess(627073), this.IconName);


            var data = this.Payload;

            // The size attribute is always written; a resolved fallback string is used when there
            // is no payload.
            xtw.WriteAttributeString(SelectionResolver.NavigateProcess(627082), (data != null) ? data.Length.ToString() : SelectionResolver.NavigateProcess(30229));

            //write modification date
            if (this.fileSpecification != null && this.fileSpecification.DeleteAddin != null && this.fileSpecification.DeleteAddin.ResolveServer != null)
            {
                // DateTime.MinValue counts as unset, so only dates that were actually assigned are
                // written.
                var modificationDate = this.fileSpecification.DeleteAddin.ResolveServer.DeleteAddin;
                if (modificationDate != DateTime.MinValue)
                {
                    xtw.WriteAttributeString(SelectionResolver.NavigateProcess(627091), ConditionTable.UpdateOptions(modificationDate));
                }

                //write creation date
                var creationDate = this.fileSpecification.DeleteAddin.ResolveServer.EditAspect;
                if (creationDate != DateTime.MinValue)
                {
                    xtw.WriteAttributeString(SelectionResolver.NavigateProcess(627116), ConditionTable.UpdateOptions(creationDate));
                }

                //write filename
                var fileName = this.FileName;
                if (!String.IsNullOrEmpty(fileName))
                {
                    // Skipped when the name is null or empty.
                    xtw.WriteAttributeString(SelectionResolver.NavigateProcess(487030), fileName);
                }

                //write description
                xtw.WriteAttributeString(SelectionResolver.NavigateProcess(627133), this.fileSpecification.DeleteAddin.ResolveServer.ResolveServer);
            }
        }

        /// <summary>
        /// Writes the XFDF child nodes. This method is used by WriteXFDF method.
        /// </summary>
        /// <param name="xtw">The xtw.</param>
        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            // Base child nodes come first, then one element holding the stored file stream.
            base.WriteXFDFChildNodes(xtw, pageNumber);

            xtw.WriteStartElement(SelectionResolver.NavigateProcess(85345));

            // Both attributes written here have fixed values; the second one's value is the string
            // AddDirectory checks to choose hex decoding.
            xtw.WriteAttributeString(SelectionResolver.NavigateProcess(627150), SelectionResolver.NavigateProcess(487131));

            xtw.WriteAttributeString(SelectionResolver.NavigateProcess(627159), SelectionResolver.NavigateProcess(627176));

            if (this.fileSpecification != null && this.fileSpecification.DeleteAddin != null && this.fileSpecification.DeleteAddin.ResolveServer != null)
            {
                // Exports the bytes held in the stream itself rather than Payload, and the length
                // attribute counts those bytes; the filter attribute below records the stream's
                // Filter entry alongside them.
                var data = this.fileSpecification.DeleteAddin.ResolveServer.NavigateProcess.InternalStream.ToArray();
                xtw.WriteAttributeString(SelectionResolver.NavigateProcess(627183), data.Length.ToString());

                var filter = "";

                var cosName = this.fileSpecification.DeleteAddin.ResolveServer.NavigateProcess[PdfNames.Filter] as PdfCosName;

                if (cosName != null)
                {
                    // Substring(1) drops the leading character of the stored name, as IconName
                    // does.
                    filter = cosName.Value.Substring(1);
                }
                else
                {
                    var cosArray = this.fileSpecification.DeleteAddin.ResolveServer.NavigateProcess[PdfNames.Filter] as PdfCosArray;

                    if (cosArray != null)
                    {
                        // In an array, each name is followed by the resolved separator, so two
                        // filters give name1, separator, name2, separator, with a separator after
                        // the last one too.
                        for (int index = 0; index < cosArray.Length; index++)
                        {
                            cosName = cosArray[index] as PdfCosName;
                            if (cosName != null) filter += cosName.Value.Substring(1) + SelectionResolver.NavigateProcess(68811);
                        }
                    }
                }

                xtw.WriteAttributeString(SelectionResolver.NavigateProcess(627196), filter);


                var stringBuilder = new StringBuilder();
                // ConditionTable.BuildPage turns all the bytes into text in the builder, which
                // becomes the element's content.
                ConditionTable.BuildPage(data, 0, data.Length, stringBuilder);
                xtw.WriteString(stringBuilder.ToString());

            }
            else
            {
                // Without a file chain, the element gets only the fallback length value and no
                // content.
                xtw.WriteAttributeString(SelectionResolver.NavigateProcess(627183), SelectionResolver.NavigateProcess(30229));
            }

            xtw.WriteEndElement();
        }

        /// <summary>
        /// Reads back what WriteXFDFAttributes and WriteXFDFChildNodes produce; each attribute is
        /// optional, and a missing one leaves the current value.
        /// </summary>
        internal override void AddDirectory(MivaFen.Core.Xml.XmlNode node, XmlNameCache cache)
        {
            //load attributes
            base.AddDirectory(node, cache);

            string color;
            if (node.Attributes.TryGetValue(cache.GetName(SelectionResolver.NavigateProcess(626663)), out color) == true)
            {
                // Goes through the InteriorColor setter, so the appearance is rebuilt.
                this.InteriorColor = PdfRgbColor.InsertWindow(color);
            }

            string iconName;
            if (node.Attributes.TryGetValue(cache.GetName(SelectionResolver.NavigateProcess(627073)), out iconName) == true)
            {
                // The IconName setter applies its rules: empty throws, and non-standard names skip
                // the appearance rebuild.
                this.IconName = iconName;
            }


            string modified;
            if (node.Attributes.TryGetValue(cache.GetName(SelectionResolver.NavigateProcess(627091)), out modified) == true)
            {
                // These dates set the annotation's own ModifiedDate and CreationDate, not the
                // dates in the file chain that export writes.
                this.ModifiedDate = ConditionTable.DisableDrive(modified);
            }

            string date;
            if (node.Attributes.TryGetValue(cache.GetName(SelectionResolver.NavigateProcess(627116)), out date) == true)
            {
                this.CreationDate = ConditionTable.DisableDrive(date);
            }

            string filename;
            if (node.Attributes.TryGetValue(cache.GetName(SelectionResolver.NavigateProcess(487030)), out filename) == true)
            {
                this.FileName = filename;
            }

            string description;
            if (node.Attributes.TryGetValue(cache.GetName(SelectionResolver.NavigateProcess(627133)), out description) == true)
            {
                // Relies on the file chain existing, as it does after the default constructor.
                this.fileSpecification.DeleteAddin.ResolveServer.ResolveServer = description;
            }

            //load data
            var dataNode = node.SelectSingleNode(new string[] { SelectionResolver.NavigateProcess(85345) });

            if (dataNode != null)
            {
                string subject;
                dataNode.Attributes.TryGetValue(cache.GetName(SelectionResolver.NavigateProcess(627150)), out subject);
                if (subject == null)
                {
                    dataNode.Attributes.TryGetValue(cache.GetName(SelectionResolver.NavigateProcess(627209)), out subject);
                }

                string encoding;
                // The encoding attribute selects how Content is decoded; an unknown or missing
                // value leaves decodedData null.
                dataNode.Attributes.TryGetValue(cache.GetName(SelectionResolver.NavigateProcess(627159)), out encoding);

                //load data
                var data = dataNode.Content;

                byte[] decodedData = null;

                // Hex branch: three resolved strings are removed, then each pair of characters
                // becomes a byte. Content 4A6F has length 4 and gives 2 bytes, 0x4A and 0x6F; an
                // odd final character is ignored, and a pair that fails to parse leaves 0.
                if (encoding == SelectionResolver.NavigateProcess(627176))
                {
                    data = data.Replace(SelectionResolver.NavigateProcess(25235), "");

                    data = data.Replace(SelectionResolver.NavigateProcess(75000), "");

                    data = data.Replace(SelectionResolver.NavigateProcess(18973), "");

                    decodedData = new byte[data.Length / 2];

                    for (int i = 0; i < decodedData.Length; i++)
                    {
                        byte.TryParse(data.Substring(2 * i, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out decodedData[i]);
                    }

                }
                else if (encoding == SelectionResolver.NavigateProcess(627218))
                {
                    // The other recognized encoding is decoded by ConditionTable.ResolveServer.
                    decodedData = ConditionTable.ResolveServer(data);
                }

                // The stream is replaced before writing, so any earlier payload is dropped even
                // when nothing decodes.
                this.fileSpecification.DeleteAddin.ResolveServer.NavigateProcess.InternalStream = new PdfBlockStream();

                if (decodedData != null)
                {
                    this.fileSpecification.DeleteAddin.ResolveServer.NavigateProcess.InternalStream.Position = 0;
                    this.fileSpecification.DeleteAddin.ResolveServer.NavigateProcess.InternalStream.Write(decodedData, 0, decodedData.Length);
                }

                string filter;
                // Each comma-separated name equal to the one recognized value becomes FlateDecode
                // and other names are dropped, so an attribute with no match stores an empty
                // Filter array.
                if (dataNode.Attributes.TryGetValue(cache.GetName(SelectionResolver.NavigateProcess(627196)), out filter) == true)
                {
                    var filters = new PdfCosArray();
                    foreach (var name in filter.Split(','))
                    {
                        if (name == SelectionResolver.NavigateProcess(627229))
                        {
                            filters.Add(PdfNames.FlateDecode);
                        }
                    }
                    this.fileSpecification.DeleteAddin.ResolveServer.NavigateProcess[PdfNames.Filter] = filters;
                }
            }

        }

        #endregion
    }
}
