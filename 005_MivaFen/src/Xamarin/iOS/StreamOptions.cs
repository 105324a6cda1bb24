/*
 * Reads bits most significant first. When the first stream runs out, it moves on to a second
 * stream set through CopyPackage.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS {
	internal class StreamOptions : MivaFen.Core.BitStreamReader {
		private System.IO.Stream keywordsMap;
		/// <summary>
		/// activeValues counts the unread low bits of urlDisposed, the last byte read. keywordsMap
		/// is the follow-on stream.
		/// </summary>
		private int activeValues;
		private int urlDisposed;
		internal StreamOptions() {
		}
		public StreamOptions(System.IO.Stream activeValues) : base(activeValues) {
		}
		/// <summary>
		/// The first call sets the main stream, and later calls set the follow-on.
		/// </summary>
		internal override void CopyPackage(System.IO.Stream activeValues) {
			if (this.stream == null) {
				this.stream = activeValues;
				this.keywordsMap = null;
				return;
			}
			this.keywordsMap = activeValues;
		}
		/// <summary>
		/// Returns -1 if too few bits remain and no follow-on stream exists. With 3 bits 101
		/// buffered, reading 12 takes those 3 bits, then one whole byte, then 1 bit of the next
		/// byte, leaving 7 bits buffered.
		/// </summary>
		public override int ReadBits(int bitCount) {
			int result;
			if (bitCount <= this.activeValues) {
				this.activeValues -= bitCount;
				result = (this.urlDisposed >> this.activeValues & (1 << bitCount) - 1);
				return result;
			}
			long val = (this.stream.Length - this.stream.Position) * 8L + (long)this.activeValues;
			if ((long)bitCount > val && this.keywordsMap == null) {
				result = -1;
				return result;
			}
			result = (this.urlDisposed & (1 << this.activeValues) - 1);
			bitCount -= this.activeValues;
			this.activeValues = 0;
			while (bitCount > 8) {
				int num = this.stream.ReadByte();
				if (num == -1) {
					this.stream = this.keywordsMap;
					this.keywordsMap = null;
					num = this.stream.ReadByte();
				}
				result = (result << 8 | (byte)num);
				bitCount -= 8;
			}
			if (bitCount > 0) {
				this.urlDisposed = this.stream.ReadByte();
				if (this.urlDisposed == -1) {
					this.stream = this.keywordsMap;
					this.keywordsMap = null;
					this.urlDisposed = this.stream.ReadByte();
				}
				this.activeValues = 8 - bitCount;
				result = (result << bitCount | this.urlDisposed >> this.activeValues);
			}
			return result;
		}
	}
}
