/*
 * Builds and applies a small set of rules for an OtfFont. BuildActivity creates a SolutionStack
 * and fills it by walking the seven tags in lockHeader. Each tag found through the scope's
 * ReplaceMenuItem gets a rule from ListDatabase. Each non-null rule is packed into the next free
 * slot, together with the tag's lookup result and a NetworkProvider from a ConditionQueue.
 * ToggleForm later replays the filled slots, in that order, through a PageCollection and
 * SolutionInvoker.NavigateConnection.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

// ReSharper disable InconsistentNaming

namespace MivaFen.Xamarin.Mac
{

    internal class SolutionStack
    {

        /// <summary>
        /// Number of packed slots; only indices below it hold rules.
        /// </summary>
        private int addressInstance;
        private int[] queryHeader;
        private OptionsAttribute[] currentCategory;
        private NetworkProvider[] urlHandle;

        internal int ChangeNode
        {
            get { return addressInstance; }
            set { addressInstance = value; }
        }

        internal int[] PrintServer
        {
            get { return queryHeader; }
        }

        internal OptionsAttribute[] ConnectActivity
        {
            get { return currentCategory; }
        }

        internal NetworkProvider[] ProcessLine
        {
            get { return urlHandle; }
        }

        /// <summary>
        /// All three arrays have one slot per lockHeader tag. The static lockHeader is initialised
        /// before any instance constructor runs, so its length is available here.
        /// </summary>
        internal SolutionStack()
        {
            addressInstance = 0;
            queryHeader = new int[lockHeader.Length];
            currentCategory = new OptionsAttribute[lockHeader.Length];
            urlHandle = new NetworkProvider[lockHeader.Length];
        }

        /// <summary>
        /// Tag position, not tag value, picks the rule builder in ListDatabase, so each of the
        /// three identical final tags yields a different rule. Reordering this array changes which
        /// builder each tag gets.
        /// </summary>
        private static uint[] lockHeader =
        {
            WindowSerializer.ChangeNode('i', 'n', 'i', 't'),
            WindowSerializer.ChangeNode('m', 'e', 'd', 'i'),
            WindowSerializer.ChangeNode('f', 'i', 'n', 'a'),
            WindowSerializer.ChangeNode('i', 's', 'o', 'l'),
            WindowSerializer.ChangeNode('r', 'l', 'i', 'g'),
            WindowSerializer.ChangeNode('r', 'l', 'i', 'g'),
            WindowSerializer.ChangeNode('r', 'l', 'i', 'g')
        };

        internal static SolutionStack BuildActivity(IconScope addressInstance, OtfFont queryHeader)
        {
            SolutionStack stack = new SolutionStack();
            // Returns the stack when at least one slot was filled; otherwise it tries
            // DisconnectPlugin, and it returns null if neither succeeds.
            if (stack.DisconnectCommand(addressInstance, queryHeader))
            {
                return stack;
            }
            if (stack.DisconnectPlugin(addressInstance, queryHeader))
            {
                return stack;
            }
            return null;
        }

        private bool DisconnectCommand(IconScope addressInstance, OtfFont queryHeader)
        {
            ConditionQueue assistant = new ConditionQueue(queryHeader.LoadImage);
            int j = 0;
            for (int x = 0; x < lockHeader.Length; x++)
            {
                // j advances only when a rule is stored, so a tag that is absent or yields no rule
                // leaves its value in slot j, where the next tag overwrites it. Example: if tags 0
                // and 2 produce rules and tag 1 does not, slots 0 and 1 hold tags 0 and 2. Slots
                // from the count upward keep null rules, which ToggleForm relies on.
                this.queryHeader[j] = addressInstance.ReplaceMenuItem.PrintActivity((ReferenceType)lockHeader[x]);
                if (this.queryHeader[j] != 0)
                {
                    currentCategory[j] = ListDatabase(addressInstance, queryHeader, x);
                    if (currentCategory[j] != null)
                    {
                        urlHandle[j] = assistant.PrintDockingPane(currentCategory[j]);
                        j++;
                    }
                }
            }
            this.addressInstance = j;
            return j > 0;
        }

        private bool DisconnectPlugin(IconScope addressInstance, OtfFont queryHeader)
        {
            return false;
        }

        /// <summary>
        /// Positions 0 to 3 use PrintActivity with the position as the table column. Positions 4, 5
        /// and 6 use TestStub with three different TeltanexContext tables. Any other position gives
        /// null.
        /// </summary>
        private OptionsAttribute ListDatabase(IconScope addressInstance, OtfFont queryHeader, int currentCategory)
        {
            if (currentCategory < 4)
            {
                return PrintActivity(addressInstance, queryHeader, currentCategory);
            }
            switch (currentCategory)
            {
                case 4:
                    return TestStub(addressInstance, queryHeader, TeltanexContext.currentCategory, 8);
                case 5:
                    return TestStub(addressInstance, queryHeader, TeltanexContext.addressInstance, 8);
                case 6:
                    return TestStub(addressInstance, queryHeader, TeltanexContext.queryHeader, 0);
            }
            return null;
        }

        private OptionsAttribute PrintActivity(IconScope addressInstance, OtfFont queryHeader, int currentCategory)
        {
            // 179 is the length of the range 1569 to 1747 walked below, so index i reads row i -
            // 1569 of PaneSite.currentCategory. For i = 1569 and column 2, the partner is
            // PaneSite.currentCategory[0][2].
            int[] extractWindow = new int[179];
            int[] connectFile = new int[179];
            int matchCount = 0;
            for (int i = 1569; i < 1748; i++)
            {
                int dialogHeader = PaneSite.currentCategory[i - 1569][currentCategory];
                int glyphIndex = queryHeader.AddProcess(i, null);
                int glyphId = queryHeader.AddProcess(dialogHeader, null);
                // A pair is kept only when the partner is nonzero, both values map to glyphs
                // (AddProcess returns -1 otherwise), the two glyphs differ and both fit in 16
                // bits.
                if (dialogHeader != 0 && glyphIndex != -1 && glyphId != -1 && glyphIndex != glyphId && glyphIndex <= ushort.MaxValue && glyphId <= ushort.MaxValue)
                {
                    extractWindow[matchCount] = glyphIndex;
                    connectFile[matchCount] = glyphId;
                    matchCount++;
                }
            }
            if (matchCount == 0)
            {
                return null;
            }
            // The coverage takes only the first matchCount glyphs, while UncheckPane gets the
            // whole 179-slot array; its first matchCount entries line up with the coverage.
            ActivatorInvoker subst = new ActivatorInvoker();
            subst.AllocateDirectory = 2;
            subst.ShowFile = new SolutionSet(extractWindow, matchCount);
            subst.UncheckPane = connectFile;
            OptionsAttribute rule = new OptionsAttribute
            {
                DeleteStub = 1,
                JoinTreeNode = new PackageQueue[1]
            };
            rule.JoinTreeNode[0] = subst;
            return rule;
        }

        private OptionsAttribute TestStub(IconScope addressInstance, OtfFont queryHeader, TeltanexContext.PageSerializer[] currentCategory, int urlHandle)
        {
            int[] firstShape = new int[currentCategory.Length];
            int[] secondShape = new int[currentCategory.Length];
            int ruleCount = 0;
            // This scratch buffer is sized from the first entry's first component list, so
            // currentCategory must be non-empty and no later component list may be longer.
            int[] otherShapes = new int[currentCategory[0].JoinPlugin[0].ExtractWindow.Length];
            int otherShapesCount = 0;
            // The first pass keeps entries whose first shape maps to a glyph. It stores the glyph
            // in firstShape and the entry's index in secondShape at the same packed position.
            for (int i = 0; i < firstShape.Length; i++)
            {
                int shapeIndex = currentCategory[i].ExtractWindow;
                int glyphId = queryHeader.AddProcess(shapeIndex, null);
                if (glyphId != -1)
                {
                    firstShape[ruleCount] = glyphId;
                    secondShape[ruleCount] = i;
                    ruleCount++;
                }
            }
            IconSerializer ruleSet = new IconSerializer();
            ruleSet.ShowFile = new SolutionSet(firstShape, ruleCount);
            List<QueueSite[]> subRules = new List<QueueSite[]>();
            for (int i = 0; i < ruleCount; i++)
            {
                TeltanexContext.PageSerializer rule = currentCategory[secondShape[i]];
                List<QueueSite> subRule = new List<QueueSite>();
                for (int j = 0; j < rule.JoinPlugin.Length; j++)
                {
                    QueueSite composition = new QueueSite();
                    int shapeIndex = rule.JoinPlugin[j].JoinPlugin;
                    int glyphId = queryHeader.AddProcess(shapeIndex, null);
                    if (glyphId != -1)
                    {
                        composition.ReduceXmlFile = glyphId;
                        int[] otherShapeIndices = rule.JoinPlugin[j].ExtractWindow;
                        bool subRuleCompleted = true;
                        otherShapesCount = 0;
                        for (int k = 0; k < otherShapeIndices.Length; k++)
                        {
                            int otherShapeIndex = rule.JoinPlugin[j].ExtractWindow[k];
                            int glyphId2 = queryHeader.AddProcess(otherShapeIndex, null);
                            // A component index of 0, or one with no glyph, drops this whole
                            // component list rather than keeping a shorter one.
                            if (otherShapeIndex == 0 || glyphId2 == -1)
                            {
                                subRuleCompleted = false;
                                break;
                            }
                            otherShapes[otherShapesCount++] = glyphId2;
                        }
                        if (subRuleCompleted)
                        {
                            composition.ClonePartition = new int[otherShapesCount];
                            Array.Copy(otherShapes, 0, composition.ClonePartition, 0, otherShapesCount);
                            subRule.Add(composition);
                        }
                    }
                }
                // A first glyph with no surviving component list is removed from the coverage, so
                // the coverage keeps only glyphs that have an entry in subRules.
                if (subRule.Count == 0)
                {
                    ruleSet.ShowFile.DetachBookmark(firstShape[i]);
                }
                else
                {
                    subRules.Add(subRule.ToArray());
                }
            }
            // Returns null when nothing survives, which DisconnectCommand treats as no rule for
            // the tag.
            if (subRules.Count == 0)
            {
                return null;
            }
            ruleSet.OpenEmulator = subRules.ToArray();
            OptionsAttribute rule1 = new OptionsAttribute();
            rule1.DeleteStub = 4;
            rule1.JoinTreeNode = new PackageQueue[1];
            rule1.JoinTreeNode[0] = ruleSet;
            return rule1;
        }

        internal void ToggleForm(OtfFont addressInstance, OutlineStack queryHeader)
        {
            ConditionQueue assistant = new ConditionQueue(addressInstance.LoadImage);
            PageCollection lookupProcessor = new PageCollection(0, addressInstance, queryHeader, null);
            // Visits every slot but skips null rules, so unfilled trailing slots are ignored. Each
            // filled slot first opens its tag result with OpenView, then runs its NetworkProvider
            // when one was recorded.
            for (int i = 0; i < currentCategory.Length; i++)
            {
                if (currentCategory[i] != null)
                {
                    lookupProcessor.OpenView(this.queryHeader[i], true);
                    if (urlHandle[i] != null)
                    {
                        var result = SolutionInvoker.NavigateConnection(lookupProcessor, assistant, this.urlHandle[i]);
                    }
                }
            }
        }

    }
}
