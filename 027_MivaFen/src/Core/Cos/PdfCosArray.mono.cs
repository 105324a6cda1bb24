/*
 * Holds an ordered list of PdfCosObject values for an array object, with bounds-checked access,
 * typed readers, and a modified flag that the mutators set. IncreasePackage reports modification
 * recursively through nested arrays and dictionaries, and SplitSymbol pushes a flag down the same
 * tree once per context id. Writing goes through OpenMenuItem into context.SelectTreeNode, and
 * nested DeviceTree elements are written by number rather than inline. PdfCosArrayContainer, built
 * by ResolveToolbox over the same element list, adds object numbers and guards keyed on
 * context.DisposeMethod so numbering and writing each happen once per save context.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using MivaFen.Mono;

namespace MivaFen.Core.Cos
{
	public class PdfCosArray : PdfCosObject
	{
		/// <summary>
		/// Context id of the last SplitSymbol pass; it starts at 0, so on a fresh array a
		/// SplitSymbol call with contextId 0 returns without doing anything.
		/// </summary>
		private int lastContextId;
		private bool isModified;
		private List<PdfCosObject> elements;

		public PdfCosArray()
			: this(new List<PdfCosObject>()) { }

		/// <summary>
		/// Each double becomes a PdfCosNumber in order, e.g. (0, 0, 612, 792) gives four number
		/// elements.
		/// </summary>
		public PdfCosArray(params double[] items)
			: this()
		{
			if (items == null) throw new ArgumentNullException("items");

			for (int i = 0; i < items.Length; i++)
			{
				elements.Add(new PdfCosNumber(items[i]));
			}
		}

		internal PdfCosArray(params PdfCosObject[] items)
			: this()
		{
			if (items == null) throw new ArgumentNullException("items");

			elements.AddRange(items);
		}

		/// <summary>
		/// Keeps the caller's list rather than a copy, so changes made through either side are seen
		/// by both; ResolveToolbox passes this array's own list here. New arrays start marked
		/// modified.
		/// </summary>
		internal PdfCosArray(List<PdfCosObject> items)
		{
			if (items == null) throw new ArgumentNullException("items");

			elements = items;
			isModified = true;
			nodeHandle = PdfCosObjectType.Array;
		}

		internal PdfCosArray(int[] items)
			: this()
		{
			if (items == null) throw new ArgumentNullException("items");

			for (int i = 0; i < items.Length; i++)
			{
				elements.Add(new PdfCosNumber(items[i]));
			}
		}

		internal bool IncreasePackage
		{
			get 
			{
				// Checks its own flag first, then the direct children, which answer through their
				// own IncreasePackage, so the whole tree is covered and the search stops at the
				// first modified child.
				if (this.isModified) return this.isModified;

				int i = 0;
				while (i < this.elements.Count)
				{
					PdfCosDictionary d = this.elements[i] as PdfCosDictionary;
					if (d != null && d.Type == PdfCosObjectType.Dictionary && d.IncreasePackage) return d.IncreasePackage;
					PdfCosArray d1 = this.elements[i] as PdfCosArray;
					if (d1 != null && d1.IncreasePackage) return d1.IncreasePackage;
					i++;
				}
				return false;
			}
			set
			{ 
				// Only this array's flag changes, so after setting false the getter can still
				// return true through a modified child.
				this.isModified = value;
			}
		}

		internal void SplitSymbol(bool modified, int contextId)
		{
			// Returning early for an unchanged context id stops a second visit to an array
			// reachable by more than one path in the same pass.
			if (lastContextId == contextId) return;

			isModified = modified;
			lastContextId = contextId;

			for (int i = 0; i < elements.Count; i++)
			{
				PdfCosDictionary d = elements[i] as PdfCosDictionary;
				if (d != null) d.SplitSymbol(modified, contextId);
				else
				{
					PdfCosArray d1 = elements[i] as PdfCosArray;
					if (d1 != null) d1.SplitSymbol(modified, contextId);
				}
			}
		}

		public int Length
		{
			get { return elements.Count; }
		}

		public PdfCosObject this[int index]
		{
			get
			{
				if (index < 0 || index >= elements.Count) throw new ArgumentOutOfRangeException("index");

				return elements[index];
			}
			set
			{
				if (index < 0 || index >= elements.Count) throw new ArgumentOutOfRangeException("index");

				// Storing the array into itself is silently ignored, which keeps the recursive
				// walks here from looping through a direct self-reference.
				if (object.ReferenceEquals(this, value) == false)
				{
					elements[index] = value;
					isModified = true;
				}
			}
		}

		public void Add(PdfCosObject item)
		{
			if (item == null) throw new ArgumentNullException("item", "Item cannot be null, use PdfCosObject.Null to add null object.");
			// As in the indexer, adding the array to itself is skipped without error and without
			// setting the flag.
			if (object.ReferenceEquals(this, item) == false)
			{
				elements.Add(item);
				isModified = true;
			}
		}

		public void AddRange(PdfCosArray array)
		{
			if (array == null) throw new ArgumentNullException("array", ClientSettings.CloneDirectory(621559));

			// Each element goes through Add, so a null element throws; the flag is set even when
			// the source is empty.
			for (int i = 0; i < array.Length; i++) Add(array[i]);
			isModified = true;
		}

		public void Insert(int index, PdfCosObject item)
		{
			if (item == null) throw new ArgumentNullException("item", "Item cannot be null, use PdfCosObject.Null to add null object.");
			if (object.ReferenceEquals(this, item) == false)
			{
				// List.Insert accepts 0 to Length, where Length appends, and throws
				// ArgumentOutOfRangeException otherwise.
				elements.Insert(index, item);
				isModified = true;
			}
		}

		public void Clear()
		{
			// Like the other mutators this marks the array modified.
			elements.Clear();
			isModified = true;
		}

		public void RemoveAt(int index)
		{
			if (index < 0 || index >= elements.Count) throw new ArgumentOutOfRangeException("index");

			elements.RemoveAt(index);
			isModified = true;
		}

		public void Remove(PdfCosObject obj)
		{
			// The flag is set whether or not obj was found.
			bool result = elements.Remove(obj);
			isModified = true;
		}

		public int IndexOf(PdfCosObject obj)
		{
			return elements.IndexOf(obj);
		}

		internal PdfCosObject DisconnectToolbar(int index)
		{
			// Bounds-checked reader shared by the typed getters and IsLogicalMatch.
			if (index < 0 || index >= elements.Count) throw new ArgumentOutOfRangeException("index");

			return elements[index];
		}

		public double GetElementAsNumber(int index)
		{
			PdfCosNumber num = DisconnectToolbar(index) as PdfCosNumber;

			// A non-number element reads as 0, so 0 cannot tell a stored zero from another type.
			if (num == null) return 0;

			return num.Value;
		}

		internal int HideQueue(int index)
		{
			PdfCosNumber num = DisconnectToolbar(index) as PdfCosNumber;

			if (num == null) return 0;

			// The cast truncates toward zero, e.g. 2.9 gives 2 and -2.9 gives -2.
			return (int)num.Value;
		}

		public string GetElementAsString(int index)
		{
			PdfCosObject obj = DisconnectToolbar(index);

			if (obj == null) return null;

			return obj.ToString();
		}

		public bool GetElementAsBool(int index)
		{
			PdfCosBoolean b = DisconnectToolbar(index) as PdfCosBoolean;

			if (b == null) return false;

			return b.Value;
		}

		internal void ClearControl(int index, PdfCosObject item, bool flag)
		{
			if (item == null) throw new ArgumentNullException("item", "Item cannot be null, use PdfCosObject.Null to add null object.");

			// An index in range overwrites, one equal to Length appends, and a larger one pads
			// first; a negative index fails in the indexer.
			if (index < elements.Count) this[index] = item;
			else if (index == elements.Count) this.Add(item);
			else
			{
				// Pads from Length up to index inclusive, then overwrites the last pad; e.g.
				// Length 2 and index 4 adds entries at 2, 3 and 4, and item replaces the one at 4.
				for (int i = elements.Count; i <= index; i++) this.Add(PdfCosNull.CleanAssembly);
				this[index] = item;
			}
		}

		internal int[] InsertEmulator()
		{
			// Non-number slots stay 0 and numbers are truncated, so the result always has Length
			// entries.
			int[] array = new int[elements.Count];

			for (int i = 0; i < array.Length; i++)
			{
				PdfCosNumber num = elements[i] as PdfCosNumber;
				if (num != null) array[i] = (int)num.Value;
			}

			return array;
		}

		internal double[] UnregisterSymbol()
		{
			double[] array = new double[elements.Count];

			for (int i = 0; i < array.Length; i++)
			{
				PdfCosNumber num = elements[i] as PdfCosNumber;
				if (num != null) array[i] = num.Value;
			}

			return array;
		}

		internal override void OpenMenuItem(FunctionContext context, long objectNumber)
		{
			ChangeComponent(context, objectNumber);
		}

		internal void ChangeComponent(FunctionContext context, long objectNumber)
		{
			BookmarkInvoker.CloneDirectory(context.SelectTreeNode, ClientSettings.CloneDirectory(25028));

			int i = 0;
			while (i < elements.Count)
			{
				// DeviceTree elements are written as their Number plus a fixed string; all others
				// write themselves through OpenMenuItem with the same objectNumber, then a
				// separator string.
				DeviceTree tree = elements[i] as DeviceTree;
				if (tree != null)
				{
					BookmarkInvoker.DeployDatabase(context.SelectTreeNode, new long[] { tree.Number });
					BookmarkInvoker.CloneDirectory(context.SelectTreeNode, ClientSettings.CloneDirectory(621602));
				}
				else
				{
					elements[i].OpenMenuItem(context, objectNumber);
					BookmarkInvoker.CloneDirectory(context.SelectTreeNode, ClientSettings.CloneDirectory(18831));
				}
				i++;
			}

			BookmarkInvoker.CloneDirectory(context.SelectTreeNode, ClientSettings.CloneDirectory(73278));
		}

		internal override void HideGroup()
		{
			// Children release first, then the list is emptied; a container from ResolveToolbox
			// shares this list and is emptied too.
			for (int i = 0; i < elements.Count; i++) elements[i].HideGroup();

			elements.Clear();
		}

		internal override PdfCosObject ResolveDisk()
		{
			PdfCosArray result = new PdfCosArray();

			// Deep copy through each child's ResolveDisk; the new array ends up modified because
			// it is filled with Add.
			for (int i = 0; i < elements.Count; i++) result.Add(elements[i].ResolveDisk());

			return result;
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosArray other = objectToMatch as PdfCosArray;
			if (other == null) return false;
			// Elements are compared pairwise by position, so order matters and two empty arrays
			// match.
			if (other.Length != this.Length) return false;

			for (int i = 0; i < this.Length; i++)
			{
				PdfCosObject otherItem = other.DisconnectToolbar(i);
				if (this.DisconnectToolbar(i).IsLogicalMatch(otherItem) == false) return false;
			}

			return true;
		}

		internal PdfCosArrayContainer ResolveToolbox()
		{
			// The constructor marks the container modified and the initializer clears it, so it
			// starts unmodified while sharing this array's elements.
			return new PdfCosArrayContainer(elements) { IncreasePackage = false };
		}

		public override string ToString()
		{	
			StringBuilder sb = new StringBuilder();

			sb.Append(ClientSettings.CloneDirectory(25028));

			for (int i = 0; i < elements.Count; i++)
			{
				PdfCosDictionaryContainer o = elements[i] as PdfCosDictionaryContainer;
				// PdfCosDictionaryContainer elements print with their CopyTreeNode, or
				// PublishMenuItem when CopyTreeNode is 0; other elements print their own text plus
				// a space.
				if (o != null) sb.AppendFormat(CultureInfo.InvariantCulture, ClientSettings.CloneDirectory(621611), o.CopyTreeNode == 0 ? o.PublishMenuItem : o.CopyTreeNode);
				else sb.AppendFormat(CultureInfo.InvariantCulture, "{0} ", elements[i].ToString());
			}

			sb.Append(ClientSettings.CloneDirectory(73278));

			return sb.ToString();
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfCosArrayContainer : PdfCosArray, DeviceTree
	{
		private long objectNumber;
		private long sequenceNumber;
		/// <summary>
		/// Number from an earlier save, reused by AddWindow when context.ReplaceGroup is set.
		/// </summary>
		private long previousObjectNumber;
		private long originalObjectNumber;
		private long fileOffset;

		/// <summary>
		/// Each id holds the context.DisposeMethod of the last context that ran the matching step,
		/// so each step runs once per context.
		/// </summary>
		protected int processContextID;
		protected int setObjectNumberContextID;
		protected int saveContextID;

		internal PdfCosArrayContainer(List<PdfCosObject> items)
			: base(items) { }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public long Number
		{
			get { return objectNumber; }
			// The field changes only through CopyTreeNode, AssignObjectNumberNoCheck and
			// AddWindow.
			set { } // do nothing
		}

		internal long CopyTreeNode
		{
			get { return objectNumber; }
			set { objectNumber = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public long SequenceNumber
		{
			get { return sequenceNumber; }
			internal set { sequenceNumber = value; }
		}

		internal long PublishMenuItem
		{
			get { return previousObjectNumber; }
			set { previousObjectNumber = value; }
		}

		public long OriginalObjectNumber
		{
			get { return this.originalObjectNumber; }
			internal set { this.originalObjectNumber = value; }
		}

		public long FileOffset
		{
			get { return this.fileOffset; }
			internal set { this.fileOffset = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public long AssignObjectNumber(object saveContext, long objectNumber)
		{
			return AddWindow(saveContext as FunctionContext, objectNumber);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
		{
			setObjectNumberContextID = (saveContext as FunctionContext).DisposeMethod;
			this.objectNumber = objectNumber;
			// The increment applies to the parameter, not the field: passing 7 stores 7 and
			// returns 8 as the next free number.
			return ++objectNumber;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ProcessObject(object saveContext)
		{
			FunctionContext context = saveContext as FunctionContext;
			// True on the first call for a context, false on repeats; e.g. DisposeMethod 5 twice
			// gives true, then false.
			bool changed = (processContextID != context.DisposeMethod);
			processContextID = context.DisposeMethod;
			return changed;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Write(object saveContext, long objectNumber)
		{
			OpenMenuItem(saveContext as FunctionContext, objectNumber);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteNoCheck(object saveContextObj, long objectNumber)
		{
			FunctionContext context = saveContextObj as FunctionContext;
			saveContextID = context.DisposeMethod;

			// The position is recorded before anything is written, so it marks where this object's
			// output begins.
			context.DeleteNode[this.objectNumber] = context.SelectTreeNode.Position;
			BookmarkInvoker.DeployDatabase(context.SelectTreeNode, new long[] { this.objectNumber });
			context.SelectTreeNode.Write(PdfCosObject.keywordsInitialized, 0, PdfCosObject.firstManager);
			base.OpenMenuItem(context, this.objectNumber);
			context.SelectTreeNode.Write(PdfCosObject.sessionMap, 0, PdfCosObject.parentFilter);
		}

		internal virtual long AddWindow(FunctionContext context, long nextObjectNumber)
		{
			// Only the first call per context assigns a number; later calls return
			// nextObjectNumber unchanged.
			if (context.DisposeMethod != setObjectNumberContextID)
			{
				setObjectNumberContextID = context.DisposeMethod;
				// Fresh numbering, or a replace save with no earlier number, consumes
				// nextObjectNumber; e.g. next 10 without ReplaceGroup gives 10 and returns 11,
				// while ReplaceGroup with previous 4 gives 4 and returns 10.
				if (context.ReplaceGroup == false)
				{
					this.objectNumber = nextObjectNumber;
					++nextObjectNumber;
				}
				else if (this.previousObjectNumber == 0)
				{
					this.objectNumber = nextObjectNumber;
					++nextObjectNumber;
				}
				else this.objectNumber = this.previousObjectNumber;
			}
			return nextObjectNumber;
		}

		internal override void OpenMenuItem(FunctionContext context, long objectNumber)
		{
			// Writes when modified, outside a replace save, or when the number changed;
			// saveContextID limits it to once per context, and the passed objectNumber is ignored
			// in favour of this object's own.
			if (this.IncreasePackage || (context.ReplaceGroup == false || this.PublishMenuItem != this.CopyTreeNode))
			{
				if (context.DisposeMethod != saveContextID) WriteNoCheck(context, objectNumber);
			}
		}
	}
}
