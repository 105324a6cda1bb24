/*
 * Models PDF COS values as in-memory objects (arrays, dictionaries, hex byte strings, booleans and
 * a value-less placeholder) and serializes them through a GroupSet save context into PDF syntax.
 * Arrays and dictionaries nest each other and share one scheme: every mutation sets a modified
 * flag, the IncreaseAssistant getter reports whether this or any nested array or dictionary is
 * flagged, and ResolveTemplate resets flags across a tree once per pass stamp.
 * PdfCosArrayContainer wraps an array's list as an indirect object that gets an object number
 * during a save pass and is written at most once per pass. Containers met inside arrays or
 * dictionaries are written as "N 0 R" references instead of inline bodies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO.Compression;
using System.Net.Mail;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Ordered list of COS objects written as a PDF array; it tracks whether it or any nested
    /// container changed since flags were last reset.
    /// </summary>
    public class PdfCosArray : PdfCosObject
    {
        /// <summary>
        /// Pass stamp of the last ResolveTemplate call that reached this array; starts at 0, so a
        /// reset pass using stamp 0 skips a fresh array.
        /// </summary>
        private int variable;
        /// <summary>
        /// Modified flag: set by every constructor and by each Add, Insert, AddRange, RemoveAt,
        /// Remove and indexer write.
        /// </summary>
        private bool addressInitialized;
        private List<PdfCosObject> categoryCollection;
        /// <summary>
        /// Every other constructor except the list one chains here, so each array starts with its
        /// own empty list and the modified flag set.
        /// </summary>
        public PdfCosArray() : this(new List<PdfCosObject>()) { }
        public PdfCosArray(params double[] items) : this()
        {
            if (items == null)
            {
                throw new System.ArgumentNullException("Items cannot be null");
            }
            for (int itemIndex = 0; (itemIndex < items.Length); itemIndex++)
            {
                // Each double becomes its own PdfCosNumber, so {1.5, 2} gives a two-element array
                // of numbers.
                this.categoryCollection.Add(new PdfCosNumber(items[itemIndex]));
            }
        }
        internal PdfCosArray(params PdfCosObject[] ctx) : this()
        {
            if (ctx == null)
            {
                throw new System.ArgumentNullException("Items cannot be null");
            }
            // The objects are added as given, with no null or self check, unlike Add.
            this.categoryCollection.AddRange(ctx);
        }
        /// <summary>
        /// Keeps the caller's list object as its storage rather than copying it, so later changes
        /// to that list show up in this array and the reverse.
        /// </summary>
        internal PdfCosArray(List<PdfCosObject> categoryCollection)
        {
            if (categoryCollection == null)
            {
                throw new System.ArgumentNullException("Items cannot be null");
            }
            this.categoryCollection = categoryCollection;
            this.addressInitialized = true;
            this.uriList = PdfCosObjectType.Array;
        }
        internal PdfCosArray(int[] items) : this()
        {
            if (items == null)
            {
                throw new System.ArgumentNullException("Items cannot be null");
            }
            for (int itemIndex = 0; (itemIndex < items.Length); itemIndex++)
            {
                this.categoryCollection.Add(new PdfCosNumber(items[itemIndex]));
            }
        }
        /// <summary>
        /// Gets true when this array is flagged or, failing that, when any nested dictionary or
        /// array reports true; the search stops at the first flagged child. The setter touches only
        /// this array's own flag.
        /// </summary>
        internal bool IncreaseAssistant
        {
            get
            {
                if (this.addressInitialized)
                {
                    return this.addressInitialized;
                }
                // Only direct children are checked here; deeper levels are reached because each
                // child's getter recurses in turn.
                for (int index = 0; (index < this.categoryCollection.Count); index++)
                {
                    PdfCosDictionary dict = (this.categoryCollection[index] as PdfCosDictionary);
                    if ((dict != null))
                    {
                        if ((dict.Type == PdfCosObjectType.Dictionary))
                        {
                            if (dict.IncreaseAssistant)
                            {
                                return dict.IncreaseAssistant;
                            }
                        }
                    }
                    PdfCosArray array = (this.categoryCollection[index] as PdfCosArray);
                    if (((array != null) && array.IncreaseAssistant))
                    {
                        return array.IncreaseAssistant;
                    }
                }
                return false;
            }
            set
            {
                this.addressInitialized = value;
            }
        }
        /// <summary>
        /// Sets the modified flag of this array and every nested dictionary and array to
        /// tmpAutoRouteOnEdges, visiting each node once per stamp lastData. Calling (false, 5)
        /// clears the tree; a second call with 5 returns at once.
        /// </summary>
        internal void ResolveTemplate(bool tmpAutoRouteOnEdges, int lastData)
        {
            // The stamp is stored before recursing, so an array reached again through shared
            // children or a cycle in the same pass is skipped instead of walked twice or forever.
            if ((this.variable == lastData))
            {
                return;
            }
            this.addressInitialized = tmpAutoRouteOnEdges;
            this.variable = lastData;
            for (int itemIndex = 0; (itemIndex < this.categoryCollection.Count); itemIndex++)
            {
                PdfCosDictionary dict = (this.categoryCollection[itemIndex] as PdfCosDictionary);
                if ((dict != null))
                {
                    dict.ResolveTemplate(tmpAutoRouteOnEdges, lastData);
                }
                else
                {
                    PdfCosArray array = (this.categoryCollection[itemIndex] as PdfCosArray);
                    if ((array != null))
                    {
                        array.ResolveTemplate(tmpAutoRouteOnEdges, lastData);
                    }
                }
            }
        }
        public int Length
        {
            get
            {
                return this.categoryCollection.Count;
            }
        }
        /// <summary>
        /// Bounds-checked access; any index outside 0..Length-1 throws ArgumentOutOfRangeException
        /// in both directions.
        /// </summary>
        public PdfCosObject this[int index]
        {
            get
            {
                if (((index < 0) || (index >= this.categoryCollection.Count)))
                {
                    throw new System.ArgumentOutOfRangeException("index");
                }
                return this.categoryCollection[index];
            }
            set
            {
                if (((index < 0) || (index >= this.categoryCollection.Count)))
                {
                    throw new System.ArgumentOutOfRangeException("index");
                }
                // Storing the array inside itself is silently ignored, which keeps the direct
                // self-reference out of the list; the flag is then left unchanged.
                if ((this != value))
                {
                    this.categoryCollection[index] = value;
                    this.addressInitialized = true;
                }
            }
        }
        /// <summary>
        /// Appends a non-null item and marks the array modified; adding the array to itself is
        /// ignored.
        /// </summary>
        public void Add(PdfCosObject item)
        {
            if ((item == null))
            {
                throw new System.ArgumentNullException("item", "item cannot be null.");
            }
            if ((this != item))
            {
                this.categoryCollection.Add(item);
                this.addressInitialized = true;
            }
        }
        /// <summary>
        /// Copies element references one at a time through Add, so nulls are impossible and a
        /// self-reference inside the source is skipped; the flag is set even for an empty source.
        /// </summary>
        public void AddRange(PdfCosArray array)
        {
            if ((array == null))
            {
                throw new System.ArgumentNullException("array", "array cannot be null.");
            }
            for (int index = 0; (index < array.Length); index++)
            {
                this.Add(array[index]);
            }
            this.addressInitialized = true;
        }
        /// <summary>
        /// Index rules are those of List.Insert: 0..Length is accepted, anything else throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void Insert(int index, PdfCosObject item)
        {
            if ((item == null))
            {
                throw new System.ArgumentNullException("item", "item cannot be null.");
            }
            if ((this != item))
            {
                this.categoryCollection.Insert(index, item);
                this.addressInitialized = true;
            }
        }
        public void Clear()
        {
            this.categoryCollection.Clear();
        }
        /// <summary>
        /// Bounds are checked here first, so an invalid index throws before the list or flag is
        /// touched.
        /// </summary>
        public void RemoveAt(int index)
        {
            if (((index < 0) || (index >= this.categoryCollection.Count)))
            {
                throw new System.ArgumentOutOfRangeException("index");
            }
            this.categoryCollection.RemoveAt(index);
            this.addressInitialized = true;
        }
        /// <summary>
        /// Marks the array modified whether or not the object was present.
        /// </summary>
        public void Remove(PdfCosObject obj)
        {
            bool result = this.categoryCollection.Remove(obj);
            this.addressInitialized = true;
        }
        /// <summary>
        /// Returns -1 when the object is absent; the match uses the list's equality comparison, not
        /// IsLogicalMatch.
        /// </summary>
        public int IndexOf(PdfCosObject obj)
        {
            return this.categoryCollection.IndexOf(obj);
        }
        /// <summary>
        /// Bounds-checked element lookup shared by the typed getters below and by IsLogicalMatch.
        /// </summary>
        internal PdfCosObject QuoteMenuItem(int index)
        {
            if (((index < 0) || (index >= this.categoryCollection.Count)))
            {
                throw new System.ArgumentOutOfRangeException("index");
            }
            return this.categoryCollection[index];
        }
        /// <summary>
        /// An out-of-range index throws; an element that is present but not a PdfCosNumber reads as
        /// 0.
        /// </summary>
        public double GetElementAsNumber(int index)
        {
            PdfCosNumber number = (this.QuoteMenuItem(index) as PdfCosNumber);
            if ((number == null))
            {
                return 0;
            }
            return number.Value;
        }
        /// <summary>
        /// Casts the number to int, which truncates toward zero: 2.9 becomes 2 and -2.9 becomes -2;
        /// non-numbers give 0.
        /// </summary>
        internal int BuildStore(int index)
        {
            PdfCosNumber number = (this.QuoteMenuItem(index) as PdfCosNumber);
            if ((number == null))
            {
                return 0;
            }
            return ((int)(number.Value));
        }
        /// <summary>
        /// Works for any element type by using its ToString, so a nested array yields its bracketed
        /// text.
        /// </summary>
        public string GetElementAsString(int index)
        {
            PdfCosObject obj = this.QuoteMenuItem(index);
            if ((obj != null))
            {
                return obj.ToString();
            }
            return null;
        }
        /// <summary>
        /// Non-boolean elements read as false, so a false result does not tell a stored false from
        /// a different type.
        /// </summary>
        public bool GetElementAsBool(int index)
        {
            PdfCosBoolean boolObj = (this.QuoteMenuItem(index) as PdfCosBoolean);
            if ((boolObj == null))
            {
                return false;
            }
            return boolObj.Value;
        }
        /// <summary>
        /// Sets the element at index, growing the array when needed. With Length 2 and index 4, the
        /// loop adds PdfCosNull.PrintDockingPane at 2, 3 and 4 (Length 5) and then overwrites slot
        /// 4 with the item.
        /// </summary>
        internal void NavigateNode(int index, PdfCosObject item, bool colorInitialized)
        {
            if ((item == null))
            {
                throw new System.ArgumentNullException("item", "item cannot be null.");
            }
            // A negative index also takes this branch and then throws from the indexer.
            if ((index < this.categoryCollection.Count))
            {
                this[index] = item;
                return;
            }
            if ((index == this.categoryCollection.Count))
            {
                this.Add(item);
                return;
            }
            for (int itemIndex = this.categoryCollection.Count; (itemIndex <= index); itemIndex++)
            {
                this.Add(PdfCosNull.PrintDockingPane);
            }
            this[index] = item;
        }
        /// <summary>
        /// Returns one int per element with the same truncation as BuildStore; slots that hold
        /// non-numbers stay 0.
        /// </summary>
        internal int[] UncheckOptions()
        {
            int[] arrayOfIntegers = new int[this.categoryCollection.Count];
            for (int itemIndex = 0; (itemIndex < arrayOfIntegers.Length); itemIndex++)
            {
                PdfCosNumber number = (this.categoryCollection[itemIndex] as PdfCosNumber);
                if ((number != null))
                {
                    arrayOfIntegers[itemIndex] = ((int)(number.Value));
                }
            }
            return arrayOfIntegers;
        }
        /// <summary>
        /// Same as UncheckOptions but keeps the full double values; non-number slots stay 0.0.
        /// </summary>
        internal double[] DisableDeployment()
        {
            double[] arrayOfDoubles = new double[this.categoryCollection.Count];
            for (int itemIndex = 0; (itemIndex < arrayOfDoubles.Length); itemIndex++)
            {
                PdfCosNumber number = (this.categoryCollection[itemIndex] as PdfCosNumber);
                if ((number != null))
                {
                    arrayOfDoubles[itemIndex] = number.Value;
                }
            }
            return arrayOfDoubles;
        }
        internal override void SelectView(MivaFen.Uwp.GroupSet saveContext, long lastData)
        {
            this.ShowTeltanex(saveContext, lastData);
        }
        /// <summary>
        /// Hands "[" to UnregisterClient for RemoveProject, then each element, then "]". An element
        /// implementing DockingPaneList is written as a reference (its Number via ToggleView, then
        /// "0 R ") instead of its body; any other element serializes itself followed by a space.
        /// </summary>
        internal void ShowTeltanex(MivaFen.Uwp.GroupSet saveContext, long lastData)
        {
            MivaFen.Uwp.ControlFactory.UnregisterClient(saveContext.RemoveProject, "[");
            for (int itemIndex = 0; (itemIndex < this.categoryCollection.Count); itemIndex++)
            {
                MivaFen.Uwp.DockingPaneList refObj = (this.categoryCollection[itemIndex] as MivaFen.Uwp.DockingPaneList);
                if ((refObj != null))
                {
                    MivaFen.Uwp.ControlFactory.ToggleView(saveContext.RemoveProject, new long[] {
                            refObj.Number});
                    MivaFen.Uwp.ControlFactory.UnregisterClient(saveContext.RemoveProject, "0 R ");
                }
                else
                {
                    // Non-reference children write their own inline body with the same context and
                    // lastData.
                    this.categoryCollection[itemIndex].SelectView(saveContext, lastData);
                    MivaFen.Uwp.ControlFactory.UnregisterClient(saveContext.RemoveProject, " ");
                }
            }
            MivaFen.Uwp.ControlFactory.UnregisterClient(saveContext.RemoveProject, "]");
        }
        /// <summary>
        /// Asks each child to run its own UncheckConnection first, then empties the list, so
        /// children are released before the array loses hold of them.
        /// </summary>
        internal override void UncheckConnection()
        {
            for (int itemIndex = 0; (itemIndex < this.categoryCollection.Count); itemIndex++)
            {
                this.categoryCollection[itemIndex].UncheckConnection();
            }
            this.categoryCollection.Clear();
        }
        /// <summary>
        /// Builds a new array from each child's own EditView result, so nested arrays and
        /// dictionaries are copied level by level; the new array starts flagged as modified.
        /// </summary>
        internal override PdfCosObject EditView()
        {
            PdfCosArray result = new PdfCosArray();
            for (int itemIndex = 0; (itemIndex < this.categoryCollection.Count); itemIndex++)
            {
                result.Add(this.categoryCollection[itemIndex].EditView());
            }
            return result;
        }
        /// <summary>
        /// Arrays match only when both have the same length and each pair of elements at the same
        /// index matches, so [1 2] does not match [2 1].
        /// </summary>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosArray arrayToMatch = (objectToMatch as PdfCosArray);
            if ((arrayToMatch == null))
            {
                return false;
            }
            if ((arrayToMatch.Length != this.Length))
            {
                return false;
            }
            for (int itemIndex = 0; (itemIndex < this.Length); itemIndex++)
            {
                PdfCosObject itemToMatch = arrayToMatch.QuoteMenuItem(itemIndex);
                if ((this.QuoteMenuItem(itemIndex).IsLogicalMatch(itemToMatch) == false))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// The new container wraps this array's own list object, so both see the same elements; it
        /// starts with its modified flag cleared.
        /// </summary>
        internal PdfCosArrayContainer AllocateReference()
        {
            return new PdfCosArrayContainer(this.categoryCollection) {
                IncreaseAssistant = false
            };
        }
        /// <summary>
        /// Text form for display rather than the save path. Dictionary containers print as "N 0 R
        /// ", using RemoveDomain, or EnableProject when RemoveDomain is 0: RemoveDomain 0 and
        /// EnableProject 7 give "7 0 R ". Other elements print their text plus a space, so two
        /// numbers 1 and 2 give "[1 2 ]".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("[");
            for (int itemIndex = 0; (itemIndex < this.categoryCollection.Count); itemIndex++)
            {
                PdfCosDictionaryContainer refRecord = (this.categoryCollection[itemIndex] as PdfCosDictionaryContainer);
                if ((refRecord != null))
                {
                    // Invariant culture keeps the number text independent of the machine's locale.
                    sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0} 0 R ", (refRecord.RemoveDomain == 0 ? refRecord.EnableProject : refRecord.RemoveDomain));
                }
                else
                {
                    sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0} ", this.categoryCollection[itemIndex].ToString());
                }
            }
            sb.Append("]");
            return sb.ToString();
        }
    }
    /// <summary>
    /// Array that acts as an indirect object: it receives an object number during a save pass,
    /// records where it was written, and appears inside other containers as a reference.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfCosArrayContainer : PdfCosArray, MivaFen.Uwp.DockingPaneList
    {
        /// <summary>
        /// Object number given in the current save; read through Number and RemoveDomain.
        /// </summary>
        private long lastData;
        private long colorInitialized;
        /// <summary>
        /// Number to reuse when BatchBuildDrive is set; 0 means none, so a fresh number is taken.
        /// </summary>
        private long nextVersion;
        private long childUri;
        private long wrapperToken;
        /// <summary>
        /// Each of these three holds the GroupSet.Allocate value of the last pass in which the step
        /// ran; comparing it with the current value limits each step to once per pass.
        /// </summary>
        protected int processContextID;
        protected int setObjectNumberContextID;
        protected int saveContextID;
        internal PdfCosArrayContainer(List<PdfCosObject> categoryCollection) : base(categoryCollection)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Number
        {
            // The public getter returns the assigned object number; the setter stores nothing.
            get
            {
                return this.lastData;
            }
            set
            {
            }
        }
        internal long RemoveDomain
        {
            get
            {
                return this.lastData;
            }
            set
            {
                this.lastData = value;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long SequenceNumber
        {
            get
            {
                return this.colorInitialized;
            }
            internal set
            {
                this.colorInitialized = value;
            }
        }
        internal long EnableProject
        {
            get
            {
                return this.nextVersion;
            }
            set
            {
                this.nextVersion = value;
            }
        }
        public long OriginalObjectNumber
        {
            get
            {
                return this.childUri;
            }
            internal set
            {
                this.childUri = value;
            }
        }
        public long FileOffset
        {
            get
            {
                return this.wrapperToken;
            }
            internal set
            {
                this.wrapperToken = value;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumber(object saveContext, long objectNumber)
        {
            return this.CheckEditor((saveContext as MivaFen.Uwp.GroupSet), objectNumber);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
        {
            // Assigns the number without the once-per-pass check and returns the next free number:
            // 10 gives Number 10 and returns 11.
            this.setObjectNumberContextID = (saveContext as MivaFen.Uwp.GroupSet).Allocate;
            this.lastData = objectNumber;
            return (objectNumber = (objectNumber + 1));
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ProcessObject(object saveContext)
        {
            MivaFen.Uwp.GroupSet saveContextObj = (saveContext as MivaFen.Uwp.GroupSet);
            bool result = (this.processContextID != saveContextObj.Allocate);
            this.processContextID = saveContextObj.Allocate;
            return result;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Write(object saveContext, long objectNumber)
        {
            this.SelectView((saveContext as MivaFen.Uwp.GroupSet), objectNumber);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            MivaFen.Uwp.GroupSet saveContext = (saveContextObj as MivaFen.Uwp.GroupSet);
            this.saveContextID = saveContext.Allocate;
            // The position is captured before any byte of this object is written, so the recorded
            // value is the object's starting offset in the output.
            saveContext.SelectBitmap[this.lastData] = saveContext.RemoveProject.Position;
            MivaFen.Uwp.ControlFactory.ToggleView(saveContext.RemoveProject, new long[] {
                    this.lastData});
            saveContext.RemoveProject.Write(PdfCosObject.currentCaption, 0, PdfCosObject.currentGenerator);
            // Calls the base array writer directly; calling this class's SelectView here would run
            // the checks again and, since saveContextID now matches, write no body.
            base.SelectView(saveContext, this.lastData);
            saveContext.RemoveProject.Write(PdfCosObject.userDataHandle, 0, PdfCosObject.propStoreCount);
        }
        /// <summary>
        /// Assigns an object number at most once per pass and returns the counter for the next
        /// object. With counter 20 and BatchBuildDrive set: EnableProject 4 gives Number 4 and
        /// returns 20; EnableProject 0 gives Number 20 and returns 21.
        /// </summary>
        internal virtual long CheckEditor(MivaFen.Uwp.GroupSet saveContext, long lastData)
        {
            // A second call in the same pass leaves Number as is and returns the counter
            // unchanged.
            if ((saveContext.Allocate != this.setObjectNumberContextID))
            {
                this.setObjectNumberContextID = saveContext.Allocate;
                if ((saveContext.BatchBuildDrive == false))
                {
                    this.lastData = lastData;
                    lastData++;
                }
                else
                {
                    if ((this.nextVersion == 0))
                    {
                        this.lastData = lastData;
                        lastData++;
                    }
                    else
                    {
                        this.lastData = this.nextVersion;
                    }
                }
            }
            return lastData;
        }
        /// <summary>
        /// Writes the object only when it or a nested container changed, when BatchBuildDrive is
        /// off, or when its current number differs from EnableProject. Even then it is written once
        /// per pass.
        /// </summary>
        internal override void SelectView(MivaFen.Uwp.GroupSet saveContext, long lastData)
        {
            if ((this.IncreaseAssistant 
                        || ((saveContext.BatchBuildDrive == false) 
                        || (this.EnableProject != this.RemoveDomain))))
            {
                if ((saveContext.Allocate != this.saveContextID))
                {
                    this.WriteNoCheck(saveContext, lastData);
                }
            }
        }
    }
    /// <summary>
    /// Byte string written as a hex string.
    /// </summary>
    public class PdfCosBinaryString : PdfCosObject
    {
        private byte[] uriInstance;
        public PdfCosBinaryString()
        {
            this.uriList = PdfCosObjectType.String;
        }
        /// <summary>
        /// Keeps the caller's array rather than copying it.
        /// </summary>
        public PdfCosBinaryString(byte[] value) : this()
        {
            this.uriInstance = value;
        }
        public byte[] Value
        {
            get
            {
                return this.uriInstance;
            }
            set
            {
                this.uriInstance = value;
            }
        }
        /// <summary>
        /// Shows each byte as two uppercase hex digits in angle brackets: {0x0A, 0xFF} gives
        /// "&lt;0AFF&gt;", and a null value gives "&lt;&gt;".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if ((this.uriInstance != null))
            {
                for (int itemIndex = 0; (itemIndex < this.uriInstance.Length); itemIndex++)
                {
                    sb.AppendFormat("{0:X02}", this.uriInstance[itemIndex]);
                }
            }
            return "<" +
                sb.ToString() + ">";
        }
        /// <summary>
        /// Writes "&lt;", two hex digits per byte, then "&gt;" as ASCII bytes 60 and 62. The bytes
        /// first pass through ClearStub.DisconnectBookmark with the object number cast to int, and
        /// it is that call's result that gets encoded.
        /// </summary>
        internal override void SelectView(MivaFen.Uwp.GroupSet saveContext, long lastData)
        {
            string hexChars = "0123456789ABCDEF";
            int itemIndex = 0;
            byte[] data = saveContext.ClearStub.DisconnectBookmark(this.uriInstance, ((int)(lastData)), 0);
            saveContext.RemoveProject.WriteByte(((byte)(60)));
            // A null result writes just "<>".
            if ((data != null))
            {
                for (int index = 0; (index < data.Length); index++)
                {
                    // High nibble first, then low: 0x3C is written as '3' then 'C'.
                    itemIndex = (data[index] >> 4 & 15);
                    saveContext.RemoveProject.WriteByte(((byte)(hexChars[itemIndex])));
                    itemIndex = (data[index] & 15);
                    saveContext.RemoveProject.WriteByte(((byte)(hexChars[itemIndex])));
                }
            }
            saveContext.RemoveProject.WriteByte(((byte)(62)));
        }
        /// <summary>
        /// Reports no match for any object, so binary strings are never treated as logically equal.
        /// </summary>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            return false;
        }
        /// <summary>
        /// The copy refers to the same byte array, so changing those bytes later shows in both
        /// objects.
        /// </summary>
        internal override PdfCosObject EditView()
        {
            return new PdfCosBinaryString(this.uriInstance);
        }
    }
    /// <summary>
    /// PDF boolean value, written as the keyword true or false.
    /// </summary>
    public class PdfCosBoolean : PdfCosObject
    {
        private bool uriInstance;
        public PdfCosBoolean()
        {
            this.uriList = PdfCosObjectType.Bool;
        }
        public PdfCosBoolean(bool value) : this()
        {
            this.uriInstance = value;
        }
        /// <summary>
        /// Shared instances behind True and False; every caller receives the same object, so
        /// setting Value on one changes it for every holder.
        /// </summary>
        static PdfCosBoolean timerToken = new PdfCosBoolean(true);
        static PdfCosBoolean handlerCollection = new PdfCosBoolean(false);
        /// <summary>
        /// Recreates the shared instance if the static field was ever null, so the getter never
        /// returns null.
        /// </summary>
        public static PdfCosBoolean True
        {
            get
            {
                if ((timerToken == null))
                {
                    timerToken = new PdfCosBoolean(true);
                }
                return timerToken;
            }
        }
        public static PdfCosBoolean False
        {
            get
            {
                if ((handlerCollection == null))
                {
                    handlerCollection = new PdfCosBoolean(false);
                }
                return handlerCollection;
            }
        }
        public bool Value
        {
            get
            {
                return this.uriInstance;
            }
            // Each assignment also calls PrintReference, even when the value is unchanged.
            set
            {
                this.uriInstance = value;
                this.PrintReference();
            }
        }
        public override string ToString()
        {
            if ((this.uriInstance == false))
            {
                return "false";
            }
            return "true";
        }
        /// <summary>
        /// Writes the same keyword that ToString returns.
        /// </summary>
        internal override void SelectView(MivaFen.Uwp.GroupSet saveContext, long lastData)
        {
            MivaFen.Uwp.ControlFactory.UnregisterClient(saveContext.RemoveProject, (this.uriInstance ? "true" : "false"));
        }
        /// <summary>
        /// Matches only another PdfCosBoolean holding the same value.
        /// </summary>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosBoolean boolToMatch = (objectToMatch as PdfCosBoolean);
            if ((boolToMatch == null))
            {
                return false;
            }
            return (boolToMatch.Value == this.Value);
        }
        internal override PdfCosObject EditView()
        {
            return new PdfCosBoolean(this.uriInstance);
        }
    }
}
namespace MivaFen.Uwp
{
    /// <summary>
    /// COS object that carries an arbitrary payload in PublishMethod; its text form is "null" and
    /// its SelectView writes nothing.
    /// </summary>
    internal class DialogDesigner : MivaFen.Core.Cos.PdfCosObject
    {
        private object activeNode;
        internal DialogDesigner()
        {
        }
        internal DialogDesigner(object data)
        {
            this.activeNode = data;
        }
        internal object PublishMethod
        {
            get
            {
                return this.activeNode;
            }
            set
            {
                this.activeNode = value;
            }
        }
        public override string ToString()
        {
            return "null";
        }
        /// <summary>
        /// Intentionally writes no bytes, so the payload never reaches the output.
        /// </summary>
        internal override void SelectView(MivaFen.Uwp.GroupSet saveContext, long lastData)
        {
        }
    }
}
namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Map from names to COS objects written as a PDF dictionary; it uses the same modified-flag
    /// scheme as PdfCosArray.
    /// </summary>
    public class PdfCosDictionary : PdfCosObject
    {
        private int variable;
        private bool addressInitialized;
        /// <summary>
        /// Protected so subclasses such as containers and streams can work on the entries directly.
        /// </summary>
        protected Dictionary<PdfCosName, PdfCosObject> items;
        /// <summary>
        /// A newly built dictionary counts as modified.
        /// </summary>
        public PdfCosDictionary()
        {
            this.items = new Dictionary<PdfCosName, PdfCosObject>();
            this.addressInitialized = true;
            this.uriList = PdfCosObjectType.Dictionary;
        }
        /// <summary>
        /// Reads the arguments as key, value pairs; an odd trailing item is ignored, so five items
        /// give two entries. A repeated key keeps the later value.
        /// </summary>
        internal PdfCosDictionary(params PdfCosObject[] items) : this()
        {

            for (int itemIndex = 0; (itemIndex < (items.Length / 2)); itemIndex++)
            {
                // A key that is not a PdfCosName becomes a null key, which Dictionary rejects with
                // ArgumentNullException.
                this.items[(items[(2 * itemIndex)] as PdfCosName)] = items[((2 * itemIndex) + 1)];
            }
        }
        /// <summary>
        /// Uses the given dictionary as its storage (a null gives a new empty one) and starts
        /// unmodified, as when wrapping already existing entries.
        /// </summary>
        internal PdfCosDictionary(Dictionary<PdfCosName, PdfCosObject> items)
        {
            this.items = (items ?? new Dictionary<PdfCosName, PdfCosObject>());
            this.addressInitialized = false;
            this.uriList = PdfCosObjectType.Dictionary;
        }
        /// <summary>
        /// True when this dictionary is flagged or, failing that, when any nested dictionary or
        /// array value reports true; it stops at the first one found. The setter changes only this
        /// dictionary's own flag.
        /// </summary>
        internal bool IncreaseAssistant
        {
            get
            {
                if (this.addressInitialized)
                {
                    return this.addressInitialized;
                }
                foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in this.items)
                {
                    PdfCosDictionary dict = (pair.Value as PdfCosDictionary);
                    if ((dict != null))
                    {
                        if ((dict.Type == PdfCosObjectType.Dictionary))
                        {
                            if (dict.IncreaseAssistant)
                            {
                                return dict.IncreaseAssistant;
                            }
                        }
                    }
                    PdfCosArray array = (pair.Value as PdfCosArray);
                    if ((array != null))
                    {
                        if (array.IncreaseAssistant)
                        {
                            return array.IncreaseAssistant;
                        }
                    }
                }
                return false;
            }
            set
            {
                this.addressInitialized = value;
            }
        }
        /// <summary>
        /// Gives out the live entry map, so changes made through it bypass the modified flag.
        /// </summary>
        internal Dictionary<PdfCosName, PdfCosObject> JoinResource
        {
            get
            {
                return this.items;
            }
        }
        public int Count
        {
            get
            {
                return this.items.Count;
            }
        }
        /// <summary>
        /// Returns the names' Value strings in the map's enumeration order.
        /// </summary>
        public string[] Keys
        {
            get
            {
                string[] arrayOfStrings = new string[this.Count];
                int itemIndex = 0;
                foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in this.items)
                {
                    arrayOfStrings[itemIndex] = pair.Key.Value;
                    itemIndex++;
                }
                return arrayOfStrings;
            }
        }
        /// <summary>
        /// A missing key reads as null. Assigning null removes the key, and flags the dictionary
        /// only if the key was present; assigning anything else stores it and flags.
        /// </summary>
        public PdfCosObject this[PdfCosName key]
        {
            get
            {
                if (this.items.ContainsKey(key))
                {
                    return this.items[key];
                }
                return null;
            }
            set
            {
                if ((value != null))
                {
                    this.items[key] = value;
                    this.addressInitialized = true;
                }
                else
                {
                    if (this.items.ContainsKey(key))
                    {
                        bool result = this.items.Remove(key);
                        this.addressInitialized = true;
                    }
                }
            }
        }
        /// <summary>
        /// Display text: "&lt;&lt;", one "key value" line per entry, then "&gt;&gt;". Dictionary
        /// containers show as "key N 0 R", using RemoveDomain, or EnableProject when it is 0.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<<\n");
            foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in this.items)
            {
                PdfCosDictionaryContainer refRecord = (pair.Value as PdfCosDictionaryContainer);
                if ((refRecord != null))
                {
                    sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0} {1} 0 R\n", pair.Key, (refRecord.RemoveDomain == 0 ? refRecord.EnableProject : refRecord.RemoveDomain));
                }
                else
                {
                    sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}\n", pair.Key, pair.Value.ToString());
                }
            }
            sb.Append(">>");
            return sb.ToString();
        }
        /// <summary>
        /// Same once-per-stamp recursive reset as PdfCosArray.ResolveTemplate, walking every
        /// dictionary and array value; the stamp is set first so shared or cyclic nodes are visited
        /// once.
        /// </summary>
        internal void ResolveTemplate(bool tmpAutoRouteOnEdges, int lastData)
        {
            if ((this.variable == lastData))
            {
                return;
            }
            this.addressInitialized = tmpAutoRouteOnEdges;
            this.variable = lastData;
            foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in this.items)
            {
                PdfCosDictionary dict = (pair.Value as PdfCosDictionary);
                if ((dict != null))
                {
                    dict.ResolveTemplate(tmpAutoRouteOnEdges, lastData);
                }
                else
                {
                    PdfCosArray array = (pair.Value as PdfCosArray);
                    if ((array != null))
                    {
                        array.ResolveTemplate(tmpAutoRouteOnEdges, lastData);
                    }
                }
            }
        }
        internal override void SelectView(MivaFen.Uwp.GroupSet saveContext, long lastData)
        {
            this.ToggleMethod(saveContext, lastData);
        }
        /// <summary>
        /// Wraps the entries written by UncheckToolbox in "&lt;&lt;" and "&gt;&gt;".
        /// </summary>
        internal void ToggleMethod(MivaFen.Uwp.GroupSet saveContext, long lastData)
        {
            MivaFen.Uwp.ControlFactory.UnregisterClient(saveContext.RemoveProject, "<<");
            this.UncheckToolbox(saveContext, lastData);
            MivaFen.Uwp.ControlFactory.UnregisterClient(saveContext.RemoveProject, ">>");
        }
        /// <summary>
        /// For each entry it writes the name, a space (byte 32), then either a reference (Number
        /// via ToggleView and "0 R") for DockingPaneList values or the value's own serialization.
        /// </summary>
        internal void UncheckToolbox(MivaFen.Uwp.GroupSet saveContext, long lastData)
        {
            foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in this.items)
            {
                pair.Key.SelectView(saveContext, lastData);
                saveContext.RemoveProject.WriteByte(((byte)(32)));
                MivaFen.Uwp.DockingPaneList refObj = (pair.Value as MivaFen.Uwp.DockingPaneList);
                if ((refObj != null))
                {
                    MivaFen.Uwp.ControlFactory.ToggleView(saveContext.RemoveProject, new long[] {
                            refObj.Number});
                    MivaFen.Uwp.ControlFactory.UnregisterClient(saveContext.RemoveProject, "0 R");
                }
                else
                {
                    pair.Value.SelectView(saveContext, lastData);
                }
            }
        }
        /// <summary>
        /// String keys are turned into names through PdfNames.GetMatchingName, so reads and writes
        /// by string and by PdfCosName reach the same entries.
        /// </summary>
        public PdfCosObject this[string key]
        {
            get
            {
                PdfCosName name = PdfNames.GetMatchingName(key);
                return this[name];
            }
            set
            {
                // The format check runs only when the key is absent, so replacing an existing
                // key's value skips validation.
                if ((this[key] == null))
                {
                    this.FormatForm(key);
                }
                PdfCosName name = PdfNames.GetMatchingName(key);
                this[name] = value;
            }
        }
        /// <summary>
        /// Requires a non-empty key that starts with "/"; "/Type" passes, while "Type" throws
        /// ArgumentException and "" throws ArgumentNullException.
        /// </summary>
        private void FormatForm(string key)
        {
            if (((key == null) 
                        || (key.Length == 0)))
            {
                throw new System.ArgumentNullException("Dictionary key cannot be null or empty.");
            }
            if ((key.StartsWith("/") == false))
            {
                throw new System.ArgumentException("Dictionary key must start with /.");
            }
        }
        /// <summary>
        /// The typed lookups below return the entry only when it exists and has the expected type;
        /// otherwise they return the given fallback, so a missing key and a wrong type look the
        /// same.
        /// </summary>
        internal byte[] ShowReference(string versionID, byte[] lastData)
        {
            // Returns the PdfCosString's raw bytes, not a copy of its text.
            PdfCosString refName = (this[versionID] as PdfCosString);
            if ((refName != null))
            {
                return refName.BinaryValue;
            }
            return lastData;
        }
        internal PdfCosArray ShowAssistant(string versionID, PdfCosArray lastData)
        {
            PdfCosArray refName = (this[versionID] as PdfCosArray);
            if ((refName != null))
            {
                return refName;
            }
            return lastData;
        }
        internal PdfCosDictionaryContainer RebuildDeployment(string versionID, PdfCosDictionaryContainer lastData)
        {
            PdfCosDictionaryContainer refName = (this[versionID] as PdfCosDictionaryContainer);
            if ((refName != null))
            {
                return refName;
            }
            return lastData;
        }
        internal double CleanContext(string versionID, double lastData)
        {
            // Reads the number as a double; a non-number value gives the fallback.
            PdfCosNumber number = (this[versionID] as PdfCosNumber);
            if ((number != null))
            {
                return number.Value;
            }
            return lastData;
        }
        public double GetKeyValueAsNumber(PdfCosName key, double defaultValue)
        {
            PdfCosNumber number = (this[key] as PdfCosNumber);
            if ((number != null))
            {
                return number.Value;
            }
            return defaultValue;
        }
        /// <summary>
        /// Truncates toward zero like the array getters: 3.7 gives 3.
        /// </summary>
        internal int HideIcon(string versionID, int lastData)
        {
            PdfCosNumber number = (this[versionID] as PdfCosNumber);
            if ((number != null))
            {
                return ((int)(number.Value));
            }
            return lastData;
        }
        internal int HideIcon(PdfCosName versionID, int lastData)
        {
            PdfCosNumber number = (this[versionID] as PdfCosNumber);
            if ((number != null))
            {
                return ((int)(number.Value));
            }
            return lastData;
        }
        /// <summary>
        /// Casts the number to long, dropping any fraction; a missing or non-number entry gives the
        /// fallback.
        /// </summary>
        internal long AllocateView(PdfCosName versionID, long lastData)
        {
            PdfCosNumber number = (this[versionID] as PdfCosNumber);
            if ((number == null))
            {
                return lastData;
            }
            return ((long)(number.Value));
        }
        /// <summary>
        /// Any value type qualifies here because its ToString is used.
        /// </summary>
        internal string JoinForm(string versionID, string lastData)
        {
            PdfCosObject refName = this[versionID];
            if ((refName != null))
            {
                return refName.ToString();
            }
            return lastData;
        }
        public string GetKeyValueAsString(PdfCosName key, string defaultValue)
        {
            PdfCosObject refObj = this[key];
            if ((refObj != null))
            {
                return refObj.ToString();
            }
            return defaultValue;
        }
        /// <summary>
        /// Only a PdfCosBoolean counts; any other value type gives the fallback.
        /// </summary>
        internal bool ProcessDirectory(string versionID, bool lastData)
        {
            PdfCosBoolean boolObj = (this[versionID] as PdfCosBoolean);
            if ((boolObj != null))
            {
                return boolObj.Value;
            }
            return lastData;
        }
        public bool GetKeyValueAsBool(PdfCosName key, bool defaultValue)
        {
            PdfCosBoolean boolObj = (this[key] as PdfCosBoolean);
            if ((boolObj != null))
            {
                return boolObj.Value;
            }
            return defaultValue;
        }
        /// <summary>
        /// Validates the key like the string indexer, removes the entry and flags the dictionary
        /// even when the key was absent.
        /// </summary>
        internal void SaveConfig(string versionID)
        {
            this.FormatForm(versionID);
            PdfCosName name = PdfNames.GetMatchingName(versionID);
            this[name] = null;
            this.addressInitialized = true;
        }
        /// <summary>
        /// Removes the entry for this name and flags the dictionary even if nothing was removed.
        /// </summary>
        internal void SaveConfig(PdfCosName versionID)
        {
            if ((versionID == null))
            {
                throw new System.ArgumentNullException("key cannot be null");
            }
            this[versionID] = null;
            this.addressInitialized = true;
        }
        /// <summary>
        /// The container shares this dictionary's entry map, so later edits through either are seen
        /// by both.
        /// </summary>
        internal PdfCosDictionaryContainer ResolveTeltanex()
        {
            return new PdfCosDictionaryContainer(this.items);
        }
        /// <summary>
        /// The stream object is built on the same entry map, not a copy.
        /// </summary>
        internal PdfCosStream GenerateClient()
        {
            return new PdfCosStream(this.items);
        }
        /// <summary>
        /// Counts must be equal and each entry of the other dictionary must exist here with a
        /// matching value; with equal counts this means both key sets are the same.
        /// </summary>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosDictionary dictToMatch = (objectToMatch as PdfCosDictionary);
            if ((dictToMatch == null))
            {
                return false;
            }
            if ((dictToMatch.JoinResource.Count != this.items.Count))
            {
                return false;
            }
            foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in dictToMatch.items)
            {
                PdfCosObject matchElement = this[pair.Key];
                if ((matchElement == null))
                {
                    return false;
                }
                // The comparison runs from the other dictionary's value to this one's, the reverse
                // of the direction used in PdfCosArray.
                if ((pair.Value.IsLogicalMatch(matchElement) == false))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
