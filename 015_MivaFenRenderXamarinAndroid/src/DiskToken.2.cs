/*
 * Builds a new DiskToken from fixed in-code tables: it sets two properties, adds one zeroed
 * GroupSerializer, turns each row of a three-column table into a DeviceAttribute in DetachProject,
 * then appends four values to ToggleDrive and returns the instance.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal partial class DiskToken
    {
        private static DiskToken CloneTreeNode()
        {
            var mappingTable = new DiskToken();
            mappingTable.DisconnectServer = AssistantSerializer.CopyClient(1466);
            mappingTable.ResolveReference = true;
            mappingTable.AttachView.Add(new GroupSerializer(0, 0, 0));
            var localData = new ushort[,]
            {
                { 8212, 0, 598 },
                { 8230, 0, 599 },
                { 8741, 0, 7708 },
                { 12289, 6, 0 },
                { 12296, 29, 584 },
                { 12304, 5, 594 },
                { 12307, 0, 7706 },
                { 12308, 5, 582 },
                { 12310, 5, 592 },
                { 65281, 0, 578 },
                { 65288, 5, 580 },
                { 65292, 0, 573 },
                { 65294, 0, 7707 },
                { 65306, 5, 576 },
                { 65309, 0, 7708 },
                { 65311, 0, 579 },
                { 65339, 0, 7709 },
                { 65341, 0, 7710 },
                { 65343, 0, 600 },
                { 65371, 0, 596 },
                { 65373, 6, 2 },
                { 65507, 0, 7711 },
            };
            var sessionCount = localData.GetLength(0);
            for (var i = 0; i < sessionCount; i++)
            {
                // The middle column packs two values: shifting right by two gives the second
                // argument and the low two bits give the OutlineAttribute, so for row {12296, 29,
                // 584}, 29 >> 2 is 7 and 29 & 3 is 1.
                mappingTable.DetachProject.Add(new DeviceAttribute(localData[i, 0], (ushort)(localData[i, 1] >> 2 & 0xFFFF), (OutlineAttribute)(localData[i, 1] & 3), localData[i, 2]));
            }
            var merchantDict = new ushort[]
            {
                575,
                574,
                597,
                7704
            };
            // The four values are appended to ToggleDrive in array order.
            mappingTable.ToggleDrive.AddRange((System.Collections.Generic.IEnumerable<ushort>)merchantDict);
            return mappingTable;
        }
    }
}
