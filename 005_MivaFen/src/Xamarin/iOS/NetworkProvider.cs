/*
 * Builds and applies glyph lookups for the seven tag entries in featureTags. BatchBuildTreeNode
 * creates a provider, and UpdateOptions asks the face for each tag's feature index. For each tag
 * with an index, DisconnectPartition builds a FormSerializer: CloseMenuItem handles the first four
 * positions and BuildFile the last three. Each result is compiled with SelectionSerializer and
 * packed into the front slots of three parallel arrays, counted by lookupCount. UpdateGroup later
 * walks those arrays and runs each compiled lookup on a buffer.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class NetworkProvider
    {
        #region fields

        /// <summary>
        /// Each entry is built by BookmarkSite.DeleteAddin from four values and named by its
        /// trailing comment. The last three are identical, so only their position tells them apart,
        /// and DisconnectPartition gives each of those positions a different rule table.
        /// </summary>
        static uint[] featureTags = {
            BookmarkSite.DeleteAddin(105u, 110u, 105u, 116u), // init
            BookmarkSite.DeleteAddin(109u, 101u, 100u, 105u), // medi
            BookmarkSite.DeleteAddin(102u, 105u, 110u, 97u),  // fina
            BookmarkSite.DeleteAddin(105u, 115u, 111u, 108u), // isol
            BookmarkSite.DeleteAddin(114u, 108u, 105u, 103u), // rlig
            BookmarkSite.DeleteAddin(114u, 108u, 105u, 103u), // rlig
            BookmarkSite.DeleteAddin(114u, 108u, 105u, 103u)  // rlig
        };

        /// <summary>
        /// Holds the number of filled slots at the front of the three arrays below. UpdateOptions
        /// sets it, and the DeleteAddin property lets callers overwrite it.
        /// </summary>
        int lookupCount;
		int[] featureIndices;
		FormSerializer[] lookups;
		PartitionStack[] compiledLookups;
	
        #endregion // fields

        #region ctor

        /// <summary>
        /// Each array is sized to featureTags.Length because each tag fills at most one slot. Slots
        /// that are never filled stay 0 or null.
        /// </summary>
        internal NetworkProvider()
        {
            lookupCount = 0;
            featureIndices = new int[featureTags.Length];
            lookups = new FormSerializer[featureTags.Length];
            compiledLookups = new PartitionStack[featureTags.Length];	
        }

        #endregion // ctor

        #region properties
        
        internal int DeleteAddin
        {
            get { return lookupCount; }
            set { lookupCount = value; }
        }

        internal int[] BuildPage
        {
            get { return featureIndices; }
        }

        internal FormSerializer[] SplitBookmark
        {
            get { return lookups; }
        }

        internal PartitionStack[] ReplaceFile
        {
            get { return compiledLookups; }
        }

        #endregion // properties

        #region tron methods

        /// <summary>
        /// Returns a provider only when UpdateOptions built at least one lookup. DisableDrive
        /// returns false, so in every other case the result is null.
        /// </summary>
        internal static NetworkProvider BatchBuildTreeNode(FileInfo face, OtfFont font)
        {
            NetworkProvider provider = new NetworkProvider();

            if (provider.UpdateOptions(face, font))
                return provider;

            if (provider.DisableDrive(face, font))
                return provider;

            return null;
        }

        /// <summary>
        /// Packs the successful tags into consecutive slots and moves count on only when a lookup
        /// was built. Example: if only tags 0 and 4 have a feature index and both yield lookups,
        /// slot 0 holds tag 0's data, slot 1 holds tag 4's data, and lookupCount becomes 2.
        /// </summary>
        private bool UpdateOptions(FileInfo face, OtfFont font)
        {
            SelectionSerializer serializer = new SelectionSerializer(font.SortContext);
            int count = 0;
            for (int i = 0; i < featureTags.Length; ++i)
            {
                // The index is stored before the checks, so a tag that fails can leave a value in
                // slot count. The next successful tag overwrites it, and UpdateGroup skips any
                // slot whose lookup is null.
                featureIndices[count] = face.HideTextFile.BuildFile((DockingPaneSerializer)featureTags[i]);

                if (featureIndices[count] != 0)
                {
                    // This call gets the tag position i rather than the slot count, because the
                    // position chooses the rule table.
                    lookups[count] = DisconnectPartition(face, font, i);

                    if (lookups[count] != null)
                    {
                        compiledLookups[count] = serializer.EditAspect(lookups[count]);
                        count++;
                    }
                }
            }

            lookupCount = count;
            return count > 0;
        }
        
        private bool DisableDrive(FileInfo face, OtfFont font)
        {
            return false; // no substitution found
        }

        /// <summary>
        /// Positions 0 to 3 pass their position on as the column into DialogSite.childId. Positions
        /// 4 to 6 each use their own AssistantQueue table, and any other position yields null.
        /// </summary>
        private FormSerializer DisconnectPartition(FileInfo face, OtfFont font, int featureIndex)
        {
			if (featureIndex < 4)
				return CloseMenuItem(face, font, featureIndex);

			switch (featureIndex)
			{
				case 4: // rlig
					return BuildFile(face, font, AssistantQueue.childId, 8);

				case 5: // rlig
					return BuildFile(face, font, AssistantQueue.nodeInitialized, 8);

				case 6: // rlig
					return BuildFile(face, font, AssistantQueue.nextData, 0);

				default:
					return null; // no substitution found
			}
        }

        private FormSerializer CloseMenuItem(FileInfo face, OtfFont font, int form)
        {
            // Both arrays have 179 slots, one for each i from 1569 up to but not including 1748,
            // so wordIndex can never go past the end.
            int[] words_from   = new int[179]; // 1569 - 1748
            int[] words_to     = new int[179];
            int wordIndex = 0;

            for (int i = 1569; i < 1748; ++i)
            {
                int wordIDFrom = DialogSite.childId[i - 1569][form];
                int wordUnicodeFrom = font.PublishLine(i, null);
                int wordUnicodeTo = font.PublishLine(wordIDFrom, null);

                // A pair is kept only if the table id is nonzero, both ids resolve (PublishLine
                // does not return -1), the two values differ, and both values are at most 0xffff.
                if (wordIDFrom != 0 && 
                    wordUnicodeFrom != -1 && wordUnicodeTo != -1 &&
                    wordUnicodeFrom != wordUnicodeTo &&
                    wordUnicodeFrom <= 0xffff && wordUnicodeTo <= 0xffff)
                {
                    words_from[wordIndex] = wordUnicodeFrom;
                    words_to[wordIndex] = wordUnicodeTo;

                    wordIndex++;
                }
            }

            if (wordIndex == 0)
                return null;	// no substitution found

            PluginTable glyphSubst = new PluginTable();
            // The coverage is given wordIndex, not the full array length, so unused trailing zeros
            // are left out.
            glyphSubst.ExitComponent = 2;
            glyphSubst.ReplaceCondition = new ControlConverter(words_from, wordIndex);
            glyphSubst.UnregisterStore = words_to;

            FormSerializer lookup = new FormSerializer() { CloseDatabase = 1, OrderCondition = new StoreSite[1] };
            lookup.OrderCondition[0] = glyphSubst;
            return lookup;
        }

        /// <summary>
        /// Builds a single DeploymentProvider. Its coverage lists the resolved starting values of
        /// the rules, and each covered start gets one row of DiskSite entries, each holding a
        /// target value and the sequence of values it needs.
        /// </summary>
        private FormSerializer BuildFile(
            FileInfo  face, OtfFont font, 
            AssistantQueue.ClientTree[] rules, 
			int contextLength)
        {
            // The two arrays are packed together by goodCount, so entry j holds a resolved start
            // value and the index of the rule it came from.
            int[] glyph_startingsRight = new int[rules.Length];
            int[] glyph_startingsWrong = new int[rules.Length];
			int goodCount = 0;
            // This scratch buffer is sized from the first entry of rules[0] and reused for every
            // entry. So rules and rules[0].ResolveServer must not be empty.
            int[] validTo = new int[rules[0].ResolveServer[0].DisconnectForm.Length];
            int validToCount = 0;

            for (int i = 0; i < glyph_startingsRight.Length; ++i)
			{
				int startingID = rules[i].DisconnectForm;
				int unicode = font.PublishLine(startingID, null);

                if (unicode != -1)
                {
                    glyph_startingsRight[goodCount] = unicode;
                    glyph_startingsWrong[goodCount] = i;
                    goodCount++;
                }
			}

			DeploymentProvider glyphPosition = new DeploymentProvider();
			glyphPosition.ReplaceCondition = new ControlConverter(glyph_startingsRight, goodCount);

			List<DiskSite[]> childLookups = new List<DiskSite[]>();
			
			for (int j = 0; j < goodCount; j++)
			{
				AssistantQueue.ClientTree positions = rules[glyph_startingsWrong[j]];
				List<DiskSite> subTables = new List<DiskSite>();

                for (int i = 0; i < positions.ResolveServer.Length; ++i)
				{
                    int mainWordID = positions.ResolveServer[i].ResolveServer;
                    int wordID_uni = font.PublishLine(mainWordID, null);
                    if (wordID_uni == -1)
						continue;

					DiskSite substTable = new DiskSite();
					substTable.HideCommand = wordID_uni;

                    int[] validWords = positions.ResolveServer[i].DisconnectForm;

					// An entry is dropped whole if any id in its sequence is 0 or does not
					// resolve. Only complete sequences are kept.
					bool isValidCondition = true;
					validToCount = 0;

                    for (int k = 0; k < validWords.Length; ++k)
					{
						int validID = positions.ResolveServer[i].DisconnectForm[k];
						int validID_uni = font.PublishLine(validID, null);

						if (validID == 0 || validID_uni == -1)
						{
							isValidCondition = false;
							break;
						}
						else
						{
							validTo[validToCount++] = validID_uni;
						}
					}
					if (!isValidCondition)
						continue;
					
					substTable.LoadResource = new int[validToCount];
					Array.Copy(validTo, 0, substTable.LoadResource, 0, validToCount);

					subTables.Add(substTable);
				}
			
				// A start with no surviving entry is passed to ChangeToolbar on the coverage and
				// gets no row. That way childLookups only has rows for starts that kept at least
				// one entry.
				if (subTables.Count == 0)
					glyphPosition.ReplaceCondition.ChangeToolbar(glyph_startingsRight[j]);
				else
				{
					childLookups.Add(subTables.ToArray());
				}
            }

            if (childLookups.Count == 0)
                return null; // no substitution found

			glyphPosition.PublishProject = childLookups.ToArray();

			FormSerializer lookup = new FormSerializer() { CloseDatabase = 4, OrderCondition = new StoreSite[1] };
            lookup.OrderCondition[0] = glyphPosition;
            return lookup;
        }

        #endregion // tron methods

        #region toke methods

        /// <summary>
        /// Walks every slot rather than just lookupCount, and uses a null lookup to skip empty
        /// slots. For each filled slot it calls EditActivity with the feature index before running
        /// the compiled lookup.
        /// </summary>
        internal void UpdateGroup(OtfFont font, MenuResolver buffer)
		{
            SelectionSerializer serializer = new SelectionSerializer(font.SortContext);
			ComponentCollection context = new ComponentCollection(0, font, buffer, null);
			
			for (int i = 0; i < lookups.Length; ++i)
			{
				if (lookups[i] != null)
				{
					context.EditActivity(featureIndices[i], true);

					if (compiledLookups[i] != null)
					{
						bool ok = SelectionHelper.ConnectDeployment(context, serializer, compiledLookups[i]);
					}
				}
			}
		}

        #endregion // toke methods
    }
}
