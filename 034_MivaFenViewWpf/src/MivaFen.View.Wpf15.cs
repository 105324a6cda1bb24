/*
 * Supports a WPF PDF viewer with a set of helpers: an immutable value pair, version and resource
 * URI constants, a table of length-prefixed strings loaded from an embedded resource, a tile
 * record whose 64-bit key packs several small fields, a view collection bound to one document, and
 * a per-page cache with least-recently-used eviction. Page rendering runs on one background thread
 * in RegistryLayout. Callers enqueue a DialogScope, and the thread fills the render lists held by
 * the request's ProcessSite with the page and its annotations. It then extracts text and posts the
 * request back through the request's Post target. DirectoryScope caches ProcessSite objects per
 * PdfPage, and ProcessSite.RegisterQueue closes every list with a RestoreState node.
 */
using System;
using System.Text;
using System.Reflection;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen;
using MivaFen.View;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Content;

namespace MivaFen.View.Wpf {


#region class WindowInvoker<T0, T1>
/// <summary>
/// Immutable Time/Index pair with value equality, usable as a dictionary key; both fields are
/// readonly and set only here, so the hash code never changes after construction.
/// </summary>
internal sealed class WindowInvoker<T0, T1> { // class WindowInvoker

    #region public WindowInvoker(T0 time, T1 index
    [DebuggerHidden]
    public WindowInvoker (T0 time, T1 index) {
        this._time = time;
        this._index = index;
    } // WindowInvoker
    #endregion


    #region fields
    [DebuggerBrowsable (DebuggerBrowsableState.Never)]
    private readonly T0 _time;
    [DebuggerBrowsable (DebuggerBrowsableState.Never)]
    private readonly T1 _index;
    #endregion


    #region public T0 Time
    public T0 Time {
        get {
            return this._time;
        } // get
    }


    #endregion

    #region public T1 Index
    public T1 Index {
        get {
            return this._index;
        } // get
    }


    #endregion

    #region public override bool Equals (object value
    [DebuggerHidden]
    public override bool Equals (object value) {
        // The as cast yields null for null or for another type, which ends in false. The != on
        // this class compares references, so the same instance returns true at once; otherwise
        // both fields are compared with the default comparers, so two pairs holding (null, 0) are
        // equal.
        WindowInvoker <T0, T1> valueStr = value as WindowInvoker <T0, T1>;
        if (this != valueStr) {
            var varHolder = valueStr;
            if (varHolder != null) {
                if (EqualityComparer <T0>.Default.Equals (this._time, valueStr._time))
                    return EqualityComparer <T1>.Default.Equals (this._index, valueStr._index);
            }
            return false;
        }
        return true;
    } // Equals
    #endregion


    #region public override int GetHashCode (
    [DebuggerHidden]
    public override int GetHashCode () {
        // Combines the two field hashes by multiply-and-add; unchecked lets the products wrap on
        // overflow instead of throwing, and a null field contributes the default comparer's hash
        // for null.
        return unchecked ((669825173 * -1521134295 + EqualityComparer <T0>.Default.GetHashCode (this._time)) * -1521134295 + EqualityComparer <T1>.Default.GetHashCode (this._index));
    } // GetHashCode
    #endregion


    #region public override string ToString (
    [DebuggerHidden]
    public override string ToString () {
        // The format pattern is read from the string table at offset 1; a null Time or Index
        // becomes a null argument, which string.Format writes as empty text, and the null provider
        // means the current culture.
        return string.Format (null, DatabaseLayout.CloneMenu (1), new object [2] {this._time?.ToString (), this._index?.ToString ()});
    } // ToString
    #endregion


} // class WindowInvoker
#endregion


#region class XmlFileTable
internal class XmlFileTable { // class XmlFileTable

    #region constants
    /// <summary>
    /// Version strings kept as constants; ProductVersion has no access modifier, so it is private
    /// to this class.
    /// </summary>
    const string ProductVersion = "15.2.2";
    internal const string AssemblyVersion = "15.2.2.0";
    internal const string FileVersion = "15.2.2";
    #endregion


} // class XmlFileTable
#endregion


#region class ClientHelper
internal class ClientHelper { // class ClientHelper

