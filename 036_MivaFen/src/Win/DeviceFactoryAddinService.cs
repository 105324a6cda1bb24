/*
 * Holds one terminal form field: its full name, its value, an option array and six flag values.
 * Each flag starts at long.MaxValue, the same fallback ServerConverterAddinService passes when
 * reading it, so MaxValue means the entry was absent. The value starts as an empty string and the
 * name as null.
 */
namespace MivaFen.Win
{
	internal class DeviceFactoryAddinService
	{
		private string fullName;
		private MivaFen.Core.Cos.PdfCosArray options;
		private string fieldValue = "";
		/// <summary>
		/// long.MaxValue marks "not present", not a real flag combination.
		/// </summary>
		private long fieldFlags = 9223372036854775807L;
		private long setFieldFlags = 9223372036854775807L;
		private long clearFieldFlags = 9223372036854775807L;
		private long annotationFlags = 9223372036854775807L;
		private long setAnnotationFlags = 9223372036854775807L;
		private long clearAnnotationFlags = 9223372036854775807L;
		internal DeviceFactoryAddinService()
		{
		}

		/// <summary>
		/// Name built by ServerConverterAddinService.Unregister, with each ancestor's name and a
		/// separator prefixed.
		/// </summary>
		public string Unregister
		{
			get
			{
				return fullName;
			}

			internal set
			{
				fullName = value;
			}
		}

		public string ExitImage
		{
			get
			{
				return fieldValue;
			}

			internal set
			{
				fieldValue = value;
			}
		}

		internal long ExtractDrive
		{
			get
			{
				return fieldFlags;
			}

			set
			{
				fieldFlags = value;
			}
		}

		internal long Detach
		{
			get
			{
				return setFieldFlags;
			}

			set
			{
				setFieldFlags = value;
			}
		}

		internal long UnregisterCondition
		{
			get
			{
				return clearFieldFlags;
			}

			set
			{
				clearFieldFlags = value;
			}
		}

		internal long DisableToolbar
		{
			get
			{
				return annotationFlags;
			}

			set
			{
				annotationFlags = value;
			}
		}

		internal long ExtractQueue
		{
			get
			{
				return setAnnotationFlags;
			}

			set
			{
				setAnnotationFlags = value;
			}
		}

		internal long IncreaseStore
		{
			get
			{
				return clearAnnotationFlags;
			}

			set
			{
				clearAnnotationFlags = value;
			}
		}

		internal MivaFen.Core.Cos.PdfCosArray CheckMethod
		{
			get
			{
				return options;
			}

			set
			{
				options = value;
			}
		}
	}
}
