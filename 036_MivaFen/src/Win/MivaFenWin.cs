/*
 * Maintains a PDF number tree that maps integer keys to COS objects, and defines the COS array,
 * array container, string collection and boolean types it builds on. StoreManager works with two
 * root shapes: a flat root that holds Nums itself, or a root whose Kids lead down through Limits
 * ranges to a leaf holding sorted key/value pairs. PdfCosArray keeps an element list and a
 * modified flag, and its getter also derives that flag from nested arrays and dictionaries;
 * UnregisterProcess resets it recursively under a mark. PdfCosArrayContainer adds object numbering
 * and indirect writing, each done once per save context by comparing stored IDs with the context's
 * SelectDisk. Nested containers are written as references built from their Number, so numbering
 * has to happen before writing.
 */
namespace MivaFen.Win
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	// <summary>
	// PDF數字樹管理類別。
	// 依整數鍵新增、移除及查找數字樹的項目。
	// </summary>
	internal class StoreManager
	{
		/// <summary>
		/// Root of the tree. Every public method first checks it for Nums to tell a flat root from
		/// one with Kids.
		/// </summary>
		private PdfCosDictionary root;

		// <summary>
		// 初始化<see cref="T:MivaFen.Win.StoreManager"/>類別的新執行個體，並建立空的數字樹。
		// </summary>
		internal StoreManager()
		{
			// The default tree is a root with Kids and one leaf holding an empty Nums and Limits
			// [0, 0]. Because the starting limits include 0, a first insert of key 5 widens them
			// only to [0, 5], while key -3 would make them [-3, 0].
			PdfCosDictionaryContainer leaf = new PdfCosDictionaryContainer();
			leaf[PdfNames.Nums] = new PdfCosArray();
			PdfCosArray limits = new PdfCosArray();
			limits.Add(new PdfCosNumber(0d));
			limits.Add(new PdfCosNumber(0d));
			leaf[PdfNames.Limits] = limits;
			PdfCosArray kids = new PdfCosArray();
			kids.Add(leaf);
			root = new PdfCosDictionaryContainer();
			root[PdfNames.Kids] = kids;
		}

		// <summary>
		// 以現有的數字樹根字典初始化<see cref="T:MivaFen.Win.StoreManager"/>類別的新執行個體。
		// </summary>
		// <param name="root">數字樹的根字典。</param>
		internal StoreManager(PdfCosDictionary root)
		{
			// The dictionary is kept by reference, so edits made through this manager change it in
			// place.
			this.root = root;
		}

		// <summary>
		// 取得數字樹的根字典。
		// </summary>
		internal PdfCosDictionary ConnectActivity
		{
			get
			{
				// Returns the live root, so callers see later inserts and removals.
				return root;
			}
		}

		// <summary>
		// 將指定鍵與值加入數字樹。
		// </summary>
		// <param name="key">鍵。</param>
		// <param name="value">值。</param>
		internal void RegisterClient(int key, PdfCosObject value)
		{
			// A root that carries Nums is a single-level tree: the entry goes straight into its
			// array and no Limits are touched.
			if (root[PdfNames.Nums] != null)
			{
				InsertEntry(root[PdfNames.Nums] as PdfCosArray, key, value);
				return;
			}

			PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;
			// The path runs from a top-level kid down to a node without Kids. Its last element is
			// the leaf that receives the pair.
			System.Collections.Generic.List<PdfCosDictionary> path = CollectInsertPath(kids, key);
			// Limits on every node of the path are widened before the insert, so lookups, which
			// require lower <= key <= upper, can reach the new key.
			UpdateLimits(path, key);
			PdfCosDictionary leaf = path[path.Count - 1];
			PdfCosArray nums = leaf[PdfNames.Nums] as PdfCosArray;
			// A leaf reached without a Nums array gets a new empty one.
			if (nums == null)
			{
				nums = new PdfCosArray();
				leaf[PdfNames.Nums] = nums;
			}
			InsertEntry(nums, key, value);
		}

		// <summary>
		// 從數字樹移除指定鍵的項目。
		// </summary>
		// <param name="key">鍵。</param>
		internal void OrderDockingPane(int key)
		{
			// For a flat root, the entry is removed from its own Nums; a missing key leaves the
			// array unchanged.
			if (root[PdfNames.Nums] != null)
			{
				RemoveEntry(root[PdfNames.Nums] as PdfCosArray, key);
				return;
			}

			PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;
			// Lookup follows only nodes whose Limits contain the key, and the path ends in null
			// when no node matches, which the test below turns into a no-op. Limits are not
			// narrowed after a removal.
			System.Collections.Generic.List<PdfCosDictionary> path = CollectLookupPath(kids, key);
			PdfCosDictionary leaf = path[path.Count - 1];
			if (leaf != null)
			{
				PdfCosArray nums = leaf[PdfNames.Nums] as PdfCosArray;
				RemoveEntry(nums, key);
			}
		}

		// <summary>
		// 取得數字樹中指定鍵的值。
		// </summary>
		// <param name="key">鍵。</param>
		// <returns>對應的值；找不到時為null。</returns>
		internal PdfCosObject SelectSolution(int key)
		{
			// Stays null when the key is absent from the flat Nums or when the lookup path ends in
			// null.
			PdfCosObject result = null;
			if (root[PdfNames.Nums] != null)
			{
				result = FindEntry(root[PdfNames.Nums] as PdfCosArray, key);
			}
			else
			{
				PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;
				System.Collections.Generic.List<PdfCosDictionary> path = CollectLookupPath(kids, key);
				PdfCosDictionary leaf = path[path.Count - 1];
				if (leaf != null)
				{
					PdfCosArray nums = leaf[PdfNames.Nums] as PdfCosArray;
					result = FindEntry(nums, key);
				}
			}
			return result;
		}

		/// <summary>
		/// Keeps Nums as alternating key, value pairs sorted by key. Every even-index element must
		/// be a PdfCosNumber. The scan stops at the first key greater than the new one, so the new
		/// pair lands after any equal keys. For [1, a, 5, b], key 3 stops at i = 2 and gives [1, a,
		/// 3, v, 5, b]; key 5 runs to the end and gives [1, a, 5, b, 5, v].
		/// </summary>
		private void InsertEntry(PdfCosArray nums, int key, PdfCosObject value)
		{
			int i = 0;
			for (; i < nums.Length; i += 2)
			{
				if ((nums[i] as PdfCosNumber).Value > key)
				{
					break;
				}
			}
			nums.Insert(i, new PdfCosNumber(key));
			nums.Insert(i + 1, value);
		}

		/// <summary>
		/// Only the first pair with an equal key is removed, so of two duplicates one survives a
		/// single removal.
		/// </summary>
		private void RemoveEntry(PdfCosArray nums, int key)
		{
			for (int i = 0; i < nums.Length; i += 2)
			{
				if ((nums[i] as PdfCosNumber).Value == key)
				{
					// The value at i + 1 is removed first, so index i still points at the key for
					// the second removal.
					nums.RemoveAt(i + 1);
					nums.RemoveAt(i);
					return;
				}
			}
		}

		/// <summary>
		/// Returns the value of the first pair whose key equals key, or null. With duplicate keys
		/// the earliest pair wins.
		/// </summary>
		private PdfCosObject FindEntry(PdfCosArray nums, int key)
		{
			PdfCosObject result = null;
			for (int i = 0; i < nums.Length; i += 2)
			{
				if ((nums[i] as PdfCosNumber).Value == key)
				{
					result = nums[i + 1];
					break;
				}
			}
			return result;
		}

		private System.Collections.Generic.List<PdfCosDictionary> CollectInsertPath(PdfCosArray kids, int key)
		{
			System.Collections.Generic.List<PdfCosDictionary> path = new System.Collections.Generic.List<PdfCosDictionary>();
			CollectInsertPath(kids, key, path);
			return path;
		}

		/// <summary>
		/// At each level, the first kid whose upper limit is at least the key is chosen; if none
		/// qualifies, the last kid is taken. The lower limit is not checked. Recursion stops at a
		/// node without Kids. With kids [1, 10] and [20, 30], key 15 goes to the second kid, key 40
		/// also goes to the second, and key 5 goes to the first.
		/// </summary>
		private void CollectInsertPath(PdfCosArray kids, int key, System.Collections.Generic.List<PdfCosDictionary> path)
		{
			for (int i = 0; i < kids.Length; i++)
			{
				PdfCosDictionary selected = null;
				PdfCosDictionary node = kids[i] as PdfCosDictionary;
				PdfCosArray limits = node[PdfNames.Limits] as PdfCosArray;
				int upper = (int)(limits[1] as PdfCosNumber).Value;
				if (key <= upper)
				{
					selected = node;
				}
				else if (i == kids.Length - 1)
				{
					selected = node;
				}

				if (selected != null)
				{
					path.Add(selected);
					PdfCosArray childKids = selected[PdfNames.Kids] as PdfCosArray;
					if (childKids != null)
					{
						CollectInsertPath(childKids, key, path);
					}
					// Only one kid per level is followed; the loop ends as soon as one is added.
					return;
				}
			}
		}

		/// <summary>
		/// Each Limits array holds [lower, upper]. The numbers are changed in place, and the array
		/// is flagged so that QuoteDeployment reports the change. With [3, 9], key 12 raises only
		/// upper to 12, and key 1 lowers only lower to 1.
		/// </summary>
		private void UpdateLimits(System.Collections.Generic.List<PdfCosDictionary> path, int key)
		{
			for (int i = 0; i < path.Count; i++)
			{
				PdfCosArray limits = path[i][PdfNames.Limits] as PdfCosArray;
				int lower = (int)(limits[0] as PdfCosNumber).Value;
				int upper = (int)(limits[1] as PdfCosNumber).Value;
				if (key < lower)
				{
					(limits[0] as PdfCosNumber).Value = key;
					limits.QuoteDeployment = true;
				}
				if (key > upper)
				{
					(limits[1] as PdfCosNumber).Value = key;
					limits.QuoteDeployment = true;
				}
			}
		}

		private System.Collections.Generic.List<PdfCosDictionary> CollectLookupPath(PdfCosArray kids, int key)
		{
			System.Collections.Generic.List<PdfCosDictionary> path = new System.Collections.Generic.List<PdfCosDictionary>();
			CollectLookupPath(kids, key, path);
			return path;
		}

		/// <summary>
		/// Follows the first kid whose range contains the key. A null is appended when a level has
		/// no match, including a deeper level under a matched node, so the last element is null
		/// exactly when the descent failed. With kids [1, 10] and [20, 30], key 15 gives [null],
		/// and key 25 gives the second kid followed by its matching descendants.
		/// </summary>
		private void CollectLookupPath(PdfCosArray kids, int key, System.Collections.Generic.List<PdfCosDictionary> path)
		{
			bool found = false;
			for (int i = 0; i < kids.Length; i++)
			{
				PdfCosDictionary node = kids[i] as PdfCosDictionary;
				PdfCosArray limits = node[PdfNames.Limits] as PdfCosArray;
				int lower = (int)(limits[0] as PdfCosNumber).Value;
				int upper = (int)(limits[1] as PdfCosNumber).Value;
				if (key >= lower && key <= upper)
				{
					path.Add(node);
					PdfCosArray childKids = node[PdfNames.Kids] as PdfCosArray;
					if (childKids != null)
					{
						CollectLookupPath(childKids, key, path);
					}
					found = true;
					break;
				}
			}

			if (!found)
			{
				path.Add(null);
			}
		}
	}
}

