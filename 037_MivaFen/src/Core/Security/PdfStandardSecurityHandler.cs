/*
 * Derives and checks the keys for the PDF standard security handler from the encryption
 * dictionary, a document ID and a password. BatchBuildDomain reads and checks the dictionary and
 * picks an AES or RC4 subclass. JoinStore then tries the password first as the user password
 * (TestDisk) and then as the owner password (AttachAssembly). For key sizes up to 128 bits,
 * BatchBuildXmlFile computes the padded passwords, O value, file key and U value in that order,
 * because each step reads fields the previous one wrote. For 256-bit keys, the check hashes the
 * UTF-8 password with salts taken from U or O. The rounds of ComputeStrongHash are added for
 * revision 6.
 */
using MivaFen.Core.Cos;
using System;
using System.Text;
using System.IO;
using MivaFen.Core.Security;
using System.Security.Cryptography;
using MivaFen.Core.Exceptions;
using MivaFen.Core;
using MivaFen.Wpf;

namespace MivaFen.Core.Security
{
	/// <summary>
	/// Base handler whose default members do nothing: byte and stream transforms return null, and
	/// ResolveSolution copies the input straight to the output.
	/// </summary>
	public abstract class PdfSecurityHandler
	{
		/// <summary>
		/// Document identifier bytes, exposed through ListActivator; when set, the file key and
		/// user key are hashed over them.
		/// </summary>
		protected byte[] documentID;

		public PdfSecurityHandler()
		{
		}

        /// <summary>
        /// Must be assigned before UncheckDirectory or TestDisk runs, since key derivation reads
        /// documentID at that point.
        /// </summary>
        internal byte[] ListActivator
        {
	        get { return documentID; }
	        set { documentID = value; }
        }

        internal virtual void UncheckDirectory()
        {
        }

		internal virtual byte[] ChangeEditor(byte[] data, int objectNumber, int generationNumber)
		{
			return null;
		}

		internal virtual byte[] ToggleSelection(byte[] data, int objectNumber, int generationNumber)
		{
			return null;
		}

        internal virtual void ReduceDisk(int objectNumber, int generationNumber)
        {
        }

		/// <summary>
		/// Default pass-through: writes count bytes from offset unchanged to the output stream.
		/// </summary>
		internal virtual void ResolveSolution(byte[] buffer, int offset, int count, Stream output)
		{
            output.Write(buffer, offset, count);
		}

        internal virtual void UnregisterTreeNode(Stream stream)
        {
        }

        internal virtual void SelectFunction(Stream input, Stream output, int objectNumber, int generationNumber)
        {
        }

		internal virtual Stream ChangeEditor(Stream data, int objectNumber, int generationNumber)
		{
			return null;
		}

		internal virtual Stream ToggleSelection(Stream data, int objectNumber, int generationNumber)
		{
			return null;
		}

        internal virtual PdfCosDictionaryContainer SelectStore()
        {
            return null;
        }
	}

	/// <summary>
	/// Holds the passwords, permission bits and derived keys for revisions 2 to 6. The owner key,
	/// user key and stateRC4 arrays are shared mutable state, rewritten by each derivation call.
	/// </summary>
	public abstract class PdfStandardSecurityHandler : PdfSecurityHandler
	{
        /// <summary>
        /// Fixed 32-byte table used to fill short passwords up to 32 bytes, and hashed directly
        /// when building the revision-3 style user key.
        /// </summary>
        private byte[]  passwordPadding = {
		                             (byte) 0x28, (byte) 0xBF, (byte) 0x4E, (byte) 0x5E,
		                             (byte) 0x4E, (byte) 0x75, (byte) 0x8A, (byte) 0x41,
		                             (byte) 0x64, (byte) 0x00, (byte) 0x4E, (byte) 0x56,
		                             (byte) 0xFF, (byte) 0xFA, (byte) 0x01, (byte) 0x08,
		                             (byte) 0x2E, (byte) 0x2E, (byte) 0x00, (byte) 0xB6,
		                             (byte) 0xD0, (byte) 0x68, (byte) 0x3E, (byte) 0x80,
		                             (byte) 0x2F, (byte) 0x0C, (byte) 0xA9, (byte) 0xFE,
		                             (byte) 0x64, (byte) 0x53, (byte) 0x69, (byte) 0x7A
		                         };
        private bool encryptMetadata;

        public PdfStandardSecurityHandler()
        {
            // 4294967292 is 2^32 − 4: all 32 permission bits are set except bits 0 and 1, so every
            // Enable* flag starts out true.
            permissions = 4294967292L;
            userPassword = null;
            ownerPassword = null;
            keySize = 128;
            encryptMetadata = true;
        }

		public bool EncryptMetadata

