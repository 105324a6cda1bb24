/*
 * Holds fill-pattern settings as plain read-write properties backed by private fields. They cover
 * geometry (bounding box, area, x and y steps, matrix), the tile surface, canvas, shading and a
 * packed fill color. Setters neither check nor copy their values, so arrays assigned here stay
 * shared with the caller. Instances come only from the internal constructor, and
 * GetBboxClippedByPage is the one member that computes anything.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Core
{
    #region GraphicPattern

    /// <summary>Provide public access to the pattern color.</summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public class GraphicPattern
    {
        internal GraphicPattern()
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public double[] Bbox
        {
            get { return this.bbox; }
            set{this.bbox = value;} 
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public double[] Area
        {
            get{return this.area;}
             set{this.area = value;} 
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfRenderingSurface Tile
        {
            get{return this.tile;}
             set{this.tile = value;} 
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public object Canvas
        {
            get{return this.canvas;}
             set{this.canvas = value;} 
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public GraphicShading Shading
        {
            get{return this.shading;}
             set{this.shading = value;} 
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public double XStep
        {
            get{return this.xstep;}
             set{this.xstep = value;} 
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public double YStep
        {
            get{return this.ystep;}
             set{this.ystep = value;} 
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfMatrix Matrix
        {
            get{return this.matrix;}
             set{this.matrix = value;} 
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public int ArgbFill
        {
            get{return this.argbfill;}
             set{this.argbfill = value;} 
        }
        
        /// <summary>
        /// Return BBox containing area to fill 
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public double[] GetBboxClippedByPage(PdfStandardRectangle pageBox)
        {
            // Copies bbox into a new array, so this method leaves the stored box unchanged; bbox
            // must be set first and hold at least four entries.
            double[] xv = new double[4]; 
                xv[0]=bbox[0];
                xv[1]=bbox[1]; 
                xv[2]=bbox[2];
                   // Only the upper x and y are capped, at four times the page's upper-right
                   // corner; the lower corner passes through. Example: bbox {0, 0, 5000, 300} on a
                   // page with URX 612 and URY 792 gives {0, 0, 2448, 300}.
                   if(xv[2]>(4 * pageBox.URX))
                   xv[2]=(4 * pageBox.URX);
                xv[3]=bbox[3];
                   if(xv[3]>(4 * pageBox.URY))
                   xv[3]=(4 * pageBox.URY);
            return xv;         
        }

        /// <summary>
        /// Read as {llx, lly, urx, ury}: GetBboxClippedByPage treats indexes 2 and 3 as the upper
        /// bounds it compares with URX and URY.
        /// </summary>
        private double[] bbox;
        private double[] area;
        private PdfRenderingSurface tile;
        private object canvas;
        private GraphicShading shading;
        private double xstep;
        private double ystep;
        private PdfMatrix matrix;
        private int argbfill;
    }
    #endregion
}
