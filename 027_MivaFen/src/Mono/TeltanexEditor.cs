/*
 * Common base that keeps a DatabaseConverter, which may be null, and an integer size. It also
 * exposes the platform newline to subclasses.
 */
using System;

namespace MivaFen.Mono
{
    internal abstract class TeltanexEditor
    {
        internal DatabaseConverter generatorHandle;
        internal int filterList;

        protected internal TeltanexEditor(DatabaseConverter activeUserData, int generatorHandle)
        {
            this.generatorHandle = activeUserData;
            filterList = generatorHandle;
        }

        /// <summary>
        /// Static, so all subclasses share this one newline string.
        /// </summary>
        protected internal static readonly string activeUserData = Environment.NewLine;
    }
}
