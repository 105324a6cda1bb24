/*
 * Draws a frame around a rectangle with up to eight 12-pixel square handles, and finds which
 * handle a point falls in. One bit per position in the flag word reasonCount decides which handles
 * exist. FormatToolbox places the square for one position around the bounds. SplitClient paints
 * the frame and passes each enabled square to BatchBuildAssembly. ClearPartition hit-tests a point
 * against the same squares in the same order. SelectMemory picks a subclass by ResizeHandleStyle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class ClientSettings
    {
        #region Constructors

        /// <summary>
        /// previousFont is the handle side in pixels. The powers of two are the flag bits tested by
        /// the properties, and lastMessage (255) has all eight bits set.
        /// </summary>
        internal const int previousFont = 12;
        internal const int containerToken = 128;
        internal const int reasonSet = 64;
        internal const int idInitialized = 32;
        internal const int sessionSet = 16;
        internal const int queryMap = 8;
        internal const int outputMap = 4;
        internal const int idEnabled = 2;
        internal const int currentVersion = 1;
        internal const int lastMessage = 255;
        /// <summary>
        /// reasonCount holds the handle flags, versionAvailable the half-side offset, and
        /// addressSet the handleSize passed to the constructor.
        /// </summary>
        protected int reasonCount;
        protected int versionAvailable;
        protected int addressSet;

        internal ClientSettings(int handleFlags, int handleSize)
        {
            this.reasonCount = handleFlags;
            this.addressSet = handleSize;
            // 6 is half the 12-pixel side. Subtracting it from an edge midpoint centres a handle
            // on that midpoint, and SplitClient also uses it as the margin for the enlarged frame.
            versionAvailable = 6;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Reads or replaces the whole flag word. Zero means no handles, and SplitClient then draws
        /// a plain frame.
        /// </summary>
        internal int DetachControl
        {
            get => this.reasonCount;
            set => this.reasonCount = value;
        }

        /// <summary>
        /// Each property tests one bit, and the positions come from the ActionSettings value it is
        /// paired with below: 128 top-left, 64 top-middle, 32 top-right, 16 middle-right, 8
        /// bottom-right, 4 bottom-middle, 2 bottom-left, 1 middle-left. For example, flags 129
        /// enable only the top-left and middle-left handles.
        /// </summary>
        internal bool CleanProcess => (this.reasonCount & containerToken) == containerToken;

        internal bool ExitTemplate => (this.reasonCount & reasonSet) == reasonSet;

        internal bool ProcessOutline => (this.reasonCount & idInitialized) == idInitialized;

        internal bool ListImage => (this.reasonCount & sessionSet) == sessionSet;

        internal bool SortClient => (this.reasonCount & queryMap) == queryMap;

        internal bool ListTextFile => (this.reasonCount & outputMap) == outputMap;

        internal bool SearchSelection => (this.reasonCount & idEnabled) == idEnabled;

        internal bool CloseNode => (this.reasonCount & currentVersion) == currentVersion;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Builds the brush for handle interiors and always returns a newly created brush, which
        /// SplitClient disposes. A fill becomes an opaque copy of its color. An outline overrides
        /// the fill: each channel becomes 255·(1−64/255) + c·64/255, so a black outline gives about
        /// 191 per channel. With neither, the brush is gray.
        /// </summary>
        internal SolidBrush ClearClient(PathVisualAppearance appearance)
        {
            var backBrush = appearance.Fill;
            if (backBrush != null)
            {
                backBrush = new SolidBrush(Color.FromArgb(backBrush.Color.R, backBrush.Color.G, backBrush.Color.B));
            }

            if (appearance.Outline != null)
            {
                var lineColor = appearance.Outline.Color;
                double alphaFactor = 64d / 255d;
                double rgbFactor = 1 - alphaFactor;
                byte r = (byte)(255 * rgbFactor + lineColor.R * alphaFactor);
                byte g = (byte)(255 * rgbFactor + lineColor.G * alphaFactor);
                byte b = (byte)(255 * rgbFactor + lineColor.B * alphaFactor);
                backBrush = new SolidBrush(Color.FromArgb(r, g, b));
            }

            if (backBrush == null)
            {
                backBrush = new SolidBrush(Color.Gray);
            }

            return backBrush;
        }

        /// <summary>
        /// Returns the first enabled handle whose square contains (x, y). The order is top-left,
        /// top-middle, top-right, middle-right, bottom-right, bottom-middle, bottom-left,
        /// middle-left. queueHit records which slot of positions each list entry came from. For
        /// example, flags 129 give queueHit [0, 7], so a point in the second square returns
        /// positions[7], idInitialized.
        /// </summary>
        internal virtual ActionSettings ClearPartition(int x, int y, Rectangle bounds)
        {
            ActionSettings[] positions = new ActionSettings[] {
                ActionSettings.idEnabled,
                ActionSettings.queryMap,
                ActionSettings.currentVersion,
                ActionSettings.sessionSet,
                ActionSettings.reasonCount,
                ActionSettings.outputMap,
                ActionSettings.lastMessage,
                ActionSettings.idInitialized
            };

            List<Rectangle[]> elements = new List<Rectangle[]>();
            List<int> queueHit = new List<int>();
            Rectangle[] anchor = null;
            if (CleanProcess)
            {
                anchor = FormatToolbox(bounds, ActionSettings.idEnabled);
                elements.Add(anchor);
                queueHit.Add(0);
            }

            if (ExitTemplate)
            {
                anchor = FormatToolbox(bounds, ActionSettings.queryMap);
                elements.Add(anchor);
                queueHit.Add(1);
            }

            if (ProcessOutline)
            {
                anchor = FormatToolbox(bounds, ActionSettings.currentVersion);
                elements.Add(anchor);
                queueHit.Add(2);
            }

            if (ListImage)
            {
                anchor = FormatToolbox(bounds, ActionSettings.sessionSet);
                elements.Add(anchor);
                queueHit.Add(3);
            }

            if (SortClient)
            {
                anchor = FormatToolbox(bounds, ActionSettings.reasonCount);
                elements.Add(anchor);
                queueHit.Add(4);
            }

            if (ListTextFile)
            {
                anchor = FormatToolbox(bounds, ActionSettings.outputMap);
                elements.Add(anchor);
                queueHit.Add(5);
            }

            if (SearchSelection)
            {
                anchor = FormatToolbox(bounds, ActionSettings.lastMessage);
                elements.Add(anchor);
                queueHit.Add(6);
            }

            if (CloseNode)
            {
                anchor = FormatToolbox(bounds, ActionSettings.idInitialized);
                elements.Add(anchor);
                queueHit.Add(7);
            }

            // anchor is still null only when no flag is set, and then the search is skipped.
            if (anchor != null)
            {
                for (int i = 0; i < elements.Count; i++)
                {
                    anchor = elements[i];
                    for (int b = 0; b < anchor.Length; b++)
                    {
                        if (anchor[b].Contains(x, y))
                        {
                            return positions[queueHit[i]];
                        }
                    }
                }
            }

            // previousFont (0) is the result for a miss.
            return ActionSettings.previousFont;
        }

        /// <summary>
        /// Returns a one-element array holding the square for position, placed just outside bounds.
        /// Corner squares touch the bounds corners diagonally. Middle squares are centred on the
        /// edge midpoint. For example, bounds (100,50,40,20) with queryMap give (114,38,12,12). A
        /// position with no case, such as previousFont, leaves an empty Rectangle.
        /// </summary>
        internal virtual Rectangle[] FormatToolbox(Rectangle bounds, ActionSettings position)
        {
            int sideOfAnchor = ClientSettings.previousFont;
            Rectangle[] controlPoints = new Rectangle[1];

            switch (position)
            {
                case ActionSettings.idEnabled:
                    controlPoints[0] = new Rectangle(bounds.X - sideOfAnchor,
                        bounds.Y - sideOfAnchor,
                        sideOfAnchor, sideOfAnchor);
                    break;

                case ActionSettings.queryMap:
                    controlPoints[0] = new Rectangle(bounds.X + bounds.Width / 2 - versionAvailable,
                        bounds.Y - sideOfAnchor,
                        sideOfAnchor, sideOfAnchor);
                    break;

                case ActionSettings.currentVersion:
                    controlPoints[0] = new Rectangle(bounds.X + bounds.Width,
                        bounds.Y - sideOfAnchor,
                        sideOfAnchor, sideOfAnchor);
                    break;

                case ActionSettings.sessionSet:
                    controlPoints[0] = new Rectangle(bounds.X + bounds.Width,
                        bounds.Y + bounds.Height / 2 - versionAvailable,
                        sideOfAnchor, sideOfAnchor);
                    break;

                case ActionSettings.reasonCount:
                    controlPoints[0] = new Rectangle(bounds.X + bounds.Width,
                        bounds.Y + bounds.Height,
                        sideOfAnchor, sideOfAnchor);
                    break;

                case ActionSettings.outputMap:
                    controlPoints[0] = new Rectangle(bounds.X + bounds.Width / 2 - versionAvailable,
                        bounds.Y + bounds.Height,
                        sideOfAnchor, sideOfAnchor);
                    break;

                case ActionSettings.lastMessage:
                    controlPoints[0] = new Rectangle(bounds.X - sideOfAnchor,
                        bounds.Y + bounds.Height,
                        sideOfAnchor, sideOfAnchor);
                    break;

                case ActionSettings.idInitialized:
                    controlPoints[0] = new Rectangle(bounds.X - sideOfAnchor,
                        bounds.Y + bounds.Height / 2 - versionAvailable,
                        sideOfAnchor, sideOfAnchor);
                    break;
            }
            return controlPoints;
        }

        /// <summary>
        /// With no flags set, this only fills and outlines bounds. Otherwise the frame is drawn 6
        /// pixels larger on every side, and bounds is shrunk back before the handles are placed, so
        /// the handles follow the original rectangle. Rectangle is a struct, so these changes do
        /// not reach the caller.
        /// </summary>
        internal virtual void SplitClient(Graphics graphics, Rectangle bounds, PathVisualAppearance appearance)
        {
            if (reasonCount != 0)
            {
                bounds.Inflate(versionAvailable, versionAvailable);
                if (appearance.Fill != null)
                {
                    graphics.FillRectangle(appearance.Fill, bounds);
                }

                if (appearance.Outline != null)
                {
                    graphics.DrawRectangle(appearance.Outline, bounds);
                }

                bounds.Inflate(-versionAvailable, -versionAvailable);
                Rectangle[] anchor = null;
                using (var backBrush = ClearClient(appearance))
                {
                    // The handle brush is exposed through appearance.ClearAction only while the
                    // handles are drawn. It is reset to null before the using block disposes it.
                    appearance.ClearAction = backBrush;
                    if (CleanProcess)
                    {
                        anchor = FormatToolbox(bounds, ActionSettings.idEnabled);
                        this.BatchBuildAssembly(graphics, anchor, appearance);
                    }

                    if (ExitTemplate)
                    {
                        anchor = FormatToolbox(bounds, ActionSettings.queryMap);
                        this.BatchBuildAssembly(graphics, anchor, appearance);
                    }

                    if (ProcessOutline)
                    {
                        anchor = FormatToolbox(bounds, ActionSettings.currentVersion);
                        this.BatchBuildAssembly(graphics, anchor, appearance);
                    }

                    if (ListImage)
                    {
                        anchor = FormatToolbox(bounds, ActionSettings.sessionSet);
                        this.BatchBuildAssembly(graphics, anchor, appearance);
                    }

                    if (SortClient)
                    {
                        anchor = FormatToolbox(bounds, ActionSettings.reasonCount);
                        this.BatchBuildAssembly(graphics, anchor, appearance);
                    }

                    if (ListTextFile)
                    {
                        anchor = FormatToolbox(bounds, ActionSettings.outputMap);
                        this.BatchBuildAssembly(graphics, anchor, appearance);
                    }

                    if (SearchSelection)
                    {
                        anchor = FormatToolbox(bounds, ActionSettings.lastMessage);
                        this.BatchBuildAssembly(graphics, anchor, appearance);
                    }

                    if (CloseNode)
                    {
                        anchor = FormatToolbox(bounds, ActionSettings.idInitialized);
                        this.BatchBuildAssembly(graphics, anchor, appearance);
                    }
                    appearance.ClearAction = null;
                }
            }
            else
            {
                if (appearance.Fill != null)
                {
                    graphics.FillRectangle(appearance.Fill, bounds);
                }

                if (appearance.Outline != null)
                {
                    graphics.DrawRectangle(appearance.Outline, bounds);
                }
            }
            return;
        }

        /// <summary>
        /// Both overloads are empty here, so this class itself draws no handles.
        /// </summary>
        internal virtual void BatchBuildAssembly(Graphics graphics, int x, int y, PathVisualAppearance appearance)
        {
        }

        internal virtual void BatchBuildAssembly(Graphics graphics, Rectangle[] controlPoints, PathVisualAppearance appearance)
        {
        }

        /// <summary>
        /// Maps Round, Square and Diamond to MenuItemInfo, ActivityInvoker and FileAttribute. Any
        /// other style returns null.
        /// </summary>
        internal static ClientSettings SelectMemory(ResizeHandleStyle handleStyle, int handleFlags, int handleSize)
        {
            ClientSettings controlPointsProvider = null;
            switch (handleStyle)
            {
                case ResizeHandleStyle.Round:
                    controlPointsProvider = new MenuItemInfo(handleFlags, handleSize);
                    break;

                case ResizeHandleStyle.Square:
                    controlPointsProvider = new ActivityInvoker(handleFlags, handleSize);
                    break;

                case ResizeHandleStyle.Diamond:
                    controlPointsProvider = new FileAttribute(handleFlags, handleSize);
                    break;
            }
            return controlPointsProvider;
        }

        #endregion Methods
    }

    /// <summary>
    /// Handle positions used by FormatToolbox and returned by ClearPartition. Member names do not
    /// line up with the ClientSettings flag constants of the same name: here idEnabled is the
    /// top-left position, which is tested by bit 128.
    /// </summary>
    internal enum ActionSettings : int
    {
        previousFont,
        containerToken,
        reasonSet,
        idInitialized,
        sessionSet,
        queryMap,
        outputMap,
        idEnabled,
        currentVersion,
        lastMessage,
        reasonCount
    }
}
