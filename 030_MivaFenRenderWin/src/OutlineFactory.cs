/*
 * Turns a glyph code into a GlyphDefinition holding one outline path. ProcessConfig fetches the
 * glyph's bytes from the ActivatorHelper and RegisterRegistry decodes them into path commands. The
 * path is then scaled by 1/ClearPartition before it is added to the definition.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win {
   internal class OutlineFactory {
      private ActivatorHelper glyphSource;

      internal OutlineFactory(ActivatorHelper glyphSource) {
         this.glyphSource = glyphSource;
      }

      /// <summary>
      /// Codes of 256 or more, and missing or empty data, yield an empty definition rather than
      /// null.
      /// </summary>
      internal GlyphDefinition ProcessConfig(int glyphCode) {
         GlyphDefinition definition = new GlyphDefinition();
         if (glyphCode >= 256) {
            return definition;
         }

         byte[] data = this.glyphSource.AttachCondition(glyphCode);
         if (data == null || data.Length == 0) {
            return definition;
         }

         // The path starts from a LineTo item whose two coordinates are zero, before any decoded
         // command is added.
         GraphicPathItem pathItem = new GraphicPathItem();
         pathItem.ItemCommand = (int)GraphicPathCommand.LineTo;
         pathItem.Points = new double[2];
         GraphicPath path = new GraphicPath(pathItem);
         RegisterRegistry(data, path);
         path.InsertImage();
         // Scales both axes down by ClearPartition; with a value of 1000, a point at (500, -250)
         // ends at (0.5, -0.25).
         PdfMatrix m0 = new PdfMatrix(1d / this.glyphSource.ClearPartition, 0, 0, 1d / this.glyphSource.ClearPartition, 0, 0);
         path.ListActivity(m0);
         definition.ProcessConfig.Add(path);

         return definition;
      }

      /// <summary>
      /// Reads one command byte at a time: 104 takes no operands, 109 and 108 take one point each,
      /// 99 takes three points, and any other byte is stepped over. A command whose operand bytes
      /// run past the end of data throws on the array index.
      /// </summary>
      private void RegisterRegistry(byte[] data, GraphicPath path) {
         int position = 0;
         while (position < data.Length) {
            byte command = data[position];
            if (command == 104) {
               path.TogglePartition();
               position++;
               continue;
            }
            if (command == 109) {
               // Each coordinate is two bytes, high byte first, cast to a signed 16-bit value:
               // 0x01 0x2C gives 300, and 0xFF 0x38 gives 65336, which the cast turns into -200.
               double x = (short)(data[position + 1] * 256 + data[position + 2]);
               double y = (short)(data[position + 3] * 256 + data[position + 4]);
               path.DeployRegistry(x, y);
               position += 5;
               continue;
            }

            if (command == 108) {
               double x = (short)((int)data[position + 1] * 256 + (int)data[position + 2]);
               double y = (short)((int)data[position + 3] * 256 + (int)data[position + 4]);
               path.SaveRegistry(x, y);
               position += 5;
               continue;
            }
            if (command == 99) {
               double x1 = (short)(data[position + 1] * 256 + data[position + 2]);
               double y1 = (short)(data[position + 3] * 256 + data[position + 4]);
               double x2 = (short)((int)data[position + 5] * 256 + (int)data[position + 6]);
               double y2 = (short)(data[position + 7] * 256 + data[position + 8]);
               double x3 = (short)((int)data[position + 9] * 256 + (int)data[position + 10]);
               double y3 = (short)(data[position + 11] * 256 + data[position + 12]);
               path.FormatBuilder(x1, y1, x2, y2, x3, y3);
               position += 13;
               continue;
            }

            position++;
            continue;
         }
      }
   }
}
