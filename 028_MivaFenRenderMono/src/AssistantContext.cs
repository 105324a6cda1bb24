/*
 * Carries a source name, configuration event arguments and the last blend mode, which starts as
 * Normal.
 */
namespace MivaFen.Render.Mono
{
    using System;
    using MivaFen.Graphics;

    internal class AssistantContext
    {
        internal String sourceName;
        internal ConfigEventArgs configArgs;
        internal PdfBlendMode lastBlendMode;

        internal AssistantContext()
        {
            this.lastBlendMode = PdfBlendMode.Normal;
        }

        /// <summary>
        /// Copies the blend mode and builds a new ConfigEventArgs from the other context's;
        /// sourceName is left null.
        /// </summary>
        internal AssistantContext(AssistantContext context)
        {
            this.configArgs = new ConfigEventArgs(context.configArgs);
            this.lastBlendMode = context.lastBlendMode;
        }
    }
}
