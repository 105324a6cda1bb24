/*
 * Collects child entries in arrival order, except that each run of consecutive entries whose
 * IncreaseSelection is not None ends up reversed, and exposes their ConnectMemory values joined as
 * Text.
 */
namespace MivaFen.Win
{
	using MivaFen;

	using System.Linq;
	using System.Text;

	internal class DriveToken : NodeTree
	{
		internal DriveToken()
		{
		}

		public override string Text
		{
			get
			{
				StringBuilder builder = new StringBuilder();

				for (int i = 0; i < this.lastFont.Count; i++)
				{
					builder.Append(this.lastFont[i].ConnectMemory);
				}

				return builder.ToString();
			}
		}

		internal override bool DisconnectMemory
		{
			get
			{
				// False on an empty list; otherwise only the last entry's AllocatePartition is
				// compared.
				return this.lastFont.Count > 0 && this.lastFont[this.lastFont.Count - 1].AllocatePartition == DiskList.lastPath;
			}
		}

		internal override NodeTree GenerateToolbar()
		{
			return new DriveToken();
		}

		internal override void FindTemplate(DatabaseDictionary child)
		{
			if (child.IncreaseSelection == FontStyle.None)
			{
				this.lastFont.Add(child);
			}
			else if (this.lastPath == null || this.lastPath.IncreaseSelection == FontStyle.None)
			{
				this.lastFont.Add(child);
				// Records the index where this styled run starts.
				this.wrapperCount = this.lastFont.Count - 1;
			}
			else
			{
				// Each later styled child goes to the run's start, so plain A, then styled B and
				// C, gives A, C, B.
				this.lastFont.Insert(this.wrapperCount, child);
			}

			this.lastPath = child;
		}
	}
}
