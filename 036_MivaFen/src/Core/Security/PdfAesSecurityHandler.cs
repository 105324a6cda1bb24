/*
 * Handles encryption for PDF content at 128- or 256-bit key sizes and leaves 128-bit key setup and
 * per-object keys to the base standard handler. At 256 bits, RegisterGroup draws a random 32-byte
 * file key, wraps it under the user and owner passwords and encrypts a permissions block.
 * ReplaceStream later writes those results into the encryption dictionary. Every encrypting method
 * builds a fresh 16-byte IV through idID and a Stub cipher keyed by either the file key (256) or a
 * per-object key (128), and the decrypting methods take the IV from the first 16 bytes of their
 * input. DeployEmulator rebuilds the file key from stored values and a password when reading.
 */
namespace MivaFen.Core.Security
{
	public class PdfAesSecurityHandler : PdfStandardSecurityHandler
	{
		/// <summary>
		/// When true, password hashes also pass through ComputeStrongHash, and ReplaceStream writes
		/// 6 instead of 5 as its second number.
		/// </summary>
		private bool useEnhancedPasswordValidation;

		/// <summary>
		/// Shared by ComputeUserKeys and ComputeOwnerKeys to wrap the file key; each of them sets
		/// it up again with FindTemplate before use.
		/// </summary>
		private MivaFen.Win.AssistantInvoker keyCipher;

		/// <summary>
		/// The 32-byte file key, used directly as the content key at 256 bits; it is set by
		/// RegisterGroup, DisconnectPartition or DeployEmulator.
		/// </summary>
		private byte[] encryptionKey;

		/// <summary>
		/// This field, the owner key below and the permissions field stay null until RegisterGroup
		/// runs at 256 bits, and ReplaceStream writes each one only when it is non-null.
		/// </summary>
		private byte[] userEncryptedKey;

		private byte[] ownerEncryptedKey;

		private byte[] encryptedPermissions;

		/// <summary>
		/// Encryptor kept between AttachStream, SortControl and ListComponent; calling SortControl
		/// before AttachStream dereferences a null field.
		/// </summary>
		private MivaFen.Win.Stub streamCipher;

		/// <summary>
		/// Passed to GetObjectEncryptionKey only when 128-bit per-object keys are derived.
		/// </summary>
		private byte[] objectKeySalt = new byte[] { 0x00, 0x00, 0x00, 0x00 };

		public PdfAesSecurityHandler()
		{
			// Sets the base property directly, so the 128-bit default does not go through the
			// override's check.
			base.KeySize = 128;
			keyCipher = new MivaFen.Win.AssistantInvoker();
		}

		public override int KeySize
		{
			get
			{
				return base.KeySize;
			}
			set
			{
				// Only 128 and 256 are accepted; any other size, such as 192, throws
				// ArgumentOutOfRangeException and leaves the size unchanged.
				if (value == 128 || value == 256)
				{
					base.KeySize = value;
					return;
				}
				throw new System.ArgumentOutOfRangeException(MivaFen.Win.ActivatorEditor.ConnectActivity(520710), MivaFen.Win.ActivatorEditor.ConnectActivity(520725));
			}
		}

		public bool UseEnhancedPasswordValidation
		{
			get
			{
				return useEnhancedPasswordValidation;
			}
			set
			{
				useEnhancedPasswordValidation = value;
			}
		}

		/// <summary>
		/// Adopts a caller-supplied file key in place of a generated one and gives idID a fresh
		/// instance, so the encrypting methods have both a key and an IV source; the array
		/// reference is stored, and the wrapped keys are left as they were.
		/// </summary>
		internal void DisconnectPartition(byte[] fileData)
		{
			encryptionKey = fileData;
			idID = new MivaFen.Win.ToolbarDesigner();
		}

		internal override void RegisterGroup(byte[] fileData)
		{
			// 128-bit setup is left entirely to the base handler, and nothing below runs.
			if (base.KeySize == 128)
			{
				base.RegisterGroup(fileData);
				return;
			}
			idID = new MivaFen.Win.ToolbarDesigner();
			encryptionKey = new byte[32];
			FillRandom(encryptionKey, 0, encryptionKey.Length);
			// Order matters: ComputeOwnerKeys reads the userKey that ComputeUserKeys sets, and all
			// three steps wrap or encrypt the same 32-byte key.
			ComputeUserKeys(encryptionKey);
			ComputeOwnerKeys(encryptionKey);
			ComputePermissions(encryptionKey);
		}

