using System.IO;
namespace MivaFen.Render.Xamarin.Android{internal	abstract	class ActionStream:ImageInvoker{internal
ActionStream(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface):base(surface){}public
override void WriteTo(Stream stream){byte[]buffer=new byte[65536];int bytesRead=buffer.Length	;long originalPosition=Position;while(bytesRead==buffer.Length){bytesRead=Read(buffer,0,buffer.Length);stream.Write(buffer,0,bytesRead);}Position	=originalPosition;}}}
