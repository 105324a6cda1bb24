/*
 * A laid-out line that wraps an EmulatorInvoker built from the line string and font, and takes its
 * text, width and rendering from that token.
 */
using System;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
    /// <summary>
    ///     Represents a single line of text.
    /// </summary>
    internal class MethodToken : PdfTextLine
    {
        private EmulatorInvoker token;

        internal MethodToken(string value, PdfFont font, PdfVisualRectangle boundingRectangle) : base(boundingRectangle)
        {
            token = new EmulatorInvoker(value, font);
        }

        /// <summary>
        ///     Gets the string that is shown on this line.
        /// </summary>
        public override string Text
        {
            get { return token.ConnectMemory; }
        }

        internal override double ReduceGroup
        {
            // Trailing whitespace is trimmed first, so "ab  " gives the same result as "ab".
            get { return token.ChangePlugin.RemoveAssistant(token.ConnectMemory.TrimEnd()); }
        }

        internal override bool DisconnectMemory
        {
            get { return Text.EndsWith("\n") || Text.EndsWith("\n"); }
        }

        internal override void DisconnectFile(Stream stream, byte[] backgroundColor, byte[] pathBorderColor, double renderWidth)
        {
            // Rendering is delegated to the token, which encodes the trimmed text into the stream
            // and uses renderWidth when it is positive.
            bool printLine = token.OpenRegistry(stream, backgroundColor, pathBorderColor, renderWidth);
        }
    }
}
