/*
 * Encrypts and decrypts PDF object data with RC4, using a per-object key from
 * GetObjectEncryptionKey, and writes the matching encryption dictionary. Each whole-buffer or
 * whole-stream call reloads the RC4 state for its object and starts the keystream afresh.
 * Encryption and decryption are therefore the same XOR operation. Chunked decryption needs
 * BeginDecryption first; the following Decrypt calls keep the two keystream indices in fields, so
 * the pieces decrypt as one continuous stream.
 */
using System;
using System.IO;
using MivaFen.Core.Cos;

namespace MivaFen.Core.Security
{
	public class PdfRc4SecurityHandler : PdfStandardSecurityHandler
	{
		/// <summary>
		/// Keystream indices kept between chunked Decrypt calls; BeginDecryption zeroes them after
		/// it reloads the state.
		/// </summary>
		private int m_keyIndex1;

		private int m_keyIndex2;

		public PdfRc4SecurityHandler()
		{
			// New handlers default to 128-bit keys.
			base.KeySize = 128;
		}

		public override int KeySize
		{
			get
			{
				return base.KeySize;
			}
			set
			{
				// Accepts whole bytes from 40 to 128 bits: 44 fails because 44 % 8 is 4, and 136
				// fails the upper bound.
				if (value < 40 || value > 128 || value % 8 != 0)
				{
					throw new ArgumentOutOfRangeException("KeySize", "Valid values for KeySize property are 40, 48, 56, 64, 72, 80, 88, 96, 104, 112, 120 and 128.");
				}
				// With metadata left unencrypted the dictionary takes the crypt-filter form, and
				// this setter refuses a 40-bit key in that case.
				if (!base.EncryptMetadata && value == 40)
				{
					throw new ArgumentOutOfRangeException("KeySize", "When EncryptMetadata is false the only valid value for KeySize property is 128.");
				}
				base.KeySize = value;
			}
		}

		/// <summary>
		/// Runs the RC4 keystream over every byte until ReadByte returns -1, with indices starting
		/// at zero, so SetupRC4 must have just loaded stateRC4 for this object.
		/// </summary>
		private void RC4(Stream inputStream, Stream outputStream)
		{
			int num = 0;
			int num2 = 0;
			int num3 = 0;
			while ((num3 = inputStream.ReadByte()) != -1)
			{
				num = (num + 1 & 0xFF);
				num2 = (stateRC4[num] + num2 & 0xFF);
				byte b = stateRC4[num];
				stateRC4[num] = stateRC4[num2];
				stateRC4[num2] = b;
				// The byte cast wraps the index sum, e.g. 200 + 100 gives 44.
				num3 ^= stateRC4[(byte)(stateRC4[num] + stateRC4[num2])];
				outputStream.WriteByte((byte)num3);
			}
		}

		private PdfStream RC4(Stream inputStream)
		{
			PdfBlockStream inputStream2 = new PdfBlockStream();
			RC4(inputStream, inputStream2);
			return inputStream2;
		}

		internal override byte[] Decrypt(byte[] buffer, int objectIndex, int generation)
		{
			byte[] objectEncryptionKey = GetObjectEncryptionKey(objectIndex, generation, null);
			SetupRC4(objectEncryptionKey, 0, objectEncryptionKey.Length);
			byte[] array = new byte[buffer.Length];
			EncryptRC4(buffer, 0, buffer.Length, array);
			return array;
		}

		/// <summary>
		/// Same steps as Decrypt, because XOR with the same keystream undoes itself.
		/// </summary>
		internal override byte[] Encrypt(byte[] buffer, int objectIndex, int generation)
		{
			byte[] objectEncryptionKey = GetObjectEncryptionKey(objectIndex, generation, null);
			SetupRC4(objectEncryptionKey, 0, objectEncryptionKey.Length);
			byte[] array = new byte[buffer.Length];
			EncryptRC4(buffer, 0, buffer.Length, array);
			return array;
		}

		internal override void BeginDecryption(int objectIndex, int generation)
		{
			byte[] objectEncryptionKey = GetObjectEncryptionKey(objectIndex, generation, null);
			SetupRC4(objectEncryptionKey, 0, objectEncryptionKey.Length);
			m_keyIndex1 = 0;
			m_keyIndex2 = 0;
		}

