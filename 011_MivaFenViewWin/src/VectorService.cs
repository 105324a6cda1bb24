/*
 * Edits a form field or free-text annotation in place by placing a WinForms control over it inside
 * the view. ReduceMemory records the target, the annotation, the field type and its rectangle
 * relative to the target. It then creates a TextBox, ComboBox or ListBox holding the current
 * value, adds it to the view, focuses it and sets the view's mouse capture. When the control loses
 * focus, SplitBitmap writes the edited value back, releases capture, and removes and disposes the
 * control. AttachAspect re-places the control from the stored data, and AddTeltanex hit-tests a
 * view point against the field rectangle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
    internal class VectorService : LineQueue
    {
        /// <summary>
        /// Editor control currently hosted in the view; null when none is open.
        /// </summary>
        private Control pathHeader;
        private PdfVisualAnnotation currentId;
        /// <summary>
        /// Field type chosen at creation; it decides how SplitBitmap reads the control back and
        /// whether AttachAspect moves it.
        /// </summary>
        private PdfFieldType cancelAvailable;
        /// <summary>
        /// Field rectangle relative to the target's origin; its view position is this rectangle
        /// offset by (DisconnectAddin, SearchNetwork).
        /// </summary>
        private Rectangle namesToken;
        private ToolboxAttribute idHeader;
        internal VectorService(PdfDocumentView previousMessage)
            : base(previousMessage)
        {
        }
        /// <summary>
        /// For types other than TextBox, File, ComboBox and ListBox no control is made, but the
        /// state fields are still overwritten and capture is still set. The annotation must be the
        /// subtype each case casts to (PdfVisualFieldWidget, or PdfVisualFreeTextAnnotation for
        /// File); otherwise the cast yields null and the next member access throws.
        /// </summary>
        internal void ReduceMemory(ToolboxAttribute previousMessage, PdfVisualAnnotation wrapperInitialized, PdfFieldType fontCollection, Rectangle handlerDisposed)
        {
            idHeader = previousMessage;
            currentId = wrapperInitialized;
            cancelAvailable = fontCollection;
            namesToken = handlerDisposed;
            switch (fontCollection)
            {
                case PdfFieldType.TextBox:
                    {
                        TextBox fieldBox = new TextBox();
                        fieldBox.LostFocus += JoinDevice;
                        // Example: target origin (20, 30) and rectangle at (5, 8) put the control
                        // at (25, 38) in view coordinates.
                        fieldBox.Location = new Point(previousMessage.DisconnectAddin + handlerDisposed.Left, previousMessage.SearchNetwork + handlerDisposed.Top);
                        fieldBox.MinimumSize = handlerDisposed.Size;
                        fieldBox.Size = handlerDisposed.Size;
                        namesHeader.Controls.Add(fieldBox);
                        fieldBox.Text = (wrapperInitialized as PdfVisualFieldWidget).Widget.Field.Value as string;
                        fieldBox.Multiline = ((wrapperInitialized as PdfVisualFieldWidget).Widget.Field as PdfTextBoxField).Multiline;
                        fieldBox.Focus();
                        pathHeader = fieldBox;
                        break;
                    }
                // File here edits a free-text annotation's Contents as multi-line text.
                case PdfFieldType.File:
                    {
                        TextBox bitmap = new TextBox();
                        bitmap.LostFocus += JoinDevice;
                        bitmap.Location = new Point(previousMessage.DisconnectAddin + handlerDisposed.Left, previousMessage.SearchNetwork + handlerDisposed.Top);
                        bitmap.MinimumSize = handlerDisposed.Size;
                        bitmap.Size = handlerDisposed.Size;
                        namesHeader.Controls.Add(bitmap);
                        bitmap.Text = (wrapperInitialized as PdfVisualFreeTextAnnotation).Contents;
                        bitmap.Multiline = true;
                        bitmap.Focus();
                        pathHeader = bitmap;
                        break;
                    }
                case PdfFieldType.ComboBox:
                    {
                        ComboBox typeConnect = new ComboBox();
                        typeConnect.LostFocus += JoinDevice;
                        typeConnect.DrawMode = DrawMode.OwnerDrawFixed;
                        typeConnect.DrawItem += ResolveVector;
                        typeConnect.MeasureItem += GenerateNode;
                        typeConnect.DropDownStyle = ComboBoxStyle.DropDownList;
                        typeConnect.Location = new Point(previousMessage.DisconnectAddin + handlerDisposed.Left, previousMessage.SearchNetwork + handlerDisposed.Top);
                        typeConnect.IntegralHeight = false;
                        typeConnect.MinimumSize = handlerDisposed.Size;
                        typeConnect.Size = handlerDisposed.Size;
                        // Item height equals the field height, so one item fills the closed box.
                        typeConnect.ItemHeight = handlerDisposed.Height;
                        PdfComboBoxField charIPv4 = (wrapperInitialized as PdfVisualFieldWidget).Widget.Field as PdfComboBoxField;
                        for (int i = 0; i < charIPv4.Items.Count; i++)
                        {
                            typeConnect.Items.Add(charIPv4.Items[i].Name);
                        }
                        typeConnect.SelectedIndex = charIPv4.SelectedIndex;
                        namesHeader.Controls.Add(typeConnect);
                        typeConnect.Focus();
                        pathHeader = typeConnect;
                        break;
                    }
                case PdfFieldType.ListBox:
                    {
                        ListBox pkushLogging = new ListBox();
                        pkushLogging.LostFocus += JoinDevice;
                        pkushLogging.Location = new Point(previousMessage.DisconnectAddin + handlerDisposed.Left, previousMessage.SearchNetwork + handlerDisposed.Top);
                        pkushLogging.IntegralHeight = false;
                        pkushLogging.MinimumSize = handlerDisposed.Size;
                        pkushLogging.Size = handlerDisposed.Size;
                        pkushLogging.DrawMode = DrawMode.OwnerDrawFixed;
                        pkushLogging.DrawItem += DisableConfig;
                        PdfListBoxField givenInitialize = (wrapperInitialized as PdfVisualFieldWidget).Widget.Field as PdfListBoxField;
                        for (int i = 0; i < givenInitialize.Items.Count; i++)
                        {
                            pkushLogging.Items.Add(givenInitialize.Items[i].Name);
                        }
                        pkushLogging.SelectedIndex = givenInitialize.SelectedIndex;
                        // Row height comes from the widget font scaled by DPI and zoom, rounded to
                        // nearest. Example: font 12, ActiveDpi 96 and Zoom 100 give 12 * 96 * 100
                        // / 7200 = 16, plus 0.5 truncates to 16.
                        pkushLogging.ItemHeight = (int)((wrapperInitialized as PdfVisualFieldWidget).Widget.Font.Size * namesHeader.ActiveDpi * namesHeader.Zoom / 7200d + 0.5);
                        namesHeader.Controls.Add(pkushLogging);
                        pkushLogging.Focus();
                        pathHeader = pkushLogging;
                        break;
                    }
                default:
                    break;
            }
            // The view holds mouse capture while the editor is open; SplitBitmap releases it.
            namesHeader.Capture = true;
        }
        /// <summary>
        /// Losing focus commits and closes the editor.
        /// </summary>
        private void JoinDevice(Object previousMessage, EventArgs wrapperInitialized)
        {
            SplitBitmap();
        }
        /// <summary>
        /// Owner-draws a combo item: the background first, then the item text left-aligned and
        /// vertically centred in its bounds, using the highlight text brush when the item is
        /// selected. An Index of -1 means there is no item, so only the background is drawn.
        /// </summary>
        private void ResolveVector(Object previousMessage, DrawItemEventArgs wrapperInitialized)
        {
            ComboBox readThreads = previousMessage as ComboBox;
            wrapperInitialized.DrawBackground();
            if (wrapperInitialized.Index >= 0)
            {
                StringFormat systemConnected = new StringFormat();
                systemConnected.Alignment = StringAlignment.Near;
                systemConnected.LineAlignment = StringAlignment.Center;
                Brush toggleWritable = new SolidBrush(wrapperInitialized.ForeColor);
                if ((wrapperInitialized.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    toggleWritable = SystemBrushes.HighlightText;
                }
                wrapperInitialized.Graphics.DrawString(readThreads.Items[wrapperInitialized.Index].ToString(), wrapperInitialized.Font, toggleWritable, new RectangleF(
                            wrapperInitialized.Bounds.X,
                            wrapperInitialized.Bounds.Y,
                            wrapperInitialized.Bounds.Width,
                            wrapperInitialized.Bounds.Height), systemConnected);
            }
        }
        /// <summary>
        /// Same drawing as ResolveVector, applied to list box rows.
        /// </summary>
        private void DisableConfig(Object previousMessage, DrawItemEventArgs wrapperInitialized)
        {
            ListBox readThreads = previousMessage as ListBox;
            wrapperInitialized.DrawBackground();
            if (wrapperInitialized.Index >= 0)
            {
                StringFormat systemConnected = new StringFormat();
                systemConnected.Alignment = StringAlignment.Near;
                systemConnected.LineAlignment = StringAlignment.Center;
                Brush toggleWritable = new SolidBrush(wrapperInitialized.ForeColor);
                if ((wrapperInitialized.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    toggleWritable = SystemBrushes.HighlightText;
                }
                wrapperInitialized.Graphics.DrawString(readThreads.Items[wrapperInitialized.Index].ToString(), wrapperInitialized.Font, toggleWritable, new RectangleF(
                            wrapperInitialized.Bounds.X,
                            wrapperInitialized.Bounds.Y,
                            wrapperInitialized.Bounds.Width,
                            wrapperInitialized.Bounds.Height), systemConnected);
            }
        }

        /// <summary>
        /// Measures each combo item at the field width and at two pixels less than the field
        /// height.
        /// </summary>
        private void GenerateNode(Object previousMessage, MeasureItemEventArgs wrapperInitialized)
        {
            wrapperInitialized.ItemHeight = namesToken.Height - 2;
            wrapperInitialized.ItemWidth = namesToken.Width;
        }
        /// <summary>
        /// Re-places the open editor from the stored target and rectangle. It takes no new
        /// position, so the target's DisconnectAddin and SearchNetwork must already hold the new
        /// placement.
        /// </summary>
        internal void AttachAspect()
        {
            if (pathHeader != null)
            {
                switch (cancelAvailable)
                {
                    case PdfFieldType.TextBox:
                    case PdfFieldType.ComboBox:
                    case PdfFieldType.ListBox:
                    case PdfFieldType.File:
                        pathHeader.Location = new Point(idHeader.DisconnectAddin + namesToken.Left, idHeader.SearchNetwork + namesToken.Top);
                        pathHeader.MinimumSize = namesToken.Size;
                        pathHeader.Size = namesToken.Size;
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Commits and closes the editor. Once DisconnectAddin has set the flag, it returns at
        /// once, so a later call, such as one from LostFocus, writes nothing back.
        /// </summary>
        internal void SplitBitmap()
        {
            if (previousContainer)
            {
                return;
            }
            namesHeader.Capture = false;
            if (pathHeader != null)
            {
                switch (cancelAvailable)
                {
                    case PdfFieldType.File:
                        {
                            // File writes Contents back; the other types set the visual field's
                            // Text or SelectedIndex from the control.
                            TextBox remoteLabel = pathHeader as TextBox;
                            (currentId as PdfVisualFreeTextAnnotation).Contents = remoteLabel.Text;
                            break;
                        }

                    case PdfFieldType.TextBox:
                        {
                            TextBox remoteLabel = pathHeader as TextBox;
                            ((currentId as PdfVisualFieldWidget).VisualField as PdfVisualTextBoxField).Text = remoteLabel.Text;
                            break;
                        }

                    case PdfFieldType.ListBox:
                        {
                            ListBox doNothings = pathHeader as ListBox;
                            ((currentId as PdfVisualFieldWidget).VisualField as PdfVisualListBoxField).SelectedIndex = doNothings.SelectedIndex;
                            break;
                        }

                    case PdfFieldType.ComboBox:
                        {
                            ComboBox typeConnect = pathHeader as ComboBox;
                            ((currentId as PdfVisualFieldWidget).VisualField as PdfVisualComboBoxField).SelectedIndex = typeConnect.SelectedIndex;
                            break;
                        }

                    default:
                        break;
                }
                // The control is removed from the view, disposed and the reference cleared, so a
                // repeated call finds no editor. The annotation reference is cleared even when no
                // control existed.
                namesHeader.Controls.Remove(pathHeader);
                if (pathHeader != null) pathHeader.Dispose();
                pathHeader = null;
            }

            currentId = null;
        }

        /// <summary>
        /// Marks the handler as torn down before removing the control, so any later SplitBitmap
        /// returns without committing. The control is removed here but not disposed.
        /// </summary>
        protected override void DisconnectAddin()
        {
            previousContainer = true;
            namesHeader.Controls.Remove(pathHeader);
        }
        /// <summary>
        /// True only when an editor is open and the point, shifted by the negated target origin,
        /// lies in the field rectangle. Example: origin (20, 30) and point (50, 60) test (30, 30).
        /// </summary>
        internal Boolean AddTeltanex(Point previousMessage)
        {
            Boolean permissionXbox = false;
            if (pathHeader != null)
            {
                previousMessage.Offset(-idHeader.DisconnectAddin, -idHeader.SearchNetwork);
                permissionXbox = namesToken.Contains(previousMessage);
            }
            return permissionXbox;
        }
    }
}
