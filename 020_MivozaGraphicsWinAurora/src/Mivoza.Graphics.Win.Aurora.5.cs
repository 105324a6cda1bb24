/*
 * Turns a rendering path into parallel arrays of one-letter operators and coordinates for an
 * action queue. It also unpacks a byte payload from a stream by DES-decrypting and then
 * deflate-decompressing it, as flags in a short header ask. Finally it exposes platform flags. The
 * path converter and the unpacker share no state. The unpacker reuses two static memory streams
 * between calls, and ShowReference wraps that work in a lock on a shared object. The platform
 * flags are set once in a static constructor, and only the 64-bit flag depends on the running
 * process.
 */
namespace Mivoza.Graphics.Win.Aurora {
    internal class ProcessService {
        public ProcessService() {
        }
        /// <summary>
        /// Walks OperatorsCount operator codes from OperatorsStart and copies each operator's
        /// coordinates in order, starting at PointsStart. Codes 0 to 5 become m, l, c, v, y and h,
        /// taking 2, 2, 6, 4, 4 and 0 doubles. For example, codes [0,1,5] over points [x0,y0,x1,y1]
        /// give "mlh" and all four doubles. An unknown code writes nothing, which leaves zero bytes
        /// at the end of operators.
        /// </summary>
        internal static void SearchAction(MivaFen.Rendering.Core.GraphicPath path, ActionQueue writer) {
            byte[] operators = new byte[path.OperatorsCount];
            int operatorIndex = 0;
            // Sized to PointsCount, so the point range must hold exactly the coordinates its
            // operators consume.
            double[] points = new double[path.PointsCount];
            int pointIndex = 0;
            int sourcePoint = path.PointsStart;
            int sourceOperator = path.OperatorsStart;
            while (sourceOperator < (path.OperatorsStart + path.OperatorsCount)) {
                switch (path.Operators[sourceOperator]) {
                    case 0:
                        operators[operatorIndex++] = (byte)'m';
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        break;
                    case 1:
                        operators[operatorIndex++] = (byte)'l';
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        break;
                    // A cubic segment takes three coordinate pairs, the two control points and
                    // then the end point.
                    case 2:
                        operators[operatorIndex++] = (byte)'c';
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        break;
                    // The v and y forms take two coordinate pairs each, one fewer than c.
                    case 3:
                        operators[operatorIndex++] = (byte)'v';
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        break;
                    case 4:
                        operators[operatorIndex++] = (byte)'y';
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        break;
                    // Closing the subpath consumes no coordinates.
                    case 5:
                        operators[operatorIndex++] = (byte)'h';
                        break;
                }
                sourceOperator++;
            }
            // Both arrays go to the writer together; an operator at index i uses the next unread
            // coordinates in points.
            writer.SplitContext(operators, points);
        }
    }
}
namespace Mivoza.Graphics.Win.Aurora {
    using System;
    using System.Reflection;
    using System.IO;
    using System.Security.Cryptography;
    using System.IO.Compression;
    using System.Globalization;


    internal class ConditionResolver {

        /// <summary>
        /// Lock object that ShowReference holds while the shared static buffers are in use.
        /// </summary>
        private static readonly object syncRoot;
        private static readonly int decryptCapacity;
        private static readonly int inflateCapacity;
        /// <summary>
        /// MaxValue and MinValue act as markers for "no fixed capacity": decrypt sizing then
        /// follows the source length, and inflate sizing follows twice the working stream's length.
        /// </summary>
        static ConditionResolver() {
            decryptCapacity = System.Int32.MaxValue;
            inflateCapacity = -System.Int32.MaxValue - 1;
            decryptBuffer = new System.IO.MemoryStream(0);
            inflateBuffer = new System.IO.MemoryStream(0);
            syncRoot = new object();
        }

