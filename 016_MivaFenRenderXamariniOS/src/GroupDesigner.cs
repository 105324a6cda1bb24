/*
 * Builds a preconfigured GroupDesigner. It sets BuildPage from a ToolbarService lookup, enables
 * ReplaceFile and seeds BatchBuildTreeNode with one zeroed StubConverter. Each row of a fixed
 * three-column table becomes a PluginFactory in UpdateOptions, and four fixed values are appended
 * to DisableDrive.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class GroupDesigner
    {
        private static GroupDesigner EnableForm()
        {
            var expressionResult = new GroupDesigner();
            expressionResult.BuildPage = ToolbarService.NavigateProcess(1466);
            expressionResult.ReplaceFile = true;
            expressionResult.BatchBuildTreeNode.Add(new StubConverter(0, 0, 0));
            var eventData = new ushort[,]
            {
                { 8212, 0, 598 }, { 8230, 0, 599 }, { 8741, 0, 7708 }, { 12289, 6, 0 },
                { 12296, 29, 584 }, { 12304, 5, 594 }, { 12307, 0, 7706 }, { 12308, 5, 582 },
                { 12310, 5, 592 }, { 65281, 0, 578 }, { 65288, 5, 580 }, { 65292, 0, 573 },
                { 65294, 0, 7707 }, { 65306, 5, 576 }, { 65309, 0, 7708 }, { 65311, 0, 579 },
                { 65339, 0, 7709 }, { 65341, 0, 7710 }, { 65343, 0, 600 }, { 65371, 0, 596 },
                { 65373, 6, 2 }, { 65507, 0, 7711 }
            };
            // GetLength(0) gives the row count (22 here), so each table row is read once.
            var doubleValue_1 = eventData.GetLength(0);
            for (var _loopIndex = 0; _loopIndex < doubleValue_1; _loopIndex++)
            {
                // The middle column packs two values: the low two bits become the ConfigFactory
                // and the bits above them the shifted argument; for example 29 yields 7 and 1, and
                // 6 yields 1 and 2.
                expressionResult.UpdateOptions.Add(new PluginFactory(eventData[_loopIndex, 0], (ushort)((eventData[_loopIndex, 1] >> 2) & 65535), (ConfigFactory)(eventData[_loopIndex, 1] & 3), eventData[_loopIndex, 2]));
            }

            var navigationData = new ushort[] { 575, 574, 597, 7704 };
            expressionResult.DisableDrive.AddRange(navigationData);
            return expressionResult;
        }
    }
}