		/// <summary>
		/// Fills count bytes of buffer, starting at offset, from the system cryptographic RNG by
		/// way of a temporary array; for example, FillRandom(array, 12, 4) fills bytes 12 to 15
		/// only.
		/// </summary>
		private static void FillRandom(byte[] buffer, int offset, int count)
		{
			byte[] randomBytes = new byte[count];
			using (System.Security.Cryptography.RandomNumberGenerator generator = System.Security.Cryptography.RandomNumberGenerator.Create())
			{
				generator.GetBytes(randomBytes);
			}
			System.Buffer.BlockCopy(randomBytes, 0, buffer, offset, count);
		}

		private void ComputeUserKeys(byte[] fileData)
		{
			// A null password is treated as empty; the text is converted by InsertMethod, encoded
			// as UTF-8 and cut to 127 bytes, so a 200-byte password keeps bytes 0 to 126.
			string text = UserPassword
				?? "";
			string text2 = MivaFen.Win.ConnectionType.InsertMethod(text);
			byte[] array = System.Text.Encoding.UTF8.GetBytes(text2);
			int num = ((array.Length <= 127) ? array.Length : 127);
			if (num < array.Length)
			{
				byte[] array2 = new byte[num];
				System.Buffer.BlockCopy(array, 0, array2, 0, num);
				array = array2;
			}
			// 16 random bytes: the first 8 salt the stored hash, the last 8 salt the key that
			// wraps the file key, and all 16 are kept in userKey after the hash.
			byte[] array3 = new byte[16];
			FillRandom(array3, 0, array3.Length);
			byte[] array4 = new byte[num + 8];
			System.Array.Copy(array, 0, array4, 0, num);
			System.Array.Copy(array3, 0, array4, num, 8);
			MivaFen.Win.IconSite iconSite = new MivaFen.Win.IconSite();
			byte[] array5 = iconSite.FindSolution(array4);
			if (useEnhancedPasswordValidation)
			{
				array5 = ComputeStrongHash(array, array5, null);
			}
			// userKey is 48 bytes: the hash comes first, then the 16 salt bytes. This fits only
			// while the hash is at most 32 bytes (32 + 16 = 48), and DeployEmulator reads the
			// second salt half back at offset 40.
			userKey = new byte[48];
			System.Array.Copy(array5, 0, userKey, 0, array5.Length);
			System.Array.Copy(array3, 0, userKey, array5.Length, array3.Length);
			array4 = new byte[num + 8];
			System.Array.Copy(array, 0, array4, 0, num);
			System.Array.Copy(array3, 8, array4, num, 8);
			array5 = iconSite.FindSolution(array4);
			if (useEnhancedPasswordValidation)
			{
				array5 = ComputeStrongHash(array, array5, null);
			}
			byte[] template = new byte[16];
			// keyCipher is set up for encryption with the second hash as its key, and the 32-byte
			// file key is then processed as two 16-byte blocks at offsets 0 and 16.
			keyCipher.FindTemplate(true, template, array5);
			userEncryptedKey = new byte[32];
			int length = keyCipher.ReduceGroup(fileData, 0, userEncryptedKey, 0);
			keyCipher.ReduceGroup(fileData, 16, userEncryptedKey, 16);
		}

