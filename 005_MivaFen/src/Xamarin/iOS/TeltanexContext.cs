/*
 * Fills the table from a power curve. Entry i is i / (nextData - 1) raised to an exponent, taken
 * from the source's first entry read with 8 fractional bits, then scaled to 0..childId and
 * rounded.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	internal class TeltanexContext : MenuItemTable
	{
		#region Constructors
		internal TeltanexContext(DomainTree nodeInitialized, int nextData, int childId)
			: base(nodeInitialized, nextData, childId)
		{
			double exp = DomainTree.ReplaceContext(nodeInitialized.ResolveAssistant(0));

			for (int i = 0; i < nextData; i++)
				containerSet[i] = (int)Math.Floor(Math.Pow(i / (float)(nextData - 1), exp) * childId + 0.5);
		}
		#endregion
	}
}
