/*
 * Loads an embedded manifest resource once, in the static constructor, into the shared
 * previousOutput array, then reads length-prefixed UTF-16 strings from it by offset. The resource
 * name is a Base64 literal decoded as UTF-8, and DiskContext.FindView turns the stream into the
 * bytes.
 */
using System;
using System.Text;
using System.Reflection;
using System.IO;


namespace MivaFen.Render.Xamarin.iOS
{
	
	internal class AddinLayout
	{
		internal static byte[] previousOutput;

		static AddinLayout()
		{
			if(previousOutput == null)
			{				
				string temp = "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uaU9TJA==";
				byte[] bytes = Convert.FromBase64String(temp);
				temp = Encoding.UTF8.GetString(bytes,0,bytes.Length);
				Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(temp);
				previousOutput = DiskContext.FindView(97, resourceStream);
			}
		}

		internal static string EditConnection(int offset)
		{
			int length = 0;
			
			// The prefix is big-endian: a clear top bit means a one-byte length, top bits 10 mean
			// two bytes with 0x80 masked off, and top bits 11 mean four bytes with 0xC0 masked
			// off. Example: 0x81 0x02 gives (1 << 8) | 2 = 258.
			if((AddinLayout.previousOutput[offset] & 0x80) == 0)
			{
        	  	length = AddinLayout.previousOutput[offset];
        	  	offset++;
        	  }
			else if((AddinLayout.previousOutput[offset] & 0x40) == 0x0)
			{					
        	  	length = (AddinLayout.previousOutput[offset] & ~0x80) << 8;
        	  	length |= AddinLayout.previousOutput[offset + 1];
        	  	offset += 2;
        	  }
			else
			{
        	  	length = (AddinLayout.previousOutput[offset] & ~0xC0) << 24;
        	  	length |= AddinLayout.previousOutput[offset+1] << 16;
        	  	length |= AddinLayout.previousOutput[offset+2] << 8;
        	  	length |= AddinLayout.previousOutput[offset+3];				
        	  	offset += 4;
        	  }
			
			// A zero length returns an empty string without decoding anything.
			if(length < 1)
				return string.Empty;
			
        	// Length is a byte count, so 258 bytes decode to 129 UTF-16 characters, read just past
        	// the prefix.
        	string result = System.Text.Encoding.Unicode.GetString(AddinLayout.previousOutput, offset, length);
			return result;
		}
	
	} //AddinLayout
}
