/*
 * Holds two boolean flags, an options reference and an eight-slot integer array behind properties;
 * CommandStack reads SelectSolution to decide whether to change a collection.
 */
using MivaFen.Security;

namespace MivaFen.Win
{
	class StreamResolver
	{
		internal StreamResolver()
		{
			// Eight zeroed slots; FindTemplate returns this same array, not a copy.
			this.propStoreHeader = new int[8];
			this.wrapperCount = null;
		}

		internal bool SelectSolution
		{
			get
			{
				return this.lastFont;
			}
			set
			{
				this.lastFont = value;
			}
		}

		internal bool DisconnectMemory
		{
			get
			{
				return this.lastPath;
			}
			set
			{
				this.lastPath = value;
			}
		}

		internal AspectOptions GenerateToolbar
		{
			get
			{
				return this.wrapperCount;
			}
		}
		internal int[] FindTemplate
		{
			get
			{
				return this.propStoreHeader;
			}
		}

		private bool lastFont;

		private bool lastPath;
		
		private AspectOptions wrapperCount;
		
		private int[] propStoreHeader;
	}
}
