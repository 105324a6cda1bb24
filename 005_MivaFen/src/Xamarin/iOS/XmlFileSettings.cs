/*
 * Holds settings and working buffers for other code: a queue of 8,192 ready-made MemorySerializer
 * objects, a 4,097-byte buffer, and integer and flag values that stay zero or false until a caller
 * sets them.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class XmlFileSettings
	{
		private const int SizeOfTokenQueue = 8192;
		private const int SizeOfBadAttepmtBuffer = 4097;

		/// <summary>
		/// Fills every queue slot up front, so no KeyGenQueue entry starts out null.
		/// </summary>
		internal XmlFileSettings()
		{
			keyGenQueue = new MemorySerializer[SizeOfTokenQueue];
			for (int i = 0; i < keyGenQueue.Length; i++)
			{
				keyGenQueue[i] = new MemorySerializer();
			}

			badAttemptBuffer = new byte[SizeOfBadAttepmtBuffer];
		}

		private bool writeOverflowHandling;
		private int badAttempt;
		private int expectedKeyVersion;
		private int nullChecksum;

		private int badAttemptMaxAttempts;
		private int badAttemptMaxValue;


		private int retainedThreadCount;

		private int checksumLength;



		private MemorySerializer[] keyGenQueue;
		private byte[] badAttemptBuffer;

		internal bool WriteOverflowHandling
		{
			get { return writeOverflowHandling; }
			set { writeOverflowHandling = value; }
		}
		internal int BadAttempt
		{
			get { return badAttempt; }
			set { badAttempt = value; }
		}
		internal int ExpectedKeyVersion
		{
			get { return expectedKeyVersion; }
			set { expectedKeyVersion = value; }
		}
		internal int NullChecksum
		{
			get { return nullChecksum; }
			set { nullChecksum = value; }
		}
		internal int BadAttemptMaxAttempts
		{
			get { return badAttemptMaxAttempts; }
			set { badAttemptMaxAttempts = value; }
		}
		internal int BadAttemptMaxValue
		{
			get { return badAttemptMaxValue; }
			set { badAttemptMaxValue = value; }
		}
		/// <summary>
		/// Returns the array itself, not a copy, so callers change this object's queue directly;
		/// with no setter, the array can't be replaced through this property.
		/// </summary>
		internal MemorySerializer[] KeyGenQueue
		{
			get { return keyGenQueue; }
		}
		internal byte[] BadAttempts
		{
			get { return badAttemptBuffer; }
		}
		internal int RetainedThreadCount
		{
			get { return retainedThreadCount; }
			set { retainedThreadCount = value; }
		}
		/// <summary>
		/// Backs onto the checksumLength field despite the different property name.
		/// </summary>
		internal int Checksum2Length
		{
			get { return checksumLength; }
			set { checksumLength = value; }
		}
	}
}
