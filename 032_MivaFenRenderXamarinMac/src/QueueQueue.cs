/*
 * Declares the per-pixel hooks that a subclass overrides, each in two overloads. One takes a
 * destination array and offset, a pixel count, a source array with its offset and a byte mask with
 * its offset; the other replaces the source array with a single int. Every hook here throws
 * NotSupportedException except the six-argument TestCommand, whose empty body does nothing, so a
 * caller reaching it through a base instance gets neither an error nor a change.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System;
    using MivaFen.Graphics;

    internal class QueueQueue
    {
        public QueueQueue()
        {
        }

        /// <summary>
        /// The int-array overloads exist only for UpdateView; the other hooks work on byte buffers.
        /// </summary>
        internal virtual void UpdateView(int[] variableID, int categoryHeader, int urlID, int[] parentKeywords, int activeUrl, byte[] childColor, int firstAddress)
        {
            throw new NotSupportedException();
        }

        internal virtual void UpdateView(int[] variableID, int categoryHeader, int urlID, int parentKeywords, byte[] activeUrl, int childColor)
        {
            throw new NotSupportedException();
        }

        internal virtual void UpdateView(byte[] variableID, int categoryHeader, int urlID, byte[] parentKeywords, int activeUrl, byte[] childColor, int firstAddress)
        {
            throw new NotSupportedException();
        }

        internal virtual void UpdateView(byte[] variableID, int categoryHeader, int urlID, int parentKeywords, byte[] activeUrl, int childColor)
        {
            throw new NotSupportedException();
        }

        internal virtual void ExtractTreeNode(byte[] variableID, int categoryHeader, int urlID, byte[] parentKeywords, int activeUrl, byte[] childColor, int firstAddress)
        {
            throw new NotSupportedException();
        }

        internal virtual void ExtractTreeNode(byte[] variableID, int categoryHeader, int urlID, int parentKeywords, byte[] activeUrl, int childColor)
        {
            throw new NotSupportedException();
        }

        internal virtual void RemoveXmlFile(byte[] variableID, int categoryHeader, int urlID, byte[] parentKeywords, int activeUrl, byte[] childColor, int firstAddress)
        {
            throw new NotSupportedException();
        }

        internal virtual void RemoveXmlFile(byte[] variableID, int categoryHeader, int urlID, int parentKeywords, byte[] activeUrl, int childColor)
        {
            throw new NotSupportedException();
        }

        internal virtual void TestCommand(byte[] variableID, int categoryHeader, int urlID, byte[] parentKeywords, int activeUrl, byte[] childColor, int firstAddress)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns without touching the destination, so unlike its siblings it does not signal that
        /// the operation is unsupported.
        /// </summary>
        internal virtual void TestCommand(byte[] variableID, int categoryHeader, int urlID, int parentKeywords, byte[] activeUrl, int childColor)
        {
        }
    }
}
