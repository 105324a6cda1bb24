/*
 * Loads a byte table once from an embedded manifest resource, whose name is kept as Base64 text,
 * and reads length-prefixed UTF-16 strings from it by offset. The static constructor fills the
 * table through OptionsInfo.SplitAspect before any SelectPage call reads it.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Skia
{
    internal class ActivatorContext
    {
        internal static readonly byte[] rootUserData;
        static ActivatorContext()
        {
            if (rootUserData == null)
            {
                string toDataFlow = "WGZpbml1bS5HcmFwaGljcy5XcGYuU2tpYSQ=";
                byte[] deserializeWith = Convert.FromBase64String(toDataFlow);
                toDataFlow = Encoding.UTF8.GetString(deserializeWith, 0, deserializeWith.Length);
                Stream onBeforeActivate = Assembly.GetExecutingAssembly().GetManifestResourceStream(toDataFlow);
                ActivatorContext.rootUserData = OptionsInfo.SplitAspect(97L, onBeforeActivate);
            }
        }
 
 		public ActivatorContext()
 		{
 		
 		}
        internal static string SelectPage(int rootUserData)
        {
            int byId = 0;
            // The top bits of the first byte set the prefix size: a clear high bit means one byte,
            // so 0x05 gives length 5; bits 10 mean two bytes holding 14 bits; bits 11 mean four
            // bytes holding 30 bits.
            if ((ActivatorContext.rootUserData[rootUserData] & 128) == 0)
            {
                byId = (int)ActivatorContext.rootUserData[rootUserData];
                rootUserData++;
            }
            else if ((ActivatorContext.rootUserData[rootUserData] & 64) == 0)
            {
                byId = (int)((ActivatorContext.rootUserData[rootUserData] & 127) << 8);
                byId = (int)((int)byId | (int)ActivatorContext.rootUserData[rootUserData + 1]);
                rootUserData += 2;
            }
            else
            {
                byId = (int)((ActivatorContext.rootUserData[rootUserData] & 63) << 24);
                byId = (int)((int)byId | (int)ActivatorContext.rootUserData[rootUserData + 1] << 16);
                byId = (int)((int)byId | (int)ActivatorContext.rootUserData[rootUserData + 2] << 8);
                byId = (int)((int)byId | (int)ActivatorContext.rootUserData[rootUserData + 3]);
                rootUserData += 4;
            }
            // A zero length returns the empty string without reading further.
            if (byId < 1)
            {
                return string.Empty;
            }
            // The length counts bytes, so 6 bytes decode to 3 characters; interning yields one
            // shared instance per distinct text.
            string str = Encoding.Unicode.GetString(ActivatorContext.rootUserData, rootUserData, byId);
            return string.Intern(str);
        }
    }
}
