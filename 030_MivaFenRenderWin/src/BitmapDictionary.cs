/*
 * Turns a per-code stream of command bytes into a scaled outline. EnableEmulator fetches the bytes
 * for a code below 256 from the BitmapOptions and calls RemoveMethod on the shared path. It then
 * replays the bytes through ResolveAssembly, calls ToggleNetwork, scales by the reciprocal of
 * ClearTreeNode, and adds the OrderGroup result to a new GlyphDefinition.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
    internal class BitmapDictionary
    {
        BitmapOptions windowInstance;

        internal BitmapDictionary(BitmapOptions windowInstance)
        {
            this.windowInstance = windowInstance;
        }

        /// <summary>
        /// The int parameter shadows the field, so the field is reached through this. The one path
        /// object passed in is reset and reused on every call.
        /// </summary>
        internal GlyphDefinition EnableEmulator(int windowInstance, ExtensibleGraphicPath caption)
        {
            GlyphDefinition previousKeywords = new GlyphDefinition();

            // Codes 256 and above give an empty definition and leave the path untouched.
            if (windowInstance >= 256)
                return previousKeywords;

            byte[] sessionInstance = this.windowInstance.ClearPane(windowInstance);

            if (sessionInstance != null && sessionInstance.Length > 0)
            {
                caption.RemoveMethod();

                ResolveAssembly(sessionInstance, caption);

                caption.ToggleNetwork();

                // With ClearTreeNode 1000, a coordinate of 500 becomes 0.5. A ClearTreeNode of 0
                // gives infinite factors, since double division does not throw.
                PdfMatrix captionCollection = new PdfMatrix(1d / this.windowInstance.ClearTreeNode, 0, 0, 1d / this.windowInstance.ClearTreeNode, 0, 0);
                caption.CheckTemplate(captionCollection);

                previousKeywords.EnableEmulator.Add(caption.OrderGroup());
            }

            return previousKeywords;
        }

        /// <summary>
        /// Decoding stops quietly when the bytes run out, a command is cut short, or an unknown
        /// byte appears; calls already made on the path stay there.
        /// </summary>
        private void ResolveAssembly(byte[] windowInstance, ExtensibleGraphicPath caption)
        {
            int previousKeywords = 0;
            while (previousKeywords < windowInstance.Length)
            {
                switch (windowInstance[previousKeywords])
                {
                    case 109: // 'm'
                        // An 'm' needs its opcode plus two 2-byte values, five bytes in all.
                        if (previousKeywords + 5 > windowInstance.Length)
                            return;
                        // Each big-endian pair is cast to short, so large values wrap: bytes 0xFF
                        // 0xFE give 65534, which becomes -2.
                        double sessionInstance = (short)(windowInstance[previousKeywords + 1] * 256 + windowInstance[previousKeywords + 2]);
                        double captionCollection = (short)(windowInstance[previousKeywords + 3] * 256 + windowInstance[previousKeywords + 4]);
                        caption.ReduceAssistant(sessionInstance, captionCollection);
                        previousKeywords += 5;
                        break;
                    case 108: // 'l'
                        if (previousKeywords + 5 > windowInstance.Length)
                            return;
                        double childName = (short)(windowInstance[previousKeywords + 1] * 256 + windowInstance[previousKeywords + 2]);
                        double lineInstance = (short)(windowInstance[previousKeywords + 3] * 256 + windowInstance[previousKeywords + 4]);
                        caption.FindRegistry(childName, lineInstance);
                        previousKeywords += 5;
                        break;
                    case 99: // 'c'
                        // A 'c' carries six coordinates, so 1 + 12 = 13 bytes must remain.
                        if (previousKeywords + 13 > windowInstance.Length)
                            return;
                        double parentMessage = (short)(windowInstance[previousKeywords + 1] * 256 + windowInstance[previousKeywords + 2]);
                        double categoryID = (short)(windowInstance[previousKeywords + 3] * 256 + windowInstance[previousKeywords + 4]);
                        double pathList = (short)(windowInstance[previousKeywords + 5] * 256 + windowInstance[previousKeywords + 6]);
                        double containerCount = (short)(windowInstance[previousKeywords + 7] * 256 + windowInstance[previousKeywords + 8]);
                        double lastValues = (short)(windowInstance[previousKeywords + 9] * 256 + windowInstance[previousKeywords + 10]);
                        double valuesInitialized = (short)(windowInstance[previousKeywords + 11] * 256 + windowInstance[previousKeywords + 12]);
                        caption.UnregisterWindow(parentMessage, categoryID, pathList, containerCount, lastValues, valuesInitialized);
                        previousKeywords += 13;
                        break;
                    case 104: // 'h'
                        caption.SelectComponent();
                        previousKeywords++;
                        break;
                    default:
                        return;
                }
            }
        }
    }
}
