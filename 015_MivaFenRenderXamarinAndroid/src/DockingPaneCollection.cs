/*
 * Turns a character's stored outline program into a scaled glyph outline. ListMethod asks the
 * ToolbarScope given at construction for the program. It brackets the replay of that program
 * between the path's FreeXmlFile and CloseEditor calls, with UpdateWindow feeding the commands
 * into the caller's ExtensibleGraphicPath. It then scales the path by the font's RebuildImage and
 * stores the path's ChangeMemory result in a new GlyphDefinition. The caller's path object is
 * changed in place on every call that finds a program.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
  #region DockingPaneCollection

  internal class DockingPaneCollection
  {
    #region Fields

    private ToolbarScope fontProvider;
    #endregion //Fields

    #region Constructors

    internal DockingPaneCollection(ToolbarScope fontProvider)
    {
      this.fontProvider = fontProvider;
    }
    #endregion //Constructors

    #region Methods

    /// <summary>
    /// Codes of 256 and above, and characters whose program is null or empty, yield a
    /// GlyphDefinition with nothing added to ListMethod, so callers get an empty glyph rather than
    /// null.
    /// </summary>
    internal GlyphDefinition ListMethod(int charCode, ExtensibleGraphicPath path)
    {
      GlyphDefinition glyphOutlineDefinition = new GlyphDefinition();

      if (charCode >= 256)
      {
        return glyphOutlineDefinition;
      }

      byte[] glyphProgram = this.fontProvider.SearchAction(charCode);

      if (glyphProgram != null && glyphProgram.Length > 0)
      {
        path.FreeXmlFile();

        this.UpdateWindow(glyphProgram, path);

        path.CloseEditor();

        // Both axes are divided by RebuildImage and nothing is translated; for example a value of
        // 1000 maps a program coordinate of 500 to 0.5. The transform is applied before
        // ChangeMemory, so the stored outline is already scaled.
        PdfMatrix transformationMatrix = new PdfMatrix(1.0 / this.fontProvider.RebuildImage, 0, 0, 1.0 / this.fontProvider.RebuildImage, 0, 0);
        path.CloneDockingPane(transformationMatrix);

        glyphOutlineDefinition.ListMethod.Add(path.ChangeMemory());
      }

      return glyphOutlineDefinition;
    }

    /// <summary>
    /// Walks the program as a run of one-byte opcodes, each followed by its operands; every operand
    /// is a big-endian 16-bit signed value, so moveto and lineto use 5 bytes and curveto uses 13.
    /// An unrecognised opcode ends the walk early and keeps whatever was already added to the path.
    /// </summary>
    private void UpdateWindow(byte[] glyphProgram, ExtensibleGraphicPath path)
    {
      int position = 0;

      while (position < glyphProgram.Length)
      {
        switch (glyphProgram[position])
        {
          // Operands are combined high byte first and cast to short: the bytes 0xFF 0x38 give
          // 65336, which wraps to -200.
          case 109:
            {
              //moveto
              double x = (short)((glyphProgram[position + 1] * 256) + glyphProgram[position + 2]);
              double y = (short)((glyphProgram[position + 3] * 256) + glyphProgram[position + 4]);

              path.ShowMenu(x, y);

              position += 5;

              break;
            }
          case 108:
            {
              //lineto
              double x = (short)((glyphProgram[position + 1] * 256) + glyphProgram[position + 2]);
              double y = (short)((glyphProgram[position + 3] * 256) + glyphProgram[position + 4]);

              path.CloneLine(x, y);
              position += 5;

              break;
            }
          case 99:
            {
              //curveto
              double firstControlX = (short)((glyphProgram[position + 1] * 256) + glyphProgram[position + 2]);
              double firstControlY = (short)((glyphProgram[position + 3] * 256) + glyphProgram[position + 4]);

              double secondControlX = (short)((glyphProgram[position + 5] * 256) + glyphProgram[position + 6]);
              double secondControlY = (short)((glyphProgram[position + 7] * 256) + glyphProgram[position + 8]);

              double finalX = (short)((glyphProgram[position + 9] * 256) + glyphProgram[position + 10]);
              double finalY = (short)((glyphProgram[position + 11] * 256) + glyphProgram[position + 12]);

              path.ResolveImage(firstControlX, firstControlY, secondControlX, secondControlY, finalX, finalY);

              position += 13;
              break;
            }
          // Close path carries no operands, so only its opcode byte is skipped.
          case 104:
            {
              //close path
              path.CheckComponent();

              position++;
              break;
            }
          default:
            return;
        }
      }
    }
    #endregion //Methods
  }

  #endregion //DockingPaneCollection
}
