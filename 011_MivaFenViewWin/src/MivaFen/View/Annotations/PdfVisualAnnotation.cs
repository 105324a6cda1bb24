/*
 * Wraps a PdfAnnotation for display in the viewer, forwarding its properties to the annotation and
 * turning edits into change notifications. Setters write to the underlying annotation first and
 * then call NotifyChange, which builds a PartitionLoader describing the change and hands it to the
 * page's GenerateToolbar through FindSolution. Notifications are dropped in three cases: while an
 * update is open between BeginUpdate and EndUpdate, before the object is placed on a visual page,
 * or while it is marked uninitialized. The class also expands property placeholders in text, walks
 * reply chains among annotations on the same page, and creates the matching visual subclass for an
 * annotation type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Win;

namespace MivaFen.View.Annotations
{
    /// <summary>
    /// Represents base class for visual implementations of annotations.
    /// </summary>
    public class PdfVisualAnnotation
    {
        #region Fields

        /// <summary>
        /// Leaves visualPage unset, so no notification can fire until VisualPage is assigned;
        /// isInitialized starts true, and the two resize flags start false so that only subclasses
        /// which set them opt in.
        /// </summary>
        protected PdfVisualAnnotation(PdfAnnotation annotation)
        {
            this.annotation = annotation;
            this.isMarked = false;
            this.requiresUpdatedAppearanceOnSizeChange = false;
            this.supportsProportionalResize = false;
            this.isUpdating = false;
            this.isInitialized = true;
        }

        /// <summary>
        /// While true, NotifyChange discards every notification; it is set by BeginUpdate and
        /// cleared by EndUpdate.
        /// </summary>
        protected bool isUpdating;
        /// <summary>
        /// When false, NotifyChange also discards notifications; it starts true in the constructor
        /// and can be changed through IsInitialized.
        /// </summary>
        protected bool isInitialized;
        protected bool isAddedByViewer;
        protected PdfAnnotation annotation;
        /// <summary>
        /// The page this annotation is shown on; while it is null, no change is reported and the
        /// reply lookups return nothing.
        /// </summary>
        protected PdfVisualPage visualPage;
        /// <summary>
        /// These two flags are read-only from outside and false after the base constructor, so only
        /// a derived class can turn them on by assigning the protected field.
        /// </summary>
        protected bool requiresUpdatedAppearanceOnSizeChange;
        protected bool supportsProportionalResize;
        private int uniqueId;
        private bool isMarked;
        private object tag;

        #endregion

        #region Properties

        internal bool IsInitialized
        {
            get
            {
                return isInitialized;
            }
            set
            {
                isInitialized = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is added by viewer.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is added by viewer; otherwise, <c>false</c>.
        /// </value>
        internal bool IsAddedByViewer
        {
            get
            {
                return isAddedByViewer;
            }
            set
            {
                isAddedByViewer = value;
            }
        }

        /// <summary>
        /// Gets the underlying annotation.
        /// </summary>
        public PdfAnnotation Annotation
        {
            get
            {
                return annotation;
            }
        }

        /// <summary>
        /// Gets the visual page the annotation belongs to.
        /// </summary>
        public PdfVisualPage VisualPage
        {
            get
            {
                return visualPage;
            }
            internal set
            {
                visualPage = value;
            }
        }

        internal int UniqueId
        {
            get
            {
                return uniqueId;
            }
            set
            {
                uniqueId = value;
            }
        }

        internal bool IsMarked
        {
            get
            {
                return isMarked;
            }
            set
            {
                isMarked = value;
            }
        }

        internal bool RequiresUpdatedAppearanceOnSizeChange
        {
            get
            {
                return requiresUpdatedAppearanceOnSizeChange;
            }
        }

        internal bool SupportsProportionalResize
        {
            get
            {
                return supportsProportionalResize;
            }
        }

        /// <summary>
        /// Gets the date time specifying when annotation was creted or last modified.
        /// </summary>
        internal DateTime LastModifiedDate
        {
            get
            {
                // DateTime.MinValue stands for a missing modification date, so the creation date
                // is used instead; if both are unset the result is MinValue.
                DateTime result = this.ModifiedDate;

                if (result == DateTime.MinValue)
                {
                    result = this.CreationDate;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the annotation type.
        /// </summary>
        public PdfAnnotationType Type
        {
            get
            {
                return annotation.Type;
            }
        }

        /// <summary>
        /// Gets the text that is displayed when the cursor moves over annotation.
        /// </summary>
        public string Contents
        {
            get
            {
                return this.annotation.Contents;
            }
            set
            {
                // Assigning the same text again raises no notification; the string passed with the
                // change names which property changed, as in the two date setters below.
                if (value != this.Contents)
                {
                    this.annotation.Contents = value;
                    NotifyChange(DocumentChangeType.ChangeAnnotationProperty, "annot_contents_changed");
                }
            }
        }

        /// <summary>
        /// Gets a value specifying when annotation was created.
        /// </summary>
        public DateTime CreationDate
        {
            get
            {
                return this.annotation.CreationDate;
            }
            set
            {
                if (value != this.CreationDate)
                {
                    this.annotation.CreationDate = value;
                    NotifyChange(DocumentChangeType.ChangeAnnotationProperty, "annot_created_changed");
                }
            }
        }

        /// <summary>
        /// Gets a value specifying when annotation was modified last time.
        /// </summary>
        public DateTime ModifiedDate
        {
            get
            {
                return this.annotation.ModifiedDate;
            }
            set
            {
                if (value != this.ModifiedDate)
                {
                    this.annotation.ModifiedDate = value;
                    NotifyChange(DocumentChangeType.ChangeAnnotationProperty, "annot_modified_changed");
                }
            }
        }

        /// <summary>
        /// Gets or sets the visual rectangle that specifies the location of the annotation on the page in default user space units.
        /// </summary>
        /// <example>
        /// <code language="cs" region="SetVisualRectangle" source=".\Examples\PdfViewer.cs" title="[Not Supported in Visual Basic.NET]" />
        /// <code language="vb.net" region="SetVisualRectangle" source=".\Examples\PdfViewer.vb" title="[Only Supported in Visual Basic.NET]" />
        /// </example>
        public virtual PdfVisualRectangle VisualRectangle
        {
            get
            {
                return this.annotation.VisualRectangle;
            }
            set
            {
                // Casting to object keeps the null test a plain reference check, independent of
                // any equality operators PdfVisualRectangle may define.
                if (((object)value) == null)
                    throw new ArgumentNullException("value");

                // An equal rectangle raises nothing; otherwise Default lets ChangeVisualRectangle
                // decide between a move and a resize.
                if (!((object)this.annotation.VisualRectangle).Equals((object)value))
                {
                    ChangeVisualRectangle(this.annotation.VisualRectangle, value, DocumentChangeType.Default);
                }
            }
        }

        /// <summary>
        /// Gets or sets the normal annotation appearance.
        /// </summary>
        /// <example>
        /// <code language="cs" region="SetNormalAppearance" source=".\Examples\PdfViewer.cs" title="[Not Supported in Visual Basic.NET]" />
        /// <code language="vb.net" region="SetNormalAppearance" source=".\Examples\PdfViewer.vb" title="[Only Supported in Visual Basic.NET]" />
        /// </example>
        public PdfAnnotationAppearance NormalAppearance
        {
            get
            {
                return this.annotation.NormalAppearance;
            }
            set
            {
                // Unlike the other setters there is no equality check, so assigning any value,
                // even the current one, raises UpdateAnnotation.
                this.annotation.NormalAppearance = value;
                NotifyChange(DocumentChangeType.UpdateAnnotation, null);
            }
        }

        /// <summary>
        /// Allows associating any object to annotation.
        /// </summary>
        public object Tag
        {
            get
            {
                return this.tag;
            }
            set
            {
                // Holds caller data only; setting it raises no change notification.
                this.tag = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Signals the start of annotation change.
        /// </summary>
        public void BeginUpdate()
        {
            // Calls are not counted: a second BeginUpdate has no extra effect, and the first
            // EndUpdate closes the update. Setters still write to the annotation meanwhile; only
            // their notifications are suppressed.
            this.isUpdating = true;
        }

        /// <summary>
        /// Signals the end of visual annotation update and raises 
        /// the <see cref="PdfViewer" /> <see cref="PdfViewer.AnnotationChanged"/> event.
        /// </summary>
        public virtual void EndUpdate()
        {
            // Without a preceding BeginUpdate this does nothing; otherwise the edits made in
            // between are reported as one UpdateAnnotation with no change data, so per-edit data
            // such as old rectangles is not kept.
            if (this.isUpdating)
            {
                this.isUpdating = false;

                NotifyChange(DocumentChangeType.UpdateAnnotation, null);
            }
        }

        internal void ChangeVisualRectangle(PdfVisualRectangle oldRectangle, PdfVisualRectangle newRectangle, DocumentChangeType requestedChangeType)
        {
            DocumentChangeType changeType;

            // With Default, only the size decides the type, compared against the rectangle still
            // on the annotation before it is replaced. Example: a 100 x 50 rectangle moved from
            // (10, 10) to (40, 20) keeps its size and becomes MoveAnnotation; changing it to 120 x
            // 50 becomes ResizeAnnotation.
            if (requestedChangeType == DocumentChangeType.Default)
            {
                if (this.annotation.VisualRectangle.Width == newRectangle.Width && this.annotation.VisualRectangle.Height == newRectangle.Height)
                {
                    changeType = DocumentChangeType.MoveAnnotation;
                }
                else
                {
                    changeType = DocumentChangeType.ResizeAnnotation;
                }
            }
            else
            {
                // Any other requested type is passed through unchanged, whatever the size change.
                changeType = requestedChangeType;
            }

            // The rectangle is set before notifying, so the handler sees the new geometry on the
            // annotation and the rectangle the caller gave as oldRectangle in the change data,
            // which maps this visual annotation to it.
            this.annotation.VisualRectangle = newRectangle;

            NotifyChange(changeType, new Dictionary<PdfVisualAnnotation, PdfVisualRectangle> { { this, oldRectangle } });
        }

        internal void NotifyChange(DocumentChangeType changeType, object changeData)
        {
            NotifyChange(this.annotation, changeType, changeData);
        }

        /// <summary>
        /// Lets a caller report the position of a different PdfAnnotation while this visual
        /// annotation is the one listed as changed.
        /// </summary>
        internal void NotifyChange(PdfAnnotation changedAnnotation, DocumentChangeType changeType, object changeData)
        {
            // Notifications are dropped silently during an update, when not initialized, or before
            // a visual page is set; nothing is queued for later.
            if (this.isUpdating || (!this.isInitialized || this.visualPage == null))
                return;

            // The position of the changed annotation among the page's annotations is recorded with
            // the change.
            int index = this.visualPage.Page.Annotations.IndexOf(changedAnnotation);

            Dictionary<PdfVisualAnnotation, int> changedAnnotations = new Dictionary<PdfVisualAnnotation, int> { { this, index } };
            // The change also carries the visual page and its index among GenerateToolbar.Pages,
            // with the caller's change data attached as ReduceGroup.
            PartitionLoader change = new PartitionLoader(changeType, changedAnnotations, visualPage, visualPage.GenerateToolbar.Pages.IndexOf(visualPage));
            change.ReduceGroup = changeData;

            // Every notification raised by this class ends here.
            visualPage.GenerateToolbar.FindSolution(change, null);
        }

        /// <summary>
        /// Helper method for visual rectangle changes.
        /// </summary>
        /// <param name="oldRectangle">The previous rectangle.</param>
        /// <param name="newRectangle">The new rectangle.</param>
        internal virtual void OnVisualRectangleChanged(PdfVisualRectangle oldRectangle, PdfVisualRectangle newRectangle)
        {
        }

        /// <summary>
        /// Replaces every placeholder in the string with the formatted value of the annotation property it names. 
        /// See <see cref="FormatProperty"/> method for placeholder descriptions.
        /// </summary>
        /// <param name="text">Input string.</param>
        /// <returns>Formatted string.</returns>
        internal string FormatText(string text)
        {
            // Each pass finds the first '}' and the nearest '{' before it, appends the text before
            // the '{' plus the property value to result, and keeps only what follows the '}'.
            // Example: "Note: {Contents}!" with Contents "Hi" gives "Note: Hi!". Inserted values
            // are never rescanned, so braces inside a property value stay as they are.
            string result = "";

            while (true)
            {
                int openIndex, closeIndex;
                FindPlaceholder(text, 0, out openIndex, out closeIndex);
                // Stops when no '}' remains or a '}' has no '{' before it; the remaining text is
                // then appended literally. For "a{b{c}d" the placeholder is "c" and "a{b" is
                // copied as plain text.
                if (openIndex == -1 || closeIndex == -1)
                {
                    break;
                }
                string placeholder = text.Substring(openIndex + 1, closeIndex - openIndex - 1);
                string value = FormatProperty(placeholder);

                result = result + text.Substring(0, openIndex) + value;
                text = text.Substring(closeIndex + 1);
            }

            result += text;
            return result;
        }

        private void FindPlaceholder(string text, int startIndex, out int openIndex, out int closeIndex)
        {
            openIndex = -1;
            // Searching forward for the closing brace and then backward for '{' matches the pair
            // whose '}' comes first, taking the innermost '{' before it.
            closeIndex = text.IndexOf("}", startIndex);

            if (closeIndex != -1)
            {
                openIndex = text.LastIndexOf("{", closeIndex);
            }
        }

        /// <summary>
        /// Formats the value of the annotation property named by the placeholder. 
        /// The placeholder has the form NameOfAnnotationProperty or NameOfAnnotationProperty:formatString,
        /// where the format string is applied to date values.
        /// </summary>
        /// <param name="placeholder">The placeholder text.</param>
        /// <returns>Formatted string.</returns>
        internal string FormatProperty(string placeholder)
        {
            string result = "", format = "";
            // Only the first ':' splits name from format, so a format keeps its own colons.
            // Example: "ModifiedDate:HH:mm" gives the name "ModifiedDate" and the format "HH:mm".
            int separatorIndex = placeholder.IndexOf(":");

            if (separatorIndex != -1)
            {
                format = placeholder.Substring(separatorIndex + 1);
                placeholder = placeholder.Substring(0, separatorIndex);
            }

            // The trimmed name is looked up as a public instance property of the annotation's
            // runtime type, so properties of derived annotation classes are found too; the lookup
            // is case-sensitive.
            PropertyInfo property = this.annotation.GetType().GetProperty(placeholder.Trim(), BindingFlags.Instance | BindingFlags.Public);

            if (property != null)
            {
                object value = property.GetValue(this.annotation, null);

                // A missing property or a null value yields an empty string, so unknown
                // placeholders simply disappear from the formatted text.
                if (value != null)
                {
                    // Only DateTime values use the format; an empty format gives the general date
                    // and time pattern. Other values use plain ToString and ignore any format.
                    if (value is DateTime)
                    {
                        result = ((DateTime)value).ToString(format);
                    }
                    else
                    {
                        result = value.ToString();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets all <see cref="PdfVisualMarkupAnnotation"/> that have <see cref="PdfVisualMarkupAnnotation.InReplyTo"/> 
        /// equal to this annotation.
        /// </summary>
        /// <returns>Collection of visual annotations.</returns>
        internal List<PdfVisualMarkupAnnotation> GetReplies()
        {
            // Only annotations on the same visual page are searched, and only markup annotations
            // can be replies. Text replies count only when their RegisterGroup is empty, which
            // leaves out the Review and Completion replies found by GetReviewReply and
            // GetCompletionReply; non-text markup replies are always included.
            List<PdfVisualMarkupAnnotation> visibleAnnotations = new List<PdfVisualMarkupAnnotation>();

            if (this.visualPage != null)
            {
                foreach (PdfVisualAnnotation visualAnnotation in this.visualPage.VisualAnnotations)
                {
                    PdfVisualMarkupAnnotation visualMarkup = visualAnnotation as PdfVisualMarkupAnnotation;

                    if (visualMarkup != null)
                    {
                        if (visualMarkup.InReplyTo == this)
                        {
                            PdfVisualTextAnnotation visualText = visualMarkup as PdfVisualTextAnnotation;

                            if (visualText != null)
                            {
                                if (visualText.RegisterGroup == "")
                                {
                                    visibleAnnotations.Add(visualMarkup);
                                }
                            }
                            else
                            {
                                visibleAnnotations.Add(visualMarkup);
                            }
                        }
                    }
                }
            }

            return visibleAnnotations;
        }

        /// <summary>
        /// Gets the last review reply in the chain of review replies to this annotation,
        /// continuing through the review replies of its completion reply if there is one.
        /// </summary>
        /// <returns>Reviewed annotation or null.</returns>
        internal PdfVisualTextAnnotation GetLastReview()
        {
            // Follows the review chain from this annotation: each step takes the first text reply
            // in group "Review" to the current one.
            PdfVisualAnnotation lastAnnotation = this;
            PdfVisualTextAnnotation review = GetReviewReply();

            while (review != null)
            {
                lastAnnotation = review;
                review = lastAnnotation.GetReviewReply();
            }

            // If this annotation has a completion reply, the review chain under that completion is
            // followed too and, when non-empty, its end replaces the earlier result; the
            // completion itself is never returned. Example: A reviewed by R1, R1 reviewed by R2
            // gives R2; if A also has completion C reviewed by R3, the result is R3.
            PdfVisualTextAnnotation completion = GetCompletionReply();
            if (completion != null)
            {
                review = completion.GetReviewReply();
                while (review != null)
                {
                    lastAnnotation = review;
                    review = lastAnnotation.GetReviewReply();
                }
            }

            // No review in either chain leaves lastAnnotation at this, which is reported as null.
            if (lastAnnotation == this)
            {
                return null;
            }

            return lastAnnotation as PdfVisualTextAnnotation;
        }

        internal PdfVisualTextAnnotation GetReviewReply()
        {
            PdfVisualTextAnnotation result = null;

            if (this.visualPage != null)
            {
                foreach (PdfVisualAnnotation visualAnnotation in this.visualPage.VisualAnnotations)
                {
                    PdfVisualMarkupAnnotation visualMarkup = visualAnnotation as PdfVisualMarkupAnnotation;

                    if (visualMarkup != null)
                    {
                        if (visualMarkup.InReplyTo == this)
                        {
                            PdfVisualTextAnnotation visualText = visualMarkup as PdfVisualTextAnnotation;
                            if (visualText != null)
                            {
                                if (visualText.RegisterGroup == "Review")
                                {
                                    result = visualText;
                                    // The first match in page order wins; later review replies to
                                    // the same annotation are ignored.
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        internal PdfVisualTextAnnotation GetCompletionReply()
        {
            PdfVisualTextAnnotation result = null;
            if (this.visualPage != null)
            {
                foreach (PdfVisualAnnotation visualAnnotation in this.visualPage.VisualAnnotations)
                {
                    PdfVisualMarkupAnnotation visualMarkup = visualAnnotation as PdfVisualMarkupAnnotation;
                    if (visualMarkup != null)
                    {
                        if (visualMarkup.InReplyTo == this)
                        {
                            PdfVisualTextAnnotation visualText = visualMarkup as PdfVisualTextAnnotation;
                            if (visualText != null)
                            {
                                if (visualText.RegisterGroup == "Completion")
                                {
                                    result = visualText;
                                    // The same first-match rule as GetReviewReply, keyed on the
                                    // "Completion" group.
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the state of current annotation based on its last review reply.
        /// </summary>
        /// <returns>The state string.</returns>
        internal string GetReviewState()
        {
            string state = null;
            PdfVisualTextAnnotation review = GetLastReview();

            if (review != null)
            {
                // The state's string form is returned, except that "None" is reported as null, the
                // same as having no review at all.
                state = review.State.ToString();
                if (state == "None")
                {
                    state = null;
                }
            }

            return state;
        }

        /// <summary>
        /// Factory method that returns instance of visual annotation based on the given annotation type.
        /// </summary>
        /// <param name="annotation">The annotation.</param>
        /// <returns>The visualized annotation.</returns>
        internal static PdfVisualAnnotation Create(PdfAnnotation annotation)
        {
            PdfVisualAnnotation result = null;

            // Each listed type gets its visual subclass; the annotation is cast with as, so an
            // object whose Type does not match its class reaches the subclass constructor as null.
            switch (annotation.Type)
            {
                case PdfAnnotationType.Text:
                    result = new PdfVisualTextAnnotation(annotation as PdfTextAnnotation);
                    break;
                case PdfAnnotationType.FileAttachment:
                    result = new PdfVisualFileAttachmentAnnotation(annotation as PdfFileAttachmentAnnotation);
                    break;
                case PdfAnnotationType.Circle:
                    result = new PdfVisualCircleAnnotation(annotation as PdfCircleAnnotation);
                    break;
                case PdfAnnotationType.Square:
                    result = new PdfVisualSquareAnnotation(annotation as PdfSquareAnnotation);
                    break;
                case PdfAnnotationType.CloudSquare:
                    result = new PdfVisualCloudSquareAnnotation(annotation as PdfCloudSquareAnnotation);
                    break;
                case PdfAnnotationType.Link:
                    result = new PdfVisualLinkAnnotation(annotation as PdfLinkAnnotation);
                    break;
                case PdfAnnotationType.RubberStamp:
                    result = new PdfVisualRubberStampAnnotation(annotation as PdfRubberStampAnnotation);
                    break;
                case PdfAnnotationType.Line:
                    result = new PdfVisualLineAnnotation(annotation as PdfLineAnnotation);
                    break;
                case PdfAnnotationType.Ink:
                    result = new PdfVisualInkAnnotation(annotation as PdfInkAnnotation);
                    break;
                case PdfAnnotationType.Polyline:
                    result = new PdfVisualPolylineAnnotation(annotation as PdfPolylineAnnotation);
                    break;
                case PdfAnnotationType.Polygon:
                    result = new PdfVisualPolygonAnnotation(annotation as PdfPolygonAnnotation);
                    break;
                case PdfAnnotationType.CloudPolygon:
                    result = new PdfVisualCloudPolygonAnnotation(annotation as PdfCloudPolygonAnnotation);
                    break;
                case PdfAnnotationType.TextMarkup:
                    result = new PdfVisualTextMarkupAnnotation(annotation as PdfTextMarkupAnnotation);
                    break;
                case PdfAnnotationType.FreeText:
                    result = new PdfVisualFreeTextAnnotation(annotation as PdfFreeTextAnnotation);
                    break;
                case PdfAnnotationType.Redaction:
                    result = new PdfVisualRedactionAnnotation(annotation as PdfRedactionAnnotation);
                    break;
                // Any other type still gets a base PdfVisualAnnotation, so the factory never
                // returns null.
                default:
                    result = new PdfVisualAnnotation(annotation);
                    break;
            }

            return result;
        }
        #endregion
    }
}
