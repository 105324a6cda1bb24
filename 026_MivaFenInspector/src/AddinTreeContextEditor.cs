/*
 * Puts a fixed-size byte buffer in front of a stream-like object and uses it either as a
 * read-ahead cache (rootUri) or as a queue of pending output (currentName, flushed by
 * categoryEnabled). The constructor picks matching skip and seek delegates, so childAddress and
 * ReplaceTextFile treat buffered bytes correctly for that mode. _outputTotal is the logical
 * position: copies and skips add to it and seeks set it outright, and sessionEnabled measures what
 * remains against the length reported by the wrapped object. Failures are reported through
 * VectorTypeContextEditor.managerInitialized and recorded as _copyFlags bits, which make later
 * calls return zero or false. Static helpers convert numbers to and from the reverse of
 * BitConverter's byte order.
 */
using System;
using System.IO;
using System.Text;
using System.Security;

namespace MivaFen.Inspector
{
	internal class AddinTreeContextEditor : IDisposable
	{
		// Stream copy process partial constants
		const uint CopyPartialToEnd = 0xFFFFFFFF;
		/// <summary>
		/// Bits of _copyFlags. Write/ReadPreallocated cap reads at what is buffered or block writes
		/// after a failed flush, Finished marks end of input or a failed skip, and
		/// MaximumLengthLimit marks a failed seek or a skip clipped at _length.
		/// </summary>
		const uint CopyWritePreallocated = 1;
		const uint CopyReadPreallocated = 2;
		const uint CopyFinished = 4;
		const uint CopyMaximumLengthLimit = 8;

		// Parameters
		DockingPaneListContextEditor _inputAddin;
		/// <summary>
		/// Replaced in the constructor by ToggleDatabase; used as the upper bound for read-mode
		/// skips and by sessionEnabled.
		/// </summary>
		ulong _length;
		byte[] _currentFile;
		/// <summary>
		/// In read mode this is the next unread byte and _bufferAvailable counts the bytes after
		/// it; in write mode pending bytes sit at [0, _bufferAvailable) and this is the append
		/// point.
		/// </summary>
		long _bufferOffset;
		uint _bufferAvailable;
		/// <summary>
		/// Logical stream position: grows with every byte copied or skipped and is overwritten by a
		/// successful seek.
		/// </summary>
		long _outputTotal;
		uint _bufferSize;
		uint _copyFlags;

		// Skip and seek delegates which are chosen dynamically
		FileAttributeContextEditor _fileAttributeMethod;
		FormManagerContextEditor _formManagerMethod;
		
		public AddinTreeContextEditor(DockingPaneListContextEditor inputAddin, uint bufferSize, bool readToEnd)
		{
			_inputAddin = inputAddin;
			unchecked
			{
				_length = (ulong)Int64.MaxValue;
				_bufferAvailable = (uint)0;
				_outputTotal = (long)0;
				_bufferSize = (uint)bufferSize;
				_copyFlags = 0;
			}
			_currentFile = new byte[bufferSize];
			_bufferOffset = (long)0;
			if (readToEnd)
			{
				// The literal 4 is the same bit as CopyFinished; in this mode skips consume
				// buffered read-ahead first and seeks simply drop the buffer.
				unchecked { _copyFlags |= (uint)4; }
				_fileAttributeMethod = WriteMaximumLengthLimit;
				_formManagerMethod = ProcessMenu;
			}
			else
			{
				// The literal 8 is the same bit as CopyMaximumLengthLimit; in this mode skips and
				// seeks flush pending output first so nothing queued is lost or misplaced.
				unchecked { _copyFlags |= (uint)8; }
				_fileAttributeMethod = WriteEndOfStream;
				_formManagerMethod = SelectMenuItem;
			}
			// Overwrites the Int64.MaxValue placeholder set above, so the wrapped object's answer
			// is the limit actually used.
			_length = inputAddin.ToggleDatabase();
		}
		
		/// <summary>
		/// Only calls AttachDrive; categoryEnabled is not called here, so a writer must flush
		/// before disposing or pending bytes stay in _currentFile.
		/// </summary>
		public void Dispose() 
		{
			_inputAddin.AttachDrive();
		}
		
