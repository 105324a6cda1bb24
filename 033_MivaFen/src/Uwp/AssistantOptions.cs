/*
 * Wraps a state object for a one-shot buffer transform: the constructor configures it with a
 * direction flag, key and input, Disable feeds data, ResolveSymbol collects the final bytes, and
 * CheckLine joins both outputs into one array.
 */
namespace MivaFen.Uwp
{
    using System;
    using System.IO;

    class AssistantOptions
    {
        private ReferenceEventArgs _state;

        public AssistantOptions(bool encrypt, byte[] input, byte[] key)
        {
            _state = new ReferenceEventArgs();
            _state.ExitAssembly(encrypt, key, input);

            if (encrypt)
            {
                var output = Disable(key, 0, key.Length);
            }
        }

        internal byte[] Disable(byte[] input)
        {
            return Disable(input, 0, input.Length);
        }

        internal byte[] Disable(byte[] input, int inpOffset, int inpLength)
        {
            // ShowCommand reports how many output bytes this input length produces; if that is
            // zero or less, no buffer is allocated and ViewSelection receives null.
            int r = _state.ShowCommand(inpLength);
            byte[] rv = null;
            if (r > 0)
            {
                rv = new byte[r];
            }
            else
            {
                r = 0;
            }

            _state.ViewSelection(input, inpOffset, inpLength, rv, 0);

            return rv;
        }

        internal byte[] ResolveSymbol()
        {
            byte[] buf = new byte[_state.PublishFile(0)];
            int outputLength = 0;
            // CopyAction returns the number of bytes it actually wrote, which may be fewer than
            // the PublishFile(0) size; for example, 16 bytes allocated and 10 written returns a
            // 10-byte copy.
            outputLength = _state.CopyAction(buf, 0);
            if (outputLength != buf.Length)
            {
                byte[] result = new byte[outputLength];
                System.Array.Copy(buf, 0, result, 0, outputLength);
                return result;
            }

            return buf;
        }

        internal byte[] CheckLine(byte[] input)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                var outbuf = Disable(input, 0, input.Length);
                if (outbuf != null && outbuf.Length > 0)
                {
                    ms.Write(outbuf, 0, outbuf.Length);
                }

                // Any exception from the final step is swallowed, so the result then holds only
                // the Disable output.
                try
                {
                    var buf = ResolveSymbol();
                    ms.Write(buf, 0, buf.Length);
                }
                catch
                {
                }

                return ms.ToArray();
            }
        }
    }
}
