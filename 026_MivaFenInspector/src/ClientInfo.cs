using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Image backed by one flat array. Storage and format are owned by an inner userData object,
    /// which is either a StreamSet or a DialogInfo depending on the element type. pixelData caches
    /// that object's array and must be refreshed whenever the storage is replaced.
    /// </summary>
    public class ClientInfo<T0> : SymbolStack where T0 : struct
    {
        private object pixelData;

        public ClientInfo(int width, int height) : this(AssemblyTypePageScope.ToggleSolution(25104), AssemblyTypePageScope.ToggleSolution(25108), width, height)
        {
        }

        public ClientInfo() : this(AssemblyTypePageScope.ToggleSolution(25112), AssemblyTypePageScope.ToggleSolution(25116), AssemblyTypePageScope.ToggleSolution(25120), AssemblyTypePageScope.ToggleSolution(25124))
        {
        }

        internal ClientInfo(int x, int y, int width, int height) : this((T0[])null, x, y, width, height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ClientInfo(T0[] pixels, int x, int y, int width, int height)
        {
            wrapperAvailable = AssemblyTypePageScope.ToggleSolution(25128) != 0;
            // For byte pixels the supplied array is ignored and StreamSet allocates its own
            // storage. Only the int path passes pixels through.
            if (typeof(T0) == typeof(byte)) {
                userData = new StreamSet(x, y, width, height);
                this.pixelData = (userData as StreamSet).PublishFile;
            }
            else if (typeof(T0) == typeof(int)) {
                int[] intPixels = pixels as int[];
                userData = new DialogInfo(intPixels, x, y, width, height);
                this.pixelData = (userData as DialogInfo).PublishFile;
            }
            else {
                // Element types other than byte and int are rejected at construction, so later
                // typeof checks need no third branch.
                throw new ArgumentOutOfRangeException(VectorTypePageScope.PrintDrive(28114));
            }
            // Format fields are taken from the inner object after it is built, so this class and
            // its storage stay consistent.
            lastUri = userData.AllocateSolution;
            pathCollection = userData.PrintImage;
            cancelPosition = width;
            managerSet = height;
        }

        public T0[] PublishFile {
            get {
                return pixelData as T0[];
            }
        }

        internal override bool ClearControl {
            get {
                return userData.ClearControl;
            }
            set {
                userData.ClearControl = value;
            }
        }

        /// <summary>
        /// Size fields are updated before resizing, and pixelData is fetched again afterwards.
        /// Without that refresh, PublishFile would keep returning the old array.
        /// </summary>
        internal override void Disable(int x, int y, int width, int height)
        {
            cancelPosition = width;
            managerSet = height;
            userData.Disable(x, y, width, height);
            if (typeof(T0) == typeof(byte)) {
                this.pixelData = (userData as StreamSet).PublishFile;
            }
            else if (typeof(T0) == typeof(int)) {
                this.pixelData = (userData as DialogInfo).PublishFile;
            }
        }

        internal override MethodSettings HideMenu()
        {
            return userData.HideMenu();
        }

        internal override bool OpenVector(int width, int height)
        {
            return userData.OpenVector(width, height);
        }

        /// <summary>
        /// Streams rows from the flat array using stride width*k. The order of bytes within each
        /// pixel is reversed relative to the jagged class: here byte pixels get a pair swap and int
        /// pixels a four-byte rotation. Unlike that class, it records no offsets or lengths.
        /// </summary>
        internal override void DisconnectMethod(Stream stream, int[] offsets, int[] lengths)
        {
            int width = userDataAvailable.OrderVector;
            int height = userDataAvailable.DisposeView;
            int rowLength = width * AssemblyTypePageScope.ToggleSolution(24976);
            byte[] buffer = new byte[rowLength];
            byte[] bytePixels;
            int line, index;
            byte temp;
            if (typeof(T0) == typeof(byte)) {
                bytePixels = PublishFile as byte[];
                line = AssemblyTypePageScope.ToggleSolution(24980);
                for (; line < height; line += AssemblyTypePageScope.ToggleSolution(25008))
                {
                    // The row start is line*rowLength, so the flat array must hold height full
                    // rows.
                    System.Buffer.BlockCopy(bytePixels, line * rowLength, buffer, AssemblyTypePageScope.ToggleSolution(24984), rowLength);
                    index = AssemblyTypePageScope.ToggleSolution(24988);
                    for (; index < buffer.Length; index += AssemblyTypePageScope.ToggleSolution(25000))
                    {
                        temp = buffer[index + AssemblyTypePageScope.ToggleSolution(24992)];
                        buffer[index + AssemblyTypePageScope.ToggleSolution(24996)] = buffer[index];
                        buffer[index] = temp;
                    }
                    stream.Write(buffer, AssemblyTypePageScope.ToggleSolution(25004), rowLength);
                }
            }
            else {
                int[] intPixels = PublishFile as int[];
                for (int intLine = AssemblyTypePageScope.ToggleSolution(25012); intLine < height; intLine += AssemblyTypePageScope.ToggleSolution(25056))
                {
                    System.Buffer.BlockCopy(intPixels, intLine * rowLength, buffer, AssemblyTypePageScope.ToggleSolution(25016), rowLength);
                    for (int pos = AssemblyTypePageScope.ToggleSolution(25020); pos < buffer.Length; pos += AssemblyTypePageScope.ToggleSolution(25048))
                    {
                        temp = buffer[pos];
                        buffer[pos] = buffer[pos + AssemblyTypePageScope.ToggleSolution(25024)];
                        buffer[pos + AssemblyTypePageScope.ToggleSolution(25028)] = buffer[pos + AssemblyTypePageScope.ToggleSolution(25032)];
                        buffer[pos + AssemblyTypePageScope.ToggleSolution(25036)] = buffer[pos + AssemblyTypePageScope.ToggleSolution(25040)];
                        buffer[pos + AssemblyTypePageScope.ToggleSolution(25044)] = temp;
                    }
                    stream.Write(buffer, AssemblyTypePageScope.ToggleSolution(25052), rowLength);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void EditImage(int row, byte[] buffer, int offset, int count)
        {
            int rowLength = userDataAvailable.OrderVector * AssemblyTypePageScope.ToggleSolution(25060);
            byte[] bytePixels;
            int index;
            byte temp;
            if (typeof(T0) == typeof(byte)) {
                bytePixels = PublishFile as byte[];
                System.Buffer.BlockCopy(bytePixels, row * rowLength, buffer, offset, rowLength);
                index = offset;
                for (; index < rowLength + offset; index += AssemblyTypePageScope.ToggleSolution(25072))
                {
                    temp = buffer[index + AssemblyTypePageScope.ToggleSolution(25064)];
                    buffer[index + AssemblyTypePageScope.ToggleSolution(25068)] = buffer[index];
                    buffer[index] = temp;
                }
            }
            else {
                int[] intPixels = PublishFile as int[];
                System.Buffer.BlockCopy(intPixels, row * rowLength, buffer, offset, rowLength);
                for (int pos = offset; pos < rowLength + offset; pos += AssemblyTypePageScope.ToggleSolution(25100))
                {
                    temp = buffer[pos];
                    buffer[pos] = buffer[pos + AssemblyTypePageScope.ToggleSolution(25076)];
                    buffer[pos + AssemblyTypePageScope.ToggleSolution(25080)] = buffer[pos + AssemblyTypePageScope.ToggleSolution(25084)];
                    buffer[pos + AssemblyTypePageScope.ToggleSolution(25088)] = buffer[pos + AssemblyTypePageScope.ToggleSolution(25092)];
                    buffer[pos + AssemblyTypePageScope.ToggleSolution(25096)] = temp;
                }
            }
        }
    }
}