    #region constants
    /// <summary>
    /// Pack URIs that address resources compiled into the MivaFen.View.Wpf assembly; the two format
    /// strings take two parts joined by a dot ({0}.{1}) before their extension.
    /// </summary>
    internal const string ResourcesUri = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/";
    internal const string LoadingImageUri = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/loading.gif";
    internal const string RawResourceFormat = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/{0}.{1}.raw";
    internal const string InfoResourceFormat = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/{0}.{1}.info";
    internal const string ContextMenusUri = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/AllContextMenus.xaml";
    #endregion


} // class ClientHelper
#endregion


#region class DatabaseLayout
internal class DatabaseLayout { // class DatabaseLayout
    /// <summary>
    /// Whole string table as bytes, filled once by the static constructor before any CloneMenu call
    /// can read it.
    /// </summary>
    internal readonly static byte [] _stringData;


    #region static constructor
    /// <summary>
    /// Loads a manifest resource of this assembly, whose name is kept as Base64 text and decoded as
    /// UTF-8, and hands the stream with 97 to PluginProvider.ProcessBuilder; the returned bytes
    /// become the table.
    /// </summary>
    static DatabaseLayout () {
        if (_stringData == null)
            _stringData = PluginProvider.ProcessBuilder (97L, Assembly.GetExecutingAssembly ().GetManifestResourceStream (Encoding.UTF8.GetString (Convert.FromBase64String ("WGZpbml1bS5QZGYuVmlldy5XcGYk"), 0, Convert.FromBase64String ("WGZpbml1bS5QZGYuVmlldy5XcGYk").Length)));
    } // static constructor
    #endregion


    #region constructors
    public DatabaseLayout () {
    }
    #endregion


    /// <summary>
    /// Reads one string starting at a byte offset. The prefix is big-endian: top bit clear gives a
    /// one-byte length 0..127; top bits 10 give two bytes with a 14-bit length; top bits 11 give
    /// four bytes with a 30-bit length. For example, bytes 0x81 0x04 give length 0x104 = 260, and
    /// text starts two bytes later. An offset outside the table throws IndexOutOfRangeException.
    /// </summary>
    internal static string CloneMenu (int offset) {
        int length = 0;
        if ((_stringData [offset] & 128) == 0) {
            length = _stringData [offset];
            offset += 1;
        } else if ((_stringData [offset] & 64) == 0) {
            length = ((_stringData [offset] & -129) << 8);
            length |= _stringData [offset + 1];
            offset += 2;
        } else {
            length = ((_stringData [offset] & -193) << 24);
            length |= ((_stringData [offset + 1] << 16));
            length |= ((_stringData [offset + 2] << 8));
            length |= _stringData [offset + 3];
            offset += 4;
        }
        // The length counts bytes of UTF-16LE text, so 260 bytes decode to 130 characters; a zero
        // length returns the empty string without decoding.
        if (length < 1)
            return string.Empty;
        string value = Encoding.Unicode.GetString (_stringData, offset, length);
        // Interning makes repeated reads of the same entry return one shared instance.
        return string.Intern (value);
    }
} // class DatabaseLayout
#endregion


#region class ConfigEventArgs
/// <summary>
/// One tile: its pixel size, a BookmarkFactory bitmap created by InsertAction, an optional int
/// pixel buffer, validity and mark flags, and a 64-bit key whose fields the getters below unpack.
/// </summary>
internal class ConfigEventArgs : IDisposable { // class ConfigEventArgs

    #region constants
    /// <summary>
    /// Shifts and masks describe the key layout; BlockSize 512 scales the column and level fields
    /// into the values of LoadView and QuoteBitmap.
    /// </summary>
    internal const int BlockSize = 512;
    const int ByteMask = 255;
    const int ByteShift = 8;
    const int RowShift = 16;
    const int RowMask = 65535;
    const int PageShift = 32;
    const int PageMask = 16777215;
    const int DocumentShift = 56;
    const int DocumentMask = 127;
    internal const int FlagShift = 63;
    internal const int FlagMask = 1;
    #endregion


    #region fields
    BookmarkFactory _bitmap;
    double _scale;
    bool _transparent;
    MethodToken _token;
    int _index;
    long _key;
    int _width;
    int _height;
    bool _valid;
    int [] _pixels;
    bool _disposed;
    bool _marked;
    nint _handle = IntPtr.Zero;
    #endregion


