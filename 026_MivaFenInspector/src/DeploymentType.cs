/*
 * Holds an outline pen and a fill brush and paints a box with them, either as a plain rectangle or
 * as a frame with small handles at its four corners and four edge midpoints. SplitBookmark does
 * the drawing. Join turns the pen's dash style into dash lengths scaled by its width. The Dispose
 * and finalizer pair releases both drawing objects at most once. Either object may be null, and
 * then the matching fill or outline step is skipped.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace MivaFen.Inspector
{
    public class DeploymentType : IDisposable
    {
        /// <summary>
        /// The default style is a dark gray dashed outline of width 1.875 with no brush, so
        /// SplitBookmark draws only outlines.
        /// </summary>
        public DeploymentType()
        {
            this.activeAddress = new Pen(Color.DarkGray, 1.875f);
            this.activeAddress.DashStyle = DashStyle.Dash;
        }
        /// <summary>
        /// Stores the given pen and brush as they are. Dispose later disposes these same objects,
        /// so this instance takes ownership of them.
        /// </summary>
        public DeploymentType(System.Drawing.Pen firstContainer, System.Drawing.SolidBrush activeAddress)
        {
            this.activeAddress = firstContainer;
            userDataDisposed = activeAddress;
        }

        /// <summary>
        /// A DefaultValue of null lets a property grid treat a missing pen as the default and show
        /// any set pen as changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)]
        [NotifyParentProperty(true)]
        [DefaultValue(typeof(Pen), null)]
        [Browsable(true)]
        public Pen Publish
        {
            get
            {
                return this.activeAddress;
            }
            // Replaces the pen without disposing the previous one. Only the pen held when Dispose
            // runs is released.
            set
            {
                this.activeAddress = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        [NotifyParentProperty(true)]
        [DefaultValue(typeof(SolidBrush), null)]
        [Browsable(true)]
        public SolidBrush ReduceAspect
        {
            get
            {
                return userDataDisposed;
            }
            // The same rule as for the pen applies here: the old brush is not disposed.
            set
            {
                this.userDataDisposed = value;
            }
        }

        /// <summary>
        /// Paints a box at x = activeAddress and y = userDataDisposed, with width currentNode and
        /// height addressSet. When queryHeader is false it fills and outlines a plain rectangle.
        /// When it is true it uses the handle shape, with addressMap as the handle diameter. The
        /// brush is applied before the pen, so the outline stays on top of the fill.
        /// </summary>
        internal void SplitBookmark(System.Drawing.Graphics firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet, bool queryHeader, int addressMap)
        {
            if (queryHeader)
            {
                if (this.userDataDisposed is object)
                {
                    GraphicsPath shapePath = new GraphicsPath();
                    // The filled path runs clockwise from the top-left corner. It uses quarter
                    // arcs of diameter addressMap centred on each corner and edge midpoint, joined
                    // by straight edge pieces that stop half a diameter short of each centre.
                    // Halves use integer division, so an odd addressMap of 7 gives an offset of 3.
                    shapePath.AddArc(activeAddress - addressMap / 2, userDataDisposed - addressMap / 2, addressMap, addressMap, 180.0f, 90.0f);
                    shapePath.AddLine(activeAddress + addressMap / 2, userDataDisposed, activeAddress + currentNode / 2 - addressMap / 2, userDataDisposed);
                    shapePath.AddArc(activeAddress + currentNode / 2 - addressMap / 2, userDataDisposed - addressMap / 2, addressMap, addressMap, 270.0f, 90.0f);
                    shapePath.AddLine(activeAddress + currentNode / 2 + addressMap / 2, userDataDisposed, activeAddress + currentNode - addressMap / 2, userDataDisposed);
                    shapePath.AddArc(activeAddress + currentNode - addressMap / 2, userDataDisposed - addressMap / 2, addressMap, addressMap, 270.0f, 90.0f);
                    shapePath.AddLine(activeAddress + currentNode, userDataDisposed + addressMap / 2, activeAddress + currentNode, userDataDisposed + addressSet / 2 - addressMap / 2);
                    shapePath.AddArc(activeAddress + currentNode - addressMap / 2, userDataDisposed + addressSet / 2 - addressMap / 2, addressMap, addressMap, 0.0f, 90.0f);
                    shapePath.AddLine(activeAddress + currentNode, userDataDisposed + addressSet / 2 + addressMap / 2, activeAddress + currentNode, userDataDisposed + addressSet - addressMap / 2);
                    shapePath.AddArc(activeAddress + currentNode - addressMap / 2, userDataDisposed + addressSet - addressMap / 2, addressMap, addressMap, 0.0f, 90.0f);
                    shapePath.AddLine(activeAddress + currentNode - addressMap / 2, userDataDisposed + addressSet, activeAddress + currentNode / 2 + addressMap / 2, userDataDisposed + addressSet);
                    shapePath.AddArc(activeAddress + currentNode / 2 - addressMap / 2, userDataDisposed + addressSet - addressMap / 2, addressMap, addressMap, 90.0f, 90.0f);
                    shapePath.AddLine(activeAddress + currentNode / 2 - addressMap / 2, userDataDisposed + addressSet, activeAddress + addressMap / 2, userDataDisposed + addressSet);
                    shapePath.AddArc(activeAddress - addressMap / 2, userDataDisposed + addressSet - addressMap / 2, addressMap, addressMap, 90.0f, 90.0f);
                    shapePath.AddLine(activeAddress, userDataDisposed + addressSet - addressMap / 2, activeAddress, userDataDisposed + addressSet / 2 + addressMap / 2);
                    shapePath.AddArc(activeAddress - addressMap / 2, userDataDisposed + addressSet / 2 - addressMap / 2, addressMap, addressMap, 180.0f, 90.0f);
                    shapePath.AddLine(activeAddress, userDataDisposed + addressSet / 2 - addressMap / 2, activeAddress, userDataDisposed + addressMap / 2);
                    firstContainer.FillPath(this.userDataDisposed, shapePath);
                }
                if (this.activeAddress is object)
                {
                    GraphicsPath shapePath = new GraphicsPath();
                    // The outline path draws a full circle at each of the eight handle points,
                    // with lines between the circle edges. For example, with x=10, y=20, width
                    // 100, height 60 and addressMap 8, the circles are centred at (10,20),
                    // (60,20), (110,20), (110,50), (110,80), (60,80), (10,80) and (10,50), and the
                    // first top line runs from x 14 to x 56.
                    shapePath.AddEllipse(activeAddress - addressMap / 2, userDataDisposed - addressMap / 2, addressMap, addressMap);
                    shapePath.AddLine(activeAddress + addressMap / 2, userDataDisposed, activeAddress + currentNode / 2 - addressMap / 2, userDataDisposed);
                    shapePath.AddEllipse(activeAddress + currentNode / 2 - addressMap / 2, userDataDisposed - addressMap / 2, addressMap, addressMap);
                    shapePath.AddLine(activeAddress + currentNode / 2 + addressMap / 2, userDataDisposed, activeAddress + currentNode - addressMap / 2, userDataDisposed);
                    shapePath.AddEllipse(activeAddress + currentNode - addressMap / 2, userDataDisposed - addressMap / 2, addressMap, addressMap);
                    shapePath.AddLine(activeAddress + currentNode, userDataDisposed + addressMap / 2, activeAddress + currentNode, userDataDisposed + addressSet / 2 - addressMap / 2);
                    shapePath.AddEllipse(activeAddress + currentNode - addressMap / 2, userDataDisposed + addressSet / 2 - addressMap / 2, addressMap, addressMap);
                    shapePath.AddLine(activeAddress + currentNode, userDataDisposed + addressSet / 2 + addressMap / 2, activeAddress + currentNode, userDataDisposed + addressSet - addressMap / 2);
                    shapePath.AddEllipse(activeAddress + currentNode - addressMap / 2, userDataDisposed + addressSet - addressMap / 2, addressMap, addressMap);
                    shapePath.AddLine(activeAddress + currentNode - addressMap / 2, userDataDisposed + addressSet, activeAddress + currentNode / 2 + addressMap / 2, userDataDisposed + addressSet);
                    shapePath.AddEllipse(activeAddress + currentNode / 2 - addressMap / 2, userDataDisposed + addressSet - addressMap / 2, addressMap, addressMap);
                    shapePath.AddLine(activeAddress + currentNode / 2 - addressMap / 2, userDataDisposed + addressSet, activeAddress + addressMap / 2, userDataDisposed + addressSet);
                    shapePath.AddEllipse(activeAddress - addressMap / 2, userDataDisposed + addressSet - addressMap / 2, addressMap, addressMap);
                    shapePath.AddLine(activeAddress, userDataDisposed + addressSet - addressMap / 2, activeAddress, userDataDisposed + addressSet / 2 + addressMap / 2);
                    shapePath.AddEllipse(activeAddress - addressMap / 2, userDataDisposed + addressSet / 2 - addressMap / 2, addressMap, addressMap);
                    shapePath.AddLine(activeAddress, userDataDisposed + addressSet / 2 - addressMap / 2, activeAddress, userDataDisposed + addressMap / 2);
                    firstContainer.DrawPath(this.activeAddress, shapePath);
                }
            }
            else
            {
                if (this.userDataDisposed is object)
                {
                    firstContainer.FillRectangle(this.userDataDisposed, activeAddress, userDataDisposed, currentNode, addressSet);
                }
                if (this.activeAddress is object)
                {
                    firstContainer.DrawRectangle(this.activeAddress, activeAddress, userDataDisposed, currentNode, addressSet);
                }
            }
        }
        
        /// <summary>
        /// Turns the pen's dash style into dash and gap lengths in the pen's own units by
        /// multiplying the unit pattern by Width. For example, Dash at width 2 gives {6, 2} and
        /// DashDot gives {6, 2, 2, 2}. Styles not listed, such as Solid, return null, and so does
        /// Custom when DashPattern is null.
        /// </summary>
        internal static double[] Join(System.Drawing.Pen firstContainer)
        {
            double[] spaces = null;
            // Each case builds a new array, so callers get their own copy to change.
            switch (firstContainer.DashStyle)
            {
                case System.Drawing.Drawing2D.DashStyle.Dash:
                    {
                        spaces = new double[] { firstContainer.Width * 3, firstContainer.Width * 1 };
                        break;
                    }

                case System.Drawing.Drawing2D.DashStyle.Dot:
                    {
                        spaces = new double[] { firstContainer.Width, firstContainer.Width };
                        break;
                    }

                case System.Drawing.Drawing2D.DashStyle.DashDot:
                    {
                        spaces = new double[] { firstContainer.Width * 3, firstContainer.Width, firstContainer.Width, firstContainer.Width };
                        break;
                    }

                case System.Drawing.Drawing2D.DashStyle.DashDotDot:
                    {
                        spaces = new double[] { firstContainer.Width * 3, firstContainer.Width, firstContainer.Width, firstContainer.Width, firstContainer.Width, firstContainer.Width };
                        break;
                    }

                case System.Drawing.Drawing2D.DashStyle.Custom:
                    {
                        if (firstContainer.DashPattern is object)
                        {
                            spaces = new double[firstContainer.DashPattern.Length];
                            // Custom patterns are scaled element by element, so a pattern of {2,
                            // 1} at width 3 becomes {6, 3}.
                            for (int i = 0, loopTo = spaces.Length - 1; i <= loopTo; i += 1)
                                spaces[i] = firstContainer.DashPattern[i] * firstContainer.Width;
                        }
                        break;
                    }
            }

            return spaces;
        }


        /// <summary>
        /// Set once the pen and brush have been released, so that OrderPackage cannot release them
        /// twice.
        /// </summary>
        private bool firstContainer;
        /// <summary>
        /// Fill brush. When it is null, no fill is painted.
        /// </summary>
        private SolidBrush userDataDisposed;
        /// <summary>
        /// Outline pen. When it is null, no outline is painted.
        /// </summary>
        private Pen activeAddress;

        
        /// <summary>
        /// Releases the pen and brush at most once, whichever of Dispose or the finalizer calls
        /// first. The flag set at the end turns any later call into a no-op.
        /// </summary>
        protected virtual void OrderPackage(bool firstContainer)
        {
            if ((this.firstContainer ? 1 : 0) == 0)
            {
                if (activeAddress is object)
                {
                    activeAddress.Dispose();
                }
                if (userDataDisposed is object)
                {
                    userDataDisposed.Dispose();
                }
                this.firstContainer = true;
            }
        }
        ~DeploymentType()
        {
            OrderPackage(false);
        }
    public void Dispose()
        {
            OrderPackage(true);
            // Suppresses the finalizer, which would otherwise call OrderPackage again only to find
            // the flag already set.
            GC.SuppressFinalize(this);
        }
    }
    
   
   

    
}
