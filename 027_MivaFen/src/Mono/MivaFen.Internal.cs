/*
 * Decodes mixed one- and two-byte text codes, supplies an encoding that maps nothing, and writes
 * PDF-style objects to an output stream. DialogSet carries the shared state: SearchBitmap
 * identifies the current save pass, ConnectDrive maps object numbers to stream offsets, and
 * AllocateProject is the stream being written. Indirect wrappers and streams compare SearchBitmap
 * with their own markers, so each is numbered, collected and written at most once per pass; an
 * object therefore needs its number before it, or a reference to it, is written. Streams fill in
 * their Length after the body is written, and the signature dictionary records where its Contents
 * and ByteRange values land. The DiskSettings walks gather the containers reachable from a root,
 * either per pass or as a plain set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.DigitalSignatures;

namespace MivaFen.Mono
{
    internal partial class ActivatorAttribute : DeviceList
    {
        /// <summary>
        /// Table for the single bytes 0xa1 through 0xdf, indexed by the byte minus 0xa1. Covering
        /// 0xdf needs at least 63 entries, since 0xdf - 0xa1 = 62.
        /// </summary>
        private int[] addressInstance;
        /// <summary>
        /// Static, so one map is shared by every instance. It maps a two-byte code (lead byte *
        /// 0x100 + trail byte) to a character value. A code with no key makes the Dictionary
        /// indexer throw KeyNotFoundException.
        /// </summary>
        private static Dictionary<int, int> nodeID;

        /// <summary>
        /// Walks the bytes once, classifying each by value into a one-byte code, a two-byte code or
        /// a table byte, and returns one glyph per decoded code in input order. CloneView holds the
        /// raw code and Text holds the mapped character.
        /// </summary>
        internal override List<PdfTextGlyph> InsertTeltanex(byte[] data)
        {
            var glyphs = new List<PdfTextGlyph>();

            for (var i = 0; i < data.Length; i++)
            {
                // Stays null unless one of the three ranges below matches, which lets the check at
                // the end of the loop tell decoded bytes from unknown ones.
                var glyph = default(PdfTextGlyph);

                // Bytes below 0x80 map to the character with the same value. For example, 0x41
                // gives code 0x41 and text "A".
                if (data[i] < 0x80)
                {
                    glyph = new PdfTextGlyph();
                    glyph.CloneView = data[i];
                    glyph.Text = ((char)data[i]).ToString();
                }
                else if ((data[i] >= 0x81 && data[i] <= 0x84) ||
                         (data[i] >= 0x87 && data[i] <= 0x9f) ||
                         (data[i] >= 0xe0 && data[i] <= 0xea))
                {
                    // Lead bytes 0x81–0x84, 0x87–0x9f and 0xe0–0xea start a two-byte code. For
                    // example, bytes 0x88 0x9f give CloneView 0x889f, whose text comes from
                    // nodeID. SearchBitmap is set to 2 only on this path; other glyphs keep its
                    // default.
                    glyph = new PdfTextGlyph();
                    glyph.CloneView = data[i] * 0x100 + data[i + 1];
                    glyph.SearchBitmap = 2;
                    glyph.Text = ((char)nodeID[glyph.CloneView]).ToString();
                    // Steps past the trail byte so the next iteration starts at the following code
                    // rather than reading the trail byte as a new character.
                    i += 1;
                }
                else if (data[i] >= 0xa1 && data[i] <= 0xdf)
                {
                    // Single bytes 0xa1–0xdf go through addressInstance. For example, 0xb1 reads
                    // index 0xb1 - 0xa1 = 0x10, and the byte itself stays the code.
                    glyph = new PdfTextGlyph();
                    glyph.CloneView = data[i];
                    glyph.Text = ((char)addressInstance[data[i] - 0xa1]).ToString();
                }

                // Bytes 0x80, 0x85, 0x86, 0xa0 and 0xeb–0xff match no branch and produce nothing,
                // so they are dropped silently. The returned list can be shorter than the number
                // of codes in the input.
                if (!ReferenceEquals(glyph, null))
                {
                    glyphs.Add(glyph);
                }
            }
            return glyphs;
        }

        /// <summary>
        /// Applies the same byte ranges and tables as InsertTeltanex but returns only the text.
        /// Both methods must keep identical ranges, or the glyph text and the plain text decoded
        /// from the same bytes would differ.
        /// </summary>
        internal override string FormatSymbol(byte[] data)
        {
            var text = new StringBuilder();

            for (var i = 0; i < data.Length; i++)
            {
                if (data[i] < 0x80)
                {
                    text.Append((char)data[i]);
                }
                else if ((data[i] >= 0x81 && data[i] <= 0x84) ||
                         (data[i] >= 0x87 && data[i] <= 0x9f) ||
                         (data[i] >= 0xe0 && data[i] <= 0xea))
                {
                    // Builds the two-byte key the same way as InsertTeltanex (lead * 0x100 +
                    // trail), then skips the trail byte.
                    text.Append((char)nodeID[data[i] * 0x100 + data[i + 1]]);
                    i += 1;
                }
                else if (data[i] >= 0xa1 && data[i] <= 0xdf)
                {
                    text.Append((char)addressInstance[data[i] - 0xa1]);
                }
            }
            return text.ToString();
        }
    }
    internal class RegistryAttribute : ConnectionType
    {
        /// <summary>
        /// Loads filterAvailable from the resource table and fills timerCount so each index maps to
        /// its own value.
        /// </summary>
        internal RegistryAttribute()
        {
            filterAvailable = ResourceList.FindBuilder(620334);

            // The (byte) cast wraps above 255, so in an array longer than 256 entries index 256
            // would hold 0 again.
            for (var i = 0; i < timerCount.Length; i++)
            {
                timerCount[i] = (byte)i;
            }
        }

        /// <summary>
        /// Created once at type initialization. Every caller of DisconnectPartition gets this same
        /// instance and shares its tables.
        /// </summary>
        private static RegistryAttribute _instance = new RegistryAttribute();
        internal static RegistryAttribute DisconnectPartition
        {
            get { return _instance; }
        }
    }
    /// <summary>
    /// An encoding that maps nothing: every override ignores its input and returns -1, null or 0,
    /// so callers must treat those values as "no mapping".
    /// </summary>
    internal class ComponentContext : PdfEncoding
    {
        public ComponentContext() { }

        internal override void DeleteConfig(int code, string name)
        {
        }

        /// <summary>
        /// Reports -1 for every character, including ones that other encodings would map.
        /// </summary>
        internal override int DeleteActivator(char character)
        {
            return -1;
        }

        internal override char[] ReduceReference(int code)
        {
            return null;
        }

        /// <summary>
        /// The byte-array overload returns null, and the buffer overload below writes nothing and
        /// reports 0 bytes.
        /// </summary>
        internal override byte[] PrintFile(string text)
        {
            return null;
        }

        internal override int PrintFile(string text, byte[] buffer, int offset)
        {
            return 0;
        }

        internal override string UpdateNetwork(byte[] buffer, int offset, int count)
        {
            return null;
        }
    }
    /// <summary>
    /// Wraps another object so that it is written as a separate numbered object. It keeps its own
    /// object number and a separate SearchBitmap marker for numbering, for collecting and for
    /// writing, so each action happens once per save pass.
    /// </summary>
    internal class PartitionOptions : PdfCosObject, TreeNodeDictionary
    {
        /// <summary>
        /// The wrapped object, written between the header and trailer bytes in FindToolbar using
        /// this wrapper's number.
        /// </summary>
        private PdfCosObject _value;
        private long _objectNumber;
        private long _auxiliaryNumber;
        /// <summary>
        /// The three pass markers start at 0, so a save context whose SearchBitmap is 0 counts as
        /// already handled by all three checks.
        /// </summary>
        private int _numberingPass;
        private int _processPass;
        private int _writePass;
        internal PartitionOptions(PdfCosObject value)
        {
            firstContainer = PdfCosObjectType.CosContainer;
            _value = value;
        }

        internal PdfCosObject ClearTeltanex
        {
            get { return _value; }
        }

        /// <summary>
        /// Number reads the same field as CloneProject.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Number
        {
            get { return CloneProject; }
            set { }
        }

        internal long CloneProject
        {
            get { return _objectNumber; }
            set { _objectNumber = value; }
        }

        internal long UncheckReference
        {
            get { return _auxiliaryNumber; }
            set { _auxiliaryNumber = value; }
        }

        /// <summary>
        /// Assigns a number only on the first call in a pass and returns the next free number. For
        /// example, in pass 5 with objectNumber 12 it stores 12 and returns 13; a second call in
        /// pass 5 returns its argument unchanged and keeps 12.
        /// </summary>
        internal long DetachReference(DialogSet saveContext, long objectNumber)
        {
            if (saveContext.SearchBitmap != _numberingPass)
            {
                _numberingPass = saveContext.SearchBitmap;
                _objectNumber = objectNumber;
                ++objectNumber;
            }
            return objectNumber;
        }

        /// <summary>
        /// Returns true only on the first call in a given pass and records that pass, so
        /// DiskSettings.CheckConnection adds this wrapper to its result once per pass.
        /// </summary>
        public bool ProcessObject(object saveContext)
        {
            var context = saveContext as DialogSet;
            var isNew = !(_processPass == context.SearchBitmap);
            _processPass = context.SearchBitmap;
            return isNew;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumber(object saveContext, long objectNumber)
        {
            return DetachReference(saveContext as DialogSet, objectNumber);
        }

        /// <summary>
        /// Skips the pass check: it always stores objectNumber and returns objectNumber + 1, even
        /// if a number was already given in this pass.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
        {
            _numberingPass = (saveContext as DialogSet).SearchBitmap;
            _objectNumber = objectNumber;
            return ++objectNumber;
        }

        /// <summary>
        /// Writes the object only once per pass. The objectNumber argument is ignored, and the
        /// header and the wrapped value both use _objectNumber, so DetachReference or
        /// AssignObjectNumberNoCheck must run first in the same save.
        /// </summary>
        internal override void FindToolbar(DialogSet saveContext, long objectNumber)
        {
            if (saveContext.SearchBitmap != _writePass)
            {
                _writePass = saveContext.SearchBitmap;
                // The position is recorded before any byte is written, so the offset stored under
                // this object number points at the object's first byte.
                saveContext.ConnectDrive[_objectNumber] = saveContext.AllocateProject.Position;
                AspectQueue.ProcessDrive(saveContext.AllocateProject, new long[] { _objectNumber });
                saveContext.AllocateProject.Write(PdfCosObject.lastLog, 0, PdfCosObject.managerAvailable);

                // The wrapped value gets this wrapper's number rather than the caller's argument.
                ClearTeltanex.FindToolbar(saveContext, _objectNumber);

                saveContext.AllocateProject.Write(PdfCosObject.cancelHeader, 0, PdfCosObject.activeCategory);
            }
        }

        /// <summary>
        /// Write and WriteNoCheck both go through FindToolbar, so the once-per-pass check applies
        /// to each of them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Write(object saveContext, long objectNumber)
        {
            FindToolbar(saveContext as DialogSet, objectNumber);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void WriteNoCheck(object saveContext, long objectNumber)
        {
            FindToolbar(saveContext as DialogSet, objectNumber);
        }
    }
    /// <summary>
    /// A stream object whose body comes from a delegate. It writes its dictionary, lets currentName
    /// write the body, then stores the measured body size in its Length entry.
    /// </summary>
    internal class ToolboxResolver : PdfCosStream
    {
        /// <summary>
        /// Source stream handed to currentName. It is disposed after writing when EnableFile is
        /// true.
        /// </summary>
        protected Stream messageMap;
        private bool _disposeStream;
        /// <summary>
        /// Writes the body. When it is null the body is empty and Length becomes 0.
        /// </summary>
        internal DatabaseTable currentName;

        internal ToolboxResolver(Stream stream, bool disposeStream)
        {
            messageMap = stream;
            _disposeStream = disposeStream;

            // Length is a separately numbered wrapper around a number, so its value can be set
            // after the body has been written, once the size is known.
            var length = new PartitionOptions(new PdfCosNumber());
            this[PdfNames.Length] = length;
        }

        internal bool EnableFile
        {
            get { return _disposeStream; }
            set { _disposeStream = value; }
        }

        /// <summary>
        /// Formats the object number, SequenceNumber and the base text with the invariant culture,
        /// so the output does not depend on the current locale.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, ResourceList.FindBuilder(621401), CloneProject, SequenceNumber, base.ToString());
        }

        internal override void FindToolbar(DialogSet saveContext, long objectNumber)
        {
            // Writes only when DeployVector is set or saveContext.EnableDirectory is false.
            if (DeployVector || !saveContext.EnableDirectory)
            {
                // Runs the write at most once per pass, using saveContextID as the marker.
                if (saveContext.SearchBitmap != saveContextID)
                {
                    WriteNoCheck(saveContext, objectNumber);
                }
            }
        }

        /// <summary>
        /// Writes, in order: the offset record, the object number, the header bytes, the dictionary
        /// via EditSolution, the body start bytes, the body, the body end bytes and the trailer. It
        /// then sets Length, and disposes the source stream if asked.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            var context = saveContextObj as DialogSet;

            // Marked before writing so that a FindToolbar call in the same pass does not write
            // this stream again.
            saveContextID = context.SearchBitmap;
            context.ConnectDrive[CloneProject] = context.AllocateProject.Position;
            AspectQueue.ProcessDrive(context.AllocateProject, new long[] { CloneProject });
            context.AllocateProject.Write(PdfCosObject.lastLog, 0, PdfCosObject.managerAvailable);

            EditSolution(context, CloneProject);

            context.AllocateProject.Write(PdfCosObject.timerInstance, 0, PdfCosObject.filterList);
            // Measured after the start bytes, so Length counts only what currentName writes.
            var start = context.AllocateProject.Position;

            if (currentName != null)
            {
                currentName(messageMap, context, CloneProject);
            }

            // Taken before the closing bytes. For example, start 1000 and end 1250 give Length
            // 250.
            var end = context.AllocateProject.Position;
            context.AllocateProject.Write(PdfCosObject.activeReason, 0, PdfCosObject.wrapperSet);
            context.AllocateProject.Write(PdfCosObject.cancelHeader, 0, PdfCosObject.activeCategory);

            ((this[PdfNames.Length] as PartitionOptions).ClearTeltanex as PdfCosNumber).Value = end - start;

            // Disposal comes after the body has been read and measured, so the Length value is
            // already set.
            if (_disposeStream)
            {
                messageMap.Dispose();
            }
        }
    }
    /// <summary>
    /// A signature dictionary. It either builds placeholder Contents and ByteRange entries from a
    /// signature at write time, or copies an existing dictionary. While writing it records the
    /// stream offsets where those values are placed.
    /// </summary>
    internal class TextFileSet : PdfCosDictionaryContainer
    {
        private PdfBaseDigitalSignature _signature;
        /// <summary>
        /// Offset where the Contents value begins; with _contentsEnd it gives the byte span the
        /// Contents value occupies.
        /// </summary>
        private long _contentsStart;
        private long _contentsEnd;
        /// <summary>
        /// Offset where the ByteRange value begins, recorded after its key has been written.
        /// </summary>
        private long _byteRangeStart;
        internal TextFileSet(PdfBaseDigitalSignature signature)
        {
            _signature = signature;
        }

        /// <summary>
        /// Copies each entry through CopyAddin, then rewraps a string Contents entry; any other
        /// Contents value stays as copied.
        /// </summary>
        internal TextFileSet(PdfCosDictionary dictionary)
        {
            foreach (var key in dictionary.Keys)
            {
                this[key] = dictionary[key].CopyAddin();
            }

            var contents = dictionary[PdfNames.Contents] as PdfCosString;

            if (!ReferenceEquals(contents, null))
            {
                // The raw BinaryValue bytes of the copied Contents go through
                // AssistantStack.CheckTemplate before being wrapped.
                var text = AssistantStack.CheckTemplate(contents.BinaryValue);
                this[PdfNames.Contents] = new XmlFileConverter(text);
            }
        }

        internal long SelectDrive
        {
            get { return _contentsStart; }
            set { _contentsStart = value; }
        }

        internal long DisableXmlFile
        {
            get { return _contentsEnd; }
            set { _contentsEnd = value; }
        }

        internal long InsertResource
        {
            get { return _byteRangeStart; }
            set { _byteRangeStart = value; }
        }

        /// <summary>
        /// There is no pass check, so every call writes the dictionary again and records new
        /// offsets.
        /// </summary>
        internal override void FindToolbar(DialogSet saveContext, long objectNumber)
        {
            WriteNoCheck(saveContext, objectNumber);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            var context = saveContextObj as DialogSet;

            // When a signature is set, the signature entries are rebuilt on every write, so a
            // second write of the same dictionary reserves fresh space and records fresh offsets.
            // A copied dictionary keeps the entries it copied.
            if (!ReferenceEquals(_signature, null))
            {
                // The signature decides the reserved size. A zero-filled array of that length
                // becomes the placeholder Contents text.
                var size = _signature.FindCommand();

                var text = AssistantStack.CheckTemplate(new byte[size]);
                this[PdfNames.Contents] = new XmlFileConverter(text);

                this[PdfNames.ByteRange] = new XmlFileConverter(ResourceList.FindBuilder(621905));
            }

            // Records the object's start offset under CloneProject, then writes the number, so
            // this dictionary must already be numbered.
            context.ConnectDrive[CloneProject] = context.AllocateProject.Position;
            AspectQueue.ProcessDrive(context.AllocateProject, new long[] { CloneProject });

            AspectQueue.FindBuilder(context.AllocateProject, ResourceList.FindBuilder(621974));
            AspectQueue.FindBuilder(context.AllocateProject, ResourceList.FindBuilder(81032));

            // Entries are written in the order RegisterDevice enumerates them. Each key is written
            // first, then the value.
            foreach (var entry in RegisterDevice)
            {
                // Container values are written as references by their object number, not inline.
                var container = entry.Value as PdfCosDictionaryContainer;

                if (!ReferenceEquals(container, null))
                {
                    AspectQueue.FindBuilder(context.AllocateProject, entry.Key.Value + ResourceList.FindBuilder(18831));

                    // Uses the container's own number, so the container must be numbered before
                    // this dictionary is written.
                    AspectQueue.ProcessDrive(context.AllocateProject, new long[] { container.CloneProject });

                    AspectQueue.FindBuilder(context.AllocateProject, ResourceList.FindBuilder(621987));
                }
                else
                {
                    AspectQueue.FindBuilder(context.AllocateProject, entry.Key.Value + ResourceList.FindBuilder(18831));

                    // The offset is taken after the key, so it points at the first byte of the
                    // value.
                    if (entry.Key.Equals(PdfNames.ByteRange))
                    {
                        _byteRangeStart = context.AllocateProject.Position;
                    }

                    if (entry.Key.Equals(PdfNames.Contents))
                    {
                        _contentsStart = context.AllocateProject.Position;
                    }

                    // Inline values receive this dictionary's objectNumber argument.
                    entry.Value.FindToolbar(context, objectNumber);

                    // Taken right after the Contents value, closing the span that began at
                    // _contentsStart.
                    if (entry.Key.Equals(PdfNames.Contents))
                    {
                        _contentsEnd = context.AllocateProject.Position;
                    }
                }
            }
            // Closing resource text after all entries.
            AspectQueue.FindBuilder(context.AllocateProject, ResourceList.FindBuilder(621712));
            AspectQueue.FindBuilder(context.AllocateProject, ResourceList.FindBuilder(621996));
        }
    }
    /// <summary>
    /// Walks the object graph from a root using an explicit stack rather than recursion, collecting
    /// the container objects it reaches.
    /// </summary>
    internal class DiskSettings : PdfCosDictionaryContainer
    {
        internal DiskSettings() { }

        internal DiskSettings(PdfCosDictionary dictionary)
            :
            base(dictionary)
        {
        }

        /// <summary>
        /// Per-pass collection. A container joins the list only when its ProcessObject reports the
        /// first visit in this pass. The stack is last-in first-out, so of two sibling entries A
        /// and B pushed in that order, B is visited first.
        /// </summary>
        internal LinkedList<TreeNodeDictionary> CheckConnection(DialogSet saveContext)
        {
            var pending = new Stack<PdfCosObject>();
            pending.Push(this);

            var result = new LinkedList<TreeNodeDictionary>();

            while (pending.Count > 0)
            {
                var current = pending.Pop();

                if (current.Type == PdfCosObjectType.Cos)
                {
                    // A dictionary container for which FormatDockingPane reports true for this
                    // pass is neither recorded nor expanded.
                    if ((current as PdfCosDictionaryContainer).FormatDockingPane(saveContext.SearchBitmap))
                    {
                        continue;
                    }
                }

                switch (current.Type)
                {
                    // Only the wrapper is recorded; the value it wraps is not pushed, so the walk
                    // does not continue through it.
                    case PdfCosObjectType.CosContainer:
                        var container = current as PartitionOptions;
                        if (container.ProcessObject(saveContext))
                        {
                            result.AddLast(container);
                        }
                        break;
                    case PdfCosObjectType.Cos:
                        var dictionaryContainer = current as PdfCosDictionaryContainer;
                        // Children are pushed only on the first visit in the pass, so a container
                        // reached again along a cycle is not expanded a second time.
                        if (dictionaryContainer.ProcessObject(saveContext))
                        {
                            result.AddLast(dictionaryContainer);
                            foreach (var entry in dictionaryContainer.RegisterDevice)
                            {
                                current = entry.Value;

                                // Scalar values such as numbers, names and strings are not pushed
                                // because they cannot hold further objects.
                                if (current.Type == PdfCosObjectType.Array ||
                                    current.Type == PdfCosObjectType.CosContainer ||
                                    current.Type == PdfCosObjectType.Cos ||
                                    current.Type == PdfCosObjectType.Dictionary)
                                {
                                    pending.Push(current);
                                }
                            }
                        }
                        break;
                    // Plain dictionaries are always expanded and never recorded, since they have
                    // no pass marker.
                    case PdfCosObjectType.Dictionary:
                        var dictionary = current as PdfCosDictionary;
                        foreach (var entry in dictionary.RegisterDevice)
                        {
                            current = entry.Value;

                            if (current.Type == PdfCosObjectType.Array ||
                                current.Type == PdfCosObjectType.CosContainer ||
                                current.Type == PdfCosObjectType.Cos ||
                                current.Type == PdfCosObjectType.Dictionary)
                            {
                                pending.Push(current);
                            }
                        }
                        break;
                    // An array container is recorded once per pass, but its items are pushed on
                    // every visit, recorded or not.
                    case PdfCosObjectType.Array:
                        var arrayContainer = current as PdfCosArrayContainer;
                        if (!ReferenceEquals(arrayContainer, null))
                        {
                            if (arrayContainer.ProcessObject(saveContext))
                            {
                                result.AddLast(arrayContainer);
                            }
                        }

                        var array = current as PdfCosArray;
                        for (var i = 0; i < array.Length; i++)
                        {
                            current = array[i];

                            if (current.Type == PdfCosObjectType.Array ||
                                current.Type == PdfCosObjectType.CosContainer ||
                                current.Type == PdfCosObjectType.Cos ||
                                current.Type == PdfCosObjectType.Dictionary)
                            {
                                pending.Push(current);
                            }
                        }
                        break;
                }
            }
            return result;
        }

        internal Dictionary<TreeNodeDictionary, bool> CheckConnection()
        {
            // Starts the pass-independent walk at this object.
            return CheckConnection((PdfCosObject)this);
        }

        /// <summary>
        /// Collects every reachable wrapper, dictionary container and array container into a set
        /// (each value is true) without touching pass markers. The result does not depend on
        /// earlier saves.
        /// </summary>
        internal static Dictionary<TreeNodeDictionary, bool> CheckConnection(PdfCosObject root)
        {
            var pending = new Stack<PdfCosObject>();
            pending.Push(root);

            var result = new Dictionary<TreeNodeDictionary, bool>();

            while (pending.Count > 0)
            {
                var current = pending.Pop();

                switch (current.Type)
                {
                    case PdfCosObjectType.CosContainer:
                        var container = current as PartitionOptions;
                        // A wrapper reached twice is stored once, and its wrapped value is not
                        // followed.
                        if (!result.ContainsKey(container))
                        {
                            result[container] = true;
                        }
                        break;
                    case PdfCosObjectType.Cos:
                        var dictionaryContainer = current as PdfCosDictionaryContainer;
                        // Checking the set here also stops a container that was pushed twice
                        // before its first visit from being expanded twice.
                        if (!result.ContainsKey(dictionaryContainer))
                        {
                            result[dictionaryContainer] = true;

                            var containerKeys = dictionaryContainer.Keys;
                            for (var i = 0; i < containerKeys.Length; i++)
                            {
                                current = dictionaryContainer[containerKeys[i]];

                                if (current.Type == PdfCosObjectType.Array ||
                                    current.Type == PdfCosObjectType.CosContainer ||
                                    current.Type == PdfCosObjectType.Dictionary)
                                {
                                    pending.Push(current);
                                }
                                else if (current.Type == PdfCosObjectType.Cos)
                                {
                                    if (!result.ContainsKey(current as PdfCosDictionaryContainer))
                                    {
                                        pending.Push(current);
                                    }
                                }
                            }
                        }
                        break;
                    case PdfCosObjectType.Dictionary:
                        var dictionary = current as PdfCosDictionary;
                        var dictionaryKeys = dictionary.Keys;
                        for (var i = 0; i < dictionaryKeys.Length; i++)
                        {
                            current = dictionary[dictionaryKeys[i]];

                            if (current.Type == PdfCosObjectType.Array ||
                                current.Type == PdfCosObjectType.CosContainer ||
                                current.Type == PdfCosObjectType.Dictionary)
                            {
                                pending.Push(current);
                            }
                            else if (current.Type == PdfCosObjectType.Cos)
                            {
                                if (!result.ContainsKey(current as PdfCosDictionaryContainer))
                                {
                                    pending.Push(current);
                                }
                            }
                        }
                        break;
                    // An array container seen before skips its items. A plain array, which has no
                    // entry in the set, always has its items visited.
                    case PdfCosObjectType.Array:
                        var visitItems = true;

                        var arrayContainer = current as PdfCosArrayContainer;
                        if (!ReferenceEquals(arrayContainer, null))
                        {
                            if (!result.ContainsKey(arrayContainer))
                            {
                                result[arrayContainer] = true;
                            }
                            else
                            {
                                visitItems = false;
                            }
                        }

                        if (visitItems)
                        {
                            var array = current as PdfCosArray;
                            for (var i = 0; i < array.Length; i++)
                            {
                                current = array[i];

                                if (current.Type == PdfCosObjectType.Array ||
                                    current.Type == PdfCosObjectType.CosContainer ||
                                    current.Type == PdfCosObjectType.Dictionary)
                                {
                                    pending.Push(current);
                                }
                                else if (current.Type == PdfCosObjectType.Cos)
                                {
                                    if (!result.ContainsKey(current as PdfCosDictionaryContainer))
                                    {
                                        pending.Push(current);
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Same walk as the static CheckConnection, starting at page, except that dictionary
        /// containers are filtered by a type name read with an empty-string default.
        /// </summary>
        internal Dictionary<TreeNodeDictionary, bool> DeletePackage(PdfCosDictionary page)
        {
            var pending = new Stack<PdfCosObject>();
            pending.Push(page);

            // The page's Type entry is cleared for the duration of the walk.
            page[PdfNames.Type] = null;

            var result = new Dictionary<TreeNodeDictionary, bool>();

            while (pending.Count > 0)
            {
                var current = pending.Pop();

                switch (current.Type)
                {
                    case PdfCosObjectType.CosContainer:
                        var container = current as PartitionOptions;
                        if (!result.ContainsKey(container))
                        {
                            result[container] = true;
                        }
                        break;
                    case PdfCosObjectType.Cos:
                        var dictionaryContainer = current as PdfCosDictionaryContainer;
                        var typeName = dictionaryContainer.FormatFunction(ResourceList.FindBuilder(24321), "");
                        // A container with this type name is skipped entirely. The continue goes
                        // on to the next popped object.
                        if (typeName == ResourceList.FindBuilder(455070))
                        {
                            continue;
                        }
                        // A container with this second type name is also neither recorded nor
                        // expanded. Filtering applies only to dictionary containers; plain
                        // dictionaries are expanded whatever their type.
                        if (typeName != ResourceList.FindBuilder(455123))
                        {
                            if (!result.ContainsKey(dictionaryContainer))
                            {
                                result[dictionaryContainer] = true;

                                var containerKeys = dictionaryContainer.Keys;
                                for (var i = 0; i < containerKeys.Length; i++)
                                {
                                    current = dictionaryContainer[containerKeys[i]];

                                    if (current.Type == PdfCosObjectType.Array ||
                                        current.Type == PdfCosObjectType.CosContainer ||
                                        current.Type == PdfCosObjectType.Dictionary)
                                    {
                                        pending.Push(current);
                                    }
                                    else if (current.Type == PdfCosObjectType.Cos)
                                    {
                                        if (!result.ContainsKey(current as PdfCosDictionaryContainer))
                                        {
                                            pending.Push(current);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case PdfCosObjectType.Dictionary:
                        var dictionary = current as PdfCosDictionary;
                        var dictionaryKeys = dictionary.Keys;
                        for (var i = 0; i < dictionaryKeys.Length; i++)
                        {
                            current = dictionary[dictionaryKeys[i]];

                            if (current.Type == PdfCosObjectType.Array ||
                                current.Type == PdfCosObjectType.CosContainer ||
                                current.Type == PdfCosObjectType.Dictionary)
                            {
                                pending.Push(current);
                            }
                            else if (current.Type == PdfCosObjectType.Cos)
                            {
                                if (!result.ContainsKey(current as PdfCosDictionaryContainer))
                                {
                                    pending.Push(current);
                                }
                            }
                        }
                        break;
                    case PdfCosObjectType.Array:
                        var visitItems = true;

                        var arrayContainer = current as PdfCosArrayContainer;
                        if (!ReferenceEquals(arrayContainer, null))
                        {
                            if (!result.ContainsKey(arrayContainer))
                            {
                                result[arrayContainer] = true;
                            }
                            else
                            {
                                visitItems = false;
                            }
                        }

                        if (visitItems)
                        {
                            var array = current as PdfCosArray;
                            for (var i = 0; i < array.Length; i++)
                            {
                                current = array[i];

                                if (current.Type == PdfCosObjectType.Array ||
                                    current.Type == PdfCosObjectType.CosContainer ||
                                    current.Type == PdfCosObjectType.Dictionary)
                                {
                                    pending.Push(current);
                                }
                                else if (current.Type == PdfCosObjectType.Cos)
                                {
                                    if (!result.ContainsKey(current as PdfCosDictionaryContainer))
                                    {
                                        pending.Push(current);
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            // Type is set to Page afterward, whatever the entry held before the walk.
            page[PdfNames.Type] = PdfNames.Page;
            return result;
        }
    }
    /// <summary>
    /// A name that writes itself by passing value straight to AspectQueue.FindBuilder.
    /// </summary>
    internal class StoreInvoker : PdfCosName
    {
        public StoreInvoker(string name)
            : base(name)
        {
        }

        internal override void FindToolbar(DialogSet saveContext, long objectNumber)
        {
            // objectNumber is ignored; the name is written inline.
            AspectQueue.FindBuilder(saveContext.AllocateProject, value);
        }
    }
    /// <summary>
    /// A name that writes no bytes at all.
    /// </summary>
    internal class ResourceConverter : PdfCosName
    {
        internal ResourceConverter(string name)
            :
            base(name)
        {
        }
        internal override void FindToolbar(DialogSet saveContext, long objectNumber)
        {
        }
    }
}
