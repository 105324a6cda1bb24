/*
 * Drives one AssemblySite instance, configured once in the constructor, over byte arrays.
 * ProcessBytes sizes an output array from SplitBookmark and fills it through BatchBuildTreeNode.
 * Finish sizes a last array from BuildPage and trims it to the count that UpdateOptions returns.
 * Process joins one ProcessBytes call and Finish into a single array.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
    internal class CipherProcessor
    {
        private AssemblySite _cipher;
        public CipherProcessor(bool encrypt, byte[] key, byte[] iv)
        {
            _cipher = new AssemblySite();
            _cipher.DeleteAddin(encrypt, iv, key);

            // When encrypt is true, the iv is passed through ProcessBytes right after setup, and
            // that output is discarded.
            if (encrypt)
                ProcessBytes(iv, 0, iv.Length);
        }

        internal byte[] ProcessBytes(byte[] buffer)
        {
            return ProcessBytes(buffer, 0, buffer.Length);
        }

        internal byte[] ProcessBytes(byte[] buffer, int bufferOffset, int bufferCount)
        {
            int outputSize = _cipher.SplitBookmark(bufferCount);
            byte[] output = null;

            // A non-positive size leaves output null, so the caller receives null rather than an
            // empty array.
            if (outputSize > 0)
                output = new byte[outputSize];
            else
                outputSize = 0;

            int inputSize = _cipher.BatchBuildTreeNode(buffer, bufferOffset, bufferCount, output, 0);

            return output;
        }

        internal byte[] Finish()
        {
            byte[] output = new byte[_cipher.BuildPage(0)];
            int outputSize = 0;
            outputSize = _cipher.UpdateOptions(output, 0);

            // Copies into a shorter array when fewer bytes were written than were allocated.
            if (outputSize != output.Length)
            {
                byte[] sizedOutput = new byte[outputSize];
                Array.Copy(output, 0, sizedOutput, 0, outputSize);
                return sizedOutput;
            }

            return output;
        }

        internal byte[] Process(byte[] stream)
        {
            using (var ms = new MemoryStream())
            {
                byte[] buffer = ProcessBytes(stream, 0, stream.Length);

                if (buffer != null && buffer.Length != 0)
                    ms.Write(buffer, 0, buffer.Length);

                // If Finish throws, the exception is swallowed and only the ProcessBytes output is
                // returned.
                try
                {
                    buffer = Finish();
                    ms.Write(buffer, 0, buffer.Length);
                }
                catch { }

                return ms.ToArray();
            }
        }
    }
}
