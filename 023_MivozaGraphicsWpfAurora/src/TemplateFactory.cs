/*
 * Loads a byte table once from an embedded assembly resource, whose name is stored Base64-encoded,
 * and serves strings out of it by offset. The static constructor fills queryToken through
 * ConnectionHelper.InsertAction before any lookup, and DeleteMenu reads a length-prefixed UTF-16
 * string starting at a given offset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class TemplateFactory
    {
        internal static readonly byte[] queryToken;
        static TemplateFactory()
        {
            if (TemplateFactory.queryToken == null)
            {
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";
                byte[] array = Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(array, 0, array.Length);
                Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                TemplateFactory.queryToken = ConnectionHelper.InsertAction(97L, manifestResourceStream);
            }
        }
        internal static string DeleteMenu(int queryToken)
        {
            int num = 0;
            // The top bits of the first byte set the prefix width: 0 means one byte (lengths
            // 0–127), 10 means two bytes with 14 length bits, and 11 means four bytes with 30
            // bits; for example, 0x81 0x05 gives 256 | 5 = 261.
            if ((TemplateFactory.queryToken[queryToken] & 128) == 0)
            {
                num = (int)TemplateFactory.queryToken[queryToken];
                queryToken++;
            }
            else if ((TemplateFactory.queryToken[queryToken] & 64) == 0)
            {
                num = (int)((TemplateFactory.queryToken[queryToken] & 127) << 8);
                num |= (int)TemplateFactory.queryToken[queryToken + 1];
                queryToken += 2;
            }
            else
            {
                num = (int)((TemplateFactory.queryToken[queryToken] & 63) << 24);
                num |= (int)TemplateFactory.queryToken[queryToken + 1] << 16;
                num |= (int)TemplateFactory.queryToken[queryToken + 2] << 8;
                num |= (int)TemplateFactory.queryToken[queryToken + 3];
                queryToken += 4;
            }
            // The length counts bytes, not characters, and a zero length returns the empty string
            // without decoding.
            if (num < 1)
            {
                return string.Empty;
            }
            string text = Encoding.Unicode.GetString(TemplateFactory.queryToken, queryToken, num);
            // Interning lets repeated lookups of the same text share one string instance.
            return string.Intern(text);
        }
    }
}
