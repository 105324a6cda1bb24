/*
 * PackageList encodes strings as two big-endian bytes per char and is shared as one horizontal and
 * one vertical instance. OptionsType is a lazily created single instance that turns a byte array
 * into glyphs: it reads one code at a time from its character map, maps that code to Unicode, and
 * advances by the number of bytes the read consumed.
 */
using MivaFen.Content;
using System.Collections.Generic;


namespace MivaFen.Xamarin.iOS
{
    internal class PackageList : ReferenceInvoker
    {
        internal PackageList(bool vertical) : base()
        {
            this.isVertical = vertical;
        }

        /// <summary>
        /// The two shared instances returned by CopyPartition and DisposeServer; they differ only
        /// in the vertical flag.
        /// </summary>
        private static PackageList horizontalInstance = new PackageList(false);
        private static PackageList verticalInstance = new PackageList(true);

        internal override int PrintControl(char character)
        {
            return -1;
        }

        internal override char[] OrderForm(int code)
        {
            return new char[] {(char)code };
        }

        internal override byte[] ChangeResource(string text)
        {
            byte[] bytes = null;
            if (text != null)
            {
                // Allocates two bytes per char; null text yields a null array.
                bytes = new byte[text.Length * 2];
                int bytesCount = ChangeResource(text, bytes, 0);
            }
            return bytes;
        }

        internal override int ChangeResource(string text, byte[] buffer, int offset)
        {
            int strLen = 0;
            if (text != null)
            {
                for(int i = 0; i < text.Length; i++)
                {
                    int c = text[i];
                    // High byte first: 'A' (0x0041) is written as 0x00, 0x41. The buffer needs
                    // offset + 2 × length bytes, or indexing throws.
                    buffer[offset + 2 * i] = (byte)((c >> 8) & 0xff);
                    buffer[offset + 2 * i + 1] = (byte)(c & 0xff);
                }
                strLen = text.Length * 2;
            }
            return strLen;
        }

        internal override string FreeAddin(byte[] data, int offset, int count)
        {
            return null;
        }

        internal static PackageList CopyPartition
        {
            get
            {
                return PackageList.horizontalInstance;
            }
        }

        internal static PackageList DisposeServer
        {
            get
            {
                return PackageList.verticalInstance;
            }
        }
    }

}

namespace MivaFen.Xamarin.iOS
{
    internal class OptionsType : AddinSettings
    {
        VectorSet characterMap;
        static OptionsType instance;

        internal OptionsType() : base()
        {
            this.characterMap = VectorSet.ViewTreeNode(SelectionResolver.NavigateProcess(618592));
            }

        internal static OptionsType ReduceOutline
        {
            get
            {
                if (OptionsType.instance == null)
                {
                    // Created on first access and reused after that.
                    OptionsType.instance = new OptionsType();
                }
                return OptionsType.instance;
                }
                }

        internal override List<PdfTextGlyph> ConnectDeployment(byte[] data)
        {
            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

            for (int textIndex = 0; textIndex < data.Length;)
            {
                int bytes;
                // ExitGroup decodes one code at textIndex and reports how many bytes it used; the
                // loop advances only by that count.
                int unicode = this.characterMap.ExitGroup(data, textIndex, out bytes);
                int unicodeText = this.characterMap.PrintControl(unicode);
                PdfTextGlyph item = new PdfTextGlyph();
                item.BuildPage = unicode;
                // A code with no Unicode mapping (-1) still yields a glyph, with empty text.
                item.Text = unicodeText == -1 ? "" : ((char)unicodeText).ToString();
                glyphs.Add(item);
                textIndex += bytes;
            }
            return glyphs;
        }
    }
}
