/*
 * Loads one embedded resource into a shared byte table once and reads length-prefixed UTF-16
 * strings from it by offset. The static constructor decodes the resource name from Base64 as
 * UTF-8, opens that resource from the executing assembly, and lets
 * SelectionCollection.SelectReference drop its header; SaveOptions then reads at a byte offset
 * into that table.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using MivaFen;
using System.Security;
using MivaFen.Core;
using Mivoza.Graphics.Xamarin.Mac.CoreGraphics;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class SolutionTable
    {
        static internal byte[] lineInstance;

        static SolutionTable()
        {
            if (lineInstance == null)
            {
                string input = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk";
                byte[] decode = Convert.FromBase64String(input);
                input = Encoding.UTF8.GetString(decode, 0, decode.Length);
                Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(input);
                lineInstance = SelectionCollection.SelectReference(97, manifestResourceStream);
            }
        }

        public SolutionTable()
        {
        }

        /// <summary>
        /// Reads a byte-count prefix, then that many bytes as UTF-16. A top bit of 0 gives a
        /// one-byte prefix; top bits 10 give two bytes with the tag bit cleared, so 0x81 0x00 means
        /// 256; top bits 11 give four bytes.
        /// </summary>
        internal static string SaveOptions(int lineInstance)
        {
            int retval = 0;
            if ((SolutionTable.lineInstance[lineInstance] & 0x80) == 0)
            {
                retval = (int)(SolutionTable.lineInstance[lineInstance]);
                lineInstance++;
            }
            else if ((SolutionTable.lineInstance[lineInstance] & 0x40) == 0)
            {
                retval = (int)(((SolutionTable.lineInstance[lineInstance] & ~0x80) << 8) | SolutionTable.lineInstance[lineInstance + 1]);
                lineInstance += 2;
            }
            else
            {
                retval = (int)(((SolutionTable.lineInstance[lineInstance] & ~0xC0) << 24) | (SolutionTable.lineInstance[lineInstance + 1] << 16) | (SolutionTable.lineInstance[lineInstance + 2] << 8) | SolutionTable.lineInstance[lineInstance + 3]);
                lineInstance += 4;
            }

            // A count below one gives an empty string without reading any text bytes.
            if (retval < 1)
                return string.Empty;

            string str = System.Text.Encoding.Unicode.GetString(SolutionTable.lineInstance, lineInstance, retval);

            return str;
        }
    }
}
