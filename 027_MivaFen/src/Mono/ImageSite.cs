/*
 * A base reader over a stream that exposes the stream, reads single bytes or byte runs, and
 * declares virtual integer readers. Those readers return -1 or 0 here without touching the stream,
 * and subclasses override them.
 */
namespace MivaFen.Mono
{
    using MivaFen;
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;

    internal class ImageSite
    {
	    protected Stream firstNode;
	    internal ImageSite(Stream stream)
	    {
		    firstNode = stream;
	    }
	    internal Stream DisposeMethod
	    {
                get { return firstNode; }
	    }
	    internal virtual int DisconnectFile()
	    {
		    // Returns -1 at end of stream, as Stream.ReadByte does.
		    return firstNode.ReadByte();
	    }
	    /// <summary>
	    /// Makes one Read call: null at end of stream, otherwise an array trimmed to the bytes
	    /// actually read, which may be fewer than count.
	    /// </summary>
	    internal byte[] SelectTreeNode(int count)
	    {
		    byte[] buffer = new byte[count];
		    int read = firstNode.Read(buffer, 0, buffer.Length);
		    if (read <= 0)
		    {
			    return null;
		    }
		    if (read != count)
		    {
                    byte[] result = new byte[read];
                    System.Buffer.BlockCopy(buffer, 0, result, 0, read);
			    buffer = result;
		    }
		    return buffer;
	    }
	    internal virtual short Register()
	    {
		    return -1;
	    }
	    internal virtual ushort DeployDatabase()
	    {
		    return 0;
	    }
	    internal virtual int AddOutline()
	    {
		    return -1;
	    }
	    internal virtual uint ListPage()
	    {
		    return 0u;
	    }
    }
}
