/*
 * Keeps a push-button widget's annotation entries in step with its properties: the /AP streams for
 * the normal, rollover and down states, the /MK caption, icon and layout entries, and the /H and
 * /Q keys. Setters write straight into the annotation dictionary. They create /AP or /MK when
 * needed and remove either one once it is left empty, and most of them then call
 * GenerateAppearance. GetExistingAppearance fills the cached fields from an already loaded
 * dictionary without going through those setters. GenerateAppearance sizes a fresh normal
 * appearance from the rectangle and rotation, and DrawAppearance paints background, border, clip,
 * icon and caption into it.
 */
namespace MivaFen.Forms
{
    public class PdfPushButtonWidget : PdfFieldWidget
    {
        /// <summary>
        /// Cached wrapper of the /AP /R stream, kept matched to the dictionary by its setter and by
        /// GetExistingAppearance.
        /// </summary>
        private MivaFen.Annotations.PdfAnnotationAppearance rolloverAppearance;

        /// <summary>
        /// Cached wrapper of the /AP /D stream, kept in step the same way as the rollover one.
        /// </summary>
        private MivaFen.Annotations.PdfAnnotationAppearance downAppearance;

        /// <summary>
        /// Icon form stored under /MK /I and drawn by DrawAppearance according to IconLayout.
        /// </summary>
        private MivaFen.Graphics.PdfFormXObject icon;

        /// <summary>
        /// Size the icon is drawn at, which can differ from the form's own size. It is taken from
        /// the icon when unset or zero by zero, and overwritten from the icon on load.
        /// </summary>
        private MivaFen.Graphics.PdfSize iconSize;

		public PdfPushButtonWidget()
        {
        }

        internal PdfPushButtonWidget(Core.Cos.PdfCosDictionary dictionary) : base(dictionary) { }

        /// <summary>
        /// Null when the parent field is absent or is not a push-button field.
        /// </summary>
        internal PdfPushButtonField PushButtonField
        {
            get
            {
                return Field as PdfPushButtonField;
            }
        }

        public MivaFen.Annotations.PdfAnnotationAppearance RolloverAppearance
        {
            get
            {
                return this.rolloverAppearance;
            }

            set
            {
                // Assigning the same instance again writes nothing. No appearance is regenerated
                // for the rollover state here.
                if (this.rolloverAppearance != value)
                {
                    this.rolloverAppearance = value;

                    // A non-null value is stored under /AP /R, and /AP is created first when it is
                    // missing.
                    if (this.rolloverAppearance != null)
                    {
                        var ap = this.CosAnnotation[Core.PdfNames.AP] as Core.Cos.PdfCosDictionary;

                        if (ap == null)
                        {
                            ap = new Core.Cos.PdfCosDictionary();
                            this.CosAnnotation[Core.PdfNames.AP] = ap;
                        }

                        ap[Core.PdfNames.R] = this.rolloverAppearance.ContentStreamContainer;
                    }
                    else
                    {
                        // Null removes /R, and /AP itself is removed if that leaves it empty, so
                        // no empty dictionary stays behind.
                        var ap = this.CosAnnotation[Core.PdfNames.AP] as Core.Cos.PdfCosDictionary;

                        if (ap != null)
                        {
                            ap[Core.PdfNames.R] = null;
                            if (ap.Count == 0)
                            {
                                this.CosAnnotation[Core.PdfNames.AP] = null;
                            }
                        }
                    }
                }
            }
        }

        public MivaFen.Annotations.PdfAnnotationAppearance DownAppearance
        {
            get
            {
                return this.downAppearance;
            }

            set
            {
                // Same pattern as the rollover setter, keyed on /D instead of /R.
                if (this.downAppearance != value)
                {
                    this.downAppearance = value;

                    if (this.downAppearance != null)
                    {
                        var ap = this.CosAnnotation[Core.PdfNames.AP] as Core.Cos.PdfCosDictionary;

                        if (ap == null)
                        {
                            ap = new Core.Cos.PdfCosDictionary();
                            this.CosAnnotation[Core.PdfNames.AP] = ap;
                        }

                        ap[Core.PdfNames.D] = this.downAppearance.ContentStreamContainer;
                    }
                    else
                    {
                        var ap = this.CosAnnotation[Core.PdfNames.AP] as Core.Cos.PdfCosDictionary;

                        if (ap != null)
                        {
                            ap[Core.PdfNames.D] = null;
                            if (ap.Count == 0)
                            {
                                this.CosAnnotation[Core.PdfNames.AP] = null;
                            }
                        }
                    }
                }
            }
        }

