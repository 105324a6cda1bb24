/*
 * Builds and keeps up to date a push-button widget annotation on top of its underlying COS
 * dictionary. Property setters write their values into the AP and MK sub-dictionaries, creating a
 * sub-dictionary when needed and removing it once it becomes empty. Caption, Icon, IconSize,
 * IconLayout and Align then call PublishPartition(true) to regenerate the normal appearance. When
 * the widget is loaded, ListRegistry reads the existing AP and MK streams back into the cached
 * fields. PublishPartition sizes a fresh normal appearance from the rectangle and rotation and
 * passes it to DrawAppearance. DrawAppearance lays out the caption and icon from IconLayout and
 * Align, and uses DrawIcon to place the icon form.
 */
using System;
using System.IO;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.Android;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents a pushbutton widget annotation. 
    /// </summary>
    public class PdfPushButtonWidget : PdfFieldWidget
    {
        /// <summary>
        /// Cached wrapper for the AP/R stream, kept in step with the dictionary by the
        /// RolloverAppearance setter and by ListRegistry.
        /// </summary>
        private PdfAnnotationAppearance _rolloverAppearance;
        /// <summary>
        /// Cached wrapper for the AP/D stream, kept in step with the dictionary by the
        /// DownAppearance setter and by ListRegistry.
        /// </summary>
        private PdfAnnotationAppearance _downAppearance;
        /// <summary>
        /// Cached icon form whose stream is stored under MK/I; DrawIcon divides by its Width and
        /// Height to compute scale factors.
        /// </summary>
        private PdfFormXObject _icon;
        /// <summary>
        /// Drawn icon size in appearance units; it starts as the icon's own size, and
        /// DrawAppearance draws the icon only when both dimensions are positive.
        /// </summary>
        private PdfSize _iconSize;

        /// <summary>
        /// Intializes new instance of PdfPushButtonWidget class.
        /// </summary>
        public PdfPushButtonWidget() : base() { this.BackgroundColor = PdfRgbColor.LightGray; }

        /// <summary>
        /// Intializes new instance of PdfPushButtonWidget class.
        /// </summary>
        internal PdfPushButtonWidget(PdfCosDictionary cosDictionary, bool rootContainer) : base(cosDictionary, rootContainer) { }

        /// <summary>
        /// Returns associated push button field.
        /// </summary>
        internal PdfPushButtonField PushButtonField { get { return this.Field as PdfPushButtonField; } }

        /// <summary>
        /// Gets or sets an appearance specifying the widget button appearance when the user moves the pointer over this button.
        /// </summary>
        public PdfAnnotationAppearance RolloverAppearance
        {
            get { return _rolloverAppearance; }
            // The reference comparison skips all work when the same instance is assigned again,
            // and the setter does not trigger a redraw because only the normal appearance is
            // generated by this class.
            set
            {
                if (_rolloverAppearance != value)
                {
                    _rolloverAppearance = value;

                    // A non-null value stores its content stream under R, creating the AP
                    // dictionary first if the widget has none.
                    if (_rolloverAppearance != null)
                    {
                        var apDictionary = this.CosDictionary[PdfNames.AP] as PdfCosDictionary;
                        if (apDictionary == null)
                        {
                            apDictionary = new PdfCosDictionary();
                            this.CosDictionary[PdfNames.AP] = apDictionary;
                        }

                        apDictionary[PdfNames.R] = _rolloverAppearance.ContentStreamContainer;
                    }
                    else
                    {
                        // A null value removes the R entry, but only when an AP dictionary already
                        // exists.
                        var apDictionary = this.CosDictionary[PdfNames.AP] as PdfCosDictionary;

                        if (apDictionary != null)
                        {
                            apDictionary[PdfNames.R] = null;

                            // Dropping the now-empty AP dictionary keeps an empty /AP entry out of
                            // the written annotation.
                            if (apDictionary.Count == 0)
                            {
                                this.CosDictionary[PdfNames.AP] = null;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets an appearance specifying the widget button appearance when the mouse button is pressed or held down. 
        /// </summary>
        public PdfAnnotationAppearance DownAppearance
        {
            get { return _downAppearance; }
            // Mirrors RolloverAppearance but uses the D key, so assigning null removes only D and
            // removes AP only when nothing else remains in it.
            set
            {
                if (_downAppearance != value)
                {
                    _downAppearance = value;

                    if (_downAppearance != null)
                    {
                        var apDictionary = this.CosDictionary[PdfNames.AP] as PdfCosDictionary;
                        if (apDictionary == null)
                        {
                            apDictionary = new PdfCosDictionary();
                            this.CosDictionary[PdfNames.AP] = apDictionary;
                        }

                        apDictionary[PdfNames.D] = _downAppearance.ContentStreamContainer;
                    }
                    else
                    {
                        var apDictionary = this.CosDictionary[PdfNames.AP] as PdfCosDictionary;

                        if (apDictionary != null)
                        {
                            apDictionary[PdfNames.D] = null;

                            if (apDictionary.Count == 0)
                            {
                                this.CosDictionary[PdfNames.AP] = null;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets an value indicating how the device will give visual feedback when the user take actions on it.
        /// </summary>
        public PdfPushButtonHighlightMode HighlightMode
        {
            get
            {
                // None is the fallback for a missing entry and for any stored name that matches
                // none of the three compared values.
                PdfPushButtonHighlightMode value = PdfPushButtonHighlightMode.None;

                // NavigateControl returns the empty string when the entry is absent, which then
                // falls through to None.
                var mode = this.CosDictionary.NavigateControl(FunctionResolver.OpenNode(25777), "");

                if (mode == FunctionResolver.OpenNode(79210)) { value = PdfPushButtonHighlightMode.Invert; }
                else if (mode == FunctionResolver.OpenNode(12787)) { value = PdfPushButtonHighlightMode.Outline; }
                else if (mode == FunctionResolver.OpenNode(820)) { value = PdfPushButtonHighlightMode.Push; }

                return value;
            }
            // The stored name is a fixed prefix followed by the first letter of the enum member,
            // so Invert contributes I, Outline O, Push P and None N. No redraw follows this
            // setter.
            set { this.CosDictionary[PdfNames.H] = new PdfCosName(FunctionResolver.OpenNode(131) + value.ToString().Substring(0, 1)); }
        }

        /// <summary>
        /// Gets or sets the text that will be displayed as the caption.
        /// </summary>
        public string Caption
        {
            get
            {
                // The empty string is returned both when there is no MK dictionary and when it has
                // no caption entry.
                string value = "";

                var mkDictionary = this.CosDictionary[PdfNames.MK] as PdfCosDictionary;
                if (mkDictionary != null)
                {
                    value = mkDictionary.NavigateControl(FunctionResolver.OpenNode(16605), "");
                }

                return value;
            }
            set
            {
                // Null and empty captions are treated alike: both clear CA rather than storing an
                // empty string.
                if (!string.IsNullOrEmpty(value))
                {
                    var mkDictionary = this.CosDictionary[PdfNames.MK] as PdfCosDictionary;
                    if (mkDictionary == null)
                    {
                        mkDictionary = new PdfCosDictionary();
                        this.CosDictionary[PdfNames.MK] = mkDictionary;
                    }

                    mkDictionary[PdfNames.CA] = new PdfCosString(value);
                }
                else
                {
                    var mkDictionary = this.CosDictionary[PdfNames.MK] as PdfCosDictionary;

                    if (mkDictionary != null)
                    {
                        mkDictionary[PdfNames.CA] = null;

                        // If the caption was the only MK entry, MK itself is removed.
                        if (mkDictionary.Count == 0)
                        {
                            this.CosDictionary[PdfNames.MK] = null;
                        }
                    }
                }

                // The redraw runs on every assignment, including clearing and assigning the same
                // text.
                PublishPartition(true);
            }
        }

        /// <summary>
        /// Gets of sets the icon that will be display on the button.
        /// </summary>
        public PdfFormXObject Icon
        {
            get { return _icon; }
            set
            {
                if (_icon != value)
                {
                    _icon = value;

                    if (_icon != null)
                    {
                        // The form's own size is adopted only when no size exists yet or the
                        // current size is 0 by 0, so an IconSize set earlier is kept. For example,
                        // a 40 by 40 form with no prior size gets a 40 by 40 IconSize.
                        if (this._iconSize == null || (this._iconSize.Height == 0 && this._iconSize.Width == 0)) { this._iconSize = new PdfSize(Icon.Width, Icon.Height); }

                        var mkDictionary = this.CosDictionary[PdfNames.MK] as PdfCosDictionary;
                        if (mkDictionary == null)
                        {
                            mkDictionary = new PdfCosDictionary();
                            this.CosDictionary[PdfNames.MK] = mkDictionary;
                        }

                        // The icon's content stream is stored under MK/I, creating MK first if
                        // needed.
                        mkDictionary[PdfNames.I] = value.ContentStreamContainer;
                    }
                    else
                    {
                        var mkDictionary = this.CosDictionary[PdfNames.MK] as PdfCosDictionary;

                        if (mkDictionary != null)
                        {
                            mkDictionary[PdfNames.I] = null;

                            if (mkDictionary.Count == 0)
                            {
                                this.CosDictionary[PdfNames.MK] = null;
                            }
                        }
                    }

                    // Redraw happens only when the icon actually changed, because this call is
                    // inside the inequality check.
                    PublishPartition(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the icon width and height.
        /// </summary>
        public PdfSize IconSize
        {
            get { return _iconSize; }
            set
            {
                // Only the cached field changes; the size is not written to the dictionary and is
                // used only while drawing.
                if (_iconSize != value)
                {
                    _iconSize = value;
                    PublishPartition(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the icon layout.
        /// </summary>
        public PdfPushButtonIconLayout IconLayout
        {
            get
            {
                // NoIcon is returned when there is no MK dictionary; otherwise the stored number
                // defaults to 0 and is cast directly to the enum.
                PdfPushButtonIconLayout value = PdfPushButtonIconLayout.NoIcon;

                var mkDictionary = this.CosDictionary[PdfNames.MK] as PdfCosDictionary;
                if (mkDictionary != null)
                {
                    value = (PdfPushButtonIconLayout)mkDictionary.PublishPartition(FunctionResolver.OpenNode(137796), 0);
                }

                return value;
            }
            set
            {
                // The comparison reads the stored value through the getter, so assigning the
                // current layout writes nothing and does not redraw.
                if (IconLayout != value)
                {
                    var mkDictionary = this.CosDictionary[PdfNames.MK] as PdfCosDictionary;
                    if (mkDictionary == null)
                    {
                        mkDictionary = new PdfCosDictionary();
                        this.CosDictionary[PdfNames.MK] = mkDictionary;
                    }

                    // The layout is stored as its integer enum value under TP.
                    mkDictionary[PdfNames.TP] = new PdfCosNumber((int)value);

                    PublishPartition(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text alignment.
        /// </summary>
        public PdfStringHorizontalAlign Align
        {
            // A missing entry defaults to 1 before the cast, and that number is the alignment that
            // gets reported.
            get { return (PdfStringHorizontalAlign)this.CosDictionary.PublishPartition(FunctionResolver.OpenNode(137803), 1); }
            set
            {
                // The setter compares against the stored value, so reassigning the same alignment
                // neither writes Q nor redraws.
                if (value != this.Align)
                {
                    this.CosDictionary[PdfNames.Q] = new PdfCosNumber((int)value);
                    PublishPartition(true);
                }
            }
        }

        /// <summary>
        /// Rebuilds the cached wrappers from a dictionary that was read from a file. It runs the
        /// base processing first, and it only assigns fields without writing to the dictionary or
        /// redrawing.
        /// </summary>
        internal override void ListRegistry()
        {
            base.ListRegistry();

            #region Widget Properties

            var apDictionary = this.CosDictionary[PdfNames.AP] as PdfCosDictionary;

            if (apDictionary != null)
            {
                // Each of N, R and D is wrapped only when it is a stream, so the wrong kind of
                // entry is ignored and the field keeps its current value.
                var nStream = apDictionary[PdfNames.N] as PdfCosStream;
                if (nStream != null)
                {
                    // The normal stream is wrapped into the base class's appearance field, not a
                    // field of this class.
                    this.appearance = new PdfAnnotationAppearance(nStream);
                }

                var rStream = apDictionary[PdfNames.R] as PdfCosStream;
                if (rStream != null)
                {
                    this._rolloverAppearance = new PdfAnnotationAppearance(rStream);
                }

                var dStream = apDictionary[PdfNames.D] as PdfCosStream;
                if (dStream != null)
                {
                    this._downAppearance = new PdfAnnotationAppearance(dStream);
                }
            }

            var mkDictionary = this.CosDictionary[PdfNames.MK] as PdfCosDictionary;

            if (mkDictionary != null)
            {
                var iStream = mkDictionary[PdfNames.I] as PdfCosStream;

                if (iStream != null)
                {
                    this._icon = new PdfFormXObject(iStream);
                    // The icon size is taken from the form only when no size is cached, so unlike
                    // the Icon setter a 0 by 0 size is not replaced here.
                    if (this._iconSize == null) { this._iconSize = new PdfSize(this._icon.Width, this._icon.Height); }
                }
            }

            #endregion
        }

        /// <summary>
        /// Regenerates the normal appearance; the versionCache argument is not read in this body,
        /// and nothing happens when Location.OrderMenuItem is true.
        /// </summary>
        internal override void PublishPartition(bool versionCache)
        {
            if (!this.Location.OrderMenuItem)
            {
                PdfStandardRectangle boundsRect = this.Location;

                int rotation = this.Rotation;
                double width = boundsRect.Width;
                double height = boundsRect.Height;

                // For quarter-turn rotations the box is drawn with width and height swapped, so a
                // 100 by 20 rectangle at rotation 90 gets a 20 by 100 appearance. A rotation of 0
                // or 180 keeps the original dimensions.
                switch (rotation)
                {
                    case +90:
                    case -90:
                    case +270:
                    case -270:
                        double test = width;
                        width = height;
                        height = test;
                        break;
                }

                // A new appearance object is created on each call and replaces the previous normal
                // appearance.
                this.NormalAppearance = new PdfAnnotationAppearance(width, height);
                this.NormalAppearance.Graphics.OrderMenuItem();

                // The matrix returned by PrintDevice is written as the Matrix entry of the
                // appearance stream dictionary that DrawAppearance then draws into.
                PdfCosArray matrix = this.PrintDevice();
                this.appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

                // The state string passed here is compared inside DrawAppearance to pick the flag
                // that goes to RebuildPath.
                this.DrawAppearance(this.appearance, FunctionResolver.OpenNode(15867));
                this.hasStandardAppearance = true;
            }
        }

        /// <summary>
        /// Writes one appearance stream. It prepares it with EnableSymbol, gets four insets from
        /// RebuildPath and passes the inner box to ConnectToolbar, then optionally sets the caption
        /// font resources and text position, draws the icon for the layout, writes the caption, and
        /// finishes with CompressAndClose.
        /// </summary>
        private void DrawAppearance(PdfAnnotationAppearance appearanceItem, string appearanceState)
        {
            double width = appearanceItem.Width;
            double height = appearanceItem.Height;

            EnableSymbol(appearanceItem);

            // The offsets are used as left, bottom, right and top insets. For example, a 100 by 30
            // appearance with all insets of 1 gives an inner box at (1, 1) of size 98 by 28.
            double[] offsets = RebuildPath(appearanceItem, appearanceState == FunctionResolver.OpenNode(23570));

            ActivityContext.ConnectToolbar(appearanceItem.Graphics.NavigateRegistry.InternalStream, offsets[0], offsets[1],
                width - offsets[0] - offsets[2], height - offsets[1] - offsets[3],
                0);

            ActivityContext.FreeConfig(appearanceItem.Graphics.NavigateRegistry.InternalStream);

            string processElement = Caption;

            // Outside IconOnly, a missing Font or an empty caption returns here, which skips icon
            // drawing and the closing CompressAndClose call.
            if (this.IconLayout != PdfPushButtonIconLayout.IconOnly)
            {
                if (this.Font == null || string.IsNullOrEmpty(processElement))
                {
                    return;
                }
            }

            double textY = 0;
            double textX = 0;
            double textWidth = 0;

            ActionSite caption = null;

            // A font set specifically for the appearance takes priority over the field's Font.
            PdfFont processFont = (this.appearanceFont != null) ? this.appearanceFont : this.Font;

            if (processFont != null)
            {
                if (this.IconLayout != PdfPushButtonIconLayout.IconOnly)
                {
                    processFont.FreeConfig(processElement);

                    // The Resources and Font sub-dictionaries are created on demand so the font
                    // can be registered under its ReplacePath name, which the text operators refer
                    // to.
                    PdfCosDictionary resources = appearanceItem.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                    if (resources == null)
                    {
                        resources = new PdfCosDictionary();
                        appearanceItem.ContentStreamContainer[PdfNames.Resources] = resources;
                    }

                    PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
                    if (fonts == null)
                    {
                        fonts = new PdfCosDictionary();
                        resources[PdfNames.Font] = fonts;
                    }

                    fonts[processFont.ReplacePath] = processFont.CosFont;

                    // The ProcSet array is rebuilt and replaced on every draw rather than merged
                    // with any existing one.
                    PdfCosArray procSet = new PdfCosArray();
                    procSet.Add(PdfNames.PDF);
                    procSet.Add(PdfNames.Text);
                    procSet.Add(PdfNames.ImageC);
                    procSet.Add(PdfNames.ImageB);
                    procSet.Add(PdfNames.ImageI);
                    resources[PdfNames.ProcSet] = procSet;

                    ActionDictionary.OpenNode(appearanceItem.Graphics.NavigateRegistry.InternalStream, FunctionResolver.OpenNode(24689));

                    string colorOperator = this.BatchBuildCondition(processFont, null, TextColor);

                    // A font size of 0 is replaced by 10 on the font object itself, and the
                    // operator string is rebuilt so that it carries the new size.
                    if (processFont.Size == 0)
                    {
                        processFont.Size = 10;
                        colorOperator = this.BatchBuildCondition(processFont, null, TextColor);
                    }

                    ActionDictionary.OpenNode(appearanceItem.Graphics.NavigateRegistry.InternalStream, colorOperator + FunctionResolver.OpenNode(24582));

                    // The baseline sits halfway into the height left over after the font's
                    // AttachAspect; for a height of 30 and AttachAspect 10 this gives 10. A
                    // negative result, when the text is taller than the box, is clamped to 1.
                    double padding = (height - this.Font.AttachAspect) / 2d;
                    if (padding < 0)
                    {
                        padding = 1;
                    }

                    caption = ActionSite.SortContext(processElement, processFont, this.field.TextDirection);

                    textWidth = caption.RebuildToolbar();
                    // This centred default is overwritten whenever Align is one of the four
                    // handled values.
                    textX = (width - (offsets[0] + 2) - (offsets[1] + 2) - textWidth) / 2d;

                    switch (this.Align)
                    {
                        case PdfStringHorizontalAlign.Left:
                        case PdfStringHorizontalAlign.Justified:
                            // For Left and Justified, the x position is twice the left inset with
                            // a minimum of 2, so an inset of 1 gives 2 and an inset of 3 gives 6.
                            textX = Math.Max(offsets[0] * 2, 2);
                            break;

                        case PdfStringHorizontalAlign.Center:
                            // For Center, a width of 100 and a text width of 40 give an x position
                            // of 30.
                            textX = (width - textWidth) / 2d;
                            break;

                        case PdfStringHorizontalAlign.Right:
                            // For Right, a width of 100, a right inset of 1 and a text width of 40
                            // give 100 - 3 - 40 = 57.
                            textX = width - (offsets[2] + 2) - textWidth;
                            break;
                    }

                    textY = padding;
                }
            }

            #region Draw Icon

            if (this.Icon != null)
            {
                // A zero or negative icon width or height skips the icon entirely while the
                // caption is still drawn.
                if (this._iconSize.Width > 0)
                {
                    if (this._iconSize.Height > 0)
                    {
                        switch (this.IconLayout)
                        {
                            case PdfPushButtonIconLayout.NoIcon:
                                break;

                            case PdfPushButtonIconLayout.IconTop:
                                string icon1 = appearanceItem.ConnectToolbar(this.Icon.CosDictionary);

                                // For a height of 60, AttachAspect 10 and a 20-unit icon, the icon
                                // y is 15 and the text y is 15 + 20 + 10 + 1 = 46.
                                double iconHeight = (height - this.Font.AttachAspect - _iconSize.Height) / 2d;

                                this.DrawIcon(appearanceItem.Graphics.NavigateRegistry.InternalStream, icon1, (appearanceItem.Width - _iconSize.Width) / 2d, iconHeight, _iconSize.Width, _iconSize.Height);
                                textY = iconHeight + _iconSize.Height + this.Font.AttachAspect + 1;
                                break;

                            case PdfPushButtonIconLayout.IconBottom:
                                string icon2 = appearanceItem.ConnectToolbar(this.Icon.CosDictionary);

                                // With the same numbers, the icon y is 15 + 10 + 1 = 26 and the
                                // text baseline drops to 16.
                                double iconBottom = (height - this.Font.AttachAspect - _iconSize.Height) / 2 + this.Font.AttachAspect + 1;

                                this.DrawIcon(appearanceItem.Graphics.NavigateRegistry.InternalStream, icon2, (appearanceItem.Width - _iconSize.Width) / 2d, iconBottom, _iconSize.Width, _iconSize.Height);
                                textY = iconBottom - this.Font.AttachAspect;
                                break;

                            case PdfPushButtonIconLayout.IconLeft:
                                string icon3 = appearanceItem.ConnectToolbar(this.Icon.CosDictionary);

                                // The icon is centred vertically, and only its horizontal position
                                // depends on Align.
                                double iconLeftY = (height - _iconSize.Height) / 2d;

                                switch (this.Align)
                                {
                                    case PdfStringHorizontalAlign.Left:
                                    case PdfStringHorizontalAlign.Justified:
                                        // Left and Justified put the icon at the computed text
                                        // start and push the text right by the icon width plus 1.
                                        this.DrawIcon(appearanceItem.Graphics.NavigateRegistry.InternalStream, icon3, textX, iconLeftY, _iconSize.Width, _iconSize.Height);
                                        textX = textX + _iconSize.Width + 1;
                                        break;
                                    case PdfStringHorizontalAlign.Center:
                                        // Center splits the icon width, placing the icon half a
                                        // width left of the centred start and moving the text
                                        // right by half a width plus 1.
                                        this.DrawIcon(appearanceItem.Graphics.NavigateRegistry.InternalStream, icon3, textX - _iconSize.Width / 2d, iconLeftY, _iconSize.Width, _iconSize.Height);
                                        textX = textX + _iconSize.Width / 2d + 1;
                                        break;
                                    case PdfStringHorizontalAlign.Right:
                                        // Right places the icon just left of the right-aligned
                                        // text and leaves the text position unchanged.
                                        this.DrawIcon(appearanceItem.Graphics.NavigateRegistry.InternalStream, icon3, textX - _iconSize.Width - 1, iconLeftY, _iconSize.Width, _iconSize.Height);
                                        break;
                                }

                                break;

                            case PdfPushButtonIconLayout.IconRight:
                                string icon4 = appearanceItem.ConnectToolbar(this.Icon.CosDictionary);

                                double iconRightY = (height - _iconSize.Height) / 2d;

                                switch (this.Align)
                                {
                                    case PdfStringHorizontalAlign.Left:
                                    case PdfStringHorizontalAlign.Justified:
                                        // The icon always goes 1 unit past the end of the text;
                                        // for Center and Right the text is first shifted left by
                                        // half or all of the icon width to make room.
                                        this.DrawIcon(appearanceItem.Graphics.NavigateRegistry.InternalStream, icon4, textX + textWidth + 1, iconRightY, _iconSize.Width, _iconSize.Height);
                                        break;
                                    case PdfStringHorizontalAlign.Center:
                                        textX -= _iconSize.Width / 2d;
                                        this.DrawIcon(appearanceItem.Graphics.NavigateRegistry.InternalStream, icon4, textX + textWidth + 1, iconRightY, _iconSize.Width, _iconSize.Height);
                                        break;
                                    case PdfStringHorizontalAlign.Right:
                                        textX -= _iconSize.Width;
                                        this.DrawIcon(appearanceItem.Graphics.NavigateRegistry.InternalStream, icon4, textX + textWidth + 1, iconRightY, _iconSize.Width, _iconSize.Height);
                                        break;
                                }

                                break;

                            case PdfPushButtonIconLayout.IconOnly:
                            case PdfPushButtonIconLayout.IconOverlay:
                                // IconOnly and IconOverlay centre the icon in the whole appearance
                                // without using the insets; for IconOverlay the caption is then
                                // drawn over it.
                                string icon5 = appearanceItem.ConnectToolbar(this.Icon.CosDictionary);

                                this.DrawIcon(appearanceItem.Graphics.NavigateRegistry.InternalStream, icon5, (appearanceItem.Width - _iconSize.Width) / 2d,
                                    (appearanceItem.Height - _iconSize.Height) / 2d, _iconSize.Width, _iconSize.Height);

                                break;
                        }
                    }
                }
            }
            #endregion

            // The caption is written after the icon, starting with the position array, then the
            // text via SplitTextFile, wrapped between two fixed operators.
            if (this.IconLayout != PdfPushButtonIconLayout.IconOnly)
            {
                ActionDictionary.NavigateMenuItem(appearanceItem.Graphics.NavigateRegistry.InternalStream, new double[] { textX, textY });
                ActionDictionary.OpenNode(appearanceItem.Graphics.NavigateRegistry.InternalStream, FunctionResolver.OpenNode(24737));

                caption.SplitTextFile(appearanceItem.Graphics.NavigateRegistry.InternalStream, appearanceItem.Graphics.QuoteSolution, appearanceItem.Graphics.ExtractDisk, 0);
                ActionDictionary.OpenNode(appearanceItem.Graphics.NavigateRegistry.InternalStream, FunctionResolver.OpenNode(24751));
            }

            // This closes and compresses the appearance stream; any later writes must go into a
            // new appearance.
            appearanceItem.Graphics.CompressAndClose();
        }

        /// <summary>
        /// Writes the operators that place the named form: a translation array for (x, y), a scale
        /// array of requested size over the form's natural size, and then the invocation of
        /// iconName. For example, a 40 by 40 form drawn at 20 by 20 gets scale factors of 0.5.
        /// </summary>
        private void DrawIcon(Stream stream, string iconName, double x, double y, double width, double height)
        {
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24539));
            ActionDictionary.NavigateMenuItem(stream, new double[] { 1, 0, 0, 1, x, y });
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24303));
            ActionDictionary.NavigateMenuItem(stream, new double[] { width / _icon.Width, 0, 0, height / _icon.Height, 0, 0 });
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24303));
            ActionDictionary.OpenNode(stream, iconName + FunctionResolver.OpenNode(24312));
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24321));
        }
    }
}
