/*
 * A PDF stream object whose body is produced by a callback at write time. Its Length entry is a
 * separately numbered number object. The value is filled in after the body is written, by
 * measuring the output position before and after the callback. The source stream is disposed after
 * writing when the constructor's second argument is true.
 */
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS {
   class TemplateService : PdfCosStream {

      protected Stream userDataHeader;

      private bool valuesEnabled;

      internal NetworkTree parentCancel;

      internal TemplateService(Stream stream, bool leaveOpen) {

         this.userDataHeader = stream;
         this.valuesEnabled = leaveOpen;

         // Length is wrapped so it becomes its own numbered object; its value stays unknown until
         // WriteNoCheck measures the body.
         DirectoryEditor lengthObject = new DirectoryEditor(new PdfCosNumber());

         this[PdfNames.Length] = lengthObject;
      }

      internal bool JoinQueue {
         get {
            return valuesEnabled;
         }
      	set
      	{
      		valuesEnabled = value;
      	}
      }

      public override string ToString() {
         return string.Format(CultureInfo.InvariantCulture, (string)SelectionResolver.NavigateProcess(621729), FreeToolbar, SequenceNumber, base.ToString());
      }

      internal override void ExtractDockingPane(NodeInvoker context, long objectNumber) {
         // Writes only when SplitCommand is set or the context's CloseMenuItem is false, and only
         // once per pass.
         if (SplitCommand || !context.CloseMenuItem) {
            if (context.ReplaceFile != saveContextID) {
               WriteNoCheck(context, objectNumber);
            }
         }
      }

      /// <summary>
      /// Skips the pass check but records the pass id, so ExtractDockingPane will not write this
      /// stream again in the same pass.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public override void WriteNoCheck(object saveContextObj, long objectNumber) {

         NodeInvoker context = saveContextObj as NodeInvoker;

         saveContextID = context.ReplaceFile;

         context.DisableDrive[FreeToolbar] = context.BatchBuildTreeNode.Position;

         NodeEditor.ResolveServer(context.BatchBuildTreeNode, new long[] { FreeToolbar });
         context.BatchBuildTreeNode.Write(lockSet, 0, cancelHeader);
         ReplaceStore(context, FreeToolbar);
         context.BatchBuildTreeNode.Write(managerEnabled, 0, activeMessage);

         // The body starts here, after the header and the stream dictionary.
         long position1 = context.BatchBuildTreeNode.Position;

         if (parentCancel != null) {
            // The callback writes the body from userDataHeader; with no callback the body is empty
            // and Length becomes 0.
            parentCancel(userDataHeader, context, FreeToolbar);
         }

         // Taken before the closing sequences so only body bytes are counted; for example,
         // positions 1000 and 1450 give a Length of 450.
         long position2 = context.BatchBuildTreeNode.Position;
         context.BatchBuildTreeNode.Write(timerHandle, 0, activeData);
         context.BatchBuildTreeNode.Write(queryHeader, 0, addressToken);
         ((PdfCosNumber)((DirectoryEditor)this[PdfNames.Length]).IncreaseProcess).Value = position2 - position1;

         // The source stream is disposed only after the callback has run.
         if (valuesEnabled) {
            userDataHeader.Dispose();
         }
      }
   }
}
