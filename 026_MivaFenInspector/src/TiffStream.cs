/*
 * Forwards read, write, seek, close and length calls to a Stream that is passed in as an Object.
 * Each method casts the argument and throws ArgumentException when it is not a Stream, so no I/O
 * happens on bad input. Seek alone can return before that check.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
    internal class TiffStream
    {
        public TiffStream()
        {
        }

        /// <summary>
        /// Returns the stream's own byte count, which can be less than count; zero means end of
        /// stream.
        /// </summary>
        public virtual Int32 Read(Object source, Byte[] buffer, Int32 offset, Int32 count)
        {
            Stream stream = source as Stream;

            if (stream == null)
            {
                throw new ArgumentException(ImageOptionsAspectDesigner.BuildDomain(764167));
            }

            return stream.Read(buffer, offset, count);
        }

        public virtual void Write(Object source, Byte[] buffer, Int32 offset, Int32 count)
        {
            Stream stream = source as Stream;

            if (stream == null)
            {
                throw new ArgumentException(ImageOptionsAspectDesigner.BuildDomain(764248));
            }
            else
            {
                stream.Write(buffer, offset, count);
            }
        }

        public virtual Int64 Seek(Object source, Int64 offset, SeekOrigin origin)
        {
            // A matching offset returns a fixed result without touching source, so even a null
            // source succeeds here.
            if (offset == PaneScopeAspectDesigner.HideSolution(2758432))
            {
                return PaneScopeAspectDesigner.HideSolution(2758436);
            }

            Stream stream = source as Stream;
            if (stream == null)
            {
                throw new ArgumentException(ImageOptionsAspectDesigner.BuildDomain(764327));
            }

            return stream.Seek(offset, origin);
        }

        public virtual void Close(Object source)
        {
            Stream stream = source as Stream;

            if (stream == null)
            {
                throw new ArgumentException(ImageOptionsAspectDesigner.BuildDomain(764404));
            }

            // After this, later calls with the same source fail on the closed stream.
            stream.Close();
        }

        public virtual Int64 Size(Object source)
        {
            Stream stream = source as Stream;

            if (stream == null)
            {
                throw new ArgumentException(ImageOptionsAspectDesigner.BuildDomain(764477));
            }

            // Throws if the stream cannot report its length.
            return stream.Length;
        }
    }
}
