/*
 * Declares the pixel blend overloads that ProjectQueue overrides. Each takes a destination span,
 * offsets, a pixel count, a per-pixel mask, and either a source span or one packed colour. In this
 * base class nine of the ten throw NotSupportedException, so callers need a subclass that
 * overrides the overload for their pixel layout.
 */
namespace SeldaZo {
	internal class SolutionSettings {
		public SolutionSettings() {
		}
		/// <summary>
		/// The offset parameters select where each span starts, and count is the number of pixels,
		/// not array elements.
		/// </summary>
		internal virtual void OrderMemory(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset) {
			throw new System.NotSupportedException();
		}
		internal virtual void OrderMemory(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
			throw new System.NotSupportedException();
		}
		internal virtual void OrderMemory(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
			throw new System.NotSupportedException();
		}
		internal virtual void OrderMemory(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
			throw new System.NotSupportedException();
		}
		internal virtual void ViewDomain(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
			throw new System.NotSupportedException();
		}
		internal virtual void ViewDomain(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
			throw new System.NotSupportedException();
		}
		internal virtual void SearchTextFile(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
			throw new System.NotSupportedException();
		}
		internal virtual void SearchTextFile(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
			throw new System.NotSupportedException();
		}
		internal virtual void ExtractIcon(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
			throw new System.NotSupportedException();
		}
		/// <summary>
		/// This overload alone has an empty body, so calling it on the base class returns without
		/// touching the destination instead of throwing.
		/// </summary>
		internal virtual void ExtractIcon(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
		}
	}
}
