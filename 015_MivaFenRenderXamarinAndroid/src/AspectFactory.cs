/*
 * Reads one palette-index value per pixel of an indexed-colour image. It passes the image's
 * palette to the base class and clamps coordinates so that every request lands on a stored entry.
 */
using MivaFen.Content;
using MivaFen.Content.Common;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Core.Encryption;
using MivaFen.Core.Primitives;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Render.Xamarin.Android.Models;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android {
	/// <summary>
	/// Represents indexed color image.
	/// </summary>
	internal class AspectFactory : EmulatorSerializer {
		/// <summary>
		/// Constructor.
		/// </summary>
		internal AspectFactory(MivaFen.Content.PdfVisualImage image, FormConverter converter, PathResolver resolver, byte mode) : base(image, converter, resolver, image.Palette, mode) {
			sessionMap = 1;
		}
		/// <summary>
		/// Coordinates are clamped, not rejected: x = -3 reads column 0, and x = parentSyncObject
		/// reads column parentSyncObject - 1. Rows are nextOptions.Width entries apart.
		/// </summary>
		internal override int EditForm(int x, int y) {
			if (x < 0) {
				x = 0;
			}
			if (x >= parentSyncObject) {
				x = parentSyncObject - 1;
			}
			if (y < 0) {
				y = 0;
			}
			if (y >= currentValues) {
				y = currentValues - 1;
			}
			return windowCache[(y * nextOptions.Width + x)];
		}
	}
}
