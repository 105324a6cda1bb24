/*
 * Loads a byte table once from an embedded manifest resource and serves strings from it by offset.
 * The static constructor decodes the resource name from Base64, opens that resource and keeps what
 * FunctionToken.RemoveDrive returns for it. Init then reads a length-prefixed UTF-16 string at a
 * given offset and interns it.
 */
using System.Text;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class FormSettings
    {
        // ReSharper disable once InconsistentNaming
        internal static readonly byte[] ASSEMBLY_NAME = null;

        static FormSettings()
        {
            if (ASSEMBLY_NAME == null)
            {
                const string p = "WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";

                var dataBytes = System.Convert.FromBase64String(p);
                var dataString = System.Text.Encoding.UTF8.GetString(dataBytes, 0, dataBytes.Length);

                var stream =
                    System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(dataString);

                ASSEMBLY_NAME = FunctionToken.RemoveDrive(97L, stream);
            }
        }

        /// <summary>
        /// A prefix byte with the high bit clear is a one-byte length. Top bits 10 give a two-byte,
        /// 14-bit length, so 0x81 0x02 gives 258. Top bits 11 give a four-byte, 30-bit length. The
        /// length counts bytes, not characters.
        /// </summary>
        internal static string Init(int i)
        {
            int length = 0;
            if ((ASSEMBLY_NAME[i] & 0x80) == 0)
            {
                length = (ushort)ASSEMBLY_NAME[i];
                i++;
            }
            else if ((ASSEMBLY_NAME[i] & 0x40) == 0)
            {
                length = (ASSEMBLY_NAME[i] & ~0x80) << 8;
                length |= (ASSEMBLY_NAME[i + 1]);
                i += 2;
            }
            else
            {
                length = (ASSEMBLY_NAME[i] & ~0xC0) << 24;
                length |= ASSEMBLY_NAME[i + 1] << 16;
                length |= (ASSEMBLY_NAME[i + 2]) << 8;
                length |= (ASSEMBLY_NAME[i + 3]);
                i += 4;
            }

            if (length < 1)
                return string.Empty;

            var p = Encoding.Unicode.GetString(ASSEMBLY_NAME, i, length);
            
            return string.Intern(p);
        }
    }
}
