using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Represent PDF array
	/// </summary>
	public class PdfCosArray : PdfCosObject
	{
		#region Private fields

		/// <summary>
		/// Items are held by reference, so copies made by DisconnectSolution are the only way to
		/// get an independent array.
		/// </summary>
		private List<PdfCosObject> mArray;
        private bool mIsModified;
        private int mCheckCode;

		#endregion // Private fields
		
		#region Constructors

		/// <summary>
		/// Creates a new instance of empty array
		/// </summary>
		public PdfCosArray()
			: this(new List<PdfCosObject>())
		{
		}

		/// <summary>
		/// Creates a array from array of double
		/// </summary>
		/// <param name="items">Array items</param>
        public PdfCosArray(params double[] items)
			: this()
		{
			if (items==null)
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(621965));

			for (int i=0; i<items.Length; i++)
				mArray.Add(new PdfCosNumber(items[i]));
		}

		/// <summary>
		/// Creates a array from array of objects
		/// </summary>
		/// <param name="items">Array items</param>
        internal PdfCosArray(params PdfCosObject[] items)
			: this()
		{
			if (items==null)
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(621965));

			mArray.AddRange(items);
		}

        /// <summary>
        /// Creates a array from list of objects
        /// </summary>
        /// <param name="items">Array items</param>
        internal PdfCosArray(List<PdfCosObject> items)
        {
            if (items == null)
                throw new ArgumentNullException(SelectionResolver.NavigateProcess(621965));

            // The list is adopted, not copied, so a container built from it shares its items with
            // the array that created it.
            mArray = items;
            // A new array counts as modified so that it is written on the next save.
            mIsModified = true;
            queryPosition = PdfCosObjectType.Array;
        }

		/// <summary>
		/// Creates a array from array of int
		/// </summary>
		/// <param name="items">Array items</param>
        internal PdfCosArray(int[] items)
			: this()
		{
			if (items==null)
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(621965));

			for (int i=0; i<items.Length; i++)
				mArray.Add(new PdfCosNumber(items[i]));
		}

		#endregion // Constructors

		#region Internal properties

		internal bool IsModified
		{
			get
			{
                // Besides its own flag, an array counts as modified when any nested dictionary
                // reports SplitCommand or any nested array is modified, searched depth first.
                if (mIsModified)
                    return mIsModified;

                for (int i = 0; i < mArray.Count; i++)
                {
                    PdfCosDictionary cosDict = mArray[i] as PdfCosDictionary;
                    if (cosDict != null)
                    {
                        if (cosDict.Type == PdfCosObjectType.Dictionary)
                        {
                            // Unchanged dictionaries are skipped rather than returned, so later
                            // items are still checked.
                            if (!cosDict.SplitCommand)
                                continue;

                            return cosDict.SplitCommand;
                        }
                    }

                    PdfCosArray cosArr = mArray[i] as PdfCosArray;
                    if (cosArr != null)
                    {
                        if (cosArr.IsModified)
                            return cosArr.IsModified;
                    }
                }

                return false;
			}
			set
			{
                mIsModified = value;
			}
		}

		#endregion // Internal properties

		#region Methods

		internal void UpdateModificationState(bool dictationStatus, int checkCode)
		{
            // The check code stops a second visit within the same pass, which keeps shared or
            // cyclic structures from recursing forever.
            if (this.mCheckCode == checkCode)
                return;

            // The new state is pushed down to nested dictionaries and arrays; other item types
            // keep whatever state they have.
            mIsModified = dictationStatus;

            mCheckCode = checkCode;
            for (int i = 0; i < mArray.Count; i++)
			{
                PdfCosDictionary cosDict = mArray[i] as PdfCosDictionary;
                if (cosDict != null)
                {
                    cosDict.SortCondition(dictationStatus, checkCode);
                    continue;
                }

                PdfCosArray cosArr = mArray[i] as PdfCosArray;
                if (cosArr != null)
                {
                    cosArr.UpdateModificationState(dictationStatus, checkCode);
                    continue;
                }
			}
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Array lenght
		/// </summary>
		public int Length { get { return mArray.Count; } }

		#endregion // Public properties

		#region Public methods

		/// <summary>
		/// Gets element at specified position
		/// </summary>
		/// <param name="index">Element index (zero based)</param>
		/// <returns>Object at specified position</returns>
        public PdfCosObject this[int index]
		{
			get
			{
				if (index<0 || mArray.Count<=index)
					throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(79674));

				return mArray[index];
			}
			set
			{
				if (index<0 || mArray.Count<=index)
                    throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(79674));

				// An array is never stored inside itself; such an assignment is silently ignored
				// and leaves the modified flag unchanged.
				if (!ReferenceEquals(this, value))
				{
					mArray[index] = value;
					mIsModified = true;
				}
			}
		}

		/// <summary>
		/// Adds the item to end of array
		/// </summary>
		/// <param name="item">New item</param>
		public void Add(PdfCosObject item)
		{
			if (item == null)
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(621826), SelectionResolver.NavigateProcess(621835));

			// Adding the array to itself is ignored, which keeps ToString and writing from
			// recursing endlessly.
			if (!object.ReferenceEquals(this, item))
			{
                mArray.Add(item);
				mIsModified = true;
			}
		}

		/// <summary>
		/// Adds all items from specified array to end of this array.
		/// </summary>
		/// <param name="array">Array of items to add</param>
		public void AddRange(PdfCosArray array)
		{
			if (array == null)
                throw new ArgumentNullException(SelectionResolver.NavigateProcess(621876), SelectionResolver.NavigateProcess(621887));

			for (int i=0, count=array.Length; i<count; i++)
				Add(array[i]);

            // The array is marked modified even when the source array is empty.
            mIsModified = true;
		}

		/// <summary>
		/// Inserts the item at specified position
		/// </summary>
		/// <param name="index">Position</param>
		/// <param name="item">New item</param>
		public void Insert(int index, PdfCosObject item)
		{
			if (item == null)
                throw new ArgumentNullException(SelectionResolver.NavigateProcess(621826), SelectionResolver.NavigateProcess(621835));

			if (!object.ReferenceEquals(this, item))
			{
                // Index bounds are checked by the list, which throws ArgumentOutOfRangeException
                // outside 0 to Length.
                mArray.Insert(index, item);
                mIsModified = true;
			}
		}

		/// <summary>
		/// Removes all items from array.
		/// </summary>
		public void Clear()
		{
            // The array is marked modified even when it was already empty.
            mArray.Clear();
            mIsModified = true;
		}

		/// <summary>
		/// Removes item at specified position
		/// </summary>
		/// <param name="index">Position</param>
		public void RemoveAt(int index)
		{
			if (index<0 || mArray.Count<=index)
                throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(79674));

            mArray.RemoveAt(index);
            mIsModified = true;
		}

		/// <summary>
		/// Removes specified object from array.
		/// </summary>
		/// <param name="obj">Object to remove.</param>
		public void Remove(PdfCosObject obj)
		{
			bool result = mArray.Remove(obj);
            // The array is marked modified even when the object was not found.
            mIsModified = true;
		}

		/// <summary>
		/// Finds the object in array and returns its position.
		/// </summary>
		/// <param name="obj">Object to search</param>
		/// <returns>Object position in array or -1 if it is not in array</returns>
		public int IndexOf(PdfCosObject obj)
		{
			return mArray.IndexOf(obj);
		}

		internal PdfCosObject GetItem(int index)
		{
			if (index < 0 || mArray.Count <= index)
                throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(79674));

			return mArray[index];
		}

		/// <summary>
		/// Gets the item as a atomic value
		/// </summary>
		/// <param name="index">Element index (zero based)</param>
		/// <returns>Value or zero if item is not of atomic type</returns>
		public double GetElementAsNumber(int index)
		{
			// Items that are not numbers, including a PdfCosNull, read as 0.
			PdfCosNumber number = GetItem(index) as PdfCosNumber;
			if (number == null)
				return 0;

			return number.Value;
		}

		/// <summary>
		/// Gets the item as a atomic value
		/// </summary>
		/// <param name="index">Element index (zero based)</param>
		/// <returns>Value or zero if item is not of atomic type</returns>
		internal int GetElementAsInteger(int index)
		{
			PdfCosNumber number = GetItem(index) as PdfCosNumber;
			if (number == null)
				return 0;

			// The cast truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
			return (int)number.Value;	
		}

        /// <summary>
		/// Gets the item as a string
		/// </summary>
		/// <param name="index">Element index (zero based)</param>
		/// <returns>String representation of the item or null if item is null</returns>
		public string GetElementAsString(int index)
		{			
			PdfCosObject obj = GetItem(index);
			if (obj != null)
				return obj.ToString();

			return null;
		}

		/// <summary>
		/// Gets the item as a atomic value
		/// </summary>
		/// <param name="index">Element index (zero based)</param>
		/// <returns>Value or false if item is not a boolean</returns>
		public bool GetElementAsBool(int index)
		{
			PdfCosBoolean boolean = GetItem(index) as PdfCosBoolean;
			if (boolean == null)
				return false;

			return boolean.Value;	
		}

		/// <summary>
		/// Sets the item at specified position, extending array if necessary.
		/// </summary>
		/// <param name="index">Position</param>
		/// <param name="item">New item</param>
		/// <param name="overwrite">Not used</param>
		internal void SetItem(int index, PdfCosObject item, bool overwrite)
		{
            if (item == null)
                throw new ArgumentNullException(SelectionResolver.NavigateProcess(621826), SelectionResolver.NavigateProcess(621835));
			
			// For example, with 2 items and index 4, indexes 2 and 3 are filled with the null
			// object and the item is placed at 4.
			if (index < mArray.Count)
			{
				this[index] = item;
			}
			else if (index == mArray.Count) 
			{
				Add(item);
			}
			else 
			{
				// The loop also appends a placeholder at index itself, which the assignment below
				// then replaces.
				for (int i = mArray.Count; i <= index; i++)
					Add(PdfCosNull.DisposeActivator);

				this[index] = item;
			}
		}

		/// <summary>
		/// Creates array of ints from array of Cos objects
		/// </summary>		
		internal int[] ToIntArray()
		{
			// Non-number items leave 0 in the result, so its length always equals Length.
			int[] array = new int[mArray.Count];
			for (int i = 0; i < array.Length; i++)
			{
				PdfCosNumber number = mArray[i] as PdfCosNumber;
				if (number != null)
					array[i] = (int)number.Value;
			}
			return array;
		}

		internal double[] ToDoubleArray()
		{
			double[] array = new double[mArray.Count];
			for (int i = 0; i < array.Length; i++)
			{
				PdfCosNumber number = mArray[i] as PdfCosNumber;
				if (number != null)
					array[i] = number.Value;
			}
			return array;
		}

        #endregion // Methods

		internal override void ExtractDockingPane(NodeInvoker core, long pos)
		{
			this.WriteItems(core, pos);
		}

		internal void WriteItems(NodeInvoker core, long pos)
		{
            NodeEditor.NavigateProcess(core.BatchBuildTreeNode, SelectionResolver.NavigateProcess(25170));
			// Items that are indirect objects are written as a reference by object number, not
			// inline, so they are stored once as separate objects.
			for (int i = 0; i < mArray.Count; i++)
			{
				PartitionTable indirectArray = mArray[i] as PartitionTable;
				if (indirectArray != null)
				{
                    NodeEditor.ResolveServer(core.BatchBuildTreeNode, new long[] { indirectArray.Number });
                    NodeEditor.NavigateProcess(core.BatchBuildTreeNode, SelectionResolver.NavigateProcess(621930));
				}
				else
				{
					mArray[i].ExtractDockingPane(core, pos);
                    NodeEditor.NavigateProcess(core.BatchBuildTreeNode, SelectionResolver.NavigateProcess(18973));
				}
			}
            NodeEditor.NavigateProcess(core.BatchBuildTreeNode, SelectionResolver.NavigateProcess(73779));
		}
		
		/// <summary>
		/// Marks object as unused, suggesting to release all hold resources.
		/// </summary>
		internal override void DeployEmulator()
		{
			for (int i = 0; i < mArray.Count; i++)
				mArray[i].DeployEmulator();

			mArray.Clear();
		}

		internal override PdfCosObject DisconnectSolution()
		{
			// Nested items are copied recursively, so the copy shares no mutable item with this
			// array.
			PdfCosArray newArray = new PdfCosArray();
			for (int i=0; i<Length; i++)
			{
				newArray.Add(this[i].DisconnectSolution());
			}

			return newArray;
		}

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosArray array = objectToMatch as PdfCosArray;
			if (array == null)
				return false;
			if (array.Length != Length)
				return false;
			// Items are compared in order, so arrays with the same items in another order do not
			// match.
			for (int i = 0; i < Length; i++)
			{
				PdfCosObject other = array.GetItem(i);
				if (!this.GetItem(i).IsLogicalMatch(other))
					return false;
			}
			return true;
		}

		internal PdfCosArrayContainer CreateIndirectObject()
		{
            // The container shares this array's list, so later changes to either are seen by both;
            // it starts unmodified.
            return new PdfCosArrayContainer(this.mArray) { IsModified = false };
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();

			builder.Append(SelectionResolver.NavigateProcess(25170));
			for (int i = 0; i < mArray.Count; i++)
			{
				PdfCosDictionaryContainer cosArray = mArray[i] as PdfCosDictionaryContainer;
				if (cosArray != null)
				{
					// A dictionary container is shown by its number, using JoinView when
					// FreeToolbar is 0.
					builder.AppendFormat(CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(621939), cosArray.FreeToolbar != 0 ? cosArray.FreeToolbar : cosArray.JoinView);
				}
				else
				{
					builder.AppendFormat(CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(621956), mArray[i].ToString());
				}
			}
            builder.Append(SelectionResolver.NavigateProcess(73779));
			return builder.ToString();
		}
	}
}