		{
			get { return encryptMetadata; }
            // Turning metadata encryption on raises a key size below 128 to 128. BatchBuildDomain
            // sets this before KeySize, so the key length read from the file still wins.
            set
            {
                encryptMetadata = value;
                if (encryptMetadata)
                {
                    if (keySize < 128)
                    {
                        keySize = 128;
                    }
                }
            }
		}

        /// <summary>
        /// RC4 permutation, reset by each SetupRC4 call and changed as EncryptRC4 runs; it is not
        /// shared safely between overlapping derivations.
        /// </summary>
        protected byte[] stateRC4 = new byte[256];
        protected byte[] ownerKey = new byte[32];
        string userPassword;
        public string UserPassword
        {
            get { return userPassword; }
            set
            {
                userPassword = value;
                // The byte form is cached here and is what PadPasswords reads; AttachAssembly
                // later overwrites this cache directly with recovered bytes.
                userPasswordBytes = userPassword != null ? DirectoryTable.ToggleSelection.SaveQueue(userPassword) : null;
            }
        }

        private byte[] paddedOwnerPassword = new byte[32];
        private byte[] paddedUserPassword = new byte[32];
        string ownerPassword;
        public string OwnerPassword
        {
            get { return ownerPassword; }
            set { ownerPassword = value; }
        }

        protected byte[] userKey = new byte[32];
        private int keySize;
        public virtual int KeySize
        {
            get { return keySize; }
            set { keySize = value; }
        }

        /// <summary>
        /// Revision number from the R entry; revision 3 turns on the multi-round hashing and RC4
        /// even for 40-bit keys.
        /// </summary>
        private int revision;
        internal int CopyEmulator
        {
	        get { return revision; }
	        set { revision = value; }
        }

        bool rebuildOptions;
        internal bool RebuildOptions
        {
	        get { return rebuildOptions; }
	        set { rebuildOptions = value; }
        }

		private long permissions;

		#region Permissions

		public bool EnablePrint
		{
			set
			{
				if (value) permissions |= 4L;
				else permissions &= ~4L;
			}
			get { return (permissions & 4L) == 4L; }
		}

		public bool HighQualityPrint
		{
			set
			{
				if (value) permissions |= 2048L;
				else permissions &= ~2048L;
			}
			get { return (permissions & 2048L) == 2048L; }
		}

		public bool EnableDocumentChange
		{
			set
			{
                if (value) permissions |= 8L;
                else permissions &= ~8L;
			}

			get { return (permissions & 8L) == 8L; }
		}

		public bool EnableAnnotationsAndFieldsEdit
		{
			set
			{
				if (value) permissions |= 32L;
				else permissions &= ~32L;
			}

			get { return (permissions & 32L) == 32L; }
		}

		public bool EnableFormsFill
		{
			set
			{
				if (value) permissions |= 256L;
                else permissions &= ~256L;
			}

			get { return (permissions & 256L) == 256L; }
		}

		public bool EnableDocumentAssembly
		{
			set
			{
				if (value) permissions |= 1024L;
                else permissions &= ~1024L;
			}

			get { return (permissions & 1024L) == 1024L; }
		}

		public bool EnableContentExtraction
		{
			set
			{
				if (value) permissions |= 16L;
                else permissions &= ~16L;
			}

			get { return (permissions & 16L) == 16L; }
		}

		public bool EnableContentExtractionForAccessibility
		{
			set
			{
				if (value) permissions |= 512L;
                else permissions &= ~512L;
			}

			get { return (permissions & 512L) == 512L; }
		}
		#endregion

        /// <summary>
        /// Raw permission word. Its low 32 bits are written little-endian into the file-key hash
        /// and as P in the encryption dictionary.
        /// </summary>
        internal long ConnectClient
        {
	        get { return permissions; }
	        set { permissions = value; }
        }

        internal override void UncheckDirectory()
        {
            BatchBuildXmlFile(null);
        }

		/// <summary>
		/// The order is fixed: the padded passwords feed the O value, O feeds the file key, and the
		/// file key feeds U. A null ownerValue computes O from the owner password; otherwise the O
		/// from the file is reused.
		/// </summary>
		internal virtual void BatchBuildXmlFile(byte[] ownerValue)
		{
            // A fresh WindowStack instance is created for each derivation before any ChangeServer
            // call.
            userDataHeader = new WindowStack();

			PadPasswords();

			ComputeOwnerKey(ownerValue);

			ComputeEncryptionKey();

			ComputeUserKey();

			// Per-object key length is 5 bytes more than the file key, capped at 16: keySize 40
			// gives 5+5 = 10, and keySize 96 gives 12+5 = 17, which becomes 16.
			if (keySize == 128)
			{
				objectKeyLength = 16;
			}
            else
            {
				objectKeyLength = Math.Min(keySize / 8 + 5, 16);
            }
        }

