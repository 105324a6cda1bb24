/*
 * Parses a table that maps glyph runs to replacement glyphs and applies it to a glyph sequence.
 * SelectImage reads a header of offsets measured from the table start. Through them it reaches a
 * NodeList, a glyph classifier (AssistantProvider) and, for each class, a list of BookmarkToken
 * rules. DisableQueue walks the input glyphs: the NodeList must find a glyph, the glyph's class
 * picks a rule list, and the first rule whose ChangeImage classes match the following glyphs is
 * applied through the StreamHelper lookups in RemoveEmulator.AddOptions.ClearConfig. SelectImage
 * must run before DisableQueue or DeleteConnection, which both use its parsed fields.
 */
using System.Collections.Generic;
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class ActionToken : TreeNodeDictionary
	{
		private NodeList rootFont;

		private AssistantProvider previousUserData;
		/// <summary>
		/// Indexed by the class of the first glyph; an entry stays null when its offset was zero.
		/// </summary>
		private BookmarkToken[][] parentSession;


		// end files

		internal ActionToken()
		{
		}


		// props
		internal AssistantProvider CloneReference
		{
			get { return previousUserData; }
		}

		internal BookmarkToken[][] DisposeConfig
		{
			get { return parentSession; }
		}

		// static methods
		internal static ActionToken SelectImage(Stream dataSet)
		{
			// Every header offset is measured from this start position.
			long s = dataSet.Position;

			ActionToken act = new ActionToken();


			act.containerMap = PrintActivator(dataSet, ref act.isValid);
			ushort offsetToLookupList = PrintActivator(dataSet, ref act.isValid);
			ushort offsetToFeatureVariationList = PrintActivator(dataSet, ref act.isValid);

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
				act.previousUserData = AssistantProvider.DisposeActivator(dataSet);
			}



			act.parentSession = new BookmarkToken[featureVariationRecordCount][];

			for (int i = 0; i < featureVariationRecordCount; i++)
			{
				if (variationOffsets[i] != 0)
				{
					// Rule offsets inside a set are relative to the set's own start, so both
					// offsets are added below.
					long s1 = dataSet.Seek(s + variationOffsets[i], SeekOrigin.Begin);

					ushort offsetCount = PrintActivator(dataSet, ref act.isValid);
					ushort[] offsets = new ushort[offsetCount];

					DisableToolbox(dataSet, offsets, ref act.isValid);

					act.parentSession[i] = new BookmarkToken[offsetCount];


					for (int j = 0; j < offsetCount; j++)
					{
						long s2 = dataSet.Seek(s + variationOffsets[i] + offsets[j], SeekOrigin.Begin);
						act.parentSession[i][j] = BookmarkToken.DisposeActivator(dataSet);
					}
				}
			}

			return act;
		}

		internal override bool DeleteConnection(int dataSet)
		{
			return rootFont.DeleteConnection(dataSet);
		}

		private static bool IsSubstitutionValid(int[] order, int inputCount, System.Collections.IList lookups)
		{
			// order is read as (position, lookup index) pairs. A position may be 0 through
			// inputCount, because the span is the first glyph plus inputCount more. Example: order
			// {0,3,2,1} with inputCount 2 passes when lookups has at least four entries and
			// entries 3 and 1 are StreamHelper.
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

		internal override ushort[] DisableQueue(params ushort[] dataSet)
		{
			List<ushort> list = new List<ushort>(dataSet.Length);

			for (int i = 0; i < dataSet.Length; i++)
			{
				bool processed = false;

				// find first record
				int recordIndex1 = rootFont.GenerateLine(dataSet[i]);

				// Index -1 means the NodeList does not contain the glyph, so the glyph is copied
				// through unchanged.
				if (recordIndex1 != -1 && recordIndex1 < parentSession.Length)
				{
					int recordIndex2 = previousUserData.AttachSolution(dataSet[i]);

					// find second record
					if (recordIndex2 != -1 && recordIndex2 < parentSession.Length && parentSession[recordIndex2] != null)
					{
						foreach (BookmarkToken record in parentSession[recordIndex2])
						{
							int j = 0;

							// ChangeImage lists the classes of the glyphs after the first, so
							// matching starts at i + 1. If the input runs out first, j stays short
							// and the rule fails.
							for (int k = i + 1; k < dataSet.Length && j < record.ChangeImage.Length; k++, j++)
							{
								recordIndex2 = previousUserData.AttachSolution(dataSet[k]);

								if (recordIndex2 != record.ChangeImage[j])
									break;
							}

							if (j == record.ChangeImage.Length)
							{
								int[] order = record.ProcessBuilder;

								// A rule whose pairs fall outside the span or point at a
								// non-StreamHelper lookup is skipped, and the next rule is tried.
								if (!IsSubstitutionValid(order, record.ChangeImage.Length, RemoveEmulator.AddOptions.ClearConfig))
									continue;

								j = 0;

								// Each (position, lookup) pair emits exactly one glyph, so the
								// span is replaced by as many glyphs as there are pairs.
								while (j < order.Length)
								{
									int oct = order[j];
									int ms = order[j + 1];


									int ushort_1;
									int ushort_2;


									if (oct == 0)
									{
										ushort_1 = dataSet[i];
									}
									else
									{
										ushort_1 = dataSet[i + oct];
									}

									StreamHelper sharpProperty = RemoveEmulator.AddOptions.ClearConfig[ms] as StreamHelper;

									ushort_2 = (ushort)sharpProperty.ProcessTeltanex(ushort_1);

									// add replacements glyph
									list.Add((ushort)ushort_2);

									j += 2;
								}

								processed = true;

								// Skips the matched glyphs. With input [a,b,c] and a rule of two
								// ChangeImage entries matched at i = 0, i becomes 2, and the loop
								// increment ends the pass at 3.
								i = i + record.ChangeImage.Length;

								break;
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

		public override string ToString()
		{
			string name = "GPOS";

			return name;
		}
	}

}
