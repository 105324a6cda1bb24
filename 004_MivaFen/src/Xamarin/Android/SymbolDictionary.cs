using System.Collections.Generic;

namespace MivaFen.Xamarin.Android
{
	internal class SymbolDictionary
	{
		/// <summary>
		/// Cuts each bidi run into smaller runs wherever the script changes; characters that have
		/// no script join whatever script is current.
		/// </summary>
		internal static List<NodeProvider> RemoveDevice(List<FunctionTable> bidiDirectionalClasses)
		{
			var list = new List<NodeProvider>();
			var assigned = AssistantInvoker.managerLength;
			var list2 = new List<int>();
			for (int i = 0; i < bidiDirectionalClasses.Count; i++)
			{
				int[] caption = bidiDirectionalClasses[i].caption;
				for (int j = 0; j < caption.Length; j++)
				{
					AssistantInvoker assistantInvoker = SymbolDictionary.SelectSymbol(caption[j], bidiDirectionalClasses[i].currentMessage);
					// Neutral characters, the first scripted character and characters of the same
					// script stay in the current run.
					if (assistantInvoker == AssistantInvoker.managerLength || assigned == AssistantInvoker.managerLength || assistantInvoker == assigned)
					{
						list2.Add(caption[j]);
					}
					else
					{
						AspectCollection type = (bidiDirectionalClasses[i].currentMessage == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft) ? AspectCollection.currentMessage : AspectCollection.managerLength;
						// The run being closed takes the script in force before the current
						// character; the current character then opens the next run.
						WindowSettings viewConnection = new WindowSettings(type, assigned, "");
						NodeProvider item = new NodeProvider(list2.ToArray(), viewConnection);
						list.Add(item);
						list2.Clear();
						list2.Add(caption[j]);
					}
					if (assistantInvoker != AssistantInvoker.managerLength)
					{
						assigned = assistantInvoker;
					}
				}
				AspectCollection type2 = (bidiDirectionalClasses[i].currentMessage == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft) ? AspectCollection.currentMessage : AspectCollection.managerLength;
				WindowSettings viewConnection2 = new WindowSettings(type2, assigned, "");
				NodeProvider item2 = new NodeProvider(list2.ToArray(), viewConnection2);
				list.Add(item2);
				list2.Clear();
				// The script is reset at each bidi run boundary, so runs never cross one.
				assigned = AssistantInvoker.managerLength;
			}
			return list;
		}

		/// <summary>
		/// Maps a code point to a script by Unicode block, returning the neutral value for anything
		/// not listed.
		/// </summary>
		internal static AssistantInvoker SelectSymbol(int unicode, Graphics.Text.PdfTextDirection textDirection)
		{
			AssistantInvoker assistantInvoker = AssistantInvoker.managerLength;
			// Basic Latin up to Latin Extended-B (0 to 591) counts as Latin only in left-to-right
			// text; in right-to-left text it stays neutral.
			if (unicode >= 0 && unicode <= 591)
			{
				if (textDirection != Graphics.Text.PdfTextDirection.RightToLeft)
				{
					assistantInvoker = AssistantInvoker.currentMessage;
				}
				else
				{
					assistantInvoker = AssistantInvoker.managerLength;
				}
			}
			else if ((unicode >= 1424 && unicode <= 1535) || (unicode >= 64256 && unicode <= 64335))
			{
				assistantInvoker = AssistantInvoker.generatorMap;
			}
			else if ((unicode >= 1536 && unicode <= 1791) || (unicode >= 2160 && unicode <= 2207) || (unicode >= 2208 && unicode <= 2303) || (unicode >= 64336 && unicode <= 65023) || (unicode >= 65136 && unicode <= 65279) || (unicode >= 69312 && unicode <= 69375))
			{
				assistantInvoker = AssistantInvoker.urlInstance;
			}
			else if ((unicode >= 2304 && unicode <= 2431) || (unicode >= 43232 && unicode <= 43263) || (unicode >= 72448 && unicode <= 72543))
			{
				assistantInvoker = AssistantInvoker.colorSet;
			}
			else if (unicode >= 2432 && unicode <= 2559)
			{
				assistantInvoker = AssistantInvoker.generatorCount;
			}
			else if (unicode >= 2560 && unicode <= 2687)
			{
				assistantInvoker = AssistantInvoker.keywords;
			}
			else if (unicode >= 2688 && unicode <= 2815)
			{
				assistantInvoker = AssistantInvoker.idCollection;
			}
			else if (unicode >= 2816 && unicode <= 2943)
			{
				assistantInvoker = AssistantInvoker.versionCount;
			}
			else if (unicode >= 2944 && unicode <= 3071)
			{
				assistantInvoker = AssistantInvoker.caption;
			}
			else if (unicode >= 3072 && unicode <= 3199)
			{
				assistantInvoker = AssistantInvoker.rootSyncObject;
			}
			else if (unicode >= 3200 && unicode <= 3327)
			{
				assistantInvoker = AssistantInvoker.activeValues;
			}
			else if (unicode >= 3328 && unicode <= 3455)
			{
				assistantInvoker = AssistantInvoker.categoryCollection;
			}
			else if (unicode >= 3584 && unicode <= 3711)
			{
				assistantInvoker = AssistantInvoker.logToken;
			}
			else if (unicode >= 3712 && unicode <= 3839)
			{
				assistantInvoker = AssistantInvoker.valuesCollection;
			}
			else if ((unicode >= 4096 && unicode <= 4255) || (unicode >= 43616 && unicode <= 43647) || (unicode >= 43488 && unicode <= 43519))
			{
				assistantInvoker = AssistantInvoker.optionsAvailable;
			}
			else if ((unicode >= 6016 && unicode <= 6143) || (unicode >= 6624 && unicode <= 6655))
			{
				assistantInvoker = AssistantInvoker.lastSyncObject;
			}
			return assistantInvoker;
		}
	}
}
