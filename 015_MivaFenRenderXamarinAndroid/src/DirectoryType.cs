using System;
using System.Collections.Concurrent;
using System.Threading;
namespace MivaFen.Render.Xamarin.Android{internal	class DirectoryType{private
int index;private MivaFen.Rendering.PdfTileRenderer renderer;private MivaFen.Rendering.PdfRendererSettings
settings;private Thread thread;private ConcurrentQueue<XmlFileCollection>queue;private ManualResetEventSlim completed;private MivaFen.Rendering.PdfRenderingError
error;internal DirectoryType(MivaFen.Rendering.PdfTileRenderer renderer,int index,MivaFen.Rendering.PdfRendererSettings settings,ManualResetEventSlim completed){this.renderer=renderer;this
.index=index;this.settings=settings;this.thread=new Thread(new ThreadStart(OrderPartition));this.thread.IsBackground=	true;queue=new ConcurrentQueue<XmlFileCollection>();this.completed=completed;error=null;}internal
MivaFen.Rendering.PdfTileRenderer FreeFunction{get{return renderer;}}internal MivaFen.Rendering.PdfRenderingError SortBuilder{get
{return error;}}internal string LoadDrive{get{return thread.Name;}set{thread.Name=value;}}internal void SplitVector()
{thread.Start();}internal void SplitToolbar(XmlFileCollection command){queue.Enqueue(command);}internal void OrderPartition()
{XmlFileCollection cmd;while(true){if(queue.TryDequeue(out cmd)){if(cmd.Command==MivaFen.Rendering.Core.PdfRenderCommand.ParseComplete)
{break;	}else{try{renderer.SplitToolbar(cmd,settings);}catch(Exception e){error=new	MivaFen.Rendering.PdfRenderingError(index,MivaFen.Rendering.PdfRenderingErrorType.UnhandledException,string.Format(LineSite.AllocateOptions(30767),Thread.CurrentThread.ManagedThreadId)+	e.ToString());break;}cmd.ExtractControl();}}}completed.Set();}}}
