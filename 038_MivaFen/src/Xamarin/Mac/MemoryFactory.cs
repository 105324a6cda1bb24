/*
 * Carries three activity-list and state pairs through one object, each exposed by a read-only
 * getter. TreeNodeLoader builds one with the same ServerQueue for all three lists and null for
 * every state. Property names do not follow the pair order, so a maintainer must check which
 * getter returns which field.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class MemoryFactory
	{
		private EmulatorHelper.ActivityList firstList;

		private object firstState;

		private EmulatorHelper.ActivityList secondList;

		private object secondState;

		private EmulatorHelper.ActivityList thirdList;

		private object thirdState;

		/// <summary>
		/// Arguments pair up by position: BatchBuildOutline and IncreasePartition return the first
		/// pair, UnregisterOptions and RemoveActivity the second, CloseDockingPane and AddForm the
		/// third.
		/// </summary>
		internal MemoryFactory(EmulatorHelper.ActivityList firstList, object firstState, EmulatorHelper.ActivityList secondList, object secondState, EmulatorHelper.ActivityList thirdList, object thirdState)
		{
			this.firstList = firstList;
			this.firstState = firstState;
			this.secondList = secondList;
			this.secondState = secondState;
			this.thirdList = thirdList;
			this.thirdState = thirdState;
		}

		internal EmulatorHelper.ActivityList BatchBuildOutline
		{
			get
			{
				return firstList;
			}
		}

		internal object IncreasePartition
		{
			get
			{
				return firstState;
			}
		}

		internal EmulatorHelper.ActivityList UnregisterOptions
		{
			get
			{
				return secondList;
			}
		}

		internal object RemoveActivity
		{
			get
			{
				return secondState;
			}
		}

		internal EmulatorHelper.ActivityList CloseDockingPane
		{
			get
			{
				return thirdList;
			}
		}

		internal object AddForm
		{
			get
			{
				return thirdState;
			}
		}
	}
}