        int objectKeyLength;

        /// <summary>
        /// Fills both 32-byte buffers: the password bytes come first, truncated at 32, and the
        /// padding table fills the rest. A null password gets the whole table.
        /// </summary>
        private void PadPasswords()
        {
			if (userPasswordBytes == null)
			{
				Array.Copy(passwordPadding, 0, paddedUserPassword, 0, 32);
			}
			else
			{
				Array.Copy(userPasswordBytes, 0, paddedUserPassword, 0, Math.Min(userPasswordBytes.Length, 32));

				if (userPasswordBytes.Length < 32)
				{
					Array.Copy(passwordPadding, 0, paddedUserPassword, userPassword.Length, 32 - userPasswordBytes.Length);
				}
			}
			// An empty owner password counts the same as null and yields the bare padding table.
			byte[] ownerPasswordBytes = ownerPassword == null ? null : DirectoryTable.ToggleSelection.SaveQueue(ownerPassword);

			if (ownerPasswordBytes == null || ownerPasswordBytes.Length == 0)
			{
				Array.Copy(passwordPadding, 0, paddedOwnerPassword, 0, 32);
			}
			else
			{
				Array.Copy(ownerPasswordBytes, 0, paddedOwnerPassword, 0, Math.Min(ownerPasswordBytes.Length, 32));

				if (ownerPassword.Length < 32)
				{
					Array.Copy(passwordPadding, 0, paddedOwnerPassword, ownerPassword.Length, 32 - ownerPassword.Length);
				}
			}
        }

        byte[] encryptionKey;

        /// <summary>
        /// Hashes padded user password (32) + O (32) + 4 permission bytes + document ID, plus four
        /// 0xFF bytes when metadata is left unencrypted. The first keySize/8 bytes of the result
        /// become encryptionKey.
        /// </summary>
        private void ComputeEncryptionKey()
        {
            int keyLength = keySize / 8;
            encryptionKey = new byte[keyLength];

            MemoryStream memStream = new MemoryStream();

			memStream.Write(paddedUserPassword, 0, paddedUserPassword.Length);
			memStream.Write(ownerKey, 0, ownerKey.Length);

			// Little-endian low 32 bits: the default 4294967292 is written as FC FF FF FF.
			long permissionFlags = ConnectClient;
			byte[] permissionBytes = new byte[4];
			permissionBytes[0] = (byte) permissionFlags;
			permissionBytes[1] = (byte)(permissionFlags >> 8);
			permissionBytes[2] = (byte)(permissionFlags >> 16);
			permissionBytes[3] = (byte)(permissionFlags >> 24);

			memStream.Write(permissionBytes, 0, 4);

			if (documentID != null)
			{
				memStream.Write(documentID, 0, documentID.Length);
			}

			if (!encryptMetadata)
			{
				memStream.WriteByte((byte)0xFF);
				memStream.WriteByte((byte)0xFF);
				memStream.WriteByte((byte)0xFF);
				memStream.WriteByte((byte)0xFF);
			}
			byte[] inputValues = userDataHeader.ChangeServer(memStream.ToArray());

            // Any key other than 40 bits, or revision 3, re-hashes the first keyLength bytes 50
            // more times. A 40-bit revision-2 key uses the single hash.
            if (keySize != 40 || revision == 3)
            {
                for (int i = 0; i < 50; i++)
                {
                    inputValues = userDataHeader.ChangeServer(inputValues, 0, keyLength);
                    userDataHeader.SelectFunction();
                }
            }

            Array.Copy(inputValues, 0, encryptionKey, 0, encryptionKey.Length);
        }

        /// <summary>
        /// With a null ownerValue, builds O by hashing the padded owner password, using the first
        /// keySize/8 bytes as an RC4 key and encrypting the padded user password. The 50-round and
        /// 20-pass variant applies under the same key-size/revision rule.
        /// </summary>
        private void ComputeOwnerKey(byte[] ownerValue)
        {
			if (ownerValue == null)
			{
				byte[] ownerHash = userDataHeader.ChangeServer(paddedOwnerPassword);

				if (keySize != 40 || revision == 3)
				{
					for (int i = 0; i < 50; ++i)
					{
						ownerHash = userDataHeader.ChangeServer(ownerHash);
					}
				}
				byte[] rc4Key = new byte[keySize / 8];
				Array.Copy(ownerHash, 0, rc4Key, 0, rc4Key.Length);

				SetupRC4(rc4Key, 0, rc4Key.Length);

				EncryptRC4(paddedUserPassword, 0, ownerKey.Length, ownerKey);

				if (keySize != 40 || revision == 3)
				{
					// Passes 1 to 19 each re-key RC4 with every hash byte XORed with the pass
					// number, then encrypt ownerKey in place. AttachAssembly undoes this by
					// running 19 down to 0.
					for (int i = 1; i < 20; ++i)
					{
						for (int j = 0; j < rc4Key.Length; ++j)
						{
							rc4Key[j] = (byte)(ownerHash[j] ^ i);
						}

						SetupRC4(rc4Key, 0, rc4Key.Length);

						EncryptRC4(ownerKey, 0, ownerKey.Length, ownerKey);
					}
				}
			}
			else
			{
				// Copies at most 32 bytes of the stored O value; a shorter value leaves the old
				// trailing bytes of ownerKey in place.
				Array.Copy(ownerValue, 0, ownerKey, 0, Math.Min(ownerKey.Length, ownerValue.Length));
			}
        }

