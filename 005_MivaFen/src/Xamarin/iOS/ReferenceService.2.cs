/*
 * Builds and returns a preset ReferenceService: two properties are set, one IconTable is added,
 * each row of a three-column ushort table becomes a ViewLoader, and four fixed values are appended
 * to NavigateNode.
 */
namespace MivaFen.Xamarin.iOS
{
    using System.Collections.Generic;

    internal partial class ReferenceService
    {
        private static ReferenceService UpdateAction()
        {
            ReferenceService toSender = new ReferenceService();
            toSender.BatchBuildAction = PaneToken.SplitClient(619765);
            toSender.FindClient = true;
            toSender.OpenAddin.Add(new IconTable(0, 0, 0));
            ushort[,] useInstance = new ushort[,]{{8212, 0, 598}, {8230, 0, 599}, {8741, 0, 7708}, {12289, 6, 0}, {12296, 29, 584}, {12304, 5, 594}, {12307, 0, 7706}, {12308, 5, 582}, {12310, 5, 592}, {65281, 0, 578}, {65288, 5, 580}, {65292, 0, 573}, {65294, 0, 7707}, {65306, 5, 576}, {65309, 0, 7708}, {65311, 0, 579}, {65339, 0, 7709}, {65341, 0, 7710}, {65343, 0, 600}, {65371, 0, 596}, {65373, 6, 2}, {65507, 0, 7711}};
            {
                // Row count of the table, 22 here.
                var updateList = useInstance.GetLength(0);
                for (int runStop = 0; runStop < updateList; runStop++)
                {
                    // The middle column packs two values: the low two bits become the
                    // SelectionInfo and the rest, shifted down by two, the second argument, so 29
                    // gives 7 and 1.
                    toSender.EnableForm.Add(new ViewLoader(useInstance[runStop, 0], (ushort)((useInstance[runStop, 1] >> 2) & ushort.MaxValue), (SelectionInfo)(useInstance[runStop, 1] & 3), useInstance[runStop, 2]));
                }
            }


            var hasMonitor = new ushort[]{575, 574, 597, 7704};
            toSender.NavigateNode.AddRange(hasMonitor);

            return toSender;
        }

    }
}
