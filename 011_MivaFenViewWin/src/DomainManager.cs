/*
 * Tracks which of eight resize handles around a rectangle are enabled, using the bitmask in
 * lockToken. It finds which enabled handle a point falls in and paints the rectangle with its
 * handles. AttachBuilder is the single source of handle geometry: DisconnectImage (hit testing)
 * and IncreaseTemplate (painting) both call it, so the handles that are hit and the handles that
 * are drawn always match. Drawing each handle is delegated to the virtual ClearDirectory
 * overloads, which do nothing in this base. ConnectBookmark picks the concrete subclass from a
 * ResizeHandleStyle.
 */
namespace MivaFen.View.Win
{
    using System.Drawing;

    /// <summary>
    /// Base for the handle styles created in ConnectBookmark; subclasses supply the handle drawing
    /// through ClearDirectory.
    /// </summary>
    internal class DomainManager
    {
        /// <summary>
        /// Side length in pixels of every handle square built by AttachBuilder; the handleSize
        /// given to the constructor is not used for this.
        /// </summary>
        internal const int valuesCount = 12;
        /// <summary>
        /// The eight constants from here down to parentHandler are single-bit flags tested against
        /// lockToken, one per handle: 128 top-left, 64 top-middle, 32 top-right, 16 right-middle, 8
        /// bottom-right, 4 bottom-middle, 2 bottom-left, 1 left-middle (clockwise from top-left).
        /// </summary>
        internal const int handlerCollection = 128;
        internal const int userDataLength = 64;
        internal const int keywordsID = 32;
        internal const int lastCaption = 16;
        internal const int lineAvailable = 8;
        internal const int nextMessage = 4;
        internal const int captionLength = 2;
        internal const int parentHandler = 1;
        /// <summary>
        /// All eight flag bits set, so this mask enables every handle.
        /// </summary>
        internal const int rootQuery = 255;
        protected int lockToken;  //Bitmask
        /// <summary>
        /// Fixed at 6, half of the 12-pixel handle size; it centres the middle handles on an edge's
        /// midpoint and is the margin IncreaseTemplate inflates by.
        /// </summary>
        protected int reasonInitialized;
        /// <summary>
        /// Keeps the handleSize passed to the constructor; AttachBuilder does not read it.
        /// </summary>
        protected int previousId;

        internal DomainManager(int handleFlags, int handleSize)
        {
            this.lockToken = handleFlags;
            this.previousId = handleSize;
            this.reasonInitialized = 6;
        }

        /// <summary>
        /// Raw flag mask; a new value takes effect on the next hit test or paint, and 0 makes
        /// IncreaseTemplate draw the plain rectangle with no handles.
        /// </summary>
        internal int QuoteMethod
        {
            get { return this.lockToken; }
            set { this.lockToken = value; }
        }

        /// <summary>
        /// Each of the eight flag properties is true only when its own bit is set; e.g. a mask of
        /// 129 (128 + 1) makes only ResolveSelection and ToggleReference true.
        /// </summary>
        internal bool ResolveSelection
        {
            get { return (this.lockToken & DomainManager.handlerCollection) == DomainManager.handlerCollection; }
        }

        internal bool ClearTemplate
        {
            get { return (this.lockToken & DomainManager.userDataLength) == DomainManager.userDataLength; }
        }

        internal bool RemoveXmlFile
        {
            get { return (this.lockToken & DomainManager.keywordsID) == DomainManager.keywordsID; }
        }

        internal bool GenerateStore
        {
            get { return (this.lockToken & DomainManager.lastCaption) == DomainManager.lastCaption; }
        }

        internal bool NavigateComponent
        {
            get { return (this.lockToken & DomainManager.lineAvailable) == DomainManager.lineAvailable; }
        }

        internal bool SelectDisk
        {
            get { return (this.lockToken & DomainManager.nextMessage) == DomainManager.nextMessage; }
        }

        internal bool FreeView
        {
            get { return (this.lockToken & DomainManager.captionLength) == DomainManager.captionLength; }
        }

        internal bool ToggleReference
        {
            get { return (this.lockToken & DomainManager.parentHandler) == DomainManager.parentHandler; }
        }

