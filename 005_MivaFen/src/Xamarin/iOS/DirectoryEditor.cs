/*
 * Wraps another PDF object so that it is written as its own numbered indirect object. A save pass
 * is identified by the context's ReplaceFile value. Numbering and writing each compare this value
 * with a field remembered from their previous call, so each happens at most once per pass. Writing
 * records the output position under the assigned number, writes the object header, the wrapped
 * object and then a closing sequence. Numbering, ProcessObject and writing keep separate pass
 * fields, so each check works independently of the others.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS {
   class DirectoryEditor : PdfCosObject, PartitionTable {

      private PdfCosObject content;
      private long nextData;
      private long childId;

      private int sessionLength;
      private int containerSet;
      private int syncObjectSet;

      /// <summary>
      /// Marks itself as a container type; the wrapped object is fixed at construction.
      /// </summary>
      internal DirectoryEditor(PdfCosObject content) : base() {
         queryPosition = PdfCosObjectType.CosContainer;
         this.content = content;
      }

      internal PdfCosObject IncreaseProcess {
         get {
            return content;
         }
      }

      /// <summary>
      /// Assigning to Number has no effect; the number changes only through the numbering methods.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public long Number {
         get {
            return FreeToolbar;
         }
         set {
         }
      }

      internal long FreeToolbar {
         get {
            return nextData;
         }
      	set
      	{
      		nextData = value;
      	}
      }

      internal long FindLine {
         get {
            return childId;
         }
      	set
      	{
      		childId = value;
      	}
      }

      /// <summary>
      /// Assigns objectNumber only on the first call in a pass and returns the next free number;
      /// later calls in the same pass return objectNumber unchanged. Example: in pass 3, a call
      /// with 10 takes number 10 and returns 11, and a second call in pass 3 with 11 returns 11.
      /// </summary>
      internal long Deploy(NodeInvoker context, long objectNumber) {

         if (context.ReplaceFile != sessionLength) {
            sessionLength = context.ReplaceFile;
            this.nextData = objectNumber;
            objectNumber ++;
         }

         return objectNumber;
      }

      /// <summary>
      /// Returns true on the first call for a pass and false afterwards, recording the pass as
      /// seen.
      /// </summary>
      public bool ProcessObject(object saveContext) {
      
      	NodeInvoker context = saveContext as NodeInvoker;
      	var result = !(syncObjectSet == context.ReplaceFile);
         syncObjectSet = context.ReplaceFile;

         return result;
      }

      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public long AssignObjectNumber(object saveContext, long objectNumber) {
         return Deploy(saveContext as NodeInvoker, objectNumber);
      }

      /// <summary>
      /// Assigns the number whatever the pass, but still records the pass, so a later Deploy in the
      /// same pass will not renumber.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public long AssignObjectNumberNoCheck(object saveContext, long objectNumber) {
         sessionLength = (saveContext as NodeInvoker).ReplaceFile;
         nextData = objectNumber;
         return ++objectNumber;
      }

      /// <summary>
      /// Writes at most once per pass, using the number held in nextData.
      /// </summary>
      internal override void ExtractDockingPane(NodeInvoker context, long objectNumber) {

         if (context.ReplaceFile != containerSet) {

            containerSet = context.ReplaceFile;

            // The position is taken before anything is written, so the stored offset points at the
            // start of this object.
            context.DisableDrive[this.nextData] = context.BatchBuildTreeNode.Position;

            NodeEditor.ResolveServer(context.BatchBuildTreeNode, new long[] { this.nextData });
            context.BatchBuildTreeNode.Write(lockSet, 0, cancelHeader);
            // The wrapped object is written under this wrapper's number, between the header and
            // the closing sequence.
            IncreaseProcess.ExtractDockingPane(context, this.nextData);
            context.BatchBuildTreeNode.Write(queryHeader, 0, addressToken);
         }
      }

      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public void Write(object saveContext, long objectNumber) {
         ExtractDockingPane(saveContext as NodeInvoker, objectNumber);
      }

      /// <summary>
      /// Behaves like Write: the once-per-pass check inside ExtractDockingPane still applies.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public void WriteNoCheck(object saveContext, long objectNumber) {
         ExtractDockingPane(saveContext as NodeInvoker, objectNumber);
      }
   }
}
