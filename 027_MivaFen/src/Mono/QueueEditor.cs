/*
 * Splits text segments into runs of code points that share a kind. EditComponent maps each code
 * point to a CommandManager kind using fixed numeric ranges. SortPane walks each segment's code
 * points and cuts a run wherever the kind changes. Each run is wrapped with a DomainEditor that
 * carries the segment's direction.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using MivaFen.Graphics.Text;

namespace MivaFen.Mono
{
	internal class QueueEditor
	{
		/// <summary>
		/// Neutral code points, those mapped to generatorHandle, join whatever run is open and
		/// never start a new one; a run is cut only when two different non-neutral kinds meet. Runs
		/// never cross segment boundaries. Every segment emits a final run, which is empty when the
		/// segment has no code points.
		/// </summary>
		internal static List<SelectionLoader> SortPane(List<ComponentFactory> segments)
		{
			DomainEditor properties;
			SelectionLoader run;
			List<SelectionLoader> runs = new List<SelectionLoader>();
			CommandManager currentKind = CommandManager.generatorHandle;
			List<int> pending = new List<int>();
			for (int i = 0; i < segments.Count; i++)
			{
				int[] characters = segments[i].optionsToken;
				for (int j = 0; j < characters.Length; j++)
				{
					CommandManager kind = EditComponent(characters[j], segments[i].filterList);
					// Example with kinds A, neutral, B: A opens the run and neutral joins it. B
					// differs from A, so the run [A, neutral] is emitted with kind A and B starts
					// a new one.
					if (kind == CommandManager.generatorHandle || currentKind == CommandManager.generatorHandle || kind == currentKind)
					{
						pending.Add(characters[j]);
					}
					else
					{
						// The closed run is labelled with currentKind, the kind before this code
						// point, not with kind.
						properties = new DomainEditor((segments[i].filterList == PdfTextDirection.RightToLeft) ? PluginInfo.generatorHandle : PluginInfo.activeUserData, currentKind, "");
						run = new SelectionLoader(pending.ToArray(), properties);
						runs.Add(run);
						pending.Clear();
						pending.Add(characters[j]);
					}
					// Neutral code points leave currentKind unchanged, so a run that starts
					// neutral takes the kind of its first non-neutral code point.
					if (kind != CommandManager.generatorHandle)
					{
						currentKind = kind;
					}
				}
				properties = new DomainEditor((segments[i].filterList == PdfTextDirection.RightToLeft) ? PluginInfo.generatorHandle : PluginInfo.activeUserData, currentKind, "");
				run = new SelectionLoader(pending.ToArray(), properties);
				runs.Add(run);
				pending.Clear();
				// Reset so that the next segment's first code point never closes a run.
				currentKind = CommandManager.generatorHandle;
			}
			return runs;
		}

		internal static CommandManager EditComponent(int codePoint, PdfTextDirection direction)
		{
			CommandManager result = CommandManager.generatorHandle;
			// Code points 0–591 are neutral in right-to-left segments and filterList otherwise.
			if (codePoint >= 0 && codePoint <= 591)
			{
				if (direction == PdfTextDirection.RightToLeft)
				{
					result = CommandManager.generatorHandle;
				}
				else
				{
					result = CommandManager.filterList;
				}
			}
			else if ((codePoint >= 1424 && codePoint <= 1535) || (codePoint >= 64256 && codePoint <= 64335))
			{
				result = CommandManager.pathID;
			}
			else if ((codePoint >= 1536 && codePoint <= 1791) || (codePoint >= 2160 && codePoint <= 2207) || (codePoint >= 2208 && codePoint <= 2303) || (codePoint >= 64336 && codePoint <= 65023) || (codePoint >= 65136 && codePoint <= 65279) || (codePoint >= 69312 && codePoint <= 69375))
			{
				result = CommandManager.handlerSet;
			}
			else if ((codePoint >= 2304 && codePoint <= 2431) || (codePoint >= 43232 && codePoint <= 43263) || (codePoint >= 72448 && codePoint <= 72543))
			{
				result = CommandManager.uriMap;
			}
			else if (codePoint >= 2432 && codePoint <= 2559)
			{
				result = CommandManager.rootVersion;
			}
			else if (codePoint >= 2560 && codePoint <= 2687)
			{
				result = CommandManager.syncObjectCount;
			}
			else if (codePoint >= 2688 && codePoint <= 2815)
			{
				result = CommandManager.lineCollection;
			}
			else if (codePoint >= 2816 && codePoint <= 2943)
			{
				result = CommandManager.lastVariable;
			}
			else if (codePoint >= 2944 && codePoint <= 3071)
			{
				result = CommandManager.optionsToken;
			}
			else if (codePoint >= 3072 && codePoint <= 3199)
			{
				result = CommandManager.syncObjectSet;
			}
			else if (codePoint >= 3200 && codePoint <= 3327)
			{
				result = CommandManager.handlerInstance;
			}
			else if (codePoint >= 3328 && codePoint <= 3455)
			{
				result = CommandManager.nextQuery;
			}
			else if (codePoint >= 3584 && codePoint <= 3711)
			{
				result = CommandManager.dataInitialized;
			}
			else if (codePoint >= 3712 && codePoint <= 3839)
			{
				result = CommandManager.rootLog;
			}
			else if ((codePoint >= 4096 && codePoint <= 4255) || (codePoint >= 43616 && codePoint <= 43647) || (codePoint >= 43488 && codePoint <= 43519))
			{
				result = CommandManager.lastFont;
			}
			else if ((codePoint >= 6016 && codePoint <= 6143) || (codePoint >= 6624 && codePoint <= 6655))
			{
				result = CommandManager.nextFont;
			}
			// Negative values and code points in no listed range stay generatorHandle, so SortPane
			// treats them as neutral.
			return result;
		}
	}
}
