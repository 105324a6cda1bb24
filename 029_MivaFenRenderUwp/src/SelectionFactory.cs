/*
 * Defines a base type for operations whose every overload is virtual, so behaviour comes only from
 * a subclass that overrides it. Nearly all base bodies throw NotSupportedException; the one
 * exception is the six-argument CloseLine, which returns without doing anything. The class holds
 * no fields, so the overloads share no state and need no call order.
 */
using System;

using MivaFen;

namespace MivaFen.Render.Uwp
{
    internal class SelectionFactory
    {
        /// <summary>
        /// Empty constructor, since there is no state to set up.
        /// </summary>
        public SelectionFactory()
        {
        }

        /// <summary>
        /// The four SplitBuilder overloads differ in whether the first argument is int[] or byte[]
        /// and in their seven- or six-argument shape. Each one throws unless overridden.
        /// </summary>
        internal virtual void SplitBuilder(int[] lineSet, int colorInitialized, int cancelInitialized, int[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
        {
            throw new NotSupportedException();
        }

        internal virtual void SplitBuilder(int[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
        {
            throw new NotSupportedException();
        }

        internal virtual void SplitBuilder(byte[] lineSet, int colorInitialized, int cancelInitialized, byte[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
        {
            throw new NotSupportedException();
        }

        internal virtual void SplitBuilder(byte[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// OrderTextFile and ExitEditor repeat the two byte[] shapes, and both throw in the base.
        /// </summary>
        internal virtual void OrderTextFile(byte[] lineSet, int colorInitialized, int cancelInitialized, byte[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
        {
            throw new NotSupportedException();
        }

        internal virtual void OrderTextFile(byte[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
        {
            throw new NotSupportedException();
        }

        internal virtual void ExitEditor(byte[] lineSet, int colorInitialized, int cancelInitialized, byte[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
        {
            throw new NotSupportedException();
        }

        internal virtual void ExitEditor(byte[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
        {
            throw new NotSupportedException();
        }

        internal virtual void CloseLine(byte[] lineSet, int colorInitialized, int cancelInitialized, byte[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike the seven-argument CloseLine, this base overload completes silently, so a
        /// subclass that leaves it alone gets a no-op rather than an exception.
        /// </summary>
        internal virtual void CloseLine(byte[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
        {

        }
    }
}