    #region constructors
    /// <summary>
    /// Both constructors build the same key; they differ only in where the document ID and page
    /// come from. Row must fit 16 bits and column and level 8 bits each, since values are OR-ed in
    /// without masking and larger ones overlap the next field.
    /// </summary>
    internal ConfigEventArgs (NodeFactory node, int flag, int row, int column, int level, int width, int height) {
        this._token = node;
        this._width = width;
        this._height = height;
        this._valid = true;
        // Layout: bit 63 flag, bits 56–62 document (7 bits), bits 32–55 page (24 bits), bits 16–31
        // row, bits 8–15 column, bits 0–7 level. Example: flag 1, doc 2, page 7, row 3, column 4,
        // level 5 give 1<<63 | 2<<56 | 7<<32 | 3<<16 | 4<<8 | 5, and the getters return those six
        // numbers.
        this._key = (long) flag << FlagShift | (long) node.ChangeToolbar.DocumentID << DocumentShift;
        this._key = this._key | (long) node.SelectToolbox.EnableNetwork << PageShift | (long) row << RowShift | (long) column << 8 | level;
        this._index = node.PublishStub;
    }
    internal ConfigEventArgs (EditorSet editor, int flag, int row, int column, int level, int width, int height) {
        this._token = editor;
        this._width = width;
        this._height = height;
        this._valid = true;
        this._key = (long) flag << FlagShift | (long) editor.ToggleConnection.ChangeToolbar.DocumentID << DocumentShift;
        this._key = this._key | (long) editor.QuoteContext.ReplaceBuilder << PageShift | (long) row << RowShift | (long) column << 8 | level;
        this._index = editor.PublishStub;
        this._valid = true;
    }
    #endregion


    #region internal BookmarkFactory BuildBuilder


    internal BookmarkFactory BuildBuilder {
        get {
            return this._bitmap;
        }
    // get
    }
    #endregion


    #region internal void InsertAction (bool transparent, double scale, ConfigTree tree
    /// <summary>
    /// Records scale and transparency, then replaces any earlier bitmap with a new frozen one of
    /// the tile's size and zeroes its buffer; CloneNetwork is true afterwards.
    /// </summary>
    internal void InsertAction (bool transparent, double scale, ConfigTree tree) {
        this._transparent = transparent;
        this._scale = scale;
        this._bitmap = new BookmarkFactory (this._width, this._height, scale);
        this._bitmap.Freeze ();
        RebuildPartition (this._bitmap, transparent);
    } // InsertAction
    #endregion


    #region internal bool CloneNetwork {


    internal bool CloneNetwork {
        get {
            return (this._bitmap != null);
        }
    // get
    }
    #endregion


    #region internal void SortTextFile (
    /// <summary>
    /// Overwrites every element of the pixel buffer with one constant; with no buffer it does
    /// nothing.
    /// </summary>
    internal void SortTextFile () {
        if (this._pixels != null) {
            for (int i = 0; i < this._pixels.Length; i += 1)
                this._pixels [i] = -65281;
        }
    } // SortTextFile
    #endregion


    #region internal void TestPackage (
    internal void TestPackage () {
    } // TestPackage
    #endregion


    #region internal void DeployTreeNode (int [] source, int column, int row, int stride
    /// <summary>
    /// Copies a width-by-height block from source, whose rows are stride ints apart, starting at
    /// (column, row), into the bitmap buffer row by row. Buffer.BlockCopy counts bytes, hence the
    /// factor 4: with width 10, stride 100, column 20 and row 30, the first row reads from byte
    /// ((30*100)+20)*4 = 12080 and writes 40 bytes at 0.
    /// </summary>
    internal void DeployTreeNode (int [] source, int column, int row, int stride) {
        int rowBytes = this._width * 4;
        for (var i = 0; i < this._height; i++)
            Buffer.BlockCopy (source, ((( i + row) * stride) + column) * 4, this._bitmap.EnableNetwork, i * rowBytes, rowBytes);
    } // DeployTreeNode
    #endregion


    #region protected virtual void IncreaseFunction (bool disposing
    /// <summary>
    /// Shared by Dispose (true) and the finalizer (false), with the same steps in both; _disposed
    /// makes later calls do nothing, and EnableTreeNode reports it.
    /// </summary>
    protected virtual void IncreaseFunction (bool disposing) {
        if (!this._disposed) {
            if (this._bitmap != null) {
                this._bitmap = null;
                this._handle = IntPtr.Zero;
            }
            this._disposed = true;
        }
    } // IncreaseFunction
    #endregion


    #region internal void RebuildPartition (BookmarkFactory bitmap, bool transparent
    /// <summary>
    /// Zeroes the whole bitmap buffer; a null bitmap is ignored.
    /// </summary>
    internal void RebuildPartition (BookmarkFactory bitmap, bool transparent) {
        if (bitmap != null) {
            Array.Clear (bitmap.EnableNetwork, 0, bitmap.EnableNetwork.Length);
        }
    } // RebuildPartition
    #endregion


