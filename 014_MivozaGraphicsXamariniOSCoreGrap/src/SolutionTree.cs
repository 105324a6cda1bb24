/*
 * Loads a byte table once from an embedded assembly resource, whose name is kept as Base64 text,
 * and serves length-prefixed UTF-16 strings from it by byte offset.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using MivaFen.Core;
using MivaFen.Drawing;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Core.Security;
using MivaFen.Core.Serializers;
using MivaFen.VisualTree.GraphicsCore;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.PaintPatterns;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics.Text;
using MivaFen.Core.Cos;
using MivaFen.Security;
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class SolutionTree
    {
        internal static byte[] uriCount;

        /// <summary>
        /// Runs before the first use of the class. The resource bytes go through
        /// LineScope.QuoteCommand, which does not read the 97 argument.
        /// </summary>
        static SolutionTree()
        {
            if (uriCount == null)
            {
                string np = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
                byte[] zp = System.Convert.FromBase64String(np);
                np = System.Text.Encoding.UTF8.GetString(zp, 0, zp.Length);
                Stream vp = Assembly.GetExecutingAssembly().GetManifestResourceStream(np);
                uriCount = LineScope.QuoteCommand(97, vp);
            }
        }

        /// <summary>
        /// The prefix encodes the length. A clear high bit means one byte holding 0 to 127. The bit
        /// pattern 10 means 14 bits over two bytes; 11 means 30 bits over four bytes. For example,
        /// 0x81 0x02 gives 258 bytes, which is 129 UTF-16 characters.
        /// </summary>
        internal static string GeneratePackage(int offset)
        {
            int len = 0;
            if ((SolutionTree.uriCount[offset] & (byte)0x80) == 0)
            {
                len = SolutionTree.uriCount[offset];
                offset++;
            }
            else if ((SolutionTree.uriCount[offset] & (byte)0x40) == 0)
            {
                len = (SolutionTree.uriCount[offset] & 0x7F) << 8;
                len = len | SolutionTree.uriCount[offset + 1];
                offset += 2;
            }
            else
            {
                len = (SolutionTree.uriCount[offset] & 0x3F) << 24;
                len = len | SolutionTree.uriCount[offset + 1] << 16;
                len = len | SolutionTree.uriCount[offset + 2] << 8;
                len = len | SolutionTree.uriCount[offset + 3];
                offset += 4;
            }

            // The masks keep the length non-negative, so only zero reaches this branch.
            if (len < 1)
            {
                return string.Empty;
            }

            var ext = Encoding.Unicode.GetString(SolutionTree.uriCount, offset, len);
            return ext;
        }
    }
}
