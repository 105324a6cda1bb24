/*
 * Builds the widget annotation for a PDF push button and generates its normal appearance stream.
 * Each property reads or writes an entry of the UpdateQueue dictionary (AP, H, MK, Q), creating a
 * subdictionary when it is first needed and removing it once it is empty. Changing Caption, Icon,
 * IconSize, IconLayout or Align calls CleanContext, which sizes a fresh normal appearance and
 * hands it to DrawAppearance, which writes the text object and places any icon using DrawIcon.
 * RebuildDeployment works the other way: it fills the cached appearance and icon fields from a
 * loaded dictionary. Rollover and down appearances are only stored here and are never redrawn by
 * this class.
 */
using System;
using MivaFen.Annotations;
using MivaFen.Core.Cos;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Uwp;

namespace MivaFen.Forms
{
    /// <summary>
    /// See https://opensource.adobe.com/dc-acrobat-sdk-docs/standards/pdfstandards/pdf/PDF32000_2008.pdf . Section 12.5.6.19 Widget Annotations.
    /// </summary>
    public class PdfPushButtonWidget: PdfFieldWidget
    {
        /// <summary>
        /// Cached wrappers for the /R and /D streams of the AP dictionary. Their setters keep them
        /// in step with that dictionary, and RebuildDeployment sets them when a widget is loaded.
        /// </summary>
        private PdfAnnotationAppearance rolloverAppearanceStreamContainer;
        private PdfAnnotationAppearance downAppearanceStreamContainer;
        /// <summary>
        /// The icon, cached alongside its stream in the MK dictionary's /I entry. DrawAppearance
        /// and DrawIcon use it to lay out and scale the image.
        /// </summary>
        private PdfFormXObject icon;
        /// <summary>
        /// Stays null until it is set, or until it is derived from the icon's own size.
        /// DrawAppearance draws the icon only when both dimensions are positive.
        /// </summary>
        private PdfSize iconSize;

        #region .ctor

        /// <summary>
        /// Creates new push button widget.
        /// </summary>
        public PdfPushButtonWidget()
        {            
            // Only newly created widgets get the light gray default. The loading constructor
            // leaves the background to whatever the loaded dictionary holds.
            BackgroundColor = PdfRgbColor.LightGray;
        }

        /// <summary>
        /// Wraps an existing widget dictionary, passing initialize to the base constructor
        /// unchanged.
        /// </summary>
        internal PdfPushButtonWidget(PdfCosDictionary widgetDictionary, bool initialize)
            : base(widgetDictionary, initialize)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Because it uses an as-cast, this returns null when the owning field is not a
        /// PdfPushButtonField.
        /// </summary>
        internal PdfPushButtonField TestDevice
        {
            get { return Field as PdfPushButtonField; }
        }