		private void ComputeOwnerKeys(byte[] fileData)
		{
			string text = OwnerPassword
				?? "";
			string text2 = MivaFen.Win.ConnectionType.InsertMethod(text);
			byte[] array = System.Text.Encoding.UTF8.GetBytes(text2);
			int num = ((array.Length <= 127) ? array.Length : 127);
			if (num < array.Length)
			{
				byte[] array2 = new byte[num];
				System.Buffer.BlockCopy(array, 0, array2, 0, num);
				array = array2;
			}
			byte[] array3 = new byte[16];
			FillRandom(array3, 0, array3.Length);
			// Same scheme as ComputeUserKeys, except that the full 48-byte userKey is appended to
			// every hash input and passed to ComputeStrongHash, so userKey must already be set.
			byte[] array4 = new byte[num + 8 + userKey.Length];
			System.Array.Copy(array, 0, array4, 0, num);
			System.Array.Copy(array3, 0, array4, num, 8);
			System.Array.Copy(userKey, 0, array4, num + 8, userKey.Length);
			MivaFen.Win.IconSite iconSite = new MivaFen.Win.IconSite();
			byte[] array5 = iconSite.FindSolution(array4);
			if (useEnhancedPasswordValidation)
			{
				array5 = ComputeStrongHash(array, array5, userKey);
			}
			ownerKey = new byte[48];
			System.Array.Copy(array5, 0, ownerKey, 0, array5.Length);
			System.Array.Copy(array3, 0, ownerKey, array5.Length, array3.Length);
			array4 = new byte[num + 8 + userKey.Length];
			System.Array.Copy(array, 0, array4, 0, num);
			System.Array.Copy(array3, 8, array4, num, 8);
			System.Array.Copy(userKey, 0, array4, num + 8, userKey.Length);
			array5 = iconSite.FindSolution(array4);
			if (useEnhancedPasswordValidation)
			{
				array5 = ComputeStrongHash(array, array5, userKey);
			}
			byte[] template = new byte[16];
			keyCipher.FindTemplate(true, template, array5);
			ownerEncryptedKey = new byte[32];
			int length = keyCipher.ReduceGroup(fileData, 0, ownerEncryptedKey, 0);
			keyCipher.ReduceGroup(fileData, 16, ownerEncryptedKey, 16);
		}

		private void ComputePermissions(byte[] fileData)
		{
			// 16-byte block: bytes 0 to 7 hold ToggleAssistant, byte 8 holds one of two constants
			// chosen by EncryptMetadata, bytes 9 to 11 are fixed and bytes 12 to 15 are random.
			byte[] array = new byte[16];
			long toggleAssistant = ToggleAssistant;
			for (int i = 0; i < 8; i++)
			{
				// Low byte first: a value of 0x1F4 gives byte 0 = 0xF4, byte 1 = 0x01 and zeros
				// after that, while a negative value fills the high bytes with 0xFF.
				array[i] = (byte)((toggleAssistant >> 8 * i) & 0xFF);
			}
			array[8] = ((!EncryptMetadata) ? ((byte)70) : ((byte)84));
			array[9] = 97;
			array[10] = 100;
			array[11] = 98;
			FillRandom(array, 12, array.Length - 12);
			encryptedPermissions = new byte[16];
			MivaFen.Win.BookmarkToken bookmarkToken = new MivaFen.Win.BookmarkToken();
			// The block is encrypted under the file key into encryptedPermissions.
			bookmarkToken.AttachStream(true, fileData);
			int num = bookmarkToken.AttachSolution(array, 0, encryptedPermissions, 0);
		}

		internal override byte[] PrintToolbar(byte[] buffer, int objectNumber, int generationNumber)
		{
			// Seed for the IV: the GC heap size and the clock ticks plus TickCount are spread over
			// 16 bytes by shifts from 7 bits down to 0, so neighbouring bytes share bits. For a
			// heap size of 0x1234, byte 7 = 0x34 and byte 6 = 0x1A.
			long totalMemory = System.GC.GetTotalMemory(forceFullCollection: false);
			System.DateTime now = System.DateTime.Now;
			long num = now.Ticks + System.Environment.TickCount;
			byte[] array = new byte[16];
			array[0] = (byte)((totalMemory >> 7) & 0xFF);
			array[1] = (byte)((totalMemory >> 6) & 0xFF);
			array[2] = (byte)((totalMemory >> 5) & 0xFF);
			array[3] = (byte)((totalMemory >> 4) & 0xFF);
			array[4] = (byte)((totalMemory >> 3) & 0xFF);
			array[5] = (byte)((totalMemory >> 2) & 0xFF);
			array[6] = (byte)((totalMemory >> 1) & 0xFF);
			array[7] = (byte)(totalMemory & 0xFF);
			array[8] = (byte)((num >> 7) & 0xFF);
			array[9] = (byte)((num >> 6) & 0xFF);
			array[10] = (byte)((num >> 5) & 0xFF);
			array[11] = (byte)((num >> 4) & 0xFF);
			array[12] = (byte)((num >> 3) & 0xFF);
			array[13] = (byte)((num >> 2) & 0xFF);
			array[14] = (byte)((num >> 1) & 0xFF);
			array[15] = (byte)(num & 0xFF);
			// idID turns the seed into the IV; it must be set beforehand, as RegisterGroup's
			// 256-bit path and DisconnectPartition do.
			array = idID.FreeFile(array);
			// At 256 bits every object uses the file key; at 128 bits the base handler derives a
			// key for each object number and generation.
			byte[] keyData = ((base.KeySize != 128) ? encryptionKey : GetObjectEncryptionKey(objectNumber, generationNumber, objectKeySalt));
			MivaFen.Win.Stub stub = new MivaFen.Win.Stub(true, keyData, array);
			return stub.OrderDockingPane(buffer);
		}

