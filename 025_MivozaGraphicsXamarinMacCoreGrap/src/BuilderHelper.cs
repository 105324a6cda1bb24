/*
 * Loads a byte table once, in the static constructor, from an embedded resource whose name is held
 * as Base64 text, and filters it through AssistantSettings.AttachStore. ListControl then reads
 * length-prefixed UTF-16 strings from that table at a given offset.
 */
using System;
using System.IO;
using System.Text;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class BuilderHelper
	{
		internal static byte[] nodePosition;
		
        static BuilderHelper()
		{
		    if (nodePosition == null)
		    {
		        string m_position = @"WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk";
		        byte[] b = Convert.FromBase64String(m_position);
		        m_position = Encoding.UTF8.GetString(b, 0, b.Length);
		        
                Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(m_position);
		        nodePosition = AssistantSettings.AttachStore(97, resourceStream);
		    }
		}
		
		public BuilderHelper()
		{
		}
		internal static string ListControl(int offset)
		{
		    int length;
		    // The prefix size comes from the top bits: 0xxxxxxx is a 7-bit length in one byte,
		    // 10xxxxxx a 14-bit length in two, and 11xxxxxx a 30-bit length in four. Bytes 0x81
		    // 0x02 give (0x01 << 8) | 0x02 = 258 bytes of text.
		    if ((BuilderHelper.nodePosition[offset] & 0x80) == 0)
		    {
				length = BuilderHelper.nodePosition[offset];
				offset += 1;
		    }
		    else if ((BuilderHelper.nodePosition[offset] & 0x40) == 0)
		    {
		        length = (BuilderHelper.nodePosition[offset] & ~0x80) << 8;
                length |= BuilderHelper.nodePosition[offset + 1];
		        offset += 2;
		    }
		    else
		    {
		        length = (BuilderHelper.nodePosition[offset] & ~0xC0) << 24;
		        length |= BuilderHelper.nodePosition[offset + 1] << 16;
		        length |= BuilderHelper.nodePosition[offset + 2] << 8;
		        length |= BuilderHelper.nodePosition[offset + 3];
		        offset += 4;
		    }
		    if (length < 1)
			{
				return string.Empty;
			}
		    string str = Encoding.Unicode.GetString(BuilderHelper.nodePosition, offset, length);
			return str;
		}
	}
}