namespace MivaFen.Core.Cos
{
	using MivaFen.Win;
	using System.Text;

	// <summary>
	// 與PDF COS陣列保持同步的字串集合。
	// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class PdfStringCollection : System.Collections.ObjectModel.Collection<string>
	{
		/// <summary>
		/// COS array that mirrors the string list index for index; each override below changes
		/// both.
		/// </summary>
		private PdfCosArray array;

		// <summary>
		// 初始化<see cref="T:MivaFen.Core.Cos.PdfStringCollection"/>類別的新執行個體。
		// </summary>
		public PdfStringCollection()
		{
			array = new PdfCosArray();
		}

		// <summary>
		// 初始化<see cref="T:MivaFen.Core.Cos.PdfStringCollection"/>類別的新執行個體。
		// </summary>
		// <param name="array">相關的PDF COS陣列。</param>
		internal PdfStringCollection(PdfCosArray array)
		{
			// The array is kept by reference and read in through base.InsertItem, so the override
			// does not also insert each string into the array. Elements that are not PdfCosString
			// become null entries, which keeps the indexes aligned.
			this.array = array;

			for (int i = 0; i < array.Length; i++)
			{
				PdfCosString pdfCosString = array[i] as PdfCosString;

				if (pdfCosString != null)
					base.InsertItem(i, pdfCosString.Value);
				else
					base.InsertItem(i, null);
			}
		}

		// <summary>
		// 取得相關的PDF COS物件。
		// </summary>
		internal PdfCosObject ConnectActivity
		{
			get
			{
				// Returns the mirrored array itself, so it reflects every later change to the
				// collection.
				return array;
			}
		}

		// <summary>
		// 插入一個項目到<see cref="T:MivaFen.Core.Cos.PdfStringCollection"/>集合。
		// </summary>
		// <param name="index">索引。</param>
		// <param name="newItem">新物件。</param>
		protected override void InsertItem(int index, string newItem)
		{
			// The base call runs first, so an index that Collection<string> rejects throws before
			// the array is touched.
			base.InsertItem(index, newItem);

			PdfCosObject item;
			// A null string is stored as the shared PdfCosNull.OrderStream object, and a non-null
			// one as a new PdfCosString.
			if (newItem == null)
				item = PdfCosNull.OrderStream;
			else
				item = new PdfCosString(newItem);

			array.Insert(index, item);
		}

		// <summary>
		// 設定項目。
		// </summary>
		// <param name="index">索引。</param>
		// <param name="newItem">新物件。</param>
		protected override void SetItem(int index, string newItem)
		{
			base.SetItem(index, newItem);

			PdfCosObject item;
			if (newItem == null)
				item = PdfCosNull.OrderStream;
			else
				item = new PdfCosString(newItem);

			// The replacement goes through the array indexer, which also marks the array modified.
			array[index] = item;
		}

		// <summary>
		// 移除項目。
		// </summary>
		/// <param name="index">索引。</param>
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			// The same index is dropped from the array, which flags it modified.
			array.RemoveAt(index);
		}

