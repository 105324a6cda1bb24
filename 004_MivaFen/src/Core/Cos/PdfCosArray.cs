/*
 * Holds an ordered list of PDF COS objects and tracks whether it has changed. Public and internal
 * mutators all route through one list and set isModified, while DeleteLine reports a change found
 * anywhere in nested arrays and dictionaries. DeleteMemory pushes a flag down the same tree, and a
 * marker stops a node from being visited twice in one pass. Serialization either builds a string
 * in ToString or writes tokens to table.RemoveStream through UpdateDisk, where StubScope elements
 * are written by their Number rather than by their own output.
 */
using System;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using MivaFen.Xamarin.Android;

namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Class that represents instance of PDF COS Array object.
    /// </summary>
    public class PdfCosArray : PdfCosObject
    {
        /// <summary>
        /// Marker of the last DeleteMemory pass that reached this array. It starts at 0, so a pass
        /// run with rootContainer 0 stops at a fresh array.
        /// </summary>
        private int lastMarker;
        /// <summary>
        /// Change flag for this array's own list only. Nested objects keep their own flags, which
        /// the DeleteLine getter checks.
        /// </summary>
        private bool isModified;
        private List<PdfCosObject> elements;

        /// <summary>
        /// Initializes new instance of PdfCosArray class.
        /// </summary>
        public PdfCosArray() : this(new List<PdfCosObject>())
        {
        }

        /// <summary>
        /// Initializes new instance of PdfCosArray class.
        /// </summary>
        /// <param name="items">Items of the new array.</param>
        public PdfCosArray(params double[] items)
            : this()
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            for (int i = 0; i < items.Length; i++)
            {
                elements.Add(new PdfCosNumber(items[i]));
            }
        }

        internal PdfCosArray(params PdfCosObject[] items) : this()
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            elements.AddRange(items);
        }

        /// <summary>
        /// Every other constructor chains here. The list passed in becomes the storage itself, with
        /// no copy, so a new array always starts as modified and typed as Array.
        /// </summary>
        internal PdfCosArray(List<PdfCosObject> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            elements = items;
            isModified = true;
            containerID = PdfCosObjectType.Array;
        }

        /// <summary>
        /// Each int is widened to double, so [1, 2] becomes two PdfCosNumber values 1.0 and 2.0.
        /// </summary>
        internal PdfCosArray(int[] items) : this()
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            for (int i = 0; i < items.Length; i++)
            {
                elements.Add(new PdfCosNumber((double)items[i]));
            }
        }

        /// <summary>
        /// The getter is true if this array or any nested array or dictionary at any depth reports
        /// a change. The setter touches only this array's own flag.
        /// </summary>
        internal bool DeleteLine
        {
            get
            {
                if (isModified)
                {
                    return isModified;
                }

                for (int i = 0; i < elements.Count; i++)
                {
                    PdfCosDictionary dictionary = elements[i] as PdfCosDictionary;
                    if (dictionary != null)
                    {
                        // A dictionary whose Type is not Dictionary is skipped by the continue
                        // below and is never checked as an array.
                        if (dictionary.Type == PdfCosObjectType.Dictionary)
                        {
                            if (dictionary.DeleteLine)
                            {
                                return dictionary.DeleteLine;
                            }
                        }

                        continue;
                    }

                    PdfCosArray array = elements[i] as PdfCosArray;
                    if (array != null && array.DeleteLine)
                    {
                        return array.DeleteLine;
                    }

                }

                return false;
            }

            set
            {
                isModified = value;
            }
        }

        /// <summary>
        /// Sets the flag on this array and, depth-first, on every nested array and dictionary.
        /// Passing a new rootContainer value for each pass lets the marker check stop the walk at
        /// any node already reached, so a node shared twice or a cycle is handled once per pass.
        /// </summary>
        internal void DeleteMemory(bool modified, int rootContainer)        
        {
            if (lastMarker == rootContainer)
            {
                return;
            }

            isModified = modified;
            // The marker is recorded before recursing, so a path that loops back to this array
            // returns at once.
            lastMarker = rootContainer;

            for (int i = 0; i < elements.Count; i++)
            {
                PdfCosDictionary dictionary = elements[i] as PdfCosDictionary;
                if (dictionary != null)
                {
                    dictionary.DeleteMemory(modified, rootContainer);
                }
                else
                {
                    PdfCosArray array = elements[i] as PdfCosArray;
                    if (array != null)
                    {
                        array.DeleteMemory(modified, rootContainer);
                    }
                }
            }
        }

        /// <summary>
        /// Gets number of items in the PDF COS Array object.
        /// </summary>
        public int Length
        {
            get
            {
                return elements.Count;
            }
        }

        /// <summary>
        /// Gets or sets value to the PDF COS Array object in given index.
        /// </summary>
        public PdfCosObject this[int index]
        {
            get
            {
                if (index < 0 || index >= elements.Count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }

                return elements[index];
            }

            set
            {
                if (index < 0 || index >= elements.Count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }

                // Storing the array inside itself is silently ignored, and the flag stays
                // unchanged in that case.
                if (ReferenceEquals(this, value) == false)
                {
                    elements[index] = value;
                    isModified = true;
                }
            }
        }

        /// <summary>
        /// Adds new COS object to the PDF COS Array object.
        /// </summary>
        /// <param name="item">Object to add. This argument cannot be null.</param>
        public void Add(PdfCosObject item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item", "PDF COS Array object cannot add null object as item. If you need a null COS object use static PdfCosNull.Value.");
            }

            // A self-reference is dropped without an error. The flag is set only when an element
            // is actually stored.
            if (ReferenceEquals(this, item) == false)
            {
                elements.Add(item);
                isModified = true;
            }
        }

        /// <summary>
        /// Adds new COS array range to the PDF COS Array object.
        /// </summary>
        /// <param name="array">Array range to add. This argument cannot be null.</param>
        public void AddRange(PdfCosArray array)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array", "PDF COS Array cannot add null array.");
            }

            // Goes through Add, so each item is null-checked and self-references are skipped. The
            // flag is set after the loop even when the source is empty.
            for (int i = 0; i < array.Length; i++)
            {
                Add(array[i]);
            }

            isModified = true;
        }

        /// <summary>
        /// Inserts new COS object in the particular position of PDF COS Array object.
        /// </summary>
        /// <param name="index">Position to insert object.</param>
        /// <param name="item">Object to add. This argument cannot be null.</param>
        public void Insert(int index, PdfCosObject item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item", "PDF COS Array object cannot add null object as item. If you need a null COS object use static PdfCosNull.Value.");
            }

            if (ReferenceEquals(this, item) == false)
            {
                // List.Insert accepts 0 through Count, so index equal to Length appends. Any other
                // value out of range throws ArgumentOutOfRangeException.
                elements.Insert(index, item);
                isModified = true;
            }
        }

        /// <summary>
        /// Removes all elements from PDF COS Array object.
        /// </summary>
        public void Clear()
        {
            // Like the other removals, this sets the modified flag.
            elements.Clear();
            isModified = true;
        }

        /// <summary>
        /// Removes element at particular index from PDF COS Array object.
        /// </summary>
        public void RemoveAt(int index)
        {
            if (index < 0 || index >= elements.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            elements.RemoveAt(index);
            isModified = true;
        }

		/// <summary>
		/// Removes specified values from COS Array object.
		/// </summary>
		/// <param name="obj">Value to remove</param>
		public void Remove(PdfCosObject obj)
		{
			// Removes only the first element that List.Remove treats as equal. The flag is set
			// whether or not anything was found.
			elements.Remove(obj);
			isModified = true;
		}
        /// <summary>
        /// Gets position of object in the array.
        /// </summary>
        public int IndexOf(PdfCosObject obj)
        {
            return elements.IndexOf(obj);
        }

        /// <summary>
        /// Bounds-checked element read. The typed getters below build on it, so they throw for a
        /// bad index instead of returning a default.
        /// </summary>
        internal PdfCosObject InsertBookmark(int index)
        {
            if (index < 0 || index >= elements.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            return elements[index];
        }

        /// <summary>
        /// Gets element at the particular position as number. If element is not number, 0 will be returned.
        /// </summary>
        public double GetElementAsNumber(int index)
        {
            PdfCosNumber number = InsertBookmark(index) as PdfCosNumber;
            if (number == null)
            {
                return 0;
            }

            return number.Value;
        }

        /// <summary>
        /// A non-number gives 0. A number is truncated toward zero, so 3.7 gives 3 and -2.5 gives
        /// -2.
        /// </summary>
        internal int ReplaceTreeNode(int index)
        {
            PdfCosNumber number = InsertBookmark(index) as PdfCosNumber;
            if (number == null)
            {
                return 0;
            }

            return (int)number.Value;
        }

        /// <summary>
        /// Gets element at the particular position as string.
        /// </summary>
        public string GetElementAsString(int index)
        {
            // A null is returned only when the stored element itself is null. Any other element
            // gives its serialization text from ToString.
            PdfCosObject obj = InsertBookmark(index);
            if (obj != null)
            {
                return obj.ToString();
            }

            return null;
        }

        /// <summary>
        /// Gets element at the particular position as boolean. If element is not boolean, false will be returned.
        /// </summary>
        public bool GetElementAsBool(int index)
        {
            PdfCosBoolean boolean = InsertBookmark(index) as PdfCosBoolean;
            if (boolean == null)
            {
                return false;
            }

            return boolean.Value;
        }

        /// <summary>
        /// Sets an element at any non-negative index and grows the array as needed. With Length 2
        /// and index 4, the loop adds PdfCosNull.AddFile at positions 2, 3 and 4, and then position
        /// 4 is overwritten with item.
        /// </summary>
        internal void FormatForm(int index, PdfCosObject item, bool canModify)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item", "PDF COS Array object cannot add null object as item. If you need a null COS object use static PdfCosNull.Value.");
            }

            // A negative index falls through to the indexer, which throws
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

            for (int i = elements.Count; i <= index; i++)
            {
                Add(PdfCosNull.AddFile);
            }

            this[index] = item;
        }

        /// <summary>
        /// Gives one int per element. Non-numbers stay 0 and numbers are truncated, so [1.9, true,
        /// 3] gives [1, 0, 3].
        /// </summary>
        internal int[] AttachTemplate()
        {
            int[] res = new int[elements.Count];
            for (int i = 0; i < res.Length; i++)
            {
                PdfCosNumber number = elements[i] as PdfCosNumber;
                if (number != null)
                {
                    res[i] = (int)number.Value;
                }
            }

            return res;
        }

        /// <summary>
        /// Same as AttachTemplate, but keeps the full double value. Non-numbers still give 0.
        /// </summary>
        internal double[] DeleteBuilder()
        {
            double[] res = new double[elements.Count];
            for (int i = 0; i < res.Length; i++)
            {
                PdfCosNumber number = elements[i] as PdfCosNumber;
                if (number != null)
                {
                    res[i] = number.Value;
                }
            }

            return res;
        }

        internal override void ResolveOutline(CommandConverter table, long objMin)
        {
            UpdateDisk(table, objMin);
        }


        /// <summary>
        /// Writes the opening token, then each element followed by a separator token, then the
        /// closing token. StubScope elements are written as their Number through OrderMenuItem with
        /// their own separator, and every other element serializes itself with the same table and
        /// objMin.
        /// </summary>
        internal void UpdateDisk(CommandConverter table, long objMin)
        {
            ActionDictionary.OpenNode(table.RemoveStream, FunctionResolver.OpenNode(24517));

            for (int i = 0; i < elements.Count; i++)
            {
                StubScope reference = elements[i] as StubScope;
                if (reference != null)
                {
                    ActionDictionary.OrderMenuItem(table.RemoveStream, new long[] { reference.Number });
                    ActionDictionary.OpenNode(table.RemoveStream, FunctionResolver.OpenNode(621909));
                }
                else
                {
                    elements[i].ResolveOutline(table, objMin);
                    ActionDictionary.OpenNode(table.RemoveStream, FunctionResolver.OpenNode(18305));
                }
            }

            ActionDictionary.OpenNode(table.RemoveStream, FunctionResolver.OpenNode(73409));
        }

        /// <summary>
        /// Asks each child to release itself first and then empties the list, which leaves Length
        /// at 0.
        /// </summary>
        internal override void FreeSelection()
        {
            for (int i = 0; i < elements.Count; i++)
            {
                elements[i].FreeSelection();
            }

            elements.Clear();
        }

        /// <summary>
        /// Deep copy made by asking each element for its own SortProject. The copy is a new list
        /// and is flagged as modified through the constructor.
        /// </summary>
        internal override PdfCosObject SortProject()
        {
            PdfCosArray res = new PdfCosArray();
            for (int i = 0; i < elements.Count; i++)
            {
                res.Add(elements[i].SortProject());
            }

            return res;
        }

        /// <summary>
        /// Arrays match only with the same length and a pairwise match at each index, so order
        /// matters. An object that is not an array never matches.
        /// </summary>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosArray other = objectToMatch as PdfCosArray;
            if (other == null)
            {
                return false;
            }

            if (other.Length != Length)
            {
                return false;
            }

            for (int i = 0; i < Length; i++)
            {
                PdfCosObject item = other.InsertBookmark(i);
                PdfCosObject item2 = InsertBookmark(i);

                if (item2.IsLogicalMatch(item) == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Hands this array's element list to a new container and clears the container's DeleteLine
        /// flag.
        /// </summary>
        internal PdfCosArrayContainer EnableImage()
        {
            PdfCosArrayContainer res = new PdfCosArrayContainer(elements);
            res.DeleteLine = false; 
            return res;
        }

        /// <summary>
        /// Converts value of the current PDF COS Array object for PDF file serialization.
        /// </summary>
        public override string ToString()
        {
            StringBuilder res = new StringBuilder();

            // CultureInfo.InvariantCulture keeps number formatting independent of the device
            // locale. Dictionary containers are emitted through their ReduceAction, or through
            // EditView when ReduceAction is 0, and all other elements are emitted through their
            // own ToString.
            res.Append(FunctionResolver.OpenNode(24517));
            for (int i = 0; i < elements.Count; i++)
            {
                PdfCosDictionaryContainer dictionary = elements[i] as PdfCosDictionaryContainer;
                if (dictionary != null)
                {
                    res.AppendFormat(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(621918), (dictionary.ReduceAction == 0) ? dictionary.EditView : dictionary.ReduceAction);
                }
                else
                {
                    res.AppendFormat(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(621935), elements[i].ToString());
                }
            }

            res.Append(FunctionResolver.OpenNode(73409));

            return res.ToString();
        }
    }
}
