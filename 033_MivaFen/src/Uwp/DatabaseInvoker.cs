/*
 * Groups code points by the class LoadDrive assigns them. Each group becomes a TextFileHelper
 * whose NetworkList carries a direction (2 for PdfTextDirection.RightToLeft, otherwise 1) and the
 * group's class. Code points of class BuilderContext.nextLine are neutral: they join the open
 * group without changing its class. Groups never cross from one input run to the next, because
 * each run ends with a flush and a reset.
 */
using MivaFen.Graphics.Text;
using System.Collections.Generic;

namespace MivaFen.Uwp
{
	internal class DatabaseInvoker
	{
		/// <summary>
		/// For classes [A, neutral, B] in one run, the output is the group [x, y] under A, then [z]
		/// under B.
		/// </summary>
		internal static List<TextFileHelper> JoinTemplate(List<ActivatorResolver> activeCategory)
		{
			List<TextFileHelper> list = new List<TextFileHelper>();
			BuilderContext builderContext = BuilderContext.nextLine;
			List<int> list2 = new List<int>();
			TextFileHelper tempContext;
			for (int i = 0; i < activeCategory.Count; i++)
			{
				int[] idToken = activeCategory[i].idToken;
				for (int j = 0; j < idToken.Length; j++)
				{
					BuilderContext builderContext2 = DatabaseInvoker.LoadDrive(idToken[j], activeCategory[i].manager);
					// A neutral code point, a group with no class yet, or a matching class extends
					// the current group; otherwise the group is closed under its class and a new
					// one starts.
					if (builderContext2 == BuilderContext.nextLine || builderContext == BuilderContext.nextLine || builderContext2 == builderContext)
					{
						list2.Add(idToken[j]);
					}
					else
					{
						var tempStore = new NetworkList((FormContext)((activeCategory[i].manager == PdfTextDirection.RightToLeft) ? 2 : 1), builderContext, "");
						tempContext = new TextFileHelper(list2.ToArray(), tempStore);
						list.Add(tempContext);
						list2.Clear();
						list2.Add(idToken[j]);
					}
					if (builderContext2 != BuilderContext.nextLine)
					{
						builderContext = builderContext2;
					}
				}
				// Runs even when the run's idToken array is empty, so every run yields at least
				// one TextFileHelper, possibly with no code points.
				var tempStore2 = new NetworkList((FormContext)((activeCategory[i].manager == PdfTextDirection.RightToLeft) ? 2 : 1), builderContext, "");
				tempContext = new TextFileHelper(list2.ToArray(), tempStore2);
				list.Add(tempContext);
				list2.Clear();
				// Reset so the next run starts with no class.
				builderContext = BuilderContext.nextLine;
			}
			return list;
		}

		/// <summary>
		/// Checks the ranges in order and returns the first match; negative or uncovered code
		/// points, such as 3500, are neutral. 0 to 591 is neutral under RightToLeft and
		/// BuilderContext.manager otherwise, and 1500 maps to messageCount.
		/// </summary>
		internal static BuilderContext LoadDrive(int activeCategory, PdfTextDirection nextLine)
		{
			BuilderContext result = BuilderContext.nextLine;
			if (activeCategory >= 0 && activeCategory <= 591)
			{
				result = (nextLine == PdfTextDirection.RightToLeft) ? BuilderContext.nextLine : BuilderContext.manager;
			}
			else if ((activeCategory >= 1424 && activeCategory <= 1535) || (activeCategory >= 64256 && activeCategory <= 64335))
			{
				result = BuilderContext.messageCount;
			}
			else if ((activeCategory >= 1536 && activeCategory <= 1791) || (activeCategory >= 2160 && activeCategory <= 2207) || (activeCategory >= 2208 && activeCategory <= 2303) || (activeCategory >= 64336 && activeCategory <= 65023) || (activeCategory >= 65136 && activeCategory <= 65279) || (activeCategory >= 69312 && activeCategory <= 69375))
			{
				result = BuilderContext.captionLength;
			}
			else if ((activeCategory >= 2304 && activeCategory <= 2431) || (activeCategory >= 43232 && activeCategory <= 43263) || (activeCategory >= 72448 && activeCategory <= 72543))
			{
				result = BuilderContext.userDataToken;
			}
			else if (activeCategory >= 2432 && activeCategory <= 2559)
			{
				result = BuilderContext.lastReason;
			}
			else if (activeCategory >= 2560 && activeCategory <= 2687)
			{
				result = BuilderContext.captionMap;
			}
			else if (activeCategory >= 2688 && activeCategory <= 2815)
			{
				result = BuilderContext.idAvailable;
			}
			else if (activeCategory >= 2816 && activeCategory <= 2943)
			{
				result = BuilderContext.managerHandle;
			}
			else if (activeCategory >= 2944 && activeCategory <= 3071)
			{
				result = BuilderContext.idToken;
			}
			else if (activeCategory >= 3072 && activeCategory <= 3199)
			{
				result = BuilderContext.generatorHeader;
			}
			else if (activeCategory >= 3200 && activeCategory <= 3327)
			{
				result = BuilderContext.lockToken;
			}
			else if (activeCategory >= 3328 && activeCategory <= 3455)
			{
				result = BuilderContext.userDataLength;
			}
			else if (activeCategory >= 3584 && activeCategory <= 3711)
			{
				result = BuilderContext.childCaption;
			}
			else if (activeCategory >= 3712 && activeCategory <= 3839)
			{
				result = BuilderContext.pathID;
			}
			else if ((activeCategory >= 4096 && activeCategory <= 4255) || (activeCategory >= 43616 && activeCategory <= 43647) || (activeCategory >= 43488 && activeCategory <= 43519))
			{
				result = BuilderContext.lineCollection;
			}
			else if ((activeCategory >= 6016 && activeCategory <= 6143) || (activeCategory >= 6624 && activeCategory <= 6655))
			{
				result = BuilderContext.childOutput;
			}
			return result;
		}
	}
}
