using System;
using System.Linq;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Render.Mono;
using System.ComponentModel;


namespace MivaFen.Rendering.Core
{
	/// <summary>
	/// Represents the PDF Shading dictionaries and stream.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class GraphicShading
	{
		private PdfCosDictionary syncObjectHandle;
		private int firstNode;
		private double[] handlerID;
		private PdfColorSpace nodeID;
		private PdfMatrix lastCaption;
		private PdfMatrix optionsLength;
		private bool outputList;
		private double[] nodePosition;
		private bool nodeAvailable;
		private double[][] colorCount;
		private bool[] filterHeader;
		private List<double> rootTimer;
		private PdfFunction[] variableCollection;
		internal const int nodeInstance = 32;//maximum 32 color components, ps limitation

		internal GraphicShading(PdfCosDictionary syncObjectHandle)
		{
			this.syncObjectHandle = syncObjectHandle;
			//shading dictionary defaults
			handlerID = new double[] { 1, 1, -1, -1 };
			outputList = false;
			nodePosition = new double[256];
			nodeAvailable = false;
			colorCount = new double[256][];
			for (int firstIndex = 0; firstIndex < colorCount.Length; firstIndex++)
			{
				colorCount[firstIndex] = new double[nodeInstance];
			}
			filterHeader = new bool[2];
			firstNode = 2;
			rootTimer = new List<double>();
		}

		/// <summary>
		/// Gets or sets the cos shading.
		/// </summary>
		/// <value>
		/// The cos shading.
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosDictionary CosShading
		{
			get { return syncObjectHandle; }
			set { syncObjectHandle = value; }
		}


		/// <summary>
		/// Gets or sets the shading type.
		/// </summary>
		/// <value>
		/// The type.
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Type
		{
			get{return firstNode;}
			set{firstNode = value;} 
		}


		/// <summary>
		/// Gets or sets the bbox.
		/// </summary>
		/// <value>
		/// The bbox.
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] Bbox
		{
			get{return handlerID;}
			set{handlerID = value;} 
		}


		/// <summary>
		/// Gets or sets the color space.
		/// </summary>
		/// <value>
		/// The color space.
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfColorSpace ColorSpace
		{
			get{return nodeID;}
			set{nodeID = value;} 
		}

 
		/// <summary>
		/// Gets or sets the matrix.
		/// </summary>
		/// <value>
		/// The matrix.
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfMatrix Matrix
		{
			get{return lastCaption;}
			set{lastCaption = value;} 
		}


		/// <summary>
		/// Gets or sets the CTM.
		/// </summary>
		/// <value>
		/// The CTM.
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfMatrix CTM
		{
			get { return optionsLength;}
			set{optionsLength = value;} 
		}


		/// <summary>
		/// Gets or sets a value indicating whether [use background].
		/// </summary>
		/// <value>
		///   <c>true</c> if [use background]; otherwise, <c>false</c>.
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool UseBackground
		{
			get{return outputList;}
			set{outputList = value;} 
		}


		/// <summary>
		/// Gets or sets the background.
		/// </summary>
		/// <value>
		/// The background.
		/// </value>
		public double[] Background
		{
			get{return nodePosition;}
			set{nodePosition = value;} 
		}


		/// <summary>
		/// Gets or sets a value indicating whether [use function].
		/// </summary>
		/// <value>
		///   <c>true</c> if [use function]; otherwise, <c>false</c>.
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool UseFunction
		{
			get{return nodeAvailable;}
			set{nodeAvailable = value;} 
		}


		/// <summary>
		/// Gets or sets the function.
		/// </summary>
		/// <value>
		/// The function.
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[][] Function
		{
			get{return colorCount;}
			set{colorCount = value;} 
		}


		/// <summary>
		/// Gets or sets the extend.
		/// </summary>
		/// <value>
		/// The extend.
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool[] Extend
		{
			get{return filterHeader;}
			set{filterHeader = value;} 
		}


		/// <summary>
		/// Gets or sets the mesh.
		/// </summary>
		/// <value>
		/// The mesh.
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public List<double> Mesh
		{
			get{return rootTimer;}
			set{rootTimer = value;} 
		}


		/// <summary>
		/// Gets or sets the functions.
		/// </summary>
		/// <value>
		/// The functions.
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfFunction[] Functions
		{
			get{return variableCollection;}
			set{variableCollection = value;} 
		}


		/// <summary>
		/// Resolves the activity.
		/// </summary>
		/// <param name="shadingDictionary">The shading dictionary.</param>
		/// <param name="domRoot">The dom root.</param>
		/// <returns></returns>
		internal static GraphicShading ResolveActivity(PdfCosDictionary syncObjectHandle, int firstNode)
		{
			List<PdfFunction> funcList = new List<PdfFunction>();
			GraphicShading retValue = new GraphicShading(syncObjectHandle);
			if (syncObjectHandle[PdfNames.ColorSpace] == null)
			{
				return null;
			}
 
			retValue.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(syncObjectHandle[PdfNames.ColorSpace], firstNode);
			// bbox
			PdfCosArray bbox = syncObjectHandle[PdfNames.BBox] as PdfCosArray;

			if (bbox != null)
			{
				retValue.Bbox = SolutionHelper.CloneDirectory(bbox);
			}
			//background
			PdfCosArray background = syncObjectHandle[PdfNames.Background] as PdfCosArray;

			if (background != null)
			{
				retValue.UseBackground = true;
				retValue.Background = SolutionHelper.CloneDirectory(background);
			}
			// functions

			PdfCosDictionary funcDict = syncObjectHandle[PdfNames.Function] as PdfCosDictionary;

			if (funcDict != null)// indirect dictionary, included in array of dct functions. Only one function per shading permit ted. 
			{
				PdfFunction func = PdfFunction.CreateFromCosFunction(funcDict);
				funcList.Add(func);
			}
			// array of function objects
			else
			{
				PdfCosArray sourceCount = syncObjectHandle[PdfNames.Function] as PdfCosArray;

				if (sourceCount != null)
				{
					// one function per component
					if (sourceCount.Length != retValue.ColorSpace.ColorComponentCount)
					{
						return null;
					}

					for (int number = 0; number < sourceCount.Length; number++)
					{
						PdfFunction func = PdfFunction.CreateFromCosFunction(sourceCount[number] as PdfCosDictionary);
						funcList.Add(func);
					}
				}
			}

			retValue.Functions = funcList.ToArray();
			retValue.UseFunction = true;

			// get extend
			bool startExtend = false;
			bool endExtend = false;
			PdfCosArray funcExtend = syncObjectHandle[PdfNames.Extend] as PdfCosArray;

			if (funcExtend != null)
			{
				if (funcExtend.Length == 2)
				{
					startExtend = funcExtend.GetElementAsBool(0);  
					endExtend  = funcExtend.GetElementAsBool(1); 
				}
			}

			retValue.Extend[0] = startExtend;
			retValue.Extend[1] = endExtend;

			return retValue;
		}

		/// <summary>
		/// Calculates the color.
		/// </summary>
		/// <param name="input">The input.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] CalculateColor(double[] input)
		{
			double[] retValue;

			if (variableCollection.Length == 1) //one function for components.
			{
				retValue = variableCollection[0].Calculate(input);
			}
			else								//function per component
			{
				retValue = new double[nodeID.ColorComponentCount];

				for (int i = 0; i < retValue.Length; i++)
				{
					double[] functArgs = variableCollection[i].Calculate(input);
					retValue[i] = functArgs[0];
				}
			}

			return retValue;
		}
	}
}
