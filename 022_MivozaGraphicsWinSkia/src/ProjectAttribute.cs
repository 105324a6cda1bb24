/*
 * Loads a manifest resource once, when the type initializes, passes it to
 * ActivatorLoader.InsertPlugin to get a byte table, and serves interned UTF-16 strings read at
 * given offsets in that table.
 */
using System;
using System.IO;
using System.Text;

namespace Mivoza.Graphics.Win.Skia
{
	class ProjectAttribute
	{
		internal static readonly byte[] windowInstance;

		static ProjectAttribute()
		{
			if (windowInstance == null)
			{
				string sValue = "WGZpbml1bS5HcmFwaGljcy5XaW4uU2tpYSQ=";
				byte[] bytes = Convert.FromBase64String(sValue);
				sValue = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream managerInstance = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(sValue);
				windowInstance = ActivatorLoader.InsertPlugin(97L, managerInstance);
			}
		}

		internal static string EnableEmulator(int windowInstance)
		{
			int Index;

			// The first byte's top bits set the prefix width: a clear high bit means one byte, 10
			// means two and 11 means four; for example 0x81 0x02 gives length 0x102 = 258.
			if ((ProjectAttribute.windowInstance[windowInstance] & 0x80) == 0)
			{
				Index = ProjectAttribute.windowInstance[windowInstance];
				windowInstance++;
			}
			else if ((ProjectAttribute.windowInstance[windowInstance] & 0x40) == 0)
			{
				Index = (ProjectAttribute.windowInstance[windowInstance] & ~0x80) << 8;
				Index |= ProjectAttribute.windowInstance[windowInstance + 1];
				windowInstance += 2;
			}
			else
			{
				Index = (ProjectAttribute.windowInstance[windowInstance] & ~0xC0) << 24;
				Index |= ProjectAttribute.windowInstance[windowInstance + 1] << 16;
				Index |= ProjectAttribute.windowInstance[windowInstance + 2] << 8;
				Index |= ProjectAttribute.windowInstance[windowInstance + 3];
				windowInstance += 4;
			}

			// The length counts bytes, so 6 yields three UTF-16 characters; zero returns an empty
			// string.
			if (Index < 1) return String.Empty;

			String s = Encoding.Unicode.GetString(ProjectAttribute.windowInstance, windowInstance, Index);
			return string.Intern(s);
		}

	}
}
