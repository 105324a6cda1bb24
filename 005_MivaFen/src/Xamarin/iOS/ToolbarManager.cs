/*
 * Mutable record of an integer, a StubFactory reference and a flag, each behind a read-write
 * property with no checks.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class ToolbarManager
	{
		private int previousOutput;

		private StubFactory activeLock;

		private bool lastNames;

		internal int NavigateTemplate
		{
			get
			{
				return this.previousOutput;
			}
			set
			{
				this.previousOutput = value;
			}
		}

		internal StubFactory SplitStore
		{
			get
			{
				return this.activeLock;
			}
			set
			{
				this.activeLock = value;
			}
		}

		internal bool ProcessDockingPane
		{
			get
			{
				return this.lastNames;
			}
			set
			{
				this.lastNames = value;
			}
		}
	}
}