        /// <summary>
        /// The multi-round branch fills userKey[0..15] from the hash of the padding table and
        /// document ID, RC4-encrypted with the file key and then with 19 XOR-derived keys. Only
        /// those 16 bytes are compared by TestDisk.
        /// </summary>
        private void ComputeUserKey()
        {
			if (keySize != 40 || revision == 3)
			{
				MemoryStream memStream = new MemoryStream();

				memStream.Write(passwordPadding, 0, passwordPadding.Length);

				if (documentID != null)
				{
					memStream.Write(documentID, 0, documentID.Length);
				}
				byte[] hash = userDataHeader.ChangeServer(memStream.ToArray());

				Array.Copy(hash, 0, userKey, 0, 16);

				SetupRC4(encryptionKey, 0, encryptionKey.Length);

				EncryptRC4(userKey, 0, userKey.Length, userKey);

				for (int i = 1; i < 20; ++i)
				{
					for (int j = 0; j < encryptionKey.Length; ++j)
					{
						hash[j] = (byte)(encryptionKey[j] ^ i);
					}

					SetupRC4(hash, 0, encryptionKey.Length);

					EncryptRC4(userKey, 0, 16, userKey);
				}

				// The last 16 bytes of U are random on each call, so two derivations never give
				// the same 32-byte U.
				byte[] randomBytes = new byte[16];
				using (RandomNumberGenerator randomNum = RandomNumberGenerator.Create())
				{
					randomNum.GetBytes(randomBytes);
				}
				Array.Copy(randomBytes, 0, userKey, 16, 16);
			}
			else
			{
				// Revision-2 style: U is the padding table RC4-encrypted once with the file key,
				// and all 32 bytes are compared later.
				SetupRC4(encryptionKey, 0, encryptionKey.Length);

				EncryptRC4(passwordPadding, 0, passwordPadding.Length, userKey);
            }
        }

        /// <summary>
        /// Recreated at the start of each key derivation; ChangeServer on it supplies every hash
        /// used in this class.
        /// </summary>
        internal WindowStack userDataHeader;

        byte[] userPasswordBytes;

        /// <summary>
        /// Hashes the file key + the low 3 bytes of the object number + the low 2 bytes of the
        /// generation, then the optional salt. Object 0x012345, generation 1 gives 45 23 01 01 00.
        /// The first objectKeyLength bytes are returned, so BatchBuildXmlFile must have run first.
        /// </summary>
        protected byte[] GetObjectEncryptionKey(int objectID, int generationNumber, byte[] salt)
        {
            byte[] num = new byte[5];
            num[0] = (byte)(objectID);
            num[1] = (byte)(objectID >> 8);
            num[2] = (byte)(objectID >> 16);

            num[3] = (byte)(generationNumber);
            num[4] = (byte)(generationNumber >> 8);

            MemoryStream memStream = new MemoryStream();

            memStream.Write(encryptionKey, 0, encryptionKey.Length);
            memStream.Write(num, 0, num.Length);

            if (salt != null)
            {
                memStream.Write(salt, 0, salt.Length);
            }

            byte[] hash = userDataHeader.ChangeServer(memStream.ToArray());
            byte[] eKey = new byte[objectKeyLength];
            Array.Copy(hash, eKey, objectKeyLength);
            return eKey;
        }

        /// <summary>
        /// RC4 key schedule over length key bytes starting at offset; the key bytes repeat as
        /// needed. A length of zero makes the modulo throw.
        /// </summary>
        protected void SetupRC4(byte[] key, int offset, int length)
        {
            int keyNdx = 0;
            int st_j = 0;

            for (int i = 0; i < 256; ++i)
            {
                stateRC4[i] = (byte)i;
            }

            for (int i = 0; i < 256; ++i)
            {
                st_j = (key[keyNdx + offset] + stateRC4[i] + st_j) & 0xFF;

                byte tempVal = stateRC4[i];
                stateRC4[i] = stateRC4[st_j];
                stateRC4[st_j] = tempVal;

                keyNdx = (keyNdx + 1) % length;
            }
        }

