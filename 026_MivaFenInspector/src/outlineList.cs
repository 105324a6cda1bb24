/*
 * An ordered list of EmulatorFactory items, with measures computed over it. JoinEmulator is the
 * maximum of the items' CopyLine values, CopyLine is the maximum of their ReplaceTextFile values,
 * and ReplaceTextFile is the sum of their HidePartition values. Each measure starts from a
 * looked-up seed. AddAssembly turns the settings of ProcessMenu into an offset. Items enter
 * through ExitAssistant, CopyMethod merges neighbours, and EditSymbol trims ServerDictionary items
 * from the end. AttachNetwork creates an empty list of the same kind, and subclasses override it
 * to keep their own ordering.
 */
using System;

namespace MivaFen.Inspector
{
	internal class OutlineList
	{
		protected WindowOptions lineAvailable;

		private bool managerInitialized;

		private bool activeMessage;

		private bool lastPropStore;

		private AssemblyContext childVariable;

		private double messageCollection;

		private double activeManager;

		/// <summary>
		/// This holds the last ServerDictionary that a subclass's ExitAssistant placed, and lockMap
		/// holds the index where the next item of the same run is inserted. The constructor resets
		/// both.
		/// </summary>
		protected ServerDictionary addressAvailable;

		protected int lockMap;

		internal WindowOptions ReduceDialog => lineAvailable;

		internal double JoinEmulator
		{
			get
			{
				double val = PaneManagerContextEditor.AttachDrive(1619937);
				// The start index and the step are lookups, not literals. Because of the max, an
				// empty list returns the seed.
				for (int i = PaneManagerContextEditor.SaveLine(1619945); i < lineAvailable.Count; i += PaneManagerContextEditor.SaveLine(1619949))
				{
					val = Math.Max(val, lineAvailable[i].CopyLine);
				}
				return val;
			}
		}

		internal double CopyLine
		{
			get
			{
				double val = PaneManagerContextEditor.AttachDrive(1619953);
				for (int i = PaneManagerContextEditor.SaveLine(1619961); i < lineAvailable.Count; i += PaneManagerContextEditor.SaveLine(1619965))
				{
					val = Math.Max(val, lineAvailable[i].ReplaceTextFile);
				}
				return val;
			}
		}

		internal double ReplaceTextFile
		{
			get
			{
				double num = PaneManagerContextEditor.AttachDrive(1619969);
				for (int i = PaneManagerContextEditor.SaveLine(1619977); i < lineAvailable.Count; i += PaneManagerContextEditor.SaveLine(1619981))
				{
					// This is a sum, not a max, so every item's HidePartition adds to the total.
					num += lineAvailable[i].HidePartition;
				}
				return num;
			}
		}

		internal bool HidePartition
		{
			get
			{
				return managerInitialized;
			}
			set
			{
				managerInitialized = value;
			}
		}

		internal bool DetachStore
		{
			get
			{
				return activeMessage;
			}
			set
			{
				activeMessage = value;
			}
		}

		internal bool PublishReference
		{
			get
			{
				return lastPropStore;
			}
			set
			{
				lastPropStore = value;
			}
		}

		internal AssemblyContext ProcessMenu
		{
			get
			{
				return childVariable;
			}
			set
			{
				childVariable = value;
			}
		}

		internal double SelectMenuItem
		{
			get
			{
				return messageCollection;
			}
			set
			{
				messageCollection = value;
			}
		}

		internal double DisableAssistant
		{
			get
			{
				return activeManager;
			}
			set
			{
				activeManager = value;
			}
		}

		internal OutlineList()
		{
			lineAvailable = new WindowOptions();
			lockMap = PaneManagerContextEditor.SaveLine(1620094);
			addressAvailable = null;
		}

		internal virtual WindowOptions DisposeMethod()
		{
			return lineAvailable;
		}