    #region internal MethodToken UncheckAddin {
    internal MethodToken UncheckAddin {
        get {
            return this._token;
        }
    // get
        set {
            this._token = value;
        }
    // set
    }
    #endregion


    #region internal int OpenMenu {
    internal int OpenMenu {
        get {
            return this._index;
        }
    // get
        set {
            this._index = value;
        }
    // set
    }
    #endregion


    #region internal long HideServer {
    /// <summary>
    /// Raw packed key; two tiles with equal keys agree on all six packed fields.
    /// </summary>
    internal long HideServer {
        get {
            return this._key;
        }
    // get
    }
    #endregion


    #region internal int ChangeFunction {
    internal int ChangeFunction {
        get {
            // The right shift on long is arithmetic, so with the flag set the key is negative and
            // the shift fills with ones; masking with 1 still returns exactly 1.
            return (int) ((this._key >> FlagShift) & 1L);
        }
    // get
    }
    #endregion


    #region internal int UncheckSymbol {
    internal int UncheckSymbol {
        get {
            // Seven bits, so document IDs above 127 cannot be recovered.
            return (int) ((this._key >> DocumentShift) & DocumentMask);
        }
    // get
    }
    #endregion


    #region internal int GenerateComponent {
    internal int GenerateComponent {
        get {
            // 24-bit page field; with page 7 this returns 7.
            return (int) ((this._key >> PageShift) & PageMask);
        }
    // get
    }
    #endregion


    #region internal int DeleteBookmark {
    internal int DeleteBookmark {
        get {
            // 16-bit row field.
            return (int) ((this._key >> RowShift) & RowMask);
        }
    // get
    }
    #endregion


    #region internal int OrderEmulator {
    internal int OrderEmulator {
        get {
            // Column byte (bits 8–15).
            return (int) ((this._key >> 8) & ByteMask);
        }
    // get
    }
    #endregion


    #region internal int RemoveResource {
    internal int RemoveResource {
        get {
            // Level byte (bits 0–7).
            return (int) ((this._key) & ByteMask);
        }
    // get
    }
    #endregion


    #region internal int QuoteBitmap {
    internal int QuoteBitmap {
        get {
            // Level byte times 512; level 5 gives 2560.
            return (int) ((this._key) & ByteMask) * BlockSize;
        }
    // get
    }
    #endregion


    #region internal int LoadView {
    internal int LoadView {
        get {
            // Column byte times 512; column 4 gives 2048.
            return (int) ((this._key >> 8) & ByteMask) * BlockSize;
        }
    // get
    }
    #endregion


    #region internal int CloseBuilder {
    internal int CloseBuilder {
        get {
            return this._width;
        }
    // get
    }
    #endregion


    #region internal int OrderMenu {
    internal int OrderMenu {
        get {
            return this._height;
        }
    // get
    }
    #endregion


    #region internal bool EditSolution {
    internal bool EditSolution {
        get {
            return this._valid;
        }
    // get
        set {
            this._valid = value;
        }
    // set
    }
    #endregion


    #region internal int [] UncheckMenu {
    internal int [] UncheckMenu {
        get {
            return this._pixels;
        }
    // get
        set {
            this._pixels = value;
        }
    // set
    }
    #endregion


    #region internal bool EnableTreeNode {
    internal bool EnableTreeNode {
        get {
            return this._disposed;
        }
    // get
    }
    #endregion


    #region internal bool TestMemory {
    internal bool TestMemory {
        get {
            return this._marked;
        }
    // get
        set {
            this._marked = value;
        }
    // set
    }
    #endregion


    #region internal void GenerateRegistry (ConfigEventArgs args
    /// <summary>
    /// Copies only the key, size, token and index from args; the bitmap, pixel buffer and the
    /// valid, disposed and marked flags keep this instance's values.
    /// </summary>
    internal void GenerateRegistry (ConfigEventArgs args) {
        this._key = args.HideServer;
        this._width = args.CloseBuilder;
        this._height = args.OrderMenu;
        this._token = args.UncheckAddin;
        this._index = args.OpenMenu;
    } // GenerateRegistry
    #endregion


    #region dispose
    #region ~ConfigEventArgs (
    /// <summary>
    /// Runs only when Dispose was not called, since Dispose suppresses finalization.
    /// </summary>
    ~ConfigEventArgs () {
        IncreaseFunction (false);
    } // ~ConfigEventArgs
    #endregion


