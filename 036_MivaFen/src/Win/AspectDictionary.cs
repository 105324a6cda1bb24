/*
 * Pass-through handler: the byte and stream overloads return their input unchanged, and
 * AttachSolution copies input to output in 64 KB chunks without transforming anything.
 */
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Win
{
	internal class AspectDictionary : PdfSecurityHandler
	{
		internal override byte[] PrintToolbar(byte[] buffer, int objectNumber, int generationNumber)
		{
			return buffer;
		}

		internal override byte[] SortSolution(byte[] buffer, int objectNumber, int generationNumber)
		{
			return buffer;
		}

		internal override void AttachSolution(Stream inputStream, Stream outputStream, int objectNumber, int generationNumber)
		{
			byte[] array = new byte[65536];
			// Reading continues until Read returns 0, so a short read does not end the copy early.
			for (int num = inputStream.Read(array, 0, array.Length); num > 0; num = inputStream.Read(array, 0, array.Length))
			{
				outputStream.Write(array, 0, num);
			}
		}

		internal override Stream PrintToolbar(Stream inputStream, int objectNumber, int generationNumber)
		{
			return inputStream;
		}

		internal override Stream SortSolution(Stream inputStream, int objectNumber, int generationNumber)
		{
			return inputStream;
		}
	}
}