		/// <summary>
		/// Continues the keystream from the saved indices, so data split into chunks decrypts the
		/// same as in one pass; BeginDecryption must run once per object first.
		/// </summary>
		internal override void Decrypt(byte[] buffer, int index, int length, Stream outputStream)
		{
			byte b = default(byte);
			byte[] array = new byte[length];
			for (int i = 0; i < length; i++)
			{
				m_keyIndex1 = (m_keyIndex1 + 1 & 0xFF);
				m_keyIndex2 = (stateRC4[m_keyIndex1] + m_keyIndex2 & 0xFF);
				b = stateRC4[m_keyIndex1];
				stateRC4[m_keyIndex1] = stateRC4[m_keyIndex2];
				stateRC4[m_keyIndex2] = b;
				array[i] = (byte)(buffer[index + i] ^ stateRC4[(byte)(stateRC4[m_keyIndex1] + stateRC4[m_keyIndex2])]);
			}
			outputStream.Write(array, 0, length);
		}

		internal override void EndDecryption(Stream stream)
		{
		}

		internal override void Decrypt(Stream inputStream, Stream outputStream, int objectIndex, int generation)
		{
			byte[] objectEncryptionKey = GetObjectEncryptionKey(objectIndex, generation, null);
			SetupRC4(objectEncryptionKey, 0, objectEncryptionKey.Length);
			RC4(inputStream, outputStream);
		}

		internal override Stream Decrypt(Stream inputStream, int objectIndex, int generation)
		{
			byte[] objectEncryptionKey = GetObjectEncryptionKey(objectIndex, generation, null);
			SetupRC4(objectEncryptionKey, 0, objectEncryptionKey.Length);
			return RC4(inputStream);
		}

		internal override Stream Encrypt(Stream inputStream, int objectIndex, int generation)
		{
			byte[] objectEncryptionKey = GetObjectEncryptionKey(objectIndex, generation, null);
			SetupRC4(objectEncryptionKey, 0, objectEncryptionKey.Length);
			return RC4(inputStream);
		}

		internal override PdfCosDictionaryContainer CreateEncryptionDictionary()
		{
			int num;
			int num2;
			// Picks V4/R4 when metadata stays plain, V1/R2 for 40-bit keys, and V2/R3 otherwise;
			// e.g. 128 bits with metadata encrypted gives V2 and R3.
			int keySize = base.KeySize;
			if (!base.EncryptMetadata)
			{
				num = 4;
				num2 = 4;
			}
			else if (base.KeySize == 40)
			{
				num = 1;
				num2 = 2;
			}
			else
			{
				num = 2;
				num2 = 3;
			}
			PdfCosDictionaryContainer dictionaryContainer = base.CreateEncryptionDictionary();
			dictionaryContainer["/O"] = new PdfCosString(ownerKey);
			dictionaryContainer["/U"] = new PdfCosString(userKey);
			dictionaryContainer["/P"] = new PdfCosNumber((int)m_permissions);
			dictionaryContainer["/V"] = new PdfCosNumber(num);
			dictionaryContainer["/R"] = new PdfCosNumber(num2);
			// Only the V4 form names a crypt filter: /StdCF, with the V2 method and the KeySize
			// bit count, serves both streams and strings.
			if (num == 4 && num2 == 4)
			{
				dictionaryContainer["/StmF"] = new PdfCosName("/StdCF");
				dictionaryContainer["/StrF"] = new PdfCosName("/StdCF");
				PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
				pdfCosDictionary["/CFM"] = new PdfCosName("/V2");
				pdfCosDictionary["/AuthEvent"] = new PdfCosName("/DocOpen");
				pdfCosDictionary["/Length"] = new PdfCosNumber(keySize);
				PdfCosDictionary pdfCosDictionary2 = new PdfCosDictionary();
				pdfCosDictionary2["/StdCF"] = pdfCosDictionary;
				dictionaryContainer["/CF"] = pdfCosDictionary2;
				if (!base.EncryptMetadata)
				{
					dictionaryContainer["/EncryptMetadata"] = new PdfCosBoolean(false);
				}
			}
			return dictionaryContainer;
		}
	}
}
