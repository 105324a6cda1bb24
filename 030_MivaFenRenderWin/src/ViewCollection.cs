/*
 * Declares the run-blending operations that FormProvider and FunctionHelper override. Each method
 * takes a destination buffer with a start offset and a pixel count, plus either a source buffer
 * with its offset and a coverage array with its offset, or one packed color and a coverage array.
 * Calls on a base instance reach these bodies: nine of them throw NotSupportedException, and the
 * solid-color CloneStore just returns.
 */
using System;
using System.Drawing.Imaging;

namespace MivaFen.Render.Win
{
    internal class ViewCollection
    {
        public ViewCollection()
        {
        }

        /// <summary>
        /// Throws, so a type without its own version fails at the call instead of leaving the
        /// buffer as is.
        /// </summary>
        internal virtual void AttachEditor(int[] reasonSet, int wrapperSet, int queryID, int[] containerHeader, int valuesSet, Byte[] dataPosition, int messageMap)
        {
            throw new NotSupportedException();
        }
        internal virtual void AttachEditor(int[] reasonSet, int wrapperSet, int queryID, int containerHeader, Byte[] valuesSet, int dataPosition)
        {
            throw new NotSupportedException();
        }
        internal virtual void AttachEditor(Byte[] reasonSet, int wrapperSet, int queryID, Byte[] containerHeader, int valuesSet, Byte[] dataPosition, int messageMap)
        {
            throw new NotSupportedException();
        }
        internal virtual void AttachEditor(Byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, Byte[] valuesSet, int dataPosition)
        {
            throw new NotSupportedException();
        }

        internal virtual void JoinLine(Byte[] reasonSet, int wrapperSet, int queryID, Byte[] containerHeader, int valuesSet, Byte[] dataPosition, int messageMap)
        {
            throw new NotSupportedException();
        }
        internal virtual void JoinLine(Byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, Byte[] valuesSet, int dataPosition)
        {
            throw new NotSupportedException();
        }
        internal virtual void SortTeltanex(Byte[] reasonSet, int wrapperSet, int queryID, Byte[] containerHeader, int valuesSet, Byte[] dataPosition, int messageMap)
        {
            throw new NotSupportedException();
        }
        internal virtual void SortTeltanex(Byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, Byte[] valuesSet, int dataPosition)
        {
            throw new NotSupportedException();
        }
        internal virtual void CloneStore(Byte[] reasonSet, int wrapperSet, int queryID, Byte[] containerHeader, int valuesSet, Byte[] dataPosition, int messageMap)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike every other member here, this one returns silently, so calling it on a type that
        /// does not override it leaves the destination unchanged instead of throwing.
        /// </summary>
        internal virtual void CloneStore(Byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, Byte[] valuesSet, int dataPosition)
        {
        }
    }
}
