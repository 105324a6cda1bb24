/*
 * Loads a byte table once, from a manifest resource of the executing assembly, and reads
 * length-prefixed UTF-16 strings out of it by byte offset. The static constructor base64-decodes
 * the resource name, opens the resource stream and passes it with a fixed number to
 * PathType.HideFile, keeping the result in activeOptions. CopyPackage then decodes the string at
 * whatever offset the caller gives. The table is shared by all callers and is filled before the
 * class is first used.
 */
using System;
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Platforms;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.NativePath;
using System.Text;
using System.Runtime.CompilerServices;
using MivaFen;
using MivaFen.Actions;
using MivaFen.AnnotationSupport.IconAppearance;
using MivaFen.Core;
using MivaFen.GeneralEnums;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core.Security;
using MivaFen.Core.Security.Filters;
using MivaFen.FileDataProviders;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.CMaps;
using MivaFen.Graphics.Fonts.Metrics;
using MivaFen.Graphics.Fonts.Type1;
using MivaFen.Graphics.ICC;
using MivaFen.Graphics.Images;
using MivaFen.Graphics.Images.CcittFaxHelpers;
using MivaFen.Graphics.Images.DecodeFilters;
using MivaFen.Graphics.Patterns;
using MivaFen.GraphicsOperations;
using MivaFen.GraphicsOperations.TextOperations;
using MivaFen.InteractiveForms;
using MivaFen.InteractiveForms.FieldActions;
using MivaFen.InteractiveForms.Fields;
using MivaFen.Outlines;
using MivaFen.PdfFunctions;
using MivaFen.UsageRights;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class MenuSet
    {
        #region Properties

        internal static byte[] activeOptions;

        #endregion

        #region Constructor

        /// <summary>
        /// StringDataTable constructor.
        /// </summary>
        static MenuSet()
        {
            if (activeOptions == null)
            {
                string TextData = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=";
                Byte[] encodedDataAsBytes = System.Convert.FromBase64String(TextData);
                TextData = System.Text.Encoding.UTF8.GetString(encodedDataAsBytes, 0, encodedDataAsBytes.Length);
                // GetManifestResourceStream returns null when no resource of that name is
                // embedded, and that null stream is still passed on.
                System.IO.Stream Data = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(TextData);
                activeOptions = PathType.HideFile(97, Data);
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// The length prefix is one byte when its top bit is clear (0 to 127), two bytes when its
        /// top bits are 10 (14 bits), and four bytes when they are 11 (30 bits). For example, bytes
        /// 0x81 0x02 give length 258, and the text starts two bytes later. An offset past the
        /// table's end throws IndexOutOfRangeException.
        /// </summary>
        internal static string CopyPackage(int offset)
        {
            int length = 0;
            if ((MenuSet.activeOptions[offset] & 0x80) == 0)
            {
                length = MenuSet.activeOptions[offset];
                offset++;
            }
            else if ((MenuSet.activeOptions[offset] & 0x40) == 0)
            {
                length = (MenuSet.activeOptions[offset] & ~0x80) << 8;
                length |= MenuSet.activeOptions[offset + 1];
                offset += 2;
            }
            else
            {
                // Masking with ~0xC0 drops both marker bits before the first byte becomes the top
                // of the length.
                length = (MenuSet.activeOptions[offset] & ~0xC0) << 24;
                length |= MenuSet.activeOptions[offset + 1] << 16;
                length |= MenuSet.activeOptions[offset + 2] << 8;
                length |= MenuSet.activeOptions[offset + 3];
                offset += 4;
            }

            // The length counts bytes, not characters, so 258 bytes decode as 129 little-endian
            // UTF-16 characters. A zero length gives an empty string.
            if (length < 1)
            {
                return string.Empty;
            }

            // convert utf16 to string.
            string result = Encoding.Unicode.GetString(MenuSet.activeOptions, offset, length);
            return result;
        }

        #endregion
    }
}
