/*
 * Holds an ordered list of COS objects as a PDF array, with a change flag that save code reads
 * through BatchBuildDomain and resets through BuildAssembly, both of which walk nested arrays and
 * dictionaries. Typed getters read elements as numbers, strings or booleans and fall back to a
 * default when the element has another type. Serialization goes from ConnectClient to JoinForm,
 * which writes reference elements by number and every other element inline. PdfCosArrayContainer
 * adds an object number and once-per-save-context guards keyed by the context's CloseConnection
 * value, and it writes itself as a numbered object only when it is modified or cannot reuse its
 * source number.
 */
namespace MivaFen.Core.Cos
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Text;
    using Wpf;

    /// <summary>
    /// Represents COS array object.
    /// </summary>
    public class PdfCosArray : PdfCosObject
    {
        /// <summary>
        /// Context id from the last BuildAssembly call; it starts at 0, so a call with context 0 on
        /// a fresh array returns at once.
        /// </summary>
        private int updateContextId;
        /// <summary>
        /// Own change flag; every constructor leaves it true through the list constructor, and each
        /// mutating member sets it again.
        /// </summary>
        private bool isModified;
        /// <summary>
        /// Backing list; the list constructor stores the caller's list itself, so the container
        /// made by LoadGroup and this array share it.
        /// </summary>
        private List<PdfCosObject> elements;

        /// <summary>
        /// Initializes new instance of PdfCosArray class.
        /// </summary>
        public PdfCosArray()
            : this(new List<PdfCosObject>())
        {
        }

        /// <summary>
        ///     Initializes new instance of PdfCosArray class.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        ///     If <paramref name="items" /> = null.
        /// </exception>
        public PdfCosArray(params double[] items)
            : this()
        {
            if (items == null)
            {
                throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(609922));
            }

            // Each double is wrapped as a PdfCosNumber; an empty argument list yields an empty
            // array.
            for (int index = 0; index < items.Length; index++)
            {
                elements.Add(new PdfCosNumber(items[index]));
            }
        }

        internal PdfCosArray(params PdfCosObject[] items)
            : this()
        {
            if (items == null)
            {
                throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(609922));
            }

            // Elements are added as given, without the null and self checks that Add applies.
            elements.AddRange(items);
        }

        internal PdfCosArray(List<PdfCosObject> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(609922));
            }

            // The list is kept, not copied, so later changes the caller makes to it show up in
            // this array.
            elements = items;
            isModified = true;
            // The other constructors reach this line through the parameterless constructor, so
            // every array reports the Array type.
            managerPosition = PdfCosObjectType.Array;
        }

        internal PdfCosArray(int[] items)
            : this()
        {
            if (items == null)
            {
                throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(609922));
            }

            for (int index = 0; index < items.Length; index++)
            {
                elements.Add(new PdfCosNumber(items[index]));
            }
        }

        /// <summary>
        /// True when this array's own flag is set, or when any nested dictionary whose Type is
        /// Dictionary or any nested array reports true, searched depth first; the setter touches
        /// only this array's flag. Example: a cleared flag and a second element that is an array
        /// with its flag set gives true.
        /// </summary>
        internal bool BatchBuildDomain
        {
            get
            {
                if (isModified)
                {
                    return isModified;
                }

                int index = 0;
                while (index < elements.Count)
                {
                    var dictionary = elements[index] as PdfCosDictionary;
                    if (dictionary != null)
                    {
                        if (dictionary.Type == PdfCosObjectType.Dictionary && dictionary.BatchBuildDomain)
                        {
                            return dictionary.BatchBuildDomain;
                        }
                    }

                    var array = elements[index] as PdfCosArray;
                    if (array != null)
                    {
                        if (array.BatchBuildDomain)
                        {
                            return array.BatchBuildDomain;
                        }
                    }

                    index++;
                }

                return false;
            }

            set => isModified = value;
        }

        /// <summary>
        /// Sets the flag to the given value on this array and on every nested dictionary and array,
        /// stamping each with contextId.
        /// </summary>
        internal void BuildAssembly(bool modified, int contextId)
        {
            // An array already stamped with this contextId is skipped, so an object reached twice
            // in one pass is handled once.
            if (updateContextId == contextId)
            {
                return;
            }

            // The stamp is stored before the loop, so a nested path that leads back to this array
            // stops at the check above.
            isModified = modified;
            updateContextId = contextId;
            int index = 0;
            while (index < elements.Count)
            {
                var dictionary = elements[index] as PdfCosDictionary;
                if (dictionary != null)
                {
                    dictionary.BuildAssembly(modified, contextId);
                }
                else
                {
                    var array = elements[index] as PdfCosArray;
                    if (array != null)
                    {
                        array.BuildAssembly(modified, contextId);
                    }
                }

                index++;
            }
        }

        /// <summary>
        /// Get array length.
        /// </summary>
        public int Length => elements.Count;

        /// <summary>
        /// Gets or sets COS object by index.
        /// </summary>
        /// <param name="index">index of object to get/set.</param>
        /// <returns>COS object.</returns>
        public PdfCosObject this[int index]
        {
            get
            {
                // Valid indices run from 0 to Length - 1; for Length 3, index 3 throws
                // ArgumentOutOfRangeException.
                if (index < 0 || index >= elements.Count)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(30305));
                }

                return elements[index];
            }

            set
            {
                if (index < 0 || index >= elements.Count)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(30305));
                }

                // Storing the array into itself is skipped without error and leaves the flag
                // unchanged; null values are stored as given.
                if (this != value)
                {
                    elements[index] = value;
                    isModified = true;
                }
            }
        }

        /// <summary>
        ///     Adds new element in array.
        /// </summary>
        /// <param name="item">COS object to add.</param>
        /// <exception cref="ArgumentNullException">
        ///     If <paramref name="item" /> = null.
        /// </exception>
        public void Add(PdfCosObject item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(609783), MemoryInfo.BatchBuildMethod(609792));
            }

            // The same self guard as the indexer: adding this array to itself is skipped without
            // error.
            if (this != item)
            {
                elements.Add(item);
                isModified = true;
            }
        }

        /// <summary>
        ///     Adds all elements from <paramref name="array" /> to this array.
        /// </summary>
        /// <param name="array">Array of elements to add.</param>
        /// <exception cref="ArgumentNullException">
        ///     If <paramref name="array" /> = null.
        /// </exception>
        public void AddRange(PdfCosArray array)
        {
            if (array == null)
            {
                throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(609833), MemoryInfo.BatchBuildMethod(609844));
            }

            // Each element goes through Add, so a null element throws partway through and leaves
            // the earlier elements added.
            for (int index = 0; index < array.Length; index++)
            {
                Add(array[index]);
            }

            // Set even when the source array is empty, so AddRange always marks this array
            // modified.
            isModified = true;
        }

        /// <summary>
        ///     Inserts new element into this array.
        /// </summary>
        /// <param name="index">Index to insert at.</param>
        /// <param name="item">COS object to insert.</param>
        /// <exception cref="ArgumentNullException">
        ///     If <paramref name="item" /> = null.
        /// </exception>
        public void Insert(int index, PdfCosObject item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(609783), MemoryInfo.BatchBuildMethod(609792));
            }

            if (this != item)
            {
                // The index is not checked here; List.Insert accepts 0 through Length and throws
                // ArgumentOutOfRangeException for anything else.
                elements.Insert(index, item);
                isModified = true;
            }
        }

        /// <summary>
        ///     Clears array.
        /// </summary>
        public void Clear()
        {
            elements.Clear();
            isModified = true;
        }

        /// <summary>
        ///     Removes element at <paramref name="index" />.
        /// </summary>
        /// <param name="index">Index of element to remove.</param>
        public void RemoveAt(int index)
        {
            if (index < 0 || index >= elements.Count)
            {
                throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(30305));
            }

            elements.RemoveAt(index);
            isModified = true;
        }

        /// <summary>
        ///     Removes elements in this array.
        /// </summary>
        /// <param name="obj">Element to remove.</param>
        public void Remove(PdfCosObject obj)
        {
            // The flag is set whether or not obj was found, and only the first match is removed.
            elements.Remove(obj);
            isModified = true;
        }

        /// <summary>
        ///     Gets index of the specified object.
        /// </summary>
        /// <param name="obj">COS object</param>
        /// <returns>Index of the object or -1.</returns>
        public int IndexOf(PdfCosObject obj) => elements.IndexOf(obj);

        /// <summary>
        /// Bounds-checked read shared by the typed getters and IsLogicalMatch.
        /// </summary>
        internal PdfCosObject OrderTeltanex(int index)
        {
            if (index < 0 || index >= elements.Count)
            {
                throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(30305));
            }

            return elements[index];
        }

        /// <summary>
        ///     Gets element as number.
        /// </summary>
        /// <param name="index">Element index.</param>
        /// <returns>Double</returns>
        public double GetElementAsNumber(int index)
        {
            // Any element that is not a PdfCosNumber reads as 0, the same as a stored zero.
            var number = OrderTeltanex(index) as PdfCosNumber;
            if (number == null)
            {
                return 0d;
            }

            return number.Value;
        }

        internal int SavePackage(int index)
        {
            var number = OrderTeltanex(index) as PdfCosNumber;
            if (number == null)
            {
                return 0;
            }

            // The cast truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
            return (int)number.Value;
        }

        /// <summary>
        ///     Gets element as string.
        /// </summary>
        /// <param name="index">Element index.</param>
        /// <returns>String value.</returns>
        public string GetElementAsString(int index)
        {
            // Any element type is accepted and formatted through its own ToString; a stored null
            // gives null.
            var element = OrderTeltanex(index);
            if (element != null)
            {
                return element.ToString();
            }

            return null;
        }

        /// <summary>
        ///     Gets element as Boolean.
        /// </summary>
        /// <param name="index">Element index.</param>
        /// <returns>Boolean value.</returns>
        public bool GetElementAsBool(int index)
        {
            // Elements that are not PdfCosBoolean read as false.
            var boolean = OrderTeltanex(index) as PdfCosBoolean;
            if (boolean == null)
            {
                return false;
            }

            return boolean.Value;
        }

        /// <summary>
        /// Stores item at index and grows the array with padding when index is past the end.
        /// </summary>
        internal void UncheckPane(int index, PdfCosObject item, bool option)
        {
            if (item == null)
            {
                throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(609783), MemoryInfo.BatchBuildMethod(609792));
            }

            // Negative indices also take this branch, and the indexer then throws
            // ArgumentOutOfRangeException.
            if (index < elements.Count)
            {
                this[index] = item;
                return;
            }

            if (index == elements.Count)
            {
                Add(item);
                return;
            }

            // Pads from Length through index inclusive with PdfCosNull.DisableDrive. Example:
            // Length 2 and index 4 adds three entries at 2, 3 and 4, and the indexer below then
            // replaces entry 4 with item.
            for (int position = elements.Count; position <= index; position++)
            {
                Add(PdfCosNull.DisableDrive);
            }

            this[index] = item;
        }

        /// <summary>
        /// Elements that are not numbers become 0, and numbers are truncated toward zero.
        /// </summary>
        internal int[] DeleteDialog()
        {
            var result = new int[elements.Count];
            for (int index = 0; index < result.Length; index++)
            {
                var number = elements[index] as PdfCosNumber;
                if (number != null)
                {
                    result[index] = (int)number.Value;
                }
            }

            return result;
        }

        /// <summary>
        /// Same walk as DeleteDialog but keeps the full double values.
        /// </summary>
        internal double[] CloneView()
        {
            var result = new double[elements.Count];
            for (int index = 0; index < result.Length; index++)
            {
                var number = elements[index] as PdfCosNumber;
                if (number != null)
                {
                    result[index] = number.Value;
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the array inline; PdfCosArrayContainer overrides this and reaches JoinForm
        /// through base.ConnectClient.
        /// </summary>
        internal override void ConnectClient(ComponentTable saveContext, long objectNumber) => JoinForm(saveContext, objectNumber);

        internal void JoinForm(ComponentTable saveContext, long objectNumber)
        {
            // The opening and closing tokens are the same string-table entries that ToString uses.
            PackageInvoker.BatchBuildMethod(saveContext.SelectAssistant, MemoryInfo.BatchBuildMethod(24517));
            int index = 0;
            while (index < elements.Count)
            {
                // Elements implementing ReferenceQueue, such as PdfCosArrayContainer, are written
                // as their Number followed by a token, so their contents are not nested here.
                var reference = elements[index] as ReferenceQueue;
                if (reference != null)
                {
                    PackageInvoker.AttachEmulator(saveContext.SelectAssistant, reference.Number);
                    PackageInvoker.BatchBuildMethod(saveContext.SelectAssistant, MemoryInfo.BatchBuildMethod(609887));
                }
                else
                {
                    // Other elements write themselves, receiving the same objectNumber.
                    elements[index].ConnectClient(saveContext, objectNumber);
                    PackageInvoker.BatchBuildMethod(saveContext.SelectAssistant, MemoryInfo.BatchBuildMethod(18305));
                }

                index++;
            }

            PackageInvoker.BatchBuildMethod(saveContext.SelectAssistant, MemoryInfo.BatchBuildMethod(76717));
        }

        /// <summary>
        /// Each element releases its own content first, then the list is emptied; the flag is left
        /// unchanged.
        /// </summary>
        internal override void ViewTeltanex()
        {
            for (int index = 0; index < elements.Count; index++)
            {
                elements[index].ViewTeltanex();
            }

            elements.Clear();
        }

        /// <summary>
        /// Deep copy: each element is copied through its own ChangeServer and added through Add, so
        /// the copy is a plain PdfCosArray with its flag set, even when this is a container.
        /// </summary>
        internal override PdfCosObject ChangeServer()
        {
            var copy = new PdfCosArray();
            int index = 0;
            while (index < elements.Count)
            {
                copy.Add(elements[index].ChangeServer());

                index++;
            }

            return copy;
        }

        /// <summary>
        ///     Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="objectToMatch">The specified COS object</param>
        /// <returns>
        ///     <b>true</b> if the specified object is equal to the current object;
        ///     otherwise <b>false</b>.
        /// </returns>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            // Equal only to another array of the same length whose elements match pairwise and in
            // order through their own IsLogicalMatch; PdfCosBinaryString never matches, so any
            // array that holds one never matches.
            var other = objectToMatch as PdfCosArray;
            if (other == null)
            {
                return false;
            }

            if (other.Length != Length)
            {
                return false;
            }

            int index = 0;
            while (index < Length)
            {
                var otherElement = other.OrderTeltanex(index);
                if (!OrderTeltanex(index).IsLogicalMatch(otherElement))
                {
                    return false;
                }

                index++;
            }

            return true;
        }

        /// <summary>
        /// The container shares this array's list, so edits through either one show in both; its
        /// own flag starts cleared, though nested objects can still make BatchBuildDomain report
        /// true.
        /// </summary>
        internal PdfCosArrayContainer LoadGroup() => new PdfCosArrayContainer(elements) { BatchBuildDomain = false };

        /// <summary>
        ///     Returns string representation of PDF COS object.
        /// </summary>
        /// <returns>String representation of PDF COS object.</returns>
        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.Append(MemoryInfo.BatchBuildMethod(24517));
            for (int index = 0; index < elements.Count; index++)
            {
                // Dictionary containers are shown by a number, TestDisk when it is nonzero and
                // QuoteSymbol otherwise, instead of by their contents.
                var container = elements[index] as PdfCosDictionaryContainer;
                if (container != null)
                {
                    builder.AppendFormat(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(609896), container.TestDisk != 0L ? container.TestDisk : container.QuoteSymbol);
                }
                else
                {
                    builder.AppendFormat(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(609913), elements[index].ToString());
                }
            }

            builder.Append(MemoryInfo.BatchBuildMethod(76717));

            return builder.ToString();
        }
    }

    /// <summary>
    /// Represents COS array container. This object is used internally and should not be used directly.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfCosArrayContainer : PdfCosArray, ReferenceQueue
    {
        /// <summary>
        /// Object number assigned for the current save, read through Number and TestDisk.
        /// </summary>
        private long number;
        private long sequenceNumber;
        /// <summary>
        /// Number from the source, exposed as QuoteSymbol; zero means there is none, and
        /// BuildRegistry then assigns a new number.
        /// </summary>
        private long sourceNumber;
        private long originalObjectNumber;
        private long fileOffset;
        /// <summary>
        /// These three hold the CloseConnection value of the last context seen by ProcessObject,
        /// number assignment and writing, so each step runs once per context.
        /// </summary>
        protected int processContextID;
        protected int setObjectNumberContextID;
        protected int saveContextID;

        /// <summary>
        /// The list goes to the base list constructor, so it is shared, not copied.
        /// </summary>
        internal PdfCosArrayContainer(List<PdfCosObject> items)
            : base(items)
        {
        }

        /// <summary>
        /// Gets Number property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Number { get => number; set { } }

        internal long TestDisk { get => number; set => number = value; }

        /// <summary>
        /// Gets SequenceNumber property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long SequenceNumber { get => sequenceNumber; internal set => sequenceNumber = value; }

        internal long QuoteSymbol { get => sourceNumber; set => sourceNumber = value; }

        /// <summary>
        /// Gets OriginalObjectNumber property.
        /// </summary>
        public long OriginalObjectNumber { get => originalObjectNumber; internal set => originalObjectNumber = value; }

        /// <summary>
        /// Gets FileOffset property.
        /// </summary>
        public long FileOffset { get => fileOffset; internal set => fileOffset = value; }

        /// <summary>
        /// Gets AssignObjectNumber method.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumber(object saveContext, long objectNumber) => BuildRegistry(saveContext as ComponentTable, objectNumber);

        /// <summary>
        /// AssignObjectNumberNoCheck method.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
        {
            // Assigns objectNumber without the per-context check and returns the next free number:
            // 7 in gives number 7 and returns 8.
            setObjectNumberContextID = (saveContext as ComponentTable).CloseConnection;
            number = objectNumber;
            return ++objectNumber;
        }

        /// <summary>
        /// ProcessObject method.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ProcessObject(object saveContext)
        {
            var context = saveContext as ComponentTable;
            // True on the first call for a context, false on repeats with the same CloseConnection
            // value.
            bool result = !(processContextID == context.CloseConnection);
            processContextID = context.CloseConnection;
            return result;
        }

        /// <summary>
        /// Write method.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Write(object saveContext, long objectNumber) => ConnectClient(saveContext as ComponentTable, objectNumber);

        /// <summary>
        /// Writes proxy object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            var context = saveContextObj as ComponentTable;
            saveContextID = context.CloseConnection;
            // Records the stream position where this object starts, keyed by its number, before
            // anything is written.
            context.ShowDockingPane[number] = context.SelectAssistant.Position;
            PackageInvoker.AttachEmulator(context.SelectAssistant, number);
            context.SelectAssistant.Write(PdfCosObject.userDataCollection, 0, PdfCosObject.filterDisposed);

            // The base call writes the contents through PdfCosArray's writer; calling
            // ConnectClient here would reach this class's override, whose check against the
            // saveContextID just stored would write nothing.
            base.ConnectClient(context, number);

            context.SelectAssistant.Write(PdfCosObject.childCategory, 0, PdfCosObject.rootKeywords);
        }

        internal virtual long BuildRegistry(ComponentTable saveContext, long objectNumber)
        {
            // Runs once per save context; later calls return objectNumber unchanged.
            if (saveContext.CloseConnection != setObjectNumberContextID)
            {
                setObjectNumberContextID = saveContext.CloseConnection;
                // Without EditToolbar every container gets a fresh number: 10 in gives number 10
                // and returns 11.
                if (!saveContext.EditToolbar)
                {
                    number = objectNumber;
                    objectNumber++;
                }
                else if (sourceNumber == 0L)
                {
                    number = objectNumber;
                    objectNumber++;
                }
                else
                {
                    // With EditToolbar and a source number, that number is reused and none is
                    // consumed: source 4 and 10 in gives number 4 and returns 10.
                    number = sourceNumber;
                }
            }

            return objectNumber;
        }

        internal override void ConnectClient(ComponentTable saveContext, long objectNumber)
        {
            // Written when modified, when EditToolbar is off, or when the assigned number differs
            // from the source number, and always under its own number, not objectNumber; with
            // EditToolbar on, an unmodified container whose two numbers are equal writes nothing.
            if (BatchBuildDomain || (!saveContext.EditToolbar || QuoteSymbol != TestDisk))
            {
                if (saveContext.CloseConnection != saveContextID)
                {
                    WriteNoCheck(saveContext, objectNumber);
                }
            }
        }
    }
}
