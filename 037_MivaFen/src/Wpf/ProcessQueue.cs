/*
 * Rewrites the codepoints held in an EditorEditor buffer. ConnectSymbol walks the buffer and
 * splits each codepoint matched by IsSaraAm into a nikhahit value from GetNikhahit plus the
 * codepoint one below it. It then moves the nikhahit ahead of any above-base marks directly before
 * it. When the plan's NavigateServer equals DialogInvoker.currentVersion and the first
 * ViewActivity.childNode flag is off, ApplyPresentationForms runs two small state machines over
 * the result. For each mark it keeps the mark, replaces it, or replaces its base through
 * MapCodepoint, which prefers a table's first candidate when the font resolves it.
 */
namespace MivaFen.Wpf
{
    internal class ProcessQueue : AssistantStack
    {
        /// <summary>
        /// Unlike ConnectionScope, leaves every inherited flag false except outputDisposed.
        /// </summary>
        internal ProcessQueue()
        {
            this.rootFilter = false;
            this.activeFont = false;
            this.namesDisposed = false;
            this.outputDisposed = true;
            this.cancelToken = false;
            this.pathInstance = false;
            this.nextId = false;
            this.variableID = false;
            this.childValues = false;
            this.fontInstance = (TextFileHelper.rootFilter);
            this.categoryMap = PackageTable.fontInstance;
        }

        /// <summary>
        /// Each row is {source, first choice, fallback}. MapCodepoint uses this table for
        /// OutlineInvoker.categoryMap and returns column 1 or 2 only if the font resolves that
        /// value. Sources in column 0 are unique, so at most one row matches.
        /// </summary>
        private static int[][] shiftDownMappings = new int[][]
        {
            new int[]
            {
                3656,
                63242,
                63627
            },
            new int[]
            {
                3657,
                63243,
                63630
            },
            new int[]
            {
                3658,
                63244,
                63633
            },
            new int[]
            {
                3659,
                63245,
                63636
            },
            new int[]
            {
                3660,
                63246,
                63639
            },
            new int[]
            {
                3640,
                63256,
                63643
            },
            new int[]
            {
                3641,
                63257,
                63644
            },
            new int[]
            {
                3642,
                63258,
                63645
            }
        };

        /// <summary>
        /// Used for OutlineInvoker.childNode. It covers the same sources, 3656 to 3660, as the
        /// first five rows of shiftDownMappings, but with other targets.
        /// </summary>
        private static int[][] shiftDownLeftMappings = new int[][]
        {
            new int[]
            {
                3656,
                63237,
                63628
            },
            new int[]
            {
                3657,
                63238,
                63631
            },
            new int[]
            {
                3658,
                63239,
                63634
            },
            new int[]
            {
                3659,
                63240,
                63637
            },
            new int[]
            {
                3660,
                63241,
                63640
            }
        };

        /// <summary>
        /// Used for OutlineInvoker.fontInstance and the widest table: besides 3656 to 3660 it also
        /// remaps 3633, 3636 to 3639, 3655 and 3661.
        /// </summary>
        private static int[][] shiftLeftMappings = new int[][]
        {
            new int[]
            {
                3656,
                63251,
                63626
            },
            new int[]
            {
                3657,
                63252,
                63629
            },
            new int[]
            {
                3658,
                63253,
                63632
            },
            new int[]
            {
                3659,
                63254,
                63635
            },
            new int[]
            {
                3660,
                63255,
                63638
            },
            new int[]
            {
                3633,
                63248,
                63620
            },
            new int[]
            {
                3636,
                63233,
                63621
            },
            new int[]
            {
                3637,
                63234,
                63622
            },
            new int[]
            {
                3638,
                63235,
                63623
            },
            new int[]
            {
                3639,
                63236,
                63624
            },
            new int[]
            {
                3655,
                63250,
                63625
            },
            new int[]
            {
                3661,
                63249,
                63641
            }
        };

