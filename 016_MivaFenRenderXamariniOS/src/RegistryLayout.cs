/*
 * Holds three 16-bit values, set together by the constructor and then read or replaced one at a
 * time through properties, with no checks.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class RegistryLayout
    {
        private ushort uriCount;
        private ushort pathToken;
        private ushort filterLength;
        
        internal RegistryLayout(ushort uriCount, ushort pathToken, ushort filterLength)
        {
            this.uriCount = uriCount;
            this.pathToken = pathToken;
            this.filterLength = filterLength;
        }
        
        /// <summary>
        /// Exposes uriCount, the constructor's first argument.
        /// </summary>
        internal ushort UpdateWindow {
            get { return uriCount; }
            set { uriCount = value; }
        }
        
        /// <summary>
        /// Exposes pathToken, the second argument.
        /// </summary>
        internal ushort RebuildBitmap {
            get { return pathToken; }
            set { pathToken = value; }
        }
        
        /// <summary>
        /// Exposes filterLength, the third argument.
        /// </summary>
        internal ushort SplitServer {
            get { return filterLength; }
            set { filterLength = value; }
        }
    }
}
