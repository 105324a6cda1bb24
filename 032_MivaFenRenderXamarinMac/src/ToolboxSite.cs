/*
 * Turns a character code below 256 into a GlyphDefinition by fetching a byte program from an
 * ActionInvoker and replaying it onto an ExtensibleGraphicPath. The program is a run of one-byte
 * opcodes, each followed by zero, two or six big-endian signed 16-bit operands. The path is then
 * scaled by the reciprocal of OpenContext on both axes, and the finished path is added to the
 * definition.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Services;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Encodings;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ToolboxSite
    {
        /// <summary>
        /// Supplies both the per-code byte programs and the OpenContext scale divisor.
        /// </summary>
        private ActionInvoker variableID;

        internal ToolboxSite(ActionInvoker variableID)
        {
            this.variableID = variableID;
        }

        internal GlyphDefinition ExtractTreeNode(int variableID, ExtensibleGraphicPath categoryHeader)
        {
            GlyphDefinition textString = new GlyphDefinition();

            // Codes of 256 and above return an empty definition without consulting the invoker.
            if (variableID >= 256)
            {
                return textString;
            }

            byte[] bytes = this.variableID.ChangePath(variableID);

            // A null or empty program also yields an empty definition, and the path is left
            // untouched.
            if ((bytes != null) && (bytes.Length > 0))
            {
                // FreeComponent and DeployNetwork bracket the replay, and the scale matrix is
                // applied only after DeployNetwork.
                categoryHeader.FreeComponent();
                RemoveXmlFile(bytes, categoryHeader);
                categoryHeader.DeployNetwork();

                // For example, with OpenContext 1000 a point at (500, -200) becomes (0.5, -0.2).
                PdfMatrix matrix = new PdfMatrix(1.0 / this.variableID.OpenContext, 0, 0, 1.0 / this.variableID.OpenContext, 0, 0);

                categoryHeader.ProcessTemplate(matrix);

                textString.ExtractTreeNode.Add(categoryHeader.PrintView());
            }

            return textString;
        }

        private void RemoveXmlFile(byte[] variableID, ExtensibleGraphicPath categoryHeader)
        {
            int variableNode = 0;

            // Decoding stops silently on an unknown opcode or truncated operands, leaving on the
            // path whatever was already drawn.
            while (variableNode < variableID.Length)
            {
                switch (variableID[variableNode])
                {
                    case 109:
                    {
                        // Needs the opcode byte plus two 2-byte operands, 5 bytes in all.
                        if (variableNode + 5 > variableID.Length)
                        {
                            return;
                        }

                        // The short cast makes each pair signed. For example, bytes 0xFF and 0x38
                        // give 65336, which becomes -200.
                        double variableHandle = (short)((variableID[variableNode + 1] * 256) + variableID[variableNode + 2]);
                        double variableScreen = (short)((variableID[variableNode + 3] * 256) + variableID[variableNode + 4]);

                        categoryHeader.ShowTreeNode(variableHandle, variableScreen);
                        variableNode += 5;
                        break;
                    }

                    case 108:
                    {
                        if (variableNode + 5 > variableID.Length)
                        {
                            return;
                        }

                        double variableHandle = (short)((variableID[variableNode + 1] * 256) + variableID[variableNode + 2]);
                        double variableScreen = (short)((variableID[variableNode + 3] * 256) + variableID[variableNode + 4]);

                        categoryHeader.SortStream(variableHandle, variableScreen);
                        variableNode += 5;
                        break;
                    }

                    case 99:
                    {
                        // This opcode carries six operands, so it needs 13 bytes including the
                        // opcode itself.
                        if (variableNode + 13 > variableID.Length)
                        {
                            return;
                        }

                        double variableHandle = (short)((variableID[variableNode + 1] * 256) + variableID[variableNode + 2]);
                        double variableScreen = (short)((variableID[variableNode + 3] * 256) + variableID[variableNode + 4]);
                        double variableServer = (short)((variableID[variableNode + 5] * 256) + variableID[variableNode + 6]);
                        double variableDesktop = (short)((variableID[variableNode + 7] * 256) + variableID[variableNode + 8]);
                        double variableRelease = (short)((variableID[variableNode + 9] * 256) + variableID[variableNode + 10]);
                        double variableUri = (short)((variableID[variableNode + 11] * 256) + variableID[variableNode + 12]);

                        categoryHeader.BuildControl(variableHandle, variableScreen, variableServer, variableDesktop, variableRelease, variableUri);
                        variableNode += 13;
                        break;
                    }

                    // This opcode has no operands and advances by a single byte.
                    case 104:
                        categoryHeader.ToggleDockingPane();
                        variableNode += 1;
                        break;

                    default:
                        return;
                }
            }
        }
    }
}