        /// <summary>
        /// Each call restarts i and j at zero, so every message needs its own SetupRC4 first.
        /// Output goes to dataOut from index 0, and in-place use works because each input byte is
        /// read before its slot is written.
        /// </summary>
        protected void EncryptRC4(byte[] dataIn, int offset, int length, byte[] dataOut)
        {
            length += offset;

            int i = 0;
            int j = 0;

            for (int n = offset; n < length; ++n)
            {
                i = (i + 1) & 0xFF;
                j = (stateRC4[i] + j) & 0xFF;

                byte tempVal = stateRC4[i];
                stateRC4[i] = stateRC4[j];
                stateRC4[j] = tempVal;

                dataOut[n - offset] = (byte)(dataIn[n] ^ stateRC4[(stateRC4[i] + stateRC4[j]) & 0xFF]);
            }
        }

        /// <summary>
        /// Checks the stored U value against the current user password. For 256-bit keys, U bytes
        /// 32–39 are the validation salt and bytes 0–31 the expected hash. Otherwise all keys are
        /// re-derived from the stored O value and userKey is compared.
        /// </summary>
        internal bool TestDisk(byte[] checkValue, byte[] keyValue)
        {
            bool isValid = true;

			if (keySize == 256)
			{
				byte[] validationSalt = new byte[8];
				byte[] keySalt = new byte[8];
				Array.Copy(checkValue, 32, validationSalt, 0, 8);
				Array.Copy(checkValue, 40, keySalt, 0, 8);

				// The password is prepared by PaneInfo.ConnectTemplate, encoded as UTF-8 and cut
				// to at most 127 bytes before the salt is appended.
				string preparedPassword = PaneInfo.ConnectTemplate(userPassword ?? "");
				byte[] passwordBytes = Encoding.UTF8.GetBytes(preparedPassword);

				int passwordLength = passwordBytes.Length > 127 ? 127 : passwordBytes.Length;
				byte[] hashInput = new byte[passwordLength + 8];

				Array.Copy(passwordBytes, 0, hashInput, 0, passwordLength);
				Array.Copy(validationSalt, 0, hashInput, passwordLength, 8);

				MenuResolver sharedHash = new MenuResolver();
				byte[] partitionHeader = sharedHash.BuildPartition(hashInput);

				// Revision 6 adds the iterated ComputeStrongHash over the truncated password
				// bytes, with no U input.
				if (revision == 6)
				{
					if (passwordLength < passwordBytes.Length)
					{
						byte[] newPassword = new byte[passwordLength];
						System.Buffer.BlockCopy(passwordBytes, 0, newPassword, 0, passwordLength);
						passwordBytes = newPassword;
					}
					partitionHeader = ComputeStrongHash(passwordBytes, partitionHeader, null);
				}

				for (int i = 0; i < 32; ++i)
				{
                    if (checkValue[i] != partitionHeader[i])
					{
						isValid = false;
						break;
					}
				}
			}
			else
			{
				// Re-running the full derivation with the file's O value rebuilds encryptionKey
				// and userKey, which leaves the handler ready to decrypt on success.
				BatchBuildXmlFile(keyValue);
                // Revision-3 style U is compared on its first 16 bytes only, because its tail is
                // arbitrary; revision-2 style compares all 32.
                int compareLength = keySize != 40 || revision == 3 ? 16 : 32;

                for (int i = 0; i < compareLength; ++i)
                {
                    if (checkValue[i] != userKey[i])
                    {
                        isValid = false;
                        break;
                    }
                }
			}
			return isValid;
        }

