/*
 * Computes check values and reformats address strings: a two-sum running checksum over the
 * containers of a ContextFactory, an MD5 or SHA-256 digest over a ResourceFactory's text fields, a
 * byte-mixing function built from shifts and masks, and two address routines. One address routine
 * splits an address into separated chunks; the other checks a fixed-length address and strips a
 * looked-up substring from it. The methods are static and share no state. Constants and message
 * strings are fetched through ConfigSetDomainLoader and TextFileTokenDomainLoader at each use.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.Inspector
{
	internal static class ToolbarConverter
	{
		// so-called Fletcher checksum that has more sensitivity for data order (unlike simple checksum)
		public static short LoadDirectory(ContextFactory data)
		{
			// Passes the full container count, so the checksum covers every container.
			return CloneDialog(data, (int) data.XrefContainerCount);
		}

		public static short CloneDialog(ContextFactory data, int firstContainer)
		{
			if (data == null)
				throw new ArgumentNullException(TextFileTokenDomainLoader.CloneDialog(704435));

			if (data.XrefContainerCount == 0)
				throw new ArgumentException(TextFileTokenDomainLoader.CloneDialog(704454));

			// firstContainer is the exclusive upper bound of the loop and must lie within the
			// container count.
			if (firstContainer == 0 || firstContainer > data.XrefContainerCount)
				throw new ArgumentOutOfRangeException(TextFileTokenDomainLoader.CloneDialog(704503));

			// Reset first because each read length below is measured from XrefContainerIndex.
			data.XrefContainerIndex = ConfigSetDomainLoader.ReplaceFile(2722927);

			short sum1 = (short) ConfigSetDomainLoader.ReplaceFile(2722931);
			short sum2 = (short) ConfigSetDomainLoader.ReplaceFile(2722935);
			for (int index = ConfigSetDomainLoader.ReplaceFile(2722939); index < firstContainer; index += ConfigSetDomainLoader.ReplaceFile(2722963))
			{
				// Clamps the last read so it stops at firstContainer rather than taking a full
				// chunk.
				var avail = Math.Min(ConfigSetDomainLoader.ReplaceFile(2722943), (firstContainer - (int) data.XrefContainerIndex));

				// Only the low byte of each read value enters the sum.
				sum2 += (byte) data.ClearFile(avail);

				// One subtraction folds the sum back into range without a division.
				if (sum2 > ConfigSetDomainLoader.ReplaceFile(2722947))
					sum2 = (short) (sum2 - ConfigSetDomainLoader.ReplaceFile(2722951));

				// sum1 adds the running sum2 at each step, so an earlier byte is counted again at
				// every later step.
				sum1 += (short) (sum2);
				if (sum1 > ConfigSetDomainLoader.ReplaceFile(2722955))
					sum1 = (short) (sum1 - ConfigSetDomainLoader.ReplaceFile(2722959));
			}

			// sum1 goes in the high part and sum2 in the low part of the returned short.
			return (short) ((sum1 << ConfigSetDomainLoader.ReplaceFile(2722967)) + sum2);
		}

		public static byte[] ReplaceFile(ResourceFactory data)
		{
			return UnregisterDirectory(data, Encoding.UTF8);
		}

		public static byte[] UnregisterDirectory(ResourceFactory data, Encoding encoding)
		{
			var buffer = new StringBuilder();

			// The four fields are concatenated without delimiters, so different splits of the same
			// text give the same digest.
			buffer.Append(data.MimeType);
			buffer.Append(data.SubType);
			buffer.Append(data.Path);
			buffer.Append(data.QueryString);

			var bytes = encoding.GetBytes(buffer.ToString());

			// HashAlgorithm selects MD5 or SHA-256; any other value falls through to the
			// exception.
			if ((byte) data.HashAlgorithm == ConfigSetDomainLoader.ReplaceFile(2722971))
			{
				using (MD5 md5 = MD5.Create())
				{
					return md5.ComputeHash(bytes);
				}
			}

			if ((byte) data.HashAlgorithm == ConfigSetDomainLoader.ReplaceFile(2722975))
			{
				using (SHA256 sha256 = SHA256.Create())
				{
					return sha256.ComputeHash(bytes);
				}
			}

			throw new InvalidOperationException(TextFileTokenDomainLoader.CloneDialog(704544));
		}

		public static byte JoinControl(long i, byte texture, byte packed, byte mcorOutput)
		{
			// Both shift selectors are reduced before use, and a further test on texture picks
			// which combining rule applies.
			texture = (byte) (texture % ConfigSetDomainLoader.ReplaceFile(2722979));
			packed = (byte) (packed % ConfigSetDomainLoader.ReplaceFile(2722983));

			// In this branch mcorOutput is ORed into the second shifted value; in the other branch
			// it masks that value with AND.
			if ((texture % ConfigSetDomainLoader.ReplaceFile(2722987)) == 0)
				return (byte) (((i >> (texture & ConfigSetDomainLoader.ReplaceFile(2722991))) & ConfigSetDomainLoader.ReplaceFile(2722995)) ^
				               ((i >> (packed & ConfigSetDomainLoader.ReplaceFile(2722999))) | mcorOutput));

			return (byte) (((i >> (texture & ConfigSetDomainLoader.ReplaceFile(2723003))) & ConfigSetDomainLoader.ReplaceFile(2723007)) ^
			               ((i >> (packed & ConfigSetDomainLoader.ReplaceFile(2723011))) & mcorOutput));
		}

		public static string DetachDirectory(string address)
		{
			if (string.IsNullOrEmpty(address))
				throw new ArgumentNullException(TextFileTokenDomainLoader.CloneDialog(43285));

			var buffer = new StringBuilder();

			// Substring throws ArgumentOutOfRangeException when address is shorter than the
			// leading piece.
			buffer.Append(address.Substring(ConfigSetDomainLoader.ReplaceFile(2723015), ConfigSetDomainLoader.ReplaceFile(2723019)));

			var index = ConfigSetDomainLoader.ReplaceFile(2723023);
			while (index < address.Length)
			{
				// A fixed separator character precedes every chunk after the leading piece.
				buffer.Append((char) ConfigSetDomainLoader.ReplaceFile(2723027));

				// The last chunk is clamped to what remains, so an address whose length is not a
				// whole number of chunks still ends cleanly.
				var avail = Math.Min(ConfigSetDomainLoader.ReplaceFile(2723031), (address.Length - index));
				buffer.Append(address.Substring(index, avail));

				index += ConfigSetDomainLoader.ReplaceFile(2723035);
			}

			return buffer.ToString();
		}

		public static string ClearFile(string address)
		{
			if (string.IsNullOrEmpty(address))
				throw new ArgumentNullException(TextFileTokenDomainLoader.CloneDialog(43285));

			// Only one exact length is accepted; anything else throws before any character is
			// read.
			if (address.Length != ConfigSetDomainLoader.ReplaceFile(2723039))
				throw new ArgumentException(TextFileTokenDomainLoader.CloneDialog(704544));

			int[] dash_indexes = new int[ConfigSetDomainLoader.ReplaceFile(2723043)];
			// Fills dash_indexes with positions from ConfigSetDomainLoader; each of these
			// positions must hold the expected character.
			ConfigSetDomainLoader.ClearFile(dash_indexes, 2723047);

			for (int i = ConfigSetDomainLoader.ReplaceFile(2723064); i < dash_indexes.Length; i += ConfigSetDomainLoader.ReplaceFile(2723072))
			{
				var index = dash_indexes[i];
				if (address[index] != ConfigSetDomainLoader.ReplaceFile(2723068))
					throw new ArgumentException(TextFileTokenDomainLoader.CloneDialog(704544));
			}

			var buffer = new StringBuilder(address);
			// Removes every occurrence of the looked-up string and returns the rest.
			buffer.Replace(TextFileTokenDomainLoader.CloneDialog(35258), string.Empty);

			return buffer.ToString();
		}
	}
}
