/*
 * Splits the integer sequences of a list of DeploymentSerializer items into runs of consecutive
 * values that share a classification, and wraps each run in a ContextAttribute. NavigateXmlFile
 * classifies one value by testing it against a chain of ranges whose bounds it resolves through
 * SaveLine. OrderPartition keeps the current classification in tp and collects values in cd. It
 * flushes cd when a value breaks the run and again at the end of each item, so runs never span two
 * items.
 */
using MivaFen.Graphics.Text;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
	class DriveManager
	{
		internal static List<ContextAttribute> OrderPartition(List<DeploymentSerializer> lineAvailable)
		{

			List<ContextAttribute> list = new List<ContextAttribute>() ;					
			// tp is the classification of the run being built; it starts from a key value here and
			// is reset to a key value after each item.
			TemplateToken tp = (TemplateToken)PaneManagerContextEditor.SaveLine(1401978);											
			List<int> cd = new List<int>();

			for (int m = PaneManagerContextEditor.SaveLine(1401982); m < lineAvailable.Count; m = PaneManagerContextEditor.SaveLine(1402042) + m)
			{
				int[] events = lineAvailable[m].lastPropStore;								

				for (int x = PaneManagerContextEditor.SaveLine(1401986); x < events.Length; x = PaneManagerContextEditor.SaveLine(1402022) + x)
				{
					// Each value is classified together with the item's activeMessage, which
					// NavigateXmlFile uses only in its first branch.
					TemplateToken cu = NavigateXmlFile(events[x], lineAvailable[m].activeMessage);	
					// If either the new or the current classification equals its key value, a key
					// flag alone decides whether the value joins the run; otherwise it joins only
					// when the classifications match.
					if (((int)cu == PaneManagerContextEditor.SaveLine(1401990) || (int)tp == PaneManagerContextEditor.SaveLine(1401994)) ? IsFlagged(1401998) : cu == tp)
					{
						cd.Add(events[x]);												
					}
					else
					{
						// The run's scope is one of two key values, picked by the item's
						// activeMessage.
						DirectoryScope vci = (DirectoryScope)((int)lineAvailable[m].activeMessage == PaneManagerContextEditor.SaveLine(1402002) ? PaneManagerContextEditor.SaveLine(1402010) : PaneManagerContextEditor.SaveLine(1402006));
						// tp still holds the class of the run being closed, because the update
						// below has not yet run for this value.
						DatabaseQueue element = new DatabaseQueue(vci, tp, "");

						// ToArray copies cd, so the Clear that follows leaves the stored run
						// intact.
						ContextAttribute container2 = new ContextAttribute(cd.ToArray(), element);

						list.Add(container2);											
						cd.Clear();														
						cd.Add(events[x]);												
					}
					// tp follows cu only when the comparison of cu against a key value gives the
					// expected key result; otherwise the next run keeps the earlier class.
					if (((int)cu == PaneManagerContextEditor.SaveLine(1402014) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1402018))
					{
						tp = cu;														
					}
				}
				// Closes the item's last run; for an item with no values cd is empty, and an entry
				// with an empty array is still added.
				DirectoryScope tn = (DirectoryScope)((int)lineAvailable[m].activeMessage == PaneManagerContextEditor.SaveLine(1402026) ? PaneManagerContextEditor.SaveLine(1402034) : PaneManagerContextEditor.SaveLine(1402030));
				DatabaseQueue lt = new DatabaseQueue(tn, tp, "");


				ContextAttribute container = new ContextAttribute(cd.ToArray(), lt);


				list.Add(container);													
				cd.Clear();																
				tp = (TemplateToken)PaneManagerContextEditor.SaveLine(1402038);													
			}

			return list;																	
		}

		/// <summary>
		/// Starts from a default class and checks the ranges in order. The first branch that
		/// matches sets the result, so overlapping ranges resolve to the earlier branch. Several
		/// tests use IsBetween to choose between a bare key flag and a full MatchesRange check.
		/// </summary>
		private static TemplateToken NavigateXmlFile(int lineAvailable, PdfTextDirection managerInitialized)
		{
			TemplateToken view = (TemplateToken)PaneManagerContextEditor.SaveLine(1402046);											
			if (MatchesRange(lineAvailable, 1402050, 1402054, 1402062, 1402058))
			{
				if ((int)managerInitialized == PaneManagerContextEditor.SaveLine(1402066))
				{
					view = (TemplateToken)PaneManagerContextEditor.SaveLine(1402070);												
				}
				else
				{
					view = (TemplateToken)PaneManagerContextEditor.SaveLine(1402074);												
				}
			}
			else if (IsBetween(lineAvailable, 1402078, 1402082)
				? IsFlagged(1402102)
				: MatchesRange(lineAvailable, 1402086, 1402090, 1402098, 1402094))
			{
				view = (TemplateToken)PaneManagerContextEditor.SaveLine(1402106);												
			}
			else if ((IsBetween(lineAvailable, 1402110, 1402114)
				|| IsBetween(lineAvailable, 1402118, 1402122)
				|| IsBetween(lineAvailable, 1402126, 1402130)
				|| IsBetween(lineAvailable, 1402134, 1402138)
				|| IsBetween(lineAvailable, 1402142, 1402146))
				? IsFlagged(1402166)
				: MatchesRange(lineAvailable, 1402150, 1402154, 1402162, 1402158))
			{
				view = (TemplateToken)PaneManagerContextEditor.SaveLine(1402170);												
			}
			else if ((IsBetween(lineAvailable, 1402174, 1402178)
				|| IsBetween(lineAvailable, 1402182, 1402186))
				? IsFlagged(1402206)
				: MatchesRange(lineAvailable, 1402190, 1402194, 1402202, 1402198))
			{
				view = (TemplateToken)PaneManagerContextEditor.SaveLine(1402210);												
			}
			else if (MatchesRange(lineAvailable, 1402214, 1402218, 1402226, 1402222))
			{
				view = (TemplateToken)PaneManagerContextEditor.SaveLine(1402230);												
			}
			else if (MatchesRange(lineAvailable, 1402234, 1402238, 1402246, 1402242))
			{
				view = (TemplateToken)PaneManagerContextEditor.SaveLine(1402250);												
			}
			else if (MatchesRange(lineAvailable, 1402254, 1402258, 1402266, 1402262))
			{
				view = (TemplateToken)PaneManagerContextEditor.SaveLine(1402270);												
			}
			else if (MatchesRange(lineAvailable, 1402274, 1402278, 1402286, 1402282))
			{
				view = (TemplateToken)PaneManagerContextEditor.SaveLine(1402290);												
			}
			else if (MatchesRange(lineAvailable, 1402294, 1402298, 1402306, 1402302))
			{
				view = (TemplateToken)PaneManagerContextEditor.SaveLine(1402310);												
			}
			else if (MatchesRange(lineAvailable, 1402314, 1402318, 1402326, 1402322))
			{
				view = (TemplateToken)PaneManagerContextEditor.SaveLine(1402330);												
			}
			else if (MatchesRange(lineAvailable, 1402334, 1402338, 1402346, 1402342))
			{
				view = (TemplateToken)PaneManagerContextEditor.SaveLine(1402350);												
			}
			else if (MatchesRange(lineAvailable, 1402354, 1402358, 1402366, 1402362))
			{
				view = (TemplateToken)PaneManagerContextEditor.SaveLine(1402370);												
			}
			else if (MatchesRange(lineAvailable, 1402374, 1402378, 1402386, 1402382))
			{
				view = (TemplateToken)PaneManagerContextEditor.SaveLine(1402390);												
			}
			else if (MatchesRange(lineAvailable, 1402394, 1402398, 1402406, 1402402))
			{
				view = (TemplateToken)PaneManagerContextEditor.SaveLine(1402410);												
			}
			else if ((IsBetween(lineAvailable, 1402414, 1402418)
				|| IsBetween(lineAvailable, 1402422, 1402426))
				? IsFlagged(1402446)
				: MatchesRange(lineAvailable, 1402430, 1402434, 1402442, 1402438))
			{
				view = (TemplateToken)PaneManagerContextEditor.SaveLine(1402450);												
			}
			else if (IsBetween(lineAvailable, 1402454, 1402458)
				? IsFlagged(1402478)
				: MatchesRange(lineAvailable, 1402462, 1402466, 1402474, 1402470))
			{
				view = (TemplateToken)PaneManagerContextEditor.SaveLine(1402482);												
			}

			return view;																	
		}

		/// <summary>
		/// Both bounds are inclusive.
		/// </summary>
		private static bool IsBetween(int value, int lowKey, int highKey)
		{
			return value >= PaneManagerContextEditor.SaveLine(lowKey) && value <= PaneManagerContextEditor.SaveLine(highKey);
		}

		/// <summary>
		/// Only the low eight bits of the resolved value count: (byte)256 is 0, so a value of 256
		/// reads as not flagged.
		/// </summary>
		private static bool IsFlagged(int key)
		{
			return (byte)PaneManagerContextEditor.SaveLine(key) != 0;
		}

		/// <summary>
		/// Below the low bound, the belowKey flag decides. Otherwise the result is whether "value
		/// is above the high bound", taken as 0 or 1, equals the aboveKey value. The high bound is
		/// never checked for values under the low bound.
		/// </summary>
		private static bool MatchesRange(int value, int lowKey, int highKey, int belowKey, int aboveKey)
		{
			if (value < PaneManagerContextEditor.SaveLine(lowKey))
			{
				return IsFlagged(belowKey);
			}
			return (value > PaneManagerContextEditor.SaveLine(highKey) ? 1 : 0) == PaneManagerContextEditor.SaveLine(aboveKey);
		}
	}
}