        /// <summary>
        /// Checks the password as the owner password. For 256-bit keys, it hashes the password, the
        /// O salt (O bytes 32–39) and the 48 U bytes, and compares the result with O[0..31].
        /// Otherwise it decrypts O back into the user password and verifies that through TestDisk.
        /// </summary>
        internal bool AttachAssembly(byte[] checkValue, byte[] keyValue)
        {
            if (keySize == 256)
            {
                byte[] validationSalt = new byte[8];
                byte[] keySalt = new byte[8];
                Array.Copy(keyValue, 32, validationSalt, 0, 8);
                Array.Copy(keyValue, 40, keySalt, 0, 8);

                string preparedPassword = PaneInfo.ConnectTemplate(ownerPassword ?? "");
                byte[] passwordBytes = Encoding.UTF8.GetBytes(preparedPassword);

                int passwordLength = passwordBytes.Length > 127 ? 127 : passwordBytes.Length;
                byte[] hashInput = new byte[passwordLength + 8 + 48];
                Array.Copy(passwordBytes, 0, hashInput, 0, passwordLength);
                Array.Copy(validationSalt, 0, hashInput, passwordLength, 8);
                Array.Copy(checkValue, 0, hashInput, passwordLength + 8, 48);

                MenuResolver sharedHash = new MenuResolver();
                byte[] partitionHeader = sharedHash.BuildPartition(hashInput);

                if (revision == 6)
                {
                    // ComputeStrongHash appends the whole u array each repetition, so U is cut to
                    // exactly 48 bytes first.
                    if (checkValue.Length > 48)
                    {
                        byte[] truncatedValue = new byte[48];
                        System.Buffer.BlockCopy(checkValue, 0, truncatedValue, 0, 48);
                        checkValue = truncatedValue;
                    }

                    if (passwordLength < passwordBytes.Length)
                    {
                        byte[] newPassword = new byte[passwordLength];
                        System.Buffer.BlockCopy(passwordBytes, 0, newPassword, 0, passwordLength);
                        passwordBytes = newPassword;
                    }

                    partitionHeader = ComputeStrongHash(passwordBytes, partitionHeader, checkValue);
                }

                bool isValid = true;

                for (int i = 0; i < 32; ++i)
                {
                    if (keyValue[i] != partitionHeader[i])
                    {
                        isValid = false;
                        break;
                    }
                }

                return isValid;
            }

			userDataHeader = new WindowStack();
			PadPasswords();

			// Same owner-hash steps as ComputeOwnerKey, so that the RC4 chain can be run
			// backwards.
			byte[] ownerHash = userDataHeader.ChangeServer(paddedOwnerPassword);

			if (keySize != 40 || revision == 3)
			{
				for (int i = 0; i < 50; ++i)
				{
					ownerHash = userDataHeader.ChangeServer(ownerHash);
				}
			}
			byte[] rc4Key = new byte[keySize / 8];
			Array.Copy(ownerHash, 0, rc4Key, 0, rc4Key.Length);

			byte[] recoveredPassword = new byte[32];

			if (keySize == 40 && revision != 3)
			{
				SetupRC4(rc4Key, 0, rc4Key.Length);

				EncryptRC4(keyValue, 0, Math.Min(recoveredPassword.Length, keyValue.Length), recoveredPassword);
			}
			else
			{
				Array.Copy(keyValue, 0, recoveredPassword, 0, Math.Min(recoveredPassword.Length, keyValue.Length));

				// Undoes the 20 encryption passes in reverse key order, 19 down to 0. Pass 0 XORs
				// with zero, so its key is the plain hash prefix.
				for (int i = 19; i >= 0; --i)
				{
					for (int j = 0; j < rc4Key.Length; ++j)
					{
						rc4Key[j] = (byte)(ownerHash[j] ^ i);
					}

					SetupRC4(rc4Key, 0, rc4Key.Length);

					EncryptRC4(recoveredPassword, 0, recoveredPassword.Length, recoveredPassword);
				}
			}

			// The recovered 32 bytes take the place of the user password; TestDisk re-pads them
			// through BatchBuildXmlFile, so this must come first.
			userPasswordBytes = recoveredPassword;

			return TestDisk(checkValue, keyValue);
        }

        /// <summary>
        /// Iterated hash for revision 6. Each round repeats password‖k‖u 64 times, encrypts it with
        /// a MethodToken keyed by k[0..15] with IV k[16..31], and picks the next hash from the
        /// encrypted bytes. The result is truncated to 32 bytes.
        /// </summary>
        protected byte[] ComputeStrongHash(byte[] password, byte[] k, byte[] u)
        {
            TemplateEditor[] hash = new TemplateEditor[3];
            hash[0] = new MenuResolver();
            hash[1] = new VectorResolver(384);
            hash[2] = new VectorResolver(512);

            byte[] keyData = new byte[65536];
            byte[] e1_key = new byte[16];
            byte[] e1_iv = new byte[16];
            int e_length = 0;

            int e_length2 = 1;
            byte[] e_data2 = new byte[65536];

            // At least 64 rounds run. After that the loop continues while round index − 32 is
            // below the last encrypted byte of the previous round, so a final byte of 40 means
            // rounds continue up to index 72.
            for (int i = 0; i < 64 || i - 32 < e_data2[e_length2 - 1]; ++i)
            {
                e_length = 0;

                for (int j = 0; j < 64; ++j)
                {
                    System.Buffer.BlockCopy(password, 0, keyData, e_length, password.Length);
                    e_length += password.Length;
                    System.Buffer.BlockCopy(k, 0, keyData, e_length, k.Length);
                    e_length += k.Length;

                    if (u != null)
                    {
                        System.Buffer.BlockCopy(u, 0, keyData, e_length, u.Length);
                        e_length += u.Length;
                    }
                }

                e_length2 = e_length;

                System.Buffer.BlockCopy(k, 0, e1_key, 0, 16);
                System.Buffer.BlockCopy(k, 16, e1_iv, 0, 16);

                MethodToken cipher = new MethodToken();
                cipher.CheckBuilder(true, e1_iv, e1_key);

                e_length = 0;

                // Encrypts the repeated input in 16-byte blocks into e_data2 at matching offsets.
                while (e_length < e_length2)
                {
                    int actLength = cipher.ReplaceFile(keyData, e_length, e_data2, e_length);
                    e_length += 16;
                }

                int resIndex = 0;

                // Running sum of the first 16 encrypted bytes mod 3. If they sum to 100, the index
                // is 1 and VectorResolver(384) hashes the next round.
                for (int j = 0; j < 16; ++j)
                {
                    resIndex = resIndex % 3;

                    resIndex += e_data2[j] % 3;

                    resIndex = resIndex % 3;
                }

                k = hash[resIndex].BuildPartition(e_data2, 0, e_length2);
            }

            // Only MenuResolver output is already 32 bytes or shorter; longer outputs keep their
            // first 32 bytes.
            if (k.Length > 32)
            {
                byte[] ur_k = new byte[32];
                System.Buffer.BlockCopy(k, 0, ur_k, 0, 32);
                k = ur_k;
            }

            return k;
        }

