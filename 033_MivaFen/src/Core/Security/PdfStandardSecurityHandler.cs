/*
 * Implements the password-based standard security scheme for PDF. It derives the owner entry, the
 * file key and the user entry from passwords, permissions and the document ID, checks a supplied
 * password against a file's entries, and derives per-object keys. InitializeEncryption runs four
 * steps in a fixed order, and each step reads what the previous one wrote into the shared fields.
 * RC4 calls share one state array that SetupRC4 must fill before EncryptRC4 runs. When a file is
 * read, CalculateSecurityHandler builds an RC4 or AES subclass from the encryption dictionary,
 * then tries the password first as user password and, failing that, as owner password. Keys of 256
 * bits take a SHA-256 path, with optional strong hashing, instead of the MD5 and RC4 steps.
 */
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.IO;
using MivaFen.Core.Structure;
using System;
using System.IO;
using System.Linq;
using System.Text;
using MivaFen.Uwp;

namespace MivaFen.Core.Security
{
	/// <summary>
	/// Represents base functionality for standard security handler.
	/// </summary>
	public abstract class PdfStandardSecurityHandler : PdfSecurityHandler
	{
		#region Private fields

		/// <summary>
		/// When false, InitializeEncryptionKey appends four 0xFF bytes to the hash input;
		/// CreateStandardSecurityHandler reads it from the dictionary for revisions 4 to 6.
		/// </summary>
		private bool m_encryptMetadata;

		private string m_userPassword;

		private string m_ownerPassword;

		/// <summary>
		/// Key length in bits; it chooses between the MD5/RC4 path and the 256-bit SHA path,
		/// decides whether extra hash rounds run, and sets the owner RC4 key length to bits / 8,
		/// e.g. 5 bytes for 40.
		/// </summary>
		private int m_encryptionKeyBitSize;

		private int m_revision;

		private bool m_stateFlag;

		/// <summary>
		/// Permission bits as read from or written to the P entry; only the low 32 bits are hashed
		/// into the key.
		/// </summary>
		private long m_permissions;

		/// <summary>
		/// File key of KeySize / 8 bytes, written by InitializeEncryptionKey and read by
		/// InitializeUserKey and GetObjectEncryptionKey.
		/// </summary>
		private byte[] m_encryptionKey;

		/// <summary>
		/// Byte length of each per-object key, set at the end of InitializeEncryption; it is at
		/// most 16 because it is cut from one MD5 digest.
		/// </summary>
		private int m_encryptionKeyLength;

		/// <summary>
		/// Shared MD5 digest, recreated by InitializeEncryption and by the older-revision branch of
		/// ValidateOwnerPassword before they hash.
		/// </summary>
		internal Md5Digest m_md5;

		/// <summary>
		/// Bytes that InitializePasswords pads; set from UserPassword, or overwritten with the
		/// recovered padded user password by ValidateOwnerPassword.
		/// </summary>
		private byte[] m_userPasswordBytes;

		/// <summary>
		/// Fixed 32-byte padding appended to short passwords and also hashed into the newer user
		/// entry.
		/// </summary>
		private byte[] m_intialPasswordStringPadded = new byte[] {0x28, 0xBF, 0x4E, 0x5E, 0x4E, 0x75, 0x8A, 0x41,
			0x64, 0x00, 0x4E, 0x56, 0xFF, 0xFA, 0x01, 0x08, 0x2E, 0x2E, 0x00, 0xB6, 0xD0, 0x68, 0x3E, 0x80, 0x2F,
			0x0C, 0xA9, 0xFE, 0x64, 0x53, 0x69, 0x7A, };

		/// <summary>
		/// RC4 permutation shared by every SetupRC4/EncryptRC4 pair, so a SetupRC4 call replaces
		/// the state any earlier setup left.
		/// </summary>
		protected byte[] stateRC4 = new byte[256];

		/// <summary>
		/// Owner entry (O), 32 bytes; it is hashed into the file key, so InitializeOwnerKey must
		/// fill it before InitializeEncryptionKey runs.
		/// </summary>
		protected byte[] ownerKey = new byte[32];

		private byte[] m_ownerPasswordPadded = new byte[32];

		/// <summary>
		/// User entry (U), 32 bytes, filled by InitializeUserKey; older-revision validation
		/// compares it with the file's U entry.
		/// </summary>
		protected byte[] userKey = new byte[32];

		private byte[] m_userPasswordPadded = new byte[32];

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets if document metadata is encrypted.
		/// </summary>
		public bool EncryptMetadata
		{
			get
			{
				return m_encryptMetadata;
			}
			set
			{
				m_encryptMetadata = value;

				// Turning metadata encryption on raises a key below 128 bits to 128; turning it
				// off leaves the size alone.
				if (m_encryptMetadata)
					if (m_encryptionKeyBitSize < 128)
						m_encryptionKeyBitSize = 128;
			}
		}