        /// <summary>
        /// The default table in MapCodepoint, reached by OutlineInvoker.rootFilter. Its sources,
        /// 3597 and 3600, are exactly the codepoints GetConsonantType classes as
        /// DriveResolver.fontInstance. In ApplyPresentationForms this action rewrites the base
        /// rather than the mark.
        /// </summary>
        private static int[][] removeDescenderMappings = new int[][]
        {
            new int[]
            {
                3597,
                63247,
                63642
            },
            new int[]
            {
                3600,
                63232,
                63646
            }
        };

        /// <summary>
        /// Indexed by the integer value of GetConsonantType's result, so every DriveResolver value
        /// it returns must be below 5. Entry 4 also seeds the state before any base is seen.
        /// </summary>
        private static DiskFactory[] aboveStartStates = new DiskFactory[]
        {
            DiskFactory.firstFont,
            DiskFactory.categoryMap,
            DiskFactory.firstFont,
            DiskFactory.firstFont,
            DiskFactory.childNode
        };

        /// <summary>
        /// Rows are indexed by the current DiskFactory state and columns by the mark's
        /// BookmarkInfo. Each entry gives the action to apply and the next state. Reachable states
        /// must stay below 4 as integers and mark types below 3, or the lookup throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static ProcessQueue.AboveStateEntry[][] aboveStateMachine = new ProcessQueue.AboveStateEntry[][]
        {
            new ProcessQueue.AboveStateEntry[]
            {
                new ProcessQueue.AboveStateEntry(OutlineInvoker.firstFont, DiskFactory.childNode),
                new ProcessQueue.AboveStateEntry(OutlineInvoker.firstFont, DiskFactory.firstFont),
                new ProcessQueue.AboveStateEntry(OutlineInvoker.categoryMap, DiskFactory.childNode)
            },
            new ProcessQueue.AboveStateEntry[]
            {
                new ProcessQueue.AboveStateEntry(OutlineInvoker.fontInstance, DiskFactory.fontInstance),
                new ProcessQueue.AboveStateEntry(OutlineInvoker.firstFont, DiskFactory.categoryMap),
                new ProcessQueue.AboveStateEntry(OutlineInvoker.childNode, DiskFactory.fontInstance)
            },
            new ProcessQueue.AboveStateEntry[]
            {
                new ProcessQueue.AboveStateEntry(OutlineInvoker.firstFont, DiskFactory.childNode),
                new ProcessQueue.AboveStateEntry(OutlineInvoker.firstFont, DiskFactory.fontInstance),
                new ProcessQueue.AboveStateEntry(OutlineInvoker.fontInstance, DiskFactory.childNode)
            },
            new ProcessQueue.AboveStateEntry[]
            {
                new ProcessQueue.AboveStateEntry(OutlineInvoker.firstFont, DiskFactory.childNode),
                new ProcessQueue.AboveStateEntry(OutlineInvoker.firstFont, DiskFactory.childNode),
                new ProcessQueue.AboveStateEntry(OutlineInvoker.firstFont, DiskFactory.childNode)
            }
        };

        /// <summary>
        /// Counterpart of aboveStartStates for the below-base machine, indexed the same way.
        /// </summary>
        private static MethodStack[] belowStartStates = new MethodStack[]
        {
            MethodStack.firstFont,
            MethodStack.firstFont,
            MethodStack.categoryMap,
            MethodStack.fontInstance,
            MethodStack.fontInstance
        };

