/*
 * Represents a CalGray color space as a two-element COS array: the name CalGray followed by a
 * dictionary holding WhitePoint, BlackPoint and Gamma. Every property reads and writes that
 * dictionary at index 1, so the array must have a dictionary there before any property is used.
 * Each conversion turns a gray component into a table index by rounding gray*255 and clamping the
 * result to 0..255. ConvertToRgb returns the looked-up bytes, ConvertComponents averages them back
 * to a single gray value, and CreateColor builds a PdfCalGrayColor bound to this space.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	public class PdfCalGrayColorSpace : PdfColorSpace
	{
		/// <summary>
		/// Wraps an existing array as it stands; nothing here checks that element 1 is a
		/// dictionary, yet every property below relies on it.
		/// </summary>
		internal PdfCalGrayColorSpace(PdfCosArray cosArray)
			: base(cosArray)
		{
			type = PdfColorSpaceType.CalGray;
		}

		public PdfCalGrayColorSpace()
			: base(new PdfCosArray())
		{
			// The name and the dictionary must be added in this order before WhitePoint and Gamma
			// are set, because both setters write into CosArray[1].
			CosArray.Add(PdfNames.CalGray);
			CosArray.Add(new PdfCosDictionary());
			WhitePoint = new double[] { 0.9505, 1.0, 1.0890 };
			Gamma = 1.0;
			type = PdfColorSpaceType.CalGray;
		}

		#region Implementation

		/// <summary>
		/// Holds 256 packed ARGB values indexed by gray*255; ConvertToRgb and ConvertComponents pull
		/// the red, green and blue bytes from bits 16, 8 and 0.
		/// </summary>
		private static uint[] grayToRgbTable = new uint[256]
		{
			4278190080u,
			4279045389u,
			4279637526u,
			4280032284u,
			4280427042u,
			4280690214u,
			4280953386u,
			4281216558u,
			4281479730u,
			4281677109u,
			4281874488u,
			4282071867u,
			4282203453u,
			4282400832u,
			4282532418u,
			4282729797u,
			4282861383u,
			4282992969u,
			4283124555u,
			4283256141u,
			4283387727u,
			4283519313u,
			4283650899u,
			4283782485u,
			4283848278u,
			4283979864u,
			4284111450u,
			4284243036u,
			4284308829u,
			4284440415u,
			4284506208u,
			4284637794u,
			4284703587u,
			4284835173u,
			4284900966u,
			4285032552u,
			4285098345u,
			4285164138u,
			4285295724u,
			4285361517u,
			4285427310u,
			4285558896u,
			4285624689u,
			4285690482u,
			4285756275u,
			4285887861u,
			4285953654u,
			4286019447u,
			4286085240u,
			4286151033u,
			4286216826u,
			4286348412u,
			4286414205u,
			4286479998u,
			4286545791u,
			4286611584u,
			4286677377u,
			4286743170u,
			4286808963u,
			4286874756u,
			4286940549u,
			4287006342u,
			4287072135u,
			4287137928u,
			4287203721u,
			4287269514u,
			4287335307u,
			4287401100u,
			4287466893u,
			4287532686u,
			4287598479u,
			4287664272u,
			4287730065u,
			4287795858u,
			4287861651u,
			4287927444u,
			4287927444u,
			4287993237u,
			4288059030u,
			4288124823u,
			4288190616u,
			4288256409u,
			4288322202u,
			4288387995u,
			4288387995u,
			4288453788u,
			4288519581u,
			4288585374u,
			4288651167u,
			4288651167u,
			4288716960u,
			4288782753u,
			4288848546u,
			4288914339u,
			4288914339u,
			4288980132u,
			4289045925u,
			4289111718u,
			4289177511u,
			4289177511u,
			4289243304u,
			4289309097u,
			4289374890u,
			4289374890u,
			4289440683u,
			4289506476u,
			4289572269u,
			4289572269u,
			4289638062u,
			4289703855u,
			4289703855u,
			4289769648u,
			4289835441u,
			4289901234u,
			4289901234u,
			4289967027u,
			4290032820u,
			4290032820u,
			4290098613u,
			4290164406u,
			4290164406u,
			4290230199u,
			4290295992u,
			4290361785u,
			4290361785u,
			4290427578u,
			4290493371u,
			4290493371u,
			4290559164u,
			4290624957u,
			4290624957u,
			4290690750u,
			4290690750u,
			4290756543u,
			4290822336u,
			4290822336u,
			4290888129u,
			4290953922u,
			4290953922u,
			4291019715u,
			4291085508u,
			4291085508u,
			4291151301u,
			4291151301u,
			4291217094u,
			4291282887u,
			4291282887u,
			4291348680u,
			4291348680u,
			4291414473u,
			4291480266u,
			4291480266u,
			4291546059u,
			4291546059u,
			4291611852u,
			4291677645u,
			4291677645u,
			4291743438u,
			4291743438u,
			4291809231u,
			4291875024u,
			4291875024u,
			4291940817u,
			4291940817u,
			4292006610u,
			4292006610u,
			4292072403u,
			4292138196u,
			4292138196u,
			4292203989u,
			4292203989u,
			4292269782u,
			4292269782u,
			4292335575u,
			4292335575u,
			4292401368u,
			4292401368u,
			4292467161u,
			4292532954u,
			4292532954u,
			4292598747u,
			4292598747u,
			4292664540u,
			4292664540u,
			4292730333u,
			4292730333u,
			4292796126u,
			4292796126u,
			4292861919u,
			4292861919u,
			4292927712u,
			4292927712u,
			4292993505u,
			4293059298u,
			4293059298u,
			4293125091u,
			4293125091u,
			4293190884u,
			4293190884u,
			4293256677u,
			4293256677u,
			4293322470u,
			4293322470u,
			4293388263u,
			4293388263u,
			4293454056u,
			4293454056u,
			4293519849u,
			4293519849u,
			4293585642u,
			4293585642u,
			4293651435u,
			4293651435u,
			4293717228u,
			4293717228u,
			4293783021u,
			4293783021u,
			4293848814u,
			4293848814u,
			4293848814u,
			4293914607u,
			4293914607u,
			4293980400u,
			4293980400u,
			4294046193u,
			4294046193u,
			4294111986u,
			4294111986u,
			4294177779u,
			4294177779u,
			4294243572u,
			4294243572u,
			4294309365u,
			4294309365u,
			4294375158u,
			4294375158u,
			4294375158u,
			4294440951u,
			4294440951u,
			4294506744u,
			4294506744u,
			4294572537u,
			4294572537u,
			4294638330u,
			4294638330u,
			4294704123u,
			4294704123u,
			4294704123u,
			4294769916u,
			4294769916u,
			4294835709u,
			4294835709u,
			4294901502u,
			4294901502u,
			4294967295u,
			4294967295u
		};

		internal PdfCosArray CosArray
		{
			get
			{
				return InternalCosObject as PdfCosArray;
			}
		}

		#endregion

		public double[] WhitePoint
		{
			get
			{
				double[] value = null;

				// Returns null when the dictionary has no WhitePoint entry or that entry is not an
				// array, so callers must handle a missing white point.
				var array = (CosArray[1] as PdfCosDictionary)[PdfNames.WhitePoint] as PdfCosArray;
				if (array != null)
				{
					value = array.ToDoubleArray();
				}

				return value;
			}
			set
			{
				// A null value and a value of the wrong length throw the same exception, so a
				// white point can be replaced but never removed.
				if (value == null)
				{
					throw new System.ArgumentOutOfRangeException("WhitePoint", "WhitePoint array must have 3 elements.");
				}

				if (value.Length != 3)
				{
					throw new System.ArgumentOutOfRangeException("WhitePoint", "WhitePoint array must have 3 elements.");
				}

				(CosArray[1] as PdfCosDictionary)[PdfNames.WhitePoint] = new PdfCosArray(value);
			}
		}

		public double[] BlackPoint
		{
			get
			{
				double[] value = null;

				var array = (CosArray[1] as PdfCosDictionary)[PdfNames.BlackPoint] as PdfCosArray;
				if (array != null)
				{
					value = array.ToDoubleArray();
				}

				return value;
			}
			set
			{
				// Unlike WhitePoint, a null black point is accepted and writes null into the
				// entry; only a non-null array must have exactly three elements.
				if (value != null)
				{
					if (value.Length != 3)
					{
						throw new System.ArgumentOutOfRangeException("BlackPoint", "BlackPoint array must have 3 elements.");
					}
				}

				var dict = CosArray[1] as PdfCosDictionary;

				if (value != null)
				{
					dict[PdfNames.BlackPoint] = new PdfCosArray(value);
				}
				else
				{
					dict[PdfNames.BlackPoint] = null;
				}
			}
		}

		public double Gamma
		{
			get
			{
				// Reads the entry by the literal key "/Gamma" and passes 1.0 as the fallback
				// argument; the setter writes to PdfNames.Gamma without any range check.
				return (CosArray[1] as PdfCosDictionary).GetKeyValueAsNumber("/Gamma", 1.0);
			}
			set
			{
				(CosArray[1] as PdfCosDictionary)[PdfNames.Gamma] = new PdfCosNumber(value);
			}
		}

		public override int ColorComponentCount
		{
			get
			{
				return 1;
			}
		}

		internal override PdfColorSpaceType InternalType
		{
			get
			{
				return PdfColorSpaceType.Gray;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
		{
			// Rounds to the nearest table index: a gray of 0.5 gives 0.5*255 + 0.5 = 128.0, so
			// index 128. The cast truncates toward zero, so a gray of -0.001 gives 0.245 and still
			// lands on 0.
			int num = (int)(color[colorOffset] * 255.0 + 0.5);
			// Clamping keeps the index within the table's 256 entries when a component lies
			// outside 0..1, for example 1.2 gives 306 and is clamped to 255.
			if (num > 255)
			{
				num = 255;
			}

			if (num < 0)
			{
				num = 0;
			}

			rgb[rgbOffset] = (byte)((grayToRgbTable[num] >> 16) & 255);
			rgb[rgbOffset + 1] = (byte)((grayToRgbTable[num] >> 8) & 255);
			rgb[rgbOffset + 2] = (byte)(grayToRgbTable[num] & 255);
		}

		internal override void ConvertComponents(double[] color, int colorOffset, double[] gray, int grayOffset)
		{
			// Uses the same rounding and clamping as ConvertToRgb, so both methods read the same
			// table entry for a given gray value.
			int num = (int)(color[colorOffset] * 255.0 + 0.5);

			if (num > 255)
			{
				num = 255;
			}

			if (num < 0)
			{
				num = 0;
			}

			// Adds the red, green and blue bytes of the entry, giving a sum between 0 and 765.
			uint result = ((grayToRgbTable[num] >> 16) & 255) + ((grayToRgbTable[num] >> 8) & 255) + (grayToRgbTable[num] & 255);

			// The sum is divided by 3 as an unsigned integer before scaling, so any remainder is
			// dropped: a sum of 382 gives 127, and 127/255.0 is about 0.498.
			gray[grayOffset] = (result / 3) / 255.0;
		}

		internal override PdfColor CreateColor(double[] color)
		{
			// Only color[0] is read, and it goes through the Gray setter, which throws for a value
			// outside 0..1 instead of clamping it as the conversion methods do.
			return new PdfCalGrayColor(this) { Gray = color[0] };
		}
	}
}