		internal override byte[] SortSolution(byte[] buffer, int objectNumber, int generationNumber)
		{
			byte[] result = null;
			// A buffer of 16 bytes or fewer returns null, and so does any exception thrown while
			// decrypting, which is swallowed.
			if (buffer.Length > 16)
			{
				byte[] iV = new byte[16];
				System.Array.Copy(buffer, 0, iV, 0, iV.Length);
				byte[] array = new byte[buffer.Length - iV.Length];
				System.Array.Copy(buffer, iV.Length, array, 0, array.Length);
				byte[] keyData = ((base.KeySize != 128) ? encryptionKey : GetObjectEncryptionKey(objectNumber, generationNumber, objectKeySalt));
				MivaFen.Win.Stub stub = new MivaFen.Win.Stub(false, keyData, iV);
				try
				{
					result = stub.OrderDockingPane(array);
				}
				catch
				{
				}
			}
			return result;
		}

		/// <summary>
		/// Prepares streamCipher with a fresh IV and key the same way PrintToolbar does; call it
		/// once per object before SortControl, and finish with ListComponent.
		/// </summary>
		internal override void AttachStream(int objectNumber, int generationNumber)
		{
			long totalMemory = System.GC.GetTotalMemory(forceFullCollection: false);
			System.DateTime now = System.DateTime.Now;
			long num = now.Ticks + System.Environment.TickCount;
			byte[] array = new byte[16];
			array[0] = (byte)((totalMemory >> 7) & 0xFF);
			array[1] = (byte)((totalMemory >> 6) & 0xFF);
			array[2] = (byte)((totalMemory >> 5) & 0xFF);
			array[3] = (byte)((totalMemory >> 4) & 0xFF);
			array[4] = (byte)((totalMemory >> 3) & 0xFF);
			array[5] = (byte)((totalMemory >> 2) & 0xFF);
			array[6] = (byte)((totalMemory >> 1) & 0xFF);
			array[7] = (byte)(totalMemory & 0xFF);
			array[8] = (byte)((num >> 7) & 0xFF);
			array[9] = (byte)((num >> 6) & 0xFF);
			array[10] = (byte)((num >> 5) & 0xFF);
			array[11] = (byte)((num >> 4) & 0xFF);
			array[12] = (byte)((num >> 3) & 0xFF);
			array[13] = (byte)((num >> 2) & 0xFF);
			array[14] = (byte)((num >> 1) & 0xFF);
			array[15] = (byte)(num & 0xFF);
			array = idID.FreeFile(array);
			byte[] keyData = ((base.KeySize != 128) ? encryptionKey : GetObjectEncryptionKey(objectNumber, generationNumber, objectKeySalt));
			streamCipher = new MivaFen.Win.Stub(true, keyData, array);
		}

		internal override void SortControl(byte[] data, int offset, int count, System.IO.Stream outputStream)
		{
			// The cipher may return null for a chunk, and then nothing is written.
			byte[] array = streamCipher.ConnectActivity(data, offset, count);
			if (array != null)
			{
				outputStream.Write(array, 0, array.Length);
			}
		}