    #region dispose
    public void Dispose () {
        IncreaseFunction (true);
        GC.SuppressFinalize (this);
    } // Dispose
    #endregion
    #endregion


} // class ConfigEventArgs
#endregion

}


namespace MivaFen.View {

#region public class PdfDocumentViewCollection : Collection<PdfDocumentView> {
/// <summary>
/// Collection of views that binds each inserted view to the owning document and ignores duplicates.
/// </summary>
public class PdfDocumentViewCollection : Collection<PdfDocumentView> {

    #region fields
    PdfVisualDocument _document;
    #endregion


    #region internal constructors
    internal PdfDocumentViewCollection (PdfVisualDocument document) {
        this._document = document;
    }
    #endregion

    #region protected override void InsertItem (int index, PdfDocumentView item) {
    protected override void InsertItem (int index, PdfDocumentView item) {
        // The view's Document is set before the duplicate check, so adding a view that is already
        // present still rebinds it without inserting it; a null item throws NullReferenceException
        // here.
        if (this._document != item.Document) {
            item.Document = this._document;
        }

        // Collection.Add also routes through InsertItem, so Add skips duplicates the same way and
        // Count stays unchanged.
        if (IndexOf (item) == -1) {
            base.InsertItem (index, item);
        }


    } // InsertItem
    #endregion


} // class PdfDocumentViewCollection
#endregion

}


namespace MivaFen.View.Wpf {


#region class DirectoryScope
/// <summary>
/// Per-page cache of ProcessSite objects, each stamped with its last access time; once the count
/// passes the capacity, the entry with the oldest stamp is dropped.
/// </summary>
internal class DirectoryScope { // class DirectoryScope

    #region fields
    Dictionary <PdfPage, CommandStack> _entries;
    int _capacity;
    #endregion


    #region constructors
    internal DirectoryScope () {
        // Default capacity is 32; lowering it through BatchBuild evicts nothing until the next new
        // page is added, and that removes only one entry.
        this._capacity = 32;
        this._entries = new Dictionary <PdfPage, CommandStack> ();
    }
    #endregion


    #region internal int BatchBuild {
    internal int BatchBuild {
        get {
            return this._capacity;
        } // get
        set {
            this._capacity = value;
        } // set
    }
    #endregion


    #region internal void SortOutline (PdfPage page, ProcessSite site
    /// <summary>
    /// An existing page gets the new site and a fresh stamp without any eviction; only adding a new
    /// page can push the count over capacity.
    /// </summary>
    internal void SortOutline (PdfPage page, ProcessSite site) {
        if (this._entries.ContainsKey (page)) {
            var CommandStack = this._entries [page];
            CommandStack.Site = site;
            CommandStack.Ticks = DateTime.Now.Ticks;
        } else {
            var newCommandStack = new CommandStack (site);
            newCommandStack.Ticks = DateTime.Now.Ticks;
            this._entries [page] = newCommandStack;

            // Example with capacity 2: A is stored at t1 and B at t2, FindView(A) at t3 refreshes
            // A, and adding C at t4 makes the count 3, so B, with the smallest stamp, is removed.
            if (this._entries.Count > this._capacity) {
                long nMin = long.MaxValue;
                PdfPage origToWipe = null;

                foreach (var pair in this._entries) {
                    // The strict comparison means that among equal stamps the first one the
                    // enumeration reaches is removed.
                    if (pair.Value.Ticks < nMin) {
                        nMin = pair.Value.Ticks;
                        origToWipe = pair.Key;
                    }
                }

                if (origToWipe != null) {
                    bool bOK = this._entries.Remove (origToWipe);
                }
            }
        }
    } // SortOutline
    #endregion


    #region internal ProcessSite FindView (PdfPage page
    /// <summary>
    /// A hit refreshes the stamp, so reads count as use for eviction; a miss returns null.
    /// </summary>
    internal ProcessSite FindView (PdfPage page) {
        ProcessSite site = null;

        if (this._entries.ContainsKey (page)) {
            var CommandStack = this._entries [page];
            CommandStack.Ticks = DateTime.Now.Ticks;
            site = CommandStack.Site;
        }

        return site;
    } // FindView
    #endregion


    #region internal void EnableNetwork (PdfPage page
    internal void EnableNetwork (PdfPage page) {
        if (this._entries.ContainsKey (page)) {
            this._entries.Remove (page);
        }
    } // EnableNetwork
    #endregion