		public static AddinTreeContextEditor lineAvailable(string inputAddin, bool readToEnd)
		{
			// Uses a 64 KiB buffer and passes the same readToEnd flag to the wrapped stream and to
			// the mode choice.
			return new AddinTreeContextEditor(new ReferenceStreamContextEditor(inputAddin, readToEnd), 65536, readToEnd);
		}
		
		#region Common methods

		/// <summary>
		/// Writes the low argsDataGetter bytes of the value in the reverse of BitConverter's order;
		/// on a little-endian machine 0x1234 with 2 bytes becomes 12 34.
		/// </summary>
		internal static void managerInitialized(byte[] inputAddin, int visualMethod, uint currentClientControl, uint argsDataGetter)
		{
			byte[] vv = BitConverter.GetBytes(currentClientControl);
			unchecked
			{
				// j starts at the last requested byte and walks down; a count above 4 would index
				// past the 4-byte array, and a count of 0 writes nothing.
				for (uint i = (uint)0, j = argsDataGetter - 1; i < argsDataGetter; i++)
				{
					inputAddin[visualMethod++] = vv[j--];
				}
			}
		}
		
		/// <summary>
		/// Inverse of managerInitialized: reversed bytes fill the low positions of vv and the rest
		/// stay zero, so reading 12 34 with count 2 yields 0x1234.
		/// </summary>
		internal static void activeMessage(byte[] inputAddin, int visualMethod, out uint currentClientControl, uint argsDataGetter)
		{
			byte[] vv = new byte[4];
			unchecked
			{
				for (uint i = (uint)0, j = argsDataGetter - 1; i < argsDataGetter; i++)
				{
					vv[j--] = (byte)inputAddin[visualMethod++];
				}
			}
			currentClientControl = BitConverter.ToUInt32(vv, 0);
		}
		
		internal static uint lastPropStore(byte[] inputAddin, int visualMethod)
		{
			uint currentClientControl;
			activeMessage(inputAddin, visualMethod, out currentClientControl, (uint)4);
			return currentClientControl;
		}
		
		/// <summary>
		/// Two-byte read; the upper bytes are zero, so the cast to ushort loses nothing.
		/// </summary>
		internal static ushort childVariable(byte[] inputAddin, int visualMethod)
		{
			uint currentClientControl;
			activeMessage(inputAddin, visualMethod, out currentClientControl, (uint)2);
			return (ushort)currentClientControl;
		}
		
		/// <summary>
		/// Copies the double's bytes in reverse order, matching activeManager, which
		/// reverses them on read.
		/// </summary>
		internal static void messageCollection(byte[] inputAddin, int visualMethod, double currentClientControl)
		{
			byte[] vv = BitConverter.GetBytes(currentClientControl);
			unchecked
			{
				for (uint i = (uint)0; i < 8; i++)
				{
					inputAddin[visualMethod++] = vv[7 - i];
				}
			}
		}
		
		/// <summary>
		/// Inverse of messageCollection: the 8 bytes are taken in reverse order before BitConverter
		/// decodes them.
		/// </summary>
		internal static void activeManager(byte[] inputAddin, int visualMethod, out double currentClientControl)
		{
			byte[] vv = new byte[8];
			for (int i = vv.Length - 1; i >= 0; i--)
			{
				vv[i] = (byte)inputAddin[visualMethod++];
			}
			currentClientControl = BitConverter.ToDouble(vv, 0);
		}
		
		internal static void addressAvailable(byte[] inputAddin, int visualMethod, out float currentClientControl)
		{
			byte[] vv = new byte[4];
			for (int i = vv.Length - 1; i >= 0; i--)
			{
				vv[i] = (byte)inputAddin[visualMethod++];
			}
			currentClientControl = BitConverter.ToSingle(vv, 0);
		}
		
