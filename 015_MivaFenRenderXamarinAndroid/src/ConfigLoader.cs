/*
 * Keeps an ordered list of XmlFileStream entries, dropping the newest one when ExitAspect between
 * it and its predecessor returns false, and can trim the tail against the first entry.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using System.Collections.Generic;

	internal class ConfigLoader
	{
		internal List<XmlFileStream> lockID;

		internal ConfigLoader()
		{
			lockID = new List<XmlFileStream>();
		}

		internal void AllocateOptions(XmlFileStream lockID)
		{
			int count = this.lockID.Count;
			if (count > 1 && !this.lockID[count - 2].ExitAspect(this.lockID[count - 1]))
			{
				this.lockID.RemoveAt(count - 1);
			}
			this.lockID.Add(lockID);
		}

		internal void FreePath(XmlFileStream lockID)
		{
			if (this.lockID.Count > 0)
			{
				this.lockID[this.lockID.Count - 1] = lockID;
			}
			else
			{
				this.lockID.Add(lockID);
			}
		}

		/// <summary>
		/// Collapses trailing entries that ExitAspect rejects, keeping the newest in its
		/// predecessor's slot; with the flag set it then removes tail entries until one passes
		/// ExitAspect against the first.
		/// </summary>
		internal void ExtractControl(bool lockID)
		{
			int num = this.lockID.Count;
			while (num > 1 && !this.lockID[num - 2].ExitAspect(this.lockID[num - 1]))
			{
				XmlFileStream item = this.lockID[num - 1];
				this.lockID.RemoveAt(num - 1);
				num = this.lockID.Count;
				this.lockID[num - 1] = item;
			}
			if (lockID)
			{
				while (num > 1)
				{
					if (this.lockID[num - 1].ExitAspect(this.lockID[0]))
					{
						break;
					}
					this.lockID.RemoveAt(num - 1);
					num = this.lockID.Count;
				}
			}
		}
	}
}