    #region internal void TestAssembly (
    /// <summary>
    /// Empties the annotation lists and drops the text fragments of every cached site before
    /// forgetting them, so other code still holding a site sees it emptied; each cached site must
    /// be non-null.
    /// </summary>
    internal void TestAssembly () {

        foreach (var kv in this._entries) {
            kv.Value.Site.EnableNetwork.Clear ();
            kv.Value.Site.TestAssembly = null;
        }

        this._entries.Clear ();
    } // TestAssembly
    #endregion


    #region CommandStack class
    /// <summary>
    /// Holds a cached site and the DateTime.Now ticks of its last store or read.
    /// </summary>
    class CommandStack {


        #region fileds
        internal ProcessSite Site;
        internal long Ticks;
        #endregion


        #region constructors
        internal CommandStack (ProcessSite site) {
            this.Site = site;
        }
        #endregion


    } // CommandStack class
    #endregion

} // class DirectoryScope
#endregion


#region class ProcessSite
/// <summary>
/// Render output for one page: the main render list, two annotation slots per annotation, the
/// extracted text fragments and a completion flag.
/// </summary>
internal class ProcessSite { // class ProcessSite

    #region fields
    PdfRenderList _renderList;
    List <PdfRenderList> _annotationLists;
    PdfTextFragmentCollection _textFragments;
    /// <summary>
    /// volatile, so a thread reading LoadDomain sees the write made by RegisterQueue on the worker
    /// thread.
    /// </summary>
    volatile bool _completed;
    #endregion


    #region constructors
    internal ProcessSite (PdfRenderList renderList, int annotationCount) {
        this._renderList = renderList;
        // Sets only the capacity, two slots per annotation; RegistryLayout reads slot 2*i for the
        // normal list and 2*i+1 for an optional alternate one, so both slots must exist before
        // rendering.
        this._annotationLists = new List <PdfRenderList> (annotationCount * 2);
    }
    #endregion


    #region internal PdfRenderList FindView {


    internal PdfRenderList FindView {
        get {
            return this._renderList;
        } // get
    }
    #endregion


    #region internal List <PdfRenderList> EnableNetwork {


    internal List <PdfRenderList> EnableNetwork {
        get {
            return this._annotationLists;
        } // get
    }
    #endregion


    #region internal PdfTextFragmentCollection TestAssembly {
    internal PdfTextFragmentCollection TestAssembly {
        get {
            return this._textFragments;
        } // get
        set {
            this._textFragments = value;
        } // set
    }
    #endregion


    #region public bool LoadDomain {

    [EditorBrowsable (EditorBrowsableState.Never)]
    public bool LoadDomain {
        get {
            return this._completed;
        } // get
    }
    #endregion


    #region internal void RegisterQueue (
    /// <summary>
    /// Marks the site complete and appends a RestoreState node after the last node of the main list
    /// and of every non-null annotation list; each walk is linear in list length, and every Root
    /// must be non-null.
    /// </summary>
    internal void RegisterQueue () {
        this._completed = true;
        var node = this._renderList.Root;

        while (node.Next != null) {
            node = node.Next;
        }

        node.Next = new PdfRenderNode (PdfRenderCommand.RestoreState);

        for (int i = 0; i < this._annotationLists.Count; i++) {
            if (this._annotationLists [i] != null) {
                node = this._annotationLists [i].Root;

                while (node.Next != null) {
                    node = node.Next;
                }

                node.Next = new PdfRenderNode (PdfRenderCommand.RestoreState);
            }
        }
    } // RegisterQueue
    #endregion


} // class ProcessSite
#endregion


#region class RegistryLayout
/// <summary>
/// Owns one background rendering thread that consumes a queue of requests; JoinReference feeds it
/// and OpenAddin stops it.
/// </summary>
internal class RegistryLayout { // class RegistryLayout

    #region fields
    object _syncRoot;
    bool _signaled;
    Thread _thread;
    ConcurrentQueue <DialogScope> _queue;
    PdfPageRenderer _renderer;
    List <int []> _activeDocuments;
    volatile bool _stopping;
    ManualResetEventSlim _stoppedEvent;
    /// <summary>
    /// Both callbacks are handed to the request's Post target, so they must be set before the first
    /// request is queued.
    /// </summary>
    internal SendOrPostCallback RenderedCallback, SkippedCallback;
    #endregion