        /// <summary>
        /// Same layout as aboveStateMachine but with three rows, so reachable MethodStack states
        /// must be 0 to 2 as integers. Its only actions other than firstFont are rootFilter and
        /// categoryMap, both in the middle column.
        /// </summary>
        private static ProcessQueue.BelowStateEntry[][] belowStateMachine = new ProcessQueue.BelowStateEntry[][]
        {
            new ProcessQueue.BelowStateEntry[]
            {
                new ProcessQueue.BelowStateEntry(OutlineInvoker.firstFont, MethodStack.firstFont),
                new ProcessQueue.BelowStateEntry(OutlineInvoker.firstFont, MethodStack.fontInstance),
                new ProcessQueue.BelowStateEntry(OutlineInvoker.firstFont, MethodStack.firstFont)
            },
            new ProcessQueue.BelowStateEntry[]
            {
                new ProcessQueue.BelowStateEntry(OutlineInvoker.firstFont, MethodStack.categoryMap),
                new ProcessQueue.BelowStateEntry(OutlineInvoker.rootFilter, MethodStack.fontInstance),
                new ProcessQueue.BelowStateEntry(OutlineInvoker.firstFont, MethodStack.categoryMap)
            },
            new ProcessQueue.BelowStateEntry[]
            {
                new ProcessQueue.BelowStateEntry(OutlineInvoker.firstFont, MethodStack.fontInstance),
                new ProcessQueue.BelowStateEntry(OutlineInvoker.categoryMap, MethodStack.fontInstance),
                new ProcessQueue.BelowStateEntry(OutlineInvoker.firstFont, MethodStack.fontInstance)
            }
        };

        internal override void ConnectSymbol(ConditionList plan, EditorEditor buffer, MivaFen.Graphics.Fonts.Otf.OtfFont font)
        {
            buffer.ClearDialog();
            int count = buffer.ToggleGroup;
            // BatchBuildSymbol is the read cursor and is compared against the count taken before
            // the pass. The loop also ends early when Disable or BatchBuildIcon returns false.
            buffer.BatchBuildSymbol = 0;
            while (buffer.BatchBuildSymbol < count)
            {
                int codepoint = buffer.PublishControl().ShowIcon;
                if (!this.IsSaraAm(codepoint))
                {
                    // For an ordinary codepoint, a false result from Disable stops the whole pass,
                    // not just this item.
                    if (buffer.Disable())
                    {
                        continue;
                    }
                    break;
                }
                else
                {
                    // A match is emitted as two items, the nikhahit value first and then cp - 1.
                    // For 3635 that gives 3661 then 3634; for 3763 it gives 3789 then 3762.
                    buffer.DetachConnection(this.GetNikhahit(codepoint));
                    buffer.GenerateNetwork().AllocateTeltanex();
                    if (!buffer.BatchBuildIcon(codepoint - 1))
                    {
                        break;
                    }
                    // SearchDisk is read as the end of the written items, so the nikhahit just
                    // emitted is at end - 2 and the cp - 1 item is at end - 1.
                    int end = buffer.SearchDisk;
                    buffer.TestRegistry[end - 2].RebuildStream(12);
                    int start = end - 2;
                    // Walks back over the run of above-base marks directly before the nikhahit.
                    // start stops at 0 or at the first item that is not such a mark.
                    while (start > 0 && this.IsAboveBaseMark(buffer.TestRegistry[start - 1].ShowIcon))
                    {
                        start--;
                    }
                    // This holds only when at least one mark was skipped. Example: items [C, M1,
                    // M2, N, A] with end 5 give start 1. The copy shifts M1 and M2 to indexes 2
                    // and 3, and N lands at 1, giving [C, N, M1, M2, A]. N is saved first because
                    // the copy overwrites index end - 2.
                    if (start + 2 < end)
                    {
                        buffer.JoinContext(start, end);
                        EmulatorQueue nikhahitInfo = buffer.TestRegistry[end - 2];
                        System.Array.Copy(buffer.TestRegistry, start, buffer.TestRegistry, start + 1, end - start - 2);
                        buffer.TestRegistry[start] = nikhahitInfo;
                    }
                    else if (start != 0 && buffer.ViewImage == 0)
                    {
                        // Reached when no marks were skipped, start is not 0 and ViewImage is 0.
                        // It joins the item before the nikhahit with both emitted items.
                        buffer.JoinContext(start - 1, end);
                    }
                }
            }
            buffer.JoinDialog();
            // The presentation-form pass runs only after JoinDialog, and only under this version
            // and flag condition.
            if (plan.UncheckFile.NavigateServer == DialogInvoker.currentVersion && !plan.ViewActivity.childNode[0])
            {
                ProcessQueue.ApplyPresentationForms(buffer, font);
            }
        }

