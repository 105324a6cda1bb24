using System.IO;

namespace MivaFen.Inspector
{
    public partial class ConfigResolver
    {
        /// <summary>
        /// The offset that follows the last "startxref" in the file's final 4096 bytes (the core
        /// library's parser reads it the same way: skip the white space after the keyword, read the
        /// digits); -1 when the keyword is not there.
        /// </summary>
        internal long AddAspect()
        {
            byte[] trailerBytes = new byte[4096];
            long result = -1;
            long seekPos = stream.Length < trailerBytes.Length ? 0 : stream.Length - trailerBytes.Length;
            stream.Seek(seekPos, SeekOrigin.Begin);
            int readBytes = stream.Read(trailerBytes, 0, trailerBytes.Length);
            if (readBytes > 0)
            {
                byte[] xrefBytes = new byte[] { 0x73, 0x74, 0x61, 0x72, 0x74, 0x78, 0x72, 0x65, 0x66 };
                for (int i = readBytes - xrefBytes.Length; i >= 0; i--)
                {
                    if (VectorAttribute.SaveLine(trailerBytes, i, xrefBytes, 0, xrefBytes.Length))
                    {
                        i += xrefBytes.Length;
                        while (i < readBytes && VectorAttribute.RebuildAddin(trailerBytes[i]))
                        {
                            i++;
                        }

                        int from = i;
                        while (i < readBytes && trailerBytes[i] >= 48 && trailerBytes[i] <= 57)
                        {
                            i++;
                        }

                        result = (long)AssistantEditor.EditConfig(trailerBytes, from, i - from);
                        break;
                    }
                }
            }

            return result;
        }
    }
}
