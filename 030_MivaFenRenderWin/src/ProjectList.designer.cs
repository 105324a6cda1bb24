namespace MivaFen.Render.Win {
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Reflection;
    
    
    internal class ProjectList {
        
        internal static readonly byte[] stringTable;

        static ProjectList() {
            if (stringTable == null)
            {
                string resourceName = "WGZpbml1bS5QZGYuUmVuZGVyLldpbiQ=";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                stringTable = ControlHelper.LoadResource(97, resourceStream);
            }
        }

        public ProjectList() {
        }

        internal static string DeployAspect(int offset) {
            int length = 0;
            if ((stringTable[offset] & 128) == 0)
            {
                length = stringTable[offset];
                offset++;
            }
            else
            {
                if ((stringTable[offset] & 64) == 0)
                {
                    length = ((stringTable[offset] & ~128) << 8);
                    length = (length | (stringTable[offset + 1]));
                    offset = (offset + 2);
                }
                else
                {
                    length = ((stringTable[offset] & ~192) << 24);
                    length = (length | (stringTable[offset + 1] << 16));
                    length = (length | (stringTable[offset + 2] << 8));
                    length = (length | (stringTable[offset + 3]));
                    offset = (offset + 4);
                }
            }
            if (length < 1)
            {
                return string.Empty;
            }
            string text = System.Text.Encoding.Unicode.GetString(stringTable, offset, length);
            return string.Intern(text);
        }
    }
}