    #region constructors
    /// <summary>
    /// The thread starts at once and is a background thread, so it does not keep the process alive;
    /// its name comes from the string table.
    /// </summary>
    internal RegistryLayout () {
        this._queue = new ConcurrentQueue <DialogScope> ();
        this._thread = new Thread (this.EnableMethod);
        this._thread.IsBackground = true;
        this._thread.Name = DatabaseLayout.CloneMenu (5415);
        this._stopping = false;
        this._renderer = null;
        this._syncRoot = new object ();
        this._thread.Start ();
    }
    #endregion


    #region internal void JoinReference (DialogScope request, List <int []> activeDocuments
    internal void JoinReference (DialogScope request, List <int []> activeDocuments) {
        // Each call replaces the active document list, so the list given with a later request also
        // decides whether earlier queued requests are rendered.
        this._activeDocuments = activeDocuments;
        this._queue.Enqueue (request);

        // Setting _signaled under the lock pairs with the Wait loop in EnableMethod, so a pulse
        // sent while the worker is busy is not lost.
        lock (this._syncRoot) {
            this._signaled = true;
            Monitor.Pulse (this._syncRoot);
        }
    } // JoinReference
    #endregion


    #region internal void OpenAddin (ManualResetEventSlim stoppedEvent
    internal void OpenAddin (ManualResetEventSlim stoppedEvent) {
        // The event is stored before the volatile _stopping write, so a worker that sees _stopping
        // as true also sees the event it must set.
        this._stoppedEvent = stoppedEvent;

        // Interrupts a page conversion in progress on the worker thread; _renderer is non-null
        // only while a request is being processed.
        if (this._renderer != null) {
            this._renderer.StopPageToRenderListConversion ();
        }

        this._stopping = true;

        lock (this._syncRoot) {
            this._signaled = true;
            Monitor.Pulse (this._syncRoot);
        }
    } // OpenAddin
    #endregion


