/*
 * Stores three 16-bit values given to the constructor, each read and written through one property:
 * DeployDatabase maps to key, AddOutline to start and ListPage to count.
 */
namespace MivaFen.Render.Mono
{
	class DatabaseSettings
	{
		private ushort key;
		private ushort start;
		private ushort count;
		
		internal DatabaseSettings(ushort key, ushort start, ushort count)
		{
			this.key = key;
			this.start = start;
			this.count = count;
		}
		
		internal ushort DeployDatabase
		{
			get
			{
				return key;
			}
			set
			{
				key = value;
			}
		}

		internal ushort AddOutline
		{
			get
			{
				return start;
			}
			set
			{
				start = value;
			}
		}

		internal ushort ListPage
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
	}
}
