/*
 * Builds the root WPF canvas for one PDF page and the coordinate mapping that the drawing
 * callbacks use to place content on it. The constructor sizes and clips the root canvas to the
 * page, swapping width and height for quarter-turn rotations, and derives the device matrix from
 * the page box and rotation. It also seeds the canvas stack and the counter stack that the
 * callbacks push and pop while drawing. ReplaceView hands back the top of the canvas stack, which
 * is the root once every pushed canvas has been popped.
 */
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.Graphics;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;

namespace SeldaZo
{
    internal partial class EditorHelper :
        ReferenceProvider
    {

        #region Private Data Members

        /// <summary>
        /// Page width in canvas units after rotation, so it holds the PDF height when the page is
        /// turned by 90 or 270 degrees.
        /// </summary>
        double m_PageWidth;

        double m_PageHeight;

        /// <summary>
        /// Scratch buffer that colour-space conversions write into; the drawing callbacks read only
        /// its first three bytes as red, green and blue.
        /// </summary>
        byte[] m_Rgb;

        /// <summary>
        /// Device-space bounds of the latest clip; shading and pattern fills use it to limit their
        /// area, and it is reset to the full page when a clip scope ends.
        /// </summary>
        System.Windows.Rect m_LastBounds;

        MivaFen.Rendering.PdfRendererSettings m_RendererSettings;

        /// <summary>
        /// Canvas nesting; the root page canvas stays at the bottom, and clip, pattern and
        /// soft-mask canvases are pushed above it.
        /// </summary>
        Stack<Canvas> m_CanvasStack;

        /// <summary>
        /// One single-element array per open save scope, counting the clip canvases pushed in that
        /// scope; an array is used so Peek()[0]++ changes the stored count in place.
        /// </summary>
        Stack<int[]> m_IndexerStack;

        Canvas m_CurrentCanvas;

        /// <summary>
        /// Canvas that the latest text clip created, so later text clips in the same scope merge
        /// into it instead of nesting.
        /// </summary>
        Canvas m_ClipCanvas;

        PdfMatrix m_DeviceMatrix;

        /// <summary>
        /// Separate copy of the device matrix that pattern fills start from; only the soft-mask
        /// setup replaces it.
        /// </summary>
        PdfMatrix m_ImageDeviceMatrix;


        #endregion


        #region Construction

        internal EditorHelper(
            MivaFen.Rendering.PdfRendererSettings settings,
            PdfStandardRectangle pageBounds,
            int rotation)
        {

            m_RendererSettings = settings;

            m_CanvasStack = new Stack<Canvas>();

            Canvas canvas0 = new Canvas();

            m_CanvasStack.Push(canvas0);

            // Quarter turns swap the axes: a 612 by 792 page with rotation 90 yields a canvas 792
            // wide and 612 high.
            if (rotation == 0 || rotation == 180 || rotation == -180)
            {
                m_PageWidth = pageBounds.Width;
                m_PageHeight = pageBounds.Height;
            }
            else
            {
                m_PageWidth = pageBounds.Height;
                m_PageHeight = pageBounds.Width;
            }

            canvas0.Width = m_PageWidth;
            canvas0.Height = m_PageHeight;

            RectangleGeometry clip0 = new RectangleGeometry(new System.Windows.Rect(0, 0, m_PageWidth, m_PageHeight));
            canvas0.Clip = clip0;

            // The device matrix must be built before the copy below, which pattern fills use.
            this.m_DeviceMatrix = UpdateActivity(pageBounds.LLX, pageBounds.LLY, pageBounds.URX, pageBounds.URY, rotation);

            m_ImageDeviceMatrix = new MivaFen.Graphics.PdfMatrix(m_DeviceMatrix);

            m_CurrentCanvas = canvas0;

            m_Rgb = new byte[16384];
            m_IndexerStack = new Stack<int[]>();

            // Base counter, so clips issued before any save scope opens still have an entry to
            // count into.
            m_IndexerStack.Push(new int[1]);

            m_LastBounds = new System.Windows.Rect(0, 0, m_PageWidth, m_PageHeight);


        }

        #endregion


        #region Public Methods

        internal Canvas ReplaceView()
        {

            return m_CanvasStack.Peek();

        }

        #endregion

        /// <summary>
        /// Builds the page-to-canvas matrix for rotations 0, ±90, ±180 and ±270 from translate,
        /// scale and rotate steps; each case flips one axis with a negative scale, and any other
        /// rotation value falls through and returns the untransformed new matrix.
        /// </summary>
        internal MivaFen.Graphics.PdfMatrix UpdateActivity(double llx, double lly, double urx, double ury, int rotation)
        {
            double unitScaleX = 1;
            double unitScaleY = 1;
            MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix();
            switch (rotation)
            {
                case 0:
                    //default
                    matrix.Translate(-llx, ury);
                    matrix.Scale(unitScaleX, -unitScaleY);
                    break;
                case 90:
                case -270:
                    matrix.Rotate(90);
                    matrix.Scale(unitScaleX, -unitScaleY);
                    matrix.Translate(-llx, -lly);
                    break;
                case 180:
                case -180:
                    matrix.Scale(-unitScaleX, unitScaleY);
                    matrix.Translate(-urx, -lly);
                    break;
                case 270:
                case -90:
                    matrix.Rotate(-90);
                    matrix.Scale(unitScaleX, -unitScaleY);
                    matrix.Translate(-urx, -ury);
                    break;
            }
            return matrix;
        }
    }
}
