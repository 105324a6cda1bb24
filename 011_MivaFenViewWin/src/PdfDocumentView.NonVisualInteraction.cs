/*
 * Handles mouse, keyboard and in-place editing for a PDF document view through a set of
 * interaction handlers. StreamManager is the base class: it holds the view, the page layout in use
 * and the zoom, offers empty virtual hooks (ComponentInfo uses three of them for button press,
 * move and release), and its static DisableSymbol picks the handler for each
 * PdfUserInteractionMode. ComponentInfo pans the view while the left button is held.
 * DialogEventArgs drags out a selection rectangle, repaints it from an off-screen bitmap and
 * raises events with its PDF-space equivalent. OptionsSerializer lays a WinForms TextBox, ListBox
 * or ComboBox over a form field or free text annotation and, when that control loses focus, writes
 * the edited value back and removes the control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Forms;
using MivaFen.View.Forms;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Keeps at most one in-place editor control open on the view. CloneCondition opens it,
    /// ListMemory re-applies its position from the stored page layout, OpenToolbox hit-tests it,
    /// and LoadClient commits its value and removes it. Once RegisterEmulator has run during
    /// disposal, LoadClient returns at once.
    /// </summary>
    internal class OptionsSerializer : StreamManager
    {
        /// <summary>
        /// The open editor control, or null when nothing is being edited; LoadClient and
        /// RegisterEmulator both remove it from the view.
        /// </summary>
        private Control childWindow;
        /// <summary>
        /// The annotation being edited; LoadClient writes the control's value back into it and then
        /// clears it.
        /// </summary>
        private PdfVisualAnnotation parentVersion;
        /// <summary>
        /// Field type passed to CloneCondition; it picks which control is built and how LoadClient
        /// reads the value back.
        /// </summary>
        private PdfFieldType nextLock;
        /// <summary>
        /// Field bounds relative to the page offsets in urlCache, not to the view; the control is
        /// placed at offset plus these bounds.
        /// </summary>
        private Rectangle lastCaption;
        /// <summary>
        /// Page layout whose ToggleLine and RegisterEmulator offsets position the editor and
        /// convert points in OpenToolbox.
        /// </summary>
        private SymbolLayout urlCache;

        internal OptionsSerializer(PdfDocumentView docHeader)
            : base(docHeader)
        {
        }

        /// <summary>
        /// visualAnnot must match formType: a PdfVisualFreeTextAnnotation for FreeText, otherwise a
        /// PdfVisualFieldWidget whose field is of the matching class, or the as-casts below give
        /// null and the member access throws. The state is stored first so that ListMemory,
        /// LoadClient and OpenToolbox can use it later.
        /// </summary>
        internal void CloneCondition(SymbolLayout viewer, PdfVisualAnnotation visualAnnot, PdfFieldType formType, Rectangle bounds)
        {
            urlCache = viewer;
            parentVersion = visualAnnot;
            nextLock = formType;
            lastCaption = bounds;

            // Field types other than these four, such as Signature, create no control, but the
            // mouse is still captured below.
            switch (formType)
            {
                case PdfFieldType.FreeText:
                    TextBox txtBox = new TextBox();
                    // Losing focus is what commits the edit: OpenSolution calls LoadClient.
                    txtBox.LostFocus += OpenSolution;
                    // The control is positioned in view coordinates, so the page offset is added
                    // to the page-relative bounds. With ToggleLine 40 and bounds.Left 25, the
                    // control's X is 65.
                    txtBox.Location = new Point(viewer.ToggleLine + bounds.Left, viewer.RegisterEmulator + bounds.Top);
                    txtBox.MinimumSize = bounds.Size;
                    txtBox.Size = bounds.Size;
                    messageDisposed.Controls.Add(txtBox);
                    txtBox.Text = (visualAnnot as PdfVisualFreeTextAnnotation).Contents;
                    txtBox.Multiline = true;
                    txtBox.Focus();
                    childWindow = txtBox;
                    break;

                case PdfFieldType.TextBox:
                    TextBox txtTextBox = new TextBox();
                    txtTextBox.LostFocus += OpenSolution;
                    txtTextBox.Location = new Point(viewer.ToggleLine + bounds.Left, viewer.RegisterEmulator + bounds.Top);
                    txtTextBox.MinimumSize = bounds.Size;
                    txtTextBox.Size = bounds.Size;
                    messageDisposed.Controls.Add(txtTextBox);
                    // A field value that is not a string gives null here, which leaves the box
                    // empty.
                    txtTextBox.Text = ((visualAnnot as PdfVisualFieldWidget).Widget.Field.Value as string);
                    txtTextBox.Multiline = ((visualAnnot as PdfVisualFieldWidget).Widget.Field as PdfTextBoxField).Multiline;
                    txtTextBox.Focus();
                    childWindow = txtTextBox;
                    break;

                case PdfFieldType.ListBox:
                    ListBox listBx = new ListBox();
                    listBx.LostFocus += OpenSolution;
                    listBx.Location = new Point(viewer.ToggleLine + bounds.Left, viewer.RegisterEmulator + bounds.Top);
                    // IntegralHeight is turned off so the list keeps exactly the field's size
                    // instead of snapping to whole rows.
                    listBx.IntegralHeight = false;
                    listBx.MinimumSize = bounds.Size;
                    listBx.Size = bounds.Size;
                    // Owner drawing sends each row to FormatVector, which draws the text
                    // left-aligned and vertically centred.
                    listBx.DrawMode = DrawMode.OwnerDrawFixed;
                    listBx.DrawItem += FormatVector;

                    PdfListBoxField lstBx = (visualAnnot as PdfVisualFieldWidget).Widget.Field as PdfListBoxField;

                    for (int lstBoxItm = 0; lstBoxItm < lstBx.Items.Count; lstBoxItm++)
                    {
                        listBx.Items.Add(lstBx.Items[lstBoxItm].Name);
                    }

                    // The field's selection is copied as is; -1 leaves nothing selected.
                    listBx.SelectedIndex = lstBx.SelectedIndex;
                    // Row height is derived from the widget font and the view's OrderDialog and
                    // Zoom, rounded to nearest by adding 0.5 before truncating. Font size 12,
                    // OrderDialog 96 and Zoom 100 give 12*96*100/7200 = 16, so rows are 16 pixels.
                    listBx.ItemHeight = (int)((visualAnnot as PdfVisualFieldWidget).Widget.Font.Size * messageDisposed.OrderDialog * messageDisposed.Zoom / 7200.0 + 0.5);

                    messageDisposed.Controls.Add(listBx);
                    listBx.Focus();
                    childWindow = listBx;
                    break;

                case PdfFieldType.ComboBox:
                    ComboBox combBox = new ComboBox();
                    combBox.LostFocus += OpenSolution;
                    combBox.DrawMode = DrawMode.OwnerDrawFixed;
                    combBox.DrawItem += IncreaseStream;
                    combBox.MeasureItem += EnableReference;
                    // DropDownList lets the user pick only the field's listed items, so the index
                    // written back always refers to one of them or is -1.
                    combBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    combBox.Location = new Point(viewer.ToggleLine + bounds.Left, viewer.RegisterEmulator + bounds.Top);
                    combBox.IntegralHeight = false;
                    combBox.MinimumSize = bounds.Size;
                    combBox.Size = bounds.Size;
                    // Rows are as tall as the field, and EnableReference measures items two pixels
                    // shorter than that.
                    combBox.ItemHeight = bounds.Height;
                    PdfComboBoxField cmbBx = (visualAnnot as PdfVisualFieldWidget).Widget.Field as PdfComboBoxField;
                    for (int cmbBoxItm = 0; cmbBoxItm < cmbBx.Items.Count; cmbBoxItm++)
                    {
                        combBox.Items.Add(cmbBx.Items[cmbBoxItm].Name);
                    }

                    combBox.SelectedIndex = cmbBx.SelectedIndex;

                    messageDisposed.Controls.Add(combBox);
                    combBox.Focus();
                    childWindow = combBox;
                    break;
            }

            // Capturing the mouse on the view is undone in LoadClient.
            messageDisposed.Capture = true;
        }

        /// <summary>
        /// LostFocus handler for every editor control; it commits and closes the edit.
        /// </summary>
        private void OpenSolution(object infoItem, EventArgs url)
        {
            LoadClient();
        }

        /// <summary>
        /// Owner-draw handler for the ComboBox rows. Index is negative when there is no item to
        /// draw, and then only the background is painted. Selected rows use the system highlight
        /// text brush so they stay readable on the highlight background.
        /// </summary>
        private void IncreaseStream(object prnSource, DrawItemEventArgs invalidResult)
        {
            ComboBox cmbBox = prnSource as ComboBox;

            invalidResult.DrawBackground();

            if (invalidResult.Index >= 0)
            {
                using (StringFormat sftTxt = new StringFormat())
                {
                    sftTxt.Alignment = StringAlignment.Near;
                    sftTxt.LineAlignment = StringAlignment.Center;
                    Brush brsh = new SolidBrush(invalidResult.ForeColor);

                    if ((invalidResult.State & DrawItemState.Selected) == DrawItemState.Selected)
                    {
                        brsh = SystemBrushes.HighlightText;
                    }

                    invalidResult.Graphics.DrawString(cmbBox.Items[invalidResult.Index].ToString(), invalidResult.Font, brsh, new RectangleF(invalidResult.Bounds.X, invalidResult.Bounds.Y, invalidResult.Bounds.Width, invalidResult.Bounds.Height), sftTxt);
                }
            }
        }

        /// <summary>
        /// Measure handler for the ComboBox, sizing each item from the stored field bounds: a
        /// 20-pixel-high field gives 18-pixel items.
        /// </summary>
        private void EnableReference(object prnSource, MeasureItemEventArgs invalidResult)
        {
            invalidResult.ItemHeight = lastCaption.Height - 2;
            invalidResult.ItemWidth = lastCaption.Width;
        }

        /// <summary>
        /// Owner-draw handler for the ListBox, drawing rows the same way as IncreaseStream does for
        /// the ComboBox.
        /// </summary>
        private void FormatVector(object prnSource, DrawItemEventArgs invalidResult)
        {
            ListBox lstBox = prnSource as ListBox;

            invalidResult.DrawBackground();

            if (invalidResult.Index >= 0)
            {
                using (StringFormat sftTxt = new StringFormat())
                {
                    sftTxt.Alignment = StringAlignment.Near;
                    sftTxt.LineAlignment = StringAlignment.Center;
                    Brush brsh = new SolidBrush(invalidResult.ForeColor);

                    if ((invalidResult.State & DrawItemState.Selected) == DrawItemState.Selected)
                    {
                        brsh = SystemBrushes.HighlightText;
                    }

                    invalidResult.Graphics.DrawString(lstBox.Items[invalidResult.Index].ToString(), invalidResult.Font, brsh, new RectangleF(invalidResult.Bounds.X, invalidResult.Bounds.Y, invalidResult.Bounds.Width, invalidResult.Bounds.Height), sftTxt);
                }
            }
        }

        /// <summary>
        /// Re-applies the editor's position and size from the stored page offsets and bounds so
        /// that the control follows the page; does nothing when no editor is open.
        /// </summary>
        internal void ListMemory()
        {
            if (childWindow != null)
            {
                switch (nextLock)
                {
                    case PdfFieldType.TextBox:
                    case PdfFieldType.ComboBox:
                    case PdfFieldType.ListBox:
                    case PdfFieldType.FreeText:
                        childWindow.Location = new Point(urlCache.ToggleLine + lastCaption.Left, urlCache.RegisterEmulator + lastCaption.Top);
                        childWindow.MinimumSize = lastCaption.Size;
                        childWindow.Size = lastCaption.Size;
                        break;
                }
            }
        }

        /// <summary>
        /// Commits the edited value to the annotation, then removes and disposes the control.
        /// Capture is released and parentVersion cleared even when no control exists, for example
        /// after a Signature field.
        /// </summary>
        internal void LoadClient()
        {
            if (containerHeader)
            {
                return;
            }

            messageDisposed.Capture = false;

            if (childWindow != null)
            {
                switch (nextLock)
                {
                    case PdfFieldType.FreeText:
                        TextBox txtBx = childWindow as TextBox;
                        (parentVersion as PdfVisualFreeTextAnnotation).Contents = txtBx.Text;
                        break;

                    case PdfFieldType.TextBox:
                        TextBox txtBox = childWindow as TextBox;
                        (((parentVersion as PdfVisualFieldWidget).VisualField) as PdfVisualTextBoxField).Text = txtBox.Text;
                        break;

                    case PdfFieldType.ListBox:
                        ListBox lstBox = childWindow as ListBox;
                        (((parentVersion as PdfVisualFieldWidget).VisualField) as PdfVisualListBoxField).SelectedIndex = lstBox.SelectedIndex;
                        break;

                    case PdfFieldType.ComboBox:
                        ComboBox combBx = childWindow as ComboBox;
                        (((parentVersion as PdfVisualFieldWidget).VisualField) as PdfVisualComboBoxField).SelectedIndex = combBx.SelectedIndex;
                        break;

                    // Signature fields have no editor, so nothing is written back.
                    case PdfFieldType.Signature:
                        break;
                }

                messageDisposed.Controls.Remove(childWindow);

                if (childWindow != null)
                {
                    childWindow.Dispose();
                }
                childWindow = null;
            }
            parentVersion = null;
        }

        /// <summary>
        /// Runs once, from Dispose. Setting containerHeader here makes any later LoadClient call
        /// return at once, so the annotation is not written to after disposal.
        /// </summary>
        protected override void RegisterEmulator()
        {
            containerHeader = true;
            messageDisposed.Controls.Remove(childWindow);
        }

        /// <summary>
        /// Tells whether a view point falls on the open editor's field. The point is shifted by the
        /// page offsets so it can be compared with the page-relative bounds: with ToggleLine 40,
        /// view X 100 becomes 60. Returns false when no editor is open.
        /// </summary>
        internal bool OpenToolbox(Point srcCoords)
        {
            bool chkForm = false;
            if (childWindow != null)
            {
                srcCoords.Offset(-urlCache.ToggleLine, -urlCache.RegisterEmulator);
                chkForm = lastCaption.Contains(srcCoords);
            }
            return chkForm;
        }
    }

    /// <summary>
    /// Base interaction handler for the document view. The virtual hooks do nothing, or return
    /// true, unless a subclass overrides them, so a plain StreamManager ignores input.
    /// </summary>
    internal class StreamManager : IDisposable
    {
        /// <summary>
        /// The document view this handler serves and draws on.
        /// </summary>
        protected PdfDocumentView messageDisposed;
        /// <summary>
        /// Page layout in use; subclasses set it, for example DialogEventArgs on a left-button
        /// press, and IncreasePartition and ToggleReference need it set first.
        /// </summary>
        protected SymbolLayout cancelID;
        /// <summary>
        /// Zoom recorded at construction and updated by UnregisterToolbox; subclasses read its old
        /// value before calling the base to get the scale ratio.
        /// </summary>
        protected int queryHeader;
        /// <summary>
        /// Set once RegisterEmulator has run, so that ProcessProject calls it only once.
        /// </summary>
        protected bool containerHeader;

        internal StreamManager(PdfDocumentView viewer)
        {
            messageDisposed = viewer;
            queryHeader = viewer.Zoom;
        }

        internal SymbolLayout PublishIcon
        {
            get
            {
                return cancelID;
            }
        }

        internal virtual void UncheckAction(SymbolLayout inpage, Point srcCoords, MouseButtons button)
        {
        }

        internal virtual void EditAddin(SymbolLayout inpage, Point srcCoords, MouseButtons button)
        {
        }

        internal virtual void HideDomain(SymbolLayout inpage, Point srcCoords, MouseButtons button)
        {
        }

        internal virtual void QuoteTeltanex(SymbolLayout inpage, Point srcCoords, MouseButtons button)
        {
        }

        internal virtual void ToggleLine(SymbolLayout inpage, Point srcCoords, MouseButtons button)
        {
        }

        /// <summary>
        /// Default answer for a point and button is true; DialogEventArgs overrides it.
        /// </summary>
        internal virtual bool BatchBuildForm(Point srcCoords, MouseButtons button)
        {
            return true;
        }

        internal virtual bool TestComponent(KeyEventArgs invalidResult)
        {
            return true;
        }

        internal virtual void SelectEditor(System.Drawing.Graphics gdiSurface)
        {
        }

        /// <summary>
        /// Subclasses that keep coordinates should call this after reading queryHeader, as the old
        /// zoom is lost here.
        /// </summary>
        internal virtual void UnregisterToolbox(int newZoom)
        {
            queryHeader = newZoom;
        }

        internal virtual void ExtractTemplate(Object key)
        {
        }

        /// <summary>
        /// Clamps a point into cancelID's box from (ToggleLine, RegisterEmulator) to (ToggleLine +
        /// QuoteTeltanex, RegisterEmulator + TestComponent). With ToggleLine 10 and QuoteTeltanex
        /// 500, X = 600 becomes 510. cancelID must already be set.
        /// </summary>
        protected PointF IncreasePartition(PointF sourceVal)
        {
            if (sourceVal.X < cancelID.ToggleLine)
            {
                sourceVal.X = cancelID.ToggleLine;
            }

            if (sourceVal.Y < cancelID.RegisterEmulator)
            {
                sourceVal.Y = cancelID.RegisterEmulator;
            }

            if (sourceVal.X > cancelID.ToggleLine + cancelID.QuoteTeltanex)
            {
                sourceVal.X = cancelID.ToggleLine + cancelID.QuoteTeltanex;
            }

            if (sourceVal.Y > cancelID.RegisterEmulator + cancelID.TestComponent)
            {
                sourceVal.Y = cancelID.RegisterEmulator + cancelID.TestComponent;
            }

            return sourceVal;
        }

        /// <summary>
        /// Integer overload: clamps through the PointF version and truncates back toward zero.
        /// </summary>
        protected Point IncreasePartition(Point sourceVal)
        {
            PointF sourceValPdf = sourceVal;
            sourceValPdf = IncreasePartition(sourceValPdf);
            sourceVal.X = (int)(sourceValPdf.X);
            sourceVal.Y = (int)(sourceValPdf.Y);
            return sourceVal;
        }

        /// <summary>
        /// Adds an annotation to the current page unless a handler of the pre-add event sets
        /// AllowAdd to false. DeployTextFile stays false while the object is set up and added, and
        /// becomes true only after it is on the page. A fresh event args object is raised after the
        /// add. cancelID must be set. If vetoed, the visual object is not added and DeployTextFile
        /// stays false.
        /// </summary>
        protected void ToggleReference(MivaFen.Annotations.PdfAnnotation childObjectCollection)
        {
            PdfVisualAnnotation childObject = PdfVisualAnnotation.ReduceCondition(childObjectCollection);
            childObject.DeployTextFile = false;
            childObject.VisualPage = cancelID.FormatAddin;

            PdfVisualAnnotationAddEventArgs argsAnnAdd = new PdfVisualAnnotationAddEventArgs(childObject);
            messageDisposed.CopyConnection(argsAnnAdd);

            if (argsAnnAdd.AllowAdd)
            {
                cancelID.FormatAddin.VisualAnnotations.Add(childObject);
                argsAnnAdd = new PdfVisualAnnotationAddEventArgs(childObject);
                messageDisposed.FreeImage(argsAnnAdd);
                childObject.DeployTextFile = true;
                childObject.EndUpdate();
            }
        }

        /// <summary>
        /// Factory for the handler that goes with an interaction mode. Some modes share a class and
        /// differ only by a constructor argument: the two edit modes use MenuItemTable with false
        /// or true, the seven field-adding modes all share SymbolDesigner, and the text-markup
        /// modes pass their own appearance and markup type. Any mode not listed gets a plain
        /// StreamManager, which ignores input.
        /// </summary>
        internal static StreamManager DisableSymbol(PdfUserInteractionMode newMode, PdfDocumentView viewer)
        {
            StreamManager newModeSrc = null;

            switch (newMode)
            {
                case PdfUserInteractionMode.PanAndScan:
                    newModeSrc = new ComponentInfo(viewer);
                    break;

                case PdfUserInteractionMode.EditAnnotations:
                    newModeSrc = new MenuItemTable(viewer, false);
                    break;

                case PdfUserInteractionMode.AddTextAnnotation:
                    newModeSrc = new ClientConverter(viewer);
                    break;

                case PdfUserInteractionMode.AddFileAttachmentAnnotation:
                    newModeSrc = new AspectList(viewer);
                    break;

                case PdfUserInteractionMode.AddCircleAnnotation:
                    newModeSrc = new SelectionStack(viewer);
                    break;

                case PdfUserInteractionMode.AddSquareAnnotation:
                    newModeSrc = new SymbolEventArgs(viewer, false);
                    break;

                case PdfUserInteractionMode.AddCloudSquareAnnotation:
                    newModeSrc = new SymbolEventArgs(viewer, true);
                    break;

                case PdfUserInteractionMode.AddLinkAnnotation:
                    newModeSrc = new PathContext(viewer);
                    break;

                case PdfUserInteractionMode.AddRubberStampAnnotation:
                    newModeSrc = new FormManager(viewer);
                    break;

                case PdfUserInteractionMode.AddLineAnnotation:
                    newModeSrc = new QueueEditor(viewer, null);
                    break;

                case PdfUserInteractionMode.AddInkAnnotation:
                    newModeSrc = new DirectoryService(viewer);
                    break;

                case PdfUserInteractionMode.AddPolylineAnnotation:
                    newModeSrc = new StoreDesigner(viewer, MivaFen.Annotations.PdfAnnotationType.Polyline);
                    break;

                case PdfUserInteractionMode.AddPolygonAnnotation:
                    newModeSrc = new StoreDesigner(viewer, MivaFen.Annotations.PdfAnnotationType.Polygon);
                    break;

                case PdfUserInteractionMode.AddCloudPolygonAnnotation:
                    newModeSrc = new StoreDesigner(viewer, MivaFen.Annotations.PdfAnnotationType.CloudPolygon);
                    break;

                case PdfUserInteractionMode.AddFreeTextAnnotation:
                    newModeSrc = new AssemblyOptions(viewer);
                    break;

                case PdfUserInteractionMode.EditFormFields:
                    newModeSrc = new MenuItemTable(viewer, true);
                    break;

                case PdfUserInteractionMode.AddTextBoxField:
                case PdfUserInteractionMode.AddCheckBoxField:
                case PdfUserInteractionMode.AddRadioButtonField:
                case PdfUserInteractionMode.AddComboBoxField:
                case PdfUserInteractionMode.AddListBoxField:
                case PdfUserInteractionMode.AddPushButtonField:
                case PdfUserInteractionMode.AddSignatureField:
                    newModeSrc = new SymbolDesigner(viewer);
                    break;

                case PdfUserInteractionMode.SelectContent:
                    newModeSrc = new PathInvoker(viewer, viewer.TextSelectionAppearance, MivaFen.Annotations.PdfTextMarkupAnnotationType.None);
                    break;

                case PdfUserInteractionMode.HighlightText:
                    newModeSrc = new LineSerializer(viewer, viewer.DefaultHighlightAnnotationAppearance, MivaFen.Annotations.PdfTextMarkupAnnotationType.Highlight);
                    break;

                case PdfUserInteractionMode.FlatUnderlineText:
                    newModeSrc = new LineSerializer(viewer, viewer.DefaultUnderlineAnnotationAppearance, MivaFen.Annotations.PdfTextMarkupAnnotationType.Underline);
                    break;

                case PdfUserInteractionMode.SquigglyUnderlineText:
                    newModeSrc = new LineSerializer(viewer, viewer.DefaultSquigglyAnnotationAppearance, MivaFen.Annotations.PdfTextMarkupAnnotationType.Squiggly);
                    break;

                case PdfUserInteractionMode.StrikeoutText:
                    newModeSrc = new LineSerializer(viewer, viewer.DefaultStrikeoutAnnotationAppearance, MivaFen.Annotations.PdfTextMarkupAnnotationType.Strikeout);
                    break;

                default:
                    newModeSrc = new StreamManager(viewer);
                    break;
            }

            return newModeSrc;
        }

        /// <summary>
        /// The disposing argument is not read; the flag alone ensures RegisterEmulator runs at most
        /// once.
        /// </summary>
        private void ProcessProject(bool disposing)
        {
            if (!containerHeader)
            {
                RegisterEmulator();
                containerHeader = true;
            }
        }

        /// <summary>
        /// Cleanup hook run once by Dispose; OptionsSerializer overrides it to remove its editor
        /// control.
        /// </summary>
        protected virtual void RegisterEmulator()
        {
        }

        #region Члены IDisposable

        public void Dispose()
        {
            ProcessProject(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    /// <summary>
    /// Pans the view by dragging with the left button. Each move passes only the change since the
    /// previous point, so panning stays incremental.
    /// </summary>
    internal class ComponentInfo : StreamManager
    {
        private bool holdFlag;
        private Point latestCoords;

        internal ComponentInfo(PdfDocumentView viewer)
            : base(viewer)
        {
            holdFlag = false;
        }

        internal override bool BatchBuildForm(Point srcCoords, MouseButtons button)
        {
            return true;
        }

        /// <summary>
        /// Only the left button starts a pan; other buttons leave holdFlag false, so moves are
        /// ignored.
        /// </summary>
        internal override void UncheckAction(SymbolLayout inpage, Point srcCoords, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                holdFlag = true;
                latestCoords = srcCoords;
            }
        }

        internal override void EditAddin(SymbolLayout inpage, Point srcCoords, MouseButtons button)
        {
            if (holdFlag)
            {
                // Pressing at (100,100) and moving to (110,95) calls ListBookmark(10,-5);
                // latestCoords then becomes (110,95) for the next move.
                int x = srcCoords.X - latestCoords.X;
                int y = srcCoords.Y - latestCoords.Y;
                messageDisposed.ListBookmark(x, y);
                latestCoords = srcCoords;
            }
        }

        /// <summary>
        /// Any button release ends the pan.
        /// </summary>
        internal override void HideDomain(SymbolLayout inpage, Point srcCoords, MouseButtons button)
        {
            holdFlag = false;
        }
    }

    /// <summary>
    /// Drags out a rectangle on one page with the left button, draws it with the given appearance
    /// and raises events with its PDF-space rectangle. origCoords and prevCoords are relative to
    /// the page offsets, while chgRect is in view coordinates and holds the rectangle drawn most
    /// recently.
    /// </summary>
    internal class DialogEventArgs : StreamManager
    {
        /// <summary>
        /// Drawing helper obtained from the view's ResizeHandleStyle; SelectEditor draws the
        /// outline through it.
        /// </summary>
        private DeviceEventArgs addressSet;
        private bool holdFlag;
        private Point origCoords;
        private Point prevCoords;
        private Rectangle chgRect;
        private PathVisualAppearance reasonHandle;
        /// <summary>
        /// When true, the outline is also drawn on the final release and outside a drag; when
        /// false, the final redraw leaves only the page underneath.
        /// </summary>
        private bool previousManager;

        internal DialogEventArgs(PdfDocumentView viewer, PathVisualAppearance selAppearance, bool isViewer)
            : base(viewer)
        {
            chgRect = new Rectangle();
            reasonHandle = selAppearance;
            previousManager = isViewer;
            addressSet = DeviceEventArgs.FindProcess(viewer.ResizeHandleStyle, 0, 12);
        }

        /// <summary>
        /// Returns true for a non-left button outside the last rectangle. Otherwise it returns true
        /// only if the drag start equals the current end, meaning no rectangle was dragged. A left
        /// press at (5,5) released at (30,40) gives false.
        /// </summary>
        internal override bool BatchBuildForm(Point srcCoords, MouseButtons button)
        {
            bool newCursorFlag = default(bool);
            if ((button != MouseButtons.Left) && !chgRect.Contains(srcCoords))
            {
                newCursorFlag = true;
            }
            else
            {
                newCursorFlag = (origCoords.X == prevCoords.X) && (origCoords.Y == prevCoords.Y);
            }

            return newCursorFlag;
        }

        /// <summary>
        /// A right-button action inside a non-empty selection raises the event given to
        /// AttachAssembly with the selection in both view and PDF coordinates.
        /// </summary>
        internal override void QuoteTeltanex(SymbolLayout inpage, Point srcCoords, MouseButtons button)
        {
            if (chgRect.Width > 0)
            {
                if (chgRect.Height > 0)
                {
                    if (chgRect.Contains(srcCoords))
                    {
                        if (button == MouseButtons.Right)
                        {
                            Graphics.PdfVisualRectangle PdfRect = cancelID.SortImage(chgRect);
                            PdfRectangleSelectEventArgs argsRectSel = new PdfRectangleSelectEventArgs(cancelID.FormatAddin, chgRect, PdfRect);
                            messageDisposed.AttachAssembly(argsRectSel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A left press outside any page, where inpage is null, is ignored; otherwise the page is
        /// stored and both corners start at the page-relative press point.
        /// </summary>
        internal override void UncheckAction(SymbolLayout inpage, Point srcCoords, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (inpage != null)
                {
                    holdFlag = true;
                    cancelID = inpage;
                    origCoords = new Point(srcCoords.X - cancelID.ToggleLine, srcCoords.Y - cancelID.RegisterEmulator);
                    prevCoords = new Point(srcCoords.X - cancelID.ToggleLine, srcCoords.Y - cancelID.RegisterEmulator);
                }
            }
        }

        /// <summary>
        /// The point is clamped into the page box so the rectangle cannot leave the page, then the
        /// selection is redrawn with its outline.
        /// </summary>
        internal override void EditAddin(SymbolLayout inpage, Point srcCoords, MouseButtons button)
        {
            if (holdFlag)
            {
                srcCoords = IncreasePartition(srcCoords);
                prevCoords.X = srcCoords.X - cancelID.ToggleLine;
                prevCoords.Y = srcCoords.Y - cancelID.RegisterEmulator;
                AttachGroup(inpage, srcCoords, true);
            }
        }

        /// <summary>
        /// Ends the drag. The last redraw draws the outline only when previousManager is true, and
        /// the release event fires only for a rectangle with positive width and height.
        /// </summary>
        internal override void HideDomain(SymbolLayout inpage, Point srcCoords, MouseButtons button)
        {
            if (!holdFlag)
            {
                return;
            }

            holdFlag = false;
            srcCoords = IncreasePartition(srcCoords);
            prevCoords.X = srcCoords.X - cancelID.ToggleLine;
            prevCoords.Y = srcCoords.Y - cancelID.RegisterEmulator;
            AttachGroup(cancelID, srcCoords, previousManager);

            if (chgRect.Width > 0)
            {
                if (chgRect.Height > 0)
                {
                    Graphics.PdfVisualRectangle PdfRect = cancelID.SortImage(chgRect);
                    PdfRectangleSelectEventArgs argsRectSel = new PdfRectangleSelectEventArgs(cancelID.FormatAddin, chgRect, PdfRect);
                    messageDisposed.Unregister(argsRectSel);
                }
            }
        }

        /// <summary>
        /// Repaints the area of the old and new selection rectangles from an off-screen bitmap and
        /// then records the new one. The inpage and srcCoords arguments are not used; only cancelID
        /// and the stored corners are.
        /// </summary>
        private void AttachGroup(SymbolLayout inpage, Point srcCoords, bool finish)
        {
            int x = origCoords.X + cancelID.ToggleLine;
            int width = prevCoords.X - origCoords.X;

            // A drag to the left or upward gives a negative size, so the start is swapped: orig X
            // 50, prev X 20 and ToggleLine 10 give x = 30 and width = 30.
            if (width < 0)
            {
                x = prevCoords.X + cancelID.ToggleLine;
                width = -width;
            }

            int y = origCoords.Y + cancelID.RegisterEmulator;
            int height = prevCoords.Y - origCoords.Y;

            if (height < 0)
            {
                y = prevCoords.Y + cancelID.RegisterEmulator;
                height = -height;
            }

            Rectangle newRect = new Rectangle(x, y, width, height);

            // A non-empty previous rectangle that does not already hold the new one is widened to
            // their union, so the repaint erases the old outline while drawing the new one.
            if (chgRect.IsEmpty != true)
            {
                if (chgRect.Contains(newRect) != true)
                {
                    chgRect = Rectangle.Union(chgRect, newRect);
                }
            }

            int indent = 0;

            if (reasonHandle.Outline != null)
            {
                // The margin covers the outline's pen width plus some extra, truncated: a pen
                // width of 1 gives an indent of 6.
                indent = (int)((((reasonHandle.Outline.Width) + 5.5)));
            }

            using (Bitmap selPicture = new Bitmap(chgRect.Width + (2 * indent), chgRect.Height + (2 * indent), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics fastGraph = System.Drawing.Graphics.FromImage(selPicture))
                {
                    // The translation maps view coordinates into the bitmap, so the page and
                    // outline can be drawn at their view positions and the bitmap blitted back at
                    // chgRect minus the indent.
                    fastGraph.TranslateTransform(-chgRect.X + indent, -chgRect.Y + indent);
                    cancelID.FormatVector(fastGraph, new Rectangle(chgRect.X - indent, chgRect.Y - indent, chgRect.Width + (2 * (indent)), chgRect.Height + (2 * (indent))), false, null);

                    if (finish)
                    {
                        SelectEditor(fastGraph);
                    }
                }

                using (System.Drawing.Graphics gdiSurface = messageDisposed.CreateGraphics())
                {
                    gdiSurface.DrawImageUnscaled(selPicture, chgRect.X - indent, chgRect.Y - indent);
                }
            }

            // chgRect now holds exactly the new rectangle, so the next call erases from here.
            chgRect.X = x;
            chgRect.Y = y;
            chgRect.Width = width;
            chgRect.Height = height;
        }

        /// <summary>
        /// Draws the current selection outline using the same corner normalisation as AttachGroup,
        /// but only during a drag or when previousManager is true.
        /// </summary>
        internal override void SelectEditor(System.Drawing.Graphics gdiSurface)
        {
            if (holdFlag || previousManager)
            {
                int x = origCoords.X + cancelID.ToggleLine;
                int width = prevCoords.X - origCoords.X;

                if (width < 0)
                {
                    x = prevCoords.X + cancelID.ToggleLine;
                    width = -width;
                }

                int y = origCoords.Y + cancelID.RegisterEmulator;
                int height = prevCoords.Y - origCoords.Y;

                if (height < 0)
                {
                    y = prevCoords.Y + cancelID.RegisterEmulator;
                    height = -height;
                }

                addressSet.SaveNode(gdiSurface, new Rectangle(x, y, width, height), reasonHandle);
            }
        }

        /// <summary>
        /// Rescales the stored corners and rectangle by the ratio of new to old zoom, rounding to
        /// nearest. Going from zoom 100 to 200 turns an origCoords.X of 30 into 60 and a chgRect
        /// width of 45 into 90. The old zoom is read before the base call overwrites it.
        /// </summary>
        internal override void UnregisterToolbox(int newZoom)
        {
            int prevZoom = queryHeader;
            base.UnregisterToolbox(newZoom);
            double ratioZoom = newZoom * 1.0 / prevZoom;
            origCoords.X = (int)(ratioZoom * origCoords.X + 0.5);
            origCoords.Y = (int)(ratioZoom * origCoords.Y + 0.5);
            prevCoords.X = (int)(ratioZoom * prevCoords.X + 0.5);
            prevCoords.Y = (int)(ratioZoom * prevCoords.Y + 0.5);
            chgRect.X = (int)(ratioZoom * chgRect.X + 0.5);
            chgRect.Y = (int)(ratioZoom * chgRect.Y + 0.5);
            chgRect.Width = (int)(ratioZoom * chgRect.Width + 0.5);
            chgRect.Height = (int)(ratioZoom * chgRect.Height + 0.5);
        }

        /// <summary>
        /// Returns the selection in view coordinates as last drawn by AttachGroup; it is empty
        /// until a drag has moved.
        /// </summary>
        internal Rectangle LoadBuilder()
        {
            return chgRect;
        }
    }

}
