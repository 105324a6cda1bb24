/*
 * Keeps an ordered list of DatabaseEventArgs entries and trims it as entries are added or
 * replaced. Whether an entry is dropped depends on the Uncheck result between neighbouring
 * entries.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Mono
{
	internal class ActivityInfo
	{
		internal List<DatabaseEventArgs> previousName;
		/// <summary>
		/// ActivityInfo constructor
		/// </summary>
		internal ActivityInfo()
		{
			previousName = new List<DatabaseEventArgs>();
		}

		/// <summary>
		/// Appends requested action
		/// </summary>
		internal void OrderToolbar(DatabaseEventArgs previousName)
		{
			int count = this.previousName.Count;
			if (count > 1)
			{
				// With [A, B], a false A.Uncheck(B) removes B before the new entry is added,
				// giving [A, new].
				if (!this.previousName[count - 2].Uncheck(this.previousName[count - 1]))
				{
					this.previousName.RemoveAt(count - 1);
				}
			}
			this.previousName.Add(previousName);
		}

		/// <summary>
		/// Replaces last action, or add new action
		/// </summary>
		internal void BatchBuildTemplate(DatabaseEventArgs previousName)
		{
			if (this.previousName.Count > 0)
			{
				this.previousName[this.previousName.Count - 1] = previousName;
				return;
			}
			this.previousName.Add(previousName);
		}

		internal void OpenToolbar(bool previousName)
		{
			int count = this.previousName.Count;

			while (count > 1) //optimize stack size
			{
				if (this.previousName[count - 2].Uncheck(this.previousName[count - 1]))
					break;
				// Moves the last entry into the slot before it. For example, [A, B, C] with
				// B.Uncheck(C) false becomes [A, C], and the check repeats.
				var last = this.previousName[count - 1];
				this.previousName.RemoveAt(count - 1);
				count = this.previousName.Count;
				this.previousName[count - 1] = last;
			}
			if (previousName)
			{
				// Removes trailing entries until the last one's Uncheck against the first returns
				// true; the first entry always stays.
				while (count > 1)
				{
					if (this.previousName[count - 1].Uncheck(this.previousName[0]))
						break;
					this.previousName.RemoveAt(count - 1);
					count = this.previousName.Count;
				}
			}
		}
	}
}
