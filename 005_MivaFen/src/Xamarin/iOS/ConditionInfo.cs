/*
 * Holds one mutable record that other code reads and updates through its properties: a flag,
 * several integer counters and positions, a preallocated table of 8192 DockingPaneTable entries
 * and a 4097-byte buffer.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class ConditionInfo
	{
		private bool enabled;

		private int offset;

		private int length;

		private int bitCount;

		private int mask;

		private int count;

		private DockingPaneTable[] entries;

		private byte[] buffer;

		private int top;

		private int previous;

		internal bool ShowActivity
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
			}
		}

		internal int FindXmlFile
		{
			get
			{
				return offset;
			}
			set
			{
				offset = value;
			}
		}

		internal int ExtractImage
		{
			get
			{
				return length;
			}
			set
			{
				length = value;
			}
		}

		internal int JoinVector
		{
			get
			{
				return bitCount;
			}
			set
			{
				bitCount = value;
			}
		}

		internal int EditIcon
		{
			get
			{
				return mask;
			}
			set
			{
				mask = value;
			}
		}

		internal int PublishTreeNode
		{
			get
			{
				return count;
			}
			set
			{
				count = value;
			}
		}

		internal DockingPaneTable[] ExtractDeployment => entries;

		internal byte[] CheckTextFile => buffer;

		internal int SearchActivity
		{
			get
			{
				return top;
			}
			set
			{
				top = value;
			}
		}

		internal int IncreaseTextFile
		{
			get
			{
				return previous;
			}
			set
			{
				previous = value;
			}
		}

		/// <summary>
		/// The constructor creates every table slot up front, so no element of the table is null.
		/// The two array properties return these same arrays, so callers change their contents in
		/// place rather than replacing them.
		/// </summary>
		internal ConditionInfo()
		{
			entries = new DockingPaneTable[8192];
			for (int i = 0; i < entries.Length; i++)
			{
				entries[i] = new DockingPaneTable();
			}
			buffer = new byte[4097];
		}
	}
}