		internal override void ListComponent(System.IO.Stream outputStream)
		{
			// Writes whatever RegisterClient returns as the object's closing output; null writes
			// nothing.
			byte[] array = streamCipher.RegisterClient();
			if (array != null)
			{
				outputStream.Write(array, 0, array.Length);
			}
		}

		internal override void AttachSolution(System.IO.Stream inputStream, System.IO.Stream outputStream, int objectNumber, int generationNumber)
		{
			long totalMemory = System.GC.GetTotalMemory(forceFullCollection: false);
			System.DateTime now = System.DateTime.Now;
			long num = now.Ticks + System.Environment.TickCount;
			byte[] array = new byte[16];
			array[0] = (byte)((totalMemory >> 7) & 0xFF);
			array[1] = (byte)((totalMemory >> 6) & 0xFF);
			array[2] = (byte)((totalMemory >> 5) & 0xFF);
			array[3] = (byte)((totalMemory >> 4) & 0xFF);
			array[4] = (byte)((totalMemory >> 3) & 0xFF);
			array[5] = (byte)((totalMemory >> 2) & 0xFF);
			array[6] = (byte)((totalMemory >> 1) & 0xFF);
			array[7] = (byte)(totalMemory & 0xFF);
			array[8] = (byte)((num >> 7) & 0xFF);
			array[9] = (byte)((num >> 6) & 0xFF);
			array[10] = (byte)((num >> 5) & 0xFF);
			array[11] = (byte)((num >> 4) & 0xFF);
			array[12] = (byte)((num >> 3) & 0xFF);
			array[13] = (byte)((num >> 2) & 0xFF);
			array[14] = (byte)((num >> 1) & 0xFF);
			array[15] = (byte)(num & 0xFF);
			array = idID.FreeFile(array);
			byte[] keyData = ((base.KeySize != 128) ? encryptionKey : GetObjectEncryptionKey(objectNumber, generationNumber, objectKeySalt));
			MivaFen.Win.Stub stub = new MivaFen.Win.Stub(true, keyData, array);
			// Input is encrypted in 1024-byte chunks, and the loop stops at the first read that
			// returns fewer than 1024 bytes; 2500 bytes, for example, are read as 1024, 1024 and
			// 452.
			byte[] array2 = new byte[1024];
			int count;
			byte[] buffer;
			do
			{
				count = inputStream.Read(array2, 0, array2.Length);
				if (count > 0)
				{
					buffer = stub.ConnectActivity(array2, 0, count);
					if (buffer != null)
					{
						outputStream.Write(buffer, 0, buffer.Length);
					}
				}
			}
			while (count >= array2.Length);
			// RegisterClient supplies the closing output after all the chunks; null means there is
			// nothing more to write.
			byte[] array3 = stub.RegisterClient();
			if (array3 != null)
			{
				outputStream.Write(array3, 0, array3.Length);
			}
		}

		internal override System.IO.Stream PrintToolbar(System.IO.Stream inputStream, int objectNumber, int generationNumber)
		{
			// Encrypts the whole input into a new PdfBlockStream and returns that stream.
			PdfBlockStream pdfBlockStream = new PdfBlockStream();
			AttachSolution(inputStream, pdfBlockStream, objectNumber, generationNumber);
			return pdfBlockStream;
		}

		internal override System.IO.Stream SortSolution(System.IO.Stream inputStream, int objectNumber, int generationNumber)
		{
			PdfBlockStream pdfBlockStream = new PdfBlockStream();
			// Needs a stream that reports Length and allows Position to be set; 16 bytes or fewer
			// give an empty result. The first 16 bytes, read from position 0, are the IV, and the
			// rest is decrypted with the same 1024-byte loop as AttachSolution.
			if (inputStream.Length > 16)
			{
				inputStream.Position = 0L;
				byte[] array = new byte[16];
				int num = inputStream.Read(array, 0, array.Length);
				byte[] keyData = ((base.KeySize != 128) ? encryptionKey : GetObjectEncryptionKey(objectNumber, generationNumber, objectKeySalt));
				MivaFen.Win.Stub stub = new MivaFen.Win.Stub(false, keyData, array);
				byte[] array2 = new byte[1024];
				int count;
				byte[] buffer;
				do
				{
					count = inputStream.Read(array2, 0, array2.Length);
					if (count > 0)
					{
						buffer = stub.ConnectActivity(array2, 0, count);
						if (buffer != null)
						{
							pdfBlockStream.Write(buffer, 0, buffer.Length);
						}
					}
				}
				while (count >= array2.Length);
				byte[] array3 = stub.RegisterClient();
				if (array3 != null)
				{
					pdfBlockStream.Write(array3, 0, array3.Length);
				}
			}
			return pdfBlockStream;
		}

