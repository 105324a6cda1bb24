/*
 * Turns a stream made of a header and a payload into a byte array, optionally DES-decrypting the
 * payload and then Deflate-decompressing it. ResolveMenu does the work: it skips three header
 * bytes, reads one flag byte and inverts it, then applies each stage whose bit is set. Stage
 * output goes into two shared static MemoryStreams, so EnableNetwork runs ResolveMenu under a lock
 * on a static object. HideGroup calls ResolveMenu directly when the locked call throws
 * HostProtectionException.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Mivoza.Graphics.Win.Skia {
    internal class ActionDictionary {
        /// <summary>
        /// Lock object that serializes use of the shared buffers nextLog and childGenerator.
        /// </summary>
        private static readonly object nodeDisposed;
        private static readonly byte variableCount;
        private static readonly int rootVariable = Int32.MaxValue, lockEnabled = Int32.MinValue;
        /// <summary>
        /// Shared buffer for decrypted bytes, rewound to position 0 before each decryption.
        /// </summary>
        private static readonly MemoryStream nextLog;
        /// <summary>
        /// Shared buffer for decompressed bytes, rewound to position 0 before each decompression.
        /// </summary>
        private static readonly MemoryStream childGenerator;

        static ActionDictionary() {
            nextLog = new MemoryStream(0);
            childGenerator = new MemoryStream(0);
            nodeDisposed = new Object();
        }

        /// <summary>
        /// Returns the simple name, which is the text of FullName before the first comma; for
        /// example "Lib, Version=..." gives "Lib".
        /// </summary>
        private static String HideTreeNode(Assembly nodeDisposed) {
            string rootVariable = nodeDisposed.FullName;
            var rootInvalid = rootVariable.IndexOf(',');
            if (rootInvalid >= 0) {
                rootVariable = rootVariable.Substring(0, rootInvalid);
            }

            return rootVariable;
        }

        /// <summary>
        /// Returns the assembly's 8-byte public key token, or null when FullName has no token, the
        /// token is "null", or parsing throws. BitConverter gives little-endian bytes, so the
        /// reverse puts them in written order; for example, "0011223344556677" yields 00 11 22 33
        /// 44 55 66 77.
        /// </summary>
        private static byte[] DisconnectSolution(Assembly nodeDisposed) {
            try {
                string rootVariable = nodeDisposed.FullName;
                var rootInvalid = rootVariable.IndexOf("PublicKeyToken=");
                if (rootInvalid < 0) {
                    rootInvalid = rootVariable.IndexOf("publickeytoken=");
                }

                if (rootInvalid < 0) {
                    return null;
                }
                // Skips the 15 characters of "PublicKeyToken=" to reach the hex digits.
                rootInvalid += 15;
                if (rootVariable[rootInvalid] == 'n' || rootVariable[rootInvalid] == 'N') {
                    return null;
                }
                string activityStack = rootVariable.Substring(rootInvalid, 16);
                long full = Int64.Parse(activityStack, System.Globalization.NumberStyles.HexNumber);
                byte[] internalSignal = BitConverter.GetBytes(full);
                System.Array.Reverse(internalSignal);
                return internalSignal;
            } catch {
            }

            return null;
        }

        internal static byte[] EnableNetwork(Stream nodeDisposed) {
            byte[] rootVariable;
            lock (ActionDictionary.nodeDisposed) {
                rootVariable = ResolveMenu(97, nodeDisposed);
            }

            return rootVariable;
        }

        /// <summary>
        /// Falls back to the unlocked call if taking the lock path raises HostProtectionException.
        /// </summary>
        internal static byte[] HideGroup(long nodeDisposed, Stream rootVariable) {
            try {
                return EnableNetwork(rootVariable);
            } catch (System.Security.HostProtectionException) {
                return ResolveMenu(97, rootVariable);
            }
        }

        internal static byte[] ResolveMenu(long nodeDisposed, Stream rootVariable) {
            Stream rootInvalid = rootVariable;
            MemoryStream limitedPosition = null;
            int caller;
            // Discards the first three header bytes.
            for (caller = 1; caller < 4; caller++) {
                var frame = rootVariable.ReadByte();
            }
            // The flag byte is inverted, so a stage runs when its bit is cleared in the stream.
            ushort activityStack = (ushort)rootVariable.ReadByte();
            activityStack = (ushort)~activityStack;
            // Bit 0x02 enables DES decryption; the IV and then the key are the next 8 bytes each.
            if ((activityStack & 0x0002) != 0) {
                var full = new DESCryptoServiceProvider();

                Byte[] internalSignal = new Byte[8];
                var weakTable = rootVariable.Read(internalSignal, 0, 8);
                full.IV = internalSignal;

                Byte[] strongTable = new Byte[8];
                var safeList = rootVariable.Read(strongTable, 0, 8);
                var currentDepth = true;
                foreach (var currentNode in strongTable) {
                    if (currentNode != 0) {
                        currentDepth = false;
                        break;
                    }
                }
                // An all-zero stored key means the key is this assembly's public key token.
                if (currentDepth) {
                    strongTable = DisconnectSolution(Assembly.GetExecutingAssembly());
                }
                full.Key = strongTable;
                if (ActionDictionary.nextLog == null) {
                    if (ActionDictionary.rootVariable == Int32.MaxValue) {
                        ActionDictionary.nextLog.Capacity = (Int32)rootVariable.Length;
                    } else {
                        ActionDictionary.nextLog.Capacity = ActionDictionary.rootVariable;
                    }
                }
                ActionDictionary.nextLog.Position = 0;

                var fallbackList = full.CreateDecryptor();
                var loaderLock = fallbackList.InputBlockSize;
                var trace = fallbackList.OutputBlockSize;

                byte[] trackNodeCount = new byte[fallbackList.OutputBlockSize];
                byte[] valuesForKeysCount = new byte[fallbackList.InputBlockSize];
                // The loop decrypts whole blocks only while more than one block of input remains,
                // which leaves the last bytes for TransformFinalBlock to strip padding. For
                // example, with DES's 8-byte blocks and 24 bytes after the header, two blocks go
                // through the loop and the last 8 bytes go to the final call.
                var topic = (int)rootVariable.Position;
                while (topic + loaderLock < rootVariable.Length) {
                    rootVariable.Read(valuesForKeysCount, 0, loaderLock);
                    var errorCode = fallbackList.TransformBlock(valuesForKeysCount, 0, loaderLock, trackNodeCount, 0);
                    ActionDictionary.nextLog.Write(trackNodeCount, 0, errorCode);
                    topic += loaderLock;
                }

                rootVariable.Read(valuesForKeysCount, 0, (int)(rootVariable.Length - topic));
                byte[] parameter = fallbackList.TransformFinalBlock(valuesForKeysCount, 0, (Int32)(rootVariable.Length - topic));
                ActionDictionary.nextLog.Write(parameter, 0, parameter.Length);

                rootInvalid = ActionDictionary.nextLog;
                rootInvalid.Position = 0;
                limitedPosition = nextLog;
            }
            // At this point the stream is either the decrypted buffer at position 0 or the input
            // stream just past the header.
            var configureWebForm = rootInvalid;
            // Bit 0x08 enables raw Deflate decompression of the current stream.
            if ((activityStack & 0x0008) != 0) {
                if (ActionDictionary.childGenerator == null) {
                    if (ActionDictionary.lockEnabled == Int32.MinValue) {
                        ActionDictionary.childGenerator.Capacity = (Int32)configureWebForm.Length * 2;
                    } else {
                        ActionDictionary.childGenerator.Capacity = ActionDictionary.lockEnabled;
                    }
                }
                ActionDictionary.childGenerator.Position = 0;

                DeflateStream paramsList = new DeflateStream(configureWebForm, CompressionMode.Decompress);

                // Reads in 1000-byte chunks and stops after the first read that returns fewer than
                // 1000 bytes.
                int position = 1000;
                byte[] includeVar = new byte[position];
                int limitPropName;
                do {
                    limitPropName = paramsList.Read(includeVar, 0, position);
                    if (limitPropName > 0) {
                        childGenerator.Write(includeVar, 0, limitPropName);
                    }
                } while (limitPropName >= position);

                limitedPosition = ActionDictionary.childGenerator;
            }
            // With neither stage enabled, the rest of the input after the header is returned
            // unchanged.
            if (limitedPosition != null) {
                return limitedPosition.ToArray();
            } else {
                Byte[] selector = new Byte[rootVariable.Length - rootVariable.Position];
                var cancellationToken = rootVariable.Read(selector, 0, selector.Length);
                return selector;
            }
        }
    }
}
