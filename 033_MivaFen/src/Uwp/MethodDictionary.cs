/*
 * Holds two double values that CloseNetwork reads one after the other from a stream. They are
 * exposed as settable properties, so they can be changed after loading.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
	internal class MethodDictionary : OtfTable
	{
		private double idAvailable;

		private double managerHandle;
		
		internal MethodDictionary()
		{
		}

		internal double DisableFile
		{
			get
			{
				return idAvailable;
			}
			set
			{
				idAvailable = value;
			}
		}

		internal double LoadDialog
		{
			get
			{
				return managerHandle;
			}
			set
			{
				managerHandle = value;
			}
		}

		internal static MethodDictionary Join(Stream activeCategory, int nextLine)
		{
			MethodDictionary a = new MethodDictionary();

			// A positive nextLine marks the record invalid when that many bytes from the current
			// position would run past the end of the stream. Zero or a negative value skips the
			// check.
			if (nextLine > 0)
			{
				a.IsValid = (activeCategory.Position + nextLine) <= activeCategory.Length;
			}

			a.idAvailable = OtfTable.CloseNetwork(activeCategory, ref a.isValid);
			a.managerHandle = OtfTable.CloseNetwork(activeCategory, ref a.isValid);

			return a;
		}
	}
}
