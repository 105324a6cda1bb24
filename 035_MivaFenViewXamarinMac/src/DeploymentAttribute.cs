/*
 * Loads a manifest resource once, in the static constructor, passes it through
 * AssemblyEventArgs.PublishForm and keeps the resulting bytes. AttachAction then reads a
 * length-prefixed UTF-16 string at a given offset in those bytes.
 */
using System;

namespace MivaFen.View.Xamarin.Mac
{
	internal class DeploymentAttribute
	{
		internal static byte[] versionMap;

		static DeploymentAttribute()
		{
			if (DeploymentAttribute.versionMap == null)
			{
				// The resource name is stored Base64-encoded and is decoded as UTF-8 before the
				// lookup.
				string str = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";
				byte[] numArray = Convert.FromBase64String(str);
				str = System.Text.Encoding.UTF8.GetString(numArray, 0, (int)numArray.Length);
				System.IO.Stream manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(str);
				DeploymentAttribute.versionMap = AssemblyEventArgs.PublishForm(97L, manifestResourceStream);
			}
		}

		public DeploymentAttribute()
		{
		}

		internal static string AttachAction(int offset)
		{
			int length = 0;
			// Prefix rules: a clear high bit means one length byte (0–127); top bits 10 mean two
			// bytes carrying 14 length bits; top bits 11 mean four bytes carrying 30 bits.
			// Example: 0x81 0x02 gives (1 << 8) | 2 = 258 and skips two bytes.
			if ((DeploymentAttribute.versionMap[offset] & 128) == 0)
			{
				length = DeploymentAttribute.versionMap[offset];
				offset++;
			}
			else if ((DeploymentAttribute.versionMap[offset] & 64) == 0)
			{
				length = (DeploymentAttribute.versionMap[offset] & -129) << 8;
				length |= DeploymentAttribute.versionMap[offset + 1];
				offset += 2;
			}
			else
			{
				length = (DeploymentAttribute.versionMap[offset] & -193) << 24;
				length |= DeploymentAttribute.versionMap[offset + 1] << 16;
				length |= DeploymentAttribute.versionMap[offset + 2] << 8;
				length |= DeploymentAttribute.versionMap[offset + 3];
				offset += 4;
			}
			if (length < 1)
			{
				return string.Empty;
			}
			// The length counts bytes, not characters, so 258 bytes yield 129 UTF-16 characters.
			return System.Text.Encoding.Unicode.GetString(DeploymentAttribute.versionMap, offset, length);
		}
	}
}