		/// <summary>
		/// Byte transforms here return the input unchanged; only subclasses change data.
		/// </summary>
		internal override byte[] ChangeEditor(byte[] data, int objectNumber, int generationNumber)
		{
			return data;
		}

		internal override byte[] ToggleSelection(byte[] data, int objectNumber, int generationNumber)
		{
			return data;
		}

		internal override Stream ChangeEditor(Stream data, int objectNumber, int generationNumber)
		{
			return null;
		}

		internal override Stream ToggleSelection(Stream data, int objectNumber, int generationNumber)
		{
			return null;
		}

        /// <summary>
        /// Builds the Encrypt dictionary from the current state: Standard filter, key size, O, U
        /// and P.
        /// </summary>
        internal override PdfCosDictionaryContainer SelectStore()
        {
            PdfCosDictionaryContainer _Encrypt = new PdfCosDictionaryContainer();

            _Encrypt[PdfNames.Filter] = PdfNames.Standard;

            _Encrypt[PdfNames.Length] = new PdfCosNumber(keySize);
            _Encrypt[PdfNames.O] = new PdfCosString(ownerKey);
            _Encrypt[PdfNames.U] = new PdfCosString(userKey);
            // In the default unchecked context the cast keeps the low 32 bits, so 4294967292 is
            // written as −4.
            _Encrypt[PdfNames.P] = new PdfCosNumber((int) ConnectClient);
            
            return _Encrypt;
        }

		/// <summary>
		/// Returns an ImageInvoker when there is no Encrypt dictionary. Otherwise the password is
		/// tried as the user password and then as the owner password, and neither matching throws
		/// PdfInvalidPasswordException.
		/// </summary>
		internal static PdfSecurityHandler JoinStore(PdfCosDictionary encryptDictionary, byte[] documentIdentifier, string password)
		{
			if (encryptDictionary == null)
            {
				return new ImageInvoker();
            }

            byte[] ownerValue;
            byte[] userValue;
            byte[] ownerEncryptionValue;
            byte[] userEncryptionValue;
            byte[] permissionsValue;

            PdfStandardSecurityHandler securityHandler = BatchBuildDomain(encryptDictionary, documentIdentifier, password, out ownerValue, out userValue, out ownerEncryptionValue, out userEncryptionValue, out permissionsValue);

            bool validationResult = securityHandler.TestDisk(userValue, ownerValue);

			if (!validationResult)
			{
                if (!securityHandler.AttachAssembly(userValue, ownerValue))
                {
                    throw new PdfInvalidPasswordException("EME1009");
                }
			}
			
			// 256-bit handlers get the outcome of the user check plus the raw O, OE, U, UE and
			// Perms values for the rest of their setup.
			if (securityHandler.KeySize == 256)
			{
				((PdfAesSecurityHandler) securityHandler).DetachDeployment(validationResult, ownerValue, ownerEncryptionValue, userValue, userEncryptionValue, permissionsValue);
			}
			
			return securityHandler;
        }

