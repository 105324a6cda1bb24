using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Forms;
using MivaFen.View.Win;

namespace MivaFen.View.Annotations
{
    /// <summary>
    /// Represents a visual polyline annotation object.
    /// </summary>
    public class PdfVisualPolylineAnnotation : PdfVisualMarkupAnnotation
    {
        /// <summary>
        /// Typed view of the annotation, kept so polyline members need no cast.
        /// </summary>
        private PdfPolylineAnnotation polylineHandle;
        /// <summary>
        /// Bounds captured before the last point change; null means nothing is waiting for
        /// EndUpdate.
        /// </summary>
        private PdfVisualRectangle updatedRectangle;

        /// <summary>
        /// Initializes a new instance of <see cref="Annotations.PdfVisualPolylineAnnotation"/> class with specified
        /// annotation object.
        /// </summary>
        /// <param name="annotation">Specifies the annotation object.</param>
        public PdfVisualPolylineAnnotation(PdfPolylineAnnotation annotation) : base(annotation)
        {
            polylineHandle = annotation;
            this.requiresUpdatedAppearanceOnSizeChange = true;
            this.updatedRectangle = null;
        }

        /// <summary>
        /// Gets or sets the array of points.
        /// </summary>
        public PdfPoint[] Points
        {
            get
            {
                return this.polylineHandle.Points;
            }
            set
            {
                // The old bounds must be read before the points are replaced, so the area the
                // previous shape covered can be cleared.
                updatedRectangle = polylineHandle.VisualRectangle;
                this.polylineHandle.Points = value;
                Dictionary<PdfVisualAnnotation, PdfVisualRectangle> oldRectangles = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>();
                oldRectangles[this] = updatedRectangle;
                // New points can change the bounds, so a layout request carrying the old rectangle
                // is made instead of a plain redraw.
                DisconnectPartition(PartitionDesigner.nameHandle, oldRectangles);
            }
        }

        /// <summary>
        /// Gets or sets the color used to fill the endpoint of the line.
        /// </summary>
        public PdfColor InteriorColor
        {
            get
            {
                return this.polylineHandle.InteriorColor;
            }
            set
            {
                this.polylineHandle.InteriorColor = value;
                DisconnectPartition(PartitionDesigner.pathSet);
            }
        }

        /// <summary>
        /// Gets or sets the polyline annotation border  
        /// </summary>
        public PdfAnnotationBorder Border
        {
            get
            {
                return this.polylineHandle.Border;
            }
            set
            {
                this.polylineHandle.Border = value;
                DisconnectPartition(PartitionDesigner.pathSet);
            }
        }
        
        /// <summary>
        /// Ends a batch with one request: layout with the old bounds if the points changed during
        /// the batch, otherwise a redraw.
        /// </summary>
        public override void EndUpdate()
        {
            if (isUpdating)
            {
                isUpdating = false;
                Dictionary<PdfVisualAnnotation, PdfVisualRectangle> oldRectangles = null;
                PartitionDesigner lastManager = PartitionDesigner.pathSet;
                if (updatedRectangle != null)
                {
                    lastManager = PartitionDesigner.nameHandle;
                    oldRectangles = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>();
                    oldRectangles[this] = updatedRectangle;
                    // Cleared here so a later batch does not report an outdated rectangle.
                    updatedRectangle = null;
                }
                DisconnectPartition(lastManager, oldRectangles);
            }
        }
    }

}
