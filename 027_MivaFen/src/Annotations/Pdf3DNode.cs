using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents PDF 3D Node.
	/// </summary>
	public class Pdf3DNode
	{
		private PdfCosDictionary syncObjectHandle;

		/// <summary>
		/// Initializes new instance of Pdf3DNode class.
		/// </summary>
		public Pdf3DNode()
		{
			// Starts empty; only Opacity is written, so Name, Visible and Matrix fall back to
			// their getter defaults.
			syncObjectHandle = new PdfCosDictionaryContainer();
			Opacity = 100;
		}

		internal Pdf3DNode(PdfCosDictionary syncObjectHandle)
		{
			this.syncObjectHandle = syncObjectHandle;
		}

		internal PdfCosDictionary CloneDirectory
		{
			get { return syncObjectHandle; }
			set { syncObjectHandle = value; }
		}

		/// <summary>
		/// Gets or sets node name.
		/// </summary>
		public string Name
		{
			get
			{
				// Returns null when the dictionary has no N entry.
				return syncObjectHandle.ViewCommand(PdfNames.N, null);
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					// An empty string is rejected along with null, so a stored name is never
					// empty.
					throw new ArgumentNullException("value", "Node name can not be null or empty.");
				}

				syncObjectHandle[PdfNames.N] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets node opacity.
		/// </summary>
		public double Opacity
		{
			get
			{
				// A missing O entry reads as 1.0, fully opaque.
				return syncObjectHandle.ToggleAssembly(PdfNames.O, 1.0);
			}
			set
			{
				// Values are clamped into 0..1 rather than rejected, so 1.5 is stored as 1.
				if (value < 0)
				{
					value = 0;
				}

				if (value > 1)
				{
					value = 1;
				}

				syncObjectHandle[PdfNames.O] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets node visibility.
		/// </summary>
		public bool Visible
		{
			get
			{
				// A missing V entry reads as visible.
				return syncObjectHandle.ViewDomain(PdfNames.V, true);
			}
			set
			{
				syncObjectHandle[PdfNames.V] = new PdfCosBoolean(value);
			}
		}

		/// <summary>
		/// Gets or sets node transformation matrix.
		/// </summary>
		public double[] Matrix
		{
			get 
			{
				double[] matrix = null;

				PdfCosArray matrixCosArray = syncObjectHandle[PdfNames.M] as PdfCosArray;

				if (matrixCosArray != null)
				{
					matrix = matrixCosArray.UnregisterSymbol();
				}

				return matrix;
			}
			set 
			{
				if (value != null)
				{
					// Exactly 12 numbers are required; null instead clears the M entry.
					if (value.Length != 12)
					{
						throw new ArgumentOutOfRangeException("Value", "Transformation matrix must have 12 elements.");
					}

					PdfCosArray matrixCosArray = new PdfCosArray(value);
					syncObjectHandle[PdfNames.M] = matrixCosArray;
				}
				else
				{
					syncObjectHandle[PdfNames.M] = null;
				}

			}
		}

	}
}