        /// <summary>
        /// Builds a new brush for the handles, so IncreaseTemplate can dispose it without touching
        /// appearance.Fill. An outline colour takes priority over the fill colour, and gray is used
        /// when the appearance has neither.
        /// </summary>
        internal SolidBrush SaveIcon(PathVisualAppearance appearance)
        {
            SolidBrush handleColor = appearance.Fill;
            if (handleColor != null)
            {
                // FromArgb with three components gives an opaque colour, so any transparency in
                // the fill is dropped.
                handleColor = new SolidBrush(Color.FromArgb(handleColor.Color.R, handleColor.Color.G, handleColor.Color.B));
            }

            if (appearance.Outline != null)
            {
                Color outlineColor = appearance.Outline.Color;
                // Blends the outline colour about 25% toward white, per channel: 255 * (1 -
                // factor) + channel * factor, truncated by the byte cast; a black outline gives
                // roughly 191 on each channel.
                double factor = 0.25098039215686274;
                double negFactor = 1 - factor;
                byte red = (byte)(255 * negFactor + outlineColor.R * factor);
                byte green = (byte)(255 * negFactor + outlineColor.G * factor);
                byte blue = (byte)(255 * negFactor + outlineColor.B * factor);
                handleColor = new SolidBrush(Color.FromArgb(red, green, blue));
            }

            if (handleColor == null)
            {
                handleColor = new SolidBrush(Color.Gray);
            }

            return handleColor;
        }

        /// <summary>
        /// Returns the position of the first enabled handle whose square contains (x, y), or
        /// ConnectionSerializer.valuesCount when no handle is hit. The point must be in the same
        /// coordinates as outline.
        /// </summary>
        internal virtual ConnectionSerializer DisconnectImage(int x, int y, Rectangle outline)
        {
            int outlineX = outline.Left;
            int outlineY = outline.Top;
            int outlineWidth = outline.Width;
            int outlineHeight = outline.Height;


            int halfHandleHeight = this.previousId / 2;

            ConnectionSerializer[] positions =
                new ConnectionSerializer[] { ConnectionSerializer.captionLength, ConnectionSerializer.lineAvailable, ConnectionSerializer.parentHandler, ConnectionSerializer.lastCaption, ConnectionSerializer.lockToken, ConnectionSerializer.nextMessage, ConnectionSerializer.rootQuery, ConnectionSerializer.keywordsID };

            System.Collections.Generic.List<Rectangle[]> handleRectangles = new System.Collections.Generic.List<Rectangle[]>();
            System.Collections.Generic.List<int> indexes = new System.Collections.Generic.List<int>();

            Rectangle[] rectangles = null;

            // Handles are checked in flag order 128 down to 1, so if two squares overlapped, the
            // earlier flag would win.
            if (this.ResolveSelection)
            {
                rectangles = this.AttachBuilder(outline, ConnectionSerializer.captionLength);
                handleRectangles.Add(rectangles);
                indexes.Add(0);
            }

            if (this.ClearTemplate)
            {
                rectangles = this.AttachBuilder(outline, ConnectionSerializer.lineAvailable);
                handleRectangles.Add(rectangles);
                indexes.Add(1);
            }

            if (this.RemoveXmlFile)
            {
                rectangles = this.AttachBuilder(outline, ConnectionSerializer.parentHandler);
                handleRectangles.Add(rectangles);
                indexes.Add(2);
            }

            if (this.GenerateStore)
            {
                rectangles = this.AttachBuilder(outline, ConnectionSerializer.lastCaption);
                handleRectangles.Add(rectangles);
                indexes.Add(3);
            }

            if (this.NavigateComponent)
            {
                rectangles = this.AttachBuilder(outline, ConnectionSerializer.lockToken);
                handleRectangles.Add(rectangles);
                indexes.Add(4);
            }

            if (this.SelectDisk)
            {
                rectangles = this.AttachBuilder(outline, ConnectionSerializer.nextMessage);
                handleRectangles.Add(rectangles);
                indexes.Add(5);
            }

            if (this.FreeView)
            {
                rectangles = this.AttachBuilder(outline, ConnectionSerializer.rootQuery);
                handleRectangles.Add(rectangles);
                indexes.Add(6);
            }


            if (this.ToggleReference)
            {
                rectangles = this.AttachBuilder(outline, ConnectionSerializer.keywordsID);
                handleRectangles.Add(rectangles);
                indexes.Add(7);
            }

            // rectangles stays null only when no flag bit is set, which skips the search when
            // there are no handles.
            if (rectangles != null)
            {
                for (int i = 0; i < handleRectangles.Count; i++)
                {
                    rectangles = handleRectangles[i];
                    for (int j = 0; j < rectangles.Length; j++)
                    {
                        // Rectangle.Contains includes the left and top edges and excludes the
                        // right and bottom, so a 12-pixel square covers X to X+11.
                        if (rectangles[j].Contains(x, y))
                        {
                            // indexes[i] records which of the eight checks produced list entry i,
                            // and positions lists the same members in that order, so this returns
                            // exactly the position that entry was built from.
                            return positions[indexes[i]];
                        }
                    }
                }
            }

            return ConnectionSerializer.valuesCount;
        }

