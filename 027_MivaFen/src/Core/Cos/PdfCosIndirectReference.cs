/*
 * Represents a reference to another object by an object number and a generation number. It renders
 * them through a culture-independent format string and writes them to a FunctionContext's output.
 * Two references match logically only when both numbers agree.
 */
using System.Globalization;

namespace MivaFen.Core.Cos
{
	//PUBLIC CLASS B2103CB3-1D3A-486b-BC64-0B83E5D13FAE
	public class PdfCosIndirectReference : PdfCosObject
	{
		/// <summary>
		/// Object number; the default constructor leaves it and the generation number at 0.
		/// </summary>
		private long firstNode;
		private int nextGenerator;

		//CONSTRUCTOR ECA43762-8DA8-47f6-B4FD-CC726FD470FA
		public PdfCosIndirectReference() : base()
		{
			nodeHandle = PdfCosObjectType.IndirectReference;
		}

		//CONSTRUCTOR 8AB07733-BB48-4220-AA28-24A52B35BC2D
		public PdfCosIndirectReference(int objectNumber, int generationNumber): this()
		{
			firstNode = objectNumber;
			nextGenerator = generationNumber;
		}

		//PROPERTY 882D9BA6-AD58-4c93-9E2E-35C692AD3AD6
		public long ObjectNumber
		{
			get { return firstNode;}
			set { firstNode = value; }
		}

		//PROPERTY 94D3F4FA-586C-46e8-93AC-DAE5910E4495
		public int GenerationNumber
		{
			get { return nextGenerator; }
			set { nextGenerator = value; }
		}

		//METHOD 9B15A9EE-A048-4331-B09D-883DFBC72185
		public override string ToString()
		{
			// The two numbers fill the format string as arguments 0 and 1 under the invariant
			// culture, so the text does not change with the current thread's culture.
			return string.Format(CultureInfo.InvariantCulture, Mono.ClientSettings.CloneDirectory(622015), firstNode, nextGenerator);
		}

        //METHOD FB88A46C-3800-4FCF-98DB-2AE2FC6BD5AE
        internal override void OpenMenuItem(Mono.FunctionContext syncObjectHandle, long firstNode)
        {
            // The this. prefix selects the stored object number, not the parameter of the same
            // name; both numbers go out together as one long array before the fixed string below.
            Mono.BookmarkInvoker.DeployDatabase(syncObjectHandle.SelectTreeNode, new long[] { this.firstNode, nextGenerator });
            Mono.BookmarkInvoker.CloneDirectory(syncObjectHandle.SelectTreeNode, Mono.ClientSettings.CloneDirectory(82533));
        }

		//METHOD D292980E-30DB-41ff-82FF-515F589245C1
		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosIndirectReference indirectRef = objectToMatch as PdfCosIndirectReference;	
			if(indirectRef == null)
			{
				return false;
			}

			// A match needs the same object number and the same generation number; for example,
			// object 12 generation 0 does not match object 12 generation 1.
			if(indirectRef.ObjectNumber == ObjectNumber)
			{
				if(indirectRef.GenerationNumber == GenerationNumber)
				{
					return true;
				}

				return false;
			}

			return false;
		}
	}
}
