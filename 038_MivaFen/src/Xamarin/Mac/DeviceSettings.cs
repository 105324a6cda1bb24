/*
 * A node holding two ints and a link to another DeviceSettings, so instances can form a chain. The
 * constructor stores its first argument in PrintDockingPane and its second in ChangeNode, and
 * JoinPlugin starts null.
 */
namespace MivaFen.Xamarin.Mac 
{
	internal class DeviceSettings 
	{
		private DeviceSettings addressInstance;

		private int queryHeader;

		private int currentCategory;

		internal DeviceSettings(int addressInstance, int queryHeader)
		{
			this.queryHeader = addressInstance;
			this.currentCategory = queryHeader;
		}

		internal DeviceSettings JoinPlugin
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

		internal int PrintDockingPane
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

		internal int ChangeNode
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
	}
}
