/*
 * Holds one tile's raw Bgra32 pixel buffer until its bitmap is first needed, then turns the buffer
 * into a WPF bitmap and drops it. Release detaches the bitmap from its image control and, when a
 * control was attached, the tile from its owner.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.ComponentModel.Design;
using System.Windows.Threading;
using MivaFen;
using System.ComponentModel.Design.Serialization;
using System.Resources;
using System.Windows.Controls.Primitives;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf {
	internal class ContextList {
		internal ContextList(AspectSet aspect) {
			this.aspect = aspect;
		}

		internal WriteableBitmap Bitmap {
			get {
				// Built only once. Pixels must hold the full buffer before the first access and is
				// cleared afterward, so later reads return the cached bitmap.
				if (this.bitmap == null) {
					int sourceWidth = this.aspect.pixelRight - this.aspect.pixelLeft;
					int width = sourceWidth;
					int height = this.aspect.pixelBottom - this.aspect.pixelTop;
					if (!this.aspect.withoutBorder) {
						width -= 2;
						height -= 2;
					}
					int[] data = this.pixels;
					if (!this.aspect.withoutBorder) {
						data = new int[width * height];
						for (int row = 0; row < height; row++) {
							// Skips the top border row and the first pixel of each row, at four
							// bytes per pixel. A 514-wide buffer yields 512-wide rows, and the
							// first row is copied from byte (514 + 1) * 4 = 2060.
							Buffer.BlockCopy(this.pixels, ((row + 1) * sourceWidth + 1) * 4, data, row * width * 4, width * 4);
						}
					}
					this.bitmap = new WriteableBitmap(width, height, 96.0, 96.0, PixelFormats.Bgra32, null);
					this.bitmap.WritePixels(new Int32Rect(0, 0, width, height), data, width * 4, 0);
					this.pixels = null;
				}
				return this.bitmap;
			}
		}

		internal Image ImageControl {
			get {
				return this.imageControl;
			}
			set {
				this.imageControl = value;
			}
		}

		internal void Prepare(object[] parameters) {
		}

		internal void Release() {
			if (this.bitmap != null) {
				this.bitmap = null;
			}
			if (this.imageControl != null) {
				this.imageControl.Source = null;
				this.imageControl = null;
				this.aspect.Owner = null;
			}
		}

		internal int[] Pixels {
			get {
				return this.pixels;
			}
			set {
				this.pixels = value;
			}
		}

		private WriteableBitmap bitmap;

		private Image imageControl;

		internal AspectSet aspect;

		private int[] pixels;

		internal double renderDpi;
	}
}