        /// <summary>
        /// Returns a one-element array holding the 12x12 square for one handle. Corner handles sit
        /// just outside the outline, touching its corner; middle handles are centred on an edge's
        /// midpoint and lie outside that edge. For outline (10, 20, 100, 50), top-left is (-2, 8,
        /// 12, 12), top-middle is (54, 8, 12, 12) since 10 + 50 - 6 = 54, and right-middle is (110,
        /// 39, 12, 12). A position without a case leaves an empty rectangle.
        /// </summary>
        internal virtual Rectangle[] AttachBuilder(Rectangle outline, ConnectionSerializer position)
        {
            int handleSize = DomainManager.valuesCount;

            Rectangle[] handlePositions = new Rectangle[1];

            switch (position)
            {
                case ConnectionSerializer.captionLength:
                    handlePositions[0] =
                        new Rectangle(outline.X - handleSize, outline.Y - handleSize, handleSize, handleSize);
                    break;
                case ConnectionSerializer.lineAvailable:
                    handlePositions[0] =
                        new Rectangle(outline.X + outline.Width / 2 - this.reasonInitialized, outline.Y - handleSize,
                                      handleSize, handleSize);
                    break;
                case ConnectionSerializer.parentHandler:
                    handlePositions[0] =
                        new Rectangle(outline.X + outline.Width, outline.Y - handleSize, handleSize, handleSize);
                    break;
                case ConnectionSerializer.lastCaption:
                    handlePositions[0] =
                        new Rectangle(outline.X + outline.Width, outline.Y + outline.Height / 2 - this.reasonInitialized,
                                      handleSize, handleSize);
                    break;
                case ConnectionSerializer.lockToken:
                    handlePositions[0] =
                        new Rectangle(outline.X + outline.Width, outline.Y + outline.Height, handleSize,
                                      handleSize);
                    break;
                case ConnectionSerializer.nextMessage:
                    handlePositions[0] =
                        new Rectangle(outline.X + outline.Width / 2 - this.reasonInitialized, outline.Y + outline.Height,
                                      handleSize, handleSize);
                    break;
                case ConnectionSerializer.rootQuery:
                    handlePositions[0] =
                        new Rectangle(outline.X - handleSize, outline.Y + outline.Height, handleSize, handleSize);
                    break;
                case ConnectionSerializer.keywordsID:
                    handlePositions[0] =
                        new Rectangle(outline.X - handleSize, outline.Y + outline.Height / 2 - this.reasonInitialized,
                                      handleSize, handleSize);
                    break;
            }

            return handlePositions;
        }