        public PdfPushButtonHighlightMode HighlightMode
        {
            get
            {
                // The getter maps only /I, /O and /P; any other name, or a missing /H, reads as
                // None.
                var mode = PdfPushButtonHighlightMode.None;

                var highlight = this.CosAnnotation.GetKeyValueAsString("/H", "");

                switch (highlight)
                {
                    case "/I":
                        mode = PdfPushButtonHighlightMode.Invert;
                        break;
                    case "/O":
                        mode = PdfPushButtonHighlightMode.Outline;
                        break;
                    case "/P":
                        mode = PdfPushButtonHighlightMode.Push;
                        break;
                }

                return mode;
            }

            set
            {
                // Writes a slash plus the first letter of the enum name, so Push becomes /P and
                // None becomes /N, which the getter reads back as None through its default.
                this.CosAnnotation[Core.PdfNames.H] = new Core.Cos.PdfCosName("/" + value.ToString().Substring(0, 1));
            }
        }

        public string Caption
        {
            get
            {
                var caption = "";

                // Without /MK the caption reads as empty.
                var mk = this.CosAnnotation[Core.PdfNames.MK] as Core.Cos.PdfCosDictionary;

                if (mk != null)
                {
                    caption = mk.GetKeyValueAsString("/CA", "");
                }

                return caption;
            }

            set
            {
                // Null and empty captions both remove /CA, and /MK is dropped if nothing else is
                // left in it.
                if ((!string.IsNullOrEmpty(value)))
                {
                    var mk = this.CosAnnotation[Core.PdfNames.MK] as Core.Cos.PdfCosDictionary;

                    if (mk == null)
                    {
                        mk = new Core.Cos.PdfCosDictionary();
                        this.CosAnnotation[Core.PdfNames.MK] = mk;
                    }

                    mk[Core.PdfNames.CA] = new Core.Cos.PdfCosString(value);
                }
                else
                {
                    var mk = this.CosAnnotation[Core.PdfNames.MK] as Core.Cos.PdfCosDictionary;

                    if (mk != null)
                    {
                        mk[Core.PdfNames.CA] = null;
                        if (mk.Count == 0)
                        {
                            this.CosAnnotation[Core.PdfNames.MK] = null;
                        }
                    }
                }

                // Regenerates on every assignment, even when the caption is unchanged.
                GenerateAppearance();
            }
        }

        public MivaFen.Graphics.PdfFormXObject Icon
        {
            get
            {
                return this.icon;
            }

            set
            {
                if (this.icon != value)
                {
                    this.icon = value;

                    if (this.icon != null)
                    {
                        // && binds tighter than ||, so this fires for a null size or for one whose
                        // height and width are both zero. A size set earlier through IconSize is
                        // kept, so the icon can be drawn scaled.
                        if (this.iconSize == null || this.iconSize.Height == 0 && this.iconSize.Width == 0)
                        {
                            this.iconSize = new Graphics.PdfSize(this.icon.Width, this.icon.Height);
                        }

                        var mk = this.CosAnnotation[Core.PdfNames.MK] as Core.Cos.PdfCosDictionary;

                        if (mk == null)
                        {
                            mk = new Core.Cos.PdfCosDictionary();
                            this.CosAnnotation[Core.PdfNames.MK] = mk;
                        }

                        mk[Core.PdfNames.I] = value.ContentStreamContainer;
                    }
                    else
                    {
                        // Clearing the icon removes /MK /I but leaves iconSize as it was.
                        var mk = this.CosAnnotation[Core.PdfNames.MK] as Core.Cos.PdfCosDictionary;

                        if (mk != null)
                        {
                            mk[Core.PdfNames.I] = null;
                            if (mk.Count == 0)
                            {
                                this.CosAnnotation[Core.PdfNames.MK] = null;
                            }
                        }
                    }

                    GenerateAppearance();
                }
            }
        }

