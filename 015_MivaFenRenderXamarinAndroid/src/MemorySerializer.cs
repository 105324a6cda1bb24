/*
 * Keeps an ordered list of DirectorySite entries, using DisableBitmap between neighbours to decide
 * which entries to drop. ListDevice appends, LoadCommand replaces the tail, and RebuildConfig
 * prunes the tail.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal class MemorySerializer
	{
		internal List<DirectorySite> keywordsInstance;

		internal MemorySerializer()
		{
			this.keywordsInstance = new List<DirectorySite>();
		}

		internal void ListDevice(DirectorySite keywordsInstance)
		{
			// Before appending, the current last entry is removed if the entry before it returns
			// false from DisableBitmap on it.
			var count = this.keywordsInstance.Count;
			if (count > 1)
			{
				if (!this.keywordsInstance[count - 2].DisableBitmap(this.keywordsInstance[count - 1]))
				{
					this.keywordsInstance.RemoveAt(count - 1);
				}
			}
			this.keywordsInstance.Add(keywordsInstance);
		}

		internal void LoadCommand(DirectorySite keywordsInstance)
		{
			if (this.keywordsInstance.Count > 0)
			{
				this.keywordsInstance[this.keywordsInstance.Count - 1] = keywordsInstance;
			}
			else
			{
				this.keywordsInstance.Add(keywordsInstance);
			}
		}

		internal void RebuildConfig(bool keywordsInstance)
		{
			var num = this.keywordsInstance.Count;
			// Drops the second-to-last entry while it rejects the last: for [A,B,C] with
			// B.DisableBitmap(C) false, C moves into B's slot, giving [A,C].
			while (num > 1)
			{
				if (this.keywordsInstance[num - 2].DisableBitmap(this.keywordsInstance[num - 1]))
				{
					break;
				}
				var item = this.keywordsInstance[num - 1];
				this.keywordsInstance.RemoveAt(num - 1);
				num = this.keywordsInstance.Count;
				this.keywordsInstance[num - 1] = item;
			}
			if (!keywordsInstance)
			{
				return;
			}
			// When the flag is set, trailing entries are also removed while the last one returns
			// false from DisableBitmap on the first.
			while (num > 1)
			{
				if (this.keywordsInstance[num - 1].DisableBitmap(this.keywordsInstance[0]))
				{
					break;
				}
				this.keywordsInstance.RemoveAt(num - 1);
				num = this.keywordsInstance.Count;
			}
		}
	}
}
