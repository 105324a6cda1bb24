/*
 * Builds a new ComponentQueue from fixed data and returns it. It sets two properties and adds one
 * zeroed CommandResolver. It then unpacks each row of a three-column table into an
 * AssemblyCollection on OpenMenuItem, and appends a short ushort list to ChangeFunction.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ComponentQueue
    {
        private static ComponentQueue InsertBitmap()
        {
            ComponentQueue form = new ComponentQueue();
            form.DisableBitmap = PaneStream.ListDevice(1466);
            form.RemoveAssistant = true;
            form.UpdateMethod.Add(new CommandResolver(0, 0, 0));

            // Each row holds a first value, a packed middle value and a last value.
            ushort[,] extendedMatrix = { { (ushort)8212, (ushort)0, (ushort)598 }, { (ushort)8230, (ushort)0, (ushort)599 }, { (ushort)8741, (ushort)0, (ushort)7708 }, { (ushort)12289, (ushort)6, (ushort)0 }, { (ushort)12296, (ushort)29, (ushort)584 }, { (ushort)12304, (ushort)5, (ushort)594 }, { (ushort)12307, (ushort)0, (ushort)7706 }, { (ushort)12308, (ushort)5, (ushort)582 }, { (ushort)12310, (ushort)5, (ushort)592 }, { (ushort)65281, (ushort)0, (ushort)578 }, { (ushort)65288, (ushort)5, (ushort)580 }, { (ushort)65292, (ushort)0, (ushort)573 }, { (ushort)65294, (ushort)0, (ushort)7707 }, { (ushort)65306, (ushort)5, (ushort)576 }, { (ushort)65309, (ushort)0, (ushort)7708 }, { (ushort)65311, (ushort)0, (ushort)579 }, { (ushort)65339, (ushort)0, (ushort)7709 }, { (ushort)65341, (ushort)0, (ushort)7710 }, { (ushort)65343, (ushort)0, (ushort)600 }, { (ushort)65371, (ushort)0, (ushort)596 }, { (ushort)65373, (ushort)6, (ushort)2 }, { (ushort)65507, (ushort)0, (ushort)7711 } };
            // GetLength(0) counts rows, so each row yields one entry, in table order.
            int length = extendedMatrix.GetLength(0);
            for (int i = 0; i < length; i++)
            {
                // The low two bits of the middle value become the SolutionSet, and the bits above
                // them, shifted down by two, become the second ushort; for example, 29 gives 7 and
                // SolutionSet 1, and 6 gives 1 and 2.
                form.OpenMenuItem.Add(new AssemblyCollection((ushort)(extendedMatrix[i, 0]), (ushort)(extendedMatrix[i, 1] >> 2 & 0xFFFF), (SolutionSet)(extendedMatrix[i, 1] & 3), (ushort)(extendedMatrix[i, 2])));
            }

            ushort[] ignorable = { 575, 574, 597, 7704 };
            // AddRange appends these values after anything ChangeFunction already holds.
            form.ChangeFunction.AddRange(ignorable);

            return form;
        }
    }
}
