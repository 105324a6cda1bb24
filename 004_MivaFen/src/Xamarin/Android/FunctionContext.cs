/*
 * Holds the LZW decoder's state between LzwFilter calls: the string table, a buffer for one
 * decoded string, the end flag, the width-growth offset, and the start values that BeginDecode
 * copies into LzwFilter's working fields.
 */
using System.Runtime.CompilerServices;

namespace MivaFen.Xamarin.Android
{
	internal class FunctionContext
	{
		private bool endOfData;
		private int earlyChange;
		private int codeLength;
		private int code;
		private int previousCode;
		private int nextCode;
		private ActionService[] entries;
		private byte[] buffer;
		/// <summary>
		/// Read index into the buffer; Decode advances it until it reaches bufferLength.
		/// </summary>
		private int bufferPosition;
		private int bufferLength;

		internal FunctionContext()
		{
			// 8192 entries, each created up front so LzwFilter can write the fields of any slot
			// directly; Decode stops adding entries once the next code reaches this length.
			this.entries = new ActionService[8192];

			for (int i = 0; i < entries.Length; i++)
			{
				this.entries[i] = new ActionService();
			}

			// Holds one decoded string. Decode writes it backwards from its length and reads it
			// forwards through bufferPosition.
			this.buffer = new byte[4097];
		}

		internal bool SplitTextFile
		{
			get
			{
				return this.endOfData;
			}
			set
			{
				this.endOfData = value;
			}
		}

		internal int AttachDatabase
		{
			get
			{
				return this.earlyChange;
			}
			set
			{
				this.earlyChange = value;
			}
		}

		internal int ExtractMethod
		{
			get
			{
				return this.codeLength;
			}
			set
			{
				this.codeLength = value;
			}
		}

		internal int OpenTreeNode
		{
			get
			{
				return this.code;
			}
			set
			{
				this.code = value;
			}
		}

		internal int OpenReference
		{
			get
			{
				return this.previousCode;
			}
			set
			{
				this.previousCode = value;
			}
		}

		internal int SortContext
		{
			get
			{
				return this.nextCode;
			}
			set
			{
				this.nextCode = value;
			}
		}

		internal ActionService[] SearchView
		{
			get
			{
				return this.entries;
			}
		}

		internal byte[] AttachAspect
		{
			get
			{
				return this.buffer;
			}
		}

		internal int SplitTeltanex
		{
			get
			{
				return this.bufferPosition;
			}
			set
			{
				this.bufferPosition = value;
			}
		}

		internal int PrintCommand
		{
			get
			{
				return this.bufferLength;
			}
			set
			{
				this.bufferLength = value;
			}
		}
	}
}