		/// <summary>
		/// Gets or sets user password.
		/// </summary>
		public string UserPassword
		{
			get
			{
				return m_userPassword;
			}
			set
			{
				m_userPassword = value;

				if (m_userPassword != null)
				{
					// The bytes are cached here so InitializePasswords can pad them; a null
					// password clears the cache, and the default padding is then used alone.
					m_userPasswordBytes = PdfEncoding.Standard.GetBytes(m_userPassword);
				}
				else
				{
					m_userPasswordBytes = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets owner password.
		/// </summary>
		public string OwnerPassword
		{
			get
			{
				return m_ownerPassword;
			}
			set
			{
				m_ownerPassword = value;
			}
		}

		/// <summary>
		/// Gets or sets encryption key length in bits.
		/// </summary>
		public virtual int KeySize
		{
			get
			{
				return m_encryptionKeyBitSize;
			}
			set
			{
				m_encryptionKeyBitSize = value;
			}
		}

		/// <summary>
		/// Gets or sets permission to print the document.
		/// </summary>
		public bool EnablePrint
		{
			get
			{
				// Each permission property tests or sets one bit of m_permissions and leaves all
				// other bits untouched.
				return ((m_permissions & 4L) == 4L);
			}
			set
			{
				if (value)
				{
					m_permissions |= 4L;
				}
				else
				{
					m_permissions &= ~4L;
				}
			}
		}

		/// <summary>
		/// Gets or sets permission to print the document in high quality.
		/// </summary>
		public bool HighQualityPrint
		{
			get
			{
				return ((m_permissions & 2048L) == 2048L);
			}
			set
			{
				if (value)
				{
					m_permissions |= 2048L;
				}
				else
				{
					m_permissions &= ~2048L;
				}
			}
		}

		/// <summary>
		/// Gets or sets permission to modify the contents of the document.
		/// </summary>
		public bool EnableDocumentChange
		{
			get
			{
				return ((m_permissions & 8L) == 8L);
			}
			set
			{
				if (value)
				{
					m_permissions |= 8L;
				}
				else
				{
					m_permissions &= ~8L;
				}
			}
		}

		/// <summary>
		/// Gets or sets permission to add or modify annotations and form fields.
		/// </summary>
		public bool EnableAnnotationsAndFieldsEdit
		{
			get
			{
				return ((m_permissions & 32L) == 32L);
			}
			set
			{
				if (value)
				{
					m_permissions |= 32L;
				}
				else
				{
					m_permissions &= ~32L;
				}
			}
		}

		/// <summary>
		/// Gets or sets permission to fill exsisting in-teractive form fields.
		/// </summary>
		public bool EnableFormsFill
		{
			get
			{
				return ((m_permissions & 256L) == 256L);
			}
			set
			{
				if (value)
				{
					m_permissions |= 256L;
				}
				else
				{
					m_permissions &= ~256L;
				}
			}
		}

		/// <summary>
		/// Gets or sets permission to assemble the document.
		/// </summary>
		public bool EnableDocumentAssembly
		{
			get
			{
				return ((m_permissions & 1024L) == 1024L);
			}
			set
			{
				if (value)
				{
					m_permissions |= 1024L;
				}
				else
				{
					m_permissions &= ~1024L;
				}
			}
		}

		/// <summary>
		/// Gets or sets permission to extract content.
		/// </summary>
		public bool EnableContentExtraction
		{
			get
			{
				return ((m_permissions & 16L) == 16L);
			}
			set
			{
				if (value)
				{
					m_permissions |= 16L;
				}
				else
				{
					m_permissions &= ~16L;
				}
			}
		}

		/// <summary>
		/// Gets or sets permission to accessibility extract content.
		/// </summary>
		public bool EnableContentExtractionForAccessibility
		{
			get
			{
				return ((m_permissions & 512L) == 512L);
			}
			set
			{
				if (value)
				{
					m_permissions |= 512L;
				}
				else
				{
					m_permissions &= ~512L;
				}
			}
		}

		/// <summary>
		/// Gets or sets the security handler revision.
		/// </summary>
		internal int Revision
		{
			get
			{
				return m_revision;
			}
			set
			{
				m_revision = value;
			}
		}

		internal bool StateFlag
		{
			get
			{
				return m_stateFlag;
			}
			set
			{
				m_stateFlag = value;
			}
		}

		/// <summary>
		/// Gets or sets the raw permission flags.
		/// </summary>
		internal long Permissions
		{
			get
			{
				return m_permissions;
			}
			set
			{
				m_permissions = value;
			}
		}

		#endregion

		/// <summary>
		/// Intitialize and empty instance of class MivaFen.Core.Security.PdfStandardSecurityHandler.
		/// </summary>
		public PdfStandardSecurityHandler()
			: base()
		{
			// 4294967292 is 0xFFFFFFFC: bits 1 and 2 are clear and every bit tested by the
			// permission properties is set, so all of them return true until changed.
			m_permissions = 4294967292L;
			m_userPassword = null;
			m_ownerPassword = null;
			m_encryptionKeyBitSize = 128;
			m_encryptMetadata = true;
		}

		internal override void InitializeEncryption()
		{
			// Passing null makes InitializeOwnerKey compute the owner key from the padded
			// passwords instead of copying one from a file.
			InitializeEncryption(null);
		}

		/// <summary>
		/// Sets up owner key, encryption key and user key.
		/// </summary>
		internal virtual void InitializeEncryption(byte[] ownerKeyEntry)
		{
			m_md5 = new Md5Digest();

			// Pad user and owner passwords
			InitializePasswords();

			// Initialize owner key
			InitializeOwnerKey(ownerKeyEntry);

			// Needs the padded user password and ownerKey from the two previous steps.
			InitializeEncryptionKey();

			// Needs m_encryptionKey, so it must come last. The per-object key length set next is
			// 16 bytes for 128-bit keys and bits / 8 + 5 otherwise, e.g. 10 bytes for 40 bits,
			// capped at 16.
			InitializeUserKey();

			// Calculate object encryption key length.
			if (m_encryptionKeyBitSize == 128)
				m_encryptionKeyLength = 16;
			else
				m_encryptionKeyLength = Math.Min(m_encryptionKeyBitSize / 8 + 5, 16);
		}

		/// <summary>
		/// Pads user and owner passwords to 32 bytes using the default padding.
		/// </summary>
		private void InitializePasswords()
		{
			// A null user password becomes the whole default padding; an empty one ends the same
			// way, since zero bytes are copied and then 32 padding bytes.
			if (m_userPasswordBytes == null)
				Array.Copy(m_intialPasswordStringPadded, 0, m_userPasswordPadded, 0, 32);
			else
			{
				// Longer passwords are cut to 32 bytes; shorter ones keep their bytes at the
				// start, followed by the start of the padding, e.g. 5 password bytes plus the
				// first 27 padding bytes.
				Array.Copy(m_userPasswordBytes, 0, m_userPasswordPadded, 0, Math.Min(m_userPasswordBytes.Length, 32));

				if (m_userPasswordBytes.Length < 32)
					Array.Copy(m_intialPasswordStringPadded, 0, m_userPasswordPadded, m_userPassword.Length, 32 - m_userPasswordBytes.Length);
			}

			// Pad owner password
			byte[] ownerPass = m_ownerPassword == null ? null : PdfEncoding.Standard.GetBytes(m_ownerPassword);
			// The owner password is encoded here rather than in its setter; null or empty falls
			// back to the default padding alone.
			if (ownerPass == null || ownerPass.Length == 0)
				Array.Copy(m_intialPasswordStringPadded, 0, m_ownerPasswordPadded, 0, 32);
			else
			{

				Array.Copy(ownerPass, 0, m_ownerPasswordPadded, 0, Math.Min(ownerPass.Length, 32));

				if (m_ownerPassword.Length < 32)
					Array.Copy(m_intialPasswordStringPadded, 0, m_ownerPasswordPadded, m_ownerPassword.Length, 32 - m_ownerPassword.Length);
			}
		}

		/// <summary>
		/// Computes the encryption key from the padded user password, owner key, permissions and document ID.
		/// </summary>
		private void InitializeEncryptionKey()
		{
			// One byte per 8 bits, e.g. 16 for 128; the digest below has only 16 bytes, so the
			// final copy needs keyLength of at most 16.
			int keyLength = m_encryptionKeyBitSize / 8;

			m_encryptionKey = new byte[keyLength];

			// Set up buffer for md5 hash
			MemoryStream stream = new MemoryStream();
			// Hash input order: padded user password, owner entry, permissions, document ID, then
			// the optional metadata marker.
			stream.Write(m_userPasswordPadded, 0, m_userPasswordPadded.Length);
			stream.Write(ownerKey, 0, ownerKey.Length);

			long permissionsValue = Permissions;
			byte[] permissions = new byte[4];
			// The low 32 bits are written little-endian; the default 4294967292 becomes FC FF FF
			// FF.
			permissions[0] = (byte)permissionsValue;
			permissions[1] = (byte)(permissionsValue >> 8);
			permissions[2] = (byte)(permissionsValue >> 16);
			permissions[3] = (byte)(permissionsValue >> 24);
			stream.Write(permissions, 0, 4);

			// With a null document ID, the key depends only on the password, the owner entry and
			// the permissions.
			if (documentID != null)
				stream.Write(documentID, 0, documentID.Length);

			if (!m_encryptMetadata)
				// Add four 0xFF bytes if metadata is not encrypted
				stream.Write(new byte[]
				{
					0xFF, 0xFF, 0xFF, 0xFF
				}, 0, 4);

			byte[] hashBytes = m_md5.ComputeHash(stream.ToArray());

			// For keys other than 40 bits, or for revision 3, the digest is rehashed 50 more
			// times; 40-bit keys at other revisions use the first digest directly.
			if (m_encryptionKeyBitSize != 40 || m_revision == 3)
			{
				for (int index = 0; index < 50; index++)
				{
					// Each round hashes only the first keyLength bytes of the previous digest,
					// e.g. all 16 for 128 bits but only 5 for 40 bits at revision 3.
					hashBytes = m_md5.ComputeHash(hashBytes, 0, keyLength);
					m_md5.Reset();
				}
			}

			Array.Copy(hashBytes, 0, m_encryptionKey, 0, m_encryptionKey.Length);
		}

		/// <summary>
		/// Initializes owner key. Takes it from the given owner key entry or computes it from the padded passwords.
		/// </summary>
		private void InitializeOwnerKey(byte[] ownerKeyEntry)
		{
			// A supplied entry is copied, at most 32 bytes; a shorter one leaves the rest of
			// ownerKey unchanged.
			if (ownerKeyEntry == null)
			{
				// Hash owner password.
				byte[] hash = m_md5.ComputeHash(m_ownerPasswordPadded);
				byte[] hashOut;

				// Validate revision
				if (m_encryptionKeyBitSize != 40 || m_revision == 3)
				{
					// In revision >2 compute hash 50 times.
					for (int i = 0; i < 50; i++)
					{
						hash = m_md5.ComputeHash(hash);
					}
				}

				// The RC4 key is the first bits / 8 bytes of the digest, e.g. 5 bytes for 40 bits
				// or 16 for 128.
				hashOut = new byte[m_encryptionKeyBitSize / 8];
				Array.Copy(hash, 0, hashOut, 0, hashOut.Length);

				// Encrypt padded user password with hash
				SetupRC4(hashOut, 0, hashOut.Length);
				// Encrypts the padded user password into ownerKey, so ValidateOwnerPassword can
				// later decrypt it back with the owner password.
				EncryptRC4(m_userPasswordPadded, 0, ownerKey.Length, ownerKey);

				// After encryption we must validate revision
				if (m_encryptionKeyBitSize != 40 || m_revision == 3)
				{
					// In revision >2 encrypt owner key in 19 more rounds.
					for (int i = 1; i < 20; i++)
					{
						for (int j = 0; j < hashOut.Length; j++)
						{
							// Round i uses the digest prefix with each byte XORed with i;
							// ValidateOwnerPassword undoes the rounds by running i from 19 down to
							// 0.
							hashOut[j] = (byte)(hash[j] ^ i);
						}

						SetupRC4(hashOut, 0, hashOut.Length);
						EncryptRC4(ownerKey, 0, ownerKey.Length, ownerKey);
					}
				}
			}
			else
			{
				Array.Copy(ownerKeyEntry, 0, ownerKey, 0, Math.Min(ownerKey.Length, ownerKeyEntry.Length));
			}
		}

		/// <summary>
		/// Computes user key from the encryption key.
		/// </summary>
		private void InitializeUserKey()
		{
			// Newer scheme: the user entry encrypts an MD5 of the padding and the document ID
			// instead of the padding itself.
			if (m_encryptionKeyBitSize != 40 || m_revision == 3)
			{
				MemoryStream stream = new MemoryStream();
				stream.Write(m_intialPasswordStringPadded, 0, m_intialPasswordStringPadded.Length);
				if (documentID != null)
					stream.Write(documentID, 0, documentID.Length);

				byte[] hash = m_md5.ComputeHash(stream.ToArray());
				// Only these 16 digest bytes are encrypted; the rounds below touch only them.
				Array.Copy(hash, 0, userKey, 0, 16);

				SetupRC4(m_encryptionKey, 0, m_encryptionKey.Length);
				EncryptRC4(userKey, 0, userKey.Length, userKey);

				for (int i = 1; i < 20; i++)
				{
					for (int j = 0; j < m_encryptionKey.Length; j++)
					{
						// The digest array is reused as the round key: the file key XORed with the
						// round number, for rounds 1 to 19.
						hash[j] = (byte)(m_encryptionKey[j] ^ i);
					}

					SetupRC4(hash, 0, m_encryptionKey.Length);
					EncryptRC4(userKey, 0, 16, userKey);
				}

				// Fill the rest of the user key with arbitrary bytes
				Random random = new Random();
				for (int i = 16; i < 32; i++)
				{
					// Bytes 16 to 31 are random, so U differs between runs; ValidateUserPassword
					// compares only the first 16 bytes in this scheme.
					userKey[i] = (byte)random.Next(256);
				}
				return;
			}

			// 40-bit keys at other revisions: the user entry is the 32-byte padding encrypted with
			// the file key, and all 32 bytes are compared on validation.
			SetupRC4(m_encryptionKey, 0, m_encryptionKey.Length);
			EncryptRC4(m_intialPasswordStringPadded, 0, m_intialPasswordStringPadded.Length, userKey);
		}

		/// <summary>
		/// Gets encryption key for a given objectNumber and generationNumber.
		/// </summary>
		protected byte[] GetObjectEncryptionKey(int objectID, int generationNumber, byte[] salt)
		{
			// Packs the low 3 bytes of the object number and the low 2 bytes of the generation,
			// little-endian; object 300, generation 0 gives 2C 01 00 00 00.
			byte[] numbers = new byte[5];
			numbers[0] = (byte)objectID;
			numbers[1] = (byte)(objectID >> 8);
			numbers[2] = (byte)(objectID >> 16);
			numbers[3] = (byte)(generationNumber);
			numbers[4] = (byte)(generationNumber >> 8);

			MemoryStream stream = new MemoryStream();
			stream.Write(m_encryptionKey, 0, m_encryptionKey.Length);
			stream.Write(numbers, 0, numbers.Length);
			// The optional salt follows the numbers; with a null salt the input is the file key
			// plus five bytes.
			if (salt != null)
				stream.Write(salt, 0, salt.Length);

			byte[] hash = m_md5.ComputeHash(stream.ToArray());

			// The key is the first m_encryptionKeyLength bytes of the MD5, so InitializeEncryption
			// must have run before this is called.
			byte[] encryptionKey = new byte[m_encryptionKeyLength];
			Array.Copy(hash, 0, encryptionKey, 0, m_encryptionKeyLength);

			return encryptionKey;
		}

		/// <summary>
		/// Seteup RC4 stream.
		/// </summary>
		protected void SetupRC4(byte[] key, int offset, int length)
		{
			int keyIndex = 0;
			int stateIndex = 0;

			// RC4 key scheduling: start from the identity permutation, then swap entries as the
			// key bytes direct.
			for (int i = 0; i < 256; i++)
			{
				stateRC4[i] = (byte)i;
			}

			for (int i = 0; i < 256; i++)
			{
				stateIndex = (key[keyIndex + offset] + stateRC4[i] + stateIndex) & 255;
				byte temp = stateRC4[i];
				stateRC4[i] = stateRC4[stateIndex];
				stateRC4[stateIndex] = temp;
				// The key index wraps at length, so short keys repeat; length must be at least 1,
				// or the modulo throws.
				keyIndex = (keyIndex + 1) % length;
			}
		}

		/// <summary>
		/// Encrypts or dencrypts data with RC4 algorithm.
		/// </summary>
		protected void EncryptRC4(byte[] dataIn, int offset, int length, byte[] dataOut)
		{
			// length becomes the end index, so input bytes offset to offset + length - 1 map to
			// output bytes 0 to length - 1.
			length = length + offset;
			// i and j restart at zero on every call while the permutation carries over, so two
			// calls do not continue one keystream; each caller here makes one call per SetupRC4.
			int i = 0, j = 0, k;
			byte temp;

			for (k = offset; k < length; k++)
			{
				i = (i + 1) & 255;
				j = (stateRC4[i] + j) & 255;
				temp = stateRC4[i];
				stateRC4[i] = stateRC4[j];
				stateRC4[j] = temp;
				// Each output byte is written after its input byte is read, so dataIn and dataOut
				// may be the same array when offset is 0, as callers here use them.
				dataOut[k - offset] = (byte)(dataIn[k] ^ stateRC4[(stateRC4[i] + stateRC4[j]) & 255]);
			}
		}

		/// <summary>
		/// Returns whether the stored user password matches the file's U entry; for older revisions
		/// it also leaves the keys set up from that password.
		/// </summary>
		internal bool ValidateUserPassword(byte[] userKeyEntry, byte[] ownerKeyEntry)
		{
			bool result = true;

			// For 256-bit keys, U holds a 32-byte hash, then an 8-byte validation salt at byte 32
			// and an 8-byte key salt at byte 40.
			if (m_encryptionKeyBitSize == 256)
			{
				byte[] hashedPasswordSalt = new byte[8];
				byte[] encrytptionKeySalt = new byte[8];

				Array.Copy(userKeyEntry, 32, hashedPasswordSalt, 0, 8);
				Array.Copy(userKeyEntry, 40, encrytptionKeySalt, 0, 8);

				// A null password is checked as empty; the normalized text is UTF-8 encoded and
				// cut to 127 bytes, e.g. a 200-byte password uses its first 127.
				string interm = PasswordNormalizer.Normalize(m_userPassword ?? "");
				byte[] intermBytes = System.Text.Encoding.UTF8.GetBytes(interm);
				int intermLen = intermBytes.Length > 127 ? 127 : intermBytes.Length;

				byte[] hash = new byte[intermLen + 8];
				Array.Copy(intermBytes, 0, hash, 0, intermLen);
				Array.Copy(hashedPasswordSalt, 0, hash, intermLen, 8);

				Sha256Digest hash256 = new Sha256Digest();
				// Revision 5 compares SHA-256 of password plus validation salt directly; revision
				// 6 feeds that hash into ComputeStrongHash with no user entry.
				byte[] computedHash = hash256.ComputeHash(hash);

				if (m_revision == 6)
				{
					if (intermLen < intermBytes.Length)
					{
						byte[] intermTrimmed = new byte[intermLen];
						Buffer.BlockCopy(intermBytes, 0, intermTrimmed, 0, intermLen);
						intermBytes = intermTrimmed;
					}
					computedHash = ComputeStrongHash(intermBytes, computedHash, null);
				}

				// Only the first 32 bytes of U are compared; the salts are not.
				for (int i = 0; i < 32; i++)
				{
					if (userKeyEntry[i] != computedHash[i])
					{
						result = false;
						break;
					}
				}
			}
			else
			{
				// For older revisions compute the keys and compare the user key.
				InitializeEncryption(ownerKeyEntry);

				// InitializeEncryption above copies ownerKey from the file's O entry. The newer
				// scheme then compares 16 bytes, since the rest of userKey is random; 40-bit keys
				// at other revisions compare all 32.
				int revisionLen = (m_encryptionKeyBitSize != 40 || m_revision == 3) ? 16 : 32;
				for (int i = 0; i < revisionLen; i++)
				{
					if (userKeyEntry[i] != userKey[i])
					{
						result = false;
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Returns whether the stored owner password matches; for older revisions it recovers the
		/// user password from O and then validates that.
		/// </summary>
		internal bool ValidateOwnerPassword(byte[] userKeyEntry, byte[] ownerKeyEntry)
		{
			if (m_encryptionKeyBitSize == 256)
			{
				byte[] hashedPasswordSalt = new byte[8];
				byte[] encryptionKeySalt = new byte[8];

				Array.Copy(ownerKeyEntry, 32, hashedPasswordSalt, 0, 8);
				Array.Copy(ownerKeyEntry, 40, encryptionKeySalt, 0, 8);

				string interm = PasswordNormalizer.Normalize(m_ownerPassword ?? "");
				byte[] intermBytes = System.Text.Encoding.UTF8.GetBytes(interm);
				int intermLen = intermBytes.Length > 127 ? 127 : intermBytes.Length;

				// The owner hash input is password bytes, validation salt and the first 48 bytes
				// of U, at most 127 + 8 + 48 = 183 bytes.
				byte[] hash = new byte[intermLen + 8 + 48];
				Array.Copy(intermBytes, 0, hash, 0, intermLen);
				Array.Copy(hashedPasswordSalt, 0, hash, intermLen, 8);
				Array.Copy(userKeyEntry, 0, hash, intermLen + 8, 48);

				Sha256Digest hash256 = new Sha256Digest();
				byte[] computedHash = hash256.ComputeHash(hash);

				if (m_revision == 6)
				{
					// The strong hash takes exactly the 48-byte U as its extra input.
					if (userKeyEntry.Length > 48)
					{
						byte[] userKeyTrimmed = new byte[48];
						Buffer.BlockCopy(userKeyEntry, 0, userKeyTrimmed, 0, 48);
						userKeyEntry = userKeyTrimmed;
					}
					if (intermLen < intermBytes.Length)
					{
						byte[] intermTrimmed = new byte[intermLen];
						Buffer.BlockCopy(intermBytes, 0, intermTrimmed, 0, intermLen);
						intermBytes = intermTrimmed;
					}
					computedHash = ComputeStrongHash(intermBytes, computedHash, userKeyEntry);
				}

				bool result = true;
				for (int i = 0; i < 32; i++)
				{
					if (ownerKeyEntry[i] != computedHash[i])
					{
						result = false;
						break;
					}
				}

				return result;
			}

			// For older revisions the RC4 key is rebuilt exactly as InitializeOwnerKey builds it,
			// from the padded owner password.
			m_md5 = new Md5Digest();
			InitializePasswords();

			// Hash owner password.
			byte[] ownerHash = m_md5.ComputeHash(m_ownerPasswordPadded);
			byte[] rc4Key, userPassword;

			if (m_encryptionKeyBitSize != 40 || m_revision == 3)
			{
				for (int i = 0; i < 50; i++)
				{
					ownerHash = m_md5.ComputeHash(ownerHash);
				}
			}

			rc4Key = new byte[m_encryptionKeyBitSize / 8];
			Array.Copy(ownerHash, 0, rc4Key, 0, rc4Key.Length);

			// Decrypt the padded user password from the owner key entry
			userPassword = new byte[32];
			// A single RC4 pass built O here, and RC4 is its own inverse, so one pass recovers the
			// padded user password.
			if (m_encryptionKeyBitSize == 40 && m_revision != 3)
			{
				SetupRC4(rc4Key, 0, rc4Key.Length);
				EncryptRC4(ownerKeyEntry, 0, Math.Min(ownerKeyEntry.Length, userPassword.Length), userPassword);
			}
			else
			{
				Array.Copy(ownerKeyEntry, 0, userPassword, 0, Math.Min(userPassword.Length, ownerKeyEntry.Length));
				// The 20 rounds are undone in reverse, from the key XOR 19 down to the key XOR 0,
				// which is the plain digest prefix used first when O was built.
				for (int i = 19; i >= 0; i--)
				{
					for (int j = 0; j < rc4Key.Length; j++)
					{
						rc4Key[j] = (byte)(ownerHash[j] ^ i);
					}

					SetupRC4(rc4Key, 0, rc4Key.Length);
					EncryptRC4(userPassword, 0, userPassword.Length, userPassword);
				}
			}

			// The recovered 32 bytes replace the password bytes, so InitializePasswords copies
			// them whole without adding padding.
			m_userPasswordBytes = userPassword;

			// Validate the recovered user password
			return ValidateUserPassword(userKeyEntry, ownerKeyEntry);
		}

		/// <summary>
		/// Iterated hash for revision 6: each round repeats password, k and optional u 64 times,
		/// encrypts the result with AES keyed from k, and hashes that with SHA-256, SHA-384 or
		/// SHA-512.
		/// </summary>
		protected byte[] ComputeStrongHash(byte[] password, byte[] k, byte[] u)
		{
			MessageDigest[] hashAlgorithms = new MessageDigest[3];
			hashAlgorithms[0] = new Sha256Digest();
			hashAlgorithms[1] = new Sha512Digest(384);
			hashAlgorithms[2] = new Sha512Digest(512);

			// 64 repetitions of at most 127 + 64 + 48 bytes need 15296 bytes, well within 65536.
			byte[] data = new byte[65536];
			byte[] keyFirstHalf = new byte[16];
			byte[] keySecondHalf = new byte[16];
			int dataLen = 0;
			// Starts at 1 so the loop test can read block[0] before the first round.
			int length = 1;
			byte[] block = new byte[65536];

			// At least 64 rounds run; after that, round i runs only while the last encrypted byte
			// exceeds i - 32, e.g. at i = 64 the loop ends if that byte is 32 or less, and no more
			// than 287 rounds can run.
			for (int i = 0; i < 64 || i - 32 < block[length - 1]; i++)
			{
				dataLen = 0;

				for (int j = 0; j < 64; j++)
				{
					Buffer.BlockCopy(password, 0, data, dataLen, password.Length);
					dataLen += password.Length;
					Buffer.BlockCopy(k, 0, data, dataLen, k.Length);
					dataLen += k.Length;

					if (u != null)
					{
						Buffer.BlockCopy(u, 0, data, dataLen, u.Length);
						dataLen += u.Length;
					}
				}
				// 64 times any input length is a multiple of 16, so AES covers whole blocks, e.g.
				// 10 + 32 bytes repeated gives 2688.
				length = dataLen;

				// Only the first 32 bytes of k are used, even after a 48- or 64-byte hash.
				Buffer.BlockCopy(k, 0, keyFirstHalf, 0, 16);
				Buffer.BlockCopy(k, 16, keySecondHalf, 0, 16);

				AesCipher encAlgo = new AesCipher();
				// Key is the first 16 bytes of k and IV the second 16; AesCipher.Initialize takes
				// them in (iv, key) order, so the second half is passed first.
				encAlgo.Initialize(true, keySecondHalf, keyFirstHalf);

				dataLen = 0;
				while (dataLen < length)
				{
					encAlgo.ProcessBlock(data, dataLen, block, dataLen);

					dataLen += 16;
				}

				// The sum of the first 16 encrypted bytes modulo 3 picks the hash: 0 gives
				// SHA-256, 1 SHA-384, 2 SHA-512; sixteen bytes of value 1 give 1.
				int size = 0;
				for (int m = 0; m < 16; m++)
				{
					size %= 3;
					size += block[m] % 3;
					size %= 3;
				}

				k = hashAlgorithms[size].ComputeHash(block, 0, length);

			}

			// SHA-384 and SHA-512 results are cut to the 32 bytes compared with U or O.
			if (k.Length > 32)
			{
				byte[] trim = new byte[32];
				Buffer.BlockCopy(k, 0, trim, 0, 32);
				k = trim;
			}

			return k;
		}

		internal override byte[] DecryptData(byte[] input, int objectNumber, int generationNumber)
		{
			return input;
		}

		internal override byte[] EncryptData(byte[] input, int objectNumber, int generationNumber)
		{
			return input;
		}

		internal override Stream DecryptData(Stream input, int objectNumber, int generationNumber)
		{
			return null;
		}

		internal override Stream EncryptData(Stream input, int objectNumber, int generationNumber)
		{
			return null;
		}

		/// <summary>
		/// Writes the key length in bits, O, U and P; the int cast keeps the low 32 bits, so
		/// 4294967292 is written as -4.
		/// </summary>
		internal override PdfCosDictionaryContainer ExportSystemData()
		{
			PdfCosDictionaryContainer dict = new PdfCosDictionaryContainer();

			dict[PdfNames.Filter] = PdfNames.Standard;
			dict[PdfNames.Length] = new PdfCosNumber(m_encryptionKeyBitSize);
			dict[PdfNames.O] = new PdfCosString(ownerKey);
			dict[PdfNames.U] = new PdfCosString(userKey);
			dict[PdfNames.P] = new PdfCosNumber((int)Permissions);

			return dict;
		}

		/// <summary>
		/// Builds and authenticates the handler for an opened file; a null dictionary means the
		/// file is not encrypted.
		/// </summary>
		internal static PdfSecurityHandler CalculateSecurityHandler(PdfCosDictionary encryptionInfo, byte[] documentID, string password)
		{
			if (encryptionInfo == null)
			{
				return new PdfNoEncryptionSecurityHandler();
			}

			byte[] userKey, ownerKey, userEncryptionKey, ownerEncryptionKey, encryptedPermissions;
			PdfStandardSecurityHandler encProvider = CreateStandardSecurityHandler(encryptionInfo, documentID, password,
				out userKey, out ownerKey, out userEncryptionKey, out ownerEncryptionKey, out encryptedPermissions);

			// Authenticate with the user password first
			bool authenticationResultUser = encProvider.ValidateUserPassword(userKey, ownerKey);

			// If user password failed validate with owner password
			if (!authenticationResultUser)
			{
				// In any case if both passwords fail throw exception.
				if (!encProvider.ValidateOwnerPassword(userKey, ownerKey))
				{
					// Reached only when the one password fails both as user and as owner password.
					throw new PdfInvalidPasswordException("Can not decrypt pdf file. Invalid password.");
				}
			}

			// 256-bit handlers still need the file key derived; the flag tells whether the user or
			// the owner password matched.
			if (encProvider.KeySize == 256)
			{
				(encProvider as PdfAesSecurityHandler).ComputeFileKey(authenticationResultUser, userKey, userEncryptionKey, ownerKey, ownerEncryptionKey, encryptedPermissions);
			}

			return encProvider;
		}

		internal static PdfStandardSecurityHandler CreateStandardSecurityHandler(PdfCosDictionary encryptionInfo, byte[] documentID, string password,
			out byte[] userKey, out byte[] ownerKey, out byte[] userEncryptionKey, out byte[] ownerEncryptionKey, out byte[] encryptedPermissions)
		{
			// Only the standard filter is handled; a missing Filter reads as empty and is rejected
			// too.
			if (encryptionInfo.GetKeyValueAsName("/Filter", "") != "/Standard")
			{
				throw new PdfEncryptionException("Unknown encryption filter.");
			}

			int v = encryptionInfo.GetKeyValueAsInt("/V", -1);
			int r = encryptionInfo.GetKeyValueAsInt("/R", -1);

			// Accepted V/R pairs are (1,2), (1,3), (2,2), (2,3), (4,4), (5,5) and (5,6); anything
			// else, including missing values read as -1, is rejected.
			if ((v != 1 || r != 2) && (v != 1 || r != 3) && (v != 2 || r != 3) && (v != 2 || r != 2) && (v != 5 || r != 5) && (v != 5 || r != 6) && (v != 4 || r != 4))
			{
				throw new PdfEncryptionException("Unknown encryption algorithm.");
			}

			long permissions = (long)encryptionInfo.GetKeyValueAsNumber("/P", -1d);

			int encryptionKeyLength = 0; /* bit */

			userKey = encryptionInfo.GetKeyValueAsBytes("/U", null);
			if (userKey == null)
			{
				throw new PdfEncryptionException("/U key is mising.");
			}

			ownerKey = encryptionInfo.GetKeyValueAsBytes("/O", null);
			if (ownerKey == null)
			{
				throw new PdfEncryptionException("/O key is mising.");
			}

			// Additional keys used by the AES-256 revisions.
			userEncryptionKey = encryptionInfo.GetKeyValueAsBytes("/UE", null);
			ownerEncryptionKey = encryptionInfo.GetKeyValueAsBytes("/OE", null);
			encryptedPermissions = encryptionInfo.GetKeyValueAsBytes("/Perms", null);

			PdfStandardSecurityHandler encProvider = null;
			// Revisions 4 to 6 name their cipher through the crypt filter in CF that StmF selects;
			// AESV2 and AESV3 choose the AES handler, and any other method chooses RC4.
			if (r == 4 || r == 5 || r == 6)
			{
				string stmf = encryptionInfo.GetKeyValueAsString(PdfNames.StmF, "");
				PdfCosDictionary cf = encryptionInfo[PdfNames.CF] as PdfCosDictionary;
				if (cf != null)
				{
					PdfCosDictionary stm = cf[stmf] as PdfCosDictionary;
					if (stm != null)
					{
						// A Length in the crypt filter takes priority; if it is absent, 0 makes
						// the code fall back to the top-level Length below.
						encryptionKeyLength = stm.GetKeyValueAsInt(PdfNames.Length, 0);

						string method = stm.GetKeyValueAsString(PdfNames.CFM, "");

						if (method == "/AESV2" || method == "/AESV3")
						{
							encProvider = new PdfAesSecurityHandler();

							// Revision 6 uses enhanced password validation
							if (r == 6)
							{
								((PdfAesSecurityHandler)encProvider).UseEnhancedPasswordValidation = true;
							}
						}
						else
						{
							// Use RC4 for all other methods
							encProvider = new PdfRc4SecurityHandler();
						}
					}
				}

				// A missing CF, a missing filter, or a filter that is not a dictionary leaves no
				// handler.
				if (encProvider == null)
				{
					throw new PdfEncryptionException("Unknown encryption algorithm.");
				}

				encProvider.EncryptMetadata = encryptionInfo.GetKeyValueAsBool(PdfNames.EncryptMetadata, true);
			}
			else
			{
				// Revisions 2 and 3 always use RC4.
				encProvider = new PdfRc4SecurityHandler();
			}

			if (encryptionKeyLength == 0)
			{
				// The top-level Length defaults to 40 when V is 2 and to 0 otherwise.
				encryptionKeyLength = encryptionInfo.GetKeyValueAsInt(PdfNames.Length, v == 2 ? 40 : 0);
			}

			encProvider.Permissions = permissions;
			encProvider.Revision = r;
			encProvider.UserPassword = password;
			// The single supplied password goes into both roles, so validation can try it either
			// way.
			encProvider.OwnerPassword = password;
			encProvider.DocumentID = documentID;

			// Values up to 32 are taken as bytes and larger ones as bits: 16 becomes 128, 128
			// stays 128, 32 becomes 256.
			if (encryptionKeyLength <= 32)
			{
				encryptionKeyLength *= 8;
			}

			if (v == 1) // Only 40 bit in PDF 1.1
			{
				encProvider.KeySize = 40;
			}
			else
			{
				encProvider.KeySize = encryptionKeyLength;
			}

			// 256-bit entries hold a 32-byte hash plus two 8-byte salts, so they need 48 bytes;
			// older entries need 32.
			int requiredKeyEntryLength = encProvider.KeySize == 256 ? 48 : 32;
			if (userKey.Length < requiredKeyEntryLength || ownerKey.Length < requiredKeyEntryLength)
			{
				throw new PdfEncryptionException("Invalid /U or /O key length.");
			}

			return encProvider;
		}
	}
}
