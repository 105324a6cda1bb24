/*
 * Runs data through a PathList cipher in one or two steps. SplitClient handles bulk input,
 * UncheckTemplate drains whatever the cipher still holds, and AttachServer does both in that order
 * and joins the results. The constructor sets up the cipher with the direction, IV and key before
 * any of these are called.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
    internal class ActivityConverter
    {
        private PathList cipher;
        public ActivityConverter(bool forEncryption, byte[] key, byte[] iv)
        {
            this.cipher = new PathList();
            this.cipher.DisposeDialog(forEncryption, iv, key);
            // When encrypting, the IV is pushed through the cipher once and its output is dropped,
            // so the cipher's state already includes it before the first caller data.
            if (forEncryption) SplitClient(iv, 0, iv.Length);

        }

        internal byte[] SplitClient(byte[] input)
        {
            return SplitClient(input, 0, input.Length);
        }

        internal byte[] SplitClient(byte[] input, int offset, int length)
        {
            int outputLength = this.cipher.LoadDialog(length);
            byte[] output = null;

            // Output stays null when the cipher reports no bytes for this input length, and
            // callers must allow for that.
            if (outputLength > 0)
            {
                output = new byte[outputLength];
            }

            this.cipher.OpenAddin(input, offset, length, output, 0);

            return output;
        }

        internal byte[] UncheckTemplate()
        {
            byte[] buffer = new byte[cipher.BatchBuildAction(0)];

            int written = 0;
            written = this.cipher.EnableForm(buffer, 0);

            // The cipher may write fewer bytes than the size it reported, so the result is cut to
            // the count actually written.
            if (written != buffer.Length)
            {
                byte[] trimmed = new byte[written];

                Array.Copy(buffer, 0, trimmed, 0, written);

                return trimmed;
            }

            return buffer;
        }

        internal byte[] AttachServer(byte[] input)
        {
            using (var memoryStream = new MemoryStream())
            {
                byte[] processed = SplitClient(input, 0, input.Length);

                if (processed != null && processed.Length > 0)
                {
                    memoryStream.Write(processed, 0, processed.Length);
                }

                byte[] final = UncheckTemplate();

                memoryStream.Write(final, 0, final.Length);

                return memoryStream.ToArray();
            }
        }
    }
}
