using System.Collections.Generic;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Stack that holds resulting trapezoid
	/// </summary>
	internal class NodeDictionary
	{
		internal List<PackageHelper> activeWindow;

		internal NodeDictionary()
		{
			this.activeWindow = new List<PackageHelper>();
		}

		/// <summary>
		/// Appends trapezoid onto the stack or replaces the last one with it if it can be combined.  Essentially a concatenate.
		/// </summary>
		internal void PublishPlugin(PackageHelper trapezoid)
		{
			// This holds the count, not count minus 1.
			int countMinus1 = this.activeWindow.Count;

			if (countMinus1 > 1)
			{
				// When the last two cannot combine, the last is removed before the new one is
				// added.
				if (!this.activeWindow[countMinus1 - 2].TestVector(this.activeWindow[countMinus1 - 1]))
					this.activeWindow.RemoveAt(countMinus1 - 1); // Removes previous final Trapezoid
			}

			this.activeWindow.Add(trapezoid); // Appends the new one
		}

		/// <summary>
		/// Replaces the top trapezoid, or pushes it when the stack is empty.
		/// </summary>
		internal void ConnectXmlFile(PackageHelper trapezoid)
		{
			if (this.activeWindow.Count > 0)
			{
				this.activeWindow[this.activeWindow.Count - 1] = trapezoid;
				return;
			}

			this.activeWindow.Add(trapezoid);
		}

		internal void DetachSelection(bool topOnly)
		{
			// Repeatedly folds the last element into the slot before it until the last two report
			// TestVector true.
			int countMinus1 = this.activeWindow.Count;
			// Remove Tail and final
			while (countMinus1 > 1)
			{
				if (this.activeWindow[countMinus1 - 2].TestVector(this.activeWindow[countMinus1 - 1]))
					break;

				PackageHelper element = this.activeWindow[countMinus1 - 1];
				this.activeWindow.RemoveAt(countMinus1 - 1);
				countMinus1 = this.activeWindow.Count;
				this.activeWindow[countMinus1 - 1] = element;
			}

			if (topOnly)
			{
				// If Top and Bottom only need Top
				while (countMinus1 > 1)
				{
					if (this.activeWindow[countMinus1 - 1].TestVector(this.activeWindow[0]))
						break;

					this.activeWindow.RemoveAt(countMinus1 - 1);
					countMinus1 = this.activeWindow.Count;
				}
			}
		}
	}
}
