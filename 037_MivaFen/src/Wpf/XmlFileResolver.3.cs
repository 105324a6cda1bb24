/*
 * Builds a preset XmlFileResolver from fixed tables: the factory sets its fields and adds a
 * PackageLoader, turns each row of a three-column table into a MethodSite in JoinReference, and
 * appends four codes to OpenAddin.
 */
namespace MivaFen.Wpf
{
    internal partial class XmlFileResolver
    {
        static XmlFileResolver OpenMenu()
        {
            XmlFileResolver result = new XmlFileResolver();
            result.TestAssembly = VectorContext.CloneMenu(607427);
            result.RegisterQueue = true;
            result.ProcessBuilder.Add(new PackageLoader(0, 0, 0));
            // Each row holds three values, and the middle one packs two fields that the loop below
            // splits apart.
            ushort[,] joinsData = { { 8212, 0, 598 }, { 8230, 0, 599 }, { 8741, 0, 7708 }, { 12289, 6, 0 }, { 12296, 29, 584 }, { 12304, 5,
                594 }, { 12307, 0, 7706 }, { 12308, 5, 582 }, { 12310, 5, 592 }, { 65281, 0, 578 }, { 65288, 5, 580 }, { 65292, 0, 573 }, {
                65294, 0, 7707 }, { 65306, 5, 576 }, { 65309, 0, 7708 }, { 65311, 0, 579 }, { 65339, 0, 7709 }, { 65341, 0, 7710 }, { 65343,
                0, 600 }, { 65371, 0, 596 }, { 65373, 6, 2 }, { 65507, 0, 7711 } };
            int i, count;
            // GetLength(0) gives the row count, so each of the 22 rows becomes exactly one
            // MethodSite, added in table order.
            for (i = 0, count = joinsData.GetLength(0); i < count; i++)
            {
                // The first and third values pass through unchanged. The middle value is split:
                // the bits above the lowest two form the second argument, and the lowest two
                // become the EditorEventArgs. For example, 29 gives 7 and 1, and 6 gives 1 and 2.
                result.JoinReference.Add(new MethodSite(joinsData[i, 0], (ushort)(joinsData[i, 1] >> 2 & ushort.MaxValue), (EditorEventArgs)
                                                                                                                                  (joinsData[i, 1]
                                                                                                                                   & 3),
                                                        joinsData[i, 2]));
            }
            // These four values are passed to OpenAddin.AddRange as they stand.
            ushort[] nonstartersData = { 575, 574, 597, 7704 };
            result.OpenAddin.AddRange(nonstartersData);
            return result;
        }
    }
}