		/// <summary>
		/// Copies the float's bytes in reverse order, matching addressAvailable, which
		/// reverses them on read.
		/// </summary>
		internal static void lockMap(byte[] inputAddin, int visualMethod, float currentClientControl)
		{
			byte[] vv = BitConverter.GetBytes(currentClientControl);
			unchecked
			{
				for (uint i = (uint)0; i < 4; i++)
				{
					inputAddin[visualMethod++] = vv[3 - i];
				}
			}
		}

		#endregion Common methods

		#region Read common method
		
		/// <summary>
		/// Fills inputAddin[visualMethod..] with up to ApplicationContext bytes and returns how
		/// many arrived; fewer are returned only when input ends or CopyWritePreallocated is set.
		/// </summary>
		internal uint rootUri(byte[] inputAddin, int visualMethod, uint ApplicationContext, VectorTypeContextEditor LoginRequest)
		{
			uint GameForm = (uint)0; // number of bytes "readed"

			// First check if we have enough bytes in temporary buffer
			unchecked
			{
				// Fast path: the whole request is served from read-ahead and the remainder stays
				// buffered for the next call.
				if (_bufferAvailable >= ApplicationContext)
				{
					// We have enough bytes in the buffer
					Buffer.BlockCopy(_currentFile, (int)_bufferOffset, inputAddin, visualMethod, (int)ApplicationContext);							
					_bufferOffset += ApplicationContext;
					_bufferAvailable -= ApplicationContext;
					GameForm += ApplicationContext;
					_outputTotal += ApplicationContext;
					return GameForm;
				}
			}

			// Buffer does not contain enough bytes
			unchecked
			{
				if ((_copyFlags & CopyWritePreallocated) != 0)
				{
					// Only the bytes left in the buffer can be returned
					GameForm += _bufferAvailable;
					Buffer.BlockCopy(_currentFile, (int)_bufferOffset, inputAddin, visualMethod, (int)_bufferAvailable);
					_bufferOffset += _bufferAvailable;
					_outputTotal += _bufferAvailable;
					_bufferAvailable = (uint)0;
					if (GameForm == 0) return (uint)0;
					return GameForm;
				}
			}

			// Drain what is buffered first; for example 10 buffered bytes with a request of 100
			// leave 90 still wanted and an empty buffer.
			if (_bufferAvailable != 0)
			{
				GameForm += _bufferAvailable;
				Buffer.BlockCopy(_currentFile, (int)_bufferOffset, inputAddin, visualMethod, (int)_bufferAvailable);
				_bufferOffset = (long)0;
				visualMethod += (int)_bufferAvailable;
				ApplicationContext -= _bufferAvailable;
				_outputTotal += _bufferAvailable;
				_bufferAvailable = (uint)0;
			}
			else
			{
				_bufferOffset = (long)0;
			}

			// Bytes in the buffer are "readed", check the buffer itself
			unchecked
			{
				while (true)
				{
					// Small requests refill the whole internal buffer so later reads can be served
					// from it; large ones go straight into the caller's array.
					if (ApplicationContext < _bufferSize)
					{
						// Requested count is not big enough to fit in buffer
						_bufferAvailable = _inputAddin.lineAvailable(_currentFile, (int)0, _bufferSize);
						// End of input: the message is reported, CopyFinished is set and the
						// partial count, possibly 0, is returned.
						if (_bufferAvailable == (uint)0)
						{
							LoginRequest.managerInitialized(IconConverterContextEditor.NavigateXmlFile(714724), new object[0]);
							_bufferAvailable = (uint)0;							
							_copyFlags |= CopyFinished;
							if (GameForm == 0) return (uint)0;
							return GameForm;
						}
						// The refill was shorter than what is still wanted, so all of it is copied
						// and the loop reads again.
						if (_bufferAvailable < ApplicationContext)
						{
							GameForm += _bufferAvailable;
							Buffer.BlockCopy(_currentFile, (int)_bufferOffset, inputAddin, visualMethod, (int)_bufferAvailable);
							_bufferOffset = (long)0;
							visualMethod += (int)_bufferAvailable;
							ApplicationContext -= _bufferAvailable;
							_outputTotal += _bufferAvailable;
							_bufferAvailable = (uint)0;
						}
						else
						{
							GameForm += ApplicationContext;
							Buffer.BlockCopy(_currentFile, (int)_bufferOffset, inputAddin, visualMethod, (int)ApplicationContext);
							_bufferOffset += ApplicationContext;
							_bufferAvailable -= ApplicationContext;
							_outputTotal += ApplicationContext;
							return GameForm;
						}
					}
					else
					{
						// Requested count is big enough to fit in buffer fully
						_bufferAvailable = _inputAddin.lineAvailable(inputAddin, visualMethod, ApplicationContext);
						if (_bufferAvailable == (uint)0)
						{
							LoginRequest.managerInitialized(IconConverterContextEditor.NavigateXmlFile(714724), new object[0]);
							_bufferAvailable = (uint)0;
							_copyFlags |= CopyFinished;
							if (GameForm == 0) return (uint)0;
							return GameForm;
						}
						if (_bufferAvailable >= ApplicationContext)
						{
							GameForm += _bufferAvailable;
							_outputTotal += _bufferAvailable;
							_bufferOffset = (long)0;
							_bufferAvailable = (uint)0;
							return GameForm;
						}
						// Short direct read: advance the destination and keep reading until the
						// rest arrives or input ends.
						GameForm += _bufferAvailable;
						_bufferOffset = (long)0;
						visualMethod += (int)_bufferAvailable;
						ApplicationContext -= _bufferAvailable;
						_outputTotal += _bufferAvailable;
						_bufferAvailable = (uint)0;
					}
				}
			}
		}
		
