/*
 * Declares one part of the internal partial class PathSite, adding a public parameterless
 * constructor with an empty body.
 */
using Windows.Graphics.Imaging;
using Windows.Storage;
using Windows.Storage.Streams;
using MivaFen.Graphics;
using MivaFen.Graphics.Image.Decoder;
using MivaFen.Graphics.Image.FX;
using MivaFen.Internal.Common.Collections;
using MivaFen.Internal.Document;
using MivaFen.Internal.Structure.InputOutput;

namespace MivaFen.Uwp
{
	internal partial class PathSite
	{
		/// <summary>
		/// Field initializers declared in any part of the class still run before this empty body.
		/// </summary>
		public PathSite()
		{
		}
	}
}