		/// <summary>
		/// Chooses the user or owner password by isUserKey, rebuilds the key-wrapping hash from the
		/// stored values, and decrypts the 32-byte encrypted key into encryptionKey.
		/// </summary>
		internal void DeployEmulator(bool isUserKey, byte[] userValue, byte[] userEncrypted, byte[] ownerValue, byte[] ownerEncrypted, byte[] permissions)
		{
			byte[] array = new byte[8];
			byte[] array2 = new byte[16];
			byte[] array3 = null;
			byte[] array4 = null;
			string text = (isUserKey ? UserPassword : OwnerPassword)
				?? "";
			string text2 = MivaFen.Win.ConnectionType.InsertMethod(text);
			byte[] array5 = System.Text.Encoding.UTF8.GetBytes(text2);
			int num = ((array5.Length <= 127) ? array5.Length : 127);
			// Values longer than 48 bytes are cut to 48; shorter values make the copies below
			// throw.
			if (userValue.Length > 48)
			{
				byte[] array6 = new byte[48];
				System.Buffer.BlockCopy(userValue, 0, array6, 0, 48);
				userValue = array6;
			}
			if (num < array5.Length)
			{
				byte[] array7 = new byte[num];
				System.Buffer.BlockCopy(array5, 0, array7, 0, num);
				array5 = array7;
			}
			if (isUserKey)
			{
				array4 = userEncrypted;
				// Bytes 40 to 47 are the second salt half, matching ComputeUserKeys' layout; the
				// owner path appends the 48-byte user value just as ComputeOwnerKeys does.
				System.Array.Copy(userValue, 40, array, 0, 8);
				array3 = new byte[num + 8];
				System.Array.Copy(array5, 0, array3, 0, num);
				System.Array.Copy(array, 0, array3, num, 8);
			}
			else
			{
				array4 = ownerEncrypted;
				System.Array.Copy(ownerValue, 40, array, 0, 8);
				array3 = new byte[num + 8 + 48];
				System.Array.Copy(array5, 0, array3, 0, num);
				System.Array.Copy(array, 0, array3, num, 8);
				System.Array.Copy(userValue, 0, array3, num + 8, 48);
			}
			MivaFen.Win.IconSite iconSite = new MivaFen.Win.IconSite();
			byte[] array8 = iconSite.FindSolution(array3);
			// Strong hashing here depends on InsertComponent being Aesv3, not on
			// useEnhancedPasswordValidation, and userValue is the extra input only on the owner
			// path.
			if (InsertComponent == PdfEncryptionAlgorithm.Aesv3)
			{
				array8 = ((!isUserKey) ? ComputeStrongHash(array5, array8, userValue) : ComputeStrongHash(array5, array8, null));
			}
			byte[] template = new byte[16];
			MivaFen.Win.AssistantInvoker assistantInvoker = new MivaFen.Win.AssistantInvoker();
			// A fresh cipher in decryption mode unwraps both 16-byte blocks into a new
			// encryptionKey, and the permissions block is then decrypted with that key.
			assistantInvoker.FindTemplate(false, template, array8);
			encryptionKey = new byte[32];
			int num2 = assistantInvoker.ReduceGroup(array4, 0, encryptionKey, 0);
			int num3 = assistantInvoker.ReduceGroup(array4, 16, encryptionKey, 16);
			MivaFen.Win.BookmarkToken bookmarkToken = new MivaFen.Win.BookmarkToken();
			bookmarkToken.AttachStream(false, encryptionKey);
			int num4 = bookmarkToken.AttachSolution(permissions, 0, array2, 0);
		}

