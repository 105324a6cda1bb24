/*
 * Holds two long values and a long array behind plain settable properties, with no logic of its
 * own; they stay zero or null until set.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class PageOptions
	{
		private long m_Address;
		private long m_UriPat;
		private long[] m_CacheMap;

		public PageOptions()
		{
		}

		internal long PrintStore
		{
			get
			{
				return this.m_Address;
			}
			set
			{
				this.m_Address = value;
			}
		}

		internal long Attach
		{
			get
			{
				return this.m_UriPat;
			}
			set
			{
				this.m_UriPat = value;
			}
		}

		internal long[] UpdateOptions
		{
			get
			{
				return this.m_CacheMap;
			}
			set
			{
				this.m_CacheMap = value;
			}
		}

	}
}