        private bool IsSaraAm(int codepoint)
        {
            // ANDing with -129 clears bit 7 (value 128), so both 3635 and 3635 + 128 = 3763 match.
            return (codepoint & -129) == 3635;
        }

        private int GetNikhahit(int codepoint)
        {
            // Keeps the offset from 3635, so the bit-7 variant carries over: 3635 gives 3661 and
            // 3763 gives 3789.
            return codepoint - 3635 + 3661;
        }

        private bool IsAboveBaseMark(int codepoint)
        {
            // Clears bit 7 as IsSaraAm does, then tests against the bound pairs (3636, 3639),
            // (3655, 3662), (3633, 3633) and (3643, 3643).
            return SymbolProvider.PublishStub(codepoint & -129, 3636, 3639, 3655, 3662, 3633, 3633, 3643, 3643);
        }

        private static DriveResolver GetConsonantType(int codepoint)
        {
            // The single codepoints are tested before the 3585 to 3630 range because all seven lie
            // inside it. Testing the range first would class them as DriveResolver.firstFont.
            // Codepoints outside the range fall through to rootFilter.
            switch (codepoint)
            {
                case 3611:
                case 3613:
                case 3615:
                    return DriveResolver.categoryMap;
            }
            if (codepoint == 3597 || codepoint == 3600)
            {
                return DriveResolver.fontInstance;
            }
            if (codepoint == 3598 || codepoint == 3599)
            {
                return DriveResolver.childNode;
            }
            if (SymbolProvider.PublishStub(codepoint, 3585, 3630))
            {
                return DriveResolver.firstFont;
            }
            return DriveResolver.rootFilter;
        }

        private static BookmarkInfo GetMarkType(int codepoint)
        {
            // Sorts codepoints into three mark groups. Anything else is BookmarkInfo.childNode,
            // which ApplyPresentationForms treats as a new base. Unlike IsAboveBaseMark, this
            // first group applies no bit-7 mask and leaves out 3643 and 3656 to 3660.
            if (codepoint == 3633L || SymbolProvider.PublishStub(codepoint, 3636, 3639) || codepoint == 3655L || SymbolProvider.PublishStub(codepoint, 3661, 3662))
            {
                return BookmarkInfo.firstFont;
            }
            if (SymbolProvider.PublishStub(codepoint, 3640, 3642))
            {
                return BookmarkInfo.categoryMap;
            }
            if (SymbolProvider.PublishStub(codepoint, 3656, 3660))
            {
                return BookmarkInfo.fontInstance;
            }
            return BookmarkInfo.childNode;
        }

        private static int MapCodepoint(int codepoint, OutlineInvoker action, MivaFen.Graphics.Fonts.Otf.OtfFont font)
        {
            int[][] mappings;
            // firstFont means keep the codepoint. Every other action picks a table, and unlisted
            // actions fall to removeDescenderMappings. Example: categoryMap on 3656 returns 63242
            // if the font resolves it, else 63627, else 3656. A codepoint absent from the chosen
            // table is returned as it is.
            switch (action)
            {
                case OutlineInvoker.firstFont:
                    return codepoint;
                case OutlineInvoker.categoryMap:
                    mappings = ProcessQueue.shiftDownMappings;
                    break;
                case OutlineInvoker.childNode:
                    mappings = ProcessQueue.shiftDownLeftMappings;
                    break;
                case OutlineInvoker.fontInstance:
                    mappings = ProcessQueue.shiftLeftMappings;
                    break;
                default:
                    mappings = ProcessQueue.removeDescenderMappings;
                    break;
            }
            for (int i = 0; i < mappings.Length; i++)
            {
                if (mappings[i][0] == codepoint)
                {
                    // A result of -1 from FormatPartition rejects that candidate.
                    if (font.FormatPartition(mappings[i][1], null) != -1)
                    {
                        return mappings[i][1];
                    }
                    if (font.FormatPartition(mappings[i][2], null) != -1)
                    {
                        return mappings[i][2];
                    }
                }
            }
            return codepoint;
        }