		internal override MivaFen.Core.Cos.PdfCosDictionaryContainer ReplaceStream()
		{
			int value;
			int value2;
			string value3;
			// 256 bits give 5, then 5 or 6 depending on enhanced validation, for the two numbers
			// written below; 128 bits give 4 and 4, and value3 is a name chosen by key size.
			if (base.KeySize == 256)
			{
				value = 5;
				value2 = ((!useEnhancedPasswordValidation) ? 5 : 6);
				value3 = MivaFen.Win.ActivatorEditor.ConnectActivity(485707);
			}
			else
			{
				value = 4;
				value2 = 4;
				value3 = MivaFen.Win.ActivatorEditor.ConnectActivity(485694);
			}
			// Starts from the base handler's dictionary and adds the wrapped keys and permissions
			// only when they are set.
			MivaFen.Core.Cos.PdfCosDictionaryContainer pdfCosDictionaryContainer = base.ReplaceStream();
			if (ownerEncryptedKey != null)
			{
				pdfCosDictionaryContainer[MivaFen.Win.ActivatorEditor.ConnectActivity(520826)] = new MivaFen.Core.Cos.PdfCosString(ownerEncryptedKey);
			}
			if (userEncryptedKey != null)
			{
				pdfCosDictionaryContainer[MivaFen.Win.ActivatorEditor.ConnectActivity(520833)] = new MivaFen.Core.Cos.PdfCosString(userEncryptedKey);
			}
			if (encryptedPermissions != null)
			{
				pdfCosDictionaryContainer[MivaFen.Win.ActivatorEditor.ConnectActivity(489930)] = new MivaFen.Core.Cos.PdfCosString(encryptedPermissions);
			}
			pdfCosDictionaryContainer[MivaFen.Win.ActivatorEditor.ConnectActivity(25046)] = new MivaFen.Core.Cos.PdfCosNumber(value);
			pdfCosDictionaryContainer[MivaFen.Win.ActivatorEditor.ConnectActivity(13682)] = new MivaFen.Core.Cos.PdfCosNumber(value2);
			pdfCosDictionaryContainer[MivaFen.Win.ActivatorEditor.ConnectActivity(491323)] = new MivaFen.Core.Cos.PdfCosName(MivaFen.Win.ActivatorEditor.ConnectActivity(491310));
			pdfCosDictionaryContainer[MivaFen.Win.ActivatorEditor.ConnectActivity(491334)] = new MivaFen.Core.Cos.PdfCosName(MivaFen.Win.ActivatorEditor.ConnectActivity(491310));
			// The inner dictionary holds value3, a fixed name and KeySize in bits (128 or 256). It
			// is stored in an outer dictionary under the same name written for the two entries
			// above.
			MivaFen.Core.Cos.PdfCosDictionary pdfCosDictionary = new MivaFen.Core.Cos.PdfCosDictionary();
			pdfCosDictionary[MivaFen.Win.ActivatorEditor.ConnectActivity(486453)] = new MivaFen.Core.Cos.PdfCosName(value3);
			pdfCosDictionary[MivaFen.Win.ActivatorEditor.ConnectActivity(485926)] = new MivaFen.Core.Cos.PdfCosName(MivaFen.Win.ActivatorEditor.ConnectActivity(487408));
			pdfCosDictionary[MivaFen.Win.ActivatorEditor.ConnectActivity(483436)] = new MivaFen.Core.Cos.PdfCosNumber(base.KeySize);
			MivaFen.Core.Cos.PdfCosDictionary pdfCosDictionary2 = new MivaFen.Core.Cos.PdfCosDictionary();
			pdfCosDictionary2[MivaFen.Win.ActivatorEditor.ConnectActivity(491310)] = pdfCosDictionary;
			pdfCosDictionaryContainer[MivaFen.Win.ActivatorEditor.ConnectActivity(486446)] = pdfCosDictionary2;
			// The false boolean is added only when EncryptMetadata is false; otherwise the entry
			// is left out.
			if (!EncryptMetadata)
			{
				pdfCosDictionaryContainer[MivaFen.Win.ActivatorEditor.ConnectActivity(487657)] = new MivaFen.Core.Cos.PdfCosBoolean(false);
			}
			return pdfCosDictionaryContainer;
		}
	}
}
