/*
 * Keeps an ordered list of XmlFileLayout entries and prunes its tail by calling CleanAspect on
 * neighbouring entries. InsertForm appends, LoadTextFile overwrites the newest entry, and
 * OpenXmlFile collapses the tail in place.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DatabaseStack
	{
		internal List<XmlFileLayout> dataAvailable;

		internal DatabaseStack()
		{
			dataAvailable = new List<XmlFileLayout>();
		}

		/// <summary>
		/// Only the pair already at the end is tested, before the new entry is appended, so the new
		/// entry itself is first tested on a later call.
		/// </summary>
		internal void InsertForm(XmlFileLayout dataAvailable)
		{
			var count = this.dataAvailable.Count;
			if (count > 1)
			{
				if (!this.dataAvailable[count - 2].CleanAspect(this.dataAvailable[count - 1]))
				{
					this.dataAvailable.RemoveAt(count - 1);
				}
			}

			this.dataAvailable.Add(dataAvailable);
		}

		internal void LoadTextFile(XmlFileLayout dataAvailable)
		{
			if (this.dataAvailable.Count > 0)
			{
				this.dataAvailable[this.dataAvailable.Count - 1] = dataAvailable;
				return;
            }
			this.dataAvailable.Add(dataAvailable);
		}

		/// <summary>
		/// The first loop moves the last entry into its predecessor's slot until CleanAspect
		/// accepts the last pair. When the flag is set, the second loop drops tail entries until
		/// the last one passes CleanAspect against the first, and it never removes the first entry.
		/// </summary>
		internal void OpenXmlFile(bool dataAvailable)
		{
			var count = this.dataAvailable.Count;
			while (count > 1)
			{
				if (this.dataAvailable[count - 2].CleanAspect(this.dataAvailable[count - 1]))
				{
					break;
				}

				var graphicsContainer = this.dataAvailable[count - 1];
				this.dataAvailable.RemoveAt(count - 1);
				count = this.dataAvailable.Count;
				this.dataAvailable[count - 1] = graphicsContainer;
			}

			if (dataAvailable)
			{
				while (count > 1)
				{
					if (this.dataAvailable[count-1].CleanAspect(this.dataAvailable[0]))
					{
						break;
					}

					this.dataAvailable.RemoveAt(count - 1);
					count = this.dataAvailable.Count;

				}
			}
		}
	}
}
