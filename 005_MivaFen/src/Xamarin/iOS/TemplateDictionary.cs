/*
 * Implements a single-byte text encoding from a 256-entry byte table and a character string read
 * side by side, where the character at position i stands for byte propStoreHandle[i]. Encoding
 * finds a character in the string and takes the byte at the same position; decoding finds a byte
 * in the table and takes the character at that position. EnableAction swaps the character for one
 * byte.
 */
using System;
using System.Runtime.CompilerServices;
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.iOS {
	///<exclude/>
	///
    internal class TemplateDictionary : PdfEncoding {
		protected string previousGenerator;
		protected byte[] propStoreHandle;
		
		internal TemplateDictionary() {
			propStoreHandle = new byte[256];
		}

        internal override void EnableAction(int sessionCount, string activePath) {
            // Searches the byte table for the code; a code not in the table leaves the string
            // unchanged.
            int a = Array.IndexOf(propStoreHandle, (byte)sessionCount);
            if (a != -1) {
                string b = previousGenerator.Substring(0, a);
                string c = previousGenerator.Substring(a + 1);
                previousGenerator = b + activePath + c;
            }
        }

        internal override int NavigateAction(char sessionCount) {
            // Returns the first position holding the character, or -1 when it is absent.
            return previousGenerator.IndexOf(sessionCount);
        }

        internal override char[] ResolveReference(int sessionCount) {
            int a = Array.IndexOf(propStoreHandle, (byte)sessionCount);
            return new char[] { previousGenerator[a] };
        }

        internal override byte[] DetachQueue(string sessionCount) {
            if (sessionCount == null) {
                return null;
            }
            byte[] a = new byte[sessionCount.Length];
            for (int b = 0; b < sessionCount.Length; b++) {
                int c = previousGenerator.IndexOf(sessionCount[b]);
                if (c >= 0) {
                    a[b] = propStoreHandle[c];
                } else {
                    // Characters missing from the string fall back to their own code when it fits
                    // in a byte, and to 32 otherwise: a code of 200 becomes 200, while 300 becomes
                    // 32.
                    if (sessionCount[b] > 255) {
                        a[b] = 32;
                    } else {
                        a[b] = (byte)sessionCount[b];
                    }
                }
            }
            return a;
        }

        internal override int DetachQueue(string sessionCount, byte[] activePath, int filterInitialized) {
            if (string.IsNullOrEmpty(sessionCount)) {
                return 0;
            }
            // Returns the number of characters converted; null or empty input writes nothing and
            // returns 0.
            int a = Math.Min(sessionCount.Length, activePath.Length);
            for (int b = 0; b < a; b++) {
                int c = previousGenerator.IndexOf(sessionCount[b]);
                if (c >= 0) {
                    activePath[filterInitialized + b] = propStoreHandle[c];
                } else {

                    if (sessionCount[b] > 255) {
                        activePath[filterInitialized + b] = 32;
                    } else {
                        activePath[filterInitialized + b] = (byte)sessionCount[b];
                    }
                }
            }
            return a;
        }

        internal override string SplitLine(byte[] sessionCount, int activePath, int filterInitialized) {
            if (sessionCount == null) {
                return null;
            }
            char[] a = new char[filterInitialized];
            // Decodes filterInitialized bytes starting at index activePath, each one through the
            // byte table.
            for (int b = activePath; b < activePath + filterInitialized; b++) {
                int c = Array.IndexOf(propStoreHandle, sessionCount[b]);
                a[b - activePath] = previousGenerator[c];
            }
            return new string(a);
        }

        /// <summary>
        /// True when every character appears in the string; null and empty input also give true.
        /// </summary>
        internal override bool ShowBitmap(string sessionCount) {
            if (sessionCount != null) {
                for (int a = 0; a < sessionCount.Length; a++) {
                    if (previousGenerator.IndexOf(sessionCount[a]) == -1) {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
