/*
 * Builds and returns a preconfigured ActivityEditor: it sets ShowQueue from
 * AddinLayout.EditConnection, enables RebuildTextFile, adds one all-zero ProjectToken, then
 * appends one Pane per table row to FreeDisk and four fixed values to BatchBuildMethod.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class ActivityEditor
    {
        private static ActivityEditor SplitPage()
        {
            ActivityEditor editor = new ActivityEditor();
            editor.ShowQueue = AddinLayout.EditConnection(1466);
            editor.RebuildTextFile = true;
            editor.RegisterAssembly.Add(new ProjectToken(0, 0, 0));

            // Each row holds a first value, a packed value whose low two bits and remaining bits
            // are split apart below, and a third value.
            ushort[,] pageData = {
                { 8212, 0, 598 }, { 8230, 0, 599 }, { 8741, 0, 7708 },
                { 12289, 6, 0 }, { 12296, 29, 584 }, { 12304, 5, 594 },
                { 12307, 0, 7706 }, { 12308, 5, 582 }, { 12310, 5, 592 },
                { 65281, 0, 578 }, { 65288, 5, 580 }, { 65292, 0, 573 },
                { 65294, 0, 7707 }, { 65306, 5, 576 }, { 65309, 0, 7708 },
                { 65311, 0, 579 }, { 65339, 0, 7709 }, { 65341, 0, 7710 },
                { 65343, 0, 600 }, { 65371, 0, 596 }, { 65373, 6, 2 },
                { 65507, 0, 7711 }
            };

            for (int i = pageData.GetLength(0), j = 0; j < i; j++) {
                // For example, row {12296, 29, 584} gives 29 >> 2 = 7 and an ActivatorDictionary
                // of 29 & 3 = 1.
                editor.FreeDisk.Add(new Pane(pageData[j, 0], (ushort)((pageData[j, 1] >> 2) & 0xFFFF), (ActivatorDictionary)(pageData[j, 1] & 3), pageData[j, 2]));
            }

            ushort[] rateData = { 575, 574, 597, 7704 };
            editor.BatchBuildMethod.AddRange((System.Collections.Generic.IEnumerable<ushort>)rateData);

            return editor;
        }
    }
}
