/*
 * Holds an unsigned number and an EmulatorInvoker, both set once by the constructor and read back
 * through UncheckTemplate and AttachServer.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class ControlLayout
	{
		private uint number;
		private EmulatorInvoker invoker;

		internal ControlLayout(uint number, EmulatorInvoker invoker)
		{
			this.number = number;
			this.invoker = invoker;
		}

		internal uint UncheckTemplate
		{
			get { return number; }
		}

		internal EmulatorInvoker AttachServer
		{
			get { return invoker; }
		}
	}
}
