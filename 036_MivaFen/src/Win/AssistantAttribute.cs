/*
 * Handles entries whose candidate lists are stored per lookup index in CopyAddin. Two entry points
 * share the lookup. InsertOutline compares a DiskService sequence with each candidate's
 * UpdateDialog elements. SearchQueue applies the first candidate that fits the ActivityStack,
 * either at once when the candidate has no elements, or through PathSet.OrderOptions followed by
 * DeleteMenu. DeleteMenu walks the stack past the matched items and emits CopyTextFile through
 * GenerateResource. Depending on how the matched items answer TestNetwork and ShowDockingPane, it
 * also rewrites per-item values with HidePartition and DeletePane.
 */
using System;
using MivaFen.Content;
using MivaFen.IO;

namespace MivaFen.Win
{
    internal class AssistantAttribute : OptionsScope
    {
        private ViewTree messageComparison;

        internal AssistantAttribute(ViewTree messageComparison)
        {
            this.messageComparison = messageComparison;
        }

        public override bool InsertOutline(DiskService containerControl)
        {
            // The sequence is looked up by its element at position ProcessResource; the remaining
            // elements are compared later, in CleanDialog.
            int messageEntity = messageComparison.TestEditor.UnregisterDeployment(containerControl.IncreaseStream[containerControl.ProcessResource]);

            if (messageEntity == -1)
            {
                return false;
            }

            AssistantType[] arrayTarget = messageComparison.CopyAddin[messageEntity];

            // Candidates are tried in stored order, and the first full match returns true.
            for (int index = 0; index < arrayTarget.Length; index++)
            {
                if (CleanDialog(containerControl, arrayTarget[index]))
                {
                    return true;
                }
            }

            return false;
        }

        private bool CleanDialog(DiskService containerControl, AssistantType arrayTarget)
        {
            // A match needs the exact length, one leading element plus one per UpdateDialog entry.
            // For example, an UpdateDialog of length 2 needs DetachPane == 3, and then
            // IncreaseStream[1] and [2] must equal UpdateDialog[0] and [1].
            if (containerControl.DetachPane != arrayTarget.UpdateDialog.Length + 1)
            {
                return false;
            }

            for (int index = 1; index < containerControl.DetachPane; index++)
            {
                if (containerControl.IncreaseStream[index] != arrayTarget.UpdateDialog[index - 1])
                {
                    return false;
                }
            }

            return true;
        }

        public override bool SearchQueue(ActivityStack containerControl)
        {
            ResourceFactory versionChanges = containerControl.ResolveConfig.FormatMethod();
            int messageEntity = messageComparison.TestEditor.UnregisterDeployment(versionChanges.DisconnectClient);
            // A -1 from UnregisterDeployment means the glyph is not covered.
            if (messageEntity == -1)
            {
                return false;
            }
            AssistantType[] arrayTarget = messageComparison.CopyAddin[messageEntity];

            for (int index = 0; index < arrayTarget.Length; index++)
            {
                if (ProcessDockingPane(containerControl, arrayTarget[index]))
                {
                    return true;
                }
            }

            return false;
        }

        private bool ProcessDockingPane(ActivityStack containerControl, AssistantType arrayTarget)
        {
            // A candidate with no elements applies immediately: its CopyTextFile goes to
            // FindFunction and no further items are examined.
            if (arrayTarget.UpdateDialog.Length == 0)
            {
                containerControl.FindFunction(arrayTarget.CopyTextFile);
                return true;
            }

            int[] annotationExtent = new int[1];
            int boundsRect = 0;
            // Receives the matched positions from OrderOptions; DeleteMenu reads entries 0 through
            // UpdateDialog.Length from it.
            int[] boundsRectf = new int[64];
            // When matching fails, the range from NavigateView to the end value that OrderOptions
            // left in boundsRect is passed to FreeTemplate before returning false.
            if (!PathSet.OrderOptions(containerControl, arrayTarget.UpdateDialog.Length, arrayTarget.UpdateDialog, 0, new PathSet.ServerResolver(), null, ref boundsRect, boundsRectf, annotationExtent))
            {
                containerControl.ResolveConfig.FreeTemplate(containerControl.ResolveConfig.NavigateView, boundsRect);
                return false;
            }
            // Once OrderOptions has matched, the candidate counts as applied whatever DeleteMenu
            // returns.
            bool annotationDocument = DeleteMenu(containerControl, arrayTarget.UpdateDialog.Length, boundsRectf, boundsRect, arrayTarget.CopyTextFile, annotationExtent[0]);
            return true;
        }

