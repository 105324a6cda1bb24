namespace MivaFen.Win
{
	///<summary>
	/// This AspectStream computes Reed-Solomon error correction codewords over a Galois field.
	///</summary>
	internal class AspectStream
	{
		protected AspectStream()
		{
		}

		static int codeUnit(int current, int width, int[] distributed, int[] power, int threshold) {
				if (current == 0 || width == 0) {
						return 0;
				} else {
						// Multiplies in the field by adding logs modulo numFat-1, the order of the
						// multiplicative group.
						return power[(distributed[current] + distributed[width]) % (threshold - 1)];
				}
		}
		/// <summary>
		/// Compute the error correction codewords for the given data.
		/// </summary>
		/// <param name="data">the data codewords</param>
		/// <param name="nroFat">the number of error correction codewords.</param>
		/// <param name="numFat">the size of the Galois field.</param>
		/// <param name="poly">The irreducible polynomial used.</param>
		/// <returns>an array of bytes containing the error correction codewords</returns>
		public static byte[] JoinLine(byte[] data, int nroFat, int numFat, int poly) {
				return JoinLine(data, data.Length, nroFat, numFat, poly);
		}
		
		/// <summary>
		/// Builds antilog and log tables, then the generator polynomial, then divides the first
		/// nroFat data codewords by it; numFat must be a power of two and threshold the field
		/// polynomial.
		/// </summary>
		public static byte[] JoinLine(byte[] data, int nroFat, int nroFat2, int numFat, int threshold){
				int[] log = new int[numFat]; // Log table
				int[] power = new int[numFat];
				// Log of zero is undefined; codeUnit returns 0 for a zero operand before reading
				// this entry.
				log[0] = 1 - numFat;
				power[0] = 1;
				for (var i = 1; i < numFat; i++) {
						power[i] = power[i - 1] * 2;
						if (power[i] >= numFat)
								power[i] = power[i] ^ threshold;
						log[power[i]] = i;
				}
				// Generate the reversed generator polynomial
				int[] distributed = new int[nroFat2 + 1];
				distributed[0] = 1;
				for (var i = 1; i <= nroFat2; i++) {
						distributed[i] = 0;
				}
				// Multiplies the running polynomial by (x + 2^i) for i = 1..nroFat2, one root at a
				// time.
				for (var i = 1; i <= nroFat2; i++) {
						distributed[i] = distributed[i - 1];
						for (var j = i - 1; j >= 1; j--) {
								distributed[j] = distributed[j - 1] ^ codeUnit(distributed[j], power[i], log, power, numFat);
						}
						distributed[0] = codeUnit(distributed[0], power[i], log, power, numFat);
				}
				// Create the encoded data;
				byte[] ecd = new byte[nroFat2 + 1];
				// Shift-register division: each data codeword XORs with the leading remainder
				// term, which is fed back through the generator coefficients.
				for (var i = 0; i < nroFat; i++) {
						int leftChan = (ecd[0] ^ data[i]);
						// Rotate once to the left
						for (var j = 0; j < nroFat2; j++) {
								ecd[j] = (byte) (ecd[j + 1] ^ codeUnit(leftChan, distributed[nroFat2 - j-1], log, power, numFat));
						}
				}; // end for. Computation of ecc is done.
				// The result has nroFat2 + 1 entries; only the first nroFat2 hold codewords, the
				// last stays zero.
				return ecd;
		}
		/// <summary>
		/// Same steps as the byte overload for fields wider than eight bits; each value is cast to
		/// short.
		/// </summary>
		public static short[] JoinLine(short[] data, int nroFat, int nroFat2, int numFat, int threshold){
				int[] log = new int[numFat]; // Log table
				int[] power = new int[numFat];
				log[0] = 1 - numFat;
				power[0] = 1;
				for (var i = 1; i < numFat; i++) {
						power[i] = power[i - 1] * 2;
						if (power[i] >= numFat)
								power[i] = power[i] ^ threshold;
						log[power[i]] = i;
				}
				// Generate the reversed generator polynomial
				int[] distributed = new int[nroFat2 + 1];
				distributed[0] = 1;
				for (var i = 1; i <= nroFat2; i++) {
						distributed[i] = 0;
				}
				for (var i = 1; i <= nroFat2; i++) {
						distributed[i] = distributed[i - 1];
						for (var j = i - 1; j >= 1; j--) {
								distributed[j] = distributed[j - 1] ^ codeUnit(distributed[j], power[i], log, power, numFat);
						}
						distributed[0] = codeUnit(distributed[0], power[i], log, power, numFat);
				}
				// Create the encoded data;
				short[] ecd = new short[nroFat2 + 1];
				for (var i = 0; i < nroFat; i++) {
						int leftChan = (ecd[0] ^ data[i]);
						// Rotate once to the left
						for (var j = 0; j < nroFat2; j++) {
								ecd[j] = (short) (ecd[j + 1] ^ codeUnit(leftChan, distributed[nroFat2 - j-1], log, power, numFat));
						}
				}; // end for. Computation of ecc is done.
				return ecd;
		}
	}
}