        public ConditionResolver() {
        }
        /// <summary>
        /// The field initializers run before the static constructor body, so these fields end up
        /// holding the empty MemoryStream instances created there.
        /// </summary>
        private static readonly System.IO.MemoryStream decryptBuffer = null;
        private static readonly System.IO.MemoryStream inflateBuffer = null;
        private static string BuildPage(System.Reflection.Assembly assembly) {
            string assemblyFullName = assembly.FullName;
            int index = assemblyFullName.IndexOf(',');
            if (index >= 0) {
                assemblyFullName = assemblyFullName.Substring(0, index);
            }
            return assemblyFullName;
        }
        /// <summary>
        /// Finds the public key token in the assembly's full name, matching either letter case, and
        /// moves 15 characters past the marker. It returns null when the token starts with n or N.
        /// Otherwise it parses 16 hex digits as an Int64 and reverses the bytes, so on a
        /// little-endian host "0123456789abcdef" becomes 01 23 45 67 89 AB CD EF. Any exception,
        /// such as a short name, also yields null.
        /// </summary>
        private static byte[] SplitContext(System.Reflection.Assembly assembly) {
            try {
                string assemblyFullName = assembly.FullName;
                int index = assemblyFullName.IndexOf("PublicKeyToken=");
                if (index < 0) {
                    index = assemblyFullName.IndexOf("publickeytoken=");
                }
                if (index < 0) {
                    return null;
                }
                index += 15;
                if (assemblyFullName[index] == 'n' || assemblyFullName[index] == 'N') {
                    return null;
                }
                string publicKeyToken = assemblyFullName.Substring(index, 16);
                System.Int64 id = System.Int64.Parse(publicKeyToken, System.Globalization.NumberStyles.HexNumber);
                byte[] bID = System.BitConverter.GetBytes(id);
                System.Array.Reverse(bID);
                return bID;
            }
            catch {
            }
            return null;
        }
        private static readonly byte reserved;
        /// <summary>
        /// ExtractContext reuses the static decrypt and inflate buffers, so concurrent calls
        /// through here are serialized by syncRoot.
        /// </summary>
        internal static byte[] ShowReference(System.IO.Stream stream) {
            byte[] result;
            lock (ConditionResolver.syncRoot) {
                result = ExtractContext(97L, stream);
            }
            return result;
        }
        /// <summary>
        /// If taking the lock raises HostProtectionException, the work runs again without the lock.
        /// </summary>
        internal static byte[] ClearAssembly(System.Int64 token, System.IO.Stream stream) {
            try {
                return ShowReference(stream);
            }
            catch (System.Security.HostProtectionException) {
                return ExtractContext(97L, stream);
            }
        }
        /// <summary>
        /// Reads and discards three header bytes, then reads a flag byte and complements it. For
        /// example, 0xF5 complements to 0xFF0A, where bit 0x02 asks for DES decryption and bit 0x08
        /// asks for deflate. At end of stream ReadByte returns -1, which complements to zero, so no
        /// steps run.
        /// </summary>
        internal static byte[] ExtractContext(System.Int64 token, System.IO.Stream source) {
            System.IO.Stream workStream = source;
            System.IO.MemoryStream resultStream = null;
            for (int i = 1; i < 4; i++) {
                int b = source.ReadByte();
            }
            ushort protectionOperations = (ushort)source.ReadByte();
            protectionOperations = (ushort)~protectionOperations;
            if ((protectionOperations & 0x02) != 0) {
                // The header continues with an 8-byte IV and an 8-byte key. When every key byte is
                // zero, the key comes from the executing assembly's public key token instead.
                DESCryptoServiceProvider desProvider = new System.Security.Cryptography.DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                int readLength = source.Read(iv, 0, 8);
                desProvider.IV = iv;
                byte[] key = new byte[8];
                readLength = source.Read(key, 0, 8);
                bool isKeyEmpty = true;
                foreach (byte b in key) {
                    if (b != 0) {
                        isKeyEmpty = false;
                        break;
                    }
                }
                if (isKeyEmpty) {
                    key = SplitContext(System.Reflection.Assembly.GetExecutingAssembly());
                }
                desProvider.Key = key;
                if (decryptBuffer == null) {
                    if (ConditionResolver.decryptCapacity == System.Int32.MaxValue) {
                        decryptBuffer.Capacity = (int)source.Length;
                    }
                    else {
                        decryptBuffer.Capacity = ConditionResolver.decryptCapacity;
                    }
                }
                // Clears the shared buffer so bytes from an earlier call cannot trail this result.
                decryptBuffer.Position = 0;
                decryptBuffer.SetLength(0);
                using (ICryptoTransform cryptoTransform = desProvider.CreateDecryptor()) {
                    System.Int32 inputBlockSize = cryptoTransform.InputBlockSize;
                    System.Int32 outputBlockSize = cryptoTransform.OutputBlockSize;
                    byte[] decryptedBuffer = new byte[cryptoTransform.OutputBlockSize];
                    byte[] tempBuffer = new byte[cryptoTransform.InputBlockSize];
                    var position = (int)source.Position;
                    int tempReadLength;
                    // Decrypts whole blocks only while more than one block remains, leaving the
                    // last block to TransformFinalBlock so padding is stripped. With data starting
                    // at 20 and length 44, blocks at 20 and 28 go through here and the final 8
                    // bytes from 36 go to TransformFinalBlock.
                    while (position + inputBlockSize < source.Length) {
                        var rdLength = source.Read(tempBuffer, 0, inputBlockSize);
                        tempReadLength = cryptoTransform.TransformBlock(tempBuffer, 0, inputBlockSize, decryptedBuffer, 0);
                        decryptBuffer.Write(decryptedBuffer, 0, tempReadLength);
                        position += inputBlockSize;
                    }
                    var remainingLength = source.Read(tempBuffer, 0, (int)(source.Length - position));
                    byte[] finalDecryptedBuffer = cryptoTransform.TransformFinalBlock(tempBuffer, 0, (int)(source.Length - position));
                    decryptBuffer.Write(finalDecryptedBuffer, 0, finalDecryptedBuffer.Length);
                    // The decrypted bytes become the input for the inflate step, rewound to their
                    // start.
                    workStream = decryptBuffer;
                    workStream.Position = 0;
                    resultStream = decryptBuffer;
                }
            }
            // Inflates from workStream, which is the decrypted buffer when DES ran, or else the
            // source at its current position.
            if ((protectionOperations & 0x08) != 0) {
                if (inflateBuffer == null) {
                    if (inflateCapacity == -System.Int32.MaxValue - 1) {
                        inflateBuffer.Capacity = (int)workStream.Length * 2;
                    }
                    else {
                        inflateBuffer.Capacity = inflateCapacity;
                    }
                }
                inflateBuffer.Position = 0;
                inflateBuffer.SetLength(0);
                System.IO.Compression.DeflateStream compression = new DeflateStream(workStream, CompressionMode.Decompress);
                int bytesRead;
                int blockSize = 1000;
                byte[] buffer = new byte[blockSize];
                // Reads 1000-byte chunks until Read returns zero and appends each one to the
                // shared buffer.
                do {
                    bytesRead = compression.Read(buffer, 0, blockSize);
                    if (bytesRead > 0) {
                        inflateBuffer.Write(buffer, 0, bytesRead);
                    }
                }
                while (bytesRead > 0);
                resultStream = inflateBuffer;
            }
            // ToArray copies the shared buffer, so the caller's array survives the next call's
            // reuse; with no flags set, the unread rest of the source is returned as is.
            if (resultStream != null) {
                return resultStream.ToArray();
            }
            else {
                byte[] result = new byte[source.Length - source.Position];
                source.Read(result, 0, result.Length);
                return result;
            }
        }
    }
}
namespace Mivoza.Graphics.Win.Aurora {
    using System;



    /// <summary>
    /// Reports fixed platform flags: Windows only, not Unix, Mac, Linux or ARM.
    /// </summary>
    internal static class BuilderLayout {

        internal static bool IsUnix {
            get { return isUnix; }
        }
        internal static bool IsWindows {
            get { return isWindows; }
        }
        internal static bool IsMac {
            get { return isMac; }
        }
        internal static bool IsLinux {
            get { return isLinux; }
        }
        internal static bool IsArm {
            get { return isArm; }
        }
        internal static bool Is64Bit {
            get { return is64Bit; }
        }

        private static readonly bool isUnix;
        private static readonly bool isWindows;
        private static readonly bool isMac;
        private static readonly bool isLinux;
        private static readonly bool isArm;
        private static readonly bool is64Bit;
        /// <summary>
        /// Only is64Bit is measured; IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one.
        /// </summary>
        static BuilderLayout() {
            isUnix = false;
            isWindows = true;
            isMac = false;
            isLinux = false;
            isArm = false;
            is64Bit = IntPtr.Size == 8;
        }
    }
}
