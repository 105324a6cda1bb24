/*
 * Implements SolutionFactory by forwarding each operation to a ProjectFactory function, along with
 * a native handle that JoinConfig creates from a DatabaseInvoker's handle. Other wrappers
 * (AddinStream, AddinTree, ServerFactory, ServerProvider, DatabaseInvoker) reach native code only
 * through their handle fields, so those objects need to outlive the calls. Most methods are plain
 * one-call forwards. The exceptions convert between two rectangle forms, substitute a zero handle
 * for null, read back six-value matrices, or turn a nonzero status into an exception. The handle
 * is released once through ExitIcon on Dispose or finalization.
 */
using SeldaZo;
using MivaFen.Graphics;
using System;
using System.Security;
namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    class MenuToken
        : 
        SolutionFactory,
        IDisposable
    {
        internal IntPtr wrapperID;
        private Boolean disposed;
        /// <summary>
        /// surface must be non-null. A zero handle from JoinConfig becomes an OutOfMemoryException,
        /// so construction only succeeds when the handle is non-zero.
        /// </summary>
        internal MenuToken(DatabaseInvoker surface)
        {
            wrapperID=ProjectFactory.JoinConfig(surface.wrapperID);
            if(wrapperID==IntPtr.Zero) {
                throw new OutOfMemoryException(ImageConverter.ResolveFile(125));
            }
        }
        /// <summary>
        /// The disposed flag limits the ExitIcon call to one. The disposing argument is not read,
        /// so Dispose and the finalizer release the same way.
        /// </summary>
        protected virtual void ChangeCondition(Boolean disposing)
        {
            if(!disposed) {
                if(wrapperID!=IntPtr.Zero) {
                    ProjectFactory.ExitIcon(wrapperID);
                }
                disposed=true;
            }
        }
        ~MenuToken()
        {
            ChangeCondition(false);
        }
        /// <summary>
        /// Overrides the base Dispose and then suppresses finalization, so the finalizer does not
        /// run for a handle that is already released.
        /// </summary>
        public override void Dispose()
        {
            ChangeCondition(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The six doubles reach native code in order a to f, which is the same order
        /// RemoveActivator and UncheckMethod use when building a PdfMatrix.
        /// </summary>
        internal override void ViewGroup(Double a,Double b,Double c,Double d,Double e,Double f)
        {
            ProjectFactory.PublishMemory(this.wrapperID,a,b,c,d,e,f);
        }
        internal override void ConnectPath(Double a,Double b,Double c,Double d,Double e,Double f)
        {
            ProjectFactory.DeleteQueue(this.wrapperID,a,b,c,d,e,f);
        }
        internal override void ResolveBitmap(Double value1,Double value2,Double value3,Double value4)
        {
            ProjectFactory.FindAspect(this.wrapperID,value1,value2,value3,value4);
        }
        /// <summary>
        /// This is the only call here whose native result is checked. Any nonzero return throws
        /// InvalidOperationException instead of letting the caller continue.
        /// </summary>
        internal override void SaveQueue(Int32 value)
        {
            if(ProjectFactory.BatchBuildSelection(wrapperID,value)!=0) {
                throw new InvalidOperationException(ImageConverter.ResolveFile(64));
            }
        }
        internal override void FreeBitmap(Int32 value)
        {
            ProjectFactory.HideToolbox(wrapperID,value);
        }
        internal override void ViewSolution(Int32 value)
        {
            ProjectFactory.FormatIcon(wrapperID,value);
        }
        internal override void UpdateCondition(Double a,Double b,Double c,Double d,Double e,Double f)
        {
            ProjectFactory.DeleteControl(this.wrapperID,a,b,c,d,e,f);
        }
        internal override PdfMatrix RemoveActivator()
        {
            // The ref values start at the identity values 1,0,0,1,0,0, and the PdfMatrix is built
            // from whatever HidePane writes back into them.
            Double a=1;
            Double b=0;
            Double c=0;
            Double d=1;
            Double e=0;
            Double f=0;
            ProjectFactory.HidePane(wrapperID,ref a,ref b,ref c,ref d,ref e,ref f);
            return new PdfMatrix(a,b,c,d,e,f);
        }
        /// <summary>
        /// Uses the same read-back pattern as RemoveActivator, but through AllocateAspect.
        /// </summary>
        internal override PdfMatrix UncheckMethod()
        {
            Double a=1;
            Double b=0;
            Double c=0;
            Double d=1;
            Double e=0;
            Double f=0;
            ProjectFactory.AllocateAspect(wrapperID,ref a,ref b,ref c,ref d,ref e,ref f);
            return new PdfMatrix(a,b,c,d,e,f);
        }
        internal override void PublishOutline(AddinTree tree,AddinStream path)
        {
            ProjectFactory.BuildNetwork(this.wrapperID,tree.cancelList,path.cancelList);
        }
        internal override void DeleteTemplate(ServerFactory factory,AddinStream path,Int32 value1,Int32 value2)
        {
            ProjectFactory.RemoveDevice(this.wrapperID,factory.cancelList,path.cancelList,value1,value2);
        }
        internal override void ShowTreeNode(ServerProvider provider,Double value)
        {
            ProjectFactory.CleanConnection(this.wrapperID,provider.cancelList,value);
        }
        internal override void RemoveNode(AddinStream path,AddinTree tree,Byte value1,Byte value2)
        {
            // tree is optional, and null sends a zero handle. path has no such fallback and must
            // be non-null.
            IntPtr treeHandle=tree!=null ? tree.cancelList : IntPtr.Zero;
            ProjectFactory.FindClient(this.wrapperID,path.cancelList,treeHandle,value1,value2);
        }
        /// <summary>
        /// Converts width and height into right and bottom edges. For example, left 10, top 20,
        /// width 30 and height 40 send 10, 20, 40, 60.
        /// </summary>
        internal override void UncheckSelection(Int32 left,Int32 top,Int32 width,Int32 height)
        {
            ProjectFactory.DisconnectMemory(this.wrapperID,left,top,left+width,top+height);
        }
        /// <summary>
        /// A null surface sends a zero handle to ConnectIcon instead of throwing.
        /// </summary>
        internal override void CleanReference(DatabaseInvoker surface)
        {
            if(surface!=null) {
                ProjectFactory.ConnectIcon(wrapperID,surface.wrapperID);
            }
            else {
                ProjectFactory.ConnectIcon(wrapperID,IntPtr.Zero);
            }
        }
        /// <summary>
        /// The inverse of UncheckSelection: native code writes left, top, right and bottom, and
        /// width and height are derived from them. For example, 10, 20, 40, 60 yields width 30 and
        /// height 40. The incoming width and height values are overwritten without being read.
        /// </summary>
        internal override void DetachPlugin(ref Int32 left,ref Int32 top,ref Int32 width,ref Int32 height)
        {
            Int32 right=0;
            Int32 bottom=0;
            ProjectFactory.RemoveCommand(this.wrapperID,ref left,ref top,ref right,ref bottom);
            width=right-left;
            height=bottom-top;
        }
        internal override void PrintTeltanex(DatabaseInvoker surface,Int32 x,Int32 y)
        {
            ProjectFactory.FindForm(this.wrapperID,surface.wrapperID,x,y);
        }
        /// <summary>
        /// Each Byte[] and IntPtr overload pair below calls a different ProjectFactory function
        /// with the same remaining arguments. The IntPtr form hands over a native pointer that the
        /// caller keeps valid for the duration of the call.
        /// </summary>
        internal override void ToggleAction(Byte[] data,UInt32 value1,UInt32 value2,Int32 value3,Double value4)
        {
            ProjectFactory.IncreaseActivity(this.wrapperID,data,value1,value2,value3,value4);
        }
        internal override void ToggleAction(IntPtr data,UInt32 value1,UInt32 value2,Int32 value3,Double value4)
        {
            ProjectFactory.JoinImage(this.wrapperID,data,value1,value2,value3,value4);
        }
        internal override void DisconnectReference(Byte[] data,UInt32 value1,UInt32 value2,Int32 value3,Double value4)
        {
            ProjectFactory.PublishRegistry(this.wrapperID,data,value1,value2,value3,value4);
        }
        internal override void DisconnectReference(IntPtr data,UInt32 value1,UInt32 value2,Int32 value3,Double value4)
        {
            ProjectFactory.RegisterOptions(this.wrapperID,data,value1,value2,value3,value4);
        }
        /// <summary>
        /// Unlike its neighbours, this operation has only an IntPtr overload.
        /// </summary>
        internal override void RegisterBitmap(IntPtr data,UInt32 value1,UInt32 value2,Int32 value3,Double value4)
        {
            ProjectFactory.QuoteNode(this.wrapperID,data,value1,value2,value3,value4);
        }
        internal override void UnregisterMemory(Byte[] data,UInt32 value1,UInt32 value2,Int32 value3,Double value4)
        {
            ProjectFactory.DisconnectNetwork(this.wrapperID,data,value1,value2,value3,value4);
        }
        internal override void UnregisterMemory(IntPtr data,UInt32 value1,UInt32 value2,Int32 value3,Double value4)
        {
            ProjectFactory.DeployContext(this.wrapperID,data,value1,value2,value3,value4);
        }
        /// <summary>
        /// extraData is followed by its own UInt32 and then the double. ConnectAction passes the
        /// double straight after extraData.
        /// </summary>
        internal override void EditPackage(Byte[] data,UInt32 value1,UInt32 value2,Int32 value3,Byte[] extraData,UInt32 value4,Double value5)
        {
            ProjectFactory.GeneratePackage(this.wrapperID,data,value1,value2,value3,extraData,value4,value5);
        }
        internal override void EditPackage(IntPtr data,UInt32 value1,UInt32 value2,Int32 value3,Byte[] extraData,UInt32 value4,Double value5)
        {
            ProjectFactory.GenerateMethod(this.wrapperID,data,value1,value2,value3,extraData,value4,value5);
        }
        internal override void ConnectAction(Byte[] data,UInt32 value1,UInt32 value2,Int32 value3,Byte[] extraData,Double value4)
        {
            ProjectFactory.PublishStub(this.wrapperID,data,value1,value2,value3,extraData,value4);
        }
        internal override void ConnectAction(IntPtr data,UInt32 value1,UInt32 value2,Int32 value3,Byte[] extraData,Double value4)
        {
            ProjectFactory.CleanComponent(this.wrapperID,data,value1,value2,value3,extraData,value4);
        }
        /// <summary>
        /// Both colours are packed into 32-bit values by PathList.ResolveFile, and the flag is sent
        /// as 1 or 0. Both PathList arguments must be non-null.
        /// </summary>
        internal override void ConnectPlugin(Double value1,Double value2,Double value3,Double value4,PathList firstColor,PathList secondColor,Boolean flag)
        {
            ProjectFactory.ConnectServer(this.wrapperID,value1,value2,value3,value4,firstColor.ResolveFile(),secondColor.ResolveFile(),flag ? 1 : 0);
        }
        /// <summary>
        /// surface must be non-null here. Unlike CleanReference, this method does not substitute a
        /// zero handle.
        /// </summary>
        internal override void CloneSolution(DatabaseInvoker surface,Double value)
        {
            ProjectFactory.CleanVector(this.wrapperID,surface.wrapperID,value);
        }
    }
}
