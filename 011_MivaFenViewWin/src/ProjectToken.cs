/*
 * Loads a byte table once from an embedded resource, decoded through ConditionResolver.
 * UpdateGroup reads length-prefixed UTF-16 strings from that table by byte offset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.View.Win
{

	internal class ProjectToken
	{
		internal static readonly byte[] userDataCollection;

		static ProjectToken()
		{
            if (userDataCollection == null) {
                // The resource name is stored as Base64 text and turned into a UTF-8 string before
                // the lookup.
                string d2 = "WGZpbml1bS5QZGYuVmlldy5XaW4k";
                byte[] fromBase64_Output = Convert.FromBase64String(d2);
                d2 = Encoding.UTF8.GetString(fromBase64_Output, 0, fromBase64_Output.Length);
                    Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(d2);
                    userDataCollection = ConditionResolver.BuildReference(97L, manifestResourceStream);
            }
		}

		internal static string UpdateGroup(int p)
		{
			int num=0;
            // Length prefix at offset p: a clear top bit means a one-byte length from 0 to 127,
            // the top bits 10 mean a 14-bit length over two bytes, and 11 means a 30-bit length
            // over four bytes.
            if ((ProjectToken.userDataCollection[p] & 128) == 0) {
                num = ProjectToken.userDataCollection[p];
                p++;
            }
            else if ((ProjectToken.userDataCollection[p] & 64) == 0) {
                num = (ProjectToken.userDataCollection[p] & ~128) << 8;
                num |= ProjectToken.userDataCollection[p + 1];
                p += 2;
            }
            else {
                num = (ProjectToken.userDataCollection[p] & ~(128 | 64)) << 24;
                num |= ProjectToken.userDataCollection[p + 1] << 16;
                num |= ProjectToken.userDataCollection[p + 2] << 8;
                num |= ProjectToken.userDataCollection[p + 3];
                p += 4;
            }
			// The length counts bytes, not characters: a prefix of 6 yields three UTF-16
			// characters. A length of zero returns an empty string.
			if (num < 1)
			{
				return string.Empty;
			}
            string text = Encoding.Unicode.GetString(ProjectToken.userDataCollection, p, num);
			return string.Intern(text);
		}
	}
}
