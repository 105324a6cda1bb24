/*
 * Provides per-index values for a PackageOptions entry, each with a fallback. CopyConfig reads a
 * dictionary of doubles and falls back to SortDisk, which may be scaled by an index-dependent
 * divisor. RemoveEmulator reads a dictionary of double arrays and falls back to a default array.
 * Assigning DisposeActivator sets the flag that decides whether that scaling happens.
 */
using System.Collections.Generic;
using MivaFen.Inspector;

namespace MivaFen.Inspector
{
	internal class VectorCollection : PackageOptions
	{
		private Dictionary<int, double> posValue = new Dictionary<int, double>();
		private Dictionary<int, double[]> editingValue;

		/// <summary>
		/// Set from a lookup at first. It is recomputed each time DisposeActivator is assigned.
		/// </summary>
		private bool himSymbol = PaneScopeAspectDesigner.HideSolution(1350020) != 0;
	    private DomainSet creatorMethod;
	    private double singlePrograms;
		private double[] textLines;
		internal VectorCollection(string firstContainer, double activeAddress, double userDataDisposed, double currentNode,
			double addressSet, double queryHeader, double addressMap, double timer,
			double managerInstance, double previousContainer, double[] generatorCache)
			: base(firstContainer, activeAddress, userDataDisposed, currentNode, addressSet, queryHeader, addressMap,
				timer, managerInstance, previousContainer, generatorCache)
		{
			// The default array that RemoveEmulator returns for indexes with no entry. It is
			// filled once here from a lookup table.
			textLines = new double[PaneScopeAspectDesigner.HideSolution(1350024)];
			PaneScopeAspectDesigner.SplitBookmark(textLines, 1350028);
		}

		/// <summary>
		/// True only once QuoteView holds a dictionary. RemoveEmulator needs that, because it calls
		/// TryGetValue on editingValue.
		/// </summary>
		internal override bool PrintNetwork => editingValue != null;

		internal Dictionary<int, double> SearchAction
		{
			get
			{
				return posValue;
			}

			set
			{
				posValue = value;
			}
		}

		internal Dictionary<int, double[]> QuoteView
		{
			get
			{
				return editingValue;
			}

			set
			{
				editingValue = value;
			}
		}

		internal DomainSet DisposeActivator
		{
			get
			{
				return creatorMethod;
			}

			set
			{
				creatorMethod = value;
				// Scaling in CopyConfig is enabled only when the assigned object is a TreeNodeSet.
				// Assigning null turns it off.
				himSymbol = creatorMethod is TreeNodeSet;
			}
		}

		internal double SortDisk
		{
			get
			{
				return singlePrograms;
			}

			set
			{
				singlePrograms = value;
			}
		}

		internal double[] NavigateIcon
		{
			get
			{
				return textLines;
			}

			set
			{
				textLines = value;
			}
		}
		internal override int CopyConfig(int index)
		{
			double traverseViewer = PaneScopeAspectDesigner.ReduceAspect(1349972);

			// TryGetValue overwrites traverseViewer whether or not the key is found. The fallback
			// branch runs when the found flag equals the lookup value.
			if ((posValue.TryGetValue(index, out traverseViewer) ? 1 : 0) ==
			    PaneScopeAspectDesigner.HideSolution(1349980))
			{
				traverseViewer = singlePrograms;

				if (himSymbol)
				{
					// For an index in the first band, scaled takes one lookup value, and in the
					// second band another. For higher indexes it is 1 or 0, depending on how the
					// index compares with a third bound.
					int scaled = index < PaneScopeAspectDesigner.HideSolution(1349984)
						? PaneScopeAspectDesigner.HideSolution(1350004)
						: index < PaneScopeAspectDesigner.HideSolution(1349988)
							? PaneScopeAspectDesigner.HideSolution(1350000)
							: ((index > PaneScopeAspectDesigner.HideSolution(1349992) ? 1 : 0) ==
							   PaneScopeAspectDesigner.HideSolution(1349996) ? 1 : 0);
					if (scaled != 0)
					{
						traverseViewer /= PaneScopeAspectDesigner.ReduceAspect(1350008);
					}
				}
			}

			// The cast truncates toward zero. For example, a fallback of 7.0 divided by 2.0 is
			// 3.5, so the method returns 3.
			return (int) traverseViewer;
		}

		internal override double[] RemoveEmulator(int index)
		{
			double[] visibleText = null;

			if ((editingValue.TryGetValue(index, out visibleText) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1350016))
			{
				// Returns the shared default array itself, not a copy. A caller that writes into
				// it changes the result of every later miss.
				visibleText = textLines;
			}
			return visibleText;
		}
	}
}
