/*
 * Tests and applies component-sequence rules, picked through a coverage lookup in the
 * OptionsHelper. RebuildNode only checks whether a token's sequence fits a rule. DisableForm takes
 * the buffer's current entry, tries its rules in order and stops at the first one that applies. A
 * rule with components is matched by ControlFactory.TestImage, then merged, and the entries around
 * it are renumbered with a shared id.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class TreeNodeSite : AssistantManager
    {
        private OptionsHelper options;

        internal TreeNodeSite(OptionsHelper options)
        {
            this.options = options;
        }

        public override bool RebuildNode(SelectionToken token)
        {
            // The lookup keys on the element at index DisconnectQueue. A result of -1 means no
            // rule set exists, so nothing can fit.
            int coverageIndex = options.JoinTeltanex.EnableImage(token.NavigateBitmap[token.DisconnectQueue]);
            if (coverageIndex == -1)
            {
                return false;
            }

            NodeSite[] ligatures = options.LoadDrive[coverageIndex];
            for (int c = 0; c < ligatures.Length; c++)
            {
                if (Matches(token, ligatures[c]))
                {
                    return true;
                }
            }

            return false;
        }

        private bool Matches(SelectionToken token, NodeSite ligature)
        {
            // Element 0 is not compared, so the token must hold exactly one more element than the
            // rule has components. For example, two components need a count of three; token[1] is
            // then compared with component 0 and token[2] with component 1.
            if (token.DisconnectDevice != ligature.IncreaseBitmap.Length + 1)
            {
                return false;
            }

            int index = 1;
            while (index < token.DisconnectDevice)
            {
                if (token.NavigateBitmap[index] != ligature.IncreaseBitmap[index - 1])
                {
                    return false;
                }

                index++;
            }

            return true;
        }

        public override bool DisableForm(SolutionList context)
        {
            // The UnregisterStub of the buffer's current entry selects the rule set.
            StoreManager current = context.DeployVector.ExitDevice();
            int coverageIndex = options.JoinTeltanex.EnableImage(current.UnregisterStub);

            NodeSite[] ligatures = options.LoadDrive[coverageIndex];
            for (int d = 0; d < ligatures.Length; d++)
            {
                if (TryApplyLigature(context, ligatures[d]))
                {
                    return true;
                }
            }

            return false;
        }

        private bool TryApplyLigature(SolutionList context, NodeSite ligature)
        {
            // A rule with no components needs no matching. CopyPane writes SaveAssistant and the
            // rule counts as applied.
            if (ligature.IncreaseBitmap.Length == 0)
            {
                context.CopyPane(ligature.SaveAssistant);
                return true;
            }

            int[] extra = new int[1];
            int endPosition = 0;
            // ApplyLigature reads positions[0] through positions[count], so the array must hold
            // count+1 indices.
            int[] positions = new int[64];

            if (!ControlFactory.TestImage(context, ligature.IncreaseBitmap.Length, ligature.IncreaseBitmap, 0, new ControlFactory.CommandLoader(), null, ref endPosition, positions, extra))
            {
                // On a failed match, the current RegisterSolution and the endPosition from
                // TestImage go to InsertXmlFile before the next rule is tried.
                context.DeployVector.InsertXmlFile(context.DeployVector.RegisterSolution, endPosition);
                return false;
            }

            ApplyLigature(context, ligature.IncreaseBitmap.Length, positions, endPosition, ligature.SaveAssistant, extra[0]);

            return true;
        }

        private bool ApplyLigature(SolutionList context, int count, int[] positions, int endPosition, int glyph, int extra)
        {
            MemoryManager buffer = context.DeployVector;
            buffer.QuoteWindow(buffer.RegisterSolution, endPosition);

            // Both flags start from the first matched entry, and any component whose AttachDialog
            // is false clears both. hasComponents is therefore true when the first entry fails
            // both checks or when any component fails AttachDialog.
            bool firstFlag = buffer.PublishAddin[positions[0]].IncreaseSymbol();
            bool secondFlag = buffer.PublishAddin[positions[0]].AttachDialog();

            for (int k = 0; k < count; k++)
            {
                if (!buffer.PublishAddin[positions[k + 1]].AttachDialog())
                {
                    firstFlag = false;
                    secondFlag = false;
                    break;
                }
            }

            bool hasComponents = (!firstFlag && !secondFlag);
            StoreManager item = buffer.ExitDevice();
            int flags = hasComponents ? 4 : 0;
            // The id is masked to three bits; when components are assigned it is 1 to 7.
            int id = hasComponents ? buffer.RegisterImage() & 7 : 0;
            if (hasComponents && id == 0)
            {
                id = buffer.RegisterImage() & 7;
            }

            // lastId and length describe the most recently merged entry; total sums the LoadView
            // lengths of all merged entries so far.
            int lastId = item.InsertImage();
            int length = item.LoadView();
            int total = length;

            if (hasComponents)
            {
                item.ReduceConfig(id, extra);
                if (item.PrintFile() == 12)
                {
                    item.UpdateActivator(7);
                }
            }

            context.ClearActivity(glyph, flags);
            // Each pass moves the entries lying before the next component through ReduceConfig,
            // then steps RegisterSolution over the component itself.
            for (int l = 0; l < count; l++)
            {
                item = buffer.ExitDevice();

                while (buffer.RegisterSolution < positions[l + 1])
                {
                    int component, newComponent;
                    if (hasComponents)
                    {
                        component = item.ViewLine();
                        if (component == 0)
                        {
                            component = length;
                        }

                        // Maps a component number into the merged span. With a first entry of
                        // length 2 and a second of length 3, entries after the second get (5 - 3)
                        // + min(c, 3), so c = 0 becomes 5.
                        newComponent = (total - length) + System.Math.Min(component, length);

                        item.CheckDevice(id, newComponent);
                    }

                    buffer.ReduceConfig();

                    item = buffer.ExitDevice();
                }

                lastId = item.InsertImage();
                length = item.LoadView();
                total += length;

                buffer.RegisterSolution++;
            }

            // Following entries keep being renumbered while they share lastId and have a nonzero
            // ViewLine. The first entry that breaks either condition ends the run.
            if ((!secondFlag && (lastId != 0)))
            {
                for (int o = buffer.RegisterSolution; o < buffer.RebuildSymbol; o++)
                {
                    if (lastId != buffer.PublishAddin[o].InsertImage())
                    {
                        break;
                    }

                    int component = buffer.PublishAddin[o].ViewLine();

                    if (component == 0)
                    {
                        break;
                    }

                    int newComponent = (total - length) + System.Math.Min(component, length);

                    buffer.PublishAddin[o].CheckDevice(id, newComponent);
                }
            }

            return true;
        }
    }
}
