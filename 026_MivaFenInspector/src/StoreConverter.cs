/*
 * Wraps a VectorStream cipher in byte-array calls. The constructor sets direction, key and vector,
 * and when encrypting it also runs the vector through the cipher once. Callers then feed data with
 * BuildDomain and finish with HideSolution, or call OrderPackage to do both in one step and get a
 * single concatenated array.
 */
using System;
namespace MivaFen.Inspector {
	using System.IO;
	internal class StoreConverter {
		private VectorStream cipher;
		public StoreConverter(bool forEncryption, byte[] key, byte[] vector) {
			this.cipher = new VectorStream();
			this.cipher.ReduceAspect(forEncryption, vector, key);
			if (forEncryption) {
				// The output is discarded; only the change to the cipher's internal state remains.
				BuildDomain(vector, PaneScopeAspectDesigner.HideSolution(1672613), vector.Length);
			}
		}

		internal byte[] BuildDomain(byte[] input) {
			return BuildDomain(input, PaneScopeAspectDesigner.HideSolution(1672553), input.Length);
		}

		/// <summary>
		/// Sizes the output from cipher.Join; when that size is not above the constant, output
		/// stays null and null is returned, so callers must handle a null result.
		/// </summary>
		internal byte[] BuildDomain(byte[] input, int offset, int count) {
			int outputLength = this.cipher.Join(count);
			byte[] output = null;
			if (outputLength > PaneScopeAspectDesigner.HideSolution(1672557)) {
				output = new byte[outputLength];
			}

			this.cipher.ReplaceConnection(input, offset, count, output, PaneScopeAspectDesigner.HideSolution(1672565));
			return output;
		}

		/// <summary>
		/// Finishes the cipher into an array sized by SplitBookmark and, based on comparing the
		/// written count with that size, returns a trimmed copy or the array itself.
		/// </summary>
		internal byte[] HideSolution() {
			int outputLength = (int)cipher.SplitBookmark(PaneScopeAspectDesigner.HideSolution(1672569));
			byte[] output = new byte[outputLength];
			int written = (int)cipher.DetachControl(output, PaneScopeAspectDesigner.HideSolution(1672577));
			if ((written == output.Length ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1672581)) {
				byte[] trimmed = new byte[written];
				Array.Copy(output, PaneScopeAspectDesigner.HideSolution(1672585), trimmed, PaneScopeAspectDesigner.HideSolution(1672589), written);
				return trimmed;
			} else {
				return output;
			}
		}

		/// <summary>
		/// Processes the whole input, then finishes, appending both outputs to one buffer; a null
		/// or empty update result is simply skipped.
		/// </summary>
		internal byte[] OrderPackage(byte[] input) {
			using (MemoryStream result = new MemoryStream()) {
				byte[] processed = BuildDomain(input, PaneScopeAspectDesigner.HideSolution(1672593), input.Length);
				int hasOutput;
				if (processed != null) {
					hasOutput = ((uint)processed.Length > (uint)PaneScopeAspectDesigner.HideSolution(1672597) ? 1 : 0);
				} else
					hasOutput = PaneScopeAspectDesigner.HideSolution(1672601);

				if ((byte)hasOutput != 0) {
					result.Write(processed, PaneScopeAspectDesigner.HideSolution(1672605), processed.Length);
				}

				// Any exception from finishing is passed on to the caller, so no partial result
				// is returned.
				try {
					byte[] final = HideSolution();
					result.Write(final, PaneScopeAspectDesigner.HideSolution(1672609), final.Length);
				} catch {
					throw;
				}

				return result.ToArray();
			}
		}
	}
}
