/*
 * Reads three length-prefixed segments from a stream that supports Length and Position and joins
 * their payloads into one PdfBlockStream. The raw header lengths are returned through
 * generatorHandle. Each segment starts with a 0x80 byte, then a type byte (1, 2, then 1), then a
 * little-endian 32-bit length.
 */
using System;
using System.IO;
using MivaFen.Core;
namespace MivaFen.Mono
{
	internal class TreeNodeToken
	{
		internal static PdfBlockStream SortPane(System.IO.Stream activeUserData, out int[] generatorHandle)
		{
			int filterList = (int)activeUserData.Length;
			int optionsToken = 0;
			PdfBlockStream uriMap = new PdfBlockStream();
			generatorHandle = new int[3];
			byte[] rootVersion = { 1, 2, 1 };
			for (int syncObjectCount = 0; syncObjectCount < 3; syncObjectCount++)
			{
				// At the end of the stream ReadByte returns -1, which also fails this check.
				if (activeUserData.ReadByte() != 0x80)
				{
					throw new System.Exception(EmulatorEventArgs.EditComponent(69930) + syncObjectCount.ToString() + EmulatorEventArgs.EditComponent(69947));
				}

				if (activeUserData.ReadByte() != rootVersion[syncObjectCount])
				{
					throw new System.Exception(EmulatorEventArgs.EditComponent(69930) + syncObjectCount.ToString() + EmulatorEventArgs.EditComponent(70020));
				}

				optionsToken = activeUserData.ReadByte();
				optionsToken += activeUserData.ReadByte() << 8;
				optionsToken += activeUserData.ReadByte() << 16;
				optionsToken += activeUserData.ReadByte() << 24;
				generatorHandle[syncObjectCount] = optionsToken;
				int lineCollection = optionsToken;
				if (syncObjectCount == 2)
				{
					// The third length is recomputed as everything after the first two segments
					// and the three 6-byte headers: a 1018-byte stream with lengths 200 and 300
					// gives 1018 - 18 - 500 = 500.
					lineCollection = filterList - 18 - generatorHandle[0] - generatorHandle[1];
				}

				if (lineCollection < 0 || lineCollection > filterList - activeUserData.Position)
				{
					throw new System.IO.InvalidDataException();
				}

				byte[] lastVariable = new byte[lineCollection];
				activeUserData.Read(lastVariable, 0, lastVariable.Length);
				uriMap.Write(lastVariable, 0, lineCollection);
			}

			return uriMap;
		}
	}
}
