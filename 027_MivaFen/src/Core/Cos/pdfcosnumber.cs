/*
 * Wraps a double that renders with a fixed format under the invariant culture and writes itself to
 * output as a one-element double array. It compares, hashes and copies by that value.
 */
using System.Globalization;


namespace MivaFen.Core.Cos
{
	//PUBLIC CLASS 74F0BEB2-DBEC-4a94-96CD-D7C298A54579
	public class PdfCosNumber : PdfCosObject
	{
		//PROTECTED FIELD B7136148-B6F3-467c-84CF-1A2E53047F61
		protected double value;

		//CONSTRUCTOR 3CC01037-961F-4206-B61F-B44CAE0F4224
		public PdfCosNumber() : base()
		{
			// Setting the type here lets both constructors report Number.
			nodeHandle = PdfCosObjectType.Number;
		}

		//CONSTRUCTOR A95D989F-09DA-46af-B04D-5EBBEB8EBF9F
		public PdfCosNumber(double value):this()
		{
			this.value = value;
		}

		//PROPERTY 8D0BA50F-750F-4e94-AF91-ACF4EC285F4F
		public double Value
		{
			get { return value; }
			set 
			{  
				this.value = value;
				AllocateDialog();
			}
		}
		
		//METHOD 2D9A519B-6CD1-45b1-92BD-DE0DABD306A8
		public override string ToString()
		{
			// The invariant culture keeps the decimal separator a period whatever the current
			// culture is.
			return value.ToString(Mono.ClientSettings.CloneDirectory(622091), CultureInfo.InvariantCulture);
		}

        //METHOD 653C6ED4-2C9C-4f9d-9F66-2E0178FAA9DD
        internal override void OpenMenuItem(Mono.FunctionContext syncObjectHandle, long firstNode)
        {
            Mono.BookmarkInvoker.Register(syncObjectHandle.SelectTreeNode, new double[] { value });
        }

		//METHOD 2B8E72C0-C008-4992-851D-86CCDBB7D923
		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosNumber number = objectToMatch as PdfCosNumber;
			if(number == null)
			{
				return false;
			}

			// Uses double ==, so a NaN value never matches, not even itself, while 0.0 and -0.0
			// match.
			return number.Value == Value;
		}

        //METHOD A2742BFE-B937-472d-9817-8DCF400C3E15
        internal override PdfCosObject ResolveDisk()
        {
            // A copy taken from a subclass such as FunctionFactory comes back as a plain
            // PdfCosNumber, so the copy writes its value to output again.
            return new PdfCosNumber(value);
        }

        //METHOD 658905D2-F3E3-469b-A208-7A3E8ED6B66C
        public override bool Equals(object obj)
        {
            PdfCosNumber castObj = obj as PdfCosNumber;
            if (castObj == null)
            {
                return false;
            }
            else
            {
                return value == castObj.Value;
            }
        }

        //METHOD 3500462F-3DB2-4485-8A28-6A72E208C7B4
        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
