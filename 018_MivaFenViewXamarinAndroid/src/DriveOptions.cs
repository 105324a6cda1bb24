/*
 * Loads a manifest resource of the executing assembly once, under a Base64-decoded name, through
 * FormStack.ReadResource into Data. GetString then reads length-prefixed UTF-16 strings from Data,
 * with the id as a byte offset.
 */
using System;
using System.Reflection;
using System.Text;

namespace MivaFen.View.Xamarin.Android
{
    /// <summary>
    /// Access to resource strings.
    /// </summary>
    internal class DriveOptions
    {
        internal static byte[] Data;

        static DriveOptions()
        {
            // The static constructor runs once, before GetString can first read Data.
            if (DriveOptions.Data == null)
            {
                string resName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";
                byte[] resNameBuff = Convert.FromBase64String(resName);
                resName = System.Text.Encoding.UTF8.GetString(resNameBuff, 0, resNameBuff.Length);
                System.IO.Stream s = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resName);
                Data = FormStack.ReadResource(97, s);
            }
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        public DriveOptions()
        {
        }

        /// <summary>
        /// Return resource string based on resource id.
        /// </summary>
        /// <param name="id">Resource id.</param>
        /// <returns>Resource string.</returns>
        internal static string GetString(int id)
        {
            int len = 0;

            // The prefix byte picks the size: top bit clear gives a one-byte length of 0 to 127,
            // top bits 10 a two-byte length of 14 bits, top bits 11 a four-byte length of 30 bits;
            // bytes 0x81 0x00 give 256.
            if ((DriveOptions.Data[id] & 0x80) == 0)
            {
                len = DriveOptions.Data[id];
                id++;
            }
            else if ((DriveOptions.Data[id] & 0x40) == 0)
            {
                len = (int)(DriveOptions.Data[id] & 0x7f) << 8;
                len |= (int)(DriveOptions.Data[id + 1]);
                id += 2;
            }
            else
            {
                len = (int)(DriveOptions.Data[id] & 0x3f) << 24;
                len |= (int)(DriveOptions.Data[id + 1]) << 16;
                len |= (int)(DriveOptions.Data[id + 2]) << 8;
                len |= (int)(DriveOptions.Data[id + 3]);
                id += 4;
            }

            // A zero length returns an empty string without decoding anything.
            if (len < 1)
            {
                return string.Empty;
            }

            // len counts bytes, not characters: a length of 10 decodes 5 UTF-16 characters
            // starting right after the prefix.
            string s = System.Text.Encoding.Unicode.GetString(DriveOptions.Data, id, len);
            return s;
        }
    }
}
