/*
 * Loads a byte table once from an embedded resource of the running assembly and decodes
 * length-prefixed UTF-16 strings out of it by offset. The static constructor fills managerMap
 * before any FindView call reads it.
 */
using System;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Core.Cos;
using MivaFen;
using MivaFen.Core;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	class ActivityType
	{
        internal static byte[] managerMap;

        static ActivityType()
        {
            if (managerMap == null)
            {
                const string encodedName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk";
                byte[] nameBytes = Convert.FromBase64String(encodedName);
                var activityName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                // The resource name is stored Base64-encoded and decoded as UTF-8. The resource
                // stream goes to LineInvoker.AddClient, which returns its payload bytes.
                var stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(activityName);
                managerMap = LineInvoker.AddClient(97L, stream);
            }
        }


        public ActivityType()
		{
		}

		internal static string FindView(int offset)
		{
			int length = 0;
			// The top bits of the first byte set the prefix size: 0 gives a 7-bit length in one
			// byte, 10 a 14-bit length in two bytes and 11 a 30-bit length in four. For example,
			// 0x81 0x02 gives 258.
			if ((ActivityType.managerMap[offset] & 128) == 0)
			{
				length = ActivityType.managerMap[offset];
				offset++;
			}
			else if ((ActivityType.managerMap[offset] & 64) == 0)
			{
				length = (ActivityType.managerMap[offset] & ~128) << 8;
				length |= ActivityType.managerMap[offset + 1];
				offset += 2;
			}
			else
			{
				length = (ActivityType.managerMap[offset] & ~192) << 24;
				length |= ActivityType.managerMap[offset + 1] << 16;
				length |= ActivityType.managerMap[offset + 2] << 8;
				length |= ActivityType.managerMap[offset + 3];
				offset += 4;
			}
			if (length < 1)
				return string.Empty;

			// The length counts bytes, so UTF-16 text takes two per character.
			var result = System.Text.Encoding.Unicode.GetString(ActivityType.managerMap, offset,
					length);

			return result;
		}
	}
}
