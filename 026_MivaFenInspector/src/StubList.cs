using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Contains queue editor.
	/// </summary>
	public class StubList : Collection<EditorDesigner>
	{
		/// <summary>
		/// This object mirrors the collection. Each override changes the base list first and then
		/// applies the same index here, so positions in both stay aligned.
		/// </summary>
		private WindowInfo innerObj;

		public StubList()
		{
			this.innerObj = new WindowInfo();
		}

		internal StubList(WindowInfo innerObj)
		{
			this.innerObj = innerObj;
		}
		
		internal FormToken CloneDialog
		{
			get
			{
				return innerObj;
			}
		}

		/// <summary>
		/// Inserts a editor into queue.
		/// </summary>
		/// <param name="index">index where to insert editor into queue.</param>
		/// <param name="newItem">editor to insert into queue.</param>
		protected override void InsertItem(int index, EditorDesigner newItem)
		{
			base.InsertItem(index, newItem);
			// Uses the same index as the base insert, so order is preserved in the inner object.
			this.innerObj.IncreaseBuilder(index, newItem.FreeSolution);
		}

		/// <summary>
		/// Sets a editor at specified index for queue.
		/// </summary>
		/// <param name="index">index where to set editor to a queue.</param>
		/// <param name="newItem">editor to set to a queue.</param>
		protected override void SetItem(int index, EditorDesigner newItem)
		{
			base.SetItem(index, newItem);
			// Replaces the inner slot at the same index, keeping both sides one-to-one.
			this.innerObj[index] = newItem.FreeSolution;
		}

		/// <summary>
		/// Removes the editor at the specified index of a queue.
		/// </summary>
		/// <param name="index">The index where to remove editor from queue.</param>
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			// If the base removal throws on a bad index, the inner object is left untouched.
			this.innerObj.EditImage(index);
		}

		/// <summary>
		/// Removes all editors from the queue of acl.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			// Empties the inner object too, so no stale entries outlive a Clear.
			this.innerObj.AddQueue();
		}
	}
}
