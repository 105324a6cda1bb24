/*
 * Applies rules grouped by a coverage index from the TemplateSite. UncheckDockingPane maps an item
 * to a rule-set index, or to -1 when the item is not covered, and ReplaceNetwork holds the
 * ConditionTree rules for each index. AttachDrive only tests whether an XmlFileSerializer sequence
 * matches a rule. ReplaceComponent walks the rules for the current item and rewrites the
 * LineService stream through HidePartition and DetachStore. On both paths rules are tried in array
 * order, and the first match ends the search.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.IO;

namespace MivaFen.Inspector
{
    internal class AspectConverter : NodeOptions
    {
        TemplateSite ReplaceBitmap;

        internal AspectConverter(TemplateSite buildBitmap)
        {
            ReplaceBitmap = buildBitmap;
        }

        public override bool AttachDrive(XmlFileSerializer CleanVector)
        {
            // The entry at position EditConfig of ToggleDatabase selects the rule set, and
            // ReplaceTextFile checks the remaining positions against each rule.
            int lineList = ReplaceBitmap.SaveToolbar.UncheckDockingPane(CleanVector.ToggleDatabase[CleanVector.EditConfig]);
            if (lineList == -1)
            {
                return false;
            }
            ConditionTree[] controlXml = ReplaceBitmap.ReplaceNetwork[lineList];
            for (int advanced = 0; advanced < controlXml.Length; advanced++)
            {
                if (ReplaceTextFile(CleanVector, controlXml[advanced]))
                {
                    return true;
                }
            }
            return false;
        }

        private bool ReplaceTextFile(XmlFileSerializer CleanVector, ConditionTree AssistantManager)
        {
            // A rule with N components matches only a sequence of exactly N + 1 entries: the
            // covered first entry plus one entry per component. For example, a JoinForm of length
            // 2 needs RemoveProcess to be 3.
            if ((CleanVector.RemoveProcess != (AssistantManager.JoinForm.Length + 1)) ? true : false)
            {
                return false;
            }

            // Position 0 holds the covered item, so entry restore is compared with component
            // restore - 1. Any mismatch rejects this rule, and the caller goes on to the next one.
            for (int restore = 1; restore < CleanVector.RemoveProcess; restore++)
            {
                if ((CleanVector.ToggleDatabase[restore] != AssistantManager.JoinForm[restore - 1]) ? true : false)
                {
                    return false;
                }
            }

            return true;
        }

        public override bool ReplaceComponent(LineService CleanVector)
        {
            VectorTree disposeVector = CleanVector.SelectMenuItem.LoadCommand();
            // Like AttachDrive, this path tests for -1 before indexing ReplaceNetwork.
            int menuXml = ReplaceBitmap.SaveToolbar.UncheckDockingPane(disposeVector.JoinEmulator);
            if (menuXml == -1)
            {
                return false;
            }
            ConditionTree[] controlXml = ReplaceBitmap.ReplaceNetwork[menuXml];
            for (int advanced = 0; advanced < controlXml.Length; advanced++)
            {
                if (HidePartition(CleanVector, controlXml[advanced]))
                {
                    return true;
                }
            }
            return false;
        }


        private bool HidePartition(LineService CleanVector, ConditionTree AssistantManager)
        {
            // A rule with one component has nothing to join, so it becomes a plain one-for-one
            // replacement; returning true reports the substitution and ends the search.
            if (AssistantManager.JoinForm.Length == 0)
            {
                CleanVector.SelectIcon(AssistantManager.FindTeltanex);
                return true;
            }
            // agregating receives one value from PublishReference. releases receives positions:
            // slots 0 and 1, plus one slot per component, which DetachStore reads as
            // refreshAssistant[0], [1] and [2 + i].
            int[] agregating = new int[1];
            int[] releases = new int[2 + AssistantManager.JoinForm.Length];
            int messageTrigger = 0;
            // Component matching starts at index 1. When PublishReference returns true,
            // ProcessControl receives the messageTrigger it produced, and false is returned so
            // ReplaceComponent tries the next rule.
            if (ToolboxList.PublishReference(CleanVector, AssistantManager.JoinForm.Length, AssistantManager.JoinForm, 1,
                new ToolboxList.FileStream(), null, ref messageTrigger, releases, agregating))
            {
                CleanVector.SelectMenuItem.ProcessControl(CleanVector.SelectMenuItem.ShowConnection, messageTrigger);
                return false;
            }
            return DetachStore(CleanVector, AssistantManager.JoinForm.Length, releases, messageTrigger, AssistantManager.FindTeltanex, agregating[0]);
        }


        /// <summary>
        /// Rewrites a matched run. The first entry receives childVariable through SaveDevice, and
        /// the items that follow can get PublishPane values computed from running DeployNode
        /// totals. It returns true on every path.
        /// </summary>
        private bool DetachStore(LineService CleanVector, int buildApart, int[] refreshAssistant, int lastPropStore, int childVariable, int messageCollection)
        {
            PackageSettings postGet = CleanVector.SelectMenuItem;
            postGet.ListControl(postGet.ShowConnection, lastPropStore);
            // Both flags come from the entries at refreshAssistant[0] and [1]. If any component
            // entry's ResolveNetwork is true, both flags are cleared, which turns replaceXml off.
            bool receiveComponent = postGet.OrderComponent[refreshAssistant[0]].OpenQueue();
            bool statusNetwork = postGet.OrderComponent[refreshAssistant[1]].ResolveNetwork();
            for (int advanced = 0; advanced < buildApart; advanced++)
            {
                if (postGet.OrderComponent[refreshAssistant[2 + advanced]].ResolveNetwork() == true)
                {
                    receiveComponent = false;
                    statusNetwork = false;
                    break;
                }
            }
            bool replaceXml = (receiveComponent || (statusNetwork == true)) ? true : false;
            VectorTree disposeVector = postGet.LoadCommand();
            // When replaceXml is set, SaveDevice receives lineSet with the 0x80000000 bit, and
            // managerInfo is AddStub() masked by childVariable. Otherwise both values are 0.
            int lineSet = replaceXml ? unchecked((int)0x80000000) : 0;
            int managerInfo = replaceXml ? (postGet.AddStub() & childVariable) : 0;
            int addWindow = disposeVector.AddAspect();
            int launchTemplate = disposeVector.DeployNode();
            // descendPath is the running sum of DeployNode over the covered entry and each
            // component, and launchTemplate is the DeployNode of the most recent one.
            int descendPath = launchTemplate;
            if (replaceXml)
            {
                disposeVector.QuoteWindow(managerInfo, messageCollection);
                if (disposeVector.SelectProcess() == (byte)0)
                {
                    disposeVector.DetachVector(unchecked((int)0x80000000));
                }
            }
            CleanVector.SaveDevice(childVariable, lineSet);
            // ShowConnection advances over the items that lie between components. Those items are
            // only tagged with PublishPane, and only when replaceXml is set.
            for (int advanced = 0; advanced < buildApart; advanced++)
            {
                disposeVector = postGet.LoadCommand();
                while (postGet.ShowConnection < refreshAssistant[2 + advanced])
                {
                    if (replaceXml)
                    {
                        int launchService = disposeVector.TestSelection();
                        if (launchService == 0)
                        {
                            launchService = launchTemplate;
                        }
                        // Example: a first entry with DeployNode 3 gives descendPath 3, so an item
                        // with TestSelection 2 gets 3 - 3 + min(2, 3) = 2. After a component with
                        // DeployNode 2, descendPath is 5, and an item with TestSelection 0
                        // (treated as 2) gets 5 - 2 + 2 = 5.
                        int rowResolve = descendPath - launchTemplate + Math.Min(launchService, launchTemplate);
                        disposeVector.PublishPane(managerInfo, rowResolve);
                    }
                    ++postGet.ShowConnection;
                    disposeVector = postGet.LoadCommand();
                }
                addWindow = disposeVector.AddAspect();
                launchTemplate = disposeVector.DeployNode();
                descendPath += launchTemplate;
                ++postGet.ShowConnection;
            }
            // Items after the run are also tagged when statusNetwork is set or the last AddAspect
            // value is above 1. The walk stops at ExitToolbar, at an item whose AddAspect equals
            // addWindow, or at an item whose TestSelection is 0.
            if ((byte)(statusNetwork ? 1 : (int)(addWindow - 1) > (int)0 ? 1 : 0) != 0)
            {
                for (int replaceAddin = postGet.ShowConnection; replaceAddin < postGet.ExitToolbar; ++replaceAddin)
                {
                    if ((addWindow == postGet.OrderComponent[replaceAddin].AddAspect()) ? true : false)
                    {
                        break;
                    }
                    int launchService = postGet.OrderComponent[replaceAddin].TestSelection();
                    if (launchService == 0)
                    {
                        break;
                    }
                    int rowResolve = descendPath - launchTemplate + Math.Min(launchService, launchTemplate);
                    postGet.OrderComponent[replaceAddin].PublishPane(managerInfo, rowResolve);
                }
            }
            return true;
        }
    }
}
