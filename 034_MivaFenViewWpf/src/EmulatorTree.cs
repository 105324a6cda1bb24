namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Represents a resizing adorner.
    /// </summary>
    internal class EmulatorTree : PartitionStack
    {
        /// <summary>
        /// Start point location in control coordinates.
        /// </summary>
        private global::System.Windows.Point activeName;
        /// <summary>
        /// End point location in control coordinates.
        /// </summary>
        private global::System.Windows.Point keywordsDisposed;
        /// <summary>
        /// Start point location in canvas coordinates.
        /// </summary>
        private global::System.Windows.Point filterID;
        /// <summary>
        /// End point location in canvas coordinates.
        /// </summary>
        private global::System.Windows.Point cancelCollection;
        /// <summary>
        /// Left margin.
        /// </summary>
        private double handlerCollection;
        /// <summary>
        /// Right margin.
        /// </summary>
        private double activeVariable;
        /// <summary>
        /// Top margin.
        /// </summary>
        private double lockCount;
        /// <summary>
        /// Bottom margin.
        /// </summary>
        private double lockID;
        /// <summary>
        /// Initializes a new instance of the EmulatorTree class.
        /// </summary>
        internal EmulatorTree(StreamSerializer activeName) : base(activeName)
        {
        }
        /// <summary>
        /// Start point location in control coordinates.
        /// </summary>
        internal global::System.Windows.Point DisconnectProject
        {
            get
            {
                return this.activeName;
            }
        }
        /// <summary>
        /// End point location in control coordinates.
        /// </summary>
        internal global::System.Windows.Point RebuildMemory
        {
            get
            {
                return this.keywordsDisposed;
            }
        }
        /// <summary>
        /// Start point location in canvas coordinates.
        /// </summary>
        internal global::System.Windows.Point SortEmulator
        {
            get
            {
                return this.filterID;
            }
        }

        /// <summary>
        /// End point location in canvas coordinates.
        /// </summary>
        internal global::System.Windows.Point CheckFunction
        {
            get
            {
                return this.cancelCollection;
            }
        }
        /// <summary>
        /// Converts PDF point to XAML point in control coordinates.
        /// </summary>
        /// <param name="annotation">Line annotation.</param>
        /// <param name="pdfPoint">PDF point.</param>
        /// <param name="background">Annotation background area.</param>
        private global::System.Windows.Point UncheckDisk(global::MivaFen.View.Annotations.PdfVisualLineAnnotation annotation, global::MivaFen.Graphics.PdfPoint pdfPoint, global::System.Windows.Rect background)
        {
            global::MivaFen.Graphics.PdfVisualRectangle visRect = annotation.VisualRectangle;
            // Scales from the annotation's visual rectangle to the control's size, e.g. a point
            // halfway across a 100-wide rectangle maps to 50 in a 200-wide control becomes 100. A
            // zero width or height gives infinity or NaN.
            double x = (background.Width * (pdfPoint.X - visRect.Left)) / visRect.Width;
            double y = (background.Height * (pdfPoint.Y - visRect.Top)) / visRect.Height;
            return new global::System.Windows.Point(x, y);
        }
        /// <summary>
        /// Inits variables.
        /// </summary>
        internal void Increase()
        {
            global::MivaFen.View.Annotations.PdfVisualLineAnnotation annotation = (this.lockInitialized as StreamSerializer).HideDrive as global::MivaFen.View.Annotations.PdfVisualLineAnnotation;

            global::System.Windows.Rect background = new global::System.Windows.Rect(0, 0, this.Width, this.Height);

            // Calculate line annotation start and end point in control coordinates.
            this.activeName = this.UncheckDisk(annotation, annotation.StartPoint, background);
            this.keywordsDisposed = this.UncheckDisk(annotation, annotation.EndPoint, background);

            // The left, top, right and bottom margins are the space between the line's endpoints
            // and the control's edges. EnableAssembly keeps these margins fixed while the line is
            // resized.
            this.handlerCollection = global::System.Math.Min(this.activeName.X, this.keywordsDisposed.X);
            this.lockCount = global::System.Math.Min(this.activeName.Y, this.keywordsDisposed.Y);

            this.activeVariable = this.Width - global::System.Math.Max(this.activeName.X, this.keywordsDisposed.X);
            this.lockID = this.Height - global::System.Math.Max(this.activeName.Y, this.keywordsDisposed.Y);

            // Calculate annotation control origin in canvas coordinates.
            double left = global::System.Windows.Controls.Canvas.GetLeft(this);
            double top = global::System.Windows.Controls.Canvas.GetTop(this);

            // Canvas positions are kept so that mouse moves can be applied in canvas coordinates
            // rather than in coordinates that move with the control.
            this.filterID = new global::System.Windows.Point(this.activeName.X + left, this.activeName.Y + top);
            this.cancelCollection = new global::System.Windows.Point(this.keywordsDisposed.X + left, this.keywordsDisposed.Y + top);
        }

        /// <summary>
        /// Inits variables.
        /// </summary>
        protected override void TestEmulator()
        {
            this.Increase();
        }

        internal void RegisterControl()
        {
        }
        internal void ViewDevice()
        {
            // Calculate annotation control origin in canvas coordinates.
            double left = global::System.Windows.Controls.Canvas.GetLeft(this);
            double top = global::System.Windows.Controls.Canvas.GetTop(this);

            // Save current start and end point in canvas coordinates.
            this.filterID = new global::System.Windows.Point(this.activeName.X + left, this.activeName.Y + top);
            this.cancelCollection = new global::System.Windows.Point(this.keywordsDisposed.X + left, this.keywordsDisposed.Y + top);
        }
        internal void BuildMethod(double attrX, double attrY)
        {
            this.filterID.X = this.filterID.X + attrX;
            this.filterID.Y = this.filterID.Y + attrY;
            // CopyForm must run before EnableAssembly. It reads the same canvas points, and the
            // control's new position depends on them.
            this.CopyForm();
            this.EnableAssembly();
        }
        /// <summary>
        /// Resizes bounding box.
        /// </summary>
        /// <param name="attrX">Difference to move the end point by X.</param>
        /// <param name="attrY">Difference to move the end point by Y.</param>
        internal void ViewMemory(double attrX, double attrY)
        {
            this.cancelCollection.X = this.cancelCollection.X + attrX;
            this.cancelCollection.Y = this.cancelCollection.Y + attrY;
            this.CopyForm();
            this.EnableAssembly();
        }
        /// <summary>
        /// Updates resizing coordinates and constraints.
        /// </summary>
        private void CopyForm()
        {
            double left = global::System.Math.Min(this.filterID.X, this.cancelCollection.X);
            double top = global::System.Math.Min(this.filterID.Y, this.cancelCollection.Y);
            // Moves the endpoints into control space: the left margin plus the distance from the
            // smaller canvas X, so the points may cross over freely.
            this.activeName.X = this.handlerCollection + this.filterID.X - left;
            this.activeName.Y = this.lockCount + this.filterID.Y - top;
            this.keywordsDisposed.X = this.handlerCollection + this.cancelCollection.X - left;
            this.keywordsDisposed.Y = this.lockCount + this.cancelCollection.Y - top;
        }

        /// <summary>
        /// Resizes bounding control.
        /// </summary>
        private void EnableAssembly()
        {
            // Resize line annotation bound control.
            global::System.Windows.Controls.Canvas.SetLeft(this, global::System.Math.Min(this.filterID.X, this.cancelCollection.X) - this.handlerCollection);
            global::System.Windows.Controls.Canvas.SetTop(this, global::System.Math.Min(this.filterID.Y, this.cancelCollection.Y) - this.lockCount);
            // The size is the span of the line plus both margins, and Abs lets the endpoints swap
            // sides.
            this.Width = this.handlerCollection + global::System.Math.Abs(this.cancelCollection.X - this.filterID.X) + this.activeVariable;
            this.Height = this.lockCount + global::System.Math.Abs(this.cancelCollection.Y - this.filterID.Y) + this.lockID;
        }
    }
}
