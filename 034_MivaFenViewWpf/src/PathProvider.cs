/*
 * Loads a table of length-prefixed UTF-16 strings from an embedded resource once, in the static
 * constructor, and GetString reads one string by byte offset.
 */
using System;
using System.Text;

namespace MivaFen.View.Wpf
{
    class PathProvider
    {
        #region Static

        internal static readonly byte[] Data;

        static PathProvider()
        {
            if (Data == null)
            {
                // The resource name is stored in Base64 and decoded as UTF-8. The stream is then
                // passed with 97 to DirectoryEditor.ClearLine to produce Data.
                string sample = @"WGZpbml1bS5QZGYuVmlldy5XcGYk";
                byte[] array = Convert.FromBase64String(sample);
                sample = System.Text.Encoding.UTF8.GetString(array, 0, array.Length);

                System.IO.Stream manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(sample);

                Data = DirectoryEditor.ClearLine(97L, manifestResourceStream);
            }
        }

        #endregion

        internal static string GetString(int index)
        {
            int length = 0;

            // The top bits of the byte at index choose a 1, 2 or 4 byte length prefix. For
            // example, 0x81 0x02 gives length 258, and the text starts two bytes later.
            if ((PathProvider.Data[index] & 0x80) == 0) //0xxx xxxx
            {
                length = PathProvider.Data[index];
                index++;
            }
            else if ((PathProvider.Data[index] & 0x40) == 0) //10xx xxxx 0xxx xxxx
            {
                length = (PathProvider.Data[index] & ~0x80) << 8;
                length |= PathProvider.Data[index + 1];
                index = index + 2;
            }
            else //11xx xxxx 0xxx xxxx 0xxx xxxx 0xxx xxxx
            {
                length = (PathProvider.Data[index] & ~0xC0) << 24;
                length |= PathProvider.Data[index + 1] << 16;
                length |= PathProvider.Data[index + 2] << 8;
                length |= PathProvider.Data[index + 3];
                index = index + 4;
            }

            if (length <= 0)
            {
                return string.Empty;
            }

            // length counts bytes decoded as UTF-16 little-endian, and interning returns one
            // shared instance for equal strings.
            string result = System.Text.Encoding.Unicode.GetString(PathProvider.Data, index, length);

            result = string.Intern(result);

            return result;
        }
    }
}
