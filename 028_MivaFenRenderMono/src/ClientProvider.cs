/*
 * Holds three unsigned 16-bit values that the constructor sets together; each can then be read or
 * replaced through its own property, and no property checks or changes the value it is given.
 */
using System;

namespace MivaFen.Render.Mono
{
    internal class ClientProvider
    {
        private UInt16 dataEnabled;
        private UInt16 wrapperDisposed;
        private UInt16 wrapperHandle;

        /// <summary>
        /// The arguments go, in order, to the properties BatchBuildStub, BuildView and
        /// AllocateProcess.
        /// </summary>
        internal ClientProvider(UInt16 dataEnabled, UInt16 wrapperDisposed, UInt16 wrapperHandle)
        {
            this.dataEnabled = dataEnabled;
            this.wrapperDisposed = wrapperDisposed;
            this.wrapperHandle = wrapperHandle;
        }

        internal UInt16 BatchBuildStub {
            get {
                return dataEnabled;
            }
            set {
                dataEnabled = value;
            }
        }

        internal UInt16 BuildView {
            get {
                return wrapperDisposed;
            }
            set {
                wrapperDisposed = value;
            }
        }

        internal UInt16 AllocateProcess {
            get {
                return wrapperHandle;
            }
            set {
                wrapperHandle = value;
            }
        }
    }
}
