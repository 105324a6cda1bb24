using System;
using System.Text;
using System.Reflection;
using System.IO;

namespace MivaFen.Render.Mono
{
    class FormContext
    {
        static internal readonly byte[] categoryList;
        static FormContext()
        {
            if (FormContext.categoryList == null)
            {
                string n = @"WGZpbml1bS5QZGYuUmVuZGVyLk1vbm8k";
                byte[] da = Convert.FromBase64String(n);
                n = Encoding.UTF8.GetString(da, 0, da.Length);
                Stream stm = Assembly.GetExecutingAssembly().GetManifestResourceStream(n);
                categoryList = global::MivaFen.Render.Mono.DeviceDesigner.ResolveSymbol(97, stm);
            }
        }

        /// <summary>
        /// Reads a length prefix at offset, then that many bytes as UTF-16. The prefix is 1 byte if
        /// the top bit is clear (0-127), 2 bytes if the top bits are 10, else 4 bytes with the top
        /// two bits masked. For example, 0x81 0x02 gives 258.
        /// </summary>
        internal static string CleanServer(int offset)
        {
            int n = 0;
            if ((FormContext.categoryList[offset] & 128) == 0)
            {
                n = FormContext.categoryList[offset];
                offset++;
            }
            else if ((FormContext.categoryList[offset] & 64) == 0)
            {
                n = (FormContext.categoryList[offset] & ~128) << 8;
                n |= FormContext.categoryList[offset + 1];
                offset += 2;
            }
            else
            {
                n = (FormContext.categoryList[offset] & ~192) << 24;
                n |= (FormContext.categoryList[offset + 1] << 16);
                n |= (FormContext.categoryList[offset + 2] << 8);
                n |= FormContext.categoryList[offset + 3];
                offset += 4;
            }

            if (n < 1)
            {
                return string.Empty;
            }

            // n counts bytes, not characters; interning lets repeated lookups share one instance.
            string s = Encoding.Unicode.GetString(FormContext.categoryList, offset, n);
            return string.Intern(s);
        }
    }
}
