/*
 * A base class whose members a subclass overrides to do real work; calling them here throws
 * NotSupportedException, except the six-parameter SearchRegistry overload, which just returns.
 * Each name comes in two shapes: a seven-parameter form taking two arrays plus ints, and a
 * six-parameter form ending in a byte array and an int. Only DisableSelection also has int-array
 * overloads.
 */
using System;

namespace MivaFen.Render.Uwp
{
    internal class WindowEditor
    {
        
        public WindowEditor()
        {
        }

        /// <summary>
        /// These overloads differ only in whether the first array is int[] or byte[], so the
        /// compiler picks one by the argument's static type; an int[] call never reaches a byte[]
        /// version.
        /// </summary>
        internal virtual void DisableSelection(int[] currentCaption, int filterCount, int filterInitialized, int[] keywordsInstance, int queryHeader, byte[] containerCount, int childSession)
        {
            throw new NotSupportedException();
        }

        internal virtual void DisableSelection(int[] currentCaption, int filterCount, int filterInitialized, int keywordsInstance, byte[] queryHeader, int containerCount)
        {
            throw new NotSupportedException();
        }


        internal virtual void DisableSelection(byte[] currentCaption, int filterCount, int filterInitialized, byte[] keywordsInstance, int queryHeader, byte[] containerCount, int childSession)
        {
            throw new NotSupportedException();
        }

        internal virtual void DisableSelection(byte[] currentCaption, int filterCount, int filterInitialized, int keywordsInstance, byte[] queryHeader, int containerCount)
        {
            throw new NotSupportedException();
        }

        internal virtual void RegisterToolbox(byte[] currentCaption, int filterCount, int filterInitialized, byte[] keywordsInstance, int queryHeader, byte[] containerCount, int childSession)
        {
            throw new NotSupportedException();
        }

        internal virtual void RegisterToolbox(byte[] currentCaption, int filterCount, int filterInitialized, int keywordsInstance, byte[] queryHeader, int containerCount)
        {
            throw new NotSupportedException();
        }

        internal virtual void ViewResource(byte[] currentCaption, int filterCount, int filterInitialized, byte[] keywordsInstance, int queryHeader, byte[] containerCount, int childSession)
        {
            throw new NotSupportedException();
        }

        internal virtual void ViewResource(byte[] currentCaption, int filterCount, int filterInitialized, int keywordsInstance, byte[] queryHeader, int containerCount)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Calls through the base type still throw unless a subclass overrides this seven-parameter
        /// form.
        /// </summary>
        internal virtual void SearchRegistry(byte[] currentCaption, int filterCount, int filterInitialized, byte[] keywordsInstance, int queryHeader, byte[] containerCount, int childSession)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This body is empty, so on the base class the call has no effect instead of throwing like
        /// the other members.
        /// </summary>
        internal virtual void SearchRegistry(byte[] currentCaption, int filterCount, int filterInitialized, int keywordsInstance, byte[] queryHeader, int containerCount)
        {
        }
    }
}
