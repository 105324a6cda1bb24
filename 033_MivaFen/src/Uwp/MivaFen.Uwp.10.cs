/*
 * Reads the fields of binary records from a byte array at a given offset, and converts between
 * doubles and 16.16 fixed-point integers. StreamConverter, FunctionManager and ImageToken each
 * read integers at four-byte steps from their offset. StreamConverter and ImageToken then check
 * the count or length they read against the array before reading the part that follows. MenuInfo
 * fills a lookup table from a power curve whose exponent comes from an ImageFactory. PageList
 * writes its three fields back to a stream in constructor order.
 */
using System;
using System.IO;

namespace MivaFen.Uwp
{
	internal class ActivatorLoader
	{
		internal int captionPosition;

		internal int syncObject;

		internal int nextTimer;

		internal int wrapperCache;

		internal int filterCache;

		internal int[] uriList;

		internal ActivatorLoader(int first, int second)
		{
			nextTimer = first;
			filterCache = second;
		}
	}

	internal class ServerContext : OutlineHelper
	{
		protected internal ServerContext(ImageFactory curveA, ImageFactory curveB, ImageFactory curveC, DockingPaneStream streamA, DockingPaneStream streamB, DockingPaneStream streamC) : base(curveA, curveB, curveC, streamA, streamB, streamC)
		{
		}

		internal override int ProcessXmlFile => 1;

		/// <summary>
		/// Hides the base factory, so callers going through this type get a ServerContext, whose
		/// ProcessXmlFile reports 1.
		/// </summary>
		internal new static OutlineHelper CleanStub(ImageFactory curveA, ImageFactory curveB, ImageFactory curveC, DockingPaneStream streamA, DockingPaneStream streamB, DockingPaneStream streamC)
		{
			return new ServerContext(curveA, curveB, curveC, streamA, streamB, streamC);
		}
	}

	internal class PageList
	{
		internal static readonly int captionPosition = 12;

		internal int syncObject;

		internal int nextTimer;

		internal int wrapperCache;

		internal PageList(int x, int y, int z)
		{
			syncObject = x;
			nextTimer = y;
			wrapperCache = z;
		}

		internal static int ListAspect(double value)
		{
			// Converts to 16.16 fixed point, rounding to nearest: 1.5 gives 98304.5, which floors
			// to 98304.
			return (int)Math.Floor(value * 65536.0 + 0.5);
		}

		internal static double ToggleControl(int value)
		{
			// Inverse of ListAspect, so 98304 gives 1.5; any detail finer than 1/65536 was already
			// lost by the forward conversion.
			return (double)value / 65536.0;
		}

		internal virtual void ChangeConfig(Stream stream)
		{
			// The three writers share one stream, so the values come out back to back in the order
			// syncObject, nextTimer, wrapperCache.
			new BinaryWriter(stream).Write(syncObject);
			new BinaryWriter(stream).Write(nextTimer);
			new BinaryWriter(stream).Write(wrapperCache);
		}
	}

	internal class StreamConverter : DeploymentConverter
	{
		internal int[] captionPosition;

		internal int syncObject;

		internal int nextTimer;

		internal int wrapperCache;

		protected internal StreamConverter(int signature, byte[] data, int offset)
			: base(signature, data, offset, offset + 8)
		{
			wrapperCache = SymbolEditor.ClosePartition(data, offset);
			nextTimer = SymbolEditor.ClosePartition(data, offset + 4);
			syncObject = SymbolEditor.ClosePartition(data, offset + 8);
			// The check uses long arithmetic, so a huge count cannot overflow and pass. The table
			// needs 12 header bytes plus two per entry, so a count of 5 at offset 0 needs 22
			// bytes.
			if (syncObject < 0 || (long)offset + 12 + (long)syncObject * 2 > data.Length)
			{
				throw new InvalidDataException();
			}
			captionPosition = new int[syncObject];
			for (int i = 0; i < syncObject; i++)
			{
				// Masking keeps each two-byte entry in the range 0 to 65535 rather than letting it
				// turn negative.
				captionPosition[i] = (SymbolEditor.SaveDatabase(data, offset + 12 + i * 2) & 0xFFFF);
			}
		}

		internal new static double CheckCondition(int value)
		{
			return ImageFactory.CheckCondition(value);
		}

		internal static short IncreaseToolbox(int value)
		{
			return ImageFactory.IncreaseToolbox(value);
		}

		internal static double PrintTeltanex(int value)
		{
			return ImageFactory.PrintTeltanex(value);
		}

		internal int ListGroup(int index)
		{
			return captionPosition[index];
		}
	}

	internal class FunctionManager : DeploymentConverter
	{
		internal int nextTimer;

		internal int urlID;

		internal int wrapperCache;

		protected internal FunctionManager(int signature, byte[] data, int offset)
			: base(signature, data, offset, offset + 8)
		{
			wrapperCache = SymbolEditor.ClosePartition(data, offset);
			nextTimer = SymbolEditor.ClosePartition(data, offset + 4);
			urlID = SymbolEditor.ClosePartition(data, offset + 8);
		}
	}

	internal class ImageToken : DeploymentConverter
	{
		internal byte[] firstNames;

		internal int nextTimer;

		internal int messageInitialized;

		internal int wrapperCache;

		protected internal ImageToken(int signature, byte[] data, int offset, int end)
			: base(signature, data, offset, end)
		{
			wrapperCache = SymbolEditor.ClosePartition(data, offset);
			offset += 4;
			nextTimer = SymbolEditor.ClosePartition(data, offset);
			offset += 4;
			messageInitialized = SymbolEditor.ClosePartition(data, offset);
			offset += 4;
			if (messageInitialized < 1 || (long)offset + messageInitialized - 1 > data.Length)
			{
				throw new InvalidDataException();
			}
			// The stored length counts one byte that is not copied, so exactly messageInitialized
			// minus one bytes are taken after the header.
			firstNames = new byte[messageInitialized - 1];
			Array.Copy(data, offset, firstNames, 0, messageInitialized - 1);
		}
	}

	internal class MenuInfo : ConnectionInvoker
	{
		internal MenuInfo(ImageFactory curve, int count, int maxValue)
			: base(curve, count, maxValue)
		{
			double gamma = ImageFactory.PrintTeltanex(curve.ListGroup(0));
			for (int i = 0; i < count; i++)
			{
				// Each entry is round((i/(count-1))^gamma * maxValue). With count 3, gamma 2 and
				// maxValue 255, i=1 gives 0.25*255=63.75, which plus 0.5 floors to 64, and the
				// last entry is always maxValue.
				filterCache[i] = (int)Math.Floor(Math.Pow((float)i / (float)(count - 1), gamma) * (double)maxValue + 0.5);
			}
		}
	}

	/// <summary>
	/// Holds only fixed integer constants and carries no instance state.
	/// </summary>
	internal struct TreeNodeDictionary
	{
		internal static readonly int captionPosition = 10;

		internal static readonly int syncObject = 4096;

		internal static readonly int nextTimer = 1024;

		internal static readonly int wrapperCache = 4;

		internal static readonly int filterCache = 2;

		internal static readonly int uriList = 4;

		internal static readonly int activeQuery = 3;

		internal static readonly int currentOutput = 1;

		internal static readonly int versionInstance = 16;

		internal static readonly int lastHandler = 2;

		internal static readonly int urlID = 32;

		internal static readonly int currentVersion = 4;

		internal static readonly int windowPosition = 8;

		internal static readonly int rootValues = 4;
	}
}
