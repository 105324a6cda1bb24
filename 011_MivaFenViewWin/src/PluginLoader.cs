/*
 * Draws and hit-tests resize grips around a rectangle, choosing which of eight grips exist from
 * the bit mask kept in straddle. BuildTreeNode places one grip square for each position.
 * ExitDevice reports which enabled grip contains a point, and UpdateMenuItem paints the enlarged
 * frame and passes each enabled grip to the TestBitmap hook with a brush from GenerateMemory. The
 * TestBitmap hooks are empty here, so any grip drawing comes from overrides. CloneResource picks
 * one of three subclasses by ResizeHandleStyle.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
    class PluginLoader
    {
        /// <summary>
        /// gripHalfSize is computed once from GRIP_SIZE, 12 / 2 = 6, and is used to center grips
        /// and to enlarge the painted frame.
        /// </summary>
        internal PluginLoader(int appearance, int innerAppearance)
        {
            this.straddle = appearance;
            this.innerAppearance = innerAppearance;
            gripHalfSize = GRIP_SIZE / 2;
        }


        internal int CheckActivity
        {
            get { return straddle; }
            set { straddle = value; }
        }

        /// <summary>
        /// Each flag property tests one bit and enables one grip: FILL 128 is left top, OUTLINE 64
        /// center top, BOTTOM_THIN 32 right top, BOTTOM_THICK 16 right center, INNER_THIN 8 right
        /// bottom, INNER_THICK 4 center bottom, OUTER_THIN 2 left bottom, and OUTER_THICK 1 left
        /// center.
        /// </summary>
        internal bool EditComponent
        {
            get { return (straddle & FILL) == FILL; }
        }

        internal bool RegisterPage
        {
            get { return (straddle & OUTLINE) == OUTLINE; }
        }

        internal bool DeleteOptions
        {
            get { return (straddle & BOTTOM_THIN) == BOTTOM_THIN; }
        }

        internal bool SplitContext
        {
            get { return (straddle & BOTTOM_THICK) == BOTTOM_THICK; }
        }

        internal bool CloneXmlFile
        {
            get { return (straddle & INNER_THIN) == INNER_THIN; }
        }

        internal bool FormatConnection
        {
            get { return (straddle & INNER_THICK) == INNER_THICK; }
        }

        internal bool DeleteConfig
        {
            get { return (straddle & OUTER_THIN) == OUTER_THIN; }
        }

        internal bool FindMenuItem
        {
            get { return (straddle & OUTER_THICK) == OUTER_THICK; }
        }



        /// <summary>
        /// Returns a new brush that the caller must dispose. A fill colour is copied as fully
        /// opaque. An outline, when present, takes precedence and gives a pale tint of its colour.
        /// With neither, the brush is gray.
        /// </summary>
        internal SolidBrush GenerateMemory(PathVisualAppearance innerAppearance)
        {
            SolidBrush brush = innerAppearance.Fill;
            if (brush != null)
            {
                brush = new SolidBrush(Color.FromArgb(brush.Color.R, brush.Color.G, brush.Color.B));
            }

            if (innerAppearance.Outline != null)
            {
                Color color = innerAppearance.Outline.Color;
                double luminosity = 0.25098039215686274;
                // After this step luminosity is about 0.749, so each channel is about three
                // quarters white and one quarter outline colour: a black outline gives 191 in
                // every channel, and a pure red one gives (255, 191, 191).
                luminosity = 1 - luminosity;

                byte r = (byte)(255d * luminosity + color.R * (1 - luminosity));
                byte g = (byte)(255d * luminosity + color.G * (1 - luminosity));
                byte b = (byte)(255d * luminosity + color.B * (1 - luminosity));

                brush = new SolidBrush(Color.FromArgb(r, g, b));
            }

            if (brush == null)
            {
                brush = new SolidBrush(Color.Gray);
            }


            return brush;
        }




        /// <summary>
        /// Checks the enabled grips in the fixed order left top, center top, right top, right
        /// center, right bottom, center bottom, left bottom, left center, and returns the first one
        /// whose rectangle contains the point; RectangleAppearance means no grip was hit.
        /// </summary>
        internal virtual SymbolSet ExitDevice(int x, int y, Rectangle triangle)
        {
            // policies is indexed by the numbers pushed into array, so its entries 0 to 7 must
            // stay in the same order as the flag checks below.
            SymbolSet[] policies = new SymbolSet[] {SymbolSet.OnLeftTop, SymbolSet.OnCenterTop, SymbolSet.OnRightTop,
                SymbolSet.OnRightCenter, SymbolSet.OnRightBottom, SymbolSet.OnCenterBottom, SymbolSet.OnLeftBottom, SymbolSet.OnLeftCenter};

            List<Rectangle[]> frames = new List<Rectangle[]>();
            List<int> array = new List<int>();

            Rectangle[] grips = null;

            if (EditComponent)
            {
                grips = BuildTreeNode(triangle, SymbolSet.OnLeftTop);

                frames.Add(grips);
                array.Add(0);
            }

            if (RegisterPage)
            {
                grips = BuildTreeNode(triangle, SymbolSet.OnCenterTop);

                frames.Add(grips);
                array.Add(1);
            }

            if (DeleteOptions)
            {
                grips = BuildTreeNode(triangle, SymbolSet.OnRightTop);

                frames.Add(grips);
                array.Add(2);
            }

            if (SplitContext)
            {
                grips = BuildTreeNode(triangle, SymbolSet.OnRightCenter);

                frames.Add(grips);
                array.Add(3);
            }

            if (CloneXmlFile)
            {
                grips = BuildTreeNode(triangle, SymbolSet.OnRightBottom);

                frames.Add(grips);
                array.Add(4);
            }

            if (FormatConnection)
            {
                grips = BuildTreeNode(triangle, SymbolSet.OnCenterBottom);

                frames.Add(grips);
                array.Add(5);
            }

            if (DeleteConfig)
            {
                grips = BuildTreeNode(triangle, SymbolSet.OnLeftBottom);

                frames.Add(grips);
                array.Add(6);
            }

            if (FindMenuItem)
            {
                grips = BuildTreeNode(triangle, SymbolSet.OnLeftCenter);

                frames.Add(grips);
                array.Add(7);
            }


            // grips stays null only when no flag is set, and then there is nothing to test.
            if (grips != null)
            {
                for (int counter = 0; counter < frames.Count; counter++)
                {
                    grips = frames[counter];

                    for (int traversalCounter = 0; traversalCounter < grips.Length; traversalCounter++)
                    {
                        // Rectangle.Contains includes the left and top edges but not the right and
                        // bottom ones. With triangle (100, 100, 50, 40) the left top grip is (88,
                        // 88, 12, 12), so point (90, 95) hits it and point (100, 100) does not.
                        if (grips[traversalCounter].Contains(x, y))
                        {
                            return policies[array[counter]];
                        }
                    }
                }
            }


            return SymbolSet.RectangleAppearance;

        }

        /// <summary>
        /// Places a GRIP_SIZE square just outside the rectangle. Left grips end at X, right grips
        /// start at X + Width, top grips end at Y, and bottom grips start at Y + Height; center
        /// grips are shifted back by gripHalfSize. For X 100 and Width 50, the center top grip
        /// starts at 100 + 25 - 6 = 119.
        /// </summary>
        internal virtual Rectangle[] BuildTreeNode(Rectangle appearance, SymbolSet outerAppearance)
        {
            int handleSize = GRIP_SIZE;


            Rectangle[] resultHandleRectangles = new Rectangle[1];

            switch (outerAppearance)
            {
                case SymbolSet.OnLeftTop:
                    resultHandleRectangles[0] = new Rectangle(appearance.X - handleSize, appearance.Y - handleSize, handleSize, handleSize);
                    break;

                case SymbolSet.OnCenterTop:
                    resultHandleRectangles[0] = new Rectangle(appearance.X + appearance.Width / 2 - gripHalfSize, appearance.Y - handleSize, handleSize, handleSize);
                    break;

                case SymbolSet.OnRightTop:
                    resultHandleRectangles[0] = new Rectangle(appearance.X + appearance.Width, appearance.Y - handleSize, handleSize, handleSize);
                    break;

                case SymbolSet.OnRightCenter:
                    resultHandleRectangles[0] = new Rectangle(appearance.X + appearance.Width, appearance.Y + appearance.Height / 2 - gripHalfSize, handleSize, handleSize);
                    break;

                case SymbolSet.OnRightBottom:
                    resultHandleRectangles[0] = new Rectangle(appearance.X + appearance.Width, appearance.Y + appearance.Height, handleSize, handleSize);
                    break;

                case SymbolSet.OnCenterBottom:
                    resultHandleRectangles[0] = new Rectangle(appearance.X + appearance.Width / 2 - gripHalfSize, appearance.Y + appearance.Height, handleSize, handleSize);
                    break;

                case SymbolSet.OnLeftBottom:
                    resultHandleRectangles[0] = new Rectangle(appearance.X - handleSize, appearance.Y + appearance.Height, handleSize, handleSize);
                    break;

                case SymbolSet.OnLeftCenter:
                    resultHandleRectangles[0] = new Rectangle(appearance.X - handleSize, appearance.Y + appearance.Height / 2 - gripHalfSize, handleSize, handleSize);
                    break;
            }


            // A SymbolSet value not listed in the switch leaves the single element as the default
            // zero-size Rectangle, which Contains never matches.
            return resultHandleRectangles;
        }


        /// <summary>
        /// With a nonzero mask, paints the frame enlarged by gripHalfSize on every side so that its
        /// edges pass through the grip centers, then hands each enabled grip to TestBitmap. With a
        /// zero mask it paints bounds as given. In both cases the fill is painted before the
        /// outline.
        /// </summary>
        internal virtual void UpdateMenuItem(Graphics painter, Rectangle bounds, PathVisualAppearance innerAppearance)
        {

            if (straddle != 0)
            {
                // For example, bounds (100, 100, 50, 40) becomes (94, 94, 62, 52) for painting.
                bounds.Inflate(gripHalfSize, gripHalfSize);

                if (innerAppearance.Fill != null)
                {
                    painter.FillRectangle(innerAppearance.Fill, bounds);
                }

                if (innerAppearance.Outline != null)
                {
                    painter.DrawRectangle(innerAppearance.Outline, bounds);
                }


                // Shrinks the rectangle back so the grips are placed around the original bounds
                // rather than the enlarged frame.
                bounds.Inflate(-gripHalfSize, -gripHalfSize);



                Rectangle[] grips = null;


                using (SolidBrush fillBrush = GenerateMemory(innerAppearance))
                {
                    // The brush is handed over through DisconnectComponent for the TestBitmap
                    // calls and reset to null before the using block disposes it, so
                    // innerAppearance is not left holding a disposed brush.
                    innerAppearance.DisconnectComponent = fillBrush;
                    if (EditComponent)
                    {
                        grips = BuildTreeNode(bounds, SymbolSet.OnLeftTop);


                        TestBitmap(painter, grips, innerAppearance);
                    }

                    if (RegisterPage)
                    {
                        grips = BuildTreeNode(bounds, SymbolSet.OnCenterTop);


                        TestBitmap(painter, grips, innerAppearance);
                    }

                    if (DeleteOptions)
                    {
                        grips = BuildTreeNode(bounds, SymbolSet.OnRightTop);


                        TestBitmap(painter, grips, innerAppearance);
                    }

                    if (SplitContext)
                    {
                        grips = BuildTreeNode(bounds, SymbolSet.OnRightCenter);


                        TestBitmap(painter, grips, innerAppearance);
                    }

                    if (CloneXmlFile)
                    {
                        grips = BuildTreeNode(bounds, SymbolSet.OnRightBottom);


                        TestBitmap(painter, grips, innerAppearance);
                    }

                    if (FormatConnection)
                    {
                        grips = BuildTreeNode(bounds, SymbolSet.OnCenterBottom);

                        TestBitmap(painter, grips, innerAppearance);
                    }

                    if (DeleteConfig)
                    {
                        grips = BuildTreeNode(bounds, SymbolSet.OnLeftBottom);

                        TestBitmap(painter, grips, innerAppearance);
                    }

                    if (FindMenuItem)
                    {
                        grips = BuildTreeNode(bounds, SymbolSet.OnLeftCenter);
                        TestBitmap(painter, grips, innerAppearance);
                    }
                    innerAppearance.DisconnectComponent = null;
                }
            }
            else
            {
                if (innerAppearance.Fill != null)
                {
                    painter.FillRectangle(innerAppearance.Fill, bounds);
                }

                if (innerAppearance.Outline != null)
                {
                    painter.DrawRectangle(innerAppearance.Outline, bounds);
                }
            }


        }


        internal virtual void TestBitmap(Graphics painter, int x, int y, PathVisualAppearance innerAppearance)
        {
        }


        /// <summary>
        /// UpdateMenuItem calls this array overload, which is empty here; without an override, no
        /// grip is drawn.
        /// </summary>
        internal virtual void TestBitmap(Graphics painter, Rectangle[] frames, PathVisualAppearance innerAppearance)
        {
        }

        /// <summary>
        /// Maps Round to NetworkLayout, Square to QueueSite and Diamond to NetworkHelper, passing
        /// the two integers in order; any other style returns null.
        /// </summary>
        internal static PluginLoader CloneResource(ResizeHandleStyle nearAppearance, int innerAppearance, int outerAppearance)
        {
            PluginLoader result = null;

            switch (nearAppearance)
            {
                case ResizeHandleStyle.Round:
                    result = new NetworkLayout(innerAppearance, outerAppearance);
                    break;
                case ResizeHandleStyle.Square:
                    result = new QueueSite(innerAppearance, outerAppearance);
                    break;
                case ResizeHandleStyle.Diamond:
                    result = new NetworkHelper(innerAppearance, outerAppearance);
                    break;
            }

            return result;
        }



        internal const int BOTTOM_THIN = 32;
        internal const int BOTTOM_THICK = 16;
        internal const int INNER_THIN = 8;
        internal const int INNER_THICK = 4;
        internal const int OUTER_THIN = 2;
        internal const int OUTER_THICK = 1;

        internal const int OUTLINE = 64;
        internal const int FILL = 128;
        /// <summary>
        /// The flags above are single bits that can be combined; HIGHLIGHT (255) sets all eight, so
        /// every grip is enabled.
        /// </summary>
        internal const int HIGHLIGHT = 255;


        /// <summary>
        /// Side length of each grip, in the same units as the rectangles it surrounds.
        /// </summary>
        internal const int GRIP_SIZE = 12;

        protected int straddle;
        protected int gripHalfSize;
        protected int innerAppearance;
    }
}