    #region internal void EnableMethod (
    /// <summary>
    /// Worker loop: it dequeues a request, checks it against the active documents, renders the page
    /// and its annotations or one annotation, posts the result, and waits on the monitor when the
    /// queue is empty.
    /// </summary>
    internal void EnableMethod () {
        bool bRetVal = true;
        var pdfRendererSettings = new PdfRendererSettings ();
        // 1 << 20 = 1,048,576 bytes of work buffer, allocated once and reused for every request.
        pdfRendererSettings.InternalContext.RenderListWorkbuffer = new byte [ 1 << 20];
        pdfRendererSettings.InternalContext.ParsingGraphicPath = new ExtensibleGraphicPath ();
        pdfRendererSettings.InternalContext.RenderingGraphicPath = new ExtensibleGraphicPath ();
        pdfRendererSettings.ErrorHandling = PdfRenderingErrorHandling.SkipLargerThanWorkbuffer | PdfRenderingErrorHandling.SkipSmallerThanFile;
        var extractionContext = new PdfContentExtractionContext ();
        PdfFixedDocument lastDocument = null;

        // The condition is always true; bRetVal only records whether a request was dequeued.
        while ((bRetVal = this._queue.TryDequeue (out var request)) ||
            true) {
            if (bRetVal) {
                var activeDocuments = this._activeDocuments;

                // A request for a document no longer active has SkippedCallback posted and its
                // lists closed, then the loop goes straight back to the queue.
                if (!this.UncheckStore (request, activeDocuments)) {
                    request.ProcessBuilder.RegisterQueue ();
                    continue;
                }

                // A new renderer per request, kept in a field so OpenAddin can stop it from
                // another thread.
                this._renderer = new PdfPageRenderer (request.LoadDomain);

                // The global cache is kept across consecutive requests for the same document and
                // cleared when the document changes.
                if (lastDocument != request.LoadDomain.Document) {
                    lastDocument = request.LoadDomain.Document;
                    pdfRendererSettings.GlobalCache.Clear ();
                }

                // A null annotation means the whole page: page content, every annotation and text;
                // otherwise only that one annotation is rendered again.
                if (null == request.RegisterQueue) {
                    try {
                        pdfRendererSettings.InternalContext.Data = request.ProcessBuilder.FindView;
                        var pageList = this._renderer.ConvertPageToRenderList (pdfRendererSettings);

                        // On reported rendering errors the main list is closed with RestoreState
                        // and an exception with a message from the string table is stored; the
                        // request is still posted as rendered.
                        if (this._renderer.RenderingErrors != null && this._renderer.RenderingErrors.Length != 0) {
                            var lastNode = request.ProcessBuilder.FindView.Root;

                            while (lastNode.Next != null) {
                                lastNode = lastNode.Next;
                            }

                            lastNode.Next = new PdfRenderNode (PdfRenderCommand.RestoreState);
                            request.JoinReference = new Exception (DatabaseLayout.CloneMenu (5177));
                        }
                    } catch (Exception ex) {
                        // The exception is stored on the request, not rethrown, and annotation
                        // rendering and text extraction still run.
                        request.JoinReference = ex;
                    }

                    for (int i = 0; i < request.LoadDomain.Annotations.Count; i++) {
                        // Annotation i uses slots 2*i and 2*i+1, so annotation 3 uses slots 6 and
                        // 7; Data is set to the target list before each conversion.
                        pdfRendererSettings.InternalContext.Data = request.ProcessBuilder.EnableNetwork [2 * i];
                        var normalList = this._renderer.ConvertAnnotationToRenderList (request.LoadDomain.Annotations [i], pdfRendererSettings, 0);

                        if (request.ProcessBuilder.EnableNetwork [2 * i + 1] != null) {
                            pdfRendererSettings.InternalContext.Data = request.ProcessBuilder.EnableNetwork [2 * i + 1];
                            var alternateList = this._renderer.ConvertAnnotationToRenderList (request.LoadDomain.Annotations [i], pdfRendererSettings, 1);
                        }
                    }

                    var extractor = new PdfContentExtractor (request.LoadDomain);
                    request.ProcessBuilder.TestAssembly = extractor.ExtractTextFragments (extractionContext);
                    // The extraction context is cleared so it can be reused for the next request.
                    extractionContext.Clear ();
                } else {
                    // The annotation's position in the page's list selects its two slots, as in
                    // the whole-page loop.
                    var annotationIndex = request.LoadDomain.Annotations.IndexOf (request.RegisterQueue);
                    pdfRendererSettings.InternalContext.Data = request.ProcessBuilder.EnableNetwork [2 * annotationIndex];
                    var normalList = this._renderer.ConvertAnnotationToRenderList (request.LoadDomain.Annotations [annotationIndex], pdfRendererSettings, 0);

                    if (request.ProcessBuilder.EnableNetwork [2 * annotationIndex + 1] != null) {
                        pdfRendererSettings.InternalContext.Data = request.ProcessBuilder.EnableNetwork [2 * annotationIndex + 1];
                        var alternateList = this._renderer.ConvertAnnotationToRenderList (request.LoadDomain.Annotations [annotationIndex], pdfRendererSettings, 1);
                    }
                }

                // RenderedCallback is posted for every processed request, with or without a stored
                // exception, and the request is its state.
                request.TestAssembly.Post (this.RenderedCallback,
                    request);
                // Cleared so a later OpenAddin does not stop a finished renderer and the settings
                // no longer refer to this request's list.
                this._renderer = null;
                pdfRendererSettings.InternalContext.Data = null;
            }

            // Checked after every dequeue attempt, so requests still queued when stopping begins
            // are left unprocessed.
            if (this._stopping) {
                break;
            }

            // The thread waits only after finding the queue empty; the loop on _signaled covers
            // wake-ups that come without a new signal.
            if (!bRetVal) {
                lock (this._syncRoot) {
                    while (!this._signaled) {
                        Monitor.Wait (this._syncRoot);
                    }

                    this._signaled = false;
                }

                if (this._stopping) {
                    break;
                }
            }
        }

        // Signals whoever called OpenAddin that the thread has left the loop; the loop ends only
        // through _stopping, which OpenAddin sets after storing this event.
        this._stoppedEvent.Set ();
    } // EnableMethod
    #endregion


    #region bool UncheckStore (DialogScope request, List <int []> activeDocuments
    /// <summary>
    /// True when any int in any active-document array equals the hash code of the request's page;
    /// an empty list gives false. On false it posts SkippedCallback itself, so callers only close
    /// the lists.
    /// </summary>
    bool UncheckStore (DialogScope request, List <int []> activeDocuments) {
        bool results = false;

        for (int i = 0; i < activeDocuments.Count; i++) {
            foreach (int val in activeDocuments [i]) {
                if (val == request.LoadDomain.GetHashCode ()) {
                    results = true;
                } // if
            } // for
        } // for

        if (!results) {
            request.TestAssembly.Post (this.SkippedCallback, request);
        }

        return results;
    } // UncheckStore
    #endregion


} // class RegistryLayout
#endregion


} // ns MivaFen.View.Wpf
