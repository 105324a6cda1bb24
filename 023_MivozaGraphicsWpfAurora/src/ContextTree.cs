/*
 * Wraps one native handle built by SymbolResolver, together with an element count and a channel
 * count derived from range bounds at construction. An instance is built from bounds, from a raw
 * data pointer with strides, or as a sub-range of an existing instance. Each constructor throws
 * OutOfMemoryException when the native call yields a zero handle. FindXmlFile, ShowToolbox,
 * ExtractFunction and OpenCondition pass that handle to native calls, and FileSite and
 * LineDesigner read contextTreeHandle directly. Dispose or the finalizer releases the handle
 * through one shared routine.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    using MivaFen.Graphics;

    using System;
    using System.Security;

    [SuppressUnmanagedCodeSecurity]
    internal class ContextTree : IDisposable
    {
        /// <summary>
        /// Set to 4 or 1 according to freeOnDispose, and copied from the parent by the sub-range
        /// constructor.
        /// </summary>
        private int type;
        internal IntPtr contextTreeHandle;
        internal int elementCount;
        internal int channels;
        /// <summary>
        /// Guards the release so HideAssistant runs at most once per instance, whether Dispose, the
        /// finalizer or both reach it.
        /// </summary>
        private bool contextTreeHandleReleased;

        /// <summary>
        /// Delegates with freeOnDispose set to true.
        /// </summary>
        internal ContextTree(int m00, int m01, int m10, int m11)
            : this(m00, m01, m10, m11, true) 
        {
        }

        internal ContextTree(int m00, int m01, int m10, int m11, bool freeOnDispose)
        {
            // Counts are end minus start: bounds (0, 0, 4, 3) give elementCount 4 and channels 3.
            this.elementCount = m10 - m00;
            this.channels = m11 - m01;

            if (freeOnDispose)
            {
                this.type = 4;
                this.contextTreeHandle = SymbolResolver.ResolveRegistry(m00, m01, m10, m11);
            }
            else
            {
                this.type = 1;
                this.contextTreeHandle = SymbolResolver.BuildWindow(m00, m01, m10, m11);
            }

            if (this.contextTreeHandle == IntPtr.Zero)
            {
                throw new OutOfMemoryException(ConditionInfo.ResolveXmlFile(381));
            }
        }

        internal ContextTree(IntPtr data, int channels, int elementCount, int elementStride, int channelStride, bool freeOnDispose)
        {
            // Here the counts are elementStride minus channels and channelStride minus
            // elementCount, using the parameters as passed.
            this.elementCount = elementStride - channels;
            this.channels = channelStride - elementCount;

            if (freeOnDispose)
            {
                this.type = 4;
                this.contextTreeHandle = SymbolResolver.ListEmulator(data, channels, elementCount, elementStride, channelStride);
            }
            else
            {
                this.type = 1;
                this.contextTreeHandle = SymbolResolver.BuildWindow(channels, elementCount, elementStride, channelStride);
            }

            if (this.contextTreeHandle == IntPtr.Zero)
            {
                throw new OutOfMemoryException(ConditionInfo.ResolveXmlFile(381));
            }
        }

        /// <summary>
        /// Reads the parent's handle and type, so the parent must not be null. Counts follow the
        /// same end-minus-start rule: startElement 2 and endElement 5 give 3.
        /// </summary>
        internal ContextTree(ContextTree parent, int startElement, int startChannel, int endElement, int endChannel)
        {
            this.type = parent.type;
            this.elementCount = endElement - startElement;
            this.channels = endChannel - startChannel;
            this.contextTreeHandle = SymbolResolver.ReduceResource(parent.contextTreeHandle, startElement, startChannel, endElement, endChannel);

            if (this.contextTreeHandle == IntPtr.Zero)
            {
                throw new OutOfMemoryException(ConditionInfo.ResolveXmlFile(381));
            }
        }

        /// <summary>
        /// The disposing flag does not change what is released.
        /// </summary>
        protected virtual void UnregisterDrive(bool disposing)
        {
            if (!this.contextTreeHandleReleased)
            {
                if (this.contextTreeHandle != IntPtr.Zero)
                {
                    SymbolResolver.HideAssistant(this.contextTreeHandle);
                }

                this.contextTreeHandleReleased = true;
            }
        }

        ~ContextTree()
        {
            this.UnregisterDrive(false);
        }

        public void Dispose()
        {
            this.UnregisterDrive(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Uses the counts stored at construction, whereas ShowToolbox takes them from the caller;
        /// both reach the same native call.
        /// </summary>
        internal void FindXmlFile(int inputOffset, int inputStride)
        {
            SymbolResolver.IncreaseProject(this.contextTreeHandle, inputOffset, inputStride, this.elementCount, this.channels);
        }

        internal void ShowToolbox(int outputOffset, int outputStride, int elementCount, int channels)
        {
            SymbolResolver.IncreaseProject(this.contextTreeHandle, outputOffset, outputStride, elementCount, channels);
        }

        internal void ExtractFunction(byte[] buffer)
        {
            SymbolResolver.DeleteServer(contextTreeHandle, buffer);
        }

        internal void OpenCondition(byte[] buffer)
        {
            SymbolResolver.ProcessTextFile(this.contextTreeHandle, buffer);
        }
    }
}
