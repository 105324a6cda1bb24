/*
 * Parses a table into a ProcessConverter: a signed 16-bit value, a DriveToken offset, a second
 * signed value, a record count, and then that many AspectSite records. The records are read one
 * after another straight after the header, and each is given the second signed value. The
 * DriveToken is read last, by seeking to its offset from the table start. When that offset is zero
 * the DriveToken is skipped.
 */
using System.IO;

// Disable missing comments warning
#pragma warning disable 1591

namespace MivaFen.Xamarin.Android
{
    internal class ProcessConverter : StoreManager
    {
        private AspectSite[] lastWindow;

        internal ProcessConverter()
        {
        }

        internal AspectSite[] UpdateResource
        {
            get { return lastWindow; }
        }

        internal static ProcessConverter OpenFile(Stream rootSyncObject)
        {
            long position = rootSyncObject.Position;
            ProcessConverter table = new ProcessConverter();

            table.addressSet = EditTextFile(rootSyncObject, ref table.isValid);

            ushort addList = EnableProject(rootSyncObject, ref table.isValid);
            table.logPosition = EditTextFile(rootSyncObject, ref table.isValid);

            ushort addContainer = EnableProject(rootSyncObject, ref table.isValid);
            // The count comes straight from the stream; a count of zero leaves an empty array.
            table.lastWindow = new AspectSite[addContainer];

            for (int i = 0; i < addContainer; i++)
            {
                table.lastWindow[i] = AspectSite.GenerateDockingPane(rootSyncObject, table.logPosition);
            }

            if (addList > 0)
            {
                // This seek comes after the records, because they are read in sequence from the
                // current position and an earlier seek would move past them.
                long UpdateConfiguration = rootSyncObject.Seek(position + addList, SeekOrigin.Begin);
                table.parentFilter = DriveToken.UnregisterDomain(rootSyncObject);
            }

            return table;
        }

        public override string ToString()
        {
            return TemplateToken.ListMethod(131782);
        }
    }
}
