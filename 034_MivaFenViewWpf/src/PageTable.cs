/*
 * Parses a binary stream header and its data blocks, and manages the in-place WPF controls used to
 * edit form fields and annotations on a page. PageTable reads a 3-byte signature and a 3-byte
 * version, checks both, then reads a GroupSettings descriptor. CommandDictionary reads a one-byte
 * code size followed by length-prefixed sub-blocks. Both rely on the ServerService helpers, which
 * do exact-length reads and build StoreConverter exceptions. ActivatorOptions keeps at most one
 * editor control on the page canvas; NavigateForm writes its value back and removes it before
 * DisconnectBitmap opens a new one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using MivaFen.View.Annotations;
using System.Windows.Controls;
using MivaFen.Forms;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf {
    /// <summary>
    /// Header values are set only by Read, so callers obtain a validated instance through CopyMenu
    /// rather than the private constructor.
    /// </summary>
    internal class PageTable: ResourceService {
        
        private string signature;
        
        private string version;
        
        private GroupSettings logicalScreenDescriptor;
        
        private PageTable() {
        }
        
        public string Signature {
            get {
                return this.signature;
            }
            private set {
                this.signature = value;
            }
        }
        
        public string Version {
            get {
                return this.version;
            }
            private set {
                this.version = value;
            }
        }
        
        public GroupSettings LogicalScreenDescriptor {
            get {
                return this.logicalScreenDescriptor;
            }
            private set {
                this.logicalScreenDescriptor = value;
            }
        }
        
        internal override DeviceHelper QuoteIcon {
            get {
                return DeviceHelper.dataCount;
            }
        }
        
        /// <summary>
        /// Reads from the stream's current position and advances it past the signature, version and
        /// descriptor; a failed check throws and no header is returned.
        /// </summary>
        internal static PageTable CopyMenu(Stream stream) {
            PageTable header = new PageTable();
            header.Read(stream);
            return header;
        }
        
        /// <summary>
        /// The order of the three reads follows the byte layout of the stream. The signature must
        /// equal one fixed value, while the version is accepted if it equals either of two, and
        /// each mismatch throws with the bad text.
        /// </summary>
        private void Read(Stream stream) {
            this.Signature = ServerService.EditStore(stream, 3);
            if ((this.Signature != ConditionQueue.RebuildConfig(8368))) {
                throw ServerService.FormatResource(this.Signature);
            }
            this.Version = ServerService.EditStore(stream, 3);
            if ((this.Version != ConditionQueue.RebuildConfig(8375))) {
                if ((this.Version != ConditionQueue.RebuildConfig(8382))) {
                    throw ServerService.JoinNode(this.Version);
                }
            }
            this.LogicalScreenDescriptor = GroupSettings.LoadView(stream);
        }
    }
    
    internal static class ServerService {
        
        /// <summary>
        /// Reads exactly length bytes and decodes them as ASCII, so bytes above 127 become '?'. If
        /// the stream ends early the unread bytes stay zero and appear as NUL characters, so the
        /// comparisons in PageTable.Read fail rather than throw here.
        /// </summary>
        public static string EditStore(Stream stream, int length) {
            byte[] bytes = new byte[length];
            ChangeActivity(stream, bytes, 0, length);
            return System.Text.Encoding.ASCII.GetString(bytes);
        }
        
        /// <summary>
        /// Consumes a chain of sub-blocks, each a length byte followed by that many bytes, ending
        /// at a zero length byte or at end of stream, where ReadByte returns -1. With skip set, no
        /// buffer is created: the blocks are still read so the stream is left past them, and null
        /// is returned. Otherwise the blocks are joined, e.g. lengths 2 and 1 give a 3-byte array.
        /// </summary>
        public static byte[] RebuildConfig(Stream stream, bool skip) {
            using (MemoryStream buffer = (skip ? null : new MemoryStream())) {
                int blockSize;
                while (((blockSize = stream.ReadByte()) > 0)) {
                    byte[] block = new byte[blockSize];
                    ChangeActivity(stream, block, 0, blockSize);
                    if ((buffer != null)) {
                        buffer.Write(block, 0, blockSize);
                    }
                }
                if ((buffer != null)) {
                    return buffer.ToArray();
                }
                return null;
            }
        }
        
        /// <summary>
        /// Reads count packed RGB triples in one read. For count 2, six bytes are read and index 1
        /// takes red, green and blue from bytes 3, 4 and 5. A count of 0 returns an empty array; a
        /// negative count makes the array allocation throw.
        /// </summary>
        public static EmulatorCollection[] DeployPartition(Stream stream, int count) {
            int size = (3 * count);
            byte[] data = new byte[size];
            ChangeActivity(stream, data, 0, size);
            EmulatorCollection[] colors = new EmulatorCollection[count];
            for (int index = 0; (index < count); index = (index + 1)) {
                byte red = data[(3 * index)];
                byte green = data[((3 * index) 
                            + 1)];
                byte blue = data[((3 * index) 
                            + 2)];
                colors[index] = new EmulatorCollection(red, green, blue);
            }
            return colors;
        }
        
        /// <summary>
        /// True only when both the application identifier and the authentication code, decoded as
        /// ASCII, equal fixed strings; any other extension gives false.
        /// </summary>
        public static bool DeleteBookmark(ConditionInfo extension) {
            if ((extension.ApplicationIdentifier == ConditionQueue.RebuildConfig(8389))) {
                return (System.Text.Encoding.ASCII.GetString(extension.AuthenticationCode) == ConditionQueue.RebuildConfig(8406));
            }
            return false;
        }
        
        /// <summary>
        /// Reads bytes 1 and 2 of the data as a UInt16 in the machine's byte order; data shorter
        /// than three bytes yields 1 instead.
        /// </summary>
        public static ushort DeleteConnection(ConditionInfo extension) {
            if ((extension.Data.Length >= 3)) {
                return BitConverter.ToUInt16(extension.Data, 1);
            }
            return 1;
        }
        
        public static Exception OrderAssistant() {
            return new StoreConverter(ConditionQueue.RebuildConfig(8413));
        }
        
        /// <summary>
        /// Appends the code, formatted with a fixed format string, to a fixed message prefix.
        /// </summary>
        public static Exception PrintResource(int code) {
            return new StoreConverter((ConditionQueue.RebuildConfig(8524) + code.ToString(ConditionQueue.RebuildConfig(8569))));
        }
        
        public static Exception AllocateContext(int code) {
            return new StoreConverter((ConditionQueue.RebuildConfig(8574) + code.ToString(ConditionQueue.RebuildConfig(8569))));
        }
        
        /// <summary>
        /// Fills a fixed format string with the text and both numbers.
        /// </summary>
        public static Exception LoadView(string text, int first, int second) {
            return new StoreConverter(String.Format(ConditionQueue.RebuildConfig(8627), text, first, second));
        }
        
        public static Exception FormatResource(string signature) {
            return new StoreConverter((ConditionQueue.RebuildConfig(8734) + signature));
        }
        
        public static Exception JoinNode(string version) {
            return new StoreConverter((ConditionQueue.RebuildConfig(8783) + version));
        }
        
        /// <summary>
        /// Loops because a single Stream.Read may return fewer bytes than asked. It stops quietly
        /// when Read returns zero, so a short stream leaves the rest of the buffer unchanged and
        /// the caller gets no error.
        /// </summary>
        public static void ChangeActivity(this Stream stream, byte[] buffer, int offset, int count) {
            int total = 0;
            for (
            ; (total < count); 
            ) {
                int read = stream.Read(buffer, (offset + total), (count - total));
                if ((read <= 0)) {
                    break;
                }
                total = (total + read);
            }
        }
    }
    
    /// <summary>
    /// Holds one data section: a code-size byte and the joined sub-block bytes, which are null when
    /// the caller chose to skip them.
    /// </summary>
    internal class CommandDictionary {
        
        private byte lzwMinimumCodeSize;
        
        private byte[] compressedData;
        
        private CommandDictionary() {
        }
        
        public byte LzwMinimumCodeSize {
            get {
                return this.lzwMinimumCodeSize;
            }
            set {
                this.lzwMinimumCodeSize = value;
            }
        }
        
        public byte[] CompressedData {
            get {
                return this.compressedData;
            }
            set {
                this.compressedData = value;
            }
        }
        
        internal static CommandDictionary DeployPartition(Stream stream, bool skipData) {
            CommandDictionary imageData = new CommandDictionary();
            imageData.Read(stream, skipData);
            return imageData;
        }
        
        /// <summary>
        /// The code-size byte comes first and the sub-blocks follow, so the reads must stay in this
        /// order; at end of stream ReadByte's -1 is cast to 255.
        /// </summary>
        private void Read(Stream stream, bool skipData) {
            this.LzwMinimumCodeSize = ((byte)(stream.ReadByte()));
            this.CompressedData = ServerService.RebuildConfig(stream, skipData);
        }
    }
    
    internal class ToolbarList: ResourceService {
        
        internal const int wrapperAvailable = 59;
        
        private ToolbarList() {
        }
        
        internal override DeviceHelper QuoteIcon {
            get {
                return DeviceHelper.dataCount;
            }
        }
        
        internal static ToolbarList ReduceContext() {
            return new ToolbarList();
        }
    }
    
    /// <summary>
    /// Tracks one active editor control on the page canvas, together with the target, field type
    /// and bounds it was opened for, so its value can be written back later.
    /// </summary>
    internal class ActivatorOptions: TemplateFactory {
        
        private Control editor;
        
        private PdfFieldType editedFieldType;
        
        private Rect editorBounds;
        
        private DialogSettings pageView;
        
        private ConditionStream editTarget;
        
        internal ActivatorOptions(PdfDocumentView documentView):
                base(documentView) {
        }
        
        internal Control EditSelection {
            get {
                return this.editor;
            }
        }
        
        /// <summary>
        /// NavigateForm runs first, while editTarget and pageView still refer to the previous
        /// target, so the old editor's value is committed and the control removed from its own
        /// page. Each editor is placed on the canvas at the given bounds and focused. Unknown edits
        /// a free-text annotation's contents; TextBox, ListBox and ComboBox edit a field widget.
        /// Any other type, Signature among them, creates no control and leaves editor null.
        /// </summary>
        internal void DisconnectBitmap(ConditionStream target, PdfFieldType fieldType, Rect bounds) {
            this.NavigateForm();
            this.editTarget = target;
            this.pageView = target.ConnectStub;
            PdfVisualAnnotation annotation = target.SearchServer;
            this.editedFieldType = fieldType;
            this.editorBounds = bounds;
            if ((fieldType != PdfFieldType.TextBox)) {
                if ((fieldType == PdfFieldType.Unknown)) {
                    TextBox annotationBox = new TextBox();
                    annotationBox.LostFocus += new RoutedEventHandler(this.OnEditorLostFocus);
                    Canvas.SetLeft(annotationBox, bounds.Left);
                    Canvas.SetTop(annotationBox, bounds.Top);
                    annotationBox.Width = bounds.Size.Width;
                    annotationBox.Height = bounds.Size.Height;
                    this.pageView.ViewComponent.Children.Add(annotationBox);
                    annotationBox.Text = ((PdfVisualFreeTextAnnotation)(annotation)).Contents;
                    annotationBox.TextWrapping = TextWrapping.Wrap;
                    annotationBox.AcceptsReturn = true;
                    annotationBox.AcceptsTab = true;
                    annotationBox.Focus();
                    this.editor = annotationBox;
                    return;
                }
                if ((fieldType == PdfFieldType.ListBox)) {
                    ListBox listBox = new ListBox();
                    listBox.LostFocus += new RoutedEventHandler(this.OnEditorLostFocus);
                    Canvas.SetLeft(listBox, bounds.Left);
                    Canvas.SetTop(listBox, bounds.Top);
                    listBox.Width = bounds.Size.Width;
                    listBox.Height = bounds.Size.Height;
                    // The items and selection are read from the widget's underlying field, while
                    // NavigateForm later writes the selection to the widget's VisualField.
                    PdfListBoxField listField = ((PdfListBoxField)(((PdfVisualFieldWidget)(annotation)).Widget.Field));
                    for (int index = 0; (index < listField.Items.Count); index = (index + 1)) {
                        listBox.Items.Add(listField.Items[index].Name);
                    }
                    listBox.SelectedIndex = listField.SelectedIndex;
                    this.pageView.ViewComponent.Children.Add(listBox);
                    listBox.Focus();
                    this.editor = listBox;
                    return;
                }
                if ((fieldType == PdfFieldType.ComboBox)) {
                    ComboBox comboBox = new ComboBox();
                    comboBox.LostFocus += new RoutedEventHandler(this.OnEditorLostFocus);
                    Canvas.SetLeft(comboBox, bounds.Left);
                    Canvas.SetTop(comboBox, bounds.Top);
                    comboBox.Width = bounds.Size.Width;
                    comboBox.Height = bounds.Size.Height;
                    PdfComboBoxField comboField = ((PdfComboBoxField)(((PdfVisualFieldWidget)(annotation)).Widget.Field));
                    for (int index = 0; (index < comboField.Items.Count); index = (index + 1)) {
                        comboBox.Items.Add(comboField.Items[index].Name);
                    }
                    comboBox.SelectedIndex = comboField.SelectedIndex;
                    this.pageView.ViewComponent.Children.Add(comboBox);
                    // The drop-down opens at once so the choices show as soon as the editor
                    // appears.
                    comboBox.IsDropDownOpen = true;
                    comboBox.Focus();
                    this.editor = comboBox;
                }
                return;
            }
            TextBox textBox = new TextBox();
            textBox.LostFocus += new RoutedEventHandler(this.OnEditorLostFocus);
            Canvas.SetLeft(textBox, bounds.Left);
            Canvas.SetTop(textBox, bounds.Top);
            textBox.Width = bounds.Size.Width;
            textBox.Height = bounds.Size.Height;
            this.pageView.ViewComponent.Children.Add(textBox);
            // The value is cast with as, so a field whose value is not a string leaves the box
            // empty.
            textBox.Text = (((PdfVisualFieldWidget)(annotation)).Widget.Field.Value as string);
            // Single-line fields are centered vertically; multiline fields wrap and accept Return
            // and Tab.
            if (((PdfTextBoxField)(((PdfVisualFieldWidget)(annotation)).Widget.Field)).Multiline) {
                textBox.TextWrapping = TextWrapping.Wrap;
                textBox.AcceptsReturn = true;
                textBox.AcceptsTab = true;
            }
            else {
                textBox.VerticalContentAlignment = VerticalAlignment.Center;
            }
            textBox.Focus();
            this.editor = textBox;
        }
        
        private void OnEditorLostFocus(object sender, EventArgs e) {
        }
        
        /// <summary>
        /// Puts the current editor back at the bounds stored when it was opened; with no editor it
        /// does nothing.
        /// </summary>
        internal void CleanDialog() {
            if ((this.editor != null)) {
                PdfFieldType fieldType = this.editedFieldType;
                if (((((fieldType == PdfFieldType.TextBox) 
                            || (fieldType == PdfFieldType.ComboBox)) 
                            || (fieldType == PdfFieldType.ListBox)) 
                            || (fieldType == PdfFieldType.Unknown))) {
                    Canvas.SetLeft(this.editor, this.editorBounds.Left);
                    Canvas.SetTop(this.editor, this.editorBounds.Top);
                    this.editor.Width = this.editorBounds.Size.Width;
                    this.editor.Height = this.editorBounds.Size.Height;
                }
            }
        }
        
        /// <summary>
        /// Copies the editor's text or selected index into the visual object of editTarget
        /// according to the stored field type, then removes the control and clears editor, so a
        /// second call does nothing. The casts assume the editor and target still match the type
        /// set in DisconnectBitmap.
        /// </summary>
        internal void NavigateForm() {
            if ((this.editor != null)) {
                switch (this.editedFieldType) {
                    case PdfFieldType.Unknown:
                        TextBox annotationBox = this.editor as TextBox;
                        ((PdfVisualFreeTextAnnotation)(this.editTarget.SearchServer)).Contents = annotationBox.Text;
                        break;
                    case PdfFieldType.TextBox:
                        TextBox textBox = this.editor as TextBox;
                        ((PdfVisualTextBoxField)(((PdfVisualFieldWidget)(this.editTarget.SearchServer)).VisualField)).Text = textBox.Text;
                        break;
                    case PdfFieldType.ListBox:
                        ListBox listBox = this.editor as ListBox;
                        ((PdfVisualListBoxField)(((PdfVisualFieldWidget)(this.editTarget.SearchServer)).VisualField)).SelectedIndex = listBox.SelectedIndex;
                        break;
                    case PdfFieldType.ComboBox:
                        ComboBox comboBox = this.editor as ComboBox;
                        ((PdfVisualComboBoxField)(((PdfVisualFieldWidget)(this.editTarget.SearchServer)).VisualField)).SelectedIndex = comboBox.SelectedIndex;
                        break;
                    case PdfFieldType.Signature:
                        break;
                }
                this.pageView.ViewComponent.Children.Remove(this.editor);
                this.editor = null;
            }
        }
        
        /// <summary>
        /// Removes the editor from the canvas without committing its value and without clearing the
        /// editor field, so a later NavigateForm still writes the value back.
        /// </summary>
        internal override void ShowMenu() {
            if (this.pageView != null) {
                if (this.pageView.ViewComponent != null) {
                    this.pageView.ViewComponent.Children.Remove(this.editor);
                }
            }
        }
        
        /// <summary>
        /// Takes a copy of the point, since Point is a struct, shifts it by the negated DeployImage
        /// and RegisterComponent values of the page view, and tests it against the stored editor
        /// bounds. With no editor it returns false.
        /// </summary>
        internal bool DisposeFile(Point point) {
            bool contains = false;
            if ((this.editor != null)) {
                point.Offset(-this.pageView.DeployImage, -this.pageView.RegisterComponent);
                contains = this.editorBounds.Contains(point);
            }
            return contains;
        }
    }
}