		internal static double AddAssembly(OutlineList lineAvailable, double managerInitialized)
		{
			// Uses the HidePartition of the LineLayout only when one is set and DetachStore is
			// false; otherwise a looked-up default applies.
			double num = ((lineAvailable.ProcessMenu.SaveAspect != null && !lineAvailable.DetachStore) ? lineAvailable.ProcessMenu.SaveAspect.HidePartition : PaneManagerContextEditor.AttachDrive(1619985));
			// This is the space left over. For example, with managerInitialized 100,
			// ProcessMenu.AddAssembly 10, CopyMethod 5 and num 3, num2 is 82 and num3 starts at
			// 13.
			double num2 = managerInitialized - lineAvailable.ProcessMenu.AddAssembly - lineAvailable.ProcessMenu.CopyMethod - num;
			double num3 = lineAvailable.ProcessMenu.AddAssembly + num;
			// When DetachStore is set, whether DisableAssistant reaches a threshold is compared
			// with a looked-up flag. Otherwise the flag alone decides whether DisableAssistant is
			// added.
			if ((lineAvailable.DetachStore ? ((!(lineAvailable.ProcessMenu.DisableAssistant >= PaneManagerContextEditor.AttachDrive(1619993)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1620001) ? 1 : 0) : PaneManagerContextEditor.SaveLine(1620005)) != 0)
			{
				num3 += lineAvailable.ProcessMenu.DisableAssistant;
			}
			// This mirrors the check above, but it subtracts DisableAssistant. Under DetachStore a
			// lookup decides; otherwise the test is whether the value is below a threshold.
			if ((lineAvailable.DetachStore ? PaneManagerContextEditor.SaveLine(1620017) : (lineAvailable.ProcessMenu.DisableAssistant < PaneManagerContextEditor.AttachDrive(1620009) ? 1 : 0)) != 0)
			{
				num3 -= lineAvailable.ProcessMenu.DisableAssistant;
			}
			// The integer part of ProcessMenu.HidePartition selects the mode. The first mode adds
			// a looked-up fraction of what remains after the content's own ReplaceTextFile, and
			// the second adds all of it. For example, with num2 82, ReplaceTextFile 40 and num3
			// 13, the second mode gives 55. Any other value leaves num3 unchanged.
			if ((int)lineAvailable.ProcessMenu.HidePartition == PaneManagerContextEditor.SaveLine(1620021))
			{
				num3 += (num2 - lineAvailable.ReplaceTextFile) / PaneManagerContextEditor.AttachDrive(1620025);
			}
			else if ((int)lineAvailable.ProcessMenu.HidePartition == PaneManagerContextEditor.SaveLine(1620033))
			{
				num3 = num3 + num2 - lineAvailable.ReplaceTextFile;
			}
			return num3;
		}

		internal virtual void ExitAssistant(EmulatorFactory lineAvailable)
		{
			// The base appends at the end; subclasses override this to order ServerDictionary
			// items.
			this.lineAvailable.Add(lineAvailable);
		}

		internal void CopyMethod()
		{
			// These are two indexes into the list, the earlier item and the candidate after it.
			// The loop condition compares the candidate's in-range test with a looked-up value.
			int managerInitialized = PaneManagerContextEditor.SaveLine(1620037);
			int activeMessage = PaneManagerContextEditor.SaveLine(1620041);
			while ((activeMessage < lineAvailable.Count ? 1 : 0) != PaneManagerContextEditor.SaveLine(1620045))
			{
				if (lineAvailable[managerInitialized].ProcessMenu(lineAvailable[activeMessage]))
				{
					lineAvailable[managerInitialized].SelectMenuItem(lineAvailable[activeMessage]);
					// The candidate index is not advanced after the removal, so the item that
					// slides into that slot is compared next with the same earlier item.
					lineAvailable.RemoveAt(activeMessage);
				}
				else
				{
					// On a refusal, the earlier index moves on and the candidate is placed at a
					// looked-up offset after it.
					managerInitialized += PaneManagerContextEditor.SaveLine(1620049);
					activeMessage = managerInitialized + PaneManagerContextEditor.SaveLine(1620053);
				}
			}
		}

		internal virtual void EditSymbol()
		{
			// This scans from the end toward the front. Items that are not ServerDictionary are
			// skipped, and the first ServerDictionary whose DetachVector stays non-empty stops the
			// whole scan.
			for (int i = lineAvailable.Count - PaneManagerContextEditor.SaveLine(1620061); (i < PaneManagerContextEditor.SaveLine(1620086) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1620090); i -= PaneManagerContextEditor.SaveLine(1620082))
			{
				if (lineAvailable[i] is ServerDictionary serverDictionary)
				{
					char[] chars = new char[PaneManagerContextEditor.SaveLine(1620065)];
					// The buffer's length and content come from looked-up data, and ChangeDomain
					// receives them before DetachVector is checked.
					PaneManagerContextEditor.ToggleDatabase(chars, 1620069);
					serverDictionary.ChangeDomain(chars);
					if (serverDictionary.DetachVector == "")
					{
						// An emptied item is removed only above a looked-up index, so an item at
						// or below that position stays in the list.
						if (i > PaneManagerContextEditor.SaveLine(1620078))
						{
							lineAvailable.RemoveAt(i);
						}
					}
					else
					{
						return;
					}
				}
			}
		}

		internal virtual OutlineList AttachNetwork()
		{
			return new OutlineList();
		}
	}
}
