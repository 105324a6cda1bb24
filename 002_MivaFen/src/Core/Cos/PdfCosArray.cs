using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MivaFen.NetCore;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Represents array object.
	/// </summary>
	public class PdfCosArray : PdfCosObject
	{
		#region Data

		// used to determine if array was modified.
		private int m_version;
		/// <summary>
		/// Set by every mutator; cleared only through the MayContainReferences setter or
		/// SetMayContainReferencesInTree.
		/// </summary>
		private bool m_mayContainDirectObject;

		private List<PdfCosObject> m_objects;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCosArray"/> class.
		/// </summary>
		public PdfCosArray()
			: this(new List<PdfCosObject>())
		{

		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCosArray"/> class.
		/// </summary>
		/// <param name="items">array of doubles to populate array.</param>
		public PdfCosArray(params double[] items) 
			: this()
		{
			if (items == null)
			{
				throw new ArgumentNullException("Items cannot be null");
			}

			for (int index = 0; index < items.Length; index++)
			{
				m_objects.Add(new PdfCosNumber(items[index]));
			}
		}

		internal PdfCosArray(params PdfCosObject[] items)
			: this()
		{
			if (items == null)
			{
				throw new ArgumentNullException("Items cannot be null");
			}

			m_objects.AddRange(items);
		}

		/// <summary>
		/// Takes the list itself, not a copy, so later changes by the caller show up in this array.
		/// </summary>
		internal PdfCosArray(List<PdfCosObject> items)
		{
			if (items == null)
			{
				throw new ArgumentNullException("Items cannot be null");
			}

			m_objects = items;
			// A new array is marked as possibly holding references until a check clears the flag.
			m_mayContainDirectObject = true;
			objectType = PdfCosObjectType.Array;
		}

		internal PdfCosArray(int[] items)
			: this()
		{
			if (items == null)
			{
				throw new ArgumentNullException("Items cannot be null");
			}

			for (int index = 0; index < items.Length; index++)
			{
				m_objects.Add(new PdfCosNumber(items[index]));
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// True while this array's own flag is set or any nested dictionary or array reports true;
		/// a nested PdfCosDictionaryContainer is skipped because its Type is not Dictionary.
		/// </summary>
		internal bool MayContainReferences
		{
			get
			{
				if (m_mayContainDirectObject)
				{
					// will return true until flag manually cleared.
					return m_mayContainDirectObject;
				}

				for (int index = 0; index < m_objects.Count; index++)
				{
					// Only plain dictionaries are walked; containers are written as "N 0 R" and
					// are not searched.
					if (m_objects[index] is PdfCosDictionary dictionary && dictionary.Type == PdfCosObjectType.Dictionary)
					{
						if (dictionary.MayContainReferences)
						{
							return dictionary.MayContainReferences;
						}

						continue;
					}

					if (m_objects[index] is PdfCosArray array && array.MayContainReferences)
					{
						return array.MayContainReferences;
					}
				}

				return false;
			}
			set
			{
				m_mayContainDirectObject = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Walks the tree once per version; an element already stamped with this version is
		/// skipped, which also stops cycles.
		/// </summary>
		internal void SetMayContainReferencesInTree(bool flag, int version)
		{
			// check if this array already checked and version matches -> exit if true.
			if (m_version == version)
			{
				return;
			}

			// The flag is stored before recursing, so the whole reachable tree ends up with the
			// same value.
			m_mayContainDirectObject = flag;

			// save current version number so don't have to check multiple times.
			m_version = version;

			for (int index = 0; index < m_objects.Count; index++)
			{
				if (m_objects[index] is PdfCosDictionary dictionary)
				{
					dictionary.SetMayContainReferencesInTree(flag, version);
					continue;
				}

				if (m_objects[index] is PdfCosArray array)
				{
					array.SetMayContainReferencesInTree(flag, version);
				}
			}
		}
		
		/// <summary>
		/// Add an object to the <see cref="PdfCosArray"/>.
		/// </summary>
		/// <param name="item">The <see cref="PdfCosObject"/> to add.</param>
		public void Add(PdfCosObject item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item", "item cannot be null.");
			}

			m_objects.Add(item);
			m_mayContainDirectObject = true;
		}

		/// <summary>
		/// Add an array to the <see cref="PdfCosArray"/>.
		/// </summary>
		public void AddRange(PdfCosArray array)
		{
			if (array == null)
			{
				throw new ArgumentNullException("array", "array cannot be null.");
			}

			// Add is used per element, so a null element throws as it would on a single add.
			int count = array.Length;
			for (int index = 0; index < count; index++)
			{
				this.Add(array[index]);
			}

			m_mayContainDirectObject = true;
		}

		/// <summary>
		/// Inserts an <see cref="PdfCosObject"/> to the <see cref="PdfCosArray"/> at the index.
		/// </summary>
		public void Insert(int index, PdfCosObject item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item", "item cannot be null.");
			}

			m_objects.Insert(index, item);
			m_mayContainDirectObject = true;
		}

		/// <summary>
		/// Removes all <see cref="PdfCosObject"/> items from the <see cref="PdfCosArray"/>.
		/// </summary>
		public void Clear()
		{
			m_objects.Clear();
			m_mayContainDirectObject = true;
		}

		/// <summary>
		/// Removes the <see cref="PdfCosObject"/> at the specified index.
		/// </summary>
		public void RemoveAt(int index)
		{
			if (index < 0 || index >= m_objects.Count)
			{
				throw new ArgumentOutOfRangeException("index");
			}

			m_objects.RemoveAt(index);
			m_mayContainDirectObject = true;
		}

		/// <summary>
		/// Removes the specified object from array.
		/// </summary>
		public void Remove(PdfCosObject obj)
		{
			// Sets the flag even when obj was not in the array.
			m_objects.Remove(obj);
			m_mayContainDirectObject = true;
		}

		/// <summary>
		/// Determines the index of a specific item in the <see cref="PdfCosArray"/>.
		/// </summary>
		public int IndexOf(PdfCosObject obj)
		{
			return m_objects.IndexOf(obj);
		}

		internal PdfCosObject GetElement(int index)
		{
			if (index < 0 || index >= m_objects.Count)
			{
				throw new ArgumentOutOfRangeException("index");
			}

			return m_objects[index];
		}

		/// <summary>
		/// Gets element at index and returns it as double.
		/// </summary>
		/// <returns>If element at index is not number, returns 0.</returns>
		public double GetElementAsNumber(int index)
		{
			// A non-number element gives 0.0, the same as a stored zero.
			PdfCosNumber number = this.GetElement(index) as PdfCosNumber;

			if (number == null)
			{
				return 0.0;
			}

			return number.Value;
		}

		internal int GetElementAsInteger(int index)
		{
			PdfCosNumber number = this.GetElement(index) as PdfCosNumber;

			if (number == null)
			{
				return 0;
			}

			// Casts by truncation, for example 3.9 gives 3 and -3.9 gives -3.
			return (int)number.Value;
		}

		/// <summary>
		/// Gets element at index and returns it as string.
		/// </summary>
		/// <returns>If element at index is null, returns null.</returns>
		public string GetElementAsString(int index)
		{
			PdfCosObject element = this.GetElement(index);

			// GetElement throws on a bad index, so null here means a null element.
			if (element != null)
			{
				return element.ToString();
			}

			return null;
		}

		/// <summary>
		/// Gets element and returns it as bool.
		/// </summary>
		/// <returns>If element at index is not boolean, returns false.</returns>
		public bool GetElementAsBool(int index)
		{
			PdfCosBoolean boolean = this.GetElement(index) as PdfCosBoolean;

			if (boolean == null)
			{
				return false;
			}

			return boolean.Value;
		}

		/// <summary>
		/// isIndirect is not used here. An index past the end pads with PdfCosNull, for example
		/// Length 2 and index 4 add three nulls, then slot 4 is overwritten.
		/// </summary>
		internal void SetElement(int index, PdfCosObject obj, bool isIndirect)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("item", "item cannot be null.");
			}

			// A negative index reaches the indexer and throws ArgumentOutOfRangeException.
			if (index < m_objects.Count)
			{
				this[index] = obj;
				return;
			}
			else if (index == m_objects.Count)
			{
				this.Add(obj);
				return;
			}

			// fill array with nulls until index is reached.
			for (int count = m_objects.Count; count <= index; count++)
			{
				this.Add(PdfCosNull.Instance);
			}
			this[index] = obj;
		}

		internal int[] ToIntArray()
		{
			int[] items = new int[m_objects.Count];

			for (int index = 0; index < items.Length; index++)
			{
				PdfCosNumber number = m_objects[index] as PdfCosNumber;

				if (number != null)
				{
					// A non-number element stays 0 in the result.
					items[index] = (int)number.Value;
				}
			}

			return items;
		}

		internal double[] ToDoubleArray()
		{
			double[] items = new double[m_objects.Count];

			for (int index = 0; index < items.Length; index++)
			{
				PdfCosNumber number = m_objects[index] as PdfCosNumber;

				if (number != null)
				{
					items[index] = number.Value;
				}
			}

			return items;
		}

        /// <summary>
        /// Save this object to stream save context.
        /// </summary>
        /// <param name="saveContext">Save context.</param>
        /// <param name="objectNumber">Object number.</param>
        internal override void Save(SaveContext saveContext, long objectNumber)
		{
			ContentStreamWriter.WriteText(saveContext.Stream, "[");
			for (int index = 0; index < m_objects.Count; index++)
			{
				// Indirect dictionaries are written as a reference, not inline, so each body is
				// written once elsewhere.
				if (m_objects[index] is PdfCosDictionaryContainer dictContainer)
				{
					// Writes the object number; "0 R" that follows gives generation 0 in every
					// case.
					ContentStreamWriter.WriteIntegers(saveContext.Stream, new long[] { dictContainer.ObjectNumber });
					ContentStreamWriter.WriteText(saveContext.Stream, "0 R ");
				}
				else
				{
					// Direct elements inherit the enclosing object's number, which string
					// encryption needs.
					m_objects[index].Save(saveContext, objectNumber);
					ContentStreamWriter.WriteText(saveContext.Stream, " ");
				}
			}
			ContentStreamWriter.WriteText(saveContext.Stream, "]");
		}

        /// <summary>
        /// Closes children before clearing, so shared elements are closed for every array that
        /// holds them.
        /// </summary>
        internal override void ClearContents()
		{
			for (int index = 0; index < m_objects.Count; index++)
			{
				m_objects[index].ClearContents();
			}

			m_objects.Clear();
		}

		/// <summary>
		/// Creates deep copy of this <see cref="PdfCosObject"/>.
		/// </summary>
		/// <returns>Copy of the array with cloned elements.</returns>
		internal override PdfCosObject DeepCopy()
		{
			// The copy goes through Add, so its modified flag is set.
			PdfCosArray clone = new PdfCosArray();

			for (int index = 0; index < m_objects.Count; index++)
			{
				clone.Add(m_objects[index].DeepCopy());
			}

			return clone;
		}

		/// <summary>
		/// Performs a deep comparison with specified object.
		/// </summary>
		/// <returns>If object is array of the same length and all elements match - returns true.</returns>
		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosArray array = objectToMatch as PdfCosArray;

			if (array == null)
			{
				return false;
			}

			if (array.Length != Length)
			{
				return false;
			}

			for (int index = 0; index < Length; index++)
			{
				PdfCosObject otherElement = array.GetElement(index);

				// Order matters: arrays with the same elements in a different order do not match.
				if (!this.GetElement(index).IsLogicalMatch(otherElement))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns PDF serialized (in text format) array.
		/// </summary>
		/// <returns>String array.</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append("[");

			for (int index = 0; index < m_objects.Count; index++)
			{
				if (m_objects[index] is PdfCosDictionaryContainer dictContainer)
				{
					// Before numbers are assigned, CreatedFlag is shown in place of the object
					// number.
					sb.AppendFormat(CultureInfo.InvariantCulture, "{0} 0 R ", dictContainer.ObjectNumber == 0L ? dictContainer.CreatedFlag : dictContainer.ObjectNumber);
				}
				else
				{
					sb.AppendFormat(CultureInfo.InvariantCulture, "{0} ", m_objects[index].ToString());
				}
			}

			sb.Append("]");

			return sb.ToString();
		}

		/// <summary>
		/// Gets the <see cref="PdfCosObject"/> at the specified index.
		/// </summary>
		public PdfCosObject this[int index]
		{
			get
			{
				if (index < 0 || index >= m_objects.Count)
				{
					throw new ArgumentOutOfRangeException("index");
				}

				return m_objects[index];
			}

			set
			{
				if (index < 0 || index >= m_objects.Count)
				{
					throw new ArgumentOutOfRangeException("index");
				}

				m_objects[index] = value;
				// A null value is stored as it is; Add and Insert reject null.
				m_mayContainDirectObject = true;
			}
		}

		/// <summary>
		/// Gets the number of elements <see cref="PdfCosArray"/>.
		/// </summary>
		public int Length
		{
			get
			{
				return m_objects.Count;
			}
		}
		#endregion
	}
}
