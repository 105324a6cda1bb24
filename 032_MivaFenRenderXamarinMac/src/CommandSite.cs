/*
 * Keeps an ordered list of OptionsSet entries and prunes an entry whenever ClearImage, called on
 * the entry before it, returns false.
 */
using System.Collections.Generic;


namespace MivaFen.Render.Xamarin.Mac
{
	internal  class CommandSite
	{
		#region Fields

		internal List<OptionsSet> idLength;

		#endregion // Fields


		#region Constructors and Destructor

		internal CommandSite ()
		{
			idLength = new List<OptionsSet> ();
		}

		#endregion // Constructors


		#region Methods

		/// <summary>
		/// The current last entry is checked against its predecessor and dropped if rejected, and
		/// only then is the new item appended.
		/// </summary>
		internal void QuoteXmlFile (OptionsSet item)
		{
			int count = idLength.Count;
			if (count > 1)
				if (!idLength[count - 2].ClearImage (idLength[count - 1]))
					idLength.RemoveAt (count - 1);
			idLength.Add (item);
		}

		internal void RemoveMethod (OptionsSet item)
		{
			if (idLength.Count > 0)
				idLength [idLength.Count - 1] = item;
			else
				idLength.Add (item);
		}

		/// <summary>
		/// While the second-to-last entry rejects the last, it is removed and the last moves into
		/// its slot, so [A,B,C] with B rejecting C becomes [A,C]; if closed, trailing entries are
		/// then dropped while they reject the first.
		/// </summary>
		internal void ReduceResource (bool closed)
		{
			int count = idLength.Count;
			while (count > 1) {
				if (idLength[count - 2].ClearImage (idLength[count - 1]))
					break;
				OptionsSet last = idLength [count - 1];
				idLength.RemoveAt (count - 1);
				count = idLength.Count;
				idLength [count - 1] = last;
			}
			if (closed)
				while (count > 1) {
					if (idLength[count - 1].ClearImage (idLength[0]))
						break;
					idLength.RemoveAt (count - 1);
					count = idLength.Count;
				}
		}

		#endregion // Methods
	}
}
