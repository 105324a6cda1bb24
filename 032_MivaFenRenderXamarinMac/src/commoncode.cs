/*
 * Declares callback delegate types whose parameters are a graphic path, an image, a PDF pattern
 * dictionary or only the rendering graphics state, along with four enums and a string hash. Only
 * LoadLine carries code: it computes a 32-bit FNV-1a hash over a string's UTF-16 characters.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac {
    /// <summary>
    /// The first three delegates share one signature with a fill mode, and the fourth drops it. All
    /// four take a flag for text paths.
    /// </summary>
    delegate void VectorType(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
    delegate void FileSet(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
    delegate void StoreDesigner(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
    delegate void DatabaseDesigner(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
    delegate void StreamFactory(GraphicImage img, PdfRenderingGraphicsState gs);
    delegate void MemoryEditor(PdfRenderingGraphicsState gs);
    delegate void ReferenceOptions(PdfRenderingGraphicsState gs);
    delegate void EmulatorFactory(PdfRenderingGraphicsState gs);
    delegate void AssistantManager(PdfRenderingGraphicsState gs);
    delegate void MenuTree(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke, HashSet<PdfCosDictionary> ancestors);
    enum ReferenceResolver { firstGenerator, childData, addressDisposed }
    enum AspectScope { firstGenerator, childData, addressDisposed, sessionList, nextOptions }
    enum DeploymentInvoker { firstGenerator, childData, addressDisposed, sessionList, nextOptions, currentNames, childManager, rootMessage, nextVariable, captionID, lineToken, parentOutput, address, rootSession, categoryAvailable, lineCount, windowSet, reasonSet, rootOptions, namesInitialized, firstVersion, filterToken, rootHandler, nextReason }
    enum ProjectToken { firstGenerator, childData, addressDisposed, sessionList }

    internal sealed class ActivityDesigner {
        /// <summary>
        /// Each UTF-16 char is XORed in whole and then multiplied by the FNV prime, with uint
        /// overflow wrapping in the default unchecked context. A null string returns 0.
        /// </summary>
        internal static uint LoadLine(string text) {
            uint hash = default;

            if (text != null) {
                hash = 2166136261U;
                for (int index = default; index < text.Length; ++index) {
                    hash = ((uint)text[index] ^ hash) * 16777619U;
                }
            }

            return hash;
        }
    }
}
