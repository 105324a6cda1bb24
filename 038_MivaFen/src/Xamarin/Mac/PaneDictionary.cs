/*
 * Read-only pairing of a uint index with an Activity, both fixed when the object is constructed.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class PaneDictionary
	{
		private uint index;
		private Activity activity;

		internal PaneDictionary(uint index, Activity activity)
		{
			this.index = index;
			this.activity = activity;
		}

		internal uint Index
		{
			get { return index; }
		}

		internal Activity Activity
		{
			get { return activity; }
		}
	}
}
