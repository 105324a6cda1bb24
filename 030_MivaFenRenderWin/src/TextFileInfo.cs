/*
 * Builds glyph outlines from compact byte-encoded path data that MenuService.UnregisterResource
 * supplies for each code. RebuildEmulator fetches the bytes and calls ClearStub on the caller's
 * ExtensibleGraphicPath. It replays the commands into that path through ReplaceReference, calls
 * ListMethod, then scales by 1/OpenDockingPane. Finally it adds the path's DisposeMethod result to
 * a new GlyphDefinition. Codes of 256 or more, and codes with null or empty data, yield a
 * GlyphDefinition with nothing added. The path object belongs to the caller and is reused across
 * calls.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal class TextFileInfo
    {
        private MenuService previousMessage;

        internal TextFileInfo(MenuService previousMessage)
        {
            this.previousMessage = previousMessage;
        }

        internal GlyphDefinition RebuildEmulator(int previousMessage, ExtensibleGraphicPath wrapperInitialized)
        {
            GlyphDefinition result = new GlyphDefinition();
            
            // Only codes below 256 are looked up. Larger codes return the empty result without
            // touching the path.
            if (previousMessage >= 256)
            {
                return result;
            }
            
            byte[] data = this.previousMessage.UnregisterResource(previousMessage);
            if (data != null && data.Length != 0)
            {
                wrapperInitialized.ClearStub();
                ReplaceReference(data, wrapperInitialized);
                wrapperInitialized.ListMethod();
                // Uniform scale with no translation. For example, with OpenDockingPane at 1000, a
                // coordinate of 500 becomes 0.5.
                PdfMatrix matrix = new PdfMatrix(1.0 / this.previousMessage.OpenDockingPane, 0, 0, 1.0 / this.previousMessage.OpenDockingPane, 0, 0);
                wrapperInitialized.BuildSelection(matrix);
                result.RebuildEmulator.Add(wrapperInitialized.DisposeMethod());
            }
            
            return result;
        }

        /// <summary>
        /// Walks the bytes as a sequence of commands, each an opcode byte followed by its operands.
        /// Every operand is a two-byte big-endian signed value.
        /// </summary>
        private void ReplaceReference(byte[] previousMessage, ExtensibleGraphicPath wrapperInitialized)
        {
            int index = 0;
            while (index < previousMessage.Length)
            {
                switch (previousMessage[index])
                {
                    case 109:
                        {
                            // The int is cast to short, so it becomes signed. For example, bytes
                            // 0xFF,0x38 give 65336, which as a short is -200.
                            double x1 = (short)(previousMessage[index + 1] * 256 + previousMessage[index + 2]);
                            double y1 = (short)(previousMessage[index + 3] * 256 + previousMessage[index + 4]);
                            wrapperInitialized.IncreaseSymbol(x1, y1);
                            // One point uses four operand bytes, so five bytes are consumed in
                            // all.
                            index += 5;
                        }
                        
                        break;
                    case 108:
                        {
                            double x1 = (short)(previousMessage[index + 1] * 256 + previousMessage[index + 2]);
                            double y1 = (short)(previousMessage[index + 3] * 256 + previousMessage[index + 4]);
                            wrapperInitialized.ToggleRegistry(x1, y1);
                            index += 5;
                        }
                        
                        break;
                    case 99:
                        {
                            double x1 = (short)(previousMessage[index + 1] * 256 + previousMessage[index + 2]);
                            double y1 = (short)(previousMessage[index + 3] * 256 + previousMessage[index + 4]);
                            // Three points use twelve operand bytes, passed in order to
                            // CloseMemory. Thirteen bytes are consumed in all.
                            double x2 = (short)(previousMessage[index + 5] * 256 + previousMessage[index + 6]);
                            double y2 = (short)(previousMessage[index + 7] * 256 + previousMessage[index + 8]);
                            double x3 = (short)(previousMessage[index + 9] * 256 + previousMessage[index + 10]);
                            double y3 = (short)(previousMessage[index + 11] * 256 + previousMessage[index + 12]);
                            wrapperInitialized.CloseMemory(x1, y1, x2, y2, x3, y3);
                            index += 13;
                        }
                        
                        break;
                    case 104:
                        // This opcode has no operands, so only its own byte is consumed.
                        wrapperInitialized.RebuildXmlFile();
                        index += 1;
                        break;
                }
            }
        }
    }
}
