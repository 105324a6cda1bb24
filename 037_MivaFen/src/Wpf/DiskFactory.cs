/*
 * Holds four integer values with a copy constructor and CloseConnection, both of which copy all
 * four fields from another instance; a null argument makes either throw NullReferenceException.
 */
namespace MivaFen.Wpf
{
	internal class DiskFactory
	{
		private int handlerHeader;

		private int timerID;

		private int uriMap;

		private int reasonHeader;

		internal DiskFactory()
		{
		}

		internal DiskFactory(DiskFactory handlerHeader)
		{
			this.handlerHeader = handlerHeader.handlerHeader;
			timerID = handlerHeader.timerID;
			uriMap = handlerHeader.uriMap;
			reasonHeader = handlerHeader.reasonHeader;
		}

		internal int LoadDisk
		{
			get
			{
				return handlerHeader;
			}
			set
			{
				handlerHeader = value;
			}
		}

		internal int ConnectPath
		{
			get
			{
				return timerID;
			}
			set
			{
				timerID = value;
			}
		}

		internal int SelectActivator
		{
			get
			{
				return uriMap;
			}
			set
			{
				uriMap = value;
			}
		}

		internal int CheckBuilder
		{
			get
			{
				return reasonHeader;
			}
			set
			{
				reasonHeader = value;
			}
		}

		/// <summary>
		/// Overwrites this instance in place, unlike the copy constructor, so existing references
		/// to it see the new values.
		/// </summary>
		internal void CloseConnection(DiskFactory handlerHeader)
		{
			this.handlerHeader = handlerHeader.handlerHeader;
			timerID = handlerHeader.timerID;
			uriMap = handlerHeader.uriMap;
			reasonHeader = handlerHeader.reasonHeader;
		}
	}
}
