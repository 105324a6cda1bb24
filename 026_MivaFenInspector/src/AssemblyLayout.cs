/*
 * Converts between a dotted-number identifier string and its ASN.1 BER object-identifier encoding,
 * and keeps both forms: the text in queryHeader and the full element (tag byte, length bytes,
 * content) in addressSet. The string constructor encodes the text, while the byte constructor
 * decodes content bytes into text and wraps them the same way. Join reports the encoded size.
 */
using System;
using System.Text;

namespace MivaFen.Inspector
{
	public class AssemblyLayout : MemoryContext
	{
		private string queryHeader;

		internal AssemblyLayout(string firstContainer)
		{
			currentNode = PluginConverter.Jpeg2000;

			queryHeader = firstContainer;

			var header = firstContainer;
			var segment = header.Split('.');

			var bw = new System.Collections.Generic.List<byte>();

			// The first two arcs share one byte, 40 * first + second, so "1.2..." gives 42.
			bw.Add((byte)(40 * int.Parse(segment[0]) + int.Parse(segment[1])));

			for (var i = 2; i < segment.Length; i += 1)
			{
				// Each later arc is written in base 128 by inserting at the arc's start index,
				// which puts the most significant group first. Every group except the last gets
				// the high bit. For 840, 72 is inserted, then 6 + 128 = 134 goes in front, giving
				// 134, 72.
				var index = bw.Count;
				var value = int.Parse(segment[i]);
				var limit = (byte)0;
				while (value > 127)
				{
					bw.Insert(index, (byte)(limit + value % 128));
					if (limit == 0)
					{
						limit = 128;
					}
					value /= 128;
				}
				bw.Insert(index, (byte)(limit + value));
			}

			var header_length = BuildFile(bw.Count);

			// The tag byte comes first, followed by the length bytes that BuildFile returns for
			// the content count.
			bw.Insert(0, (byte)currentNode);
			bw.InsertRange(1, header_length);

			addressSet = bw.ToArray();

			userDataDisposed = true;
		}

		internal AssemblyLayout(byte[] firstContainer)
		{
			currentNode = PluginConverter.Jpeg2000;

			var sb = new StringBuilder();

			if (firstContainer != null && firstContainer.Length > 0)
			{
				sb.AppendFormat("{0}.{1}", firstContainer[0] / 40, firstContainer[0] % 40);

				UInt64 value = 0;

				for (var i = 1; i < firstContainer.Length; i += 1)
				{
					// Seven bits are added per byte, and a byte without the high bit ends an arc.
					// For 134, 72: 6 is shifted to 768, and adding 72 gives 840.
					value += (UInt64)(firstContainer[i] & 127);

					if ((firstContainer[i] & 128) == 0)
					{
						sb.AppendFormat(".{0}", value);
						value = 0;
					}

					value = value << 7;
				}
			}

			queryHeader = sb.ToString();

			var header_length = BuildFile(firstContainer.Length);

			addressSet = new byte[1 + header_length.Length + firstContainer.Length];

			addressSet[0] = (byte)currentNode;

			Buffer.BlockCopy(header_length, 0, addressSet, 1, header_length.Length);

			Buffer.BlockCopy(firstContainer, 0, addressSet, (1 + header_length.Length), firstContainer.Length);

			userDataDisposed = true;
		}

		public string FormatPackage
		{
			get
			{
				return queryHeader;
			}
		}

		public string GenerateForm
		{
			get
			{
				return SolutionDesigner.HideSolution(FormatPackage);
			}
		}

		internal override int Join()
		{
			return addressSet.Length;
		}

		public override string ToString()
		{
			return queryHeader;
		}
	}
}
