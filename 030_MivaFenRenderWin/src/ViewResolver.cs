using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.Render.Win
{
	class ViewResolver
	{
		#region Static Fields
		/// <summary>
		/// Byte table filled once by the static constructor and read by JoinLine through the
		/// class-qualified name.
		/// </summary>
		internal static readonly byte[] reasonSet;
		#endregion

		static ViewResolver()
		{
			if (reasonSet == null)
			{
				byte[] nameBytes = Convert.FromBase64String("WGZpbml1bS5QZGYuUmVuZGVyLldpbiQ=");
				string resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				// The resource name comes from decoding the Base64 text as UTF-8, and the stream
				// goes to TeltanexList.ReplaceEmulator to build the table.
				Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				reasonSet = TeltanexList.ReplaceEmulator(97L, resourceStream);
			}
		}

		/// <summary>
		/// The parameter shadows the field and is the offset of a length prefix whose top bits pick
		/// its size: 0x81 0x02 gives (1 &lt;&lt; 8) | 2 = 258 over two bytes.
		/// </summary>
		internal static string JoinLine(int reasonSet)
		{
			int length = 0;
			if ((ViewResolver.reasonSet[reasonSet] & 128) == 0)
			{
				length = ViewResolver.reasonSet[reasonSet];
				reasonSet++;
			}
			else if ((ViewResolver.reasonSet[reasonSet] & 64) == 0)
			{
				length = (ViewResolver.reasonSet[reasonSet] & 0x7f) << 8;
				length |= ViewResolver.reasonSet[reasonSet + 1];
				reasonSet += 2;
			}
			else
			{
				length = (ViewResolver.reasonSet[reasonSet] & 0x3f) << 24;
				length |= ViewResolver.reasonSet[reasonSet + 1] << 16;
				length |= ViewResolver.reasonSet[reasonSet + 2] << 8;
				length |= ViewResolver.reasonSet[reasonSet + 3];
				reasonSet += 4;
			}
			if (length < 1)
			{
				return string.Empty;
			}
			// The length counts bytes decoded as UTF-16, so 258 bytes yield 129 characters, and
			// the string is interned.
			string text = Encoding.Unicode.GetString(ViewResolver.reasonSet, reasonSet, length);
			return string.Intern(text);
		}
	}
}