		/// <summary>
		/// Appends ApplicationContext bytes to the buffer, flushing each time it fills; for an
		/// 8-byte buffer holding 5, writing 10 copies 3, flushes 8, then copies 7 and returns 10.
		/// </summary>
		internal uint currentName(byte[] inputAddin, int visualMethod, uint ApplicationContext, VectorTypeContextEditor LoginRequest)
		{
			uint GameForm = (uint)0; // number of bytes "writed"
			uint hideError;

			#region Temp buffer usage
			unchecked
			{
				// Once a flush has failed, no more bytes are accepted.
				if ((_copyFlags & CopyReadPreallocated) != 0) return (uint)0;
			}
			
			while (true)
			{
				unchecked
				{
					// Free space left in the buffer.
					hideError = _bufferSize - _bufferAvailable;
					if (hideError >= ApplicationContext)
					{
						Buffer.BlockCopy(inputAddin, visualMethod, _currentFile, (int)_bufferOffset, (int)ApplicationContext);
						_bufferOffset += ApplicationContext;
						_bufferAvailable += ApplicationContext;
						GameForm += ApplicationContext;
						_outputTotal += ApplicationContext;
						return GameForm;
					}
					// Fill the buffer to the brim; the reset offset is harmless because
					// categoryEnabled flushes from position 0.
					if (hideError != (uint)0)
					{
						GameForm += hideError;
						Buffer.BlockCopy(inputAddin, visualMethod, _currentFile, (int)_bufferOffset, (int)hideError);
						_bufferOffset = (long)0;
						visualMethod += (int)hideError;
						ApplicationContext -= hideError;
						_bufferAvailable += hideError;
						_outputTotal += hideError;
					}
				}
				
				// A failed flush returns 0 even if some bytes were already copied into the buffer
				// on this call.
				if (categoryEnabled(LoginRequest) == false) return 0;
			}
			#endregion Temp buffer usage
		}
		
		/// <summary>
		/// Writes every pending byte through the wrapped object, looping over partial writes;
		/// returns true with an empty buffer, or false after setting CopyReadPreallocated when a
		/// write accepts nothing.
		/// </summary>
		internal bool categoryEnabled(VectorTypeContextEditor currentAssembly)
		{
			uint outputException = (uint)0;
			_bufferOffset = 0;
			while (_bufferAvailable != 0)
			{
				// Returns the number of bytes written; each call resumes where the last one
				// stopped.
				outputException = _inputAddin.managerInitialized(_currentFile, (int)_bufferOffset, _bufferAvailable);
				if (outputException == (uint)0)
				{
					_copyFlags |= CopyReadPreallocated;
					currentAssembly.managerInitialized(IconConverterContextEditor.NavigateXmlFile(714775), new object[0]);
					return false;
				}
				_bufferOffset += outputException;
				_bufferAvailable -= outputException;
			}
			_bufferOffset = (long)0;
			return true;
		}

