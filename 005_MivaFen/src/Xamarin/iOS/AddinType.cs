/*
 * Assigns mask bits to the entries of a cluster-indexed array. DisconnectForm calls DeleteAddin
 * first and then visits each cluster with ResolveAssistant. It then runs SplitBookmark and
 * ReplaceFile, in that order. Cluster boundaries come from QuoteCondition, which yields the start
 * of the following cluster. BuildPage packs a rolling counter and a code into NavigateForm, and
 * ReplaceFile later reads that byte's low nibble.
 */
using System;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal partial class AddinType : PathStream
	{
		public AddinType()
		{
		}

		public bool DisconnectForm(FileInfo nodeInitialized, OtfFont nextData, MenuResolver childId)
		{
			DeleteAddin(childId);

			int length = childId.ReduceOutline;
			int cpNext;
			// With zero length, QuoteCondition is never called and the loop runs no iterations.
			int cpNextNext = length != 0 ? childId.QuoteCondition(0) : 0;

			for (int i = 0; i < length; i = cpNext)
			{
				childId.ResolveAssistant(i, cpNextNext);
				cpNext = cpNextNext;
				cpNextNext = childId.QuoteCondition(cpNext);
			}

			SplitBookmark(nodeInitialized, childId);
			ReplaceFile(nodeInitialized, childId);

			return false;
		}

		int BuildPage(SelectionTable[] nodeInitialized, XmlFileDictionary nextData, XmlFileDictionary childId, int sessionLength, int containerSet)
		{
			int v;
			for (v = nextData.ResolveServer.DisconnectForm; v < childId.ResolveServer.DisconnectForm; v++)
			{
				// The high nibble holds sessionLength and the low nibble holds containerSet, so
				// containerSet above 15 would overwrite counter bits.
				nodeInitialized[v].NavigateForm = (byte)((sessionLength << 4) | containerSet);
			}

			sessionLength += 1;
			// Wraps 15 back to 1, skipping 0, so the counter stays in 1..15 and fits the high
			// nibble.
			if (sessionLength == 16)
			{
				sessionLength = 1;
			}

			return sessionLength;
		}

		void SplitBookmark(FileInfo nodeInitialized, MenuResolver nextData)
		{
			int textColor = ((NetworkFactory)nodeInitialized.OpenPath).nodeInitialized;
			// A zero mask would OR in nothing, so the walk is skipped.
			if (textColor == 0)
			{
				return;
			}

			SelectionTable[] text = nextData.SortContext;

			int length = nextData.ReduceOutline;
			int cpNext;
			int cpNextNext = length != 0 ? nextData.QuoteCondition(0) : 0;

			for (int i = 0; i < length; i = cpNext)
			{
				// Code 18 marks only the cluster's first entry; otherwise up to three entries are
				// marked, capped at the cluster end.
				int count = text[i].SortContext == 18 ? 1 : Math.Min(3, cpNextNext - i);
				for (int j = i; j < i + count; j++)
				{
					text[j].OrderForm |= textColor;
				}
				cpNext = cpNextNext;
				cpNextNext = nextData.QuoteCondition(cpNext);
			}
		}

		void ReplaceFile(FileInfo nodeInitialized, MenuResolver nextData)
		{
			if (((NetworkFactory)nodeInitialized.OpenPath).nextData != null)
			{
				return;
			}

			int[] color = new int[4];

			int colorUnion = 0;
			int i;
			for (i = 0; i < 4; i += 1)
			{
				color[i] = nodeInitialized.HideTextFile.BuildFile((DockingPaneSerializer)NetworkScope.logID[i]);
				// A value equal to DisableDrive is treated as no mask, so it neither clears nor
				// sets bits.
				if (color[i] == nodeInitialized.HideTextFile.DisableDrive)
				{
					color[i] = 0;
				}
				colorUnion |= color[i];
			}

			if (colorUnion == 0)
			{
				return;
			}

			int colorNotUnion = ~colorUnion;

			int cq = 0;
			int cq1 = 4;
			SelectionTable[] text = nextData.SortContext;
			int length = nextData.ReduceOutline;
			int cpNext;
			int cpNextNext = length != 0 ? nextData.QuoteCondition(0) : 0;
			for (int c = 0; c < length; c = cpNext)
			{
				// cq1 is the previous cluster's state, with 4 meaning none. Take three code-0
				// clusters: the first gets color[0]. The second recolors the first to color[1] and
				// gets color[3]. The third recolors the second to color[2] and gets color[3].
				// Codes 6 and 8 reset the state, and codes 9–15 leave it unchanged.
				int operation = text[c].NavigateForm & 0x0F;
				switch (operation)
				{
					case 6:
					case 8:
						{
							cq1 = 4;
						}
						break;
					case 0:
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 7:
						{
							bool single = cq1 == 3 || cq1 == 0;
							if (single)
							{
								cq1 = cq1 == 3 ? 2 : 1;
								int j;
								for (j = cq; j < c; j += 1)
								{
									// All four looked-up masks are cleared before one is set, so
									// recoloring replaces the earlier mask.
									text[j].OrderForm = (text[j].OrderForm & colorNotUnion) | color[cq1];
								}
							}

							cq1 = single ? 3 : 0;
							for (int j = c; j < cpNextNext; j += 1)
							{
								text[j].OrderForm = (text[j].OrderForm & colorNotUnion) | color[cq1];
							}
						}
						break;
				}

				// cq is updated for every cluster, reset codes included.
				cq = c;
				cpNext = cpNextNext;
				cpNextNext = nextData.QuoteCondition(cpNext);
			}
		}
	}
}
