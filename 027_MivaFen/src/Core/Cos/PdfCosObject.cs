using System;
using System.Text;

using MivaFen.Primitives;

namespace MivaFen.Core.Cos
{
	//PUBLIC ABSTRACT CLASS D5E9CDFA-296C-4e2d-82D0-7D53AEE6F237
	public abstract class PdfCosObject
	{
		//PRIVATE FIELD 19872C0B-1EBF-449f-A62E-E0D020CA6D18
		private bool generatorHeader;


		//CONSTRUCTOR 266D7928-BB8B-44b2-AB85-F806636D6417
		public PdfCosObject()
		{ 
			// CheckQueue starts out false for every object; nothing in this class sets it.
			generatorHeader = false;
		}

		//INTERNAL FIELD 06D99337-371F-4044-A5A9-5CC9C3B02B9E
		internal PdfCosObjectType nodeHandle;

        //INTERNAL FIELD 6A20D337-65C3-466b-89B3-0C3CA2D28E86
        internal static byte[] keywordsInitialized = Encoding.UTF8.GetBytes(Mono.ClientSettings.CloneDirectory(621974));

        //INTERNAL FIELD 4B456F9F-DE23-4513-BA2B-DE9CD8BB7E56
        internal static int firstManager = PdfCosObject.keywordsInitialized.Length;

        //INTERNAL FIELD 41420697-F68A-4c40-9FCD-E6C3A989E676
        internal static byte[] sessionMap = Encoding.UTF8.GetBytes(Mono.ClientSettings.CloneDirectory(621996));

        //INTERNAL FIELD BA6DAEE0-D2E2-4025-BBBB-6AF7C0EA85F8
        internal static int parentFilter = PdfCosObject.sessionMap.Length;

        //INTERNAL FIELD 8E031D23-5B2D-46a8-B6E7-6BAD4FD69B62
        internal static byte[] childFont = Encoding.UTF8.GetBytes(Mono.ClientSettings.CloneDirectory(622114));

        //INTERNAL FIELD F7B28401-1737-46c0-BAE7-49F3BE55A3E3
        internal static int wrapperCache = PdfCosObject.childFont.Length;

        //INTERNAL FIELD 350D0B72-186E-4358-A480-C7A34FFE7FD3
        internal static byte[] managerHandle = Encoding.UTF8.GetBytes(Mono.ClientSettings.CloneDirectory(622131));
        
        //INTERNAL FIELD 4376664A-7FF5-4c10-87C4-5FA082EFDCFA
        internal static int parentWrapper = PdfCosObject.managerHandle.Length;

        //INTERNAL PROPERTY 550D526F-728C-4edd-A6A9-6E6F4E9FC714
        internal bool CheckQueue
        {
            get { return generatorHeader; }
            set { generatorHeader = value; }
        }

		//PUBLIC PROPERTY B0833177-A1A0-4b9a-BEA7-94A28D57C8E6
		public PdfCosObjectType Type
		{
			get{ return nodeHandle;}
		}
	
        //INTERNAL METHOD 54DEF1E5-71AB-496e-9722-D3EF1003C1BC
        internal void AllocateDialog()
        { }

        //INTERNAL VIRTUAL METHOD 6A59D19C-7B04-4598-BFCD-026AD3B22A86
        internal virtual void OpenMenuItem(Mono.FunctionContext syncObjectHandle, long firstNode)
        { }

        //INTERNAL VIRTUAL METHOD 92606949-6322-4951-B3CB-60FE7B62EFE7
        internal virtual void HideGroup()
        { }

        //INTERNAL VIRTUAL METHOD BCED91F9-E706-4de5-80B5-76F98037A40D
        internal virtual PdfCosObject ResolveDisk()
        {
            return this;
        }

		//PROTECTED INTERNAL VIRTUAL METHOD 59B8E2D0-7992-40bb-934C-9405EBAEB1D4
		protected internal virtual bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			return false;
		}

	}
}
