/*
 * Parses a table tagged C, B, L, C: two ushort header values, then a uint count of records that
 * ConnectionEventArgs parses relative to the table start. DeleteNode maps an id to a location in
 * two steps. It finds the record whose range holds the id, then the CommandContext inside it whose
 * range holds the id. It adds that entry's header ReplaceSymbol to the per-id offset from
 * Connection.ClearToolbox and also reports the header's InsertAssembly.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class DriveDesigner : OtfTable
    {
        private ushort nameInstance;

        private ushort lineHeader;

        private ConnectionEventArgs[] outputID;
      
        internal DriveDesigner()
        {
            tag = 'C' << 24 | 'B' << 16 | 'L' << 8 | 'C';
        }

        internal static DriveDesigner SelectMenu(Stream namesList, uint nextUri)
        {
            long startPosition = namesList.Position;

            DriveDesigner table = new DriveDesigner();
            
            if (nextUri != 0)
            {
                table.IsValid = startPosition + nextUri <= namesList.Length;
            }

            table.nameInstance = CloneProject(namesList, ref table.isValid);
            table.lineHeader = CloneProject(namesList, ref table.isValid);
            uint lookupListCount = OrderToolbox(namesList, ref table.isValid);
            // The count is capped by the bytes left in the stream; a larger value marks the table
            // invalid and parses no records, so bad data cannot request a huge array.
            if (lookupListCount > namesList.Length - namesList.Position)
            {
                table.isValid = false;
                lookupListCount = 0;
            }

            table.outputID = new ConnectionEventArgs[lookupListCount];
            for (int i = 0; i < lookupListCount; i++)
            {
                table.outputID[i] = ConnectionEventArgs.SelectMenu(namesList, 0, (uint)startPosition);
            }

            return table;
        }

        internal void DeleteNode(ushort namesList, out uint nextUri, out ushort nameInstance)
        {
            // Both outputs stay 0 when no range covers the id.
            nextUri = 0;
            nameInstance = 0;

           for (int i = 0; i < outputID.Length; i++)
           {
               if (outputID[i].ShowStub <= namesList && namesList <= outputID[i].RemoveActivity)
               {
                   CommandContext[] classDefRecord = outputID[i].AttachContext;

                   for (int j = 0; j < classDefRecord.Length; j++)
                   {
                       if (classDefRecord[j].ListStore <= namesList && namesList <= classDefRecord[j].ExtractAddin)
                       {
                           // Ranges are inclusive and the first matching entry wins. Example:
                           // ReplaceSymbol 1000 plus a ClearToolbox result of 80 gives 1080.
                           nextUri = classDefRecord[j].DisablePath.DeleteEmulator.ReplaceSymbol + classDefRecord[j].DisablePath.ClearToolbox(namesList, classDefRecord[j].ListStore);
                           nameInstance = classDefRecord[j].DisablePath.DeleteEmulator.InsertAssembly;
                           return;
                       }
                   }
               }    
           }
        }
    }
}
