/*
 * Holds the state for one write: a number, the output stream, a flag, a security handler and a
 * formatter. It also holds an offsets array and a current offset, which callers read and set
 * through the properties.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Standards;


namespace MivaFen.Mono;


internal class FunctionContext
{
	internal PdfStandardFormatter DisconnectFile
	{
		get
		{
			return formatter;
		}
		set
		{
			formatter = value;
		}
	}

	internal int DisposeMethod => number;

	internal Stream SelectTreeNode => stream;

	internal PdfSecurityHandler UncheckNode
	{
		get
		{
			return securityHandler;
		}
		set
		{
			securityHandler = value;
		}
	}

	internal long[] DeleteNode
	{
		get
		{
			return offsets;
		}
		set
		{
			offsets = value;
		}
	}

	internal long CloneTextFile
	{
		get
		{
			return currentOffset;
		}
		set
		{
			currentOffset = value;
		}
	}

	internal bool ReplaceGroup => flag;

	internal FunctionContext(int number, Stream stream, PdfSecurityHandler securityHandler, bool flag)
	{
		this.number = number;
		this.stream = stream;
		this.flag = flag;
		this.securityHandler = securityHandler;
	}

	/// <summary>
	/// Resizes the offsets array to exactly lastIndex + 1 entries, keeping existing values and
	/// zero-filling new ones. For example, lastIndex 9 leaves indexes 0 to 9. A null array is
	/// created at that size.
	/// </summary>
	internal void ResolveActivity(long lastIndex)
	{
		System.Array.Resize(ref offsets, (int)(lastIndex + 1L));
	}

	private PdfStandardFormatter formatter;

	private int number;

	private Stream stream;

	private PdfSecurityHandler securityHandler;

	private long[] offsets;

	private long currentOffset;

	private bool flag;
}
