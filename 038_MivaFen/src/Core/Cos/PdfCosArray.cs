using System;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Represents PDF array object.
	/// </summary>
	public class PdfCosArray : PdfCosObject
	{
		/// <summary>
		/// Holds the save id last passed to Allocate; a repeat call with the same id returns at
		/// once, so each array is reset at most once per window.
		/// </summary>
		int m_ModificationWindow = 0;
		List<PdfCosObject> m_Array;
		bool m_HasModifications = false;

		/// <summary>
		/// Initializes a new instance of the PdfCosArray class.
		/// </summary>
		public PdfCosArray() : this(new List<PdfCosObject>())
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfCosArray class.
		/// </summary>
		/// <param name="items">The array of items</param>
		public PdfCosArray(params double[] items) : this()
		{
			if (items == null) {
				throw new ArgumentNullException("items");
			}

			for (int i = 0; i < items.Length; ++i) {
				m_Array.Add(new PdfCosNumber(items[i]));
			}
		}

		/// <summary>
		/// Items are added as given, with no null check and no self-check, unlike Add.
		/// </summary>
		internal PdfCosArray(params PdfCosObject[] items) : this()
		{
			if (items == null) {
				throw new ArgumentNullException("items");
			}

			m_Array.AddRange(items);
		}

		/// <summary>
		/// Takes the list itself rather than a copy, so a container built from it shares storage
		/// with the source array. A new array starts as modified.
		/// </summary>
		internal PdfCosArray(List<PdfCosObject> objects)
		{
			if (objects == null) {
				throw new ArgumentNullException("objects");
			}

			m_Array = objects;
			m_HasModifications = true;
			Type = PdfCosObjectType.Array;
		}

		internal PdfCosArray(int[] items)
			: this()
		{
			if (items == null) {
				throw new ArgumentNullException("items");
			}

			for (int i = 0; i < items.Length; ++i) {
				m_Array.Add(new PdfCosNumber(items[i]));
			}
		}

		/// <summary>
		/// A clean flag on this array is not enough: the getter also walks child arrays and
		/// dictionaries, and reports true if any of them, at any depth, is modified.
		/// </summary>
		internal bool HasModifications
		{
			get {
				//can't figure out if this one has modification without recursing
				if (m_HasModifications == true) {
					return m_HasModifications;
				}
				for (int i = 0; i < m_Array.Count; ++i) {
					PdfCosDictionary cosDict = m_Array[i] as PdfCosDictionary;
					// A dictionary child is only examined when its Type is Dictionary; in every
					// other case the child is tested as an array.
					if (cosDict != null && cosDict.Type == PdfCosObjectType.Dictionary) {
						if (cosDict.HasModifications) {
							return cosDict.HasModifications;
						}
					}
					else {
						PdfCosArray cosArray = m_Array[i] as PdfCosArray;
						if (cosArray != null) {
							if (cosArray.HasModifications) {
								return cosArray.HasModifications;
							}
						}
					}
				}
				return false;
			}

			set {
				m_HasModifications = value;
			}
		}

		/// <summary>
		/// Resets this array and every nested array or dictionary to the given modification state.
		/// The window check stops the walk from visiting the same object twice in one pass.
		/// </summary>
		internal void Allocate(bool hasModifications, int modificationWindow)
		{
			if (m_ModificationWindow == modificationWindow) {
				return;
			}
			m_HasModifications = hasModifications;
			m_ModificationWindow = modificationWindow;
			for (int i = 0; i < m_Array.Count; ++i) {
				PdfCosDictionary cosDict = m_Array[i] as PdfCosDictionary;
				if (cosDict != null) {
					cosDict.Allocate(hasModifications, modificationWindow);
				}
				else {
					PdfCosArray cosArray = m_Array[i] as PdfCosArray;
					if (cosArray != null) {
						cosArray.Allocate(hasModifications, modificationWindow);
					}
				}
			}
		}

		/// <summary>
		/// Gets the count of array items.
		/// </summary>
		public int Length
		{
			get {
				return m_Array.Count;
			}
		}

		/// <summary>
		/// Gets the item from the array.
		/// </summary>
		/// <param name="index">Zero-based index of the item in the array.</param>
		/// <value>PdfCosObject item from the array.</value>
		public PdfCosObject this[int index] {
			get {
				if (index < 0 || index >= m_Array.Count) {
					throw new ArgumentOutOfRangeException("index");
				}

				return m_Array[index];
			}

			set {
				if (index < 0 || index >= m_Array.Count) {
					throw new ArgumentOutOfRangeException("index");
				}

				// Assigning the array to its own slot is ignored, which keeps an array from
				// containing itself.
				if (this != value) {
					m_Array[index] = value;
					m_HasModifications = true;
				}
			}
		}

		/// <summary>
		/// Adds the PdfCosObject item to the end of the array.
		/// </summary>
		/// <param name="item">The item to add to the end of array.</param>
		public void Add(PdfCosObject item)
		{
			if (item == null) {
				throw new ArgumentNullException("item", "ERROR: arguments can't be null");
			}

			// Adding the array to itself is silently ignored rather than raising an error.
			if (this != item) {
				m_Array.Add(item);
				m_HasModifications = true;
			}
		}

		/// <summary>
		/// Adds array items to the end of the current array.
		/// </summary>
		/// <param name="array">Items to append.</param>
		public void AddRange(PdfCosArray array)
		{
			if (array == null) {
				throw new ArgumentNullException("array", "ERROR: arguments can't be null");
			}

			for (int i = 0, count = array.Length; i < count; ++i) {
				Add(array[i]);
			}
			// Marks the array modified even when the source array is empty.
			m_HasModifications = true;
		}

		/// <summary>
		/// Insert the PdfCosObject item to the position in the array.
		/// </summary>
		/// <param name="index">Position in the array to insert PdfCosObject</param>
		/// <param name="item">PdfCosObject to insert.</param>
		public void Insert(int index, PdfCosObject item)
		{
			if (item == null) {
				throw new ArgumentNullException("item", "ERROR: arguments can't be null");
			}
			if (this != item) {
				// The index is not checked here; List.Insert throws ArgumentOutOfRangeException
				// outside 0..Count.
				m_Array.Insert(index, item);
				m_HasModifications = true;
			}
		}

		/// <summary>
		/// Clears the array.
		/// </summary>
		public void Clear()
		{
			// Marks the array modified.
			m_Array.Clear();
			m_HasModifications = true;
		}

		/// <summary>
		/// Removes the item at the specified position.
		/// </summary>
		/// <param name="index">Position in the array to remove item.</param>
		public void RemoveAt(int index)
		{
			if (index < 0 || index >= m_Array.Count) {
				throw new ArgumentOutOfRangeException("index");
			}

			m_Array.RemoveAt(index);
			m_HasModifications = true;
		}

		/// <summary>
		/// Removes a spesific PdfCosObject.
		/// </summary>
		/// <param name="obj">The PdfCosObject instance to remove.</param>
		public void Remove(PdfCosObject obj)
		{
			m_Array.Remove(obj);
			// Marks the array modified even when the object was not found.
			m_HasModifications = true;
		}

		/// <summary>
		/// Gets the index of the specified PdfCosObject.
		/// </summary>
		/// <param name="obj">PdfCosObject instance to find.</param>
		/// <returns>Index of specified object.</returns>
		public int IndexOf(PdfCosObject obj)
		{
			return m_Array.IndexOf(obj);
		}

		internal PdfCosObject GetCosItem(int index)
		{
			if (index < 0 || index >= m_Array.Count) {
				throw new ArgumentOutOfRangeException("index");
			}

			return m_Array[index];
		}

		/// <summary>
		/// Gets the item as double value.
		/// </summary>
		/// <param name="index">The item's index.</param>
		/// <returns>Array item as double value.</returns>
		public double GetElementAsNumber(int index)
		{
			// Anything that is not a number, including PdfCosNull, reads as 0.0; an out-of-range
			// index still throws.
			PdfCosNumber item = GetCosItem(index) as PdfCosNumber;
			if (item == null) {
				return 0.0;
			}
			else {
				return item.Value;
			}
		}

		internal int GetElementAsInt32(int index)
		{
			PdfCosNumber item = GetCosItem(index) as PdfCosNumber;
			if (item == null) {
				return 0;
			}
			else {
				// The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
				return (int)item.Value;
			}
		}

		/// <summary>
		/// Gets the item as string.
		/// </summary>
		/// <param name="index">The item's index.</param>
		/// <returns>Array item as string.</returns>
		public string GetElementAsString(int index)
		{
			PdfCosObject item = GetCosItem(index);
			if (item != null) {
				return item.ToString();
			}
			else {
				return null;
			}
		}

		/// <summary>
		/// Gets the item as bool.
		/// </summary>
		/// <param name="index">The item's index.</param>
		/// <returns>Array item as bool.</returns>
		public bool GetElementAsBool(int index)
		{
			PdfCosBoolean item = GetCosItem(index) as PdfCosBoolean;
			if (item == null) {
				return false;
			}
			else {
				return item.Value;
			}
		}

		/// <summary>
		/// Sets the item at the specified position.
		/// </summary>
		/// <param name="index">The position within the array.</param>
		/// <param name="obj">The item to set.</param>
		/// <param name="flag">Additional option.</param>
		internal void SetElement(int index, PdfCosObject obj, bool flag)
		{
			if (obj == null) {
				throw new ArgumentNullException("obj", "ERROR: arguments can't be null");
			}
			if (index < m_Array.Count) {
				this[index] = obj;
				return;
			}

			if (index == m_Array.Count) {
				Add(obj);
				return;
			}

			// Pads the gap with PdfCosNull. For example, with Count 2 and index 4, three nulls are
			// added at 2, 3 and 4, then slot 4 is replaced.
			for (int i = m_Array.Count; i <= index; ++i) {
				Add(PdfCosNull.Value);
			}
			this[index] = obj;
		}

		internal int[] GetElementsAsInt32()
		{
			int[] buffer = new int[m_Array.Count];
			// Non-numeric items stay 0 in the result, so the output always has one entry per item.
			for (int i = 0; i < buffer.Length; ++i) {
				PdfCosNumber number = m_Array[i] as PdfCosNumber;
				if (number != null) {
					buffer[i] = (int)number.Value;
				}
			}
			return buffer;
		}

		internal double[] GetElementsAsDouble()
		{
			double[] buffer = new double[m_Array.Count];
			for (int i = 0; i < buffer.Length; ++i) {
				PdfCosNumber number = m_Array[i] as PdfCosNumber;
				if (number != null) {
					buffer[i] = number.Value;
				}
			}
			return buffer;
		}

		internal override void PerformUpdateWriteToFile(PdfWriter writer, long objectNumber)
		{
			InternalWrite(writer, objectNumber);
		}

		internal void InternalWrite(PdfWriter writer, long objectNumber)
		{
			StreamWriterHelper.WriteString(writer.FileStream, ApplicationStrings.ArrayBegin);

			for (int i = 0; i < m_Array.Count; ++i) {
				IPdfWriterResolvable resolvable = m_Array[i] as IPdfWriterResolvable;

				// An item that is written as its own indirect object is written here as a
				// reference by number. Other items are written inline and separated by spaces.
				if (resolvable != null) {
					StreamWriterHelper.WriteNumbers(writer.FileStream, new long[] { resolvable.Number });
					StreamWriterHelper.WriteString(writer.FileStream, ApplicationStrings.ReferenceEnd);
				}
				else {
					m_Array[i].PerformUpdateWriteToFile(writer, objectNumber);
					StreamWriterHelper.WriteString(writer.FileStream, ApplicationStrings.Space);
				}
			}

			StreamWriterHelper.WriteString(writer.FileStream, ApplicationStrings.ArrayEnd);
		}

		internal override void PerformCallback()
		{
			for (int i = 0; i < m_Array.Count; ++i) {
				m_Array[i].PerformCallback();
			}
			// The items are released after their callbacks run, so the array is empty afterwards.
			m_Array.Clear();
		}

		internal override PdfCosObject Clone()
		{
			// A deep copy made through Add, so the new array is modified, and a null item would
			// throw here.
			PdfCosArray destArray = new PdfCosArray();
			for (int i = 0; i < m_Array.Count; ++i) {
				destArray.Add(m_Array[i].Clone());
			}
			return destArray;
		}

		/// <summary>
		/// Check the two objects to be same.
		/// </summary>
		/// <param name="objectToMatch">Object to match with current object instance.</param>
		/// <returns>Trun in case if objects are same, flase otherwise.</returns>
		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosArray array = objectToMatch as PdfCosArray;
			if (array == null) {
				return false;
			}
			if (array.Length != Length) {
				return false;
			}
			for (int i = 0; i < Length; ++i) {
				PdfCosObject cosObject = array.GetCosItem(i);
				if (!GetCosItem(i).IsLogicalMatch(cosObject)) {
					return false;
				}
			}
			return true;
		}

		internal PdfCosArrayContainer ConvertToCosArrayContainer()
		{
			// The container shares this array's item list. It starts clean, so it is written only
			// when it is changed later or when the save rules require it.
			PdfCosArrayContainer newContainer = new PdfCosArrayContainer(m_Array);
			newContainer.HasModifications = false;
			return newContainer;
		}

		/// <summary>
		/// Returns instance information.
		/// </summary>
		/// <returns>Returns instance information.</returns>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append(ApplicationStrings.ArrayBegin);
			for (int i = 0; i < m_Array.Count; ++i) {
				PdfCosDictionaryContainer container = m_Array[i] as PdfCosDictionaryContainer;
				if (container != null) {
					builder.AppendFormat(CultureInfo.InvariantCulture, ApplicationStrings.ContainerReference,
						container.ObjectNumber != 0 ? container.ObjectNumber : container.LoadedObjectNumber);
				}
				else {
					builder.AppendFormat(CultureInfo.InvariantCulture, ApplicationStrings.ItemWithDelimiter, m_Array[i].ToString());
				}
			}
			builder.Append(ApplicationStrings.ArrayEnd);
			return builder.ToString();
		}
	}

	/// <summary>
	/// Represents PdfCosArray container.
	/// Container is used to write array to file as indirect object.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfCosArrayContainer : PdfCosArray, IPdfWriterResolvable
	{
		long m_Number;
		long m_SequenceNumber;
		long m_LoadedObjectNumber;
		long m_OriginalObjectNumber;
		long m_FileOffset;

		internal PdfCosArrayContainer(List<PdfCosObject> objects)
			: base(objects)
		{
		}

		/// <summary>
		/// Gets the ObjectNumber.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public long Number
		{
			get {
				return m_Number;
			}
			// The public setter does nothing; numbers are set through ObjectNumber or during
			// numbering.
			set {
			}
		}

		internal long ObjectNumber
		{
			get {
				return m_Number;
			}
			set {
				m_Number = value;
			}
		}

		/// <summary>
		/// Gets the SequenceNumber.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public long SequenceNumber
		{
			get {
				return m_SequenceNumber;
			}
			internal set {
				m_SequenceNumber = value;
			}
		}

		internal long LoadedObjectNumber
		{
			get {
				return m_LoadedObjectNumber;
			}
			set {
				m_LoadedObjectNumber = value;
			}
		}

		/// <summary>
		/// Gets the original object number read from original pdf file.
		/// It will be used to check if the object was really modified and mapping of resources.
		/// </summary>
		public long OriginalObjectNumber
		{
			get {
				return m_OriginalObjectNumber;
			}
			internal set {
				m_OriginalObjectNumber = value;
			}
		}

		/// <summary>
		/// Gets the file offset.
		/// </summary>
		public long FileOffset
		{
			get {
				return m_FileOffset;
			}
			internal set {
				m_FileOffset = value;
			}
		}

		/// <summary>
		/// Each field holds the SaveId of the last save in which a step ran, so a step runs at most
		/// once per save.
		/// </summary>
		protected int processContextID;
		protected int setObjectNumberContextID;
		protected int saveContextID;

		#region IPdfWriterResolvable Members

		[EditorBrowsable(EditorBrowsableState.Never)]
		public long AssignObjectNumber(object saveContext, long objectNumber)
		{
			return PerformUpdateAssignNumbers(saveContext as PdfWriter, objectNumber);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
		{
			PdfWriter writer = saveContext as PdfWriter;
			setObjectNumberContextID = writer.SaveId;
			m_Number = objectNumber;
			return objectNumber + 1;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ProcessObject(object saveContext)
		{
			PdfWriter writer = saveContext as PdfWriter;
			// Returns true only on the first call in a given save.
			bool process = processContextID != writer.SaveId;
			processContextID = writer.SaveId;
			return process;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Write(object saveContext, long objectNumber)
		{
			PerformUpdateWriteToFile(saveContext as PdfWriter, objectNumber);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteNoCheck(object saveContextObj, long objectNumber)
		{
			PdfWriter writer = saveContextObj as PdfWriter;
			saveContextID = writer.SaveId;
			// The byte offset is recorded before the number is written, so the cross-reference
			// entry points at the start of "N ... obj".
			writer.IndirectReferencesOffsets[m_Number] = writer.FileStream.Position;
			StreamWriterHelper.WriteNumbers(writer.FileStream, new long[] { m_Number });
			writer.FileStream.Write(PdfCosObject.ObjBeginBytes, 0, PdfCosObject.ObjBeginBytesLength);
			base.PerformUpdateWriteToFile(writer, m_Number);
			writer.FileStream.Write(PdfCosObject.EndObjBytes, 0, PdfCosObject.EndObjBytesLength);
		}

		#endregion

		internal virtual long PerformUpdateAssignNumbers(PdfWriter pdfWriter, long objectNumber)
		{
			if (pdfWriter.SaveId != setObjectNumberContextID) {
				setObjectNumberContextID = pdfWriter.SaveId;
				// An incremental update always takes the next free number. A full save keeps the
				// loaded number when there is one, and consumes a fresh number only for an object
				// that was never loaded.
				if (pdfWriter.IsFullSaveMode == false) {//Update operation
					m_Number = objectNumber;
					objectNumber++;
				}
				else {//SaveAs operation
					if (LoadedObjectNumber == 0) {
						m_Number = objectNumber;
						objectNumber++;
					}
					else {
						m_Number = LoadedObjectNumber;
					}
				}
			}
			return objectNumber;
		}

		internal override void PerformUpdateWriteToFile(PdfWriter writer, long objectNumber)
		{
			// Written when it changed, when the save is incremental, or when its number was
			// remapped. It is written only once per save.
			if (HasModifications == true || writer.IsFullSaveMode == false || LoadedObjectNumber != ObjectNumber) {
				if (writer.SaveId != saveContextID) {
					WriteNoCheck(writer, objectNumber);
				}
			}
		}
	}
}
