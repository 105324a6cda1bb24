/*
 * Static helpers: an unsigned right shift on int, copying characters from a TextReader into a byte
 * array, and UTF-8 conversion between strings, bytes and chars.
 */
using System;
using System.IO;
using System.Text;

namespace MivaFen.Wpf
{
	internal class ServerOptions
	{
		public ServerOptions()
		{
		}

		internal static int ReduceResource(int number, int bits) 
		{
			// The uint cast fills with zeros, so -16 shifted by 28 gives 15.
			return (((int)((uint)number >> bits)));
		}

		internal static int DisconnectOutline(TextReader sourceReader, byte[] target, int start, int count)
		{
			if (target.Length == 0)
				return (0);
			char[] charBuffer = new char[target.Length];
			int bytesRead = sourceReader.Read(charBuffer, start, count);
			if (bytesRead == 0)
				return -1;
			for (int index = start; index < start + bytesRead; index++)
				target [index] = (byte) charBuffer[index];
			return bytesRead;
		}

		internal static byte[] HideAddin(String sourceString)
		{
			return Encoding.UTF8.GetBytes(sourceString);
		}

		internal static char[] PublishStub(byte[] byteArray)
		{
			return Encoding.UTF8.GetChars(byteArray);
		}
	}
}
