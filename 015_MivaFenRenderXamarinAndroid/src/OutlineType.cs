/*
 * Builds one preconfigured OutlineType. It sets two properties, adds a single ClientProvider,
 * fills DisableDisk from a three-column table and appends a fixed list of values to FindControl
 * before returning the instance.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal partial class OutlineType
    {
        private static OutlineType ConnectAction()
        {
            OutlineType viewModel = new OutlineType
            {
                DisableQueue = ToolbarScope.AttachSelection(1466),
                SaveView = true
            };
            viewModel.ReduceAssistant.Add(new ClientProvider(0, 0, 0));

            ushort[,] bitmap = new ushort[,]{
                { 8212, 0, 598},
                { 8230, 0, 599},
                { 8741, 0, 7708},
                { 12289, 6, 0},
                { 12296, 29, 584},
                { 12304, 5, 594},
                { 12307, 0, 7706},
                { 12308, 5, 582},
                { 12310, 5, 592},
                { 65281, 0, 578},
                { 65288, 5, 580},
                { 65292, 0, 573},
                { 65294, 0, 7707},
                { 65306, 5, 576},
                { 65309, 0, 7708},
                { 65311, 0, 579},
                { 65339, 0, 7709},
                { 65341, 0, 7710},
                { 65343, 0, 600},
                { 65371, 0, 596},
                { 65373, 6, 2},
                { 65507, 0, 7711}
            };
            // GetLength(0) is the row count, so each row adds one StreamSite in table order.
            for (int i = 0; i < bitmap.GetLength(0); i++)
            {
                // The middle column packs two values: the bits above the low two become the second
                // argument, and the low two bits select the QueueService. For 29 that gives 29 >>
                // 2 = 7 and 29 & 3 = 1.
                viewModel.DisableDisk.Add(new StreamSite(bitmap[i, 0], (ushort)(bitmap[i, 1] >> 2 & 65535), (QueueService)(bitmap[i, 1] & 3), bitmap[i, 2]));
            }

            ushort[] array = new ushort[]{575, 574, 597, 7704};
            viewModel.FindControl.AddRange(array);

            return viewModel;
        }
    }
}
