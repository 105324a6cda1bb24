/*
 * Loads a byte table once from a resource embedded in this assembly, then reads strings from it,
 * each stored at a byte offset as a length prefix followed by UTF-16 text.
 */
using System.Text;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Diagnostics.Eventing;
using System.Xaml;
namespace MivaFen.View.Wpf
{
    internal class DockingPaneScope
    {
        internal static readonly byte[] stringData;

        static DockingPaneScope()
        {
            if (stringData == null)
            {
                string resourceName = "WGZpbml1bS5QZGYuVmlldy5XcGYk";
                var nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                var resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                stringData = OptionsContext.SelectAssistant((long)97, resourceStream);
            }
        }

        internal static string BatchBuildMethod(int offset)
        {
            int length = 0;
            // The first byte's top bits pick the prefix size: 0xxxxxxx is a one-byte length of 0
            // to 127.
            if ((stringData[offset] & 128) == 0)
            {
                length = stringData[offset];
                offset++;
            }
            else if ((stringData[offset] & 64) == 0)
            {
                // 10xxxxxx: its low six bits and the next byte give the length, e.g. 0x81 0x02
                // gives 1 << 8 | 2 = 258.
                length = (stringData[offset] & -129) << 8;
                length |= stringData[offset + 1];
                offset += 2;
            }
            else
            {
                // 11xxxxxx: its low six bits and three more bytes give a big-endian length.
                length = (stringData[offset] & -193) << 24;
                length |= stringData[offset + 1] << 16;
                length |= stringData[offset + 2] << 8;
                length |= stringData[offset + 3];
                offset += 4;
            }
            if (length < 1)
            {
                return string.Empty;
            }
            // The length counts bytes, so 258 bytes decode to 129 characters; interning returns
            // one shared instance per distinct text.
            string text = Encoding.Unicode.GetString(stringData, offset, length);
            return string.Intern(text);
        }
    }
}
