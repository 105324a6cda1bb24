/*
 * Pulls three names out of a font naming table: family, full and PostScript, each starting as
 * "Unknown". DetachImage reads a header and a record array, then seeks into string storage for
 * each record and decodes the bytes. It keeps the first text found for each wanted name ID and
 * strips NUL characters at the end. CopyImage and ConnectImage then pick one name, each with its
 * own fallback order.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp {
    internal class ComponentInvoker : MivaFen.Graphics.Fonts.Otf.OtfTable {
        private string familyName;
        private string postScriptName;
        private string fullName;
        private ushort format;
        private ushort recordCount;
        private ushort stringOffset;
        private DatabaseOptions[] nameRecords;
        internal ComponentInvoker() {
            // "Unknown" works as a marker for a missing name. Both pickers skip any value equal to
            // it, including a real name spelled that way.
            tag = 1851878757;
            fullName = "Unknown";
            familyName = "Unknown";
            postScriptName = "Unknown";
        }
        
        internal string RebuildDeployment {
            get {
                return familyName;
            }
            set {
                familyName = value;
            }
        }
        
        internal string RegisterBookmark {
            get {
                return postScriptName;
            }
            set {
                postScriptName = value;
            }
        }
        
        internal string ReplaceConfig {
            get {
                return fullName;
            }
            set {
                fullName = value;
            }
        }
        
        internal ushort ResolveConnection {
            get {
                return format;
            }
            set {
                format = value;
            }
        }
        
        internal ushort EnableServer {
            get {
                return recordCount;
            }
            set {
                recordCount = value;
            }
        }
        
        internal ushort ToggleFile {
            get {
                return stringOffset;
            }
            set {
                stringOffset = value;
            }
        }
        
        internal DatabaseOptions[] UnregisterQueue {
            get {
                return nameRecords;
            }
            set {
                nameRecords = value;
            }
        }
        
        /// <summary>
        /// Tries the PostScript name, then the family name, then the full name. If all three are
        /// still "Unknown", that text is returned.
        /// </summary>
        internal string CopyImage() {
            string name = postScriptName;
            if ((name == "Unknown")) {
                name = familyName;
            }
            if ((name == "Unknown")) {
                name = fullName;
            }
            return name;
        }
        
        /// <summary>
        /// Tries the family name first, then the PostScript name, then the full name.
        /// </summary>
        internal string ConnectImage() {
            string name = familyName;
            if ((name == "Unknown")) {
                name = postScriptName;
            }
            if ((name == "Unknown")) {
                name = fullName;
            }
            return name;
        }
        
        internal static ComponentInvoker DetachImage(System.IO.Stream stream, uint length) {
            long start = stream.Position;
            ComponentInvoker table = new ComponentInvoker();
            if ((length > 0)) {
                table.IsValid = ((start + length) 
                            <= stream.Length);
            }
            // stringOffset is measured from start, the first byte of this table.
            table.format = OtfTable.QuoteDrive(stream, ref table.isValid);
            table.recordCount = OtfTable.QuoteDrive(stream, ref table.isValid);
            table.stringOffset = OtfTable.QuoteDrive(stream, ref table.isValid);
            // All records are read back to back first, because the string reads below move the
            // stream away from the record array.
            table.nameRecords = new DatabaseOptions[table.recordCount];
            for (int recordIndex = 0; (recordIndex < table.recordCount); recordIndex = (recordIndex + 1)) {
                table.nameRecords[recordIndex] = DatabaseOptions.DetachImage(stream, 0);
            }
            System.Collections.Generic.Dictionary<int, string> names = new System.Collections.Generic.Dictionary<int, string>();
            for (int recordIndex = 0; (recordIndex < table.recordCount); recordIndex = (recordIndex + 1)) {
                int platformId = table.nameRecords[recordIndex].ShowStub;
                int nameId = table.nameRecords[recordIndex].JoinSelection;
                int stringLength = table.nameRecords[recordIndex].OpenStub;
                int offset = table.nameRecords[recordIndex].DeployStore;
                // The seek and read happen before the name ID filter, for every record. For
                // example, start 5000, stringOffset 42 and a record offset of 10 read from 5052.
                stream.Seek((start 
                            + (table.stringOffset + offset)), System.IO.SeekOrigin.Begin);
                byte[] data = new byte[stringLength];
                stream.Read(data, 0, stringLength);
                // Only name IDs 1, 4 and 6 pass this switch. Every other record moves on to the
                // next without being decoded.
                switch (nameId) {
                    case 1:
                        break;
                    case 4:
                        break;
                    default:
                        if ((nameId != 6)) {
                            continue;
                        }
                        break;
                }
                string text;
                // For platform 0 or 3, an even byte length is decoded as big-endian UTF-16, so 12
                // bytes give 6 characters. Odd lengths and all other platforms go through
                // StubContext.InsertBitmap.FreeReference.
                if (((platformId == 0) 
                            || (platformId == 3))) {
                    text = ((stringLength % 2) == 0)? System.Text.Encoding.BigEndianUnicode.GetString(data, 0, data.Length): StubContext.InsertBitmap.FreeReference(data, 0, data.Length);
                }
                else {
                    text = StubContext.InsertBitmap.FreeReference(data, 0, data.Length);
                }
                if (!names.ContainsKey(nameId)) {
                    names[nameId] = text;
                }
                // Only IDs 1, 4 and 6 are ever stored, so a count of 3 means all three were found
                // and the remaining records are skipped.
                if ((names.Count == 3)) {
                    break;
                }
            }
            if (names.ContainsKey(1)) {
                table.familyName = names[1].Replace("\0", "");
            }
            if (names.ContainsKey(6)) {
                table.postScriptName = names[6].Replace("\0", "");
            }
            if (names.ContainsKey(4)) {
                table.fullName = names[4].Replace("\0", "");
            }
            return table;
        }
    }
}
