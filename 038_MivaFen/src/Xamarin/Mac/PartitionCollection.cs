/*
 * Pairs an ActionSerializer with three strings, each readable and replaceable through its own
 * property. FreePane returns the serializer, and DeleteNetwork, ToggleBuilder and InsertNetwork
 * return the strings in constructor order.
 */
using MivaFen;
using MivaFen.Documents;
using MivaFen.Zoo;

namespace MivaFen.Xamarin.Mac
{
	internal class PartitionCollection
	{
		private ActionSerializer previousFilter;

		private string firstValues;

		private string lockHandle;

		private string nextPath;

		/// <summary>
		/// Stores the arguments as given without null checks, so any of them may be null
		/// afterwards.
		/// </summary>
		internal PartitionCollection(ActionSerializer previousFilter, string firstValues, string lockHandle, string nextPath)
		{
			this.previousFilter = previousFilter;
			this.firstValues = firstValues;
			this.lockHandle = lockHandle;
			this.nextPath = nextPath;
		}

		internal ActionSerializer FreePane
		{
			get
			{
				return this.previousFilter;
			}
			set
			{
				this.previousFilter = value;
			}
		}

		internal string DeleteNetwork
		{
			get
			{
				return this.firstValues;
			}
			set
			{
				this.firstValues = value;
			}
		}

		internal string ToggleBuilder
		{
			get
			{
				return this.lockHandle;
			}
			set
			{
				this.lockHandle = value;
			}
		}

		internal string InsertNetwork
		{
			get
			{
				return this.nextPath;
			}
			set
			{
				this.nextPath = value;
			}
		}
	}
}
