/*
 * Models PDF content-stream operators for graphics state, color and text, one class per operator,
 * each keeping its operands in private fields. Each class serializes through JoinActivator, which
 * passes its operands to the stream first and calls base.JoinActivator after them, matching PDF's
 * layout of operands before the operator. Operators whose operand is a name write nothing at all
 * while that name is null. The color-space and font operators also record the object behind their
 * name in the Resources dictionary of Context.ContentStreamContainer, but only after their
 * ColorSpace or Font property was set to a different value.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Holds four CMYK components, each kept within 0 to 1 by its property setter.
	/// </summary>
	public class PdfSetCmykStrokeOperator : PdfContentStreamOperator
	{
		private double cyan;
		private double magenta;
		private double yellow;
		private double black;

		public PdfSetCmykStrokeOperator()
			: base(PdfContentStreamOperatorType.SetCmykStroke)
		{
		}

		/// <summary>
		/// Goes through the property setters, so out-of-range arguments are clamped: (1.4, -0.1,
		/// 0.5, 0) stores 1, 0, 0.5 and 0.
		/// </summary>
		public PdfSetCmykStrokeOperator(double c, double m, double y, double k)
			: base(PdfContentStreamOperatorType.SetCmykStroke)
		{
			C = c;
			M = m;
			Y = y;
			K = k;
		}

		public double C
		{
			get
			{
				return cyan;
			}
			set
			{
				// Clamps to [0, 1]: 1.7 becomes 1 and -0.2 becomes 0; NaN fails both comparisons
				// and is stored unchanged.
				cyan = (value < 0) ? 0 : ((value > 1) ? 1 : value);
			}
		}

		public double M
		{
			get
			{
				return magenta;
			}
			set
			{
				magenta = (value < 0) ? 0 : (value > 1 ? 1 : value);
			}
		}

		public double Y
		{
			get
			{
				return yellow;
			}
			set
			{
				yellow = (value < 0) ? 0 : ((value > 1) ? 1 : value);
			}
		}

		public double K
		{
			get
			{
				return black;
			}
			set
			{
				black = (value < 0) ? 0 : ((value > 1) ? 1 : value);
			}
		}

		/// <summary>
		/// The four components go out in C, M, Y, K order as one array, before the base call.
		/// </summary>
		internal override void JoinActivator(Stream stream)
		{
			// write the parameters
			PackageInvoker.GenerateIcon(stream, new double[]{cyan, magenta, yellow, black});
			base.JoinActivator(stream);
		}
	}

	/// <summary>
	/// Both operand parts are optional, so components, a pattern name, both or neither may precede
	/// the operator.
	/// </summary>
	public class PdfSetFillColorNOperator : PdfContentStreamOperator
	{
		private double[] components;
		private PdfCosName pattern;

		public PdfSetFillColorNOperator()
			: base(PdfContentStreamOperatorType.SetFillColorN)
		{
		}

		public PdfSetFillColorNOperator(double[] colorComponents, PdfCosName patternID)
			: base(PdfContentStreamOperatorType.SetFillColorN)
		{
			components = colorComponents;
			pattern = patternID;
		}

		public double[] ColorComponents
		{
			get
			{
				return components;
			}
			set
			{
				components = value;
			}
		}

		public PdfCosName PatternID
		{
			get
			{
				return pattern;
			}
			set
			{
				pattern = value;
			}
		}

		internal override void JoinActivator(Stream stream)
		{
			// Components come first, then the pattern name followed by a space; a null part is
			// skipped with no placeholder.
			if (components != null)
			{
				PackageInvoker.GenerateIcon(stream, components);
			}

			if (pattern != null)
			{
				PackageInvoker.BatchBuildMethod(stream, pattern.Value);
				stream.WriteByte((byte) ' ');
			}
			base.JoinActivator(stream);
		}
	}

	public class PdfSetFillColorOperator : PdfContentStreamOperator
	{
		private double[] components;

		public PdfSetFillColorOperator()
			: base(PdfContentStreamOperatorType.SetFillColor)
		{
		}

		/// <summary>
		/// Stores the array as given, null included; only the ColorComponents setter rejects null.
		/// </summary>
		public PdfSetFillColorOperator(double[] colorComponents)
			: base(PdfContentStreamOperatorType.SetFillColor)
		{
			components = colorComponents;
		}

		public double[] ColorComponents
		{
			get
			{
				return components;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(35266));
				}

				components = value;
			}
		}

		internal override void JoinActivator(Stream stream)
		{
			PackageInvoker.GenerateIcon(stream, components);
			base.JoinActivator(stream);
		}
	}

	public class PdfSetFillColorSpaceOperator : PdfContentStreamOperator
	{
		private PdfCosName colorSpaceName;
		/// <summary>
		/// Raised only by the ColorSpace setter; a color space passed to the internal constructor
		/// leaves it false, so that space is not registered as a resource when written.
		/// </summary>
		private bool colorSpaceChanged;
		private PdfColorSpace currentColorSpace;

		public PdfSetFillColorSpaceOperator()
			: base(PdfContentStreamOperatorType.SetFillColorSpace)
		{
		}

		public PdfSetFillColorSpaceOperator(PdfCosName colorSpaceID)
			: base(PdfContentStreamOperatorType.SetFillColorSpace)
		{
			colorSpaceName = colorSpaceID;
		}

		/// <summary>
		/// Chains to the public constructor for the name, then stores the color space directly
		/// without touching colorSpaceChanged.
		/// </summary>
		internal PdfSetFillColorSpaceOperator(PdfCosName colorSpaceID, PdfColorSpace colorSpace)
			: this(colorSpaceID)
		{
			currentColorSpace = colorSpace;
		}

		public PdfCosName ColorSpaceID
		{
			get
			{
				return colorSpaceName;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(89180));
				}

				colorSpaceName = value;
			}
		}

		public PdfColorSpace ColorSpace
		{
			get
			{
				return currentColorSpace;
			}
			set
			{
				// Compared with != against the previous value: assigning the same object again
				// clears the flag, and assigning a different object or null sets it.
				colorSpaceChanged = value != currentColorSpace;
				currentColorSpace = value;
			}
		}

		internal override void JoinActivator(Stream stream)
		{
			// With no name, neither operand nor operator is written and no resource is recorded.
			if (colorSpaceName != null)
			{
				PackageInvoker.BatchBuildMethod(stream, colorSpaceName.Value);
				stream.WriteByte((byte) ' ');
				base.JoinActivator(stream);

				// Registration follows the operator and needs a changed, non-null color space plus
				// a Context; the flag is not cleared here, so every later write repeats the
				// assignment.
				if (colorSpaceChanged && currentColorSpace != null)
				{
					if (Context != null)
					{
						// A missing Resources entry, or one that is not a dictionary, is replaced
						// by a new empty dictionary; the ColorSpace subdictionary below is handled
						// the same way.
						PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
						if (resources == null)
						{
							resources = new PdfCosDictionary();
							Context.ContentStreamContainer[PdfNames.Resources] = resources;
						}

						PdfCosDictionary colorSpace = resources[PdfNames.ColorSpace] as PdfCosDictionary;
						if (colorSpace == null)
						{
							colorSpace = new PdfCosDictionary();
							resources[PdfNames.ColorSpace] = colorSpace;
						}

						// Keyed by the operator's own name, so the name written into the stream
						// resolves to this color space's ChangeEditor object; an existing entry
						// under that name is overwritten.
						colorSpace[colorSpaceName] = currentColorSpace.ChangeEditor;
					}
				}
			}
		}
	}

	public class PdfSetFlatnessToleranceOperator : PdfContentStreamOperator
	{
		private double flatness;

		public PdfSetFlatnessToleranceOperator()
			: base(PdfContentStreamOperatorType.SetFlatnessTolerance)
		{
		}

		public PdfSetFlatnessToleranceOperator(double i)
			: base(PdfContentStreamOperatorType.SetFlatnessTolerance)
		{
			flatness = i;
		}

		public double I
		{
			get
			{
				return flatness;
			}
			set
			{
				// Clamps to [0, 100]: 250 becomes 100 and -3 becomes 0.
				flatness = (value < 0) ? 0 : ((value > 100) ? 100 : value);
			}
		}

		internal override void JoinActivator(Stream stream)
		{
			// write the parameters

			PackageInvoker.GenerateIcon(stream, new double[] {flatness});

			base.JoinActivator(stream);
		}
	}

	/// <summary>
	/// Refers to a named graphics-state entry; only the name is written, and no resource is
	/// registered here.
	/// </summary>
	public class PdfSetGraphicsStateOperator : PdfContentStreamOperator
	{
		private PdfCosName graphicsStateName;

		public PdfSetGraphicsStateOperator()
			: base(PdfContentStreamOperatorType.SetGraphicsState)
		{
		}

		public PdfSetGraphicsStateOperator(PdfCosName graphicsStateID)
			: base(PdfContentStreamOperatorType.SetGraphicsState)
		{
			graphicsStateName = graphicsStateID;
		}

		public PdfCosName GraphicsStateID
		{
			get
			{
				return graphicsStateName;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(89205));
				}

				graphicsStateName = value;
			}
		}

		internal override void JoinActivator(Stream stream)
		{
			// A null name, as left by the parameterless constructor, suppresses the whole
			// operator.
			if (graphicsStateName != null)
			{
				PackageInvoker.BatchBuildMethod(stream, graphicsStateName.Value);
				stream.WriteByte((byte) ' ');
				base.JoinActivator(stream);
			}
		}
	}

	public class PdfSetGrayFillOperator : PdfContentStreamOperator
	{
		private double gray;

		public PdfSetGrayFillOperator()
			: base(PdfContentStreamOperatorType.SetGrayFill)
		{
		}

		public PdfSetGrayFillOperator(double g)
			: base(PdfContentStreamOperatorType.SetGrayFill)
		{
			// Routed through G, so 1.5 is stored as 1 and -0.4 as 0.
			G = g;
		}

		public double G
		{
			get
			{
				return gray;
			}
			set
			{
				gray = (value < 0) ? 0 : ((value > 1) ? 1 : value);
			}
		}

		internal override void JoinActivator(Stream stream)
		{
			// write the parameters
			PackageInvoker.GenerateIcon(stream, new double[] {gray});
			base.JoinActivator(stream);
		}
	}

	/// <summary>
	/// Same clamping and output as the gray fill operator; only the operator type passed to the
	/// base differs.
	/// </summary>
	public class PdfSetGrayStrokeOperator : PdfContentStreamOperator
	{
		private double gray;

		public PdfSetGrayStrokeOperator()
			: base(PdfContentStreamOperatorType.SetGrayStroke)
		{
		}

		public PdfSetGrayStrokeOperator(double g)
			: base(PdfContentStreamOperatorType.SetGrayStroke)
		{
			G = g;
		}

		public double G
		{
			get
			{
				return gray;
			}
			set
			{
				gray = (value < 0) ? 0 : ((value > 1) ? 1 : value);
			}
		}

		internal override void JoinActivator(Stream stream)
		{
			// write the parameters
			PackageInvoker.GenerateIcon(stream, new double[] {gray});
			base.JoinActivator(stream);
		}
	}

	public class PdfSetLineCapOperator : PdfContentStreamOperator
	{
		private PdfLineCap capStyle;

		public PdfSetLineCapOperator()
			: base(PdfContentStreamOperatorType.SetLineCap)
		{
		}

		public PdfSetLineCapOperator(PdfLineCap lineCap)
			: base(PdfContentStreamOperatorType.SetLineCap)
		{
			capStyle = lineCap;
		}

		public PdfLineCap LineCap
		{
			get
			{
				return capStyle;
			}
			set
			{
				capStyle = value;
			}
		}

		internal override void JoinActivator(Stream stream)
		{
			// The enum is cast to int and widened to long, so this operand goes to AttachEmulator
			// as a one-element long array rather than to GenerateIcon like the double operands.
			PackageInvoker.AttachEmulator(stream, new long[] {(int) capStyle});
			base.JoinActivator(stream);
		}
	}

	public class PdfSetLineDashPatternOperator : PdfContentStreamOperator
	{
		private double[] dashes;
		private double phase;
		
		public PdfSetLineDashPatternOperator()
			: base(PdfContentStreamOperatorType.SetLineDashPattern)
		{
		}

		public PdfSetLineDashPatternOperator(double[] dashArray, double dashPhase)
			: base(PdfContentStreamOperatorType.SetLineDashPattern)
		{
			dashes = dashArray;
			phase = dashPhase;
		}

		public double[] DashArray
		{
			get
			{
				return dashes;
			}
			set
			{
				dashes = value;
			}
		}

		public double DashPhase
		{
			get
			{
				return phase;
			}
			set
			{
				phase = value;
			}
		}

		/// <summary>
		/// Writes an array operand, then the phase: for dashes {3, 2} and phase 1 the stream gets
		/// '[', the two dash values, ']', a space and 1, all before the operator.
		/// </summary>
		internal override void JoinActivator(Stream stream)
		{
			stream.WriteByte((byte) '[');

			// A null array still yields the bracket pair with nothing inside, the same as an empty
			// array.
			if (dashes != null)
			{
				PackageInvoker.GenerateIcon(stream, dashes);
			}

			stream.WriteByte((byte) ']');
			stream.WriteByte((byte) ' ');
			PackageInvoker.GenerateIcon(stream, new double[] {phase});
			base.JoinActivator(stream);
		}
	}

	public class PdfSetLineJoinOperator : PdfContentStreamOperator
	{
		private PdfLineJoin joinStyle;
		
		public PdfSetLineJoinOperator()
			: base(PdfContentStreamOperatorType.SetLineJoin)
		{
		}

		public PdfSetLineJoinOperator(PdfLineJoin lineJoin)
			: base(PdfContentStreamOperatorType.SetLineJoin)
		{
			joinStyle = lineJoin;
		}

		public PdfLineJoin LineJoin
		{
			get
			{
				return joinStyle;
			}
			set
			{
				joinStyle = value;
			}
		}

		internal override void JoinActivator(Stream stream)
		{
			// Same enum-to-long path as the line cap operator.
			PackageInvoker.AttachEmulator(stream, new long[] {(int) joinStyle});
			base.JoinActivator(stream);
		}
	}

	public class PdfSetLineWidthOperator : PdfContentStreamOperator
	{
		private double width;
		
		public PdfSetLineWidthOperator()
			: base(PdfContentStreamOperatorType.SetLineWidth)
		{
		}

		public PdfSetLineWidthOperator(double w)
			: base(PdfContentStreamOperatorType.SetLineWidth)
		{
			// No range check here or in W; any value, negative included, is written as given.
			width = w;
		}

		public double W
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

		internal override void JoinActivator(Stream stream)
		{
			// write the parameters

			PackageInvoker.GenerateIcon(stream, new double[]{width});

			base.JoinActivator(stream);
		}
	}

	public class PdfSetMiterLimitOperator : PdfContentStreamOperator
	{
		private double miterLimit;
		
		public PdfSetMiterLimitOperator()
			: base(PdfContentStreamOperatorType.SetMiterLimit)
		{
		}

		public PdfSetMiterLimitOperator(double m)
			: base(PdfContentStreamOperatorType.SetMiterLimit)
		{
			// Stored without a range check, unlike the clamped color components.
			miterLimit = m;
		}

		public double M
		{
			get
			{
				return miterLimit;
			}
			set
			{
				miterLimit = value;
			}
		}

		internal override void JoinActivator(Stream stream)
		{
			// write the parameters

			PackageInvoker.GenerateIcon(stream, new double[] {miterLimit});

			base.JoinActivator(stream);
		}
	}

	public class PdfSetRenderingIntentOperator : PdfContentStreamOperator
	{
		private PdfCosName intent;

		public PdfSetRenderingIntentOperator()
			: base(PdfContentStreamOperatorType.SetRenderingIntent)
		{
		}

		public PdfSetRenderingIntentOperator(PdfCosName renderingIntent)
			: base(PdfContentStreamOperatorType.SetRenderingIntent)
		{
			intent = renderingIntent;
		}

		public PdfCosName RenderingIntent
		{
			get
			{
				return intent;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(89236));
				}

				intent = value;
			}
		}

		internal override void JoinActivator(Stream stream)
		{
			// A null intent, as left by the parameterless constructor, writes nothing.
			if (intent != null)
			{
				PackageInvoker.BatchBuildMethod(stream, intent.Value);
				stream.WriteByte((byte) ' ');
				base.JoinActivator(stream);
			}
		}
	}

	public class PdfSetRgbFillOperator : PdfContentStreamOperator
	{
		private double red;
		private double green;
		private double blue;

		public PdfSetRgbFillOperator()
			: base(PdfContentStreamOperatorType.SetRgbFill)
		{
		}

		public PdfSetRgbFillOperator(double r, double g, double b)
			: base(PdfContentStreamOperatorType.SetRgbFill)
		{
			// Each component is clamped by its setter, e.g. (0.2, 1.3, -1) stores 0.2, 1 and 0.
			R = r;
			G = g;
			B = b;
		}

		public double R
		{
			get
			{
				return red;
			}
			set
			{
				red = (value < 0) ? 0 : (value > 1 ? 1 : value);
			}
		}

		public double G
		{
			get
			{
				return green;
			}
			set
			{
				green = (value < 0) ? 0 : ((value > 1) ? 1 : value);
			}
		}

		public double B
		{
			get
			{
				return blue;
			}
			set
			{
				blue = (value < 0) ? 0 : ((value > 1) ? 1 : value);
			}
		}

		/// <summary>
		/// Written as red, green, blue in that order.
		/// </summary>
		internal override void JoinActivator(Stream stream)
		{
			// write the parameters

			PackageInvoker.GenerateIcon(stream, new double[] {red, green, blue});

			base.JoinActivator(stream);
		}
	}

	/// <summary>
	/// Same clamping and output as the RGB fill operator, with only the operator type differing.
	/// </summary>
	public class PdfSetRgbStrokeOperator : PdfContentStreamOperator
	{
		private double red;
		private double green;
		private double blue;

		public PdfSetRgbStrokeOperator()
			: base(PdfContentStreamOperatorType.SetRgbStroke)
		{
		}

		public PdfSetRgbStrokeOperator(double r, double g, double b)
			: base(PdfContentStreamOperatorType.SetRgbStroke)
		{
			R = r; G = g; B = b;
		}

		public double R
		{
			get
			{
				return red;
			}
			set
			{
				red = (value < 0) ? 0 : (value > 1 ? 1 : value);
			}
		}

		public double G
		{
			get
			{
				return green;
			}
			set
			{
				green = (value < 0) ? 0 : ((value > 1) ? 1 : value);
			}
		}

		public double B
		{
			get
			{
				return blue;
			}
			set
			{
				blue = (value < 0) ? 0 : ((value > 1) ? 1 : value);
			}
		}

		internal override void JoinActivator(Stream stream)
		{
			// write the parameters

			PackageInvoker.GenerateIcon(stream, new double[] {red, green, blue});

			base.JoinActivator(stream);
		}
	}
	
	public class PdfSetShadingOperator : PdfContentStreamOperator
	{
		/// <summary>
		/// Dictionary backing the shading; only the internal constructor supplies it.
		/// </summary>
		private PdfCosDictionaryContainer shadingObject;
		private PdfCosName shadingName;
		private PdfShading shading;

		public PdfSetShadingOperator()
			: base(PdfContentStreamOperatorType.SetShading)
		{
		}

		/// <summary>
		/// Chains with a null container, so Shading returns null for operators built this way.
		/// </summary>
		public PdfSetShadingOperator(PdfCosName shadingID)
			: this(shadingID, null)
		{
		}

		internal PdfSetShadingOperator(PdfCosName shadingID, PdfCosDictionaryContainer shadingContainer)
			: base(PdfContentStreamOperatorType.SetShading)
		{
			shadingName = shadingID;
			shadingObject = shadingContainer;
		}

		public PdfCosName ShadingID
		{
			get
			{
				return shadingName;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(89267));
				}

				shadingName = value;
			}
		}

		public PdfShading Shading
		{
			get
			{
				// Built once from shadingObject and cached; if CheckBuilder yields null the cache
				// stays empty and creation is tried again on the next read.
				if (shading == null && shadingObject != null)
				{
					shading = PdfShading.CheckBuilder(shadingObject);
				}

				return shading;
			}
		}

		/// <summary>
		/// Unlike the color-space and font operators, nothing is added to the resources here.
		/// </summary>
		internal override void JoinActivator(Stream stream)
		{
			if (shadingName != null)
			{
				PackageInvoker.BatchBuildMethod(stream, shadingName.Value);
				stream.WriteByte((byte) ' ');
				base.JoinActivator(stream);
			}
		}
	}

	/// <summary>
	/// Mirrors the fill variant: optional components, then an optional pattern name, both before
	/// the operator.
	/// </summary>
	public class PdfSetStrokeColorNOperator : PdfContentStreamOperator
	{
		private double[] components;
		private PdfCosName pattern;

		public PdfSetStrokeColorNOperator()
			: base(PdfContentStreamOperatorType.SetStrokeColorN)
		{
		}

		public PdfSetStrokeColorNOperator(double[] colorComponents, PdfCosName patternID)
			: base(PdfContentStreamOperatorType.SetStrokeColorN)
		{
			components = colorComponents;
			pattern = patternID;
		}

		public double[] ColorComponents
		{
			get
			{
				return components;
			}
			set
			{
				components = value;
			}
		}

		public PdfCosName PatternID
		{
			get
			{
				return pattern;
			}
			set
			{
				pattern = value;
			}
		}

		internal override void JoinActivator(Stream stream)
		{
			if (components != null)
			{
				PackageInvoker.GenerateIcon(stream, components);
			}

			if (pattern != null)
			{
				PackageInvoker.BatchBuildMethod(stream, pattern.Value);
				stream.WriteByte((byte) ' ');
			}

			base.JoinActivator(stream);
		}
	}

	public class PdfSetStrokeColorOperator : PdfContentStreamOperator
	{
		private double[] components;

		public PdfSetStrokeColorOperator()
			: base(PdfContentStreamOperatorType.SetStrokeColor)
		{
		}

		/// <summary>
		/// Stores the array as given; only the ColorComponents setter rejects null.
		/// </summary>
		public PdfSetStrokeColorOperator(double[] colorComponents)
			: base(PdfContentStreamOperatorType.SetStrokeColor)
		{
			components = colorComponents;
		}

		public double[] ColorComponents
		{
			get
			{
				return components;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(35266));
				}

				components = value;
			}
		}

		internal override void JoinActivator(Stream stream)
		{
			PackageInvoker.GenerateIcon(stream, components);
			base.JoinActivator(stream);
		}
	}

	/// <summary>
	/// Same logic as the fill color-space operator, registering into the same Resources/ColorSpace
	/// dictionary.
	/// </summary>
	public class PdfSetStrokeColorSpaceOperator : PdfContentStreamOperator
	{
		private PdfCosName colorSpaceName;
		private bool colorSpaceChanged;
		private PdfColorSpace currentColorSpace;

		public PdfSetStrokeColorSpaceOperator()
			: base(PdfContentStreamOperatorType.SetStrokeColorSpace)
		{
		}

		public PdfSetStrokeColorSpaceOperator(PdfCosName colorSpaceID)
			: base(PdfContentStreamOperatorType.SetStrokeColorSpace)
		{
			colorSpaceName = colorSpaceID;
		}

		internal PdfSetStrokeColorSpaceOperator(PdfCosName colorSpaceID, PdfColorSpace colorSpace)
			: this(colorSpaceID)
		{
			currentColorSpace = colorSpace;
		}

		public PdfCosName ColorSpaceID
		{
			get
			{
				return colorSpaceName;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(89180));
				}

				colorSpaceName = value;
			}
		}

		public PdfColorSpace ColorSpace
		{
			get
			{
				return currentColorSpace;
			}
			set
			{
				colorSpaceChanged = value != currentColorSpace;
				currentColorSpace = value;
			}
		}

		internal override void JoinActivator(Stream stream)
		{
			if (colorSpaceName != null)
			{
				PackageInvoker.BatchBuildMethod(stream, colorSpaceName.Value);
				stream.WriteByte((byte) ' ');
				base.JoinActivator(stream);

				if (colorSpaceChanged && currentColorSpace != null)
				{
					if (Context != null)
					{
						PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
						if (resources == null)
						{
							resources = new PdfCosDictionary();
							Context.ContentStreamContainer[PdfNames.Resources] = resources;
						}

						PdfCosDictionary colorSpace = resources[PdfNames.ColorSpace] as PdfCosDictionary;
						if (colorSpace == null)
						{
							colorSpace = new PdfCosDictionary();
							resources[PdfNames.ColorSpace] = colorSpace;
						}

						colorSpace[colorSpaceName] = currentColorSpace.ChangeEditor;
					}
				}
			}
		}
	}

	public class PdfSetTextFontAndSizeOperator : PdfContentStreamOperator
	{
		private PdfCosName fontName;
		private double size;
		/// <summary>
		/// Raised only by the Font setter when a different object is assigned; a font passed to the
		/// internal constructor is not registered.
		/// </summary>
		private bool fontChanged;
		private PdfFont currentFont;

		public PdfSetTextFontAndSizeOperator()
			: base(PdfContentStreamOperatorType.SetTextFontAndSize)
		{
		}

		public PdfSetTextFontAndSizeOperator(PdfCosName fontID, double fontSize)
			: base(PdfContentStreamOperatorType.SetTextFontAndSize)
		{
			fontName = fontID;
			size = fontSize;
		}

		internal PdfSetTextFontAndSizeOperator(PdfCosName fontID, double fontSize, PdfFont font)
			: this(fontID, fontSize)
		{
			currentFont = font;
		}

		public PdfCosName FontID
		{
			get
			{
				return fontName;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(89286));
				}

				fontName = value;
			}
		}

		public double FontSize
		{
			get
			{
				return size;
			}
			set
			{
				size = value;
			}
		}

		public PdfFont Font
		{
			get
			{
				return currentFont;
			}
			set
			{
				fontChanged = value != currentFont;
				currentFont = value;
			}
		}

		/// <summary>
		/// Operands are the font name, a space and the size, so name F1 with size 12 gives the
		/// name, then 12, then the operator; a changed font's CosFont is then stored in
		/// Resources/Font under that name.
		/// </summary>
		internal override void JoinActivator(Stream stream)
		{
			if (fontName != null)
			{
				PackageInvoker.BatchBuildMethod(stream, fontName.Value);
				stream.WriteByte((byte) ' ');

				PackageInvoker.GenerateIcon(stream, new double[] {size});
				base.JoinActivator(stream);

				// Needs a changed, non-null font and a Context; missing or non-dictionary
				// Resources and Font entries are created empty, and the flag is not cleared after
				// writing.
				if (fontChanged && currentFont != null)
				{
					if (Context != null)
					{
						PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
						if (resources == null)
						{
							resources = new PdfCosDictionary();
							Context.ContentStreamContainer[PdfNames.Resources] = resources;
						}

						PdfCosDictionary font = resources[PdfNames.Font] as PdfCosDictionary;
						if (font == null)
						{
							font = new PdfCosDictionary();
							resources[PdfNames.Font] = font;
						}

						font[fontName] = currentFont.CosFont;
					}
				}
			}
		}
	}

	public class PdfSetTextHorizontalScalingOperator : PdfContentStreamOperator
	{
		private double scaling;
		
		public PdfSetTextHorizontalScalingOperator()
			: base(PdfContentStreamOperatorType.SetTextHorizontalScaling)
		{
		}

		public PdfSetTextHorizontalScalingOperator(double horizontalScaling)
			: base(PdfContentStreamOperatorType.SetTextHorizontalScaling)
		{
			scaling = horizontalScaling;
		}

		public double HorizontalScaling
		{
			get
			{
				return scaling;
			}
			set
			{
				scaling = value;
			}
		}

		internal override void JoinActivator(Stream stream)
		{
			// No range check; the value set is written as given.
			PackageInvoker.GenerateIcon(stream, new double[] {scaling});
			base.JoinActivator(stream);
		}
	}

	public class PdfSetTextLeadingOperator : PdfContentStreamOperator
	{
		private double leading;

		public PdfSetTextLeadingOperator()
			: base(PdfContentStreamOperatorType.SetTextLeading)
		{
		}

		public PdfSetTextLeadingOperator(double textLeading)
			: base(PdfContentStreamOperatorType.SetTextLeading)
		{
			leading = textLeading;
		}

		public double TextLeading
		{
			get
			{
				return leading;
			}
			set
			{
				leading = value;
			}
		}

		internal override void JoinActivator(Stream stream)
		{
			// Written as a single double operand without any clamping.
			PackageInvoker.GenerateIcon(stream, new double[] {leading});
			base.JoinActivator(stream);
		}
	}
}
