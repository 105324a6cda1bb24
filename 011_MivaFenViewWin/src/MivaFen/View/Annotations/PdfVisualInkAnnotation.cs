/*
 * Lets an ink annotation be edited on screen by forwarding Points and Ink to the wrapped
 * annotation and then calling DisconnectPartition. Setting Points first saves the annotation's
 * VisualRectangle, then passes it keyed by this object with PartitionDesigner.nameHandle; setting
 * Ink passes PartitionDesigner.pathSet alone. EndUpdate picks between those two calls based on
 * whether a saved rectangle is still held.
 */
using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Win;

namespace MivaFen.View.Annotations
{
    /// <summary>
    /// Represents a Visual Ink annotation object.
    /// </summary>
    public class PdfVisualInkAnnotation : PdfVisualMarkupAnnotation
    {
        private PdfInkAnnotation inkHandle;
        /// <summary>
        /// Rectangle saved by the last Points assignment; EndUpdate hands it on and resets it, so
        /// null means no point change is pending.
        /// </summary>
        private PdfVisualRectangle updatedRectangle;

        public PdfVisualInkAnnotation(PdfInkAnnotation annotation) : base(annotation)
        {
            inkHandle = annotation;
            this.requiresUpdatedAppearanceOnSizeChange = true;
            this.updatedRectangle = null;
        }

        /// <summary>
        /// Gets or sets the Ink annotation path list.
        /// </summary>
        public PdfPoint[][] Points
        {
            get
            {
                return inkHandle.Points;
            }
            set
            {
                // Read before the new points are assigned, so it is the rectangle as it was before
                // this change.
                updatedRectangle = inkHandle.VisualRectangle;
                inkHandle.Points = value;
                Dictionary<PdfVisualAnnotation, PdfVisualRectangle> oldRectangles = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>();
                oldRectangles[this] = updatedRectangle;
                DisconnectPartition(PartitionDesigner.nameHandle, oldRectangles);
            }
        }

        /// <summary>
        /// Gets or sets the ink annotation border/outline style.
        /// </summary>
        public PdfAnnotationBorder Ink
        {
            get
            {
                return inkHandle.Ink;
            }
            set
            {
                inkHandle.Ink = value;
                DisconnectPartition(PartitionDesigner.pathSet);
            }
        }

        public override void EndUpdate()
        {
            // When isUpdating is false, EndUpdate does nothing.
            if (isUpdating)
            {
                isUpdating = false;
                Dictionary<PdfVisualAnnotation, PdfVisualRectangle> oldRectangles = null;
                PartitionDesigner lastManager = PartitionDesigner.pathSet;
                // A saved rectangle is passed on once and then cleared, so a later EndUpdate falls
                // back to pathSet with no rectangles.
                if (updatedRectangle != null)
                {
                    lastManager = PartitionDesigner.nameHandle;
                    oldRectangles = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>();
                    oldRectangles[this] = updatedRectangle;
                    updatedRectangle = null;
                }
                DisconnectPartition(lastManager, oldRectangles);
            }
        }
    }
}
