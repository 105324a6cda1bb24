/*
 * Extends StoreSet so that UnregisterFile first lets the base reset itself and then overwrites
 * several fields with fixed values. It also fills captionToken with ContextQueue entries whose
 * keys, parameters and byte tables come from AssemblyTypePageScope. CloneAction builds a width
 * array from childVersion, but only while uriMap is true, which that reset sets to false.
 */
namespace MivaFen.Inspector {
    public class DiskSerializer : StoreSet {

        public DiskSerializer() {
        }

        public DiskSerializer(string reasonMap) : base(reasonMap) {
        }

        /// <summary>
        /// Allocates a zeroed table of the requested length and lets
        /// AssemblyTypePageScope.DisposeView fill it for the given table id, so each ContextQueue
        /// gets its own array.
        /// </summary>
        private static byte[] CreateTable(int length, int tableId) {
            byte[] table = new byte[length];
            AssemblyTypePageScope.DisposeView(table, tableId);
            return table;
        }

        protected override void UnregisterFile() {
            // The base reset runs first, so the assignments below win over anything it sets in the
            // same fields.
            base.UnregisterFile();

            lastFilter = nextHandler = '\0';

            uriMap = false;
            sessionSet = "af31f695a7a4da67f9fddc7dabfda8b1";

            previousSyncObject = new int[] { 0, 0x3c6ef35f };

            // Each entry takes its key, char, integer and table length from successive
            // ToggleSolution lookups, and its table contents from CreateTable with a separate id.
            captionToken[(char)AssemblyTypePageScope.ToggleSolution(1275291)] = new ContextQueue((char)AssemblyTypePageScope.ToggleSolution(1275295), AssemblyTypePageScope.ToggleSolution(1275299), CreateTable(AssemblyTypePageScope.ToggleSolution(1275303), 1275307));

            captionToken[(char)AssemblyTypePageScope.ToggleSolution(1275313)] = new ContextQueue((char)AssemblyTypePageScope.ToggleSolution(1275317), AssemblyTypePageScope.ToggleSolution(1275321), CreateTable(AssemblyTypePageScope.ToggleSolution(1275325), 1275329));

            captionToken[(char)AssemblyTypePageScope.ToggleSolution(1275335)] = new ContextQueue((char)AssemblyTypePageScope.ToggleSolution(1275339), AssemblyTypePageScope.ToggleSolution(1275343), CreateTable(AssemblyTypePageScope.ToggleSolution(1275347), 1275351));

            captionToken[(char)AssemblyTypePageScope.ToggleSolution(1275357)] = new ContextQueue((char)AssemblyTypePageScope.ToggleSolution(1275361), AssemblyTypePageScope.ToggleSolution(1275365), CreateTable(AssemblyTypePageScope.ToggleSolution(1275369), 1275373));

            captionToken[(char)AssemblyTypePageScope.ToggleSolution(1275379)] = new ContextQueue((char)AssemblyTypePageScope.ToggleSolution(1275383), AssemblyTypePageScope.ToggleSolution(1275387), CreateTable(AssemblyTypePageScope.ToggleSolution(1275391), 1275395));

            captionToken[(char)AssemblyTypePageScope.ToggleSolution(1275401)] = new ContextQueue((char)AssemblyTypePageScope.ToggleSolution(1275405), AssemblyTypePageScope.ToggleSolution(1275409), CreateTable(AssemblyTypePageScope.ToggleSolution(1275413), 1275417));

            captionToken[(char)AssemblyTypePageScope.ToggleSolution(1275423)] = new ContextQueue((char)AssemblyTypePageScope.ToggleSolution(1275427), AssemblyTypePageScope.ToggleSolution(1275431), CreateTable(AssemblyTypePageScope.ToggleSolution(1275435), 1275439));

            captionToken[(char)AssemblyTypePageScope.ToggleSolution(1275445)] = new ContextQueue((char)AssemblyTypePageScope.ToggleSolution(1275449), AssemblyTypePageScope.ToggleSolution(1275453), CreateTable(AssemblyTypePageScope.ToggleSolution(1275457), 1275461));

            captionToken[(char)AssemblyTypePageScope.ToggleSolution(1275467)] = new ContextQueue((char)AssemblyTypePageScope.ToggleSolution(1275471), AssemblyTypePageScope.ToggleSolution(1275475), CreateTable(AssemblyTypePageScope.ToggleSolution(1275479), 1275483));

            captionToken[(char)AssemblyTypePageScope.ToggleSolution(1275489)] = new ContextQueue((char)AssemblyTypePageScope.ToggleSolution(1275493), AssemblyTypePageScope.ToggleSolution(1275497), CreateTable(AssemblyTypePageScope.ToggleSolution(1275501), 1275505));

            // The last entry uses a one-byte table, so its DeploySelection returns 26 * 1 - 49 =
            // -23.0.
            captionToken[buildVector] = new ContextQueue(RetryAction, 13, new byte[] { 1 });
        }

        protected internal override char[] CloneAction() {
            if (uriMap) {
                char[] widths = new char[20];
                int tot = 0;
                // Walks back from the last element in steps of two, so with an even length only
                // the odd indexes count, each adding its value minus 49.
                for (int i = childVersion.Length - 1; i >= 0; i -= 2) {
                    int times = childVersion[i] - 49;
                    tot += times;
                }

                if (tot % 48 == 9) {
                    widths[0] = 'S';
                } else {
                    // Example: if childVersion holds '1' and '3', only '3' counts, giving 51 - 49
                    // = 2, so tot % 48 is 2 and the char is 17 + 46 = 63, '?'. A negative tot
                    // keeps a negative remainder in C#, which gives a code above 65.
                    widths[0] = (char)(17 + (48 - tot % 48));
                }
                // Only the first slot is set; the other 19 stay '\0'.
                return widths;
            } else return null;
        }
    }
}
