/*
 * A ClientHelper that takes its data from a SelectionSet. EditPage fetches a byte block through
 * previousKeywords and hands it to the base reasonMap. When that fetch fails, it calls
 * ClientEventArgs.UnregisterStub first. ClearAssistant and ConnectLine only make that same
 * UnregisterStub call, and CleanConfig and SortEmulator do nothing.
 */
using System;

namespace MivaFen.Inspector
{
    class DatabaseHelper : ClientHelper
    {
        /// <summary>
        /// Source of the ClientEventArgs and the data blocks used by every method here.
        /// </summary>
        protected SelectionSet childGenerator;

        public DatabaseHelper(SelectionSet source)
        {
            // The base reasonMap is primed with no data and a size from ToggleSolution before the
            // source is stored.
            reasonMap(null, AssemblyTypePageScope.ToggleSolution(2684530));
            childGenerator = source;
        }
        public override void CleanConfig()
        {
        }
        public override bool EditPage()
        {
            ClientEventArgs args = childGenerator.childGenerator();

            Byte[] data = null;
            // This preset length is replaced by the out parameter of previousKeywords, since out
            // arguments must be assigned by the call.
            UInt32 length = (UInt32)AssemblyTypePageScope.ToggleSolution(2684506);

            // The args from childGenerator supply both the target and its ra value to
            // UnregisterStub.
            if (!childGenerator.previousKeywords(out data, out length))
            {
                ClientEventArgs.UnregisterStub(args, args.ra, VectorTypePageScope.PrintDrive(694160), VectorTypePageScope.PrintDrive(694175),
                    new object[AssemblyTypePageScope.ToggleSolution(2684510)]);
            }
            // This runs whether or not the fetch succeeded, passing whatever data and length
            // previousKeywords wrote.
            reasonMap(data, (int)length);

            // The result is a value from ToggleSolution compared to zero, not anything computed
            // from the fetch.
            return (AssemblyTypePageScope.ToggleSolution(2684514) != 0);
        }
        public override void ClearAssistant(int position)
        {
            ClientEventArgs args = this.childGenerator.childGenerator();

            // Uses the same first message index as EditPage's failure call but a different second
            // one. The position argument is never read.
            ClientEventArgs.UnregisterStub(args, args.ra, VectorTypePageScope.PrintDrive(694160),
                VectorTypePageScope.PrintDrive(694228),
                new object[AssemblyTypePageScope.ToggleSolution(2684518)]);
        }
        public override bool ConnectLine(ActionAttribute target, int count)
        {
            ClientEventArgs args = this.childGenerator.childGenerator();

            ClientEventArgs.UnregisterStub(args, args.ra, VectorTypePageScope.PrintDrive(694160),
                VectorTypePageScope.PrintDrive(694228),
                new object[AssemblyTypePageScope.ToggleSolution(2684522)]);
            // The return value again comes from ToggleSolution; target and count are never read.
            return (AssemblyTypePageScope.ToggleSolution(2684526) != 0);
        }
        public override void SortEmulator()
        {
        }
    }
}
