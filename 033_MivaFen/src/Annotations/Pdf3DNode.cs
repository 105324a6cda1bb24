using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a 3D node dictionary.
	/// </summary>
	public class Pdf3DNode
	{
		private PdfCosDictionary cosDictionary;
		/// <overloads>
		/// Initializes a new instance of the Pdf3DNode class.
		/// </overloads>
		/// <summary>
		/// Initializes a new instance of the Pdf3DNode class.
		/// </summary>
		public Pdf3DNode()
		{
			this.cosDictionary = new PdfCosDictionaryContainer();
			// Assigning 100 is clamped to 1 by the setter, so a new node is fully opaque.
			this.Opacity = 100;
		}
		/// <summary>
		/// Initializes a new instance of the Pdf3DNode class.
		/// </summary>
		/// <param name="cosDictionary">The MivaFen.Core.Cos.PdfCosDictionary instance that represents a 3D node dictionary.</param>
		internal Pdf3DNode(PdfCosDictionary cosDictionary)
		{
			this.cosDictionary = cosDictionary;
		}

		/// <summary>
		/// Gets or sets the MivaFen.Core.Cos.PdfCosDictionary instance that represents a 3D node dictionary.
		/// </summary>
		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return this.cosDictionary;
			}
			set
			{
				this.cosDictionary = value;
			}
		}
		/// <summary>
		/// Gets or sets the name of the node.
		/// </summary>
		/// <remarks>Some nodes may have assigned a name. It can be used to access individual nodes from JavaScript. This API does not support hierarchical node names.</remarks>
		public string Name
		{
			get
			{
				// Returns null when /N is absent.
				return this.cosDictionary.JoinForm("/N", null);
			}
			set
			{
				// A name cannot be cleared, because null and the empty string both throw an
				// exception.
				if (string.IsNullOrEmpty(value))
				{
					throw new System.ArgumentNullException("Name", "Name cannot be null or empty.");
				}

				this.cosDictionary[PdfNames.N] = new MivaFen.Core.Cos.PdfCosString(value);
			}
		}
		/// <summary>
		/// Gets or sets the opacity of the node objects which do not have color channels.
		/// </summary>
		public double Opacity
		{
			get
			{
				// A missing /O reads as 1, fully opaque.
				return this.cosDictionary.CleanContext("/O", 1);
			}
			set
			{
				// Values are clamped to the range 0 to 1 instead of being rejected.
				if (value < 0)
				{
					value = 0;
				}

				if (value > 1)
				{
					value = 1;
				}

				this.cosDictionary[PdfNames.O] = new MivaFen.Core.Cos.PdfCosNumber(value);
			}
		}
		/// <summary>
		/// Gets or sets a value indicating the visibility of the node and all of its child nodes.
		/// </summary>
		public bool Visible
		{
			get
			{
				// A missing /V reads as true, so the node is visible.
				return this.cosDictionary.ProcessDirectory("/V", true);
			}
			set
			{
				this.cosDictionary[PdfNames.V] = new MivaFen.Core.Cos.PdfCosBoolean(value);
			}
		}
		/// <summary>
		/// Gets or sets a transformation matrix applied to the node.
		/// </summary>
		public double[] Matrix
		{
			get
			{
				double[] matrix = null;

				PdfCosArray matrixArray = this.cosDictionary[PdfNames.M] as PdfCosArray;
				if (matrixArray != null)
				{
					matrix = matrixArray.DisableDeployment();
				}

				return matrix;
			}
			set
			{
				if (value != null)
				{
					// Null clears the key; any other array must have exactly 12 elements.
					if (value.Length != 12)
					{
						throw new System.ArgumentOutOfRangeException("Matrix", "Matrix array must have 12 elements.");
					}

					PdfCosArray centerArray = new PdfCosArray(value);
					this.cosDictionary[PdfNames.M] = centerArray;
				}
				else
				{
					this.cosDictionary[PdfNames.M] = null;
				}
			}
		}
	}
}
