/*
 * Declares the blend operations as ten internal virtual methods under four names. Each takes a
 * destination buffer, a start index and a pixel count. It also takes either a source array with
 * its start and a mask with its start, or one packed colour with a mask and its start. Every base
 * body throws NotSupportedException except the solid-colour CopyAddin, whose body is empty, so
 * subclasses override each operation they support.
 */
using System;

namespace SeldaZo
{
    internal class PackageStream
    {
        public PackageStream()
        {
        }

        /// <summary>
        /// Throws unless overridden, so a call through a PackageStream reference works only when
        /// the runtime object overrides this overload.
        /// </summary>
        internal virtual void QuoteAction(int[] logPosition, int managerInitialized, int pathHeader, int[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            throw new NotSupportedException();
        }

        internal virtual void QuoteAction(int[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            throw new NotSupportedException();
        }

        internal virtual void QuoteAction(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            throw new NotSupportedException();
        }

        internal virtual void QuoteAction(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            throw new NotSupportedException();
        }

        internal virtual void SearchEditor(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            throw new NotSupportedException();
        }

        internal virtual void SearchEditor(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            throw new NotSupportedException();
        }

        internal virtual void SortAddin(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            throw new NotSupportedException();
        }

        internal virtual void SortAddin(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            throw new NotSupportedException();
        }

        internal virtual void CopyAddin(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Empty body: on a type that does not override it, this overload returns without touching
        /// the buffer rather than throwing.
        /// </summary>
        internal virtual void CopyAddin(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
        }
    }
}
