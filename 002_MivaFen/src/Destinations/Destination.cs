using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
    
    /// <summary>
    /// Represents PDF destination object. This is base abstract class for all destinations in PDF.
    /// </summary>
    /// <remarks>There are two types of destinations: local destinations, which serve as target destinations for destinations specified
    /// in PDF document, and external destinations, which are used for linking between separate PDF documents. 
    /// Using <see cref="PdfDestination"/> class user can be only refers to local destinations that already exist in the PDF document. 
    /// To manipulate external destinations use <see cref="PdfNamedDestination"/> class</remarks>
    public abstract class PdfDestination
    {

        private PdfCosArray _cosArray;
        protected PdfDestinationType type;

        /// <summary>
        /// Constructs <see cref="PdfDestination"/> object
        /// </summary>
        public PdfDestination()
        {
            // A fresh destination is a five-element array: null page slot, /XYZ mode, left, top
            // and zoom; the page slot at index 0 stays null until a page or page number is
            // assigned.
            _cosArray = new PdfCosArray();
            _cosArray.Add(PdfCosNull.Instance);
            _cosArray.Add(PdfNames.XYZ);
            _cosArray.Add(new PdfCosNumber(0));
            // The default top of 792 with zoom 1 puts the view at the page's upper edge for a page
            // 792 units high at 100% magnification.
            _cosArray.Add(new PdfCosNumber(792));
            _cosArray.Add(new PdfCosNumber(1));
        }

        /// <summary>
        /// Gets underlying <see cref="PdfDestination"/> as PDF object.
        /// </summary>
        internal PdfCosArray CosArray
        {
            get
            {
                return _cosArray;
            }
            set
            {
                _cosArray = value;
            }
        }

        /// <summary>
        /// Gets type of destination. 
        /// </summary>
        public PdfDestinationType Type { get { return type; } }

    }

    /// <summary>
    /// Represents PDF named destination object. 
    /// </summary>
    /// <remarks>Without destinations all simple contents of PDF file do not interact with each other. However destinations are specific
    /// elements of PDF that serves as targets for such actions like jumping using links from one part of document to another. It may be done
    /// using local destinations, which are the destinations that are referred by name arguments within the same PDF file, and external destinations
    /// which are used for links between separate PDF documents. Both destinations use the same structure called named destination.
    /// By the way, local destination may exist without having connection to external destination, while connection to document requires its own local
    /// destination. Local destination exists independend from external destination because it is required for accessing from other parts of PDF document,
    /// while external destination is used only to link between different documents.
    /// Using <see cref="PdfNamedDestination"/> class user can manage local and external document destinations, while <see cref="PdfDestination"/> is only used
    /// for local destinations(see below for more information about <see cref="PdfNamedDestination.Destination">underlying destination</see>). To be effective
    /// with named destinations please use <see cref="PdfDocument.NamedDestinations"/> collection, though you may create new named destination and 
    /// then add it into document in this way. 
    /// </remarks>
    public class PdfNamedDestination : PdfDestination
    {

        private PdfCosDictionary _dictionary;
        private  PdfCosObject _name;
        private PdfDestination _destination;

        /// <summary>
        /// Constructs <see cref="PdfNamedDestination"/> object.
        /// </summary>
        public PdfNamedDestination()
        {
            // A named destination carries no array of its own; its target lives in the D entry of
            // its dictionary and is exposed through Destination.
            this.CosArray = null;
            // Without a given name, a new unique identifier serves as the name.
            _name = new PdfCosString(Guid.NewGuid().ToString("N"));
            _dictionary = new PdfCosDictionaryContainer();
            type = PdfDestinationType.NamedDestination;
        }

        /// <summary>
        /// Constructs <see cref="PdfNamedDestination"/> object with given name.
        /// </summary>
        /// <param name="name">Name of destination to create.</param>
        public PdfNamedDestination(string name)
        {
            // Whitespace-only names are rejected along with null and empty ones, all reported as
            // ArgumentNullException.
            if (name == null || name.Trim() == "") throw new ArgumentNullException("name");
            this.CosArray = null;
            _name = new PdfCosString(name);
            _dictionary = new PdfCosDictionaryContainer();
            type = PdfDestinationType.NamedDestination;
        }

        /// <summary>
        /// Wraps a dictionary read from the file; NameObject is left unset here and must be
        /// assigned by the caller before Name is read, or Name throws.
        /// </summary>
        internal PdfNamedDestination(PdfCosDictionary dictionary)
        {
            CosArray = null;
            _dictionary = dictionary;

            PdfCosArray array = _dictionary[PdfNames.D] as PdfCosArray;

            // With no D array the destination stays null; a dictionary without a target still
            // yields a named destination.
            if (array != null)
            {
                // A number in the first slot means a page index, anything else is treated as a
                // page reference; an empty D array fails on this index.
                if (array[0] is PdfCosNumber)
                {
                    _destination = new PdfPageNumberDestination(array);
                }
                else
                {
                    _destination = new PdfPageDirectDestination(array);
                }                
            }

            type = PdfDestinationType.NamedDestination;
        }

        internal PdfCosDictionary Dictionary
        {
            get
            {
                return _dictionary;
            }
        }

        internal PdfCosObject NameObject
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Gets or sets string name of the destination.
        /// </summary>
        public string Name
        {
            get
            {
                string nameString = "";

                // Names can be stored as either a string or a name object; any other kind reads
                // back as an empty string.
                switch (_name.Type)
                {
                    case PdfCosObjectType.String:
                        nameString = (_name as PdfCosString).Value;
                        break;
                    case PdfCosObjectType.Name:
                        nameString = (_name as PdfCosName).Value;
                        break;
                    default:
                        break;
                }

                return nameString;
            }
            set
            {
                // The new text is written into the existing name object, so the stored kind
                // (string or name) never changes; any other kind silently ignores the value.
                if (string.IsNullOrEmpty(value)) throw new ArgumentNullException("Name");

                switch (_name.Type)
                {
                    case PdfCosObjectType.String:
                        (_name as PdfCosString).Value = value;
                        break;
                    case PdfCosObjectType.Name:
                        (_name as PdfCosName).Value = value;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or Sets underlying destination details.
        /// </summary>
        public PdfDestination Destination
        {
            get
            {
                return _destination;
            }
            set
            {
                if (value == null) throw new ArgumentNullException("Destination");
                _destination = value;
                // The destination's array is stored in the dictionary itself, so later edits to
                // the destination change the dictionary too.
                _dictionary[PdfNames.D] = _destination.CosArray;
            }
        }
        
    }


    /// <summary>
    /// Represents collection of <see cref="PdfNamedDestination"/> objects.
    /// </summary>
    /// <remarks>Underlying PDF file may have special catalog of named destinations, that may be accessed via document methods <see cref="PdfDocument.NamedDestinations"/>.</remarks>
    public class PdfNamedDestinationCollection : Collection<PdfNamedDestination>
    {

        private PdfCosArray _names;
        private Dictionary<string, PdfNamedDestination> _dictionary;

        /// <summary>
        /// Builds a flat array of alternating name and value from either the catalog's Dests
        /// dictionary or the Names/Dests name tree, then wraps each pair as a named destination.
        /// </summary>
        internal PdfNamedDestinationCollection(PdfCosDictionary catalogDictionary, bool haveDuplicatesNames)
        {
            PdfCosDictionary namesDictionary = catalogDictionary[PdfNames.Dests] as PdfCosDictionary;

            if (namesDictionary != null)
            {
                _names = new PdfCosArray();

                // The Dests dictionary keys are names; each is converted to a string so both
                // sources give the same name-then-value layout.
                foreach (KeyValuePair<PdfCosName, PdfCosObject> kvp in namesDictionary.Objects)
                {
                    _names.Add(new PdfCosString(kvp.Key.Value));
                    _names.Add(kvp.Value);
                }
            }
            else
            {
                PdfCosDictionary catalogNames = catalogDictionary[PdfNames.Names] as PdfCosDictionary;

                if (catalogNames != null)
                {
                    namesDictionary = catalogNames[PdfNames.Dests] as PdfCosDictionary;

                    if (namesDictionary != null)
                    {
                        _names = ReadTree(namesDictionary);
                    }
                }

            }

            // With neither source present the collection starts empty but still has an array, so
            // inserts and removals always have somewhere to write.
            if (_names == null) //it is absent 
            {
                _names = new PdfCosArray();
            }

            // Pairs are read two at a time, so the array must have even length; an odd length
            // fails on the last index.
            for (int i = 0; i < _names.Length; i += 2)
            {

                PdfCosDictionary obj = _names[i + 1] as PdfCosDictionary;

                if (obj == null)
                {
                    // A bare destination array is wrapped in a new dictionary under D so every
                    // item has the same dictionary form.
                    PdfCosArray arr = _names[i + 1] as PdfCosArray;
                    if (arr != null)
                    {
                        obj = new PdfCosDictionary();
                        obj[PdfNames.D] = arr;
                    }

                }

                // Values that are neither dictionary nor array are skipped, so items can end up
                // fewer than pairs and item index times two no longer matches their position in
                // the array.
                if (obj != null)
                {
                    PdfNamedDestination destination = new PdfNamedDestination(obj);
                    // A key stored as a name object, not a string, becomes a null NameObject here,
                    // and Name then throws when read.
                    destination.NameObject = _names[i] as PdfCosString;
                    // Calls the base insert directly so the pair is not added to the array a
                    // second time by the overridden InsertItem.
                    base.InsertItem(Count, destination);
                }
            }

            // The lookup dictionary is built only when this flag is set; with duplicate names the
            // later item overwrites the earlier one, so lookup returns the last match.
            if (haveDuplicatesNames)
            {
                _dictionary = new Dictionary<string, PdfNamedDestination>();
                for (int i = 0; i < this.Count; i++)
                {
                    _dictionary[this[i].Name] = this[i];
                }
            }

        }

        internal PdfCosArray Names
        {
            get
            {
                return _names;
            }
        }

        private PdfCosArray ReadTree(PdfCosDictionary dictionary)
        {
            PdfCosArray cosArray = new PdfCosArray();
            CollectNames(cosArray, dictionary);
            return cosArray;
        }

        private void CollectNames(PdfCosArray cosArray, PdfCosDictionary dictionary)
        {
            // Walks the name tree with an explicit stack rather than recursion, so deep trees
            // cannot overflow the call stack.
            Stack<PdfCosDictionary> pending = new Stack<PdfCosDictionary>();
            HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();
            pending.Push(dictionary);

            while (pending.Count > 0)
            {
                PdfCosDictionary node = pending.Pop();

                // A node reached twice is skipped, which stops cycles in the Kids links from
                // looping forever.
                if (node == null || !visited.Add(node))
                    continue;

                PdfCosArray namesArray = node[PdfNames.Names] as PdfCosArray;
                if (namesArray != null)
                {
                    // Integer division drops a trailing unpaired entry; for example 7 entries give
                    // 3 pairs.
                    int maxLength = namesArray.Length / 2;

                    for (int i = 0; i < maxLength; i++)
                    {
                        PdfCosString name = namesArray[i * 2] as PdfCosString;
                        PdfCosObject destination = namesArray[i * 2 + 1] as PdfCosDictionary;

                        if (destination == null)
                            destination = namesArray[i * 2 + 1] as PdfCosArray;

                        // Pairs whose key is not a string or whose value is neither dictionary nor
                        // array are dropped.
                        if (name != null && destination != null)
                        {
                            cosArray.Add(name);
                            cosArray.Add(destination);
                        }
                    }
                }

                PdfCosArray kidsArray = node[PdfNames.Kids] as PdfCosArray;
                if (kidsArray != null)
                {
                    // Kids are pushed last to first so the first kid is popped first and leaves
                    // are collected in document order.
                    for (int i = kidsArray.Length - 1; i >= 0; i--)
                    {
                        // A kid that is not a dictionary is pushed as null and skipped after
                        // popping.
                        PdfCosDictionary temp = kidsArray[i] as PdfCosDictionary;

                        pending.Push(temp);

                    }

                }
            }

        }

        /// <summary>
        /// Inserts new <see cref="PdfNamedDestination"/> item into collection.
        /// </summary>
        /// <param name="index">Zero-based index where item should be inserted.</param>
        /// <param name="newItem">Item to insert.</param>
        protected override void InsertItem(int index, PdfNamedDestination newItem)
        {
            // An item already in the collection is silently ignored, so the same object never
            // appears twice.
            if (IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
                _dictionary = null;

                if (string.IsNullOrEmpty(newItem.Name))
                {
                    // An unnamed item gets a tick count plus the new count as its key in the
                    // array, while the item's own name object is left unchanged.
                    _names.Insert(index * 2, new PdfCosString(DateTime.Now.Ticks.ToString() + this.Count.ToString()));
                }
                else
                {
                    _names.Insert(index * 2, newItem.NameObject);
                }

                // Each item occupies slots 2i and 2i+1, so insertion at index i shifts every later
                // pair by two.
                _names.Insert(index * 2 + 1, newItem.Dictionary);
            }
        }

        /// <summary>
        /// Replaces existing item with new one.
        /// </summary>
        /// <param name="index">Index of existing item to replace with.</param>
        /// <param name="newItem">New item to place at the specified index.</param>
        protected override void SetItem(int index, PdfNamedDestination newItem)
        {
            base.SetItem(index, newItem);
            _dictionary = null;
            // Replacement keeps the pair layout by overwriting both slots of the pair at that
            // index.
            _names[index * 2] = newItem.NameObject;
            _names[index * 2 + 1] = newItem.Dictionary;
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _dictionary = null;
            // The value slot is removed first; removing the key first would shift the value down
            // to 2i and the second removal would take the next pair's key.
            _names.RemoveAt(index * 2 + 1);
            _names.RemoveAt(index * 2);
        }

        /// <summary>
        /// Clears collection.
        /// </summary>
        protected override void ClearItems()
        {
            _names.Clear();
            base.ClearItems();
            _dictionary = null;
        }

        /// <summary>
        /// Bubble sort by ordinal comparison of names, swapping items through the indexer
        /// so the name/value array is reordered in step.
        /// </summary>
        internal void Sort()
        {
            string[] names = new string[this.Count];

            for (int i = 0; i < this.Count; i++)
            {
                names[i] = this[i].Name;
            }

            while (true)
            {
                bool isSorted = true;

                for (int i = 0; i < this.Count - 1; i++)
                {
                    // Null names sort first; equal names keep their relative
                    // order.
                    if (string.CompareOrdinal(names[i], names[i + 1]) > 0)
                    {
                        string name = names[i];
                        names[i] = names[i + 1];
                        names[i + 1] = name;

                        PdfNamedDestination ni = this[i];
                        // Assignments go through SetItem, which also rewrites the matching pair in
                        // the array.
                        this[i] = this[i + 1];
                        this[i + 1] = ni;

                        isSorted = false;
                    }
                }

                if (isSorted)
                    break;
            }

            return;

        }

        /// <summary>
        /// Gets item having specified name.
        /// </summary>
        /// <param name="name">Name of named destination item to get.</param>
        /// <returns>If the collection contains named destination with given name it returns this object, otherwise null value.</returns>
        public PdfNamedDestination this[string name]
        {
            get
            {
                PdfNamedDestination result = null;

                // Lookup uses the dictionary only when it was built at load and the collection has
                // not changed since.
                if (_dictionary != null) //_haveDuplicateNames
                {
                    if (_dictionary.ContainsKey(name))
                    {
                        result = _dictionary[name];
                    }
                }
                else
                {
                    // Without the dictionary a linear scan returns the first item with that name.
                    for (int i = 0; i < Count; i++)
                    {
                        if (this[i].Name == name)
                        {
                            result = this[i];
                            break;
                        }
                    }
                }

                return result;
            }
        }
    }

    /// <summary>
    /// Represents abstract PDF page destination. Use derived classes for concrete destinations.
    /// </summary>
    public abstract class PdfPageDestination : PdfDestination
    {
        /// <summary>
        /// Constructs <see cref="PdfPageDestination"/> object.
        /// </summary>
        public PdfPageDestination() { }

        /// <summary>
        /// Gets or sets zoom mode of destination on the page. It defines how page should be zoomed when jumping to this destination.
        /// </summary>
        public PdfDestinationZoomMode ZoomMode
        {
            get
            {
                PdfDestinationZoomMode zoomMode = PdfDestinationZoomMode.XYZ;

                // The mode name sits in slot 1; a missing or unrecognized name reads as XYZ.
                PdfCosName name = CosArray[1] as PdfCosName;

                if (name != null)
                {
                    string sName = name.Value;
                    if (sName == "/XYZ") //XYZ
                        zoomMode = PdfDestinationZoomMode.XYZ;
                    else if (sName == "/Fit") //"Fit"
                        zoomMode = PdfDestinationZoomMode.Fit;
                    else if (sName == "/FitH") //"FitH"
                        zoomMode = PdfDestinationZoomMode.FitH;
                    else if (sName == "/FitV") //"FitV"
                        zoomMode = PdfDestinationZoomMode.FitV;
                    else if (sName == "/FitB") //"FitB"
                        zoomMode = PdfDestinationZoomMode.FitB;
                    else if (sName == "/FitR") //"FitR"
                        zoomMode = PdfDestinationZoomMode.FitR;
                    else if (sName == "/FitBH") //"FitBH"
                        zoomMode = PdfDestinationZoomMode.FitBH;
                    else if (sName == "/FitBV") //"FitBV"
                        zoomMode = PdfDestinationZoomMode.FitBV;
                }

                return zoomMode;
            }
            set
            {
                // Writing the current mode is a no-op, so the array is not reshaped without need.
                if (value != ZoomMode)
                {
                    CosArray[1] = new PdfCosName("/" + value.ToString());
                    // After a mode change, the array is resized to the length that mode uses,
                    // padding with zeros or dropping trailing values.
                    AdjustArrayLength();
                }
            }
        }

        /// <summary>
        /// Gets or sets upper Y coordinate of view rectangle.
        /// </summary>
        public virtual double Top
        {
            get
            {
                double res = 0;

                // Top lives in a different slot per mode: slot 3 for XYZ, slot 2 for FitH and
                // FitBH, slot 5 for FitR; other modes read 0 and ignore writes.
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                        res = CosArray.GetElementAsNumber(3);
                        break;
                    case PdfDestinationZoomMode.FitH:
                    case PdfDestinationZoomMode.FitBH:
                        res = CosArray.GetElementAsNumber(2);
                        break;
                    case PdfDestinationZoomMode.FitR:
                        res = CosArray.GetElementAsNumber(5);
                        break;
                    default:
                        break;
                }

                return res;
            }
            set
            {
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                        CosArray[3] = new PdfCosNumber(value);
                        break;
                    case PdfDestinationZoomMode.FitH:
                    case PdfDestinationZoomMode.FitBH:
                        CosArray[2] = new PdfCosNumber(value);
                        break;
                    case PdfDestinationZoomMode.FitR:
                        CosArray[5] = new PdfCosNumber(value);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets X coordinate of the view rectangle.
        /// </summary>
        public double Left
        {
            get
            {
                double res = 0;
                // Left is slot 2 for XYZ, FitV, FitR and FitBV; other modes read 0 and ignore
                // writes.
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                    case PdfDestinationZoomMode.FitV:
                    case PdfDestinationZoomMode.FitR:
                    case PdfDestinationZoomMode.FitBV:
                        res = CosArray.GetElementAsNumber(2);
                        break;
                    default:
                        break;
                }

                return res;
            }
            set
            {
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                    case PdfDestinationZoomMode.FitV:
                    case PdfDestinationZoomMode.FitR:
                    case PdfDestinationZoomMode.FitBV:
                        CosArray[2] = new PdfCosNumber(value);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets lower Y coordinate of view rectangle.
        /// </summary>
        public double Bottom
        {
            get
            {
                double res = 0;

                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.FitR:
                        res = CosArray.GetElementAsNumber(3);
                        break;
                    default:
                        break;
                }

                return res;
            }
            set
            {
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.FitR:
                        CosArray[3] = new PdfCosNumber(value);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets lower X coordinate of view rectangle.
        /// </summary>
        public double Right
        {
            get
            {
                double res = 0;
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.FitR:
                        res = CosArray.GetElementAsNumber(4);
                        break;
                    default:
                        break;
                }

                return res;
            }
            set
            {
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.FitR:
                        CosArray[4] = new PdfCosNumber(value);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets zoom ratio of the page in percent. The page contents will be magnified by 10% when jumping to this destination if specified <see cref="Zoom"/>=110.
        /// </summary>
        public double Zoom
        {
            get
            {
                double res = 0;
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                        res = CosArray.GetElementAsNumber(4);
                        break;
                    default:
                        break;
                }
                // The stored factor is scaled to percent; for example a stored 1.1 reads as 110.
                return res * 100;
            }
            set
            {
                // Negative percentages are clamped to 0; for example 110 is stored as 1.1.
                if (value < 0) value = 0;
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                        CosArray[4] = new PdfCosNumber(value / 100d);
                        break;
                    default:
                        break;
                }
            }
        }

        private void AdjustArrayLength()
        {
            switch (ZoomMode)
            {
                case PdfDestinationZoomMode.XYZ:
                    // XYZ uses exactly five slots: page, mode, left, top, zoom.
                    while (CosArray.Length > 5)
                    {
                        CosArray.RemoveAt(CosArray.Length - 1);
                    }
                    while (CosArray.Length < 5)
                    {
                        CosArray.Add(new PdfCosNumber(0));
                    }
                    break;
                case PdfDestinationZoomMode.Fit:
                case PdfDestinationZoomMode.FitB:
                    while (CosArray.Length > 2)
                    {
                        CosArray.RemoveAt(CosArray.Length - 1);
                    }
                    break;
                case PdfDestinationZoomMode.FitH:
                case PdfDestinationZoomMode.FitV:
                case PdfDestinationZoomMode.FitBH:
                case PdfDestinationZoomMode.FitBV:
                    while (CosArray.Length > 3)
                    {
                        CosArray.RemoveAt(CosArray.Length - 1);
                    }
                    while (CosArray.Length < 3)
                    {
                        CosArray.Add(new PdfCosNumber(0));
                    }
                    break;
                // FitR needs six slots (page, mode, left, bottom, right, top); a longer array is
                // left as is.
                case PdfDestinationZoomMode.FitR:
                    while (CosArray.Length < 6)
                    {
                        CosArray.Add(new PdfCosNumber(0));
                    }
                    break;
            }
        }

    }

    /// <summary>
    /// Represents PDF page destination that action jumps to on relative to PDF page number in document.
    /// </summary>
    public class PdfPageNumberDestination : PdfPageDestination
    {

        /// <summary>
        /// Constructs <see cref="PdfPageNumberDestination"/> object.
        /// </summary>
        public PdfPageNumberDestination()
        {
            type = PdfDestinationType.PageNumberDestination;
        }

        internal PdfPageNumberDestination(PdfCosArray cosArray)
        {
            CosArray = cosArray;
            type = PdfDestinationType.PageNumberDestination;
        }

        /// <summary>
        /// Gets or sets number of the destination page(Numbered from 0, not 1).
        /// </summary>
        public int PageNumber
        {
            get
            {
                PdfCosNumber number = CosArray[0] as PdfCosNumber;
                // A non-number in slot 0, such as a destination whose page was never set, reads
                // as the value of a new number.
                if (number == null)
                    number = new PdfCosNumber();
                return (int)number.Value;
            }
            set
            {
                if (value < 0) throw new ArgumentOutOfRangeException("PageNumber", "PageNumber cannot be less than 0.");
                // A non-number in slot 0, such as the default null, is replaced by a new number
                // object.
                PdfCosNumber number = CosArray[0] as PdfCosNumber;
                if (number == null)
                {
                    number = new PdfCosNumber();
                    CosArray[0] = number;
                }
                number.Value = value;
            }
        }
    }

    /// <summary>
    /// Represents PDF page destination that action jumps to on direct PDF page object. It should be used when page number is not exactly known.
    /// </summary>
    public class PdfPageDirectDestination : PdfPageDestination
    {

        private PdfPage _page;

        /// <summary>
        /// Constructs <see cref="PdfPageDirectDestination"/> object.
        /// </summary>
        public PdfPageDirectDestination()
        {
            type = PdfDestinationType.PageDestination;
        }

        internal PdfPageDirectDestination(PdfCosArray cosArray)
        {
            CosArray = cosArray;
            type = PdfDestinationType.PageDestination;
        }

        /// <summary>
        /// Gets or sets destination page as <see cref="PdfPage"/> object.
        /// </summary>
        public PdfPage Page
        {
            get
            {
                return _page;
            }
            set
            {
                if (_page != value)
                {
                    _page = value;

                    if (_page != null)
                    {
                        // The page slot is set to the page's container object; clearing the page
                        // writes a null object.
                        CosArray[0] = _page.ContentStreamContainer;
                    }
                    else
                    {
                        CosArray[0] = new PdfCosNull();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets upper Y coordinate of view rectangle.
        /// </summary>
        public override double Top
        {
            get
            {
                double val = base.Top;

                if (this.Page != null)
                {
                    // With a page set, Top is reported measured from the page's upper edge; for
                    // example a stored 692 on a 792-high page reads as 100.
                    val = this.Page.Height - val;
                }

                return val;
            }
            set
            {
                double top = 0;
                // Left is read first because the rotation cases below may replace it, and it is
                // written back after Top.
                double left = Left;
                if (this.Page != null)
                {
                    switch (this.Page.Rotation)
                    {
                        case 0:
                            // With no rotation, a top of 100 on a 792-high page is stored as 692.
                            top = this.Page.Height - value;
                            break;
                        case 90:
                            left = value;
                            top = 0;
                            break;
                        case 180:
                            left = Page.Width;
                            top = value;
                            break;
                        case 270:
                            top = Page.Width;
                            left = Page.Height - value;
                            break;
                        // Rotations other than 0, 90, 180 and 270 store top as 0 and keep left.
                        default:
                            break;
                    }
                }
                else
                {
                    top = value;
                }
                base.Top = top;
                this.Left = left;
            }
        }
    }
}
