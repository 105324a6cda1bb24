/*
 * Reads interned UTF-16 strings out of a byte table that the static constructor loads once from an
 * embedded resource. Callers pass a byte offset, and ListAssembly decodes a variable-width length
 * prefix there and returns the text that follows it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.Render.Mono
{
    class EmulatorInvoker
    {
        static EmulatorInvoker()
        {
            if (nameDisposed == null)
            {
                string resourceName = "WGZpbml1bS5QZGYuUmVuZGVyLk1vbm8k";
                byte[] bytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                nameDisposed = VectorSet.AllocateTextFile(97L, manifestResourceStream);
            }
        }

        internal static readonly byte[] nameDisposed;
        
        internal static string ListAssembly(int nameDisposed)
        {
            int num = 0;
            // A clear top bit means a one-byte length of 0 to 127, so 0x05 gives 5.
            if (((EmulatorInvoker.nameDisposed[nameDisposed] & 128)) == 0)
            {
                num = (int) EmulatorInvoker.nameDisposed[nameDisposed];
                nameDisposed++;
            }
            else if (((EmulatorInvoker.nameDisposed[nameDisposed] & 64)) == 0)
            {
                // Top bits 10 mark a two-byte big-endian length; the mask clears bit 7, so 0x81
                // 0x02 gives 258.
                num = ((int) ((uint) EmulatorInvoker.nameDisposed[nameDisposed] & 4294967167U)) << 8;
                num |= (int) EmulatorInvoker.nameDisposed[nameDisposed + 1];
                nameDisposed += 2;
            }
            else
            {
                // Top bits 11 mark a four-byte length; the mask clears bits 7 and 6.
                num = ((int) ((uint) EmulatorInvoker.nameDisposed[nameDisposed] & 4294967103U)) << 24;
                num |= ((int) EmulatorInvoker.nameDisposed[nameDisposed + 1]) << 16;
                num |= ((int) EmulatorInvoker.nameDisposed[nameDisposed + 2]) << 8;
                num |= EmulatorInvoker.nameDisposed[nameDisposed + 3];
                nameDisposed += 4;
            }
            if (num < 1)
            {
                return string.Empty;
            }
            // The length counts bytes, so 258 bytes decode to 129 UTF-16 characters.
            string str = Encoding.Unicode.GetString(EmulatorInvoker.nameDisposed, nameDisposed, num);
            return string.Intern(str);
        }
    }
}