        private static void ApplyPresentationForms(EditorEditor buffer, MivaFen.Graphics.Fonts.Otf.OtfFont font)
        {
            // Index 4 seeds both machines for marks that come before any base. Each base then
            // reseeds them from its consonant type.
            DiskFactory aboveState = ProcessQueue.aboveStartStates[4];
            MethodStack belowState = ProcessQueue.belowStartStates[4];
            int baseIndex = 0;
            EmulatorQueue[] infos = buffer.UncheckFile;
            int count = buffer.ToggleGroup;
            for (int i = 0; i < count; i++)
            {
                BookmarkInfo markType = ProcessQueue.GetMarkType(infos[i].ShowIcon);
                if (markType == BookmarkInfo.childNode)
                {
                    DriveResolver consonantType = ProcessQueue.GetConsonantType(infos[i].ShowIcon);
                    // The consonant type's integer value indexes the five-entry start arrays.
                    aboveState = ProcessQueue.aboveStartStates[(int)consonantType];
                    belowState = ProcessQueue.belowStartStates[(int)consonantType];
                    baseIndex = i;
                }
                else
                {
                    ProcessQueue.AboveStateEntry aboveEntry = ProcessQueue.aboveStateMachine[(int)aboveState][(int)markType];
                    ProcessQueue.BelowStateEntry belowEntry = ProcessQueue.belowStateMachine[(int)belowState][(int)markType];
                    aboveState = aboveEntry.nextState;
                    belowState = belowEntry.nextState;
                    // The above machine's action wins unless it is firstFont, the keep action, in
                    // which case the below machine's action is used. Both machines advance on
                    // every mark either way.
                    OutlineInvoker action = (aboveEntry.action != OutlineInvoker.firstFont) ? aboveEntry.action : belowEntry.action;
                    // Called for every mark, including marks whose action leaves the codepoint
                    // unchanged.
                    buffer.ReduceAction(baseIndex, i);
                    // rootFilter is the only action that rewrites the base at baseIndex. All
                    // others rewrite the mark at i, and firstFont leaves it unchanged.
                    if (action == OutlineInvoker.rootFilter)
                    {
                        infos[baseIndex].ShowIcon = ProcessQueue.MapCodepoint(infos[baseIndex].ShowIcon, action, font);
                    }
                    else
                    {
                        infos[i].ShowIcon = ProcessQueue.MapCodepoint(infos[i].ShowIcon, action, font);
                    }
                }
            }
        }

        /// <summary>
        /// One cell of aboveStateMachine: the action for the visited mark and the above-base state
        /// that follows it.
        /// </summary>
        private class AboveStateEntry
        {
            internal AboveStateEntry(OutlineInvoker action, DiskFactory nextState)
            {
                this.action = action;
                this.nextState = nextState;
            }

            internal OutlineInvoker action;

            internal DiskFactory nextState;
        }

        /// <summary>
        /// One cell of belowStateMachine: the action for the visited mark and the below-base state
        /// that follows it.
        /// </summary>
        private class BelowStateEntry
        {
            internal BelowStateEntry(OutlineInvoker action, MethodStack nextState)
            {
                this.action = action;
                this.nextState = nextState;
            }

            internal OutlineInvoker action;

            internal MethodStack nextState;
        }
    }
}