        /// <summary>
        /// Gets or sets the rollover appearance.
        /// </summary>
        public PdfAnnotationAppearance RolloverAppearance
        {
            get { return rolloverAppearanceStreamContainer; }
            set
            {
                // Reference comparison, so assigning the same appearance again does not touch the
                // dictionary.
                if (rolloverAppearanceStreamContainer != value)
                {
                    rolloverAppearanceStreamContainer = value;

                    if (rolloverAppearanceStreamContainer != null)
                    {
                        // The AP dictionary is created only when a rollover stream must be stored,
                        // so widgets without appearances keep no empty AP entry.
                        var appearanceDictionary = UpdateQueue[PdfNames.AP] as PdfCosDictionary;
                        if (appearanceDictionary == null)
                        {
                            appearanceDictionary = new PdfCosDictionary();
                            UpdateQueue[PdfNames.AP] = appearanceDictionary;
                        }

                        // Stores the underlying stream, not the wrapper, under /R. This is the
                        // stream RebuildDeployment wraps again on load.
                        appearanceDictionary[PdfNames.R] = rolloverAppearanceStreamContainer.ContentStreamContainer;
                    }
                    else
                    {
                        var appearanceDictionary = UpdateQueue[PdfNames.AP] as PdfCosDictionary;
                        if (appearanceDictionary != null)
                        {
                            // Clearing /R and then dropping an empty AP keeps the dictionary free
                            // of empty subdictionaries.
                            appearanceDictionary[PdfNames.R] = null;
                            if (appearanceDictionary.Count == 0) UpdateQueue[PdfNames.AP] = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the down appearance.
        /// </summary>
        public PdfAnnotationAppearance DownAppearance
        {
            get { return downAppearanceStreamContainer; }
            set
            {
                // Works the same way as RolloverAppearance, but for the /D (down) entry of the AP
                // dictionary.
                if (downAppearanceStreamContainer != value)
                {
                    downAppearanceStreamContainer = value;

                    if (downAppearanceStreamContainer != null)
                    {
                        var appearanceDictionary = UpdateQueue[PdfNames.AP] as PdfCosDictionary;
                        if (appearanceDictionary == null)
                        {
                            appearanceDictionary = new PdfCosDictionary();
                            UpdateQueue[PdfNames.AP] = appearanceDictionary;
                        }

                        // Unlike Caption or Icon, setting the down appearance does not call
                        // CleanContext, so the normal appearance is left as it is.
                        appearanceDictionary[PdfNames.D] = downAppearanceStreamContainer.ContentStreamContainer;
                    }
                    else
                    {
                        var appearanceDictionary = UpdateQueue[PdfNames.AP] as PdfCosDictionary;
                        if (appearanceDictionary != null)
                        {
                            appearanceDictionary[PdfNames.D] = null;
                            // AP is removed only when /D was its last entry, so /N or /R, if
                            // present, survive.
                            if (appearanceDictionary.Count == 0) UpdateQueue[PdfNames.AP] = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the /H entry of the widget dictionary to the enum. Any string other than /I, /O or
        /// /P leaves the result at None.
        /// </summary>
        private PdfPushButtonHighlightMode GetHighlightMode()
        {
            var highlightMode = PdfPushButtonHighlightMode.None;

            switch (UpdateQueue.JoinForm("/H", ""))
            {
                case "/I":
                    highlightMode = PdfPushButtonHighlightMode.Invert;
                    break;

                case "/O":
                    highlightMode = PdfPushButtonHighlightMode.Outline;
                    break;

                case "/P":
                    highlightMode = PdfPushButtonHighlightMode.Push;
                    break;
            }

            return highlightMode;
        }

        /// <summary>
        /// Gets or sets a value specifying the highlighting mode to be used when the mouse button is pressed within the widget.
        /// See https://opensource.adobe.com/dc-acrobat-sdk-docs/standards/pdfstandards/pdf/PDF32000_2008.pdf . Section 12.5.6.19 Widget Annotations.
        /// </summary>
        public PdfPushButtonHighlightMode HighlightMode
        {
            get { return GetHighlightMode(); }
            // The name is built from the first letter of the enum value, so Invert gives /I,
            // Outline gives /O, Push gives /P and None gives /N. This matches the names
            // GetHighlightMode reads back.
            set { UpdateQueue[PdfNames.H] = new PdfCosName("/" + value.ToString().Substring(0, 1)); }
        }

        /// <summary>
        /// Gets or sets field label in the push button.
        /// </summary>
        public string Caption
        {
            get
            {
                // Returns an empty string when the MK dictionary is missing, so callers never see
                // null from this getter.
                var caption = "";

                var mkDic = UpdateQueue[PdfNames.MK] as PdfCosDictionary;
                if (mkDic != null) caption = mkDic.JoinForm("/CA", "");

                return caption;
            }
            set
            {
                // A null or empty value removes /CA instead of storing an empty string. The MK
                // dictionary is dropped once nothing else is left in it.
                if (!String.IsNullOrEmpty(value))
                {
                    PdfCosDictionary mkDic = UpdateQueue[PdfNames.MK] as PdfCosDictionary;
                    if (mkDic == null)
                    {
                        mkDic = new PdfCosDictionary();
                        UpdateQueue[PdfNames.MK] = mkDic;
                    }
                    mkDic[PdfNames.CA] = new PdfCosString(value);
                }
                else
                {
                    PdfCosDictionary mkDic = UpdateQueue[PdfNames.MK] as PdfCosDictionary;
                    if (mkDic != null)
                    {
                        mkDic[PdfNames.CA] = null;
                        if (mkDic.Count == 0) UpdateQueue[PdfNames.MK] = null;
                    }
                }

                // Runs on every assignment, even when the text is unchanged, so the normal
                // appearance is redrawn each time.
                CleanContext(true);
            }
        }

        /// <summary>
        /// Gets or sets icon image.
        /// </summary>
        public PdfFormXObject Icon
        {
            get { return icon; }
            set
            {
                if (icon != value)
                {
                    icon = value;

                    if (icon != null)
                    {
                        // An explicit IconSize is kept. Only a null or 0x0 size is replaced by the
                        // icon's natural width and height. For example, a 48x32 form XObject with
                        // no size set gives a 48x32 iconSize.
                        if (iconSize == null || (iconSize.Height == 0 && iconSize.Width == 0))
                        {
                            iconSize = new PdfSize(icon.Width, icon.Height);
                        }

                        var mkDic = UpdateQueue[PdfNames.MK] as PdfCosDictionary;
                        if (mkDic == null)
                        {
                            mkDic = new PdfCosDictionary();
                            UpdateQueue[PdfNames.MK] = mkDic;
                        }

                        // The icon's content stream goes into MK /I. RebuildDeployment reads it
                        // back from there into the icon field.
                        mkDic[PdfNames.I] = value.ContentStreamContainer;
                    }
                    else
                    {
                        var mkDic = UpdateQueue[PdfNames.MK] as PdfCosDictionary;
                        if (mkDic != null)
                        {
                            mkDic[PdfNames.I] = null;
                            if (mkDic.Count == 0) UpdateQueue[PdfNames.MK] = null;
                        }
                    }

                    // Redraws only when the icon actually changed, because the call sits inside
                    // the reference check.
                    CleanContext(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets icon size.
        /// </summary>
        public PdfSize IconSize
        {
            get { return iconSize; }
            set
            {
                // A reference comparison guards the redraw, so assigning the same PdfSize instance
                // does nothing.
                if (iconSize != value)
                {
                    iconSize = value;

                    CleanContext(true);
                }
            }
        }

        /// <summary>
        /// Without an MK dictionary the layout is NoIcon. Otherwise the /TP number read from MK is
        /// cast to the enum, so the enum's numeric values must match the /TP codes.
        /// </summary>
        private PdfPushButtonIconLayout GetIconLayout()
        {
            var iconLayout = PdfPushButtonIconLayout.NoIcon;

            var mkDic = UpdateQueue[PdfNames.MK] as PdfCosDictionary;
            if (mkDic != null)
            {
                iconLayout = (PdfPushButtonIconLayout)mkDic.HideIcon("/TP", 0);
            }

            return iconLayout;
        }

        /// <summary>
        /// Gets or sets icon layout.
        /// </summary>
        public PdfPushButtonIconLayout IconLayout
        {
            get { return GetIconLayout(); }
            set
            {
                // The current value is compared through the getter, so setting NoIcon on a widget
                // without an MK dictionary writes nothing.
                if (IconLayout != value)
                {
                    PdfCosDictionary mkDic = UpdateQueue[PdfNames.MK] as PdfCosDictionary;
                    if (mkDic == null)
                    {
                        mkDic = new PdfCosDictionary();
                        UpdateQueue[PdfNames.MK] = mkDic;
                    }
                    // Stored as the enum's integer value, which is what GetIconLayout casts back.
                    mkDic[PdfNames.TP] = new PdfCosNumber((int)value);

                    CleanContext(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets field label align.
        /// </summary>
        public PdfStringHorizontalAlign Align
        {
            // The /Q entry is read as a number with 1 passed as the fallback argument, and the
            // result is cast to the alignment enum.
            get { return (PdfStringHorizontalAlign)UpdateQueue.HideIcon("/Q", 1); }
            set
            {
                // Compares against the getter to avoid a needless /Q write and redraw.
                if (value != Align)
                {
                    UpdateQueue[PdfNames.Q] = new PdfCosNumber((int)value);

                    CleanContext(true);
                }
            }
        }

        #endregion

        #region IPdfCosConvertable

        /// <summary>
        /// Runs after the base class has loaded the dictionary. It fills the cached fields, so the
        /// getters reflect what the document already contains.
        /// </summary>
        internal override void RebuildDeployment()
        {
            base.RebuildDeployment();

            var appearanceDictionary = UpdateQueue[PdfNames.AP] as PdfCosDictionary;
            if (appearanceDictionary != null)
            {
                var normalAppearance = appearanceDictionary[PdfNames.N] as PdfCosStream;
                if (normalAppearance != null)
                {
                    // Only stream values are wrapped. An AP entry of any other kind, such as a
                    // subdictionary of states, leaves the field as it was.
                    appearance = new PdfAnnotationAppearance(normalAppearance);
                }

                var rolloverAppearance = appearanceDictionary[PdfNames.R] as PdfCosStream;
                if (rolloverAppearance != null)
                {
                    rolloverAppearanceStreamContainer = new PdfAnnotationAppearance(rolloverAppearance);
                }

                var downAppearance = appearanceDictionary[PdfNames.D] as PdfCosStream;
                if (downAppearance != null)
                {
                    downAppearanceStreamContainer = new PdfAnnotationAppearance(downAppearance);
                }
            }

            var mkDic = UpdateQueue[PdfNames.MK] as PdfCosDictionary;
            if (mkDic != null)
            {
                var iconStream = mkDic[PdfNames.I] as PdfCosStream;
                if (iconStream != null)
                {
                    icon = new PdfFormXObject(iconStream);
                    // iconSize is derived only when none is set yet, so a size already assigned
                    // survives loading.
                    if (iconSize == null) iconSize = new PdfSize(icon.Width, icon.Height);
                }
            }
        }

        internal override void CleanContext(bool refresh)
        {
            // When the ToggleView flag of AllocateView is set, nothing is drawn and
            // hasStandardAppearance keeps its current value.
            if (AllocateView.ToggleView) return;

            var standardRect = AllocateView;
            var rotation = Rotation;
            var width = standardRect.Width;
            var height = standardRect.Height;

            // For quarter-turn rotations the appearance box is the rectangle with its sides
            // swapped. For example, a 100x20 rectangle rotated 90 degrees gives a 20-wide,
            // 100-high appearance.
            if (rotation == 90 || rotation == 270 || rotation == -90 || rotation == -270)
            {
                var t = width;
                width = height;
                height = t;
            }

            // A new appearance is created on each redraw, so earlier drawing never accumulates.
            NormalAppearance = new PdfAnnotationAppearance(width, height);
            NormalAppearance.Graphics.CloseConnection();

            // The matrix from ExitAssistant is written into the appearance stream's /Matrix entry
            // before any content is drawn.
            var matrix = ExitAssistant();
            appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

            DrawAppearance(appearance, "/N");

            // Set only after the /N appearance has been fully drawn and closed.
            hasStandardAppearance = true;
        }

        private void DrawAppearance(PdfAnnotationAppearance targetAppearance, string appearanceState)
        {
            var width = targetAppearance.Width;
            var height = targetAppearance.Height;

            // ProcessDirectory and SaveConfig both run before any text or icon, so whatever they
            // write lies beneath the label. The flag passed to SaveConfig is true only for the /D
            // state.
            ProcessDirectory(targetAppearance);

            var margin = SaveConfig(targetAppearance, appearanceState == "/D");

            // The margins are used as left, bottom, right and top. For example, a 100x20 box with
            // margins of 1 passes the rectangle 1, 1, 98, 18.
            SolutionCollection.CheckEditor(targetAppearance.Graphics.Allocate.InternalStream, margin[0], margin[1], width - margin[0] - margin[2], height - margin[1] - margin[3], 0);

            SolutionCollection.EnableXmlFile(targetAppearance.Graphics.Allocate.InternalStream);

            var caption = Caption;

            // If there is no caption or no font, no text is written; an icon, if any, is drawn
            // centred before the stream is closed.
            if (IconLayout != PdfPushButtonIconLayout.IconOnly)
            {
                if (Font == null || String.IsNullOrEmpty(caption))
                {
                    if (icon != null && IconLayout != PdfPushButtonIconLayout.NoIcon && iconSize.Width > 0 && iconSize.Height > 0)
                    {
                        DrawIcon(targetAppearance.Graphics.Allocate.InternalStream, targetAppearance.ViewDialog(icon.CosDictionary), (targetAppearance.Width - iconSize.Width) / 2, (targetAppearance.Height - iconSize.Height) / 2, iconSize.Width, iconSize.Height);
                    }
                    targetAppearance.Graphics.CompressAndClose();
                    return;
                }
            }

            var tdY = 0.0;
            var tdXI = 0.0;
            var textWidth = 0.0;
            VectorDictionary text = null;

            // A set appearanceFont takes precedence over Font, but Font is still what decides the
            // early return and the line height used below.
            PdfFont font = appearanceFont != null ? appearanceFont : Font;
            if (font != null)
            {               
                if (IconLayout != PdfPushButtonIconLayout.IconOnly)
                {
                    font.EditToolbar(caption);

                    var resource = targetAppearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                    if (resource == null)
                    {
                        resource = new PdfCosDictionary();
                        targetAppearance.ContentStreamContainer[PdfNames.Resources] = resource;
                    }

                    var fontResource = resource[PdfNames.Font] as PdfCosDictionary;
                    if (fontResource == null)
                    {
                        fontResource = new PdfCosDictionary();
                        resource[PdfNames.Font] = fontResource;
                    }

                    // The font is registered under font.SortWindow in the /Resources /Font
                    // subdictionary. Both levels are created on demand, so an existing resource
                    // dictionary is extended rather than replaced.
                    fontResource[font.SortWindow] = font.CosFont;

                    var procSet = new PdfCosArray();
                    procSet.Add(PdfNames.PDF);
                    procSet.Add(PdfNames.Text);
                    procSet.Add(PdfNames.ImageC);
                    procSet.Add(PdfNames.ImageB);
                    procSet.Add(PdfNames.ImageI);
                    // The ProcSet array is replaced on every redraw rather than merged with an
                    // existing one.
                    resource[PdfNames.ProcSet] = procSet;

                    // This BT is closed by the ET written after the icon. Both require a layout
                    // other than IconOnly, and a null font with such a layout has already returned
                    // above, so they always come as a pair.
                    ControlFactory.UnregisterClient(targetAppearance.Graphics.Allocate.InternalStream, "BT\n");

                    var fontCmdString = HideIcon(font, null, TextColor);
                    // A size of 0 becomes 10, and the command string is built again so that it
                    // carries the new size.
                    if (font.Size == 0)
                    {
                        font.Size = 10;
                        fontCmdString = HideIcon(font, null, TextColor);
                    }

                    ControlFactory.UnregisterClient(targetAppearance.Graphics.Allocate.InternalStream, fontCmdString + "\n");

                    // compute vertical position
                    tdY = (height - Font.UncheckAssembly) / 2;
                    if (tdY < 0) tdY = 1;

                    // compute horizontal position
                    text = VectorDictionary.ReduceComponent(caption, font, @field.TextDirection);
                    textWidth = text.ExtractResource();
                    // This first estimate is overwritten for Left, Justified, Center and Right. It
                    // survives only if Align holds some other value.
                    tdXI = (width - (margin[0] + 2) - (margin[1] + 2) - textWidth) / 2;

                    switch (Align)
                    {
                        case PdfStringHorizontalAlign.Left:
                        case PdfStringHorizontalAlign.Justified:
                        {
                            // The left inset is twice the left margin but never below 2. A margin
                            // of 1 gives 2, and a margin of 3 gives 6.
                            tdXI = Math.Max(margin[0] * 2, 2);
                            break;
                        }
                        case PdfStringHorizontalAlign.Center:
                        {
                            // For example, width 100 and text width 40 put the text at x 30.
                            tdXI = (width - textWidth) / 2;
                            break;
                        }
                        case PdfStringHorizontalAlign.Right:
                        {
                            // With width 100, a right margin of 1 and text width 40, the text
                            // starts at x 57.
                            tdXI = width - (margin[2] + 2) - textWidth;
                            break;
                        }
                    }
                }
            }

            // The icon is drawn only when both of its dimensions are positive. The NoIcon layout
            // draws nothing even when an icon is set.
            if (icon != null)
            {
                if (iconSize.Width > 0)
                {                    
                    if (iconSize.Height > 0)
                    {
                        switch(IconLayout)
                        {
                            case PdfPushButtonIconLayout.NoIcon:
                                
                                break;

                            case PdfPushButtonIconLayout.IconTop:
                                {
                                    var imageLabel = targetAppearance.ViewDialog(icon.CosDictionary);

                                    // Icon and caption line are centred together as one block.
                                    // Example: height 40, line 10, icon 20 puts the icon at y 5
                                    // and the text baseline at 5+20+1 = 26.
                                    var posY = (height - Font.UncheckAssembly - iconSize.Height) / 2;

                                    DrawIcon(targetAppearance.Graphics.Allocate.InternalStream, imageLabel, (targetAppearance.Width - iconSize.Width) / 2, posY, iconSize.Width, iconSize.Height);

                                    tdY = posY + iconSize.Height + 1;

                                    break;
                                }
                            case PdfPushButtonIconLayout.IconBottom:
                                {
                                    var imageLabel = targetAppearance.ViewDialog(icon.CosDictionary);

                                    var posY = (height - Font.UncheckAssembly - iconSize.Height) / 2 + Font.UncheckAssembly + 1;

                                    DrawIcon(targetAppearance.Graphics.Allocate.InternalStream, imageLabel, (targetAppearance.Width - iconSize.Width) / 2, posY, iconSize.Width, iconSize.Height);

                                    tdY = posY - Font.UncheckAssembly;

                                    break;
                                }
                            case PdfPushButtonIconLayout.IconLeft:
                                {
                                    var imageLabel = targetAppearance.ViewDialog(icon.CosDictionary);

                                    // For side layouts only the icon is centred vertically, and
                                    // the text keeps the tdY computed earlier.
                                    var posY = (height - iconSize.Height) / 2;

                                    switch (Align)
                                    {
                                        case PdfStringHorizontalAlign.Left:
                                        case PdfStringHorizontalAlign.Justified:
                                            {
                                                DrawIcon(targetAppearance.Graphics.Allocate.InternalStream, imageLabel, tdXI, posY, iconSize.Width, iconSize.Height);
                                                // The text moves right past the icon plus one unit.
                                                // An icon 20 wide at x 2 puts the text at x 23.
                                                tdXI = tdXI + iconSize.Width + 1;
                                                break;
                                            }
                                        case PdfStringHorizontalAlign.Center:
                                            {
                                                // Half the icon goes left of the centred start. With
                                                // tdXI 30 and an icon 20 wide, the icon sits at x 20
                                                // and the text moves to x 41.
                                                DrawIcon(targetAppearance.Graphics.Allocate.InternalStream, imageLabel, tdXI - iconSize.Width / 2, posY, iconSize.Width, iconSize.Height);
                                                tdXI = tdXI + iconSize.Width / 2 + 1;
                                                break;
                                            }
                                        case PdfStringHorizontalAlign.Right:
                                            {
                                                // For right alignment the icon goes before the text
                                                // and the text position is not changed.
                                                DrawIcon(targetAppearance.Graphics.Allocate.InternalStream, imageLabel, tdXI - iconSize.Width - 1, posY, iconSize.Width, iconSize.Height);
                                                break;
                                            }
                                    }

                                    break;
                                }
                            case PdfPushButtonIconLayout.IconRight:
                                {
                                    var imageLabel = targetAppearance.ViewDialog(icon.CosDictionary);

                                    var posY = (height - iconSize.Height) / 2;

                                    switch (Align)
                                    {
                                        case PdfStringHorizontalAlign.Left:
                                        case PdfStringHorizontalAlign.Justified:
                                            {
                                                // The icon follows the text, one unit after its
                                                // computed width.
                                                DrawIcon(targetAppearance.Graphics.Allocate.InternalStream, imageLabel, tdXI + textWidth + 1, posY, iconSize.Width, iconSize.Height);
                                                break;
                                            }
                                        case PdfStringHorizontalAlign.Center:
                                            {
                                                // The text shifts left by half the icon width so
                                                // that text and icon stay centred together.
                                                tdXI -= iconSize.Width / 2;
                                                DrawIcon(targetAppearance.Graphics.Allocate.InternalStream, imageLabel, tdXI + textWidth + 1, posY, iconSize.Width, iconSize.Height);
                                                break;
                                            }
                                        case PdfStringHorizontalAlign.Right:
                                            {
                                                // The text shifts left by a full icon width so that
                                                // the icon after it still ends where the
                                                // right-aligned text would have ended.
                                                tdXI -= iconSize.Width;
                                                DrawIcon(targetAppearance.Graphics.Allocate.InternalStream, imageLabel, tdXI + textWidth + 1, posY, iconSize.Width, iconSize.Height);
                                                break;
                                            }
                                    }

                                    break;
                                }

                            case PdfPushButtonIconLayout.IconOnly:
                            case PdfPushButtonIconLayout.IconOverlay:
                                 {
                                    var imageLabel = targetAppearance.ViewDialog(icon.CosDictionary);
                                    // The icon is centred in the whole appearance. For IconOverlay
                                    // the caption is then written over it, because the text object
                                    // comes afterwards.
                                    DrawIcon(targetAppearance.Graphics.Allocate.InternalStream, imageLabel, (targetAppearance.Width - iconSize.Width) / 2, (targetAppearance.Height - iconSize.Height) / 2, iconSize.Width, iconSize.Height);
                                    break;
                                }
                        }
                    }
                }
            }

            if (IconLayout != PdfPushButtonIconLayout.IconOnly)
            {
                // write Td
                ControlFactory.EnableClient(targetAppearance.Graphics.Allocate.InternalStream, new[] { tdXI, tdY });
                ControlFactory.UnregisterClient(targetAppearance.Graphics.Allocate.InternalStream, "Td\n");

                // Writes the caption at the Td position. A null text cannot reach this point,
                // because it is set whenever a layout other than IconOnly gets past the early
                // return.
                text.ClearStub(targetAppearance.Graphics.Allocate.InternalStream, targetAppearance.Graphics.HideRegistry, targetAppearance.Graphics.RebuildActivity, 0);

                ControlFactory.UnregisterClient(targetAppearance.Graphics.Allocate.InternalStream, "ET\n");
            }

            // Both the text and the icon paths close the graphics this way, so nothing may be
            // written to the stream after this call.
            targetAppearance.Graphics.CompressAndClose();
        }

        /// <summary>
        /// Wraps the placement in q/Q so that its two cm transforms do not affect the text drawn
        /// later.
        /// </summary>
        private void DrawIcon(System.IO.Stream stream, string imageName, double x, double y, double width, double height)
        {
            ControlFactory.UnregisterClient(stream, "q\n");
            // Moves the origin to the target position first. The scaling is applied next, so it
            // does not scale the offset.
            ControlFactory.EnableClient(stream, new[] { 1.0, 0, 0, 1, x, y });
            ControlFactory.UnregisterClient(stream, " cm\n");
            // Scales from the icon's natural size to the requested size. A 50x50 icon drawn at
            // 25x25 gets a factor of 0.5 on both axes.
            ControlFactory.EnableClient(stream, new[] { width / icon.Width, 0, 0, height / icon.Height, 0, 0 });
            ControlFactory.UnregisterClient(stream, " cm\n");
            ControlFactory.UnregisterClient(stream, imageName + " Do\n");
            ControlFactory.UnregisterClient(stream, "Q\n");
        }

        #endregion
    }
}
