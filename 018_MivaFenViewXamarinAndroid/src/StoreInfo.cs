/*
 * Reads a resource stream into a byte array after a four-byte header. Every byte is inverted when
 * bit 0x20 of the header's fourth byte is clear.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Graphics;
using Java.Interop;
using Android.Runtime;
using Android.OS;
using Android.Provider;

namespace MivaFen.View.Xamarin.Android
{
	class StoreInfo
	{
		internal static byte[] ConnectForm (long key, System.IO.Stream stream)
		{
			for (var i = 1; i < 4; i++) {
				var ch = stream.ReadByte ();
			}
			// At end of stream ReadByte gives -1, which after the cast and inversion leaves the
			// mask zero.
			var mask = (ushort) stream.ReadByte ();
			mask = (ushort) ~mask;
			var buf = new byte [stream.Length - stream.Position];
			stream.Read (buf, 0, buf.Length);

			if ((mask & 0x20) != 0) {
				for (var i = 0; i < buf.Length; i++) {
					buf [i] = (byte) ~buf [i];
				}
			}
			return buf;
		}
	}
}
