/*
 * Writes another COS object as a numbered indirect object, at most once per writer generation. A
 * save pass first gives the wrapper an id through AccumulateObjectNumbers or an AssignObjectNumber
 * method. A write call then records the buffer offset under that id in writer.Database and emits
 * the wrapped object between begin and end markers. Numbering, ProcessObject and writing each keep
 * their own last-seen generation field, so each runs once per generation regardless of the others.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win {

     internal class ConnectionHelper : PdfCosObject, IPdfCosEvaluator {

        private PdfCosObject wrapper;

        /// <summary>
        /// Object number taken in the latest numbering generation; WriteInternal also uses it as
        /// the key for the recorded offset.
        /// </summary>
        private long id;

        private long containerHeader;

        /// <summary>
        /// Generation in which id was last assigned; it starts at 0, so a writer whose Generation
        /// is 0 counts as already numbered.
        /// </summary>
        private int generation;

        /// <summary>
        /// Generation in which the object was last written.
        /// </summary>
        private int dataPosition;

        private int siblingIndex;

        internal ConnectionHelper(PdfCosObject wrapper){
            type = PdfCosObjectType.CosContainer;
            this.wrapper = wrapper;
        }

        internal PdfCosObject Container{
            get {
                return wrapper;
            }
        }

         [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
         public long Number{
            get {
                return this.Id;
            }
             set {
             }
        }

        internal long Id{
            get {
                return id;
            }
             set {
                 id = value;
            }
        }

        internal long ParentId{
            get {
                return containerHeader;
            }
             set {
                 containerHeader = value;
            }
        }

        /// <summary>
        /// Takes a number only on the first call in a generation and returns the next free one.
        /// Example: stored generation 2, writer.Generation 3, objectNumber 10 gives id 10 and
        /// returns 11; calling again in generation 3 with 11 returns 11 and keeps id 10.
        /// </summary>
        internal long AccumulateObjectNumbers(ClientEditor writer, long objectNumber){
            if( writer.Generation != generation ){
                generation    = writer.Generation;
                id            = objectNumber;
                objectNumber++;
            }
            
            return objectNumber;
        }

        /// <summary>
        /// True only on the first call per generation; saveContext must be a ClientEditor because
        /// Generation is read without a null check.
        /// </summary>
        public bool ProcessObject(object saveContext) {
            ClientEditor writer         = saveContext as ClientEditor;
            bool         memberModified = ( siblingIndex != writer.Generation );
            siblingIndex                = writer.Generation;

            return memberModified;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public long AssignObjectNumber(object saveContext, long objectNumber){
            return AccumulateObjectNumbers(saveContext as ClientEditor, objectNumber);
        }

        /// <summary>
        /// Overwrites id and consumes a number even when one was already taken in this generation.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public long AssignObjectNumberNoCheck(object saveContext, long objectNumber) {
            ClientEditor writer  = saveContext as ClientEditor;
            generation     = writer.Generation;
            id             = objectNumber;
            objectNumber  += 1;
            return objectNumber;
        }

         internal override void WriteInternal(ClientEditor writer, long objectNumber){
            if( writer.Generation != dataPosition ){
                dataPosition = writer.Generation;
                // The offset is stored before any byte of the object is emitted, so it marks the
                // object's start.
                writer.Database[id] = writer.Buffer.Position;
                Commands.BeginIndirectObject( writer.Buffer, new long[]{id} );

                writer.Buffer.Write( PdfCosObject.ObjectBegin, 0, PdfCosObject.ObjectBeginLength );

               Container.WriteInternal( writer, id );

                writer.Buffer.Write( PdfCosObject.ObjectEnd, 0, PdfCosObject.ObjectEndLength );
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Write(object saveContext, long objectNumber){
            WriteInternal( saveContext as ClientEditor, objectNumber );
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void WriteNoCheck( object saveContext, long objectNumber ) {
            WriteInternal( saveContext as ClientEditor, objectNumber );
        }
    }
}
