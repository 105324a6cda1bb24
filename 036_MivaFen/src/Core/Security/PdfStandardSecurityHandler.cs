/*
 * Implements the password-based standard scheme: it derives the O entry, the U entry and the file
 * key from padded passwords, permissions and the document ID, and checks a supplied password
 * against stored entries. When writing, EnableTemplate runs RegisterGroup. When reading,
 * PrintAddin has ChangeMenu parse the encryption dictionary and build an AES or RC4 subclass, then
 * tries the password as user (DeployLine) and as owner (DisableSelection). 256-bit keys take a
 * separate salted-hash path, with ComputeStrongHash for revision 6. stateRC4 is shared by SetupRC4
 * and EncryptRC4, so each setup must directly precede its encryption.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;

namespace MivaFen.Core.Security
{
	public abstract class PdfStandardSecurityHandler : PdfSecurityHandler
	{
		private bool encryptMetadata;

		private string userPassword;

		private string ownerPassword;

		private int keySize;

		private int revision;

		private bool optionFlag;

		/// <summary>
		/// Permission bit field written as the P entry; the Enable* properties set and clear single
		/// bits in it, and its low 32 bits feed the file-key hash.
		/// </summary>
		private long permissions;

		private byte[] encryptionKey;

		/// <summary>
		/// Byte length of keys from GetObjectEncryptionKey; RegisterGroup sets it, so that must run
		/// before any per-object key is made.
		/// </summary>
		private int objectKeyLength;

		internal MivaFen.Win.ToolbarDesigner idID;

		/// <summary>
		/// Bytes that PadPasswords pads into paddedUserPassword; set from UserPassword, and
		/// overwritten by DisableSelection with the user password recovered from the O entry.
		/// </summary>
		private byte[] userPasswordBytes;

		/// <summary>
		/// Fixed 32-byte fill table: appended after short passwords, used whole when no password is
		/// given, and used as the base input of the revision-3 style U entry.
		/// </summary>
		private byte[] passwordPadding = new byte[]
		{
			40,
			191,
			78,
			94,
			78,
			117,
			138,
			65,
			100,
			0,
			78,
			86,
			255,
			250,
			1,
			8,
			46,
			46,
			0,
			182,
			208,
			104,
			62,
			128,
			47,
			12,
			169,
			254,
			100,
			83,
			105,
			122
		};

		/// <summary>
		/// RC4 permutation shared by SetupRC4 and EncryptRC4; every SetupRC4 resets it, so each
		/// encryption must follow its own setup with no other setup in between.
		/// </summary>
		protected byte[] stateRC4 = new byte[256];

		/// <summary>
		/// O entry, either computed by ComputeOwnerKey or copied from the document; it is hashed
		/// into the file key.
		/// </summary>
		protected byte[] ownerKey = new byte[32];

		private byte[] paddedOwnerPassword = new byte[32];

		/// <summary>
		/// U entry, computed by ComputeUserKey and compared by DeployLine.
		/// </summary>
		protected byte[] userKey = new byte[32];

		private byte[] paddedUserPassword = new byte[32];

		public bool EncryptMetadata
		{
			get
			{
				return this.encryptMetadata;
			}
			set
			{
				this.encryptMetadata = value;
				// Metadata encryption needs at least a 128-bit key, so turning it on raises
				// smaller sizes; turning it off leaves the size as it is.
				if (this.encryptMetadata)
				{
					if (this.keySize < 128)
					{
						this.keySize = 128;
					}
				}
			}
		}

		public string UserPassword
		{
			get
			{
				return this.userPassword;
			}
			set
			{
				this.userPassword = value;
				// The bytes are kept in step with the string so PadPasswords works on encoded
				// bytes; null clears them, so the padded user password becomes the fill table
				// alone.
				this.userPasswordBytes = ((this.userPassword != null) ? MivaFen.Win.MemoryEditor.RemoveAssistant.ChangePlugin(this.userPassword) : null);
			}
		}

		public string OwnerPassword
		{
			get
			{
				return this.ownerPassword;
			}
			set
			{
				this.ownerPassword = value;
			}
		}

		public virtual int KeySize
		{
			get
			{
				return this.keySize;
			}
			set
			{
				this.keySize = value;
			}
		}

		public bool EnablePrint
		{
			get
			{
				return (this.permissions & 4L) == 4L;
			}
			set
			{
				if (value)
				{
					this.permissions |= 4L;
				}
				else
				{
					// -5 is the bitwise complement of 4, so the AND clears only the print bit; the
					// other flag setters use the same complement pattern.
					this.permissions &= -5L;
				}
			}
		}

		public bool HighQualityPrint
		{
			get
			{
				return (this.permissions & 2048L) == 2048L;
			}
			set
			{
				if (value)
				{
					this.permissions |= 2048L;
				}
				else
				{
					this.permissions &= -2049L;
				}
			}
		}

		public bool EnableDocumentChange
		{
			get
			{
				return (this.permissions & 8L) == 8L;
			}
			set
			{
				if (value)
				{
					this.permissions |= 8L;
				}
				else
				{
					this.permissions &= -9L;
				}
			}
		}

		public bool EnableAnnotationsAndFieldsEdit
		{
			get
			{
				return (this.permissions & 32L) == 32L;
			}
			set
			{
				if (value)
				{
					this.permissions |= 32L;
				}
				else
				{
					this.permissions &= -33L;
				}
			}
		}

		public bool EnableFormsFill
		{
			get
			{
				return (this.permissions & 256L) == 256L;
			}
			set
			{
				if (value)
				{
					this.permissions |= 256L;
				}
				else
				{
					this.permissions &= -257L;
				}
			}
		}

		public bool EnableDocumentAssembly
		{
			get
			{
				return (this.permissions & 1024L) == 1024L;
			}
			set
			{
				if (value)
				{
					this.permissions |= 1024L;
				}
				else
				{
					this.permissions &= -1025L;
				}
			}
		}

		public bool EnableContentExtraction
		{
			get
			{
				return (this.permissions & 16L) == 16L;
			}
			set
			{
				if (value)
				{
					this.permissions |= 16L;
				}
				else
				{
					this.permissions &= -17L;
				}
			}
		}

		public bool EnableContentExtractionForAccessibility
		{
			get
			{
				return (this.permissions & 512L) == 512L;
			}
			set
			{
				if (value)
				{
					this.permissions |= 512L;
				}
				else
				{
					this.permissions &= -513L;
				}
			}
		}

		internal int InsertComponent
		{
			get
			{
				return this.revision;
			}
			set
			{
				this.revision = value;
			}
		}

		internal bool AllocateAssistant
		{
			get
			{
				return this.optionFlag;
			}
			set
			{
				this.optionFlag = value;
			}
		}

		internal long ToggleAssistant
		{
			get
			{
				return this.permissions;
			}
			set
			{
				this.permissions = value;
			}
		}

		public PdfStandardSecurityHandler()
		{
			// 4294967292 is 2^32 - 4: all 32 bits set except the two lowest, so every permission
			// starts enabled.
			this.permissions = 4294967292L;
			this.userPassword = null;
			this.ownerPassword = null;
			this.keySize = 128;
			this.encryptMetadata = true;
		}

		internal override void EnableTemplate()
		{
			// Null means the O entry is computed from the passwords rather than taken from a
			// document.
			this.RegisterGroup(null);
		}

		internal virtual void RegisterGroup(byte[] ownerHash)
		{
			this.idID = new MivaFen.Win.ToolbarDesigner();
			// Order matters: the O entry needs the padded passwords, the file key hashes the O
			// entry, and the U entry is encrypted with the file key.
			this.PadPasswords();
			this.ComputeOwnerKey(ownerHash);
			this.ComputeEncryptionKey();
			this.ComputeUserKey();
			// 128-bit keys give 16-byte object keys; other sizes give keySize/8 + 5 capped at 16,
			// e.g. 40 bits gives 10 bytes and 256 bits gives min(37, 16) = 16.
			if (this.keySize == 128)
			{
				this.objectKeyLength = 16;
				return;
			}
			this.objectKeyLength = Math.Min(this.keySize / 8 + 5, 16);
		}

		private void PadPasswords()
		{
			// Passwords over 32 bytes are cut to 32 and shorter ones are filled from the start of
			// the fill table, so both padded buffers always hold 32 bytes.
			if (this.userPasswordBytes == null)
			{
				Array.Copy(this.passwordPadding, 0, this.paddedUserPassword, 0, 32);
			}
			else
			{
				Array.Copy(this.userPasswordBytes, 0, this.paddedUserPassword, 0, Math.Min(this.userPasswordBytes.Length, 32));
				if (this.userPasswordBytes.Length < 32)
				{
					Array.Copy(this.passwordPadding, 0, this.paddedUserPassword, this.userPassword.Length, 32 - this.userPasswordBytes.Length);
				}
			}
			byte[] ownerPasswordBytes = (this.ownerPassword == null) ? null : MivaFen.Win.MemoryEditor.RemoveAssistant.ChangePlugin(this.ownerPassword);
			// An empty or missing owner password pads to the fill table alone, the same as a
			// missing user password.
			if (ownerPasswordBytes == null || ownerPasswordBytes.Length == 0)
			{
				Array.Copy(this.passwordPadding, 0, this.paddedOwnerPassword, 0, 32);
				return;
			}
			Array.Copy(ownerPasswordBytes, 0, this.paddedOwnerPassword, 0, Math.Min(ownerPasswordBytes.Length, 32));
			if (this.ownerPassword.Length < 32)
			{
				Array.Copy(this.passwordPadding, 0, this.paddedOwnerPassword, this.ownerPassword.Length, 32 - this.ownerPassword.Length);
			}
		}

		private void ComputeEncryptionKey()
		{
			// Key length in bytes, e.g. 128 bits gives 16 and 40 bits gives 5.
			int keyLength = this.keySize / 8;
			this.encryptionKey = new byte[keyLength];
			MemoryStream stream = new MemoryStream();
			stream.Write(this.paddedUserPassword, 0, this.paddedUserPassword.Length);
			stream.Write(this.ownerKey, 0, this.ownerKey.Length);
			// The permission value is appended as its low 32 bits, low byte first, e.g. 4294967292
			// becomes FC FF FF FF.
			long permissionFlags = this.ToggleAssistant;
			byte[] permissionBytes = new byte[4];
			permissionBytes[0] = (byte)permissionFlags;
			permissionBytes[1] = (byte)(permissionFlags >> 8);
			permissionBytes[2] = (byte)(permissionFlags >> 16);
			permissionBytes[3] = (byte)(permissionFlags >> 24);
			stream.Write(permissionBytes, 0, 4);
			if (this.documentID != null)
			{
				stream.Write(this.documentID, 0, this.documentID.Length);
			}
			// With metadata left unencrypted, four 255 bytes are appended, so the same password
			// yields a different key.
			if (!this.encryptMetadata)
			{
				stream.WriteByte(255);
				stream.WriteByte(255);
				stream.WriteByte(255);
				stream.WriteByte(255);
			}
			byte[] hash = this.idID.FreeFile(stream.ToArray());
			// Except for a 40-bit key below revision 3, the first keyLength bytes of the digest
			// are rehashed 50 more times.
			if (this.keySize != 40 || this.revision == 3)
			{
				for (int i = 0; i < 50; i++)
				{
					hash = this.idID.FreeFile(hash, 0, keyLength);
					this.idID.AttachSolution();
				}
			}
			// Only the first keySize/8 bytes of the final digest become the file key.
			Array.Copy(hash, 0, this.encryptionKey, 0, this.encryptionKey.Length);
		}

		private void ComputeOwnerKey(byte[] ownerHash)
		{
			// When reading a document, the stored O entry is copied in as-is, up to 32 bytes;
			// otherwise it is built from the owner password.
			if (ownerHash == null)
			{
				byte[] hash = this.idID.FreeFile(this.paddedOwnerPassword);
				if (this.keySize != 40 || this.revision == 3)
				{
					for (int i = 0; i < 50; i++)
					{
						hash = this.idID.FreeFile(hash);
					}
				}
				// The RC4 key is the first keySize/8 bytes of the owner-password digest.
				byte[] rc4Key = new byte[this.keySize / 8];
				Array.Copy(hash, 0, rc4Key, 0, rc4Key.Length);
				this.SetupRC4(rc4Key, 0, rc4Key.Length);
				// The whole 32-byte padded user password is encrypted into ownerKey.
				this.EncryptRC4(this.paddedUserPassword, 0, this.ownerKey.Length, this.ownerKey);
				if (this.keySize != 40 || this.revision == 3)
				{
					// Nineteen more passes, i = 1 to 19, each re-encrypt ownerKey in place with
					// every key byte XORed with i; DisableSelection undoes them in reverse order.
					for (int i = 1; i < 20; i++)
					{
						for (int j = 0; j < rc4Key.Length; j++)
						{
							rc4Key[j] = (byte)(hash[j] ^ i);
						}
						this.SetupRC4(rc4Key, 0, rc4Key.Length);
						this.EncryptRC4(this.ownerKey, 0, this.ownerKey.Length, this.ownerKey);
					}
					return;
				}
			}
			else
			{
				Array.Copy(ownerHash, 0, this.ownerKey, 0, Math.Min(this.ownerKey.Length, ownerHash.Length));
			}
		}

		private void ComputeUserKey()
		{
			// Revision-3 style: digest the fill table plus document ID, keep 16 bytes, then
			// encrypt them under the file key and 19 XOR-varied keys, mirroring the O-entry
			// passes.
			if (this.keySize != 40 || this.revision == 3)
			{
				MemoryStream stream = new MemoryStream();
				stream.Write(this.passwordPadding, 0, this.passwordPadding.Length);
				if (this.documentID != null)
				{
					stream.Write(this.documentID, 0, this.documentID.Length);
				}
				byte[] hash = this.idID.FreeFile(stream.ToArray());
				Array.Copy(hash, 0, this.userKey, 0, 16);
				this.SetupRC4(this.encryptionKey, 0, this.encryptionKey.Length);
				this.EncryptRC4(this.userKey, 0, this.userKey.Length, this.userKey);
				for (int i = 1; i < 20; i++)
				{
					for (int j = 0; j < this.encryptionKey.Length; j++)
					{
						// hash is reused as scratch for the varied key; only its first
						// encryptionKey.Length bytes are set and handed to SetupRC4.
						hash[j] = (byte)(this.encryptionKey[j] ^ i);
					}
					this.SetupRC4(hash, 0, this.encryptionKey.Length);
					this.EncryptRC4(this.userKey, 0, 16, this.userKey);
				}
				// DeployLine checks only the first 16 bytes in this form, so the last 16 are
				// filled with random bytes.
				byte[] randomBytes = new byte[16];
				using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
				{
					generator.GetBytes(randomBytes);
				}
				Array.Copy(randomBytes, 0, this.userKey, 16, 16);
				return;
			}
			// 40-bit key below revision 3: the U entry is the whole 32-byte fill table encrypted
			// with the file key.
			this.SetupRC4(this.encryptionKey, 0, this.encryptionKey.Length);
			this.EncryptRC4(this.passwordPadding, 0, this.passwordPadding.Length, this.userKey);
		}

		protected byte[] GetObjectEncryptionKey(int objectID, int generationNumber, byte[] salt)
		{
			// The object number contributes its low 3 bytes and the generation its low 2, low byte
			// first; e.g. object 0x012345, generation 0 gives 45 23 01 00 00.
			byte[] objectBytes = new byte[]
			{
				(byte)objectID,
				(byte)(objectID >> 8),
				(byte)(objectID >> 16),
				(byte)generationNumber,
				(byte)(generationNumber >> 8)
			};
			MemoryStream stream = new MemoryStream();
			stream.Write(this.encryptionKey, 0, this.encryptionKey.Length);
			stream.Write(objectBytes, 0, objectBytes.Length);
			// A non-null salt is appended after the object bytes, so subclasses can vary the key
			// per cipher.
			if (salt != null)
			{
				stream.Write(salt, 0, salt.Length);
			}
			byte[] hash = this.idID.FreeFile(stream.ToArray());
			byte[] objectKey = new byte[this.objectKeyLength];
			Array.Copy(hash, 0, objectKey, 0, this.objectKeyLength);
			return objectKey;
		}

		/// <summary>
		/// RC4 key schedule: resets the permutation to identity, then swaps each entry with one
		/// picked by a running sum of key bytes, cycling through length key bytes from offset.
		/// </summary>
		protected void SetupRC4(byte[] key, int offset, int length)
		{
			int keyIndex = 0;
			int stateIndex = 0;
			for (int i = 0; i < 256; i++)
			{
				this.stateRC4[i] = (byte)i;
			}
			for (int i = 0; i < 256; i++)
			{
				stateIndex = (int)(key[keyIndex + offset] + this.stateRC4[i] + stateIndex) & 255;
				byte temp = this.stateRC4[i];
				this.stateRC4[i] = this.stateRC4[stateIndex];
				this.stateRC4[stateIndex] = temp;
				keyIndex = (keyIndex + 1) % length;
			}
		}

		/// <summary>
		/// RC4 keystream: XORs length bytes of dataIn from offset into dataOut from index 0; with
		/// offset 0 both may be the same array, which the repeated in-place passes rely on.
		/// </summary>
		protected void EncryptRC4(byte[] dataIn, int offset, int length, byte[] dataOut)
		{
			length += offset;
			// Counters restart at zero on every call, while the permutation carries on from
			// whatever the last setup or encryption left.
			int x = 0;
			int y = 0;
			for (int i = offset; i < length; i++)
			{
				x = (x + 1 & 255);
				y = (int)(this.stateRC4[x] + y) & 255;
				byte temp = this.stateRC4[x];
				this.stateRC4[x] = this.stateRC4[y];
				this.stateRC4[y] = temp;
				dataOut[i - offset] = (byte)(dataIn[i] ^ this.stateRC4[(int)(this.stateRC4[x] + this.stateRC4[y] & 255)]);
			}
		}

		/// <summary>
		/// Returns true when the held user password reproduces the stored entries: 256-bit keys
		/// compare a salted hash, other sizes rebuild U from the stored O and compare.
		/// </summary>
		internal bool DeployLine(byte[] userHash, byte[] ownerHash)
		{
			bool isValid = true;
			if (this.keySize == 256)
			{
				// A 256-bit U entry must hold a 32-byte hash and two 8-byte salts, so fewer than
				// 48 bytes fails at once.
				if (userHash.Length < 48)
				{
					return false;
				}
				byte[] validationSalt = new byte[8];
				byte[] keySalt = new byte[8];
				Array.Copy(userHash, 32, validationSalt, 0, 8);
				Array.Copy(userHash, 40, keySalt, 0, 8);
				byte[] passwordBytes = Encoding.UTF8.GetBytes(MivaFen.Win.ConnectionType.InsertMethod(this.userPassword ?? ""));
				// The password is cut to 127 UTF-8 bytes, and the hash input is those bytes
				// followed by the 8-byte validation salt from bytes 32 to 39.
				int passwordLength = (passwordBytes.Length > 127) ? 127 : passwordBytes.Length;
				byte[] hashInput = new byte[passwordLength + 8];
				Array.Copy(passwordBytes, 0, hashInput, 0, passwordLength);
				Array.Copy(validationSalt, 0, hashInput, passwordLength, 8);
				byte[] value = new MivaFen.Win.IconSite().FindSolution(hashInput);
				// Revision 6 feeds the first hash into ComputeStrongHash as its starting k, using
				// the same cut password.
				if (this.revision == 6)
				{
					if (passwordLength < passwordBytes.Length)
					{
						byte[] truncatedPassword = new byte[passwordLength];
						Buffer.BlockCopy(passwordBytes, 0, truncatedPassword, 0, passwordLength);
						passwordBytes = truncatedPassword;
					}
					value = this.ComputeStrongHash(passwordBytes, value, null);
				}
				// Only the first 32 bytes of U are compared.
				int i = 0;
				while (i < 32)
				{
					if (userHash[i] != value[i])
					{
						isValid = false;
						break;
					}
					i++;
				}
			}
			else
			{
				// Rebuilding with the document's O entry recreates the file key and U just as the
				// writer did for this password.
				this.RegisterGroup(ownerHash);
				// Revision-3 style U has only 16 checkable bytes; the 40-bit revision-2 form
				// compares all 32.
				int compareLength = (this.keySize != 40 || this.revision == 3) ? 16 : 32;
				if (userHash.Length < compareLength)
				{
					return false;
				}
				for (int i = 0; i < compareLength; i++)
				{
					if (userHash[i] != this.userKey[i])
					{
						isValid = false;
						break;
					}
				}
			}
			return isValid;
		}

		internal bool DisableSelection(byte[] userHash, byte[] ownerHash)
		{
			// Without an O entry there is nothing to test an owner password against.
			if (ownerHash == null)
			{
				return false;
			}
			if (this.keySize == 256)
			{
				if (ownerHash.Length < 48 || userHash.Length < 48)
				{
					return false;
				}
				byte[] validationSalt = new byte[8];
				byte[] keySalt = new byte[8];
				Array.Copy(ownerHash, 32, validationSalt, 0, 8);
				Array.Copy(ownerHash, 40, keySalt, 0, 8);
				string text = MivaFen.Win.ConnectionType.InsertMethod(this.ownerPassword ?? "");
				byte[] passwordBytes = Encoding.UTF8.GetBytes(text);
				int passwordLength = (passwordBytes.Length > 127) ? 127 : passwordBytes.Length;
				// The owner hash input is the password, then the 8-byte validation salt from O,
				// then the first 48 bytes of U.
				byte[] hashInput = new byte[passwordLength + 8 + 48];
				Array.Copy(passwordBytes, 0, hashInput, 0, passwordLength);
				Array.Copy(validationSalt, 0, hashInput, passwordLength, 8);
				Array.Copy(userHash, 0, hashInput, passwordLength + 8, 48);
				byte[] value = new MivaFen.Win.IconSite().FindSolution(hashInput);
				if (this.revision == 6)
				{
					// The strong hash gets U cut to 48 bytes, matching what went into the first
					// hash.
					if (userHash.Length > 48)
					{
						byte[] truncatedUserHash = new byte[48];
						Buffer.BlockCopy(userHash, 0, truncatedUserHash, 0, 48);
						userHash = truncatedUserHash;
					}
					if (passwordLength < passwordBytes.Length)
					{
						byte[] truncatedPassword = new byte[passwordLength];
						Buffer.BlockCopy(passwordBytes, 0, truncatedPassword, 0, passwordLength);
						passwordBytes = truncatedPassword;
					}
					value = this.ComputeStrongHash(passwordBytes, value, userHash);
				}
				bool result = true;
				for (int i = 0; i < 32; i++)
				{
					if (ownerHash[i] != value[i])
					{
						result = false;
						break;
					}
				}
				return result;
			}
			// Other key sizes: derive the RC4 key from the owner password exactly as
			// ComputeOwnerKey does, then decrypt O to recover the padded user password.
			this.idID = new MivaFen.Win.ToolbarDesigner();
			this.PadPasswords();
			byte[] hash = this.idID.FreeFile(this.paddedOwnerPassword);
			if (this.keySize != 40 || this.revision == 3)
			{
				for (int j = 0; j < 50; j++)
				{
					hash = this.idID.FreeFile(hash);
				}
			}
			byte[] rc4Key = new byte[this.keySize / 8];
			Array.Copy(hash, 0, rc4Key, 0, rc4Key.Length);
			byte[] recoveredUserPassword = new byte[32];
			if (this.keySize == 40 && this.revision != 3)
			{
				this.SetupRC4(rc4Key, 0, rc4Key.Length);
				this.EncryptRC4(ownerHash, 0, Math.Min(recoveredUserPassword.Length, ownerHash.Length), recoveredUserPassword);
			}
			else
			{
				Array.Copy(ownerHash, 0, recoveredUserPassword, 0, Math.Min(recoveredUserPassword.Length, ownerHash.Length));
				// RC4 with the same key undoes itself, so running the varied passes from 19 down
				// to 0 reverses the encryption; pass 0 uses the unmodified digest.
				for (int k = 19; k >= 0; k--)
				{
					for (int l = 0; l < rc4Key.Length; l++)
					{
						rc4Key[l] = (byte)(hash[l] ^ k);
					}
					this.SetupRC4(rc4Key, 0, rc4Key.Length);
					this.EncryptRC4(recoveredUserPassword, 0, recoveredUserPassword.Length, recoveredUserPassword);
				}
			}
			// The recovered 32 bytes replace the user password bytes, so PadPasswords copies them
			// unchanged and DeployLine checks whether they reproduce U.
			this.userPasswordBytes = recoveredUserPassword;
			return this.DeployLine(userHash, ownerHash);
		}

		/// <summary>
		/// Each round builds 64 copies of password + k + u and encrypts them with k's first 16
		/// bytes as key and next 16 as IV, so k must hold at least 32 bytes; the encrypted bytes
		/// then pick the hash that makes the next k.
		/// </summary>
		protected byte[] ComputeStrongHash(byte[] password, byte[] k, byte[] u)
		{
			MivaFen.Win.DomainSerializer[] hashAlgorithms = new MivaFen.Win.DomainSerializer[]
			{
				new MivaFen.Win.IconSite(),
				new MivaFen.Win.PaneManager(384),
				new MivaFen.Win.PaneManager(512)
			};
			byte[] input = new byte[65536];
			byte[] aesKey = new byte[16];
			byte[] aesIV = new byte[16];
			int position = 0;
			int inputLength = 1;
			byte[] encrypted = new byte[65536];
			// Runs at least 64 rounds, then continues while i - 32 is below the last encrypted
			// byte, e.g. a last byte of 40 at round 64 continues because 32 < 40; during the first
			// 64 rounds the second test is never reached.
			for (int i = 0; i < 64 || i - 32 < (int)encrypted[inputLength - 1]; i++)
			{
				position = 0;
				for (int repeat = 0; repeat < 64; repeat++)
				{
					Buffer.BlockCopy(password, 0, input, position, password.Length);
					position += password.Length;
					Buffer.BlockCopy(k, 0, input, position, k.Length);
					position += k.Length;
					if (u != null)
					{
						Buffer.BlockCopy(u, 0, input, position, u.Length);
						position += u.Length;
					}
				}
				// The block is repeated 64 times, so the length is a multiple of 64 and therefore
				// of 16, and the block loop below covers it exactly.
				inputLength = position;
				Buffer.BlockCopy(k, 0, aesKey, 0, 16);
				Buffer.BlockCopy(k, 16, aesIV, 0, 16);
				MivaFen.Win.AssistantInvoker cipher = new MivaFen.Win.AssistantInvoker();
				cipher.FindTemplate(true, aesIV, aesKey);
				position = 0;
				while (position < inputLength)
				{
					cipher.ReduceGroup(input, position, encrypted, position);
					position += 16;
				}
				// The sum of the first 16 encrypted bytes mod 3, kept reduced as it goes, picks
				// the hash; e.g. bytes 5 and 7 give 2, then (2 + 1) % 3 = 0.
				int algorithmIndex = 0;
				for (int j = 0; j < 16; j++)
				{
					algorithmIndex %= 3;
					algorithmIndex += (int)(encrypted[j] % 3);
					algorithmIndex %= 3;
				}
				k = hashAlgorithms[algorithmIndex].FindSolution(encrypted, 0, inputLength);
			}
			// The result is cut to 32 bytes, the length callers compare.
			if (k.Length > 32)
			{
				byte[] truncated = new byte[32];
				Buffer.BlockCopy(k, 0, truncated, 0, 32);
				k = truncated;
			}
			return k;
		}

		/// <summary>
		/// The byte-array hooks pass data through unchanged here; the stream hooks return null,
		/// leaving real transforms to subclasses.
		/// </summary>
		internal override byte[] PrintToolbar(byte[] data, int objectNumber, int generationNumber)
		{
			return data;
		}

		internal override byte[] SortSolution(byte[] data, int objectNumber, int generationNumber)
		{
			return data;
		}

		internal override Stream PrintToolbar(Stream data, int objectNumber, int generationNumber)
		{
			return null;
		}

		internal override Stream SortSolution(Stream data, int objectNumber, int generationNumber)
		{
			return null;
		}

		/// <summary>
		/// Builds the encryption dictionary entries for writing; P is cast to int first, so
		/// 4294967292 is written as -4.
		/// </summary>
		internal override PdfCosDictionaryContainer ReplaceStream()
		{
			return new PdfCosDictionaryContainer
			{
				[PdfNames.Filter] = PdfNames.Standard,
				[PdfNames.Length] = new PdfCosNumber((double)this.keySize),
				[PdfNames.O] = new PdfCosString(this.ownerKey),
				[PdfNames.U] = new PdfCosString(this.userKey),
				[PdfNames.P] = new PdfCosNumber((double)((int)this.ToggleAssistant))
			};
		}

		/// <summary>
		/// With no encryption dictionary, a plain handler is returned; otherwise the password is
		/// tried as user and then as owner, and failing both throws an invalid-password exception.
		/// </summary>
		internal static PdfSecurityHandler PrintAddin(PdfCosDictionary encryptDictionary, byte[] documentId, string password)
		{
			if (encryptDictionary == null)
			{
				return new MivaFen.Win.AspectDictionary();
			}
			byte[] userHash;
			byte[] ownerHash;
			byte[] userEncryptedKey;
			byte[] ownerEncryptedKey;
			byte[] permissionsValue;
			PdfStandardSecurityHandler pdfStandardSecurityHandler = PdfStandardSecurityHandler.ChangeMenu(encryptDictionary, documentId, password, out userHash, out ownerHash, out userEncryptedKey, out ownerEncryptedKey, out permissionsValue);
			bool isUserPassword = pdfStandardSecurityHandler.DeployLine(userHash, ownerHash);
			if (!isUserPassword && !pdfStandardSecurityHandler.DisableSelection(userHash, ownerHash))
			{
				throw new PdfInvalidPasswordException(MivaFen.Win.ActivatorEditor.ConnectActivity(521186));
			}
			// 256-bit handlers then receive the stored key material and which of the two passwords
			// matched.
			if (pdfStandardSecurityHandler.KeySize == 256)
			{
				(pdfStandardSecurityHandler as PdfAesSecurityHandler).DeployEmulator(isUserPassword, userHash, userEncryptedKey, ownerHash, ownerEncryptedKey, permissionsValue);
			}
			return pdfStandardSecurityHandler;
		}

		internal static PdfStandardSecurityHandler ChangeMenu(PdfCosDictionary encryptDictionary, byte[] documentId, string password, out byte[] userHash, out byte[] ownerHash, out byte[] userEncryptedKey, out byte[] ownerEncryptedKey, out byte[] permissionsValue)
		{
			// Only the expected filter name is accepted; any other value, or a missing one read as
			// empty, throws.
			if (encryptDictionary.ClearEditor(MivaFen.Win.ActivatorEditor.ConnectActivity(23856), "") != MivaFen.Win.ActivatorEditor.ConnectActivity(491255))
			{
				throw new PdfEncryptionException(MivaFen.Win.ActivatorEditor.ConnectActivity(521273));
			}
			int version = encryptDictionary.SplitCommand(MivaFen.Win.ActivatorEditor.ConnectActivity(25046), -1);
			int revision = encryptDictionary.SplitCommand(MivaFen.Win.ActivatorEditor.ConnectActivity(13682), -1);
			// The accepted version/revision pairs are 1/2, 1/3, 2/2, 2/3, 4/4, 5/5 and 5/6;
			// anything else throws.
			if (version != 1 || revision != 2)
			{
				if (version != 1 || revision != 3)
				{
					if (version != 2 || revision != 3)
					{
						if (version != 2 || revision != 2)
						{
							if (version != 5 || revision != 5)
							{
								if (version != 5 || revision != 6)
								{
									if (version != 4 || revision != 4)
									{
										throw new PdfEncryptionException(MivaFen.Win.ActivatorEditor.ConnectActivity(521326));
									}
								}
							}
						}
					}
				}
			}
			long permissions = (long)encryptDictionary.ToggleStream(MivaFen.Win.ActivatorEditor.ConnectActivity(1546), -1.0);
			int keyLength = 0;
			userHash = encryptDictionary.ShowActivity(MivaFen.Win.ActivatorEditor.ConnectActivity(23542), null);
			// The U entry is required; the other entries may come back null.
			if (userHash == null)
			{
				throw new PdfEncryptionException(MivaFen.Win.ActivatorEditor.ConnectActivity(521385));
			}
			ownerHash = encryptDictionary.ShowActivity(MivaFen.Win.ActivatorEditor.ConnectActivity(13336), null);
			userEncryptedKey = encryptDictionary.ShowActivity(MivaFen.Win.ActivatorEditor.ConnectActivity(520833), null);
			ownerEncryptedKey = encryptDictionary.ShowActivity(MivaFen.Win.ActivatorEditor.ConnectActivity(520826), null);
			permissionsValue = encryptDictionary.ShowActivity(MivaFen.Win.ActivatorEditor.ConnectActivity(489930), null);
			PdfStandardSecurityHandler pdfStandardSecurityHandler = null;
			// Versions 4 and 5 take key length and cipher from the crypt filter named by StmF: two
			// method names give an AES handler, with enhanced validation on revision 6, and any
			// other gives RC4.
			if (version == 4 && revision == 4 || (version == 5 && revision == 6) || (version == 5 && revision == 5))
			{
				string streamFilterName = encryptDictionary.GetKeyValueAsString(PdfNames.StmF, "");
				PdfCosDictionary cryptFilters = encryptDictionary[PdfNames.CF] as PdfCosDictionary;
				if (cryptFilters != null)
				{
					PdfCosDictionary streamFilter = cryptFilters[streamFilterName] as PdfCosDictionary;
					if (streamFilter != null)
					{
						keyLength = streamFilter.SplitCommand(PdfNames.Length, 0);
						string cryptFilterMethod = streamFilter.GetKeyValueAsString(PdfNames.CFM, "");
						if (cryptFilterMethod == MivaFen.Win.ActivatorEditor.ConnectActivity(485694) || cryptFilterMethod == MivaFen.Win.ActivatorEditor.ConnectActivity(485707))
						{
							pdfStandardSecurityHandler = new PdfAesSecurityHandler();
							if (revision == 6)
							{
								(pdfStandardSecurityHandler as PdfAesSecurityHandler).UseEnhancedPasswordValidation = true;
							}
						}
						else
						{
							pdfStandardSecurityHandler = new PdfRc4SecurityHandler();
						}
					}
				}
				pdfStandardSecurityHandler.EncryptMetadata = encryptDictionary.GetKeyValueAsBool(PdfNames.EncryptMetadata, true);
			}
			else
			{
				pdfStandardSecurityHandler = new PdfRc4SecurityHandler();
			}
			// Falls back to the dictionary's Length, defaulting to 40 for version 2 and 0
			// otherwise.
			if (keyLength == 0)
			{
				keyLength = encryptDictionary.SplitCommand(PdfNames.Length, version == 2 ? 40 : 0);
			}
			pdfStandardSecurityHandler.ToggleAssistant = permissions;
			pdfStandardSecurityHandler.InsertComponent = revision;
			// The one password is set as both user and owner password so either check can use it.
			pdfStandardSecurityHandler.UserPassword = password;
			pdfStandardSecurityHandler.OwnerPassword = password;
			pdfStandardSecurityHandler.CleanDialog = documentId;
			// Values up to 32 are taken as bytes and turned into bits, e.g. 16 becomes 128 and 32
			// becomes 256; 40 or 128 are already bits.
			if (keyLength <= 32)
			{
				keyLength *= 8;
			}
			// Version 1 always uses a 40-bit key, whatever Length says.
			if (version == 1)
			{
				pdfStandardSecurityHandler.KeySize = 40;
			}
			else
			{
				pdfStandardSecurityHandler.KeySize = keyLength;
			}
			return pdfStandardSecurityHandler;
		}
	}
}
