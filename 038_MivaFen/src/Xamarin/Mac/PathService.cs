/*
 * A mutable record of a VectorConverter array, two ints and two PaneStream references, each
 * exposed through a read-write property with no checks.
 */
namespace MivaFen.Xamarin.Mac 
{
	internal class PathService 
	{
		/// <summary>
		/// Starts null until ChangeNode is set; the two ints start at 0 and the PaneStream fields
		/// at null.
		/// </summary>
		private VectorConverter[] addressInstance;

		private int queryHeader;

		private int currentCategory;

		private PaneStream urlHandle;

		private PaneStream lockHeader;

		internal VectorConverter[] ChangeNode
		{
			get
			{
				return this.addressInstance;
			}
			set
			{
				this.addressInstance = value;
			}
		}

		internal int PrintServer
		{
			get
			{
				return this.queryHeader;
			}
			set
			{
				this.queryHeader = value;
			}
		}

		internal int ConnectActivity
		{
			get
			{
				return this.currentCategory;
			}
			set
			{
				this.currentCategory = value;
			}
		}

		internal PaneStream ProcessLine
		{
			get
			{
				return this.urlHandle;
			}
			set
			{
				this.urlHandle = value;
			}
		}

		internal PaneStream BuildActivity
		{
			get
			{
				return this.lockHeader;
			}
			set
			{
				this.lockHeader = value;
			}
		}
	}
}
