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
using MivaFen.Actions;
using MivaFen.Destinations;

namespace MivaFen.View.Annotations
{
    /// <summary>
    /// Represents a Visual Markup annotation object.
    /// </summary>
    public class PdfVisualMarkupAnnotation : PdfVisualAnnotation
    {
        /// <summary>
        /// Typed view of the annotation, kept so markup members need no cast.
        /// </summary>
        private PdfMarkupAnnotation markupHandle;
 
        /// <summary>
        /// The visual reply target is held here; only its underlying annotation is written to the
        /// document.
        /// </summary>
        private PdfVisualAnnotation pv_InReplyTo;

        /// <summary>
        /// Initializes new instance of <see cref="Annotations.PdfVisualMarkupAnnotation"/> class.
        /// </summary>
        /// <param name="annotation">Specifies the annotation object.</param>
        protected PdfVisualMarkupAnnotation(PdfMarkupAnnotation annotation) : base(annotation)
        {
            markupHandle = annotation;
            // A new annotation with no author takes the name of the signed-in Windows user.
            if (string.IsNullOrEmpty(this.Author))
            {
                Author = Environment.UserName;
            }
        }

        /// <summary>
        /// Gets or sets the current markup annotation opacity.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">The property is set to value less than 0 or greater than 1.</exception>
        public double Opacity
        {
            get
            {
                return this.markupHandle.Opacity;
            }
            set
            {
                this.markupHandle.Opacity = value;
                DisconnectPartition(PartitionDesigner.pathSet);
            }
        }

        /// <summary>
        /// Gets or sets a string representing the person or entity who created the annotation.
        /// </summary>
        public string Author
        {
            get
            {
                return this.markupHandle.Author;
            }
            set
            {
                // Equal values return early, so setting the same author does not trigger the
                // update.
                if (value != this.Author)
                {
                    this.markupHandle.Author = value;
                    // Author changes pass an extra entry to the update request; subject changes do
                    // not.
                    DisconnectPartition(PartitionDesigner.lastManager, TranslationEntry.Marked);
                }
            }
        }

        /// <summary>
        /// Gets or sets a string representing the name of the subject of the annotation.
        /// </summary>
        public string Subject
        {
            get
            {
                return this.markupHandle.Subject;
            }
            set
            {
                if (value != this.Subject)
                {
                    this.markupHandle.Subject = value;
                    DisconnectPartition(PartitionDesigner.lastManager);
                }
            }
        }


        /// <summary>
        /// Gets or sets the visual annotation which is this visual annotation is in reply to.
        /// </summary>
        public PdfVisualAnnotation InReplyTo
        {
            get
            {
                return pv_InReplyTo;
            }
            set
            {
                // A reference comparison, so only assigning the same object counts as no change.
                if (!object.ReferenceEquals(value, this.InReplyTo))
                {
                    pv_InReplyTo = value;
                    // A null reply target clears the document link rather than dereferencing null.
                    if (pv_InReplyTo == null)
                    {
                        this.markupHandle.InReplyTo = null;
                        return;
                    }
                    this.markupHandle.InReplyTo = pv_InReplyTo.Annotation;
                }
            }
        }

    }

}