        public MivaFen.Graphics.PdfSize IconSize
        {
            get
            {
                return this.iconSize;
            }

            set
            {
                if (this.iconSize != value)
                {
                    this.iconSize = value;
                    GenerateAppearance();
                }
            }
        }

        public PdfPushButtonIconLayout IconLayout
        {
            get
            {
                var layout = PdfPushButtonIconLayout.NoIcon;

                var mk = this.CosAnnotation[Core.PdfNames.MK] as Core.Cos.PdfCosDictionary;

                if (mk != null)
                {
                    // The /TP integer is cast to the enum without a range check. A missing /TP
                    // gives the enum value 0, and a missing /MK gives NoIcon.
                    layout = (PdfPushButtonIconLayout)mk.GetKeyValueAsInteger("/TP", 0);
                }

                return layout;
            }

            set
            {
                // Compares with the value read from /MK, so assigning the current layout neither
                // writes /TP nor redraws.
                if (this.IconLayout != value)
                {
                    var mk = this.CosAnnotation[Core.PdfNames.MK] as Core.Cos.PdfCosDictionary;

                    if (mk == null)
                    {
                        mk = new Core.Cos.PdfCosDictionary();
                        this.CosAnnotation[Core.PdfNames.MK] = mk;
                    }

                    mk[Core.PdfNames.TP] = new Core.Cos.PdfCosNumber((int)value);
                    GenerateAppearance();
                }
            }
        }

        public MivaFen.Graphics.PdfStringHorizontalAlign Align
        {
            get
            {
                // /Q defaults to 1 when absent and is cast to the alignment enum.
                return (MivaFen.Graphics.PdfStringHorizontalAlign)this.CosAnnotation.GetKeyValueAsInteger("/Q", 1);
            }

            set
            {
                // Only a changed value writes /Q and regenerates the appearance.
                if (value != Align)
                {
                    this.CosAnnotation[Core.PdfNames.Q] = new Core.Cos.PdfCosNumber((int)value);
                    GenerateAppearance();
                }
            }
        }

        /// <summary>
        /// Rebuilds the cached fields from an existing annotation after the base class has loaded
        /// its part. The fields are assigned directly, so nothing is written back and nothing is
        /// redrawn. Only stream values are taken; any other object type under /N, /R, /D or /MK /I
        /// is ignored.
        /// </summary>
        internal override void GetExistingAppearance()
        {
            base.GetExistingAppearance();

            var ap = this.CosAnnotation[Core.PdfNames.AP] as Core.Cos.PdfCosDictionary;

            if (ap != null)
            {
                if (ap[Core.PdfNames.N] is Core.Cos.PdfCosStream n)
                {
                    this.appearance = new Annotations.PdfAnnotationAppearance(n);
                }

                if (ap[Core.PdfNames.R] is Core.Cos.PdfCosStream r)
                {
                    this.rolloverAppearance = new Annotations.PdfAnnotationAppearance(r);
                }

                if (ap[Core.PdfNames.D] is Core.Cos.PdfCosStream d)
                {
                    this.downAppearance = new Annotations.PdfAnnotationAppearance(d);
                }
            }

            var mk = this.CosAnnotation[Core.PdfNames.MK] as Core.Cos.PdfCosDictionary;

            if (mk != null)
            {
                if (mk[Core.PdfNames.I] is Core.Cos.PdfCosStream i)
                {
                    this.icon = new Graphics.PdfFormXObject(i);
                    // A loaded icon always resets iconSize to the icon's own size, replacing any
                    // earlier value.
                    this.iconSize = new Graphics.PdfSize(this.icon.Width, this.icon.Height);
                }
            }
        }

