/*
 * Loads an embedded resource, whose name is kept as a base64 string, and passes its stream to
 * MenuItemFactory.AllocateDirectory once in the static constructor. The resulting bytes are shared
 * in previousWindow. AllocateConnection reads a length-prefixed UTF-16 string from that buffer at
 * a given offset and returns it interned.
 */
using System;



using System.IO;

using System.Reflection;


using System.Text;



namespace Mivoza.Graphics.Win.Aurora

{
	internal class DialogCollection

	{
        static DialogCollection()
        {
            const string RESOURCE_KEY_NAME = "WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";
            //decode resource key
            byte[] keyBase64 = Convert.FromBase64String(RESOURCE_KEY_NAME);
            string keyName = System.Text.Encoding.UTF8.GetString(keyBase64, 0, keyBase64.Length);
            Stream dataStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(keyName);
            previousWindow = MenuItemFactory.AllocateDirectory(97, dataStream);
        }

        internal static readonly byte[] previousWindow;

		internal static string AllocateConnection(int offset)

		{

			// The prefix length is a byte count, not a character count. A clear high bit means one
			// byte (0–127). Bits 10 mean two bytes holding 14 bits, so 0x81 0x02 gives 0x0102 =
			// 258. Bits 11 mean four bytes holding 30 bits.
			int length;

			// Find string length

			if ((DialogCollection.previousWindow[offset] & 128) == 0)

			{

				length = DialogCollection.previousWindow[offset];

				offset++;

			}

			else if ((DialogCollection.previousWindow[offset] & 64) == 0)

			{

				length = (DialogCollection.previousWindow[offset] & 127) << 8;

				length |= DialogCollection.previousWindow[offset + 1];

				offset += 2;

			}

			else

			{

				length = (DialogCollection.previousWindow[offset] & 63) << 24;

				length |= DialogCollection.previousWindow[offset + 1] << 16;

				length |= DialogCollection.previousWindow[offset + 2] << 8;

				length |= DialogCollection.previousWindow[offset + 3];

				offset += 4;

			}



			if (length < 1)

			{

				return String.Empty;

			}



			string text = Encoding.Unicode.GetString(DialogCollection.previousWindow, offset, length);

			return String.Intern(text);

		}

	}

}
