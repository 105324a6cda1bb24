namespace MivaFen.Uwp
{
	/// <summary>
	/// Declares reads that return byte, short, int, long or double values, writes that take int,
	/// long, double or byte arguments, and one call that takes a byte array with two ints.
	/// </summary>
	internal interface EmulatorService
	{
		/// <summary>
		/// Both int properties are get-only, so the interface gives callers no setter.
		/// </summary>
		int InformTemporary { get; }

		int MapVector { get; }

		byte Sums();

		byte FlipReflection();
		
		short LineHeight();

		int SuggestHeight();

		int FindGenerator();

		long ShadeCharacter();

		long BeginRegistry();

		double WrapValue();

		double WordResult();

		int AddValue(int nameMap);

		void ResolveSuccess(int nameMap);

		void GetError(int nameMap);

		void PackSingle(int nameMap);

		void AppendReference(long nameMap);

		void UnsetModel(double nameMap);

		void CompareBits(double nameMap);

		void TransactionPlugin();

		void FlushPackage();

		int DeferController();

		void DefineSend(int nameMap);

		byte NextEntry();

		void ActivateSender(byte[] nameMap, int TemporaryVector, int SaveNote);

		void SubtractService(byte nameMap);
	}
}
