/*
 * Holds a set of mutable numeric values behind plain get/set properties, with a partial reset and
 * a labelled string form. ClientContext keeps one per item and sums JoinToolbox across them.
 */
namespace MivaFen.Uwp
{
	internal class AssistantSerializer
	{
		private int activeCategory;
		private int nextLine;
		private int manager;
		private int idToken;
		private int userDataToken;
		private short lastReason;
		private byte captionMap;

		internal int FreeQueue
		{
			get
			{
				return this.activeCategory;
			}
			set
			{
				this.activeCategory = value;
			}
		}

		internal int JoinToolbox
		{
			get
			{
				return this.nextLine;
			}
			set
			{
				this.nextLine = value;
			}
		}

		internal int CopyImage
		{
			get
			{
				return this.manager;
			}
			set
			{
				this.manager = value;
			}
		}

		internal int CheckEmulator
		{
			get
			{
				return this.idToken;
			}
			set
			{
				this.idToken = value;
			}
		}

		internal int ExtractSelection
		{
			get
			{
				return this.userDataToken;
			}
			set
			{
				this.userDataToken = value;
			}
		}

		internal short DeployAddin
		{
			get
			{
				return this.lastReason;
			}
			set
			{
				this.lastReason = value;
			}
		}

		internal byte SplitTemplate
		{
			get
			{
				return this.captionMap;
			}
			set
			{
				this.captionMap = value;
			}
		}

		/// <summary>
		/// Resets every field except activeCategory, so the FreeQueue value survives a reset.
		/// </summary>
		internal void UncheckNetwork()
		{
			this.nextLine = 0;
			this.manager = 0;
			this.idToken = 0;
			this.userDataToken = 0;
			this.lastReason = 0;
			this.captionMap = 0;
		}

		/// <summary>
		/// Prints only the four int fields, in the order idToken, userDataToken, nextLine, manager,
		/// which differs from declaration order; the short, byte and FreeQueue values are left out.
		/// </summary>
		public override string ToString()
		{
			return string.Format("XOffset: {0}; YOffset: {1}; XAdvance: {2}; YAdvance: {3};", new object[]
			{
				this.idToken,
				this.userDataToken,
				this.nextLine,
				this.manager
			});
		}
	}
}
