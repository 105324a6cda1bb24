/*
 * Resolves one attachment step for the current item, called the mark here, against an earlier
 * item, called the ligature. Both are looked up in tables of the PartitionScope. The context keeps
 * PublishActivity and RegisterContext between calls, so the backward search does not rescan items
 * it has already checked. A component index and the mark's class then choose the anchor that is
 * handed to StreamDesigner.OpenPackage. Every failed lookup passes a range to NavigateDockingPane
 * and returns false.
 */
namespace MivaFen.Xamarin.Android
{
    internal class DeploymentTree : ActivityDictionary
    {
        private PartitionScope subtable;

        internal DeploymentTree(PartitionScope subtable)
            : base(TextFileStack.ShowDomain(82368))
        {
            this.subtable = subtable;
        }

        public override bool ChangePage(MemoryQueue context)
        {
            SolutionTree buffer = context.ViewLine;
            int markIndex = subtable.SearchQueue.AllocateSolution(buffer.PublishFunction().DisconnectCommand);
            if (markIndex < 0)
            {
                return false;
            }

            PackageType iterator = context.RebuildToolbox;
            iterator.FindCommand(8);
            // PublishActivity records how far the previous scan reached. If it lies beyond the
            // current EditTeltanex, that record is stale, so it is reset to 0 and RegisterContext
            // to -1, which means nothing found.
            if (context.PublishActivity > buffer.EditTeltanex)
            {
                context.PublishActivity = 0;
                context.RegisterContext = -1;
            }

            int position = buffer.EditTeltanex;
            // Scans backward from EditTeltanex down to the recorded limit. The first item for
            // which RemoveServer returns the default OptionsInfo is stored in RegisterContext.
            // Example: with EditTeltanex 5 and PublishActivity 2, the scan checks
            // ReducePackage[4], then [3], then [2].
            while (position > context.PublishActivity)
            {
                PackageType.OptionsInfo match = iterator.RemoveServer(buffer.ReducePackage[position - 1]);
                if (match == default(PackageType.OptionsInfo))
                {
                    context.RegisterContext = position - 1;
                    break;
                }

                position--;
            }

            // The limit moves up to the current position even when nothing was found, so the next
            // call starts scanning from here.
            context.PublishActivity = buffer.EditTeltanex;
            // A value of -1 means no earlier item was found, in this scan or in a previous one.
            // The range from 0 through the current item is passed to NavigateDockingPane.
            if (context.RegisterContext == -1)
            {
                buffer.NavigateDockingPane(0, buffer.EditTeltanex + 1);
                return false;
            }

            int ligaturePosition = context.RegisterContext;
            // If the ligature item is missing from UnregisterLine, or has no components in
            // CheckCommand, the step ends. NavigateDockingPane gets the range from that item
            // through the current one.
            int ligatureIndex = subtable.UnregisterLine.AllocateSolution(buffer.ReducePackage[ligaturePosition].DisconnectCommand);
            if (ligatureIndex == -1)
            {
                buffer.NavigateDockingPane(ligaturePosition, buffer.EditTeltanex + 1);
                return false;
            }

            int componentCount = subtable.CheckCommand[ligatureIndex].Length;
            if (componentCount == 0)
            {
                buffer.NavigateDockingPane(ligaturePosition, buffer.EditTeltanex + 1);
                return false;
            }

            int componentIndex;
            int ligatureId = buffer.ReducePackage[ligaturePosition].ExtractCondition();
            int markId = buffer.PublishFunction().ExtractCondition();
            int markComponent = buffer.PublishFunction().RegisterDrive();
            // When both items report the same nonzero ExtractCondition and the mark's
            // RegisterDrive is positive, that value, capped at componentCount, picks a component
            // counted from 1. Otherwise the last component is used. Example: with 3 components,
            // RegisterDrive 5 gives index 2 and RegisterDrive 1 gives index 0.
            if (ligatureId != 0 && ligatureId == markId && markComponent > 0)
            {
                componentIndex = System.Math.Min(componentCount, buffer.PublishFunction().RegisterDrive()) - 1;
            }
            else
            {
                componentIndex = componentCount - 1;
            }

            // The mark's PublishPackage class and the chosen component select the anchor from
            // CheckControl. OpenPackage finishes the step with SelectServer and the ligature
            // position.
            XmlFileAttribute markRecord = subtable.SelectAssembly[markIndex];
            int markClass = markRecord.PublishPackage;
            MenuItemStack anchor = subtable.CheckControl(ligatureIndex, componentIndex, markClass);
            return StreamDesigner.OpenPackage(context, markRecord, anchor, subtable.SelectServer, ligaturePosition);
        }
    }
}
