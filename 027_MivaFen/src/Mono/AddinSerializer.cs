/*
 * Wraps a FormSerializer as a chunked byte transform set up with a direction flag, a key and an
 * init vector. CloneDirectory pushes a chunk through UncheckNode into an array sized by
 * DisposeMethod. Register drains the remaining output through DeleteNode. DeployDatabase runs both
 * steps on one whole array.
 */
namespace MivaFen.Mono
{
    using MivaFen;
    using System;
    using System.IO;
    using System.Linq;

    internal class AddinSerializer
    {
	    private FormSerializer serializer;
	    public AddinSerializer(bool forEncryption, byte[] key, byte[] initVector)
	    {
		    this.serializer = new FormSerializer();
		    this.serializer.ListPage(forEncryption, initVector, key);
		    // When the flag is set, the init vector is first passed through the transform and its
		    // output is thrown away.
		    if (forEncryption)
		    {
                CloneDirectory(initVector, 0, initVector.Length);
		    }
	    }
	    internal byte[] CloneDirectory(byte[] input)
	    {
            return CloneDirectory(input, 0, input.Length);
	    }
	    internal byte[] CloneDirectory(byte[] input, int offset, int count)
	    {
		    // DisposeMethod gives the output size for this chunk; zero or less leaves output null,
		    // so callers must handle a null result.
		    int outputLength = this.serializer.DisposeMethod(count);
            byte[] output = null;
		    if (outputLength > 0)
		    {
			    output = new byte[outputLength];
		    }
		    else
		    {
			    outputLength = 0;
		    }
		    this.serializer.UncheckNode(input, offset, count, output, 0);
		    return output;
	    }
	    internal byte[] Register()
	    {
            // DisconnectFile(0) sizes the buffer and DeleteNode returns the count actually
            // written; a smaller count is copied into a trimmed array.
            byte[] buffer = new byte[serializer.DisconnectFile(0)];
		    int length = 0;
		    length = serializer.DeleteNode(buffer, 0);
		    if (length != buffer.Length)
		    {
			    byte[] trimmed = new byte[length];
			    Array.Copy(buffer, 0, trimmed, 0, length);
			    return trimmed;
		    }
		    return buffer;
	    }
	    internal byte[] DeployDatabase(byte[] input)
	    {
		    using (MemoryStream stream = new MemoryStream())
		    {
                byte[] output = CloneDirectory(input, 0, input.Length);
			    if (output != null)
			    {
				    if (output.Length != 0)
				    {
					    stream.Write(output, 0, output.Length);
				    }
			    }
			    // Any exception from the final step is swallowed, so the result then holds only
			    // the chunk output.
			    try
			    {
                    byte[] final = Register();
				    stream.Write(final, 0, final.Length);
			    }
			    catch
			    {
			    }
			    return stream.ToArray();
		    }
	    }
    }
}