        /// <summary>
        /// Rebuilds only the normal state; the rollover and down streams are left untouched. An
        /// empty rectangle leaves the existing appearance as it is.
        /// </summary>
        internal override void GenerateAppearance()
        {
            if (this.StandardRectangle.IsEmpty)
            {
                return;
            }

            Graphics.PdfStandardRectangle r = this.StandardRectangle;

            var rotation = this.Rotation;
            var width = r.Width;
            var height = r.Height;

            // For quarter-turn rotations the appearance box swaps width and height, so a 100 x 20
            // field rotated 90 gets a 20 x 100 appearance. The matrix from GetRotationMatrix is then
            // stored on the stream.
            switch (rotation)
            {
                case 90:
                case 270:
                case -90:
                case -270:
                    {
                        var h = width;
                        width = height;
                        height = h;
                        break;
                    }
            }

            // A new appearance replaces the previous normal one on each call, and its content is
            // cleared before drawing starts.
            NormalAppearance = new Annotations.PdfAnnotationAppearance(width, height);
            NormalAppearance.Graphics.ClearContent();

            var mat = GetRotationMatrix();

            // The matrix goes onto the stream held in the appearance field, which DrawAppearance
            // then paints as the /N state.
            this.appearance.ContentStreamContainer[Core.PdfNames.Matrix] = mat;

            DrawAppearance(appearance, "/N");
        }

