/*
 * Carries one tile request from the view to ImageLoader. It holds the SynchronizationContext to
 * report back on, the outlines the tile covers and its bounds. It also holds the pixel buffer,
 * render list and renderer, plus horizontal and vertical scales. Arrays and lists are kept by
 * reference, so rendering writes straight into the caller's pixel buffer.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using MivaFen.Content;
using MivaFen.Rendering;

namespace MivaFen.View.Win
{ 
    internal class ReferenceTree
    {
        #region Fields

        private SynchronizationContext context;
        private List<OutlineInfo> outlines;
        private uint version;
        /// <summary>
        /// Left, top, right, bottom in that order; ImageLoader derives width and height from them.
        /// </summary>
        private int[] bounds;
        private DialogEditor renderer;
        private MivaFen.Rendering.PdfRenderList renderList;
        private int[] pixels;
        private int tag;
        private bool flag;
        private double horizontalScale;
        private double verticalScale;

        #endregion

        #region Contructors

        internal ReferenceTree(SynchronizationContext context, List<OutlineInfo> outlines,
            int[] bounds, double horizontalScale, double verticalScale, DialogEditor renderer,
            MivaFen.Rendering.PdfRenderList renderList, int[] pixels)
        {
            this.context = context;
            this.outlines = outlines;
            this.bounds = bounds;
            this.horizontalScale = horizontalScale;
            this.verticalScale = verticalScale;
            this.renderer = renderer;
            this.renderList = renderList;
            this.pixels = pixels;
        }
        #endregion

        #region Properties

        internal SynchronizationContext TestControl
        {
            get { return context; }
        }

        /// <summary>
        /// ImageLoader reads the first outline for the view keys and the pane it renders, so the
        /// list must not be empty.
        /// </summary>
        internal List<OutlineInfo> Build
        {
            get { return outlines; }
        }

        internal uint TestBitmap
        {
            get { return version; }
            set
            {
                version = value;
            }
        }

        internal int[] ExitDevice
        {
            get { return bounds; }
        }

        /// <summary>
        /// Its AddOutline flag decides whether ImageLoader copies pixels into the outlines or only
        /// posts pathPosition.
        /// </summary>
        internal DialogEditor BuildTreeNode
        {
            get { return renderer; }
        }

        internal MivaFen.Rendering.PdfRenderList UpdateMenuItem
        {
            get { return renderList; }
        }

        internal int[] OrderComponent
        {
            get { return pixels; }
        }

        internal int CheckActivity
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }

        internal bool EditComponent
        {
            get
            {
                return flag;
            }
            set
            {
                flag = value;
            }
        }

        /// <summary>
        /// Passed to RenderTile along with DeleteOptions as the two scale values.
        /// </summary>
        internal double RegisterPage
        {
            get { return horizontalScale; }
        }

        internal double DeleteOptions
        {
            get { return verticalScale; }
        }

        #endregion
    }
}
