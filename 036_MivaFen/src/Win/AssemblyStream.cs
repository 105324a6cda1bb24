/*
 * Matches the current item against rule rows held by a ComponentLayout. CopyFile decides whether
 * the item takes part at all, and DisposeBuilder.OrderEditor picks one row of DetachImage. Each
 * SelectionLoader in that row is then tried in order through the inherited
 * DriveSite.IncreaseControl until one succeeds. One DirectoryInvoker serves all three test slots
 * of the QueueScope, each slot paired with a different lookup object.
 */
using MivaFen.Objects;
using MivaFen.Content;
using MivaFen.IO;
using MivaFen;

namespace MivaFen.Win
{
    internal class AssemblyStream : DriveSite
    {
       private ComponentLayout queryID;

        internal AssemblyStream(ComponentLayout queryID)
        {
            this.queryID = queryID;
        }

        public override bool SearchQueue(ActivityStack containerControl)
        {
            if (!queryID.CopyFile(containerControl.ResolveConfig.FormatMethod().DisconnectClient))
            {
                return false;
            }

            DriveSite.DirectoryInvoker valueConcept = new DriveSite.DirectoryInvoker();
            QueueScope queryCondition = new QueueScope(valueConcept, queryID.RebuildStore, valueConcept, queryID.DisposeBuilder, valueConcept, queryID.PrintBuilder);

            int valuesConsumption = queryID.DisposeBuilder.OrderEditor(containerControl.ResolveConfig.FormatMethod().DisconnectClient);

            // OrderEditor's result is bounded only from above here; a row past the end of
            // DetachImage returns false instead of throwing.
            if (valuesConsumption >= queryID.DetachImage.Length)
            {
                return false;
            }

            SelectionLoader[] partitionSet = queryID.DetachImage[valuesConsumption];

            return ResolveConfig(partitionSet, containerControl, queryCondition);
        }

        private bool ResolveConfig(SelectionLoader[] containerAssembly, ActivityStack containerControl, QueueScope queryID)
        {
            for (int index = 0; index < containerAssembly.Length; index++)
            {
                // The first loader whose match succeeds ends the search, and the later loaders are
                // not tried.
                if (IncreaseControl(containerControl, containerAssembly[index].AddXmlFile.Length, containerAssembly[index].AddXmlFile, 0, containerAssembly[index].SelectEditor, containerAssembly[index].SelectEditor.Length, containerAssembly[index].CloseSymbol, containerAssembly[index].CloseSymbol.Length, containerAssembly[index].AddDialog, queryID))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
