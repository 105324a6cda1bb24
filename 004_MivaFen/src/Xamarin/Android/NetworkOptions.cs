/*
 * Runs a per-segment pass over a SolutionTree, then writes bit masks into each entry's
 * CloneDomain. Each loop walks the same segments [start, end): DisposeActivity gives the entry
 * count and RegisterConfig(start) gives the next boundary. JoinImage calls ChangePage, then
 * IncreaseBuilder on each segment, then the base mask and finally the joining masks, so the mask
 * passes see the entries as the earlier steps left them.
 */
using System;
using MivaFen;
using MivaFen.Features;
using MivaFen.Files;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.IO;
using MivaFen.Resources;
using MivaFen.Resources.Actions;
using MivaFen.Xamarin.Android;

namespace MivaFen.Xamarin.Android
{
	partial class NetworkOptions: ComponentSettings
	{
		public NetworkOptions()
		{
		}

		public bool JoinImage(ResourceStream stream, OtfFont font, SolutionTree tree)
		{
			ChangePage(tree);

			int count = tree.DisposeActivity;
			int start = 0;
			int end = count != 0 ? tree.RegisterConfig(0) : 0;
			while (start < count)
			{
				tree.IncreaseBuilder(start, end);
				start = end;
				end = tree.RegisterConfig(start);
			}

			ApplyBaseMask(stream, tree);
			ApplyJoiningMasks(stream, tree);
			// Always returns false, whatever the passes did.
			return false;
		}

		int SetClusterCodes(EditorDictionary[] entries, PageDictionary first, PageDictionary last, int counter, int flags)
		{
			for (int i = first.ReduceOutline.JoinImage; i < last.ReduceOutline.JoinImage; i++)
			{
				// The counter goes in the high nibble and the flags in the low nibble; for
				// example, counter 2 and flags 5 give 0x25.
				entries[i].CleanMethod = (byte)((counter << 4) | flags);
			}

			counter++;
			// Wraps from 15 back to 1, skipping 0.
			if (counter == 16)
			{
				counter = 1;
			}
			return counter;
		}


		void ApplyBaseMask(ResourceStream stream, SolutionTree tree)
		{
			StubHelper helper = (StubHelper)stream.UncheckActivator;
			int mask = helper.versionCache;
			if (mask == 0)
			{
				return;
			}

			EditorDictionary[] entries = tree.ReducePackage;
			int count = tree.DisposeActivity;
			int start = 0;
			int end = count != 0 ? tree.RegisterConfig(0) : 0;
			while (start < count)
			{
				// If a segment's first entry has RegisterWindow 18, only that entry gets the mask;
				// otherwise the mask goes on at most the segment's first three entries.
				int length = entries[start].RegisterWindow == 18 ? 1 : Math.Min(3, end - start);
				for (int i = start; i < start + length; i++)
				{
					entries[i].CloneDomain |= mask;
				}
				start = end;
				end = tree.RegisterConfig(start);
			}
		}


		void ApplyJoiningMasks(ResourceStream stream, SolutionTree tree)
		{
			StubHelper helper = (StubHelper)stream.UncheckActivator;
			if (helper.currentHandler != null)
			{
				return;
			}

			int[] masks = new int[4];
			int allMasks = 0;
			for (int i = 0; i < 4; i++)
			{
				masks[i] = stream.PublishActivity.RebuildIcon((DiskAttribute)AssemblyInvoker.idPosition[i]);
				// A lookup equal to TestAction counts as no mask.
				if (masks[i] == stream.PublishActivity.TestAction)
				{
					masks[i] = 0;
				}
				allMasks |= masks[i];
			}

			if (allMasks == 0)
			{
				return;
			}

			int clearMask = ~allMasks;
			int previousStart = 0;
			int state = 4;
			EditorDictionary[] entries = tree.ReducePackage;
			int count = tree.DisposeActivity;
			int start = 0;
			int end = count != 0 ? tree.RegisterConfig(0) : 0;
			while (start < count)
			{
				// The low nibble of CleanMethod, which holds the flags part written by
				// SetClusterCodes.
				int joiningType = entries[start].CleanMethod & 15;
				switch (joiningType)
				{
					// Types 6 and 8 break a run; types 9 to 15 match no case and leave the state
					// and all entries unchanged.
					case 6:
					case 8:
						state = 4;
						break;
					case 0:
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 7:
						bool joined = state == 3 || state == 0;
						if (joined)
						{
							// For three joinable segments A, B and C: A gets masks[0]; at B, A
							// becomes masks[1] and B gets masks[3]; at C, B becomes masks[2] and C
							// gets masks[3].
							state = state == 3 ? 2 : 1;
							for (int i = previousStart; i < start; i++)
							{
								// Clearing all four masks first leaves exactly one of them on each
								// entry.
								entries[i].CloneDomain = (entries[i].CloneDomain & clearMask) | masks[state];
							}
						}

						state = joined ? 3 : 0;
						for (int i = start; i < end; i++)
						{
							entries[i].CloneDomain = (entries[i].CloneDomain & clearMask) | masks[state];
						}
						break;
				}

				// The previous segment advances for every joining type, including ones that reset
				// or skip.
				previousStart = start;
				start = end;
				end = tree.RegisterConfig(start);
			}
		}
	}
}
