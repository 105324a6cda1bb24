/*
 * Applies offsets from a QueueStream to pairs of entries in a DomainType. CloseView builds a
 * FormList over the model and walks the entries whose DisableEditor bits overlap a mask. For each
 * such entry, the FormList's SaveSolution supplies the second index of a pair, and the QueueStream
 * gives an offset between the two entries' UpdateBitmap values. A nonzero offset either overwrites
 * a field of the second entry or is split across both entries, depending on the flag fixed at
 * construction.
 */
namespace MivaFen.Win
{
    using MivaFen.Graphics.Fonts.Otf;


    class ActionSet
    {
        /// <summary>
        /// Supplies the per-pair offset through DisposeDirectory.
        /// </summary>
        QueueStream parentOption;
        /// <summary>
        /// When true, the whole offset is written onto the second entry and urlHandle bit 8 is set;
        /// when false, the offset is split between both entries of the pair.
        /// </summary>
        bool completelyProcessOption;

        internal ActionSet(QueueStream parentOption, bool completelyProcessOption)
        {
            this.parentOption = parentOption;
            this.completelyProcessOption = completelyProcessOption;
        }

        /// <summary>
        /// Entries are skipped unless their DisableEditor bits share a bit with aElementInShopItem,
        /// which is also passed to FormList.ReplaceServer. isLayoutMode picks which field pair
        /// moves: ConnectToolbox with TestProcess, or DisconnectControl with ExitStub. These are
        /// the same pairs that MemoryLoader.PrintOutline subtracts.
        /// </summary>
        internal void CloseView(
            OtfFont windowsFontOtf,
            DomainType aClassModel,
            int aElementInShopItem,
            bool includeSubOptions)
        {
            aClassModel.JoinPath(0, -1);

            FormList optionCategorySet = new FormList(1, windowsFontOtf, aClassModel, null);
            optionCategorySet.ReplaceServer(aElementInShopItem, true);
            optionCategorySet.SaveXmlFile(8);

            FunctionOptions options = optionCategorySet.SaveSolution;

            bool isLayoutMode = AssemblyAttribute.DisconnectControl(aClassModel.QuoteAssembly.nextReason);

            int lineCount = aClassModel.BatchBuildAction;
            PackageManager[] properties = aClassModel.ChangeAddin;
            LineDictionary[] options2 = aClassModel.OpenPackage;

            for (int i = 0; i < lineCount; i++)
            {
                if ((properties[i].DisableEditor & aElementInShopItem) == 0)
                {
                    continue;
                }

                // ExitStub(i) is called before DisableEditor is asked; when DisableEditor returns
                // false, the entry is skipped and i is not moved on to any partner.
                options.ExitStub(i);
                int[] exitTypes = new int[1];

                if (options.DisableEditor(exitTypes) == false)
                {
                    continue;
                }

                int firstOptionIndex = i;
                // The partner index comes from the FormList, not from the loop, so the pair is (i,
                // ExtractOutline).
                int secondOptionIndex = options.ExtractOutline;

                short offset = this.parentOption.DisposeDirectory(properties[firstOptionIndex].UpdateBitmap, properties[secondOptionIndex].UpdateBitmap);

                if (offset != 0)
                {
                    if (isLayoutMode)
                    {
                        if (includeSubOptions)
                        {
                            // The font's converted value is narrowed back to short, so results
                            // outside the short range wrap.
                            offset = (short)windowsFontOtf.RebuildDomain(offset);
                        }

                        if (completelyProcessOption)
                        {
                            options2[secondOptionIndex].ExitStub = offset;
                            aClassModel.urlHandle |= 8;
                        }
                        else
                        {
                            // The first entry gets offset >> 1 and the second gets the rest, so
                            // the two parts always sum to offset. For example, 7 gives 3 and 4,
                            // and -7 gives -4 and -3, because the shift rounds toward negative
                            // infinity.
                            int halfOption = offset >> 1;
                            int remainder = offset - halfOption;

                            options2[firstOptionIndex].ConnectToolbox += halfOption;

                            options2[secondOptionIndex].ConnectToolbox += remainder;
                            options2[secondOptionIndex].TestProcess += remainder;
                        }
                    }
                    else
                    {
                        if (includeSubOptions)
                        {
                            offset = (short)windowsFontOtf.SplitToolbox(offset);
                        }

                        if (completelyProcessOption)
                        {
                            options2[secondOptionIndex].TestProcess = offset;
                            aClassModel.urlHandle |= 8;
                        }
                        else
                        {
                            int halfOption = offset >> 1;
                            int remainder = offset - halfOption;

                            options2[firstOptionIndex].DisconnectControl += halfOption;

                            options2[secondOptionIndex].DisconnectControl += remainder;
                            options2[secondOptionIndex].ExitStub += remainder;
                        }
                    }

                    // Covers the first entry through the second inclusive, hence the + 1.
                    aClassModel.FormatWindow(firstOptionIndex, secondOptionIndex + 1);
                }

                // Makes the next pass start at the partner index: i = 3 with ExtractOutline 5
                // gives 4 here and 5 after the increment. This runs even when offset is zero, but
                // not after either continue.
                i = options.ExtractOutline - 1;
            }
        }
    }
}
