/*
 * Keeps two long values and a long array behind read-write properties with no checks; the array
 * property stores and returns the same array reference it was given.
 */
namespace MivaFen.Render.Win
{
	internal class ConnectionType
	{
		private long reasonSet;

		private long wrapperSet;

		private long[] queryID;

		public ConnectionType()
		{
		}

		internal long CloneStore
		{
			get
			{
				return reasonSet;
			}
			set
			{
				reasonSet = value;
			}
		}

		internal long SearchQueue
		{
			get
			{
				return wrapperSet;
			}
			set
			{
				wrapperSet = value;
			}
		}

		internal long[] InsertOutline
		{
			get
			{
				return queryID;
			}
			set
			{
				queryID = value;
			}
		}
	}
}
