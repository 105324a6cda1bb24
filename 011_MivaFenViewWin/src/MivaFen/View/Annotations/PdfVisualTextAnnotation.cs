using System;
using MivaFen.Annotations;
using MivaFen.Documents;
using MivaFen.Graphics;
using MivaFen.Forms;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Security;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.View.Win;


namespace MivaFen.View.Annotations
{
    /// <summary>
    /// Represents a Visual Text annotation object.
    /// </summary>
    public class PdfVisualTextAnnotation : PdfVisualMarkupAnnotation
    {
        internal const string MarkedStateModel = "Marked";
        internal const string ReviewStateModel = "Review";

        /// <summary>
        /// Typed view of the annotation, kept so text-note members need no cast.
        /// </summary>
        private PdfTextAnnotation textHandle;

        /// <summary>
        /// Initializes new instance of <see cref="Annotations.PdfVisualTextAnnotation"/> class with specified annotation object.
        /// </summary>
        /// <param name="annotation">Specifies the text annotation.</param>
        public PdfVisualTextAnnotation(PdfTextAnnotation annotation) : base(annotation)
        {
            textHandle = annotation;
            this.requiresUpdatedAppearanceOnSizeChange = true;
        }
        /// <summary>
        /// Gets or sets the current annotation review state.
        /// </summary>
        public PdfTextAnnotationState State
        {
            get
            {
                return this.textHandle.State;
            }
            set
            {
                // Setting the review state requests no redraw.
                this.textHandle.State = value;
            }
        }

        /// <summary>
        /// Reads an empty string when the StateModel entry is absent; writing always stores the
        /// value as a string.
        /// </summary>
        internal string RegisterGroup
        {
            get
            {
                return this.textHandle.CosDictionary.GetKeyValueAsString(PdfNames.StateModel, "");
            }
            set
            {
                this.textHandle.CosDictionary[PdfNames.StateModel] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating image that should be used for text annotation.
        /// </summary>
        public string IconName
        {
            get
            {
                return this.textHandle.IconName;
            }
            set
            {
                // Equal values return early, so re-setting the same icon does not redraw.
                if (value != IconName)
                {
                    this.textHandle.IconName = value;
                    DisconnectPartition(PartitionDesigner.pathSet);
                }
            }
        }

        /// <summary>
        /// Gets or sets the color used to fill the annotation icon.
        /// </summary>
        public PdfColor InteriorColor
        {
            get
            {
                return this.textHandle.InteriorColor;
            }
            set
            {
                this.textHandle.InteriorColor = value;
                DisconnectPartition(PartitionDesigner.pathSet);
            }
        }

        /// <summary>
        /// Gets or sets the color used to draw the annotation icon.
        /// </summary>
        public PdfColor OutlineColor
        {
            get
            {
                return this.textHandle.OutlineColor;
            }
            set
            {
                this.textHandle.OutlineColor = value;
                DisconnectPartition(PartitionDesigner.pathSet);
            }
        }

        /// <summary>
        /// Gets or sets annotation location.
        /// </summary>
        public PdfPoint Location
        {
            get
            {
                return this.textHandle.Location;
            }
            set
            {
                // Null is rejected before use because the point's coordinates are read below.
                if (value == null)
                {
                    throw new ArgumentNullException(TranslationEntry.TextAnnotationPointIsNull);
                }
                // The note is always placed as a fixed 20 by 20 rectangle at the given point,
                // whatever its previous size.
                this.VisualRectangle = new PdfVisualRectangle(value.X, value.Y, 20, 20);
            }
        }
    }
}