        /// <summary>
        /// With any flag set, paints the body 6 pixels larger on each side, then hands each enabled
        /// handle's squares to ClearDirectory. With no flags set, paints the rectangle at its given
        /// size.
        /// </summary>
        internal virtual void IncreaseTemplate(Graphics graphics, Rectangle rectangle, PathVisualAppearance appearance)
        {
            if (this.lockToken != 0)
            {
                // rectangle is a struct copy, so growing it here does not change the caller's
                // value.
                rectangle.Inflate(this.reasonInitialized, this.reasonInitialized);
                if (appearance.Fill != null)
                {
                    graphics.FillRectangle(appearance.Fill, rectangle);
                }
                if (appearance.Outline != null)
                {
                    graphics.DrawRectangle(appearance.Outline, rectangle);
                }
                // Shrinks back before computing handles so that they are placed around the
                // caller's rectangle, not the enlarged one.
                rectangle.Inflate(-this.reasonInitialized, -this.reasonInitialized);

                Rectangle[] rectangles = null;

                // The handle brush is lent to the appearance through CloseProject while
                // ClearDirectory runs; the using block disposes it afterwards.
                using (SolidBrush handleFill = this.SaveIcon(appearance))
                {
                    appearance.CloseProject = handleFill;

                    if (this.ResolveSelection)
                    {
                        rectangles = this.AttachBuilder(rectangle, ConnectionSerializer.captionLength);
                        this.ClearDirectory(graphics, rectangles, appearance);
                    }

                    if (this.ClearTemplate)
                    {
                        rectangles = this.AttachBuilder(rectangle, ConnectionSerializer.lineAvailable);
                        this.ClearDirectory(graphics, rectangles, appearance);
                    }

                    if (this.RemoveXmlFile)
                    {
                        rectangles = this.AttachBuilder(rectangle, ConnectionSerializer.parentHandler);
                        this.ClearDirectory(graphics, rectangles, appearance);
                    }

                    if (this.GenerateStore)
                    {
                        rectangles = this.AttachBuilder(rectangle, ConnectionSerializer.lastCaption);
                        this.ClearDirectory(graphics, rectangles, appearance);
                    }

                    if (this.NavigateComponent)
                    {
                        rectangles = this.AttachBuilder(rectangle, ConnectionSerializer.lockToken);
                        this.ClearDirectory(graphics, rectangles, appearance);
                    }

                    if (this.SelectDisk)
                    {
                        rectangles = this.AttachBuilder(rectangle, ConnectionSerializer.nextMessage);
                        this.ClearDirectory(graphics, rectangles, appearance);
                    }

                    if (this.FreeView)
                    {
                        rectangles = this.AttachBuilder(rectangle, ConnectionSerializer.rootQuery);
                        this.ClearDirectory(graphics, rectangles, appearance);
                    }

                    if (this.ToggleReference)
                    {
                        rectangles = this.AttachBuilder(rectangle, ConnectionSerializer.keywordsID);
                        this.ClearDirectory(graphics, rectangles, appearance);
                    }

                    // Clears the reference before the using block disposes the brush, so the
                    // appearance is not left holding a disposed brush.
                    appearance.CloseProject = null;
                }
            }
            else
            {
                if (appearance.Fill != null)
                {
                    graphics.FillRectangle(appearance.Fill, rectangle);
                }
                if (appearance.Outline != null)
                {
                    graphics.DrawRectangle(appearance.Outline, rectangle);
                }
            }
        }

        /// <summary>
        /// Per-handle drawing hooks for subclasses; the base draws nothing, so a plain
        /// DomainManager paints no visible handles.
        /// </summary>
        internal virtual void ClearDirectory(Graphics graphics, int x, int y, PathVisualAppearance appearance)
        {

        }

        internal virtual void ClearDirectory(Graphics graphics, Rectangle[] handlePositions, PathVisualAppearance appearance)
        {

        }

        /// <summary>
        /// Returns null for any style other than Round, Square or Diamond.
        /// </summary>
        internal static DomainManager ConnectBookmark(ResizeHandleStyle style, int handleFlags, int handleSize)
        {
            DomainManager field = null;

            switch (style)
            {
                case ResizeHandleStyle.Round:
                    field = new NetworkContext(handleFlags, handleSize);
                    break;
                case ResizeHandleStyle.Square:
                    field = new TreeNodeContext(handleFlags, handleSize);
                    break;
                case ResizeHandleStyle.Diamond:
                    field = new ControlDictionary(handleFlags, handleSize);
                    break;
            }

            return field;
        }
    }
}