        /// <summary>
        /// Paints one stream in this order: background, border, a clip to the inner rectangle, then
        /// icon and caption text, and finally compresses and closes it. Width and height come from
        /// the target, so they already carry the rotation swap.
        /// </summary>
        private void DrawAppearance(Annotations.PdfAnnotationAppearance target, string appearanceState)
        {
            var width = target.Width;
            var height = target.Height;

            CreateBackgroundAppearance(target);

            // The down state gets its own offsets from AddBorder.
            var vec = AddBorder(target, appearanceState == "/D");

            // vec holds the border insets, used as left, bottom, right and top. A 100 x 20 box
            // with all insets at 1 gives a 98 x 18 clip starting at (1, 1).
            NetCore.ContentOperatorWriter.Rectangle(target.Graphics.ContentStream.InternalStream, vec[0], vec[1], width - vec[0] - vec[2], height - vec[1] - vec[3], 0);
            NetCore.ContentOperatorWriter.Clip(target.Graphics.ContentStream.InternalStream);

            var caption = Caption;

            // Without a field font or a caption, no text is written; an icon, if any, is drawn
            // centred.
            if (Font == null || string.IsNullOrEmpty(caption))
            {
                if (this.icon != null && IconLayout != PdfPushButtonIconLayout.NoIcon && this.iconSize.Width > 0 && this.iconSize.Height > 0)
                {
                    target.Graphics.DrawFormXObject(this.icon, (target.Width - this.iconSize.Width) / 2, (target.Height - this.iconSize.Height) / 2, this.iconSize.Width, this.iconSize.Height);
                }

                target.Graphics.CompressAndClose();
                return;
            }

            // An appearance font takes precedence for the written text, while the positions below
            // are measured with the field Font.
            var font = this.appearanceFont != null ? this.appearanceFont : this.Font;

            font.CollectText(caption);

            var resDic = target.ContentStreamContainer[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary;

            if (resDic == null)
            {
                resDic = new Core.Cos.PdfCosDictionary();
                target.ContentStreamContainer[Core.PdfNames.Resources] = resDic;
            }

            var fontDic = resDic[Core.PdfNames.Font] as Core.Cos.PdfCosDictionary;

            if (fontDic == null)
            {
                fontDic = new Core.Cos.PdfCosDictionary();
                resDic[Core.PdfNames.Font] = fontDic;
            }

            // Registers the font in the stream's /Font resources under its trimmed base-font name,
            // replacing any entry already under that key.
            fontDic[font.TrimmedBaseFont] = font.FontDictionary;

            var ps = new Core.Cos.PdfCosArray();
            ps.Add(Core.PdfNames.PDF);
            ps.Add(Core.PdfNames.Text);
            ps.Add(Core.PdfNames.ImageC);
            ps.Add(Core.PdfNames.ImageB);
            ps.Add(Core.PdfNames.ImageI);

            // The same fixed ProcSet array is written on every draw.
            resDic[Core.PdfNames.ProcSet] = ps;

            NetCore.ContentStreamWriter.WriteText(target.Graphics.ContentStream.InternalStream, "BT\n");

            var tChars = CreateDAContent(font, this.TextColor);

            // A size of 0 is replaced with 10 on the font object itself, and the DA operators are
            // rebuilt to carry it. The new size stays on the font for later draws.
            if (font.Size == 0)
            {
                font.Size = 10;
                tChars = CreateDAContent(font, TextColor);
            }

            NetCore.ContentStreamWriter.WriteText(target.Graphics.ContentStream.InternalStream, tChars + "\n");

            // Centres the cap height vertically: a height of 20 with a cap height of 7 gives 6.5.
            // A cap height taller than the box would give a negative value, which is raised to 1.
            var tY = ((height - Font.CapHeight) / 2.0);

            if (tY < 0)
            {
                tY = 1;
            }

            // This value, centred between the borders, remains only for alignments not listed
            // below; each listed alignment overwrites it.
            var tX = (width - (vec[0] + 2) - (vec[1] + 2) - Font.CalculateTextWidth(caption)) / 2.0;

            switch (Align)
            {
                case MivaFen.Graphics.PdfStringHorizontalAlign.Left:
                case MivaFen.Graphics.PdfStringHorizontalAlign.Justified:
                    // Left and justified start at twice the left inset but never below 2: an inset
                    // of 1 gives 2, and an inset of 3 gives 6.
                    tX = System.Math.Max(vec[0] * 2.0, 2.0);
                    break;

                case MivaFen.Graphics.PdfStringHorizontalAlign.Center:
                    // Center ignores the borders: a width of 100 and a text width of 40 give 30.
                    tX = (width - Font.CalculateTextWidth(caption)) / 2.0;
                    break;

                case MivaFen.Graphics.PdfStringHorizontalAlign.Right:
                    // Right keeps 2 units plus the right inset clear: a width of 100, an inset of
                    // 1 and a text width of 40 give 57.
                    tX = width - (vec[2] + 2) - Font.CalculateTextWidth(caption);
                    break;
            }

            // The icon is placed only when it exists and both sides of iconSize are positive;
            // NoIcon and unlisted layouts draw no icon here.
            if (this.icon != null)
            {
                if (this.iconSize.Width > 0)
                {
                    if (this.iconSize.Height > 0)
                    {
                        switch (IconLayout)
                        {
                            case PdfPushButtonIconLayout.IconTop:
                                {
                                    // Icon and text are centred together, with the text starting 1
                                    // unit above the icon's top edge. A height of 40, a cap height
                                    // of 7 and an icon height of 20 give iconY 6.5 and tY 27.5.
                                    var iconY = ((height - Font.CapHeight - this.iconSize.Height) / 2.0);

                                    target.Graphics.DrawFormXObject(this.icon, (target.Width - this.iconSize.Width) / 2, iconY, this.iconSize.Width, this.iconSize.Height);

                                    tY = iconY + this.iconSize.Height + 1;
                                    break;
                                }

                            case PdfPushButtonIconLayout.IconBottom:
                                {
                                    // The icon moves up by the cap height plus 1 and the text sits
                                    // below it: with the same numbers, iconY is 14.5 and tY is
                                    // 7.5.
                                    var iconY = ((height - Font.CapHeight - this.iconSize.Height) / 2.0) + Font.CapHeight + 1;

                                    target.Graphics.DrawFormXObject(this.icon, (target.Width - this.iconSize.Width) / 2, iconY, this.iconSize.Width, this.iconSize.Height);
                                    tY = iconY - Font.CapHeight;
                                    break;
                                }

                            case PdfPushButtonIconLayout.IconLeft:
                                {
                                    // The icon is centred vertically and put before the text, and
                                    // tX is moved so the caption follows it. For Right, the icon
                                    // ends 1 unit left of tX and tX stays where it is.
                                    var imY = ((height - this.iconSize.Height) / 2.0);

                                    switch (Align)
                                    {
                                        case Graphics.PdfStringHorizontalAlign.Left:
                                        case Graphics.PdfStringHorizontalAlign.Justified:
                                            {
                                                target.Graphics.DrawFormXObject(this.icon, tX, imY, this.iconSize.Width, this.iconSize.Height);
                                                tX = tX + this.iconSize.Width + 1;
                                                break;
                                            }

                                        case Graphics.PdfStringHorizontalAlign.Center:
                                            {
                                                // The icon width is split around tX: an icon 20 wide
                                                // with tX 30 puts the icon at 20 and the text at 41.
                                                target.Graphics.DrawFormXObject(this.icon, tX - (this.iconSize.Width / 2), imY, this.iconSize.Width, this.iconSize.Height);
                                                tX = tX + (this.iconSize.Width / 2) + 1;
                                                break;
                                            }

                                        case Graphics.PdfStringHorizontalAlign.Right:
                                            {
                                                target.Graphics.DrawFormXObject(this.icon, tX - this.iconSize.Width - 1, imY, this.iconSize.Width, this.iconSize.Height);
                                                break;
                                            }
                                    }
                                    break;
                                }

                            case PdfPushButtonIconLayout.IconRight:
                                {
                                    // The icon goes 1 unit after the caption's measured end.
                                    // Center and Right first move the text left by half or all of
                                    // the icon width.
                                    var iconY = ((height - this.iconSize.Height) / 2.0);

                                    switch (Align)
                                    {
                                        case Graphics.PdfStringHorizontalAlign.Left:
                                        case Graphics.PdfStringHorizontalAlign.Justified:
                                            target.Graphics.DrawFormXObject(this.icon, tX + Font.CalculateTextWidth(caption) + 1, iconY, this.iconSize.Width, this.iconSize.Height);
                                            break;

                                        case Graphics.PdfStringHorizontalAlign.Center:
                                            {
                                                tX -= (this.iconSize.Width / 2.0);
                                                target.Graphics.DrawFormXObject(this.icon, tX + Font.CalculateTextWidth(caption) + 1, iconY, this.iconSize.Width, this.iconSize.Height);
                                                break;
                                            }

                                        case Graphics.PdfStringHorizontalAlign.Right:
                                            {
                                                tX -= this.iconSize.Width;
                                                target.Graphics.DrawFormXObject(this.icon, tX + Font.CalculateTextWidth(caption) + 1, iconY, this.iconSize.Width, this.iconSize.Height);
                                                break;
                                            }
                                    }
                                    break;
                                }

                            case PdfPushButtonIconLayout.IconOnly:
                            case PdfPushButtonIconLayout.IconOverlay:
                                // Both layouts centre the icon in the full target; IconOverlay
                                // then writes the caption on top of it.
                                target.Graphics.DrawFormXObject(this.icon, (target.Width - this.iconSize.Width) / 2, (target.Height - this.iconSize.Height) / 2, this.iconSize.Width, this.iconSize.Height);
                                break;
                        }
                    }
                }
            }

            // IconOnly skips the caption text; BT was already written above and ET follows.
            if (IconLayout != PdfPushButtonIconLayout.IconOnly)
            {
                NetCore.ContentStreamWriter.WriteNumbers(target.Graphics.ContentStream.InternalStream, new[] { tX, tY });
                NetCore.ContentStreamWriter.WriteText(target.Graphics.ContentStream.InternalStream, "Td\n");

                // The second argument to EncodeText is false for the caption bytes written between
                // Td and Tj.
                var b = font.EncodeText(caption, false);

                target.Graphics.ContentStream.InternalStream.Write(b, 0, b.Length);

                NetCore.ContentStreamWriter.WriteText(target.Graphics.ContentStream.InternalStream, " Tj\n");
            }

            // ET closes the text object opened before the DA operators, on both the caption path
            // and the IconOnly path.
            NetCore.ContentStreamWriter.WriteText(target.Graphics.ContentStream.InternalStream, "ET\n");

            target.Graphics.CompressAndClose();
        }
    }
}