		#endregion Read common method

		#region Write delegates

		/// <summary>
		/// Skips forward by the given count using the mode-specific delegate and returns the number
		/// of bytes actually skipped.
		/// </summary>
		internal long childAddress(long InsertMultipleArguments, VectorTypeContextEditor currentAssembly)
		{
			return _fileAttributeMethod(InsertMultipleArguments, currentAssembly);
		}

		#endregion Write delegates

		#region Write public methods
		
		/// <summary>
		/// Current logical position.
		/// </summary>
		internal long logHeader()
		{
			return _outputTotal;	
		}
		
		/// <summary>
		/// Bytes left before _length, or 0 when the wrapped object reported a length of 0.
		/// </summary>
		internal long sessionEnabled()
		{
			unchecked
			{
				if (_length == (ulong)0) return 0;
			}
			unchecked
			{
				// Unchecked cast: a length above Int64.MaxValue would come out negative.
				return (long)_length - _outputTotal;
			}
		}
		#endregion Write public methods

		#region Read public methods
		
		/// <summary>
		/// Seeks to an absolute position through the mode-specific delegate; false when the seek
		/// fails.
		/// </summary>
		internal bool ReplaceTextFile(long InsertMultipleArguments, VectorTypeContextEditor currentAssembly)
		{
			return _formManagerMethod(InsertMultipleArguments, currentAssembly);
		}
		
		internal bool HidePartition()
		{
			return _inputAddin.EditConfig();
		}
		
		#endregion Read public methods
		
		#region Write delegates implementation
		
		/// <summary>
		/// Write-mode skip: refuses once CopyFinished is set, flushes pending output so the gap
		/// lands after it, then skips through RebuildAddin.
		/// </summary>
		private long WriteEndOfStream(long InsertMultipleArguments, VectorTypeContextEditor currentAssembly)
		{
			long hideError = (long)0; // number of bytes skipped by one call
			long GameForm = (long)0; // number of bytes skipped in total

			unchecked
			{
				if ((_copyFlags & CopyFinished) != 0) return (long)0;
			}

			// Pending output is written before skipping
			if (categoryEnabled(currentAssembly) == false)
			{
				_copyFlags |= CopyFinished;
				_bufferAvailable = (uint)0;
				return (long)0;
			}

			while (InsertMultipleArguments > 0)
			{
				// Returns the count actually skipped; partial skips repeat until the request is
				// met.
				hideError = _inputAddin.RebuildAddin(InsertMultipleArguments);
				if (hideError == 0)
				{
					// A skip of zero ends the stream: the partial total is still added to
					// _outputTotal before returning.
					currentAssembly.managerInitialized(IconConverterContextEditor.NavigateXmlFile(714826), new object[0]);
					_copyFlags |= CopyFinished;
					_outputTotal += GameForm;
					if (GameForm == 0) return (long)0;
					return GameForm;
				}
				InsertMultipleArguments -= hideError;
				GameForm += hideError;
			}

			_outputTotal += GameForm;
			return GameForm;
		}