        private bool DeleteMenu(ActivityStack containerControl, int valueConcept, int[] queryID, int containerHeader, int menuCoordinates, int modeCoordinates)
        {
            PluginStack au = containerControl.ResolveConfig;
            // UpdateMenu runs with the current NavigateView and the end value from OrderOptions
            // before any matched item is read through queryID.
            au.UpdateMenu(au.NavigateView, containerHeader);
            // Both flags start from the first matched item; any later matched item that fails
            // ShowDockingPane clears both.
            bool numberFormat = au.DeleteMenu[queryID[0]].TestNetwork();
            bool annotationColor = au.DeleteMenu[queryID[0]].ShowDockingPane();

            for (int position = 0; position < valueConcept; position++)
            {
                if (!au.DeleteMenu[queryID[position + 1]].ShowDockingPane())
                {
                    numberFormat = false;
                    annotationColor = false;
                    break;
                }
            }

            // Rewriting is enabled when any later matched item failed ShowDockingPane, or when the
            // first item failed both TestNetwork and ShowDockingPane.
            bool toolCoordinates = !numberFormat && !annotationColor;
            ResourceFactory message = au.FormatMethod();
            int colorToken = toolCoordinates ? 4 : 0;
            // & 7 keeps nodeSet within 0 to 7; a 0 from UncheckSolution triggers exactly one more
            // call, and that result is used even if it is 0 again.
            int nodeSet = toolCoordinates ? au.UncheckSolution() & 7 : 0;
            if (toolCoordinates && nodeSet == 0)
            {
                nodeSet = au.UncheckSolution() & 7;
            }
            int variableLength = message.RebuildImage();
            int subject = message.ConnectClient();
            int helpTopic = subject;

            if (toolCoordinates)
            {
                message.HidePartition(nodeSet, modeCoordinates);

                if (message.InsertBookmark() == 12)
                {
                    message.ClearTemplate(7);
                }
            }

            containerControl.GenerateResource(menuCoordinates, colorToken);

            // For each matched element, the items before its recorded position are stepped over
            // with HidePartition; while rewriting, each of them gets DeletePane with a value built
            // from the running ConnectClient totals.
            for (int index = 0; index < valueConcept; index++)
            {
                message = au.FormatMethod();

                while (au.NavigateView < queryID[index + 1])
                {
                    if (toolCoordinates)
                    {
                        int value = message.DisconnectTemplate();

                        if (value == 0)
                        {
                            value = subject;
                        }

                        // helpTopic - subject is the total of the earlier elements' ConnectClient
                        // values. To it is added the smaller of this item's DisconnectTemplate (0
                        // counts as subject) and the current subject. For example, earlier total
                        // 3, subject 2 and value 5 give 3 + 2 = 5.
                        int pressedThreshold = helpTopic - subject + System.Math.Min(value, subject);
                        message.DeletePane(nodeSet, pressedThreshold);
                    }

                    bool keywordBasedProperty = au.HidePartition();
                    message = au.FormatMethod();
                }

                variableLength = message.RebuildImage();
                subject = message.ConnectClient();
                helpTopic += subject;
                // Steps past the matched item itself, where the HidePartition walk stopped.
                au.NavigateView++;
            }

            // After the last element, the following items are rewritten while their RebuildImage
            // equals the last one and their DisconnectTemplate is nonzero. This is skipped when
            // annotationColor stayed true or when the last RebuildImage is 0.
            if (!annotationColor && variableLength != 0)
            {
                for (int inspectProject = au.NavigateView; inspectProject < au.GeneratePackage; inspectProject++)
                {
                    if (variableLength != au.DeleteMenu[inspectProject].RebuildImage())
                    {
                        break;
                    }

                    int fallSet = au.DeleteMenu[inspectProject].DisconnectTemplate();

                    if (fallSet == 0)
                    {
                        break;
                    }

                    int finalMessageType = helpTopic - subject + System.Math.Min(fallSet, subject);
                    au.DeleteMenu[inspectProject].DeletePane(nodeSet, finalMessageType);
                }
            }

            return true;
        }
    }
}
