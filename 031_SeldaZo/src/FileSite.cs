/*
 * Builds Type 1 glyph outlines from byte-coded programs that the TextFileSerializer returns for a
 * character code. RegisterTemplate fetches the program and decodes it onto the shared
 * ExtensibleGraphicPath through UnregisterPane. It then scales the result by the reciprocal of the
 * serializer's UnregisterPlugin value and stores it in a new GlyphDefinition. Codes of 256 or
 * more, and codes with a null or empty program, give a GlyphDefinition with no outline.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    internal class FileSite
    {
        private TextFileSerializer uriInitialized;

        internal FileSite(TextFileSerializer uriInitialized)
        {
            this.uriInitialized = uriInitialized;
        }
        
        #region Funciones para Type 1 type fonts	

        internal GlyphDefinition RegisterTemplate(int uriInitialized, ExtensibleGraphicPath generatorDisposed)
        {
            GlyphDefinition a = new GlyphDefinition();
            if (uriInitialized >= 256)
            {
                return a;
            }
            byte[] b = this.uriInitialized.AttachPartition(uriInitialized);
            if (b != null)
            {
                if (b.Length != 0)
                {
                    generatorDisposed.UncheckPage();
                    UnregisterPane(b, generatorDisposed);
                    generatorDisposed.UnregisterMethod();
                    // Both axes are divided by UnregisterPlugin: with a value of 1000, a
                    // coordinate of 500 becomes 0.5.
                    PdfMatrix c = new PdfMatrix(1.0 / this.uriInitialized.UnregisterPlugin, 0.0, 0.0, 1.0 / this.uriInitialized.UnregisterPlugin, 0.0, 0.0);
                    generatorDisposed.ClearView(c);
                    a.RegisterTemplate.Add(generatorDisposed.AllocateStream());
                    return a;
                }
            }
            return a;
        }

        /// <summary>
        /// Each operator byte is followed by big-endian 16-bit operands read as signed, so bytes
        /// 0xFF, 0x38 give 65336, cast to -200.
        /// </summary>
        private void UnregisterPane(byte[] uriInitialized, ExtensibleGraphicPath generatorDisposed)
        {
            int a = 0;
            while (a < uriInitialized.Length)
            {
                byte b = uriInitialized[a];

                // A byte that matches no operator ends decoding, and the remaining bytes are
                // ignored.
                switch (b)
                {
                    case 109://moveTo		
                        // Needs four operand bytes after the operator. A truncated instruction
                        // ends decoding without error, keeping what was already drawn.
                        if (a + 4 >= uriInitialized.Length)
                        {
                            return;
                        }
                        double c = (short)(uriInitialized[a + 1] * 256 + uriInitialized[a + 2]);
                        double d = (short)(uriInitialized[a + 3] * 256 + uriInitialized[a + 4]);
                        generatorDisposed.InsertToolbox(c, d);
                        a += 5;
                        break;
                    case 108://lineTo
                        if (a + 4 >= uriInitialized.Length)
                        {
                            return;
                        }
                        double e = (short)(uriInitialized[a + 1] * 256 + uriInitialized[a + 2]);
                        double f = (short)(uriInitialized[a + 3] * 256 + uriInitialized[a + 4]);
                        generatorDisposed.UncheckAssembly(e, f);
                        a += 5;
                        break;
                    case 99://curveTo								
                        if (a + 12 >= uriInitialized.Length)
                        {
                            return;
                        }
                        double g = (short)(uriInitialized[a + 1] * 256 + uriInitialized[a + 2]);
                        double h = (short)(uriInitialized[a + 3] * 256 + uriInitialized[a + 4]);
                        double i = (short)(uriInitialized[a + 5] * 256 + uriInitialized[a + 6]);
                        double j = (short)(uriInitialized[a + 7] * 256 + uriInitialized[a + 8]);
                        double k = (short)(uriInitialized[a + 9] * 256 + uriInitialized[a + 10]);
                        double l = (short)(uriInitialized[a + 11] * 256 + uriInitialized[a + 12]);
                        generatorDisposed.ShowGroup(g, h, i, j, k, l);
                        a += 13;
                        break;
                    case 104:
                        generatorDisposed.PublishPartition();
                        a++;
                        break;//closepath
                    default:
                        return;
                }
            }
        }
        #endregion 
    }
}
