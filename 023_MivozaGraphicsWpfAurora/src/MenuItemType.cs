/*
 * Loads a byte table once from an embedded manifest resource and decodes length-prefixed UTF-16
 * strings from it by offset. The static constructor fills the shared array through
 * ConnectionLayout.AddPackage, so RegisterTemplate can index it on first use.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Reflection;
using System.Windows.Markup;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class MenuItemType
    {
        internal static readonly byte[] uriInitialized;
        static MenuItemType()
        {
            if (uriInitialized == null)
            {            
                string registered = "WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";
                byte[] provideValues = Convert.FromBase64String(registered);
                registered = Encoding.UTF8.GetString(provideValues, 0, provideValues.Length);
                Stream manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(registered);                
                uriInitialized = ConnectionLayout.AddPackage(97, manifestResourceStream);
            }
        }

        internal static string RegisterTemplate(int uriInitialized)
        {
            int handleAttached = 0;

            // A clear top bit means a one-byte length from 0 to 127; for example, 0x05 gives five
            // bytes starting at the next offset.
            if ((MenuItemType.uriInitialized[uriInitialized] & 0x80) == 0)
            {
                handleAttached = MenuItemType.uriInitialized[uriInitialized];
                uriInitialized += 1;
            }
            else if ((MenuItemType.uriInitialized[uriInitialized] & 0x40) == 0)
            {
                // Prefix bits 10 mark a 14-bit big-endian length over two bytes; for example, 0x81
                // 0x02 gives 258.
                handleAttached = ((MenuItemType.uriInitialized[uriInitialized] & ~0x80) << 8) |
                  MenuItemType.uriInitialized[uriInitialized + 1];
                uriInitialized += 2;
            }
            else
            {
                // Prefix bits 11 mark a 30-bit big-endian length spread over four bytes.
                handleAttached = ((MenuItemType.uriInitialized[uriInitialized] & ~0xC0) << 24) |
                  (MenuItemType.uriInitialized[uriInitialized + 1] << 16) |
                  (MenuItemType.uriInitialized[uriInitialized + 2] << 8) |
                  MenuItemType.uriInitialized[uriInitialized + 3];
                uriInitialized += 4;
            }

            if (handleAttached < 1)
                return string.Empty;

            // The length counts bytes, not characters, so 258 bytes decode to 129 UTF-16
            // characters.
            string res = System.Text.Encoding.Unicode.GetString(MenuItemType.uriInitialized, uriInitialized, handleAttached);
            return string.Intern(res);
        }
    }
}