        /// <summary>
        /// Reads the Standard-filter dictionary and rejects any V/R pair outside the listed ones.
        /// It requires O and U of at least 32 bytes (48 from revision 5), picks the handler class
        /// from the stream crypt filter's CFM and sets the key size.
        /// </summary>
        internal static PdfStandardSecurityHandler BatchBuildDomain(PdfCosDictionary encryptDictionary, byte[] documentIdentifier, string password,
            out byte[] ownerValue, out byte[] userValue, out byte[] ownerEncryptionValue, out byte[] userEncryptionValue, out byte[] permissionsValue)
        {
            if (encryptDictionary.DetachIcon("Filter", "") != PdfNames.Standard)
            {
                throw new PdfEncryptionException("EME1010");
            }

            int handlerVersion = encryptDictionary.AddQueue("V", -1);
            int revision = encryptDictionary.AddQueue("R", -1);

            if (
                !(
                    (handlerVersion == 1 && revision == 2) ||
                    (handlerVersion == 1 && revision == 3) ||
                    (handlerVersion == 2 && revision == 3) ||
                    (handlerVersion == 2 && revision == 2) ||
                    (handlerVersion == 5 && revision == 5) ||
                    (handlerVersion == 5 && revision == 6) ||
                    (handlerVersion == 4 && revision == 4)))
            {
                throw new PdfEncryptionException("EME1011");
            }

            long permissionFlags = (long)encryptDictionary.OrderView("P", -1.0);
            int keyLength = 0;

            ownerValue = encryptDictionary.EditAssistant("O", null);

            if (ownerValue == null)
            {
                throw new PdfEncryptionException("EME1012");
            }

            userValue = encryptDictionary.EditAssistant("U", null);

            int requiredValueLength = revision >= 5 ? 48 : 32;

            if (ownerValue.Length < requiredValueLength || userValue == null || userValue.Length < requiredValueLength)
            {
                throw new PdfEncryptionException("EME1012");
            }

            ownerEncryptionValue = encryptDictionary.EditAssistant("OE", null);
            userEncryptionValue = encryptDictionary.EditAssistant("UE", null);
            permissionsValue = encryptDictionary.EditAssistant("Perms", null);

            PdfStandardSecurityHandler securityHandler = null;

            // V4/R4 and V5/R5–R6 read the key length and cipher from the crypt filter named by
            // StmF. AESV2 or AESV3 selects the AES handler; any other method selects RC4.
            if ((handlerVersion == 4 && revision == 4) || (handlerVersion == 5 && (revision == 6 || revision == 5)))
            {
                string streamFilterName = encryptDictionary.GetKeyValueAsString(PdfNames.StmF, "");

                PdfCosDictionary cryptFilters = encryptDictionary[PdfNames.CF] as PdfCosDictionary;

                if (cryptFilters != null)
                {
                    PdfCosDictionary streamFilter = cryptFilters[streamFilterName] as PdfCosDictionary;

                    if (streamFilter != null)
                    {
                        keyLength = streamFilter.AddQueue(PdfNames.Length, 0);

                        string cryptMethod = streamFilter.GetKeyValueAsString(PdfNames.CFM, "");

                        if (cryptMethod == "AESV2" || cryptMethod == "AESV3")
                        {
                            securityHandler = new PdfAesSecurityHandler();

                            if (revision == 6)
                            {
                                ((PdfAesSecurityHandler)securityHandler).UseEnhancedPasswordValidation = true;
                            }
                        }
                        else
                        {
                            securityHandler = new PdfRc4SecurityHandler();
                        }
                    }
                }

                securityHandler.EncryptMetadata = encryptDictionary.GetKeyValueAsBool(PdfNames.EncryptMetadata, true);
            }
            else
            {
                securityHandler = new PdfRc4SecurityHandler();
            }

            // When the crypt filter supplies no Length, the dictionary's own Length entry is used,
            // and 0 if that is missing.
            if (keyLength == 0)
            {
                keyLength = encryptDictionary.AddQueue(PdfNames.Length, 0);
            }

            securityHandler.ConnectClient = permissionFlags;

            securityHandler.CopyEmulator = revision;

            // Both fields get the same password because it is not known which one it is; TestDisk
            // reads the user field and AttachAssembly the owner field.
            securityHandler.UserPassword = password;
            securityHandler.OwnerPassword = password;

            securityHandler.ListActivator = documentIdentifier;

            // Values of 32 or less are taken as bytes: 16 becomes 128 and 32 becomes 256, while 40
            // or 128 stay as bit counts.
            if (keyLength <= 32)
            {
                keyLength *= 8;
            }

            // V1 is always 40 bits. 256 bits needs revision 5 or later; other sizes must be
            // multiples of 8 from 40 to 128.
            int effectiveKeySize = handlerVersion == 1 ? 40 : keyLength;

            bool validKeySize = effectiveKeySize == 256
                ? revision >= 5
                : (effectiveKeySize >= 40 && effectiveKeySize <= 128 && effectiveKeySize % 8 == 0);

            if (!validKeySize)
            {
                throw new PdfEncryptionException("EME1011");
            }

            if (handlerVersion == 1)
            {
                securityHandler.KeySize = 40;
            }
            else
            {
                securityHandler.KeySize = keyLength;
            }

            return securityHandler;
        }
	}
}
