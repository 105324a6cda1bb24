/*
 * Works out, paints and hit-tests the small handle boxes around a rectangle. A bit mask set at
 * construction says which of the eight border handles exist. BuildContext and EnableProject both
 * walk the enabled handles in the same order, clockwise from top-left, and ask GetHotSpot for each
 * handle's box. EnableProject draws the bounds and hands each handle box to ProcessDisk, which is
 * virtual and does nothing in this class. The marker brush reaches ProcessDisk through the
 * appearance's IncreaseStream, and only while EnableProject runs. The static Enable picks one of
 * three subclasses by handle style.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace MivaFen.View.Win
{
    internal class ImageManager
    {
        #region Fields

        /// <summary>
        /// Edge length in pixels of every handle box built by GetHotSpot.
        /// </summary>
        internal const int selectedHandleSize = 12;
        /// <summary>
        /// One bit per handle, from top-left (128) clockwise to left-center (1), so any mix fits in
        /// one byte and 255 enables all eight.
        /// </summary>
        internal const int topLeft = 128;
        internal const int topCenter = 64;
        internal const int topRight = 32;
        internal const int rightCenter = 16;
        internal const int bottomRight = 8;
        internal const int bottomCenter = 4;
        internal const int bottomLeft = 2;
        internal const int leftCenter = 1;
        internal const int allHandles = 255;

        /// <summary>
        /// Handle bit mask built from the constants above; 0 means no handles, and EnableProject
        /// then draws only the plain bounds.
        /// </summary>
        protected int flags;
        /// <summary>
        /// Half of selectedHandleSize. It centers the middle handles on an edge and also sets how
        /// far EnableProject grows the bounds outline.
        /// </summary>
        protected int hotSpotRadius;
        protected int mainSize;

        #endregion

        #region Constructors

        internal ImageManager(int flags, int itemSize)
        {
            this.flags = flags;
            this.mainSize = itemSize;
            this.hotSpotRadius = 6;
        }

        #endregion

        #region Proprties

        internal int Flags
        {
            get
            {
                return this.flags;
            }
            set
            {
                this.flags = value;
            }
        }

        /// <summary>
        /// Each Has property tests one bit of flags. For example, flags = 129 (128 + 1) makes only
        /// HasTopLeft and HasLeftCenter true.
        /// </summary>
        internal bool HasTopLeft
        {
            get
            {
                return (flags & topLeft) == topLeft;
            }
        }

        internal bool HasTopCenter
        {
            get
            {
                return (flags & topCenter) == topCenter;
            }
        }

        internal bool HasTopRight
        {
            get
            {
                return (flags & topRight) == topRight;
            }
        }

        internal bool HasRightCenter
        {
            get
            {
                return (flags & rightCenter) == rightCenter;
            }
        }

        internal bool HasBottomRight
        {
            get
            {
                return (flags & bottomRight) == bottomRight;
            }
        }

        internal bool HasBottomCenter
        {
            get
            {
                return (flags & bottomCenter) == bottomCenter;
            }
        }

        internal bool HasBottomLeft
        {
            get
            {
                return (flags & bottomLeft) == bottomLeft;
            }
        }

        internal bool HasLeftCenter
        {
            get
            {
                return (flags & leftCenter) == leftCenter;
            }
        }

        #endregion

        #region Virtual Methods

        /// <summary>
        /// Builds a new brush for the handle markers. The caller owns it and must dispose it, as
        /// EnableProject does with using.
        /// </summary>
        internal SolidBrush IncreaseGroup(PathVisualAppearance appearance)
        {
            SolidBrush brush = appearance.Fill;
            if (brush != null)
            {
                // Copies the fill color with only R, G and B, so the copy is always fully opaque
                // even if the fill is translucent.
                brush = new SolidBrush(Color.FromArgb(brush.Color.R, brush.Color.G, brush.Color.B));
            }
            // An outline takes precedence over the fill. Each channel becomes about 75% white plus
            // 25% outline color, so black (0,0,0) gives about (191,191,191).
            if (appearance.Outline != null)
            {
                Color color = appearance.Outline.Color;
                double factor = 0.2509803921568627450980392156863d;
                double factorInv = 1.0d - factor;

                byte red = (byte)(255 * factorInv + color.R * factor);
                byte green = (byte)(255 * factorInv + color.G * factor);
                byte blue = (byte)(255 * factorInv + color.B * factor);
                brush = new SolidBrush(Color.FromArgb(red, green, blue));
            }

            // With neither fill nor outline set, a gray brush is returned, so the result is never
            // null.
            if (brush == null)
            {
                brush = new SolidBrush(Color.Gray);
            }

            return brush;
        }

        /// <summary>
        /// Returns the first enabled handle whose box contains (x, y), checked in clockwise order
        /// from top-left. It returns None when nothing matches. The InsideShape and RotationHandle
        /// values are never produced here.
        /// </summary>
        internal virtual DatabaseInvoker BuildContext(int x, int y, Rectangle r)
        {
            DatabaseInvoker[] hotNames = new DatabaseInvoker[]
                                        {
                                            DatabaseInvoker.TopLeft, 
                                            DatabaseInvoker.TopCenter, 
                                            DatabaseInvoker.TopRight,
                                            DatabaseInvoker.RightCenter,
                                            DatabaseInvoker.BottomRight,
                                            DatabaseInvoker.BottomCenter,
                                            DatabaseInvoker.BottomLeft,
                                            DatabaseInvoker.LeftCenter
                                        };

            // These two lists stay in step: entry j of hotNumbers is the index into hotNames of
            // the handle whose boxes are hotSpotsList[j].
            List<Rectangle[]> hotSpotsList = new List<Rectangle[]>();
            List<int> hotNumbers = new List<int>();
            Rectangle[] hotSpots = null;
            if (HasTopLeft)
            {
                hotSpots = GetHotSpot(r, DatabaseInvoker.TopLeft);
                hotSpotsList.Add(hotSpots);
                hotNumbers.Add(0);
            }
            if (HasTopCenter)
            {
                hotSpots = GetHotSpot(r, DatabaseInvoker.TopCenter);
                hotSpotsList.Add(hotSpots);
                hotNumbers.Add(1);
            }
            if (HasTopRight)
            {
                hotSpots = GetHotSpot(r, DatabaseInvoker.TopRight);
                hotSpotsList.Add(hotSpots);
                hotNumbers.Add(2);
            }
            if (HasRightCenter)
            {
                hotSpots = GetHotSpot(r, DatabaseInvoker.RightCenter);
                hotSpotsList.Add(hotSpots);
                hotNumbers.Add(3);
            }
            if (HasBottomRight)
            {
                hotSpots = GetHotSpot(r, DatabaseInvoker.BottomRight);
                hotSpotsList.Add(hotSpots);
                hotNumbers.Add(4);
            }
            if (HasBottomCenter)
            {
                hotSpots = GetHotSpot(r, DatabaseInvoker.BottomCenter);
                hotSpotsList.Add(hotSpots);
                hotNumbers.Add(5);
            }
            if (HasBottomLeft)
            {
                hotSpots = GetHotSpot(r, DatabaseInvoker.BottomLeft);
                hotSpotsList.Add(hotSpots);
                hotNumbers.Add(6);
            }
            if (HasLeftCenter)
            {
                hotSpots = GetHotSpot(r, DatabaseInvoker.LeftCenter);
                hotSpotsList.Add(hotSpots);
                hotNumbers.Add(7);
            }

            // hotSpots is still null only when no flag bit is set, so the scan is skipped and None
            // is returned.
            if (hotSpots != null)
            {
                for (int j = 0; j < hotSpotsList.Count; ++j)
                {
                    hotSpots = hotSpotsList[j];
                    for (int i = 0; i < hotSpots.Length; ++i)
                    {
                        if (hotSpots[i].Contains(x, y))
                        {
                            return hotNames[hotNumbers[j]];
                        }
                    }
                }
            }

            return DatabaseInvoker.None;
        }

        /// <summary>
        /// Places a selectedHandleSize square just outside r at the requested handle. For r =
        /// (100,100,50,40), TopLeft is (88,88,12,12) and BottomRight is (150,140,12,12).
        /// </summary>
        internal virtual Rectangle[] GetHotSpot(Rectangle r, DatabaseInvoker connhot)
        {
            int selectedBoxSize = ImageManager.selectedHandleSize;
            int offset = hotSpotRadius;

            // For None, InsideShape or RotationHandle no case matches, so the single entry stays
            // an empty (0,0,0,0) rectangle, which contains no point.
            Rectangle[] rec = new Rectangle[1];

            switch (connhot)
            {
                case DatabaseInvoker.TopLeft:
                    rec[0] = new Rectangle(r.X - selectedBoxSize, r.Y - selectedBoxSize, selectedBoxSize, selectedBoxSize);
                    break;
                case DatabaseInvoker.TopCenter:
                    // With r.Width = 50, x = 100 + 25 − 6 = 119, so the 12-pixel box spans 119 to
                    // 131 and is centered on the edge's midpoint 125.
                    rec[0] = new Rectangle(r.X + r.Width / 2 - offset, r.Y - selectedBoxSize, selectedBoxSize, selectedBoxSize);
                    break;
                case DatabaseInvoker.TopRight:
                    rec[0] = new Rectangle(r.X + r.Width, r.Y - selectedBoxSize, selectedBoxSize, selectedBoxSize);
                    break;
                case DatabaseInvoker.RightCenter:
                    rec[0] = new Rectangle(r.X + r.Width, r.Y + r.Height / 2 - offset, selectedBoxSize, selectedBoxSize);
                    break;
                case DatabaseInvoker.BottomRight:
                    rec[0] = new Rectangle(r.X + r.Width, r.Y + r.Height, selectedBoxSize, selectedBoxSize);
                    break;
                case DatabaseInvoker.BottomCenter:
                    rec[0] = new Rectangle(r.X + r.Width / 2 - offset, r.Y + r.Height, selectedBoxSize, selectedBoxSize);
                    break;
                case DatabaseInvoker.BottomLeft:
                    rec[0] = new Rectangle(r.X - selectedBoxSize, r.Y + r.Height, selectedBoxSize, selectedBoxSize);
                    break;
                case DatabaseInvoker.LeftCenter:
                    rec[0] = new Rectangle(r.X - selectedBoxSize, r.Y + r.Height / 2 - offset, selectedBoxSize, selectedBoxSize);
                    break;
            }

            return rec;
        }

        /// <summary>
        /// Draws the shape bounds, and when any handle bit is set it also draws the handles.
        /// shapeBounds is a struct copy, so the caller's rectangle is not changed by the inflating
        /// below.
        /// </summary>
        internal virtual void EnableProject(Graphics graphics, Rectangle shapeBounds, PathVisualAppearance appearance)
        {
            if (flags != 0)
            {
                // Grows the rectangle by hotSpotRadius on every side before filling and outlining
                // it, so the drawn frame reaches past the shape.
                shapeBounds.Inflate(hotSpotRadius, hotSpotRadius);
                if (appearance.Fill != null)
                {
                    graphics.FillRectangle(appearance.Fill, shapeBounds);
                }
                if (appearance.Outline != null)
                {
                    graphics.DrawRectangle(appearance.Outline, shapeBounds);
                }
                // Shrinks it back, because the handle boxes must be placed relative to the
                // original bounds, just as BuildContext places them for hit-testing.
                shapeBounds.Inflate(-hotSpotRadius, -hotSpotRadius);

                Rectangle[] hotSpots = null;

                // appearance.IncreaseStream holds this brush only inside the using block, and it
                // is cleared before the brush is disposed. Any ProcessDisk override that reads it
                // therefore sees a live brush.
                using (SolidBrush hotSpotBrush = IncreaseGroup(appearance))
                {
                    appearance.IncreaseStream = hotSpotBrush;
                    if (HasTopLeft)
                    {
                        hotSpots = GetHotSpot(shapeBounds, DatabaseInvoker.TopLeft);
                        ProcessDisk(graphics, hotSpots, appearance);
                    }
                    if (HasTopCenter)
                    {
                        hotSpots = GetHotSpot(shapeBounds, DatabaseInvoker.TopCenter);
                        ProcessDisk(graphics, hotSpots, appearance);
                    }
                    if (HasTopRight)
                    {
                        hotSpots = GetHotSpot(shapeBounds, DatabaseInvoker.TopRight);
                        ProcessDisk(graphics, hotSpots, appearance);
                    }
                    if (HasRightCenter)
                    {
                        hotSpots = GetHotSpot(shapeBounds, DatabaseInvoker.RightCenter);
                        ProcessDisk(graphics, hotSpots, appearance);
                    }
                    if (HasBottomRight)
                    {
                        hotSpots = GetHotSpot(shapeBounds, DatabaseInvoker.BottomRight);
                        ProcessDisk(graphics, hotSpots, appearance);
                    }
                    if (HasBottomCenter)
                    {
                        hotSpots = GetHotSpot(shapeBounds, DatabaseInvoker.BottomCenter);
                        ProcessDisk(graphics, hotSpots, appearance);
                    }
                    if (HasBottomLeft)
                    {
                        hotSpots = GetHotSpot(shapeBounds, DatabaseInvoker.BottomLeft);
                        ProcessDisk(graphics, hotSpots, appearance);
                    }
                    if (HasLeftCenter)
                    {
                        hotSpots = GetHotSpot(shapeBounds, DatabaseInvoker.LeftCenter);
                        ProcessDisk(graphics, hotSpots, appearance);
                    }
                    appearance.IncreaseStream = null;
                }
            }
            else
            {
                // With no handles enabled, the bounds are drawn at their exact size, without the
                // hotSpotRadius margin.
                if (appearance.Fill != null)
                {
                    graphics.FillRectangle(appearance.Fill, shapeBounds);
                }
                if (appearance.Outline != null)
                {
                    graphics.DrawRectangle(appearance.Outline, shapeBounds);
                }
            }
        }

        /// <summary>
        /// Virtual drawing hooks for one handle marker, one overload for a point and one for boxes
        /// from GetHotSpot. Both do nothing in this class.
        /// </summary>
        internal virtual void ProcessDisk(Graphics graphics, int x, int y, PathVisualAppearance appearance)
        {
        }

        internal virtual void ProcessDisk(Graphics graphics, Rectangle[] hotSpot, PathVisualAppearance appearance)
        {
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Maps each of three ResizeHandleStyle values to its subclass. Any other value leaves the
        /// result null, so callers must handle a null return.
        /// </summary>
        internal static ImageManager Enable(ResizeHandleStyle handleStyle, int flags, int mainSize)
        {
            ImageManager hotSpot = null;
            switch (handleStyle)
            {
                case ResizeHandleStyle.Round:
                    hotSpot = new OptionsConverter(flags, mainSize);
                    break;
                case ResizeHandleStyle.Square:
                    hotSpot = new FunctionSet(flags, mainSize);
                    break;
                case ResizeHandleStyle.Diamond:
                    hotSpot = new OutlineResolver(flags, mainSize);
                    break;
            }
            return hotSpot;
        }

        #endregion
    }
}
