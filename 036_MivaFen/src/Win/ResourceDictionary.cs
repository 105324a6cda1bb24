/*
 * Parses a contextual substitution table and applies it to glyph sequences. Working from the table
 * start, SelectImage reads a NodeList and three AssistantProvider classifiers: one for the glyphs
 * before a span, one for the span itself and one for the glyphs after it. It then reads a list of
 * AssistantTree rules for each class. DisableQueue picks rules by the first glyph's class, checks
 * the span forward, the preceding glyphs backward and the following glyphs forward, each with its
 * own classifier. It then rewrites the matched span with the StreamHelper lookups in
 * RemoveEmulator.AddOptions.ClearConfig. SelectImage must run first, because DisableQueue and
 * DeleteConnection read its fields.
 */
using System.Collections.Generic;
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class ResourceDictionary : DiskList
	{
		private NodeList rootFont;

		/// <summary>
		/// Classifies the glyphs before the span; its classes are compared with FindProject.
		/// </summary>
		private AssistantProvider activeNames;

		/// <summary>
		/// Classifies the span glyphs, including the first, whose class picks the rule list.
		/// </summary>
		private AssistantProvider filterInstance;

		/// <summary>
		/// Classifies the glyphs after the span; its classes are compared with ExitIcon.
		/// </summary>
		private AssistantProvider windowLength;

		/// <summary>
		/// Rule lists indexed by the first glyph's class; entries stay null where the offset was
		/// zero.
		/// </summary>
		private AssistantTree[][] categoryPosition;


		// end files

		internal ResourceDictionary()
		{
		}






		// props

		internal NodeList ToggleIcon
		{
			get { return rootFont; }
		}

		internal AssistantProvider ConnectToolbar
		{
			get { return activeNames; }
		}

		internal AssistantProvider ShowAspect
		{
			get { return filterInstance; }
		}

		internal AssistantProvider DetachOutline
		{
			get { return windowLength; }
		}

		internal AssistantTree[][] AttachDomain
		{
			get { return categoryPosition; }
		}


		// static methods
		internal static ResourceDictionary SelectImage(Stream dataSet)
		{
			long s = dataSet.Position;

			ResourceDictionary act = new ResourceDictionary();


			act.containerMap = PrintActivator(dataSet, ref act.isValid);
			ushort offsetToLookupList = PrintActivator(dataSet, ref act.isValid);
			ushort offsetToFeatureVariationList = PrintActivator(dataSet, ref act.isValid);
			ushort offsetToLookupList1 = PrintActivator(dataSet, ref act.isValid);
			ushort offsetToFeatureVariationList1 = PrintActivator(dataSet, ref act.isValid);

			ushort featureVariationRecordCount = PrintActivator(dataSet, ref act.isValid);
			ushort[] variationOffsets = new ushort[featureVariationRecordCount];

			DisableToolbox(dataSet, variationOffsets, ref act.isValid);

			if (offsetToLookupList > 0)
			{
				long s1 = dataSet.Seek(s + offsetToLookupList, SeekOrigin.Begin);
				act.rootFont = NodeList.DisposeActivator(dataSet);
			}

			if (offsetToFeatureVariationList > 0)
			{
				long s2 = dataSet.Seek(s + offsetToFeatureVariationList, SeekOrigin.Begin);
				act.activeNames = AssistantProvider.DisposeActivator(dataSet);
			}

			if (offsetToLookupList1 > 0)
			{
				long s3 = dataSet.Seek(s + offsetToLookupList1, SeekOrigin.Begin);
				act.filterInstance = AssistantProvider.DisposeActivator(dataSet);
			}

			if (offsetToFeatureVariationList1 > 0)
			{
				long s4 = dataSet.Seek(s + offsetToFeatureVariationList1, SeekOrigin.Begin);
				act.windowLength = AssistantProvider.DisposeActivator(dataSet);
			}


			act.categoryPosition = new AssistantTree[featureVariationRecordCount][];

			for (int i = 0; i < featureVariationRecordCount; i++)
			{
				if (variationOffsets[i] != 0)
				{
					long s1 = dataSet.Seek(s + variationOffsets[i], SeekOrigin.Begin);

					ushort offsetCount = PrintActivator(dataSet, ref act.isValid);
					ushort[] offsets = new ushort[offsetCount];

					DisableToolbox(dataSet, offsets, ref act.isValid);

					act.categoryPosition[i] = new AssistantTree[offsetCount];

					for (int j = 0; j < offsetCount; j++)
					{
						// A rule offset is relative to its set's start, which is itself relative
						// to the table start.
						long s2 = dataSet.Seek(s + variationOffsets[i] + offsets[j], SeekOrigin.Begin);
						act.categoryPosition[i][j] = AssistantTree.DisposeActivator(dataSet);
					}
				}
			}

			return act;
		}

		internal override ushort[] DisableQueue(params ushort[] dataSet)
		{
			List<ushort> list = new List<ushort>(dataSet.Length);

			for (int i = 0; i < dataSet.Length; i++)
			{
				bool processed = false;

				// find first record
				int recordIndex1 = rootFont.GenerateLine(dataSet[i]);

				// Index -1 means the glyph is not covered, so it is copied through unchanged.
				if (recordIndex1 != -1 && recordIndex1 < categoryPosition.Length)
				{
					int recordIndex2 = filterInstance.AttachSolution(dataSet[i]);

					// find second record
					if (recordIndex2 != -1 && recordIndex2 < categoryPosition.Length && categoryPosition[recordIndex2] != null)
					{
						foreach (AssistantTree record in categoryPosition[recordIndex2])
						{
							int j = 0;
							int k = i + 1;

							// ChangeImage covers the span glyphs after the first, so matching
							// starts at i + 1.
							while (k < dataSet.Length && j < record.ChangeImage.Length)
							{
								recordIndex2 = filterInstance.AttachSolution(dataSet[k]);

								if (recordIndex2 != record.ChangeImage[j])
									break;

								k++;
								j++;
							}

							if (j == record.ChangeImage.Length)
							{
								j = 0;
								// Backward context is read outward from the glyph just before the
								// span, so FindProject[0] is compared with the nearest preceding
								// glyph.
								k = i - 1;

								while (k >= 0 && j < record.FindProject.Length)
								{
									recordIndex2 = activeNames.AttachSolution(dataSet[k]);

									if (recordIndex2 != record.FindProject[j])
										break;

									k--;
									j++;
								}

								if (j == record.FindProject.Length)
								{
									j = 0;
									// Forward context starts after the last span glyph, at i +
									// ChangeImage.Length + 1.
									k = i + record.ChangeImage.Length + 1;

									while (k < dataSet.Length && j < record.ExitIcon.Length)
									{
										recordIndex2 = windowLength.AttachSolution(dataSet[k]);

										if (recordIndex2 != record.ExitIcon[j])
											break;

										k++;
										j++;
									}

									if (j == record.ExitIcon.Length)
									{
										int[] order = record.ProcessBuilder;

										// An invalid pair list skips this rule and moves on to the
										// next one in the set.
										if (!IsSubstitutionValid(order, record.ChangeImage.Length, RemoveEmulator.AddOptions.ClearConfig))
											continue;

										// The span is the first glyph plus ChangeImage.Length
										// more. The forward match above guarantees that all of
										// them lie inside the input.
										ushort[] matched = new ushort[record.ChangeImage.Length + 1];
										System.Array.Copy(dataSet, i, matched, 0, matched.Length);

										j = 0;

										// Pairs are applied in order to the copy, so two pairs on
										// the same position chain their lookups. Example: input
										// [x,a,b,y] with i = 1, a ChangeImage of length 1 matching
										// b, and one pair {1,5}. matched becomes [a, lookup5(b)],
										// the output gains a and lookup5(b), and i jumps to 2, so
										// the loop continues at y.
										while (j < order.Length)
										{
											int oct = order[j];
											int ms = order[j + 1];

											int ushort_1 = matched[oct];

											StreamHelper sharpProperty = RemoveEmulator.AddOptions.ClearConfig[ms] as StreamHelper;

											matched[oct] = (ushort)sharpProperty.ProcessTeltanex(ushort_1);

											j += 2;
										}

										// add replacements glyph
										list.AddRange(matched);

										processed = true;

										i = i + record.ChangeImage.Length;

										break;
									}
								}
							}
						}
					}
				}


				if (processed == false)
				{
					list.Add(dataSet[i]); // add original glyph
				}
			}

			return list.ToArray();
		}

		internal override bool DeleteConnection(int dataSet)
		{
			return rootFont.DeleteConnection(dataSet);
		}

		private static bool IsSubstitutionValid(int[] order, int inputCount, System.Collections.IList lookups)
		{
			// Positions may run from 0 to inputCount inclusive, because matched holds inputCount +
			// 1 glyphs. Lookup indices must address a StreamHelper in lookups.
			if (order == null || order.Length % 2 != 0 || lookups == null)
				return false;

			for (int j = 0; j < order.Length; j += 2)
			{
				int oct = order[j];
				int ms = order[j + 1];

				if (oct < 0 || oct > inputCount || ms < 0 || ms >= lookups.Count || !(lookups[ms] is StreamHelper))
					return false;
			}

			return true;
		}

		public override string ToString()
		{
			string name = "GSUB";

			return name;
		}
	}

}