		// <summary>
		// 清除項目。
		// </summary>
		protected override void ClearItems()
		{
			// Both sides are emptied together so their indexes stay aligned.
			base.ClearItems();
			array.Clear();
		}
	}

	// <summary>
	// PDF COS陣列類別。
	// 代表PDF COS陣列對象。
	// </summary>
	public class PdfCosArray : PdfCosObject
	{
		/// <summary>
		/// Last mark passed to UnregisterProcess; meeting the same mark again stops the recursive
		/// walk at this array.
		/// </summary>
		private int markId;

		/// <summary>
		/// This array's own flag. It is set by Add, Insert, AddRange, the indexer, RemoveAt,
		/// Remove, Clear and the List constructor, and changed otherwise only through the
		/// QuoteDeployment setter or UnregisterProcess.
		/// </summary>
		private bool isModified;

		/// <summary>
		/// The List constructor stores the caller's list itself, so a container from
		/// AllocateEmulator shares its elements with the source array.
		/// </summary>
		private System.Collections.Generic.List<PdfCosObject> elements;

		// <summary>
		// 初始化一個新的實例<see cref="T:MivaFen.Core.Cos.PdfCosArray"/>沒有參數的類別。
		// </summary>
		public PdfCosArray()
			: this(new System.Collections.Generic.List<PdfCosObject>())
		{
		}

		// <summary>
		// 從指定的數字初始化<see cref="T:MivaFen.Core.Cos.PdfCosArray"/>類別的新執行個體。
		// </summary>
		// <param name="items">項目的陣列的雙重對象。</param>
		// <exception cref="T:System.ArgumentNullException">如果引數為null是異常的<see cref="T:System.ArgumentNullException"/>被拋出。</exception>
		public PdfCosArray(params double[] items)
			: this()
		{
			if (items == null) throw new System.ArgumentNullException(ActivatorEditor.ConnectActivity(538103));

			// Each double becomes a PdfCosNumber; a null array throws before anything is added.
			for (int i = 0; i < items.Length; i++)
				elements.Add(new PdfCosNumber(items[i]));
		}

		// <summary>
		// 初始化<see cref="T:MivaFen.Core.Cos.PdfCosArray"/>類別的新執行個體。
		// </summary>
		// <param name="items">可變長度參數列表相關的PDF COS物件。</param>
		// <exception cref="T:System.ArgumentNullException">如果引數為null是異常的<see cref="T:System.ArgumentNullException"/>被拋出。</exception>
		internal PdfCosArray(params PdfCosObject[] items)
			: this()
		{
			if (items == null) throw new System.ArgumentNullException(ActivatorEditor.ConnectActivity(538103));

			// The items are taken as given, without the null and self checks that Add applies.
			elements.AddRange(items);
		}

		// <summary>
		// 初始化<see cref="T:MivaFen.Core.Cos.PdfCosArray"/>類別的新執行個體。
		// </summary>
		// <param name="items">PDF COS物件列表。</param>
		// <exception cref="T:System.ArgumentNullException">如果引數為null是異常的<see cref="T:System.ArgumentNullException"/>被拋出。</exception>
		internal PdfCosArray(System.Collections.Generic.List<PdfCosObject> items)
		{
			if (items == null) throw new System.ArgumentNullException(ActivatorEditor.ConnectActivity(538103));

			elements = items;
			isModified = true; // assume that array was modified
			// Tags the object with the Array type in versionCache.
			versionCache = PdfCosObjectType.Array;
		}

		// <summary>
		// 從指定的整數初始化<see cref="T:MivaFen.Core.Cos.PdfCosArray"/>類別的新執行個體。
		// </summary>
		// <param name="items">項目的整數陣列。</param>
		// <exception cref="T:System.ArgumentNullException">如果引數為null是異常的<see cref="T:System.ArgumentNullException"/>被拋出。</exception>
		internal PdfCosArray(int[] items)
			: this()
		{
			if (items == null) throw new System.ArgumentNullException(ActivatorEditor.ConnectActivity(538103));

			for (int i = 0; i < items.Length; i++)
				elements.Add(new PdfCosNumber(items[i]));
		}

		// <summary>
		// 取得或設定陣列或其中的物件是否已修改。
		// </summary>
		internal bool QuoteDeployment
		{
			get
			{
				// A set own flag answers at once. Otherwise nested dictionaries, only those whose
				// Type is Dictionary, and nested arrays are asked in order, and the first modified
				// one makes this array report true. The setter changes only this array's flag, so
				// setting false can still read back true.
				if (isModified) return isModified;

				for (int i = 0; i < elements.Count; i++)
				{
					PdfCosDictionary pdfCosDictionary = elements[i] as PdfCosDictionary;
					if (pdfCosDictionary != null)
					{
						if (pdfCosDictionary.Type == PdfCosObjectType.Dictionary)
						{
							if (!pdfCosDictionary.QuoteDeployment) continue;
							return pdfCosDictionary.QuoteDeployment;
						}
					}

					PdfCosArray pdfCosArray = elements[i] as PdfCosArray;
					if (pdfCosArray != null)
					{
						if (pdfCosArray.QuoteDeployment) return pdfCosArray.QuoteDeployment;
					}
				}

				return false;
			}

			set
			{
				isModified = value;
			}
		}

		// <summary>
		// 將物件標記為修改。
		// </summary>
		internal void UnregisterProcess(bool modified, int markToMatch)
		{
			// Returning on an equal mark keeps a repeated element from being walked twice in one
			// pass. A fresh array holds mark 0, so a call with mark 0 returns at once.
			if (markId == markToMatch) return;

			isModified = modified;
			markId = markToMatch;


			// The flag and mark pass to every nested dictionary and array; other element types are
			// left as they are.
			for (int i = 0; i < this.elements.Count; i++)
			{
				PdfCosDictionary pdfCosDictionary = this.elements[i] as PdfCosDictionary;
				if (pdfCosDictionary != null)
				{
					pdfCosDictionary.UnregisterProcess(modified, markToMatch);
					continue;
				}

				PdfCosArray pdfCosArray = this.elements[i] as PdfCosArray;
				if (pdfCosArray != null)
				{
					pdfCosArray.UnregisterProcess(modified, markToMatch);
				}
			}
		}


		// <summary>
		// 取得陣列元素的數目。
		// </summary>
		public int Length
		{
			get { return elements.Count; }
		}

		// <summary>
		// 取得或設定指定索引的陣列元素。
		// </summary>
		// <param name="index">零起始索引的陣列的項目來獲得。</param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">如果索引超出範圍是異常的<see cref="T:System.ArgumentOutOfRangeException"/>被拋出。</exception>
		public PdfCosObject this[int index]
		{
			get
			{
				// The bounds check raises ArgumentOutOfRangeException with this class's own
				// message.
				if (index < 0 || index >= elements.Count)
					throw new System.ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(30521));
				return elements[index];
			}

			set
			{
				if (index < 0 || index >= elements.Count)
					throw new System.ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(30521));
				// When value is this same array, nothing is stored and the flag is left unchanged.
				if (this != value)
				{
					elements[index] = value;
					isModified = true;
				}
			}
		}

		// <summary>
		// 將指定的PDF COS物件加到陣列結尾。
		// </summary>
		// <param name="item">相關的PDF COS物件。</param>
		// <exception cref="T:System.ArgumentNullException">如果引數為null是異常的<see cref="T:System.ArgumentNullException"/>被拋出。</exception>
		public void Add(PdfCosObject item)
		{
			// A null item throws, and adding the array to itself is ignored without error.
			if (item == null) throw new System.ArgumentNullException(ActivatorEditor.ConnectActivity(537964), ActivatorEditor.ConnectActivity(537973));
			if (this != item)
			{
				elements.Add(item);
				isModified = true;
			}
		}

		// <summary>
		// 將指定的<see cref="T:MivaFen.Core.Cos.PdfCosArray"/>的元素加到陣列結尾。
		// </summary>
		// <param name="array">值是追加到陣列中的<see cref="T:MivaFen.Core.Cos.PdfCosArray"/></param>
		/// <exception cref="T:System.ArgumentNullException">陣列不應為空/異常的<see cref="T:System.ArgumentNullException"/>被拋出。</exception>
		public void AddRange(PdfCosArray array)
		{
			if (array == null) throw new System.ArgumentNullException(ActivatorEditor.ConnectActivity(538014), ActivatorEditor.ConnectActivity(538025));
			// Each element goes through Add, so null elements in the source throw. The flag is set
			// even when the source is empty.
			for (int i = 0; i < array.Length; i++)
			{
				this.Add(array[i]);
			}
			isModified = true;
		}

		// <summary>
		// 將PDF COS物件插入到陣列的指定索引。
		// </summary>
		// <param name="index">索引。</param>
		// <param name="item">物件。</param>
		/// <exception cref="T:System.ArgumentNullException">物件不應為空/異常的<see cref="T:System.ArgumentNullException"/>被拋出。</exception>
		public void Insert(int index, PdfCosObject item)
		{
			// Only null is checked here. List.Insert rejects an index above Length, and an index
			// equal to Length appends.
			if (item == null) throw new System.ArgumentNullException(ActivatorEditor.ConnectActivity(537964), ActivatorEditor.ConnectActivity(537973));

			if (this != item)
			{
				elements.Insert(index, item);
				isModified = true;
			}
		}

		// <summary>
		// 清除陣列。
		// </summary>
		public void Clear()
		{
			// Clearing sets the modified flag, like RemoveAt and Remove.
			elements.Clear();
			isModified = true;
		}

		// <summary>
		// 從陣列中刪除指定索引的物件。
		// </summary>
		// <param name="index">索引。</param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">如果索引超出範圍是異常的<see cref="T:System.ArgumentOutOfRangeException"/>被拋出。</exception>
		public void RemoveAt(int index)
		{
			if (index < 0 || index >= elements.Count)
				throw new System.ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(30521));

			elements.RemoveAt(index);
			isModified = true;
		}

		// <summary>
		// 從陣列中刪除指定的物件。
		// </summary>
		// <param name="obj">相關的PDF COS物件。</param>
		public void Remove(PdfCosObject obj)
		{
			bool result = elements.Remove(obj);
			// The flag is set whether or not obj was present.
			isModified = true;
		}

		// <summary>
		// 取得指定物件在陣列中的索引。
		// </summary>
		// <param name="obj">相關的PDF COS物件。</param>
		// <returns>對象的索引。</returns>
		public int IndexOf(PdfCosObject obj)
		{
			// Returns -1 when obj is absent, as List.IndexOf does.
			return elements.IndexOf(obj);
		}

		// <summary>
		// 取得陣列在指定索引的物件。
		// </summary>
		// <param name="index">陣列元素的索引。</param>
		// <returns>相應的PDF COS物件。</returns>
		/// <exception cref="T:System.ArgumentOutOfRangeException">如果索引超出範圍是異常的<see cref="T:System.ArgumentOutOfRangeException"/>被拋出。</exception>
		internal PdfCosObject PrintDialog(int index)
		{
			if (index < 0 || index >= elements.Count)
				throw new System.ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(30521));

			return elements[index];
		}

		// <summary>
		// 取得指定索引的陣列元素的數值。
		// 另見<see cref="P:MivaFen.Core.Cos.PdfCosArray.Item(System.Int32)"/>。
		// </summary>
		// <param name="index">零起始索引的項目獲取。</param>
		// <returns>
		// 如果檢索到的項是不是<see cref="T:MivaFen.Core.Cos.PdfCosNumber"/>返回0。
		// 否則，返回此索引的陣列項目的數值。
		// </returns>
		public double GetElementAsNumber(int index)
		{
			// An out-of-range index still throws through PrintDialog; only a non-number element
			// falls back to 0.
			PdfCosNumber number = this.PrintDialog(index) as PdfCosNumber;
			if (number == null) return 0;
			return number.Value;
		}

		// <summary>
		// 取得指定索引的陣列元素的整數值。
		// </summary>
		// <param name="index">索引。</param>
		// <returns>整數值；項目不是數字時為0。</returns>
		internal int AddReference(int index)
		{
			PdfCosNumber number = this.PrintDialog(index) as PdfCosNumber;
			if (number == null) return 0;
			// The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
			return (int)number.Value;
		}

		/// <summary>
		/// 取得指定索引的陣列元素的字串表示。
		/// 另見<see cref="P:MivaFen.Core.Cos.PdfCosArray.Item(System.Int32)"/>。
		/// </summary>
		/// <param name="index">零起始索引的項目獲取。</param>
		/// <returns>此索引的數組項的字串表示。</returns>
		public string GetElementAsString(int index)
		{
			PdfCosObject obj = this.PrintDialog(index);
			// Null arises only from a null element, which the List and params constructors can
			// store because they bypass Add.
			if (obj != null)
				return obj.ToString();
			return null;
		}

		/// <summary>
		/// 取得指定索引的陣列元素的布林值。
		/// 另見<see cref="P:MivaFen.Core.Cos.PdfCosArray.Item(System.Int32)"/>。
		/// </summary>
		/// <param name="index">零起始索引的項目獲取。</param>
		/// <returns>如果獲取的項目不是<see cref="T:MivaFen.Core.Cos.PdfCosBoolean"/>返回false。否則返回此索引的布林值。</returns>
		public bool GetElementAsBool(int index)
		{
			PdfCosBoolean boolean = this.PrintDialog(index) as PdfCosBoolean;
			if (boolean == null) return false;
			return boolean.Value;
		}

		// <summary>
		// 將指定索引的元素設為指定的PDF COS物件，必要時以null物件擴充陣列。
		// </summary>
		// <param name="index">零起始索引的項目放置。</param>
		// <param name="value">要放置的PDF COS物件。</param>
		/// <exception cref="T:System.ArgumentNullException">如果value為null是異常的<see cref="T:System.ArgumentNullException"/>被拋出。</exception>
		internal void SelectProcess(int index, PdfCosObject value, bool unused)
		{
			// There are three cases: overwrite inside the array, append at Length, or pad with
			// PdfCosNull.OrderStream and then overwrite. With Length 2 and index 4, the loop adds
			// for i = 2, 3, 4, giving Length 5, and the indexer then replaces the last element. A
			// negative index reaches the indexer and throws.
			if (value == null) throw new System.ArgumentNullException(ActivatorEditor.ConnectActivity(537964), ActivatorEditor.ConnectActivity(537973));

			if (index < this.elements.Count)
			{
				this[index] = value;
			}
			else if (index == this.elements.Count)
			{
				this.Add(value);
			}
			else
			{
				for (int i = this.elements.Count; i <= index; i++)
				{
					this.Add(PdfCosNull.OrderStream);
				}

				this[index] = value;
			}
		}

		// <summary>
		// 將PDF COS物件陣列轉換為Int32值。
		// </summary>
		// <returns>包含轉換為Int32值的整數陣列。</returns>
		internal int[] FormatCondition()
		{
			// Non-number elements stay 0, and numbers are truncated, so [1, name, 2.7] gives [1,
			// 0, 2].
			int[] selection = new int[this.elements.Count];
			for (int i = 0; i < selection.Length; i++)
			{
				PdfCosNumber number = this.elements[i] as PdfCosNumber;
				if (number != null)
				{
					selection[i] = (int)number.Value;
				}
			}
			return selection;
		}

		// <summary>
		// 將PDF COS物件陣列轉換為Double值。
		// </summary>
		// <returns>包含轉換為Double值的陣列。</returns>
		internal double[] ExtractCommand()
		{
			// Same walk as FormatCondition but keeps full values; non-numbers stay 0.0.
			double[] selection = new double[this.elements.Count];
			for (int i = 0; i < selection.Length; i++)
			{
				PdfCosNumber number = this.elements[i] as PdfCosNumber;
				if (number != null)
				{
					selection[i] = number.Value;
				}
			}
			return selection;
		}

		// <summary>
		// 將陣列寫入PDF文件。
		// </summary>
		// <param name="saveContextObj">序列化上下文。</param>
		// <param name="objectNumber">物件編號。</param>
		internal override void OrderTemplate(MenuItemContext saveContextObj, long objectNumber)
		{
			// A plain array is written inline within its parent, and objectNumber is passed on to
			// its elements.
			this.UnregisterDomain(saveContextObj, objectNumber);
		}

		// <summary>
		// 將陣列寫入PDF文件。
		// </summary>
		// <param name="saveContextObj">序列化上下文。</param>
		// <param name="objectNumber">物件編號。</param>
		internal void UnregisterDomain(MenuItemContext saveContextObj, long objectNumber)
		{
			// Writes an opening token, then each element followed by one of two tokens chosen by
			// its kind, then a closing token. Elements that implement ServerTree, such as
			// PdfCosArrayContainer, are written as a reference from their Number instead of
			// inline.
			DirectoryInvoker.ConnectActivity(saveContextObj.FindComponent, ActivatorEditor.ConnectActivity(25972));

			foreach (PdfCosObject pobj in this.elements)
			{
				ServerTree objRef = pobj as ServerTree;

				if (objRef != null)
				{
					DirectoryInvoker.OrderDockingPane(saveContextObj.FindComponent, new long[] { objRef.Number });
					DirectoryInvoker.ConnectActivity(saveContextObj.FindComponent, ActivatorEditor.ConnectActivity(538068));
				}
				else
				{
					pobj.OrderTemplate(saveContextObj, objectNumber);
					DirectoryInvoker.ConnectActivity(saveContextObj.FindComponent, ActivatorEditor.ConnectActivity(18305));
				}
			}

			DirectoryInvoker.ConnectActivity(saveContextObj.FindComponent, ActivatorEditor.ConnectActivity(76918));
		}

		/// <summary>
		/// Calls SelectToolbar on every element before emptying the list; the modified flag is left
		/// as it was.
		/// </summary>
		internal override void SelectToolbar()
		{
			for (int i = 0; i < this.elements.Count; i++)
			{
				this.elements[i].SelectToolbar();
			}
			this.elements.Clear();
		}

		/// <summary>
		/// Builds a new array from each element's FreeFile result. The new array starts flagged
		/// modified because of its constructor.
		/// </summary>
		internal override PdfCosObject FreeFile()
		{
			PdfCosArray clone = new PdfCosArray();
			for (int i = 0; i < this.elements.Count; i++)
			{
				clone.Add(this.elements[i].FreeFile());
			}

			return clone;
		}

		// <summary>
		// 檢查對象是否匹配到當前對象。
		// </summary>
		// <param name="objectToMatch">要匹配的物件。需要轉換到<see cref="T:MivaFen.Core.Cos.PdfCosArray"/>。</param>
		// <returns>一個布林值，指示您進行比對的物件是否匹配目前的物件。 <see langword="true"/>如果他們配對，<see langword="false"/>否則。</returns>
		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			// A match needs another PdfCosArray of equal Length whose elements match pairwise in
			// order, each tested with this array's element's IsLogicalMatch.
			PdfCosArray arrayToMatch = objectToMatch as PdfCosArray;
			if (arrayToMatch == null) return false;

			if (arrayToMatch.Length != this.Length) return false;

			for (int i = 0; i < this.Length; i++)
			{
				PdfCosObject pObjToMatch = arrayToMatch.PrintDialog(i);
				if (!this.PrintDialog(i).IsLogicalMatch(pObjToMatch)) return false;
			}

			return true;
		}

		internal PdfCosArrayContainer AllocateEmulator()
		{
			// The container wraps the same list object, so element changes show in both. The
			// initializer clears the flag that the constructor set.
			return new PdfCosArrayContainer(this.elements) { QuoteDeployment = false };
		}

		// 返回物件的字串表示。
		// <returns>代表目前物件的字串</returns>
		public override string ToString()
		{
			StringBuilder retVal = new StringBuilder();

			// Uses the same opening and closing tokens as UnregisterDomain. A dictionary container
			// prints its number, DisableSelection or GenerateDialog when that is 0, instead of its
			// contents; other elements print their own ToString.
			retVal.Append(ActivatorEditor.ConnectActivity(25972));

			for (int i = 0; i < this.elements.Count; i++)
			{
				PdfCosDictionaryContainer dic = this.elements[i] as PdfCosDictionaryContainer;

				if (dic != null)
				{
					retVal.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, ActivatorEditor.ConnectActivity(538077),
					   (dic.DisableSelection != 0) ? dic.DisableSelection : dic.GenerateDialog);
				}
				else
				{
					retVal.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, ActivatorEditor.ConnectActivity(538094), this.elements[i].ToString());
				}
			}

			retVal.Append(ActivatorEditor.ConnectActivity(76918));

			return retVal.ToString();
		}
	}

	// <summary>
	// PDF COS陣列容器。
	// 可作為具編號的間接物件寫入PDF文件的陣列。
	// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class PdfCosArrayContainer : PdfCosArray, ServerTree
	{
		/// <summary>
		/// Number used when writing this object, set by the numbering methods or through
		/// DisableSelection.
		/// </summary>
		private long assignedNumber;
		private long sequenceNumber;
		/// <summary>
		/// Number the object already had, exposed as GenerateDialog. SortBookmark reuses it in
		/// DisconnectFile mode, and OrderTemplate compares it with assignedNumber.
		/// </summary>
		private long existingNumber;

		private long originalObjectNumber;
		private long fileOffset;

		/// <summary>
		/// Each field holds the SelectDisk value of the last context that processed, numbered or
		/// saved this object, so each step runs once per context.
		/// </summary>
		protected int processContextID;
		protected int setObjectNumberContextID;
		protected int saveContextID;

		internal PdfCosArrayContainer(System.Collections.Generic.List<PdfCosObject> items)
			: base(items)
		{
		}

		// <summary>
		// 物件編號。
		// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public long Number
		{
			get { return this.assignedNumber; }
			// The public setter ignores its value; the number changes only through
			// DisableSelection or the numbering methods.
			set { }
		}

		internal long DisableSelection
		{
			get { return this.assignedNumber; }
			set { this.assignedNumber = value; }
		}

		// <summary>
		// 獲取或設置序列號。
		// </summary>
		// <value>序列號。</value>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public long SequenceNumber
		{
			get { return sequenceNumber; }
			internal set { sequenceNumber = value; }
		}

		internal long GenerateDialog
		{
			get { return existingNumber; }
			set { existingNumber = value; }
		}

		// <summary>
		// 取得<see cref="T:MivaFen.Core.Cos.PdfCosArrayContainer"/>實例的原始物件編號。
		// </summary>
		// <value>原始物件編號。</value>
		public long OriginalObjectNumber
		{
			get { return originalObjectNumber; }
			internal set { originalObjectNumber = value; }
		}

		// <summary>
		// 檔中<see cref="T:MivaFen.Core.Cos.PdfCosArrayContainer"/>實例的位置或偏移量。
		// </summary>
		// <value>檔中一個實例的位置或偏移量<see cref="T:MivaFen.Core.Cos.PdfCosArrayContainer"/>。</value>
		public long FileOffset
		{
			get { return fileOffset; }
			internal set { fileOffset = value; }
		}

		// <summary>
		// 分配物件編號。
		// </summary>
		// <param name="saveContext">序列化上下文。</param>
		// <param name="objectNumber">物件編號。</param>
		// <returns>下一個可用的物件編號。</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public long AssignObjectNumber(object saveContext, long objectNumber)
		{
			return this.SortBookmark(saveContext as MenuItemContext, objectNumber);
		}

		// <summary>
		// 不經檢查分配物件編號。
		// </summary>
		// <param name="saveContext">序列化上下文。</param>
		// <param name="objectNumber">物件編號。</param>
		// <returns>下一個可用的物件編號。</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
		{
			// Assigns without the per-context check: with objectNumber 7 the container takes 7 and
			// returns 8 for the next object.
			this.setObjectNumberContextID = (saveContext as MenuItemContext).SelectDisk;
			this.assignedNumber = objectNumber;

			return ++objectNumber;
		}

		// <summary>
		// 處理物件，並傳回在此上下文中是否尚未處理。
		// </summary>
		// <param name="saveContext">序列化上下文。</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool ProcessObject(object saveContext)
		{
			MenuItemContext context = saveContext as MenuItemContext;
			// True on the first call for a context's SelectDisk, and false on repeats until a
			// different context is seen.
			bool result = (this.processContextID != context.SelectDisk);
			this.processContextID = context.SelectDisk;
			return result;
		}

		// <summary>
		// 將陣列寫入PDF文件。
		// </summary>
		// <param name="saveContext">序列化上下文。</param>
		// <param name="objectNumber">物件編號。</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void Write(object saveContext, long objectNumber)
		{
			// Goes through the virtual OrderTemplate, so the container's write conditions apply.
			this.OrderTemplate(saveContext as MenuItemContext, objectNumber);
		}


		// <summary>
		// 不經檢查將目前陣列作為間接物件寫入PDF文件。
		// </summary>
		// <param name="saveContextObj">保存上下文。</param>
		// <param name="objectNumber">此陣列的物件編號。</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void WriteNoCheck(object saveContextObj, long objectNumber)
		{
			MenuItemContext sc = saveContextObj as MenuItemContext;

			// Recording the context first makes later OrderTemplate calls in this context skip the
			// object.
			this.saveContextID = sc.SelectDisk;

			// The stream position before the object's header is stored in BatchBuildDatabase under
			// its number.
			sc.BatchBuildDatabase[this.assignedNumber] = sc.FindComponent.Position;
			DirectoryInvoker.OrderDockingPane(sc.FindComponent, new long[] { this.assignedNumber });

			sc.FindComponent.Write(PdfCosObject.cancelList, 0, PdfCosObject.nextNames);
			// The base method is called because this class's override would now find the recorded
			// context ID and write nothing. The byte blocks written before and after surround the
			// array body.
			base.OrderTemplate(sc, this.assignedNumber);
			sc.FindComponent.Write(PdfCosObject.userData, 0, PdfCosObject.outputAvailable);
		}

		internal virtual long SortBookmark(MenuItemContext saveContext, long objectNumber)
		{
			// Numbering happens once per context. Without DisconnectFile a fresh number is always
			// taken; with it, a nonzero existingNumber is reused. With existingNumber 12 and
			// objectNumber 30, 12 is assigned and 30 returned; with existingNumber 0, 30 is
			// assigned and 31 returned. A second call in the same context returns its input.
			if (saveContext.SelectDisk != this.setObjectNumberContextID)
			{
				this.setObjectNumberContextID = saveContext.SelectDisk;

				if (!saveContext.DisconnectFile)
				{
					this.assignedNumber = objectNumber;
					objectNumber++;
				}
				else
				{
					if (this.existingNumber == 0)
					{
						this.assignedNumber = objectNumber;
						objectNumber++;
					}
					else
					{
						this.assignedNumber = this.existingNumber;
					}
				}
			}

			return objectNumber;
		}

		// <summary>
		// 將陣列寫入PDF文件。
		// </summary>
		// <param name="saveContextObj">序列化上下文。</param>
		// <param name="objectNumber">物件編號。</param>
		internal override void OrderTemplate(MenuItemContext saveContextObj, long objectNumber)
		{
			// Writes when this array or a nested object is modified, when DisconnectFile is off,
			// or when the assigned number differs from the existing one. An unmodified object in
			// DisconnectFile mode that kept its number is not rewritten, and the saveContextID
			// check limits writing to once per context.
			if (QuoteDeployment || (!saveContextObj.DisconnectFile || this.GenerateDialog != this.DisableSelection))
			{
				if (saveContextObj.SelectDisk != this.saveContextID)
					this.WriteNoCheck(saveContextObj, objectNumber);
			}
		}
	}

	// <summary>
	// PDF COS布林類別。
	// 代表PDF COS布林對象類型。
	// </summary>
	public class PdfCosBoolean : PdfCosObject
	{
		private bool boolValue;

		// <summary>
		// 初始化<see cref="T:MivaFen.Core.Cos.PdfCosBoolean"/>類別的新執行個體。
		// </summary>
		public PdfCosBoolean()
		{
			// Tags the object as Bool; the value constructor chains here.
			versionCache = PdfCosObjectType.Bool;
		}

		// <summary>
		// 初始化<see cref="T:MivaFen.Core.Cos.PdfCosBoolean"/>類別的新執行個體。
		/// </summary>
		// <param name="value">布爾值。</param>
		public PdfCosBoolean(bool value)
			: this()
		{
			boolValue = value;
		}

		/// <summary>
		/// Shared instances returned by True and False; the getters rebuild them only if they are
		/// null.
		/// </summary>
		private static PdfCosBoolean trueInstance = new PdfCosBoolean(true);
		private static PdfCosBoolean falseInstance = new PdfCosBoolean(false);

		// <summary>
		// 獲取屬性<see cref="P:MivaFen.Core.Cos.PdfCosBoolean.True"/>。
		// </summary>
		// <value>得到的實例<see cref="T:MivaFen.Core.Cos.PdfCosBoolean"/>類別設置為<c>true</c>。</value>
		public static PdfCosBoolean True
		{
			get
			{
				if (trueInstance == null)
				{
					trueInstance = new PdfCosBoolean(true);
				}
				return trueInstance;
			}
		}

		// <summary>
		// 取得字段的PdfCosBoolean <see cref="P:MivaFen.Core.Cos.PdfCosBoolean.False"/>。
		// </summary>
		// <value>得到的實例<see cref="T:MivaFen.Core.Cos.PdfCosBoolean"/>類別設置為<c>false</c>。</value>
		public static PdfCosBoolean False
		{
			get
			{
				if (falseInstance == null)
				{
					falseInstance = new PdfCosBoolean(false);
				}
				return falseInstance;
			}
		}

		// <summary>
		// 獲取或設置此對象的值。
		// </summary>
		public bool Value
		{
			get { return boolValue; }
			set
			{
				// The value is stored before ListControl runs. Because True and False return
				// shared objects, setting Value on either changes what every holder of it sees.
				boolValue = value;
				ListControl();
			}
		}

		// Returns a string representation of the object.
		// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			string retVal;
			// Returns one of two fixed tokens chosen by the value.
			if (!this.boolValue)
			{
				retVal = ActivatorEditor.ConnectActivity(14823);
			}
			else
			{
				retVal = ActivatorEditor.ConnectActivity(75024);
			}

			return retVal;
		}

		internal override void OrderTemplate(MenuItemContext saveContextObj, long objectNumber)
		{
			// Writes the same token that ToString returns; objectNumber is not used.
			System.IO.Stream stream = saveContextObj.FindComponent;

			string value;

			if (!this.boolValue)
			{
				value = ActivatorEditor.ConnectActivity(14823);
			}
			else
			{
				value = ActivatorEditor.ConnectActivity(75024);
			}

			DirectoryInvoker.ConnectActivity(stream, value);
		}

		// <summary>
		// 檢查對象是否匹配到當前對象。
		// </summary>
		// <param name="objectToMatch">要匹配的物件。需要轉換到<see cref="T:MivaFen.Core.Cos.PdfCosBoolean"/>。
		/// </param>
		// <returns>表示比較物件是否匹配為目前物件的布林值。
		// <see langword="true"/>如果他們匹配,<see langword="false"/>否則。</returns>
		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosBoolean boolToMatch = objectToMatch as PdfCosBoolean;
			if (boolToMatch == null) return false;

			// Only another PdfCosBoolean with the same value matches.
			return boolToMatch.Value == this.Value;
		}

		internal override PdfCosObject FreeFile()
		{
			// A new instance is returned even for the shared True and False objects, so the copy
			// can be changed on its own.
			return new PdfCosBoolean(this.boolValue);
		}
	}
}
