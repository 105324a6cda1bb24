/*
 * Adds a WriteTo that copies this stream from its current position in 65536-byte chunks, stopping
 * after the first short read, and then restores the original position.
 */
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal abstract class NetworkToken : OptionsToken
	{
		internal NetworkToken(PdfRenderingSurface surface) : base(surface)
		{
		}

		public override void WriteTo(Stream stream)
		{
			byte[] buffer=new byte[65536];
			int bytesRead=buffer.Length;
			long position=Position;


			while(bytesRead==buffer.Length)
			{
				bytesRead=Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, bytesRead);
			}
			
			Position=position;
		}
	}
}
