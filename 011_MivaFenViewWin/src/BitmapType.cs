/*
 * Describes which of eight resize handles around a rectangle are enabled, as bit flags, and both
 * paints those handles and finds which one lies under a point. ExtractConfig is the single source
 * of handle geometry. NavigateMemory calls it to paint each enabled handle, and DisconnectClient
 * calls it to hit-test, so painted and tested areas agree. Drawing a single handle is left to the
 * virtual DisconnectView overloads, which are empty here and filled in by the subclasses that
 * AddVector creates for each ResizeHandleStyle. While painting, the handle brush reaches those
 * overloads through appearance.SearchQueue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace MivaFen.View.Win
{
    /// <summary>
    /// The drawing overloads do nothing in this class, so painting through a plain instance draws
    /// only the frame around the bounds.
    /// </summary>
    internal class BitmapType
    {
        #region Constants

        /// <summary>
        /// Not a flag: ExtractConfig uses it as the 12-pixel side of every handle box.
        /// </summary>
        internal const int reasonSet = 12;

        /// <summary>
        /// Single-bit flags tested against keywordsSet. From 128 down to 1, by the mapping in
        /// ExtractConfig, they enable the handles clockwise from the top-left: top-left,
        /// top-middle, top-right, right-middle, bottom-right, bottom-middle, bottom-left and
        /// left-middle.
        /// </summary>
        internal const int wrapperSet = 128;

        internal const int queryID = 64;

        internal const int containerHeader = 32;

        internal const int valuesSet = 16;

        internal const int dataPosition = 8;

        internal const int messageMap = 4;

        internal const int colorToken = 2;

        internal const int nodeSet = 1;

        /// <summary>
        /// Equals all eight flag bits together (128+64+32+16+8+4+2+1), so as a flag mask it enables
        /// every handle.
        /// </summary>
        internal const int variableLength = 255;

        #endregion

        #region Fields

        /// <summary>
        /// The flag mask. Zero means no handles: NavigateMemory then paints only the frame, and
        /// DisconnectClient returns reasonSet.
        /// </summary>
        protected int keywordsSet;

        /// <summary>
        /// Half of the 12-pixel grip. It centres the middle handles on an edge, and NavigateMemory
        /// grows the frame by this much on each side before filling it.
        /// </summary>
        protected int containerToken;

        protected int session;

        #endregion

        #region Constructors

        internal BitmapType(int flags, int size)
        {
            keywordsSet = flags;

            // Always 6, matching half the grip used by ExtractConfig, so handle placement does not
            // depend on the size argument.
            containerToken = 6;

            session = size;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The raw flag mask. A change takes effect on the next paint or hit test, because every
        /// flag property reads it afresh.
        /// </summary>
        internal int OrderOptions
        {
            get
            {
                return keywordsSet;
            }
            set
            {
                keywordsSet = value;
            }
        }

        /// <summary>
        /// Each of these properties tests one bit, and several can be true at once. For example,
        /// flags 129 make ListFile and DeleteMenu true and all the others false.
        /// </summary>
        internal bool ListFile
        {
            get
            {
                return (keywordsSet & wrapperSet) == wrapperSet;
            }
        }
        internal bool ResolveConfig
        {
            get
            {
                return (keywordsSet & queryID) == queryID;
            }
        }

        internal bool FormatDisk
        {
            get
            {
                return (keywordsSet & containerHeader) == containerHeader;
            }
        }

        internal bool ListClient
        {
            get
            {
                return (keywordsSet & valuesSet) == valuesSet;
            }
        }

        internal bool ResolveTeltanex
        {
            get
            {
                return (keywordsSet & dataPosition) == dataPosition;
            }
        }

        internal bool CleanDialog
        {
            get
            {
                return (keywordsSet & messageMap) == messageMap;
            }
        }

        internal bool ProcessDockingPane
        {
            get
            {
                return (keywordsSet & colorToken) == colorToken;
            }
        }

        internal bool DeleteMenu
        {
            get
            {
                return (keywordsSet & nodeSet) == nodeSet;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the handle brush as a new SolidBrush that the caller owns and must dispose. When
        /// an outline is present it takes precedence: each channel is blended toward white, with
        /// the outline weighted by about 0.251, so a channel of 0 becomes about 191 and 255 stays
        /// about 255 (the byte cast truncates). Without an outline, the fill colour is copied fully
        /// opaque, because FromArgb(r, g, b) drops the alpha. With neither, gray is used.
        /// </summary>
        internal System.Drawing.SolidBrush GeneratePackage(PathVisualAppearance appearance)
        {
            System.Drawing.SolidBrush brushCenterTarget = appearance.Fill;

            if (brushCenterTarget != null)
            {
                brushCenterTarget = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(brushCenterTarget.Color.R, brushCenterTarget.Color.G, brushCenterTarget.Color.B));

            }

            if (appearance.Outline != null)
            {
                System.Drawing.Color colorOrg = appearance.Outline.Color;

                // The two weights sum to 1, so each blended channel stays within 0 to 255 before
                // the byte cast.
                double colorWgt = 0.25098039215686274d;

                double colorWghtBk = 1 - colorWgt;

                byte r = (byte)(255 * colorWghtBk + colorOrg.R * colorWgt);

                byte g = (byte)(255 * colorWghtBk + colorOrg.G * colorWgt);

                byte b = (byte)(255 * colorWghtBk + colorOrg.B * colorWgt);

                brushCenterTarget = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(r, g, b));
            }

            // Reached only when appearance has neither a Fill nor an Outline.
            if (brushCenterTarget == null)
            {
                brushCenterTarget = new System.Drawing.SolidBrush(System.Drawing.Color.Gray);
            }

            return brushCenterTarget;
        }

        /// <summary>
        /// The point must be in the same coordinates as bounds. Handles are tested in bit order,
        /// and the first containing handle wins. resultIndex maps each tested handle back to its
        /// slot in cursorTypes. The result is TeltanexInfo.reasonSet when no flag is set or no
        /// handle contains the point.
        /// </summary>
        internal virtual TeltanexInfo DisconnectClient(int x, int y, Rectangle bounds)
        {
            // Indexed by the slot numbers pushed into resultIndex. Its order follows the flag
            // tests below, clockwise from the top-left handle.
            TeltanexInfo[] cursorTypes = new TeltanexInfo[]
            {
                 TeltanexInfo.colorToken
                ,TeltanexInfo.dataPosition
                ,TeltanexInfo.nodeSet
                ,TeltanexInfo.valuesSet
                ,TeltanexInfo.keywordsSet
                ,TeltanexInfo.messageMap
                ,TeltanexInfo.variableLength
                ,TeltanexInfo.containerHeader
            };

            List<Rectangle[]> result = new List<Rectangle[]>();

            List<int> resultIndex = new List<int>();

            // Holds the most recently computed box set. It stays null only when no flag is set,
            // and the check after the flag tests relies on that.
            Rectangle[] rects = null;

            if (ListFile)
            {
                rects = ExtractConfig(bounds, TeltanexInfo.colorToken);

                result.Add(rects);

                resultIndex.Add(0);
            }

            if (ResolveConfig)
            {
                rects = ExtractConfig(bounds, TeltanexInfo.dataPosition);

                result.Add(rects);

                resultIndex.Add(1);
            }

            if (FormatDisk)
            {
                rects = ExtractConfig(bounds, TeltanexInfo.nodeSet);

                result.Add(rects);

                resultIndex.Add(2);
            }

            if (ListClient)
            {
                rects = ExtractConfig(bounds, TeltanexInfo.valuesSet);

                result.Add(rects);

                resultIndex.Add(3);
            }

            if (ResolveTeltanex)
            {
                rects = ExtractConfig(bounds, TeltanexInfo.keywordsSet);

                result.Add(rects);

                resultIndex.Add(4);
            }

            if (CleanDialog)
            {
                rects = ExtractConfig(bounds, TeltanexInfo.messageMap);

                result.Add(rects);

                resultIndex.Add(5);
            }

            if (ProcessDockingPane)
            {
                rects = ExtractConfig(bounds, TeltanexInfo.variableLength);

                result.Add(rects);

                resultIndex.Add(6);
            }

            if (DeleteMenu)
            {
                rects = ExtractConfig(bounds, TeltanexInfo.containerHeader);

                result.Add(rects);

                resultIndex.Add(7);
            }

            if (rects != null)
            {
                // Sets are tried in the order they were added, so overlapping handles resolve to
                // the earlier one. For flags 129 and bounds (100, 50, 40, 20), the top-left box is
                // (88, 38, 12, 12). The point (95, 45) lies inside it, so colorToken is returned
                // before the left-middle box (88, 54, 12, 12) is tried.
                for (int i = 0; i < result.Count; i++)
                {
                    rects = result[i];

                    for (int j = 0; j < rects.Length; j++)
                    {
                        if (rects[j].Contains(x, y))
                        {
                            return cursorTypes[resultIndex[i]];
                        }
                    }
                }
            }

            return TeltanexInfo.reasonSet;
        }

        /// <summary>
        /// Returns a one-element array holding the 12-pixel box for one handle, always placed
        /// outside bounds. Corner boxes touch their corner from outside, and middle boxes are
        /// centred on the edge midpoint by subtracting containerToken. For bounds (100, 50, 40,
        /// 20), the top-middle box is (114, 38, 12, 12) and the right-middle box is (140, 54, 12,
        /// 12). Halving uses integer division, so a width of 41 halves to 20. A position that is
        /// not listed leaves the default empty Rectangle.
        /// </summary>
        internal virtual Rectangle[] ExtractConfig(Rectangle bounds, TeltanexInfo position)
        {
            int grip = BitmapType.reasonSet;

            Rectangle[] rects = new Rectangle[1];

            switch (position)
            {
                case TeltanexInfo.colorToken:
                    rects[0] = new Rectangle(bounds.X - grip, bounds.Y - grip, grip, grip);

                    break;

                case TeltanexInfo.dataPosition:
                    rects[0] = new Rectangle(bounds.X + bounds.Width / 2 - containerToken, bounds.Y - grip, grip, grip);

                    break;

                case TeltanexInfo.nodeSet:
                    rects[0] = new Rectangle(bounds.X + bounds.Width, bounds.Y - grip, grip, grip);

                    break;

                case TeltanexInfo.valuesSet:
                    rects[0] = new Rectangle(bounds.X + bounds.Width, bounds.Y + bounds.Height / 2 - containerToken, grip, grip);

                    break;

                case TeltanexInfo.keywordsSet:
                    rects[0] = new Rectangle(bounds.X + bounds.Width, bounds.Y + bounds.Height, grip, grip);

                    break;

                case TeltanexInfo.messageMap:
                    rects[0] = new Rectangle(bounds.X + bounds.Width / 2 - containerToken, bounds.Y + bounds.Height, grip, grip);

                    break;

                case TeltanexInfo.variableLength:
                    rects[0] = new Rectangle(bounds.X - grip, bounds.Y + bounds.Height, grip, grip);

                    break;

                case TeltanexInfo.containerHeader:
                    rects[0] = new Rectangle(bounds.X - grip, bounds.Y + bounds.Height / 2 - containerToken, grip, grip);

                    break;
            }

            return rects;
        }

        internal virtual void NavigateMemory(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, PathVisualAppearance appearance)
        {
            // A nonzero mask means at least one handle is drawn, so the frame is grown to leave
            // room around the content.
            if (keywordsSet != 0)
            {
                // The frame is grown by 6 on each side for the fill and outline, then shrunk back
                // so the handles are placed around the original bounds. Rectangle is a struct
                // passed by value, so the caller's rectangle is unchanged.
                bounds.Inflate(containerToken, containerToken);

                if (appearance.Fill != null)
                {
                    graphics.FillRectangle(appearance.Fill, bounds);
                }

                if (appearance.Outline != null)
                {
                    graphics.DrawRectangle(appearance.Outline, bounds);
                }

                bounds.Inflate(-containerToken, -containerToken);

                System.Drawing.Rectangle[] rects = null;

                // The handle brush lives only for this block. It is published through
                // appearance.SearchQueue because the DisconnectView overrides fill with that
                // property, and the property is cleared at the end so the disposed brush is not
                // left reachable.
                using (System.Drawing.SolidBrush brConned = GeneratePackage(appearance))
                {
                    appearance.SearchQueue = brConned;
                    if (ListFile)
                    {
                        rects = ExtractConfig(bounds, TeltanexInfo.colorToken);

                        DisconnectView(graphics, rects, appearance);
                    }

                    if (ResolveConfig)
                    {
                        rects = ExtractConfig(bounds, TeltanexInfo.dataPosition);

                        DisconnectView(graphics, rects, appearance);
                    }

                    if (FormatDisk)
                    {
                        rects = ExtractConfig(bounds, TeltanexInfo.nodeSet);

                        DisconnectView(graphics, rects, appearance);
                    }

                    if (ListClient)
                    {
                        rects = ExtractConfig(bounds, TeltanexInfo.valuesSet);

                        DisconnectView(graphics, rects, appearance);
                    }

                    if (ResolveTeltanex)
                    {
                        rects = ExtractConfig(bounds, TeltanexInfo.keywordsSet);

                        DisconnectView(graphics, rects, appearance);
                    }

                    if (CleanDialog)
                    {
                        rects = ExtractConfig(bounds, TeltanexInfo.messageMap);

                        DisconnectView(graphics, rects, appearance);
                    }

                    if (ProcessDockingPane)
                    {
                        rects = ExtractConfig(bounds, TeltanexInfo.variableLength);

                        DisconnectView(graphics, rects, appearance);
                    }

                    if (DeleteMenu)
                    {
                        rects = ExtractConfig(bounds, TeltanexInfo.containerHeader);

                        DisconnectView(graphics, rects, appearance);
                    }

                    appearance.SearchQueue = null;
                }
            }
            else
            {
                // With no handles, the frame is painted at its own size, without the 6-pixel
                // growth.
                if (appearance.Fill != null)
                {
                    graphics.FillRectangle(appearance.Fill, bounds);
                }

                if (appearance.Outline != null)
                {
                    graphics.DrawRectangle(appearance.Outline, bounds);
                }
            }
        }

        /// <summary>
        /// Draws one handle centred on a point. This base version is empty, and each handle style
        /// overrides it.
        /// </summary>
        internal virtual void DisconnectView(Graphics graphics, int x, int y, PathVisualAppearance appearance)
        {

        }

        /// <summary>
        /// Draws one handle into rects[0] with appearance.SearchQueue. This base version is empty.
        /// </summary>
        internal virtual void DisconnectView(Graphics graphics, Rectangle[] rects, PathVisualAppearance appearance)
        {

        }

        /// <summary>
        /// Maps a style to its handle subclass and passes flags and size through. A style that is
        /// not listed returns null, so callers must check the result.
        /// </summary>
        internal static BitmapType AddVector(ResizeHandleStyle style, int flags, int size)
        {
            BitmapType handle = null;

            switch (style)
            {
                case ResizeHandleStyle.Round:
                    {
                        handle = new DeploymentSet(flags, size);
                    }
                    break;

                case ResizeHandleStyle.Square:
                    {
                        handle = new TextFileConverter(flags, size);
                    }
                    break;

                case ResizeHandleStyle.Diamond:
                    {
                        handle = new SolutionQueue(flags, size);
                    }
                    break;
            }

            return handle;
        }

        #endregion
    }
}
