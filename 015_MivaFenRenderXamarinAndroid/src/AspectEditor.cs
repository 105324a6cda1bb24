/*
 * Turns a stored glyph outline into a path. It fetches the outline bytes for a code from a
 * NetworkService and replays them as move, line, curve and close commands on an
 * ExtensibleGraphicPath. It then scales the result by the inverse of the service's FreeMenuItem
 * value and returns it inside a GlyphDefinition. UnregisterTextFile drives the whole sequence, and
 * AddImage does the byte decoding.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    internal class AspectEditor
    {
        /// <summary>
        /// This field supplies the outline bytes and the FreeMenuItem divisor. The
        /// UnregisterTextFile parameter of the same name shadows it, which is why the field is
        /// reached through this.
        /// </summary>
        private NetworkService activeContainer;

        internal AspectEditor(NetworkService activeContainer)
        {
            this.activeContainer = activeContainer;
        }

        /// <summary>
        /// Always returns a GlyphDefinition. It stays empty, and the path is not touched, for codes
        /// of 0x100 and above or when the service returns no bytes for the code.
        /// </summary>
        internal GlyphDefinition UnregisterTextFile(int activeContainer, MivaFen.Rendering.Core.ExtensibleGraphicPath categoryInitialized)
        {
            GlyphDefinition result = new GlyphDefinition();

            if (activeContainer >= 0x100)
            {
                return result;
            }

            byte[] outlineData = this.activeContainer.CloseSelection(activeContainer);
            if (outlineData != null && outlineData.Length > 0)
            {
              categoryInitialized.BatchBuildPlugin();

              AddImage(outlineData, categoryInitialized);

              categoryInitialized.TestDomain();

              // Both axes are divided by FreeMenuItem, so with a value of 1000 a decoded point at
              // 500 lands at 0.5.
              PdfMatrix matrix = new PdfMatrix(1.0 / this.activeContainer.FreeMenuItem, 0.0, 0.0,
                  1.0 / this.activeContainer.FreeMenuItem, 0.0, 0.0);

              categoryInitialized.AttachSolution(matrix);

              result.UnregisterTextFile.Add(categoryInitialized.DisableDockingPane());
            }

            return result;
        }

        /// <summary>
        /// Reads the bytes as one-byte opcodes, each followed by big-endian signed 16-bit
        /// coordinates: 'm' and 'l' take one point (5 bytes), 'c' takes three points (13 bytes) and
        /// 'h' takes none. Decoding stops silently at an unknown opcode or when too few bytes
        /// remain for the current command, and whatever was already added stays on the path.
        /// </summary>
        private void AddImage(byte[] activeContainer, ExtensibleGraphicPath categoryInitialized)
        {
          int count = 0;

          while (count < activeContainer.Length)
          {
            switch (activeContainer[count])
            {
              case 109: // 'm'
              {
                if (activeContainer.Length - count < 5)
                {
                  return;
                }

                // The value is the high byte times 256 plus the low byte, wrapped to short: bytes
                // 0xFF 0x38 give 65336, which becomes -200.
                double x = (short)((short)activeContainer[count + 1] * 256 + (short)activeContainer[count + 2]);
                double y = (short)((short)activeContainer[count + 3] * 256 + (short)activeContainer[count + 4]);

                categoryInitialized.RegisterOptions(x, y);

                count += 5;
                break;
              }
              case 108: // 'l'
              {
                if (activeContainer.Length - count < 5)
                {
                  return;
                }

                double x = (short)((short)activeContainer[count + 1] * 256 + (short)activeContainer[count + 2]);
                double y = (short)((short)activeContainer[count + 3] * 256 + (short)activeContainer[count + 4]);

                categoryInitialized.FindSolution(x, y);

                count += 5;
                break;
              }
              case 99: // 'c'
              {
                if (activeContainer.Length - count < 13)
                {
                  return;
                }

                double x1 = (short)((short)activeContainer[count + 1] * 256 + (short)activeContainer[count + 2]);
                double y1 = (short)((short)activeContainer[count + 3] * 256 + (short)activeContainer[count + 4]);
                double x2 = (short)((short)activeContainer[count + 5] * 256 + (short)activeContainer[count + 6]);
                double y2 = (short)((short)activeContainer[count + 7] * 256 + (short)activeContainer[count + 8]);
                double x3 = (short)((short)activeContainer[count + 9] * 256 + (short)activeContainer[count + 10]);
                double y3 = (short)((short)activeContainer[count + 11] * 256 + (short)activeContainer[count + 12]);

                categoryInitialized.RebuildXmlFile(x1, y1, x2, y2, x3, y3);

                count += 13;
                break;
              }
              case 104: // 'h'
              {
                categoryInitialized.CheckPartition();

                count += 1;
                break;
              }
              default:
              {
                return;
              }
            }
          }
        }
    }
}
