/*
 * Chains fixed-size blocks through a DockingPaneTree transform and keeps a running chaining block
 * between calls. CheckVector must run first: it seeds that block from the key bytes, resets the
 * tree and passes the direction flag and iv on. After that, each RebuildSolution call processes
 * one block in the chosen direction.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	class DriveTable
	{
		byte[] _currentChunk;
		byte[] _inputChunk;
		byte[] _outputChunk;
		/// <summary>
		/// Block size, taken from the tree's PublishCommand at construction; all three buffers have
		/// this length.
		/// </summary>
		int _chunkSize;
		DockingPaneTree _residueTable;
		bool _encrypt;

		public DriveTable()
		{
			_residueTable = new DockingPaneTree();
			_chunkSize = _residueTable.PublishCommand();
			_currentChunk = new byte[_chunkSize];
			_inputChunk = new byte[_chunkSize];
			_outputChunk = new byte[_chunkSize];
		}

		public DockingPaneTree BuildAspect()
		{
			return _residueTable;
		}

		public void CheckVector(bool encrypt, byte[] key, byte[] iv)
		{
			_encrypt = encrypt;
			// Array.Copy throws if key is longer than _chunkSize; a shorter key leaves the rest of
			// _currentChunk as it was.
			Array.Copy(key, 0, _currentChunk, 0, key.Length);
			DisableComponent();
			_residueTable.ReplaceBitmap(_encrypt, iv);
		}

		public bool NavigateGroup
		{
			get
			{
				return false;
			}
		}

		public int FindPane()
		{
			return _residueTable.PublishCommand();
		}

		/// <summary>
		/// The first argument is read as the source and the third as the destination, with
		/// inputBlockSize used as the offset into the destination.
		/// </summary>
		public int RebuildSolution(byte[] outputBuffer, int offset, byte[] inputBuffer, int inputBlockSize)
		{
			if (_encrypt == false)
			{
				return PrintXmlFile(outputBuffer, offset, inputBuffer, inputBlockSize);
			}
			else
			{
				return InsertXmlFile(outputBuffer, offset, inputBuffer, inputBlockSize);
			}
		}

		public void DisableComponent()
		{
			// Restores the chaining block to the seed saved by CheckVector before the tree is
			// reset.
			Array.Copy(_currentChunk, 0, _inputChunk, 0, _currentChunk.Length);
			_residueTable.SearchDatabase();
		}

		private int InsertXmlFile(byte[] inputBuffer, int offset, byte[] outputBuffer, int inputBlockSize)
		{
			if ((offset + _chunkSize) > inputBuffer.Length)
			{
				throw new ArgumentException("input buffer too small");
			}
			for (int i = 0; i < _chunkSize; ++i)
			{
				// When encrypting, the source block is XORed into the chaining block before the
				// transform.
				_inputChunk[i] ^= inputBuffer[offset + i];
			}
			int rem = _residueTable.OpenPane(_inputChunk, 0, outputBuffer, inputBlockSize);
			// The transformed output becomes the chaining block for the next call.
			Array.Copy(outputBuffer, inputBlockSize, _inputChunk, 0, _inputChunk.Length);
			return rem;
		}

		private int PrintXmlFile(byte[] inputBuffer, int offset, byte[] outputBuffer, int inputBlockSize)
		{
			if ((offset + _chunkSize) > inputBuffer.Length)
			{
				throw new ArgumentException("input buffer too small");
			}
			//Save the current CipherText just in case Offset == 0
			Array.Copy(inputBuffer, offset, _outputChunk, 0, _chunkSize);

			// The source block is transformed first, and the previous chaining block is then XORed
			// into the result.
			int rem = _residueTable.OpenPane(inputBuffer, offset, outputBuffer, inputBlockSize);

			//XOR the previous ChipherText (IV if Offset = 0) with the encrypted output.
			for (int i = 0; i < _chunkSize; ++i)
			{
				outputBuffer[inputBlockSize + i] ^= _inputChunk[i];
			}

			//Swap the current and previous CipherText (IV if Offset = 0).
			byte[] tmp = _inputChunk;
			_inputChunk = _outputChunk;
			_outputChunk = tmp;
			return rem;
		}
	}
}
