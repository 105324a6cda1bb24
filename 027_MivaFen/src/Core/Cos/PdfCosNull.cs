/*
 * Provides the null object with a fixed text form, used both by ToString and by output, and treats
 * any other null as a logical match. One shared instance is created lazily. PdfCosVolatileNull is
 * a null that writes nothing to output and comes as one eagerly created shared instance.
 */
using System.ComponentModel;

namespace MivaFen.Core.Cos
{
	//PUBLIC CLASS 160FB925-0375-4d42-A249-EFE3BBB56C1C
	public class PdfCosNull : PdfCosObject
	{
		//PRIVATE STATIC FIELD AE8E9C32-11BF-4d2b-B184-CCAAFD97B98E
		private static PdfCosNull lineCache;

		//CONSTRUCTOR 34A24171-C683-4b25-A47D-58CD6CDF326A
		public PdfCosNull() : base()
		{
			nodeHandle = PdfCosObjectType.Null;
		}

		//PROPERTY 02283FA9-9B92-4fa9-8E6F-B8634DB30F35
		internal static PdfCosNull CleanAssembly
		{
			get
			{
				// Created on first access and reused afterwards; this instance is separate from
				// the PdfCosVolatileNull one.
				if(lineCache == null)
				{
					lineCache = new PdfCosNull();
				}

				return lineCache;
			}
		}
 
		//METHOD 868420B0-163A-46fd-89C9-44ED930B1ECD
		public override string ToString()
		{
            return Mono.ClientSettings.CloneDirectory(621678);
		}
    
        //METHOD 0DCE8882-14A3-4fe9-AE3A-8801C1E25877
        internal override void OpenMenuItem(Mono.FunctionContext syncObjectHandle, long firstNode)
        {
            // Writes the same fixed string that ToString returns.
            Mono.BookmarkInvoker.CloneDirectory(syncObjectHandle.SelectTreeNode, Mono.ClientSettings.CloneDirectory(621678));
        }

		//METHOD 0A06F2F5-0565-4dbd-9343-E0AF77CB984E
		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			// Any PdfCosNull matches, including a PdfCosVolatileNull, because the is test accepts
			// subclasses.
			return (objectToMatch is PdfCosNull);
		}
	}

    //PUBLIC CLASS 6244F880-1B55-46e5-A5E3-0BAA0ABE18A3
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfCosVolatileNull : PdfCosNull
    {
        //CONSTRUCTOR AAA310E3-72B4-4583-8E21-430FE9D6A02C
        internal PdfCosVolatileNull()
            : base()
        { }

        //PRIVATE STATIC FIELD C1BF3708-4F78-4ee3-9788-48E7D444F3BC
        private static PdfCosVolatileNull idCollection = new PdfCosVolatileNull();
        
        //PROPERTY 4CCBB6F9-74AF-422d-8C0B-4ABC72CB8C73
        internal static PdfCosVolatileNull SortSelection
        {
            // Returns the one instance made when the type is initialized; its OpenMenuItem writes
            // nothing, unlike the base null.
            get { return idCollection; }
        }

        //METHOD B9E50518-063D-42ad-A237-E272BABA1C5C
        internal override void OpenMenuItem(Mono.FunctionContext syncObjectHandle, long firstNode)
        { }
    }
}
