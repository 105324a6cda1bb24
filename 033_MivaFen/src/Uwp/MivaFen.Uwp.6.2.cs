/*
 * Wraps one ImageProvider that the constructor creates and sets up, then uses it to turn byte
 * arrays into output. LoadDrive sizes its result with FreeQueue and fills it with CopyImage.
 * IncreaseFunction collects the remaining bytes through NavigateEditor and CheckEmulator.
 * DisconnectProject joins the two results, with the LoadDrive output first.
 */
using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Security.Cryptography;

namespace MivaFen.Uwp {
    internal class PackageScope {
        private ImageProvider activeCategory;
        public PackageScope(bool activeCategory, byte[] nextLine, byte[] manager) {
            this.activeCategory = new ImageProvider();
            // The provider receives the flag, then manager, then nextLine, which is the reverse of
            // the constructor's byte array order.
            this.activeCategory.DeleteNetwork(activeCategory, manager, nextLine);
            if (activeCategory) {
                LoadDrive(manager, 0, manager.Length);
            }
        }
        internal byte[] LoadDrive(byte[] activeCategory) {
            return LoadDrive(activeCategory, 0, activeCategory.Length);
        }
        internal byte[] LoadDrive(byte[] activeCategory, int nextLine, int manager) {
            int outputSize = this.activeCategory.FreeQueue(manager);
            byte[] output = null;
            // A size of zero or less leaves output null, so CopyImage gets a null target and
            // callers can receive null.
            if (outputSize > 0) {
                output = new byte[outputSize];
            } else {
                outputSize = 0;
            }
            int written = this.activeCategory.CopyImage(activeCategory, nextLine, manager, output, 0);

            return output;
        }
        internal byte[] IncreaseFunction() {
            byte[] buffer = new byte[activeCategory.NavigateEditor(0)];
            int length = 0;
            length = activeCategory.CheckEmulator(buffer, 0);
            // CheckEmulator may report fewer bytes than NavigateEditor(0) allocated; with 16
            // allocated and 10 written, a 10-byte copy is returned.
            if (length != buffer.Length) {
                byte[] trimmed = new byte[length];
                Array.Copy(buffer, 0, trimmed, 0, length);
                return trimmed;
            }
            return buffer;
        }
        internal byte[] DisconnectProject(byte[] activeCategory) {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream()) {
                byte[] head = LoadDrive(activeCategory, 0, activeCategory.Length);
                // head is null whenever FreeQueue reported no output for this input.
                if (head != null) {
                    if (head.Length > 0) {
                        stream.Write(head, 0, head.Length);
                    }
                }
                byte[] tail = IncreaseFunction();
                stream.Write(tail, 0, tail.Length);
                return stream.ToArray();
            }
        }
    }
}