		/// <summary>
		/// Read-mode skip: consumes buffered read-ahead first, then skips the underlying stream
		/// without letting the position pass _length.
		/// </summary>
		private long WriteMaximumLengthLimit(long InsertMultipleArguments, VectorTypeContextEditor currentAssembly)
		{
			long SkipAfter = (long)0; // number of bytes skipped in total
			long OpenWithHandle = (long)0; // number of bytes skipped by one call

			unchecked
			{
				// Enough bytes are available in the buffer
				if (_bufferAvailable >= (ulong)InsertMultipleArguments)
				{
					_bufferOffset += InsertMultipleArguments;
					_bufferAvailable -= (uint)InsertMultipleArguments;
					SkipAfter += InsertMultipleArguments;
					_outputTotal += SkipAfter;
					return SkipAfter;
				}
				if ((_copyFlags & CopyWritePreallocated) != 0)
				{
					SkipAfter += _bufferAvailable;
					_bufferOffset += _bufferAvailable;
					_bufferAvailable = (uint)0;
					_outputTotal += SkipAfter;
					if (SkipAfter == 0) return (long)0;
					return SkipAfter;
				}
			}

			// Buffered bytes count as skipped; they are added to _outputTotal later together with
			// the rest.
			if (_bufferAvailable != 0)
			{
				SkipAfter += _bufferAvailable;
				_bufferOffset = (long)0;
				InsertMultipleArguments -= _bufferAvailable;
				_bufferAvailable = (uint)0;
			}

			while (InsertMultipleArguments > 0)
			{
				unchecked
				{
					// Overflow Check
					if ((ulong)(_outputTotal + SkipAfter + InsertMultipleArguments) > _length)
					{
						currentAssembly.managerInitialized(IconConverterContextEditor.NavigateXmlFile(714724), new object[0]);
						_outputTotal += SkipAfter;
						SkipAfter = (long)_length - _outputTotal;
						// The seek clears CopyMaximumLengthLimit on success, so the bit is set
						// again right after.
						ProcessMenu((long)_length, currentAssembly);
						_copyFlags |= CopyMaximumLengthLimit;
						if (SkipAfter == 0) return (long)0;
						return SkipAfter;
					}
				}

				// Returns the count actually skipped; 0 means the wrapped stream could not move
				// further.
				OpenWithHandle = _inputAddin.RebuildAddin(InsertMultipleArguments);
				if (OpenWithHandle == 0)
				{
					currentAssembly.managerInitialized(IconConverterContextEditor.NavigateXmlFile(714724), new object[0]);
					_copyFlags |= CopyMaximumLengthLimit;
					_outputTotal += SkipAfter;
					if (SkipAfter == 0) return (long)0;
					return SkipAfter;
				}
				InsertMultipleArguments -= OpenWithHandle;
				SkipAfter += OpenWithHandle;
			}

			_outputTotal += SkipAfter;
			return SkipAfter;
		}
		#endregion Write delegates implementation
		
		#region Read delegates implementation
		
		/// <summary>
		/// Read-mode seek: drops the read-ahead, since it no longer matches the new position, then
		/// repositions the wrapped stream.
		/// </summary>
		private bool ProcessMenu(long InsertMultipleArguments, VectorTypeContextEditor currentAssembly)
		{
			_bufferOffset = (long)0;
			_bufferAvailable = (uint)0;
			if (_inputAddin.ReplaceComponent(InsertMultipleArguments) == false)
			{
				_copyFlags |= CopyMaximumLengthLimit;
				return false;
			}
			_copyFlags &= ~CopyMaximumLengthLimit;
			// Seek targets are absolute, so the position is replaced rather than adjusted.
			_outputTotal = InsertMultipleArguments;
			return true;
		}
		
		/// <summary>
		/// Write-mode seek: pending output is flushed first so it lands at the old position, then
		/// the empty buffer is reset and the stream repositioned.
		/// </summary>
		private bool SelectMenuItem(long InsertMultipleArguments, VectorTypeContextEditor currentAssembly)
		{
			if (categoryEnabled(currentAssembly) == false)
			{
				_copyFlags |= CopyMaximumLengthLimit;
				return false;
			}

			_bufferOffset = (long)0;
			_bufferAvailable = (uint)0;

			if (_inputAddin.ReplaceComponent(InsertMultipleArguments) == false)
			{
				_copyFlags |= CopyMaximumLengthLimit;
				return false;
			}
			_outputTotal = InsertMultipleArguments;
			return true;
		}

		#endregion Read delegate implementation

		#region Delegate typedefs

		/// <summary>
		/// Skip delegate returning the count skipped, and seek delegate returning success; both are
		/// fixed per instance by the constructor.
		/// </summary>
		delegate long FileAttributeContextEditor(long argument, VectorTypeContextEditor testHandler);
		delegate bool FormManagerContextEditor(long argument, VectorTypeContextEditor testHandler);

		#endregion Delegate typedefs
	}
}
