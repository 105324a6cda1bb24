using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Services;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

#if __IOS__
using UIKit;
using CoreGraphics;
using Foundation;
#endif

namespace MivaFen.Render.Xamarin.iOS
{
	internal 
class DriveAttribute 
{
	// Fields

	private TextFileSettings 
	font;

	internal DriveAttribute (TextFileSettings 
		font) 
	{

		this.font = 
		font;
	}

	internal GlyphDefinition 
	UnregisterClient (int 
		glyphCode, ExtensibleGraphicPath 
		path) 
	{

		GlyphDefinition 
		glyph = new GlyphDefinition ();
		
		// Test invisible chars.
		if (glyphCode >= 256) 
			return 
			glyph;

		// Get glyph rendering instructions.
		byte[] 
		buffer = font.TestReference (glyphCode);

		if (buffer != null &&
			buffer.Length != 0) 
		{

			path.ClearProject ();

			// decode instructions for glyph.
			DecodeInstructions (buffer, path);

			path.ConnectBookmark ();
			
			// Scale from font units.
			PdfMatrix 
			scale = new PdfMatrix (1d / font.FreeProcess, 0d, 0d, 1d / font.FreeProcess, 0d, 0d);

			path.ListNetwork (scale);

			// add contour to glyph result.
			glyph.UnregisterClient.Add (path.AddRegistry ());
		}

		return 
		glyph;
	}

	private void DecodeInstructions (byte[] 
		instructions, ExtensibleGraphicPath 
		path) 
	{

		int 
		i = 0;

		while (i < instructions.Length) 
		{

			switch (instructions [i]) 
			{

			case 109:

				if (i + 4 >= instructions.Length) 
					return;

				double 
				x = 
				(short)(instructions [i + 1] * 256 + 
					instructions [i + 2]);

				double 
				y = 
				(short)(instructions [i + 3] * 256 + 
					instructions [i + 4]);

				path.EditGroup (x, y);

				i = 
				i + 5;

				break;

			case 108:

				if (i + 4 >= instructions.Length) 
					return;

				double 
				x1 = 
				(short)(instructions [i + 1] * 256 + 
					instructions [i + 2]);

				double 
				y1 = 
				(short)(instructions [i + 3] * 256 + 
					instructions [i + 4]);

				path.HideGroup (x1, y1);

				i = 
				i + 5;

				break;

			case 99:

				if (i + 12 >= instructions.Length) 
					return;

				double 
				xa = 
				(short)(instructions [i + 1] * 256 + 
					instructions [i + 2]);

				double 
				ya = 
				(short)(instructions [i + 3] * 256 + 
					instructions [i + 4]);

				double 
				xb = 
				(short)(instructions [i + 5] * 256 + 
					instructions [i + 6]);

				double 
				yb = 
				(short)(instructions [i + 7] * 256 + 
					instructions [i + 8]);

				double 
				xc = 
				(short)(instructions [i + 9] * 256 + 
					instructions [i + 10]);

				double 
				yc = 
				(short)(instructions [i + 11] * 256 + 
					instructions [i + 12]);

				path.CleanDirectory (xa, ya, xb, yb, xc, yc);

				i = 
				i + 13;

				break;

			case 104:

				path.ReduceDeployment ();

				i = 
				i + 1;

				break;

			default:

				return;
			}
		}
	}
}

	internal 
class ActionHelper : BitmapConverter 
{
	// Fields

	private TextFileSettings 
	font;

	/// <summary>
	/// Constructor.
	/// </summary>
	public 
	ActionHelper () 
	{}

	/// <summary>
	/// Encoding record table.
	/// </summary>
	/// <value>The encoding record table.</value>
	internal override OtfEncodingRecordTable[] 
		CopyContext 
	{
		get 
		{
			return 
			font.CopyContext;
		}
	}

	/// <summary>
	/// Contains glyph names of the font.
	/// </summary>
	/// <value>The glyph names.</value>
	internal override string[] 
		JoinTemplate 
	{
		get 
		{
			return 
			font.JoinTemplate;
		}
		set 
		{
			font.JoinTemplate = 
			value;
		}
	}

	internal void 
	ShowDialog (string 
		fontName) 
	{

		font = 
		new TextFileSettings ();

		if (fontName == 
		ToolbarType.UnregisterClient (44615)) 
		{

			font.ShowDialog (
				ToolbarType.UnregisterClient (44646));

		} 
		else 
		{

			font.ShowDialog (fontName);
		}

		JoinTemplate = 
		new string[256];

		address = 
		font.FreeProcess;
		fontSet = 
		font.ChangeXmlFile;
	}

	internal DriveCollection 
	AttachPane () 
	{
		return 
		null;
	}

	internal 
	LineContext CopyResource 
	{
		get 
		{
			return 
			LineContext.uriCache;
		}
	}

	internal override int 
	IncreaseActivator (string 
		glyphName) 
	{

		return 
		font.IncreaseActivator (glyphName);
	}

	internal override int 
	CleanDatabase (int 
		code) 
	{

		return 
		font.CleanDatabase (code);
	}

	protected override GlyphDefinition 
	DeleteSelection (int 
		glyphCode, double 
		size, ExtensibleGraphicPath 
		path) 
	{

		DriveAttribute 
		otfCmap0 = new DriveAttribute (font);

		return 
		otfCmap0.UnregisterClient (glyphCode, path);
	}
}

	internal 
class StreamDesigner 
{
	// Fields

	private byte[] 
	buffer;

	private SymbolSettings 
	settings;

	private HashSet<uint> 
	expandingComposites;

	internal StreamDesigner (SymbolSettings 
		settings) 
	{

		this.settings = 
		settings;

		buffer = 
		new byte[32];

		expandingComposites = 
		new HashSet<uint> ();

	}

	private void 
	RenderSimpleGlyph (Stream 
		stream, uint[] 
		offsets, int 
		glyphIndex, GlyphDefinition 
		glyph, PdfMatrix 
		transform, ExtensibleGraphicPath 
		path) 
	{

		if (glyphIndex < 0 ||
			glyphIndex >= 
			offsets.Length - 1) 
		{
			
			// for some reason idx is greater then num of glyphs.
			return;
		}

		uint 
		pos = 
		offsets [glyphIndex];

		// This GID has no glyph.
		if ((offsets [glyphIndex + 1] - 
			pos) <= 10)
			return;

		long 
		al = 
		stream.Seek (
			(long)(offsets [glyphIndex]), System.IO.SeekOrigin.Begin);

		// Number of contours.
		short 
		cn = 
		PdfNumberReader.ReadShort (
			stream, buffer);

		// Not a simple glyph, or too many contours.
		if (cn <= 0 ||
			cn > 128) 
		{
			return;
		}

		// glyph x min.
		short 
		mp = 
		PdfNumberReader.ReadShort (
			stream, buffer);

		// glyph y min.
		short 
		mq = 
		PdfNumberReader.ReadShort (
			stream, buffer);

		// x max.
		PdfNumberReader.ReadShort (
			stream, buffer);

		// y max.
		PdfNumberReader.ReadShort (
			stream, buffer);

		PdfPoint[] 
		pts = 
		new PdfPoint[] { 
			new PdfPoint (), 
			new PdfPoint (), 
			new PdfPoint (), 
			new PdfPoint ()};

		int 
		i = 0;

		// Read contours end points.
		ushort[] 
		enp = 
		new ushort[
			(int)(cn)];

		i = 0;

		while (i < cn) 
		{

			enp [i] = 
			PdfNumberReader.ReadUShort (
				stream, buffer);

			i = 
			i + 1;
		}

		// Read instructions length.
		int 
		len = 
		PdfNumberReader.ReadUShort (
			stream, buffer);

		// Skip instructions.
		long 
		nt = 
		stream.Seek (
			len, System.IO.SeekOrigin.Current);

		// Number of points.
		int 
		numPts = enp [enp.Length - 1] + 1;

		// ensure that we have enough data.
		if (stream.Length - stream.Position < numPts) 
		{
			return;
		}

		// Alloc 4 more - so pts2 array could be the size of numPts.
		PdfPoint[] 
		pts2 = 
		new PdfPoint[
			numPts + 4];

		byte[] 
		flags = 
		new byte[
			numPts + 4];

		// Read flags for each point.
		i = 0;

		byte 
		dup;

		while (i < numPts) 
		{

			dup = 
			(byte)PdfNumberReader.ReadByte (
			stream);

			flags [i] = 
			dup;

			pts2 [i] = 
			new PdfPoint ();

			if ((flags [i] & 8) == 8) 
			{

				byte 
				dx = 
				(byte)PdfNumberReader.ReadByte (
				stream);

				while (
					dx > 0) 
				{

					i = 
					i + 1;

					if (i < numPts) 
					{

						flags [i] = 
						dup;

						pts2 [i] = 
						new PdfPoint ();
					}

					dx = 
					(byte)(dx - 1);
				}
			}

			i = 
			i + 1;
		}

		// Read X coords
		int 
		xVal = 0, 
		prevVal = 0;

		i = 0;

		while (i < numPts) 
		{

			xVal = 0;

			if ((flags [i] & 2) != 0) 
			{
				
				// Use byte.
				xVal = 
				PdfNumberReader.ReadByte (
					stream);

				if ((flags [i] & 16) == 0) 
				{
					
					// Negative value.
					xVal = -xVal;
				}

			} 
			else if ((flags [i] & 16) == 0) 
			{

				// Use short.
				xVal = 
				PdfNumberReader.ReadShort (
					stream, buffer);

			} 
			else
			{
				xVal = 0;
			}

			prevVal = prevVal + xVal;

			pts2 [i].X = prevVal;

			flags [i] = 
			(byte)(flags [i] & 
				~18);

			i = 
			i + 1;
		}

		// Read Y coords
		xVal = 0;

		prevVal = 0;

		i = 0;

		while (i < numPts) 
		{

			xVal = 0;

			if ((flags [i] & 4) != 0) 
			{

				xVal = 
				PdfNumberReader.ReadByte (
				stream);

				if ((flags [i] & 32) == 0) 
				{

					xVal = -xVal;
				}

			} 
			else if ((flags [i] & 32) == 0) 
			{

				xVal = 
				PdfNumberReader.ReadShort (
					stream, buffer);

			} 
			else
			{
				xVal = 0;
			}

			prevVal = prevVal + xVal;

			pts2 [i].Y = prevVal;

			flags [i] = 
			(byte)(flags [i] & 
				~18);

			i = 
			i + 1;
		}

		// Finally add 4 boundary points to the end of data.
		System.Array.Copy (pts, 
			0, 
			pts2, 
			numPts, 
			4);

		numPts = 
		numPts + 4;

		// When aligning rather then attaching glyph
		// we need to align all of them to the left!
		if (pts [0].X != 0) 
		{

			double 
			xOffset = pts [0].X;

			i = 0;

			while (i < numPts) 
			{

				pts2 [i].X = pts2 [i].X - xOffset;
				i = 
				i + 1;
			}
		}

		if (transform != null)
		{
			transform.TransformPoints(pts2); 
		}

		// Return glyph.
		try 
		{
			if (BuildOutline (enp, pts2, flags, path)) 
			{
				glyph.UnregisterClient.Add (path.AddRegistry ());
			}
		} 
		catch 
		{}
	}

	private void 
	RenderCompositeGlyph (Stream 
		stream, uint[] 
		offsets, GlyphDefinition 
		glyph, PdfMatrix 
		transform, ExtensibleGraphicPath 
		path) 
	{

		OtfCompositeGlyph 
		part = null;

		ushort 
		flags = 0;

		List<OtfCompositeGlyph> 
		compParts = 
		new List<OtfCompositeGlyph>();

		// Parse Glyph header (the number of contours has already been read).
		short 
		xMin = 
		PdfNumberReader.ReadShort (
			stream, buffer);

		short 
		yMin = 
		PdfNumberReader.ReadShort (
			stream, buffer);

		short 
		xMax = 
		PdfNumberReader.ReadShort (
			stream, buffer);

		short 
		yMax = 
		PdfNumberReader.ReadShort (
			stream, buffer);

		do 
		{
			
			part = new OtfCompositeGlyph ();
			compParts.Add (part);

			flags = 
			PdfNumberReader.ReadUShort (
				stream, buffer);

			part.Flags = flags;

			part.GlyphIndex = 
			PdfNumberReader.ReadUShort (
				stream, buffer);

			part.XScale = 1;
			part.YScale = 1;

			// arguments are words
			// ARG_1_AND_2_ARE_WORDS
			if ((flags & 1) == 1) 
			{

				part.Argument1 = 
				PdfNumberReader.ReadShort (
					stream, buffer);

				part.Argument2 = 
				PdfNumberReader.ReadShort (
					stream, buffer);

			} 
			else 
			{

				part.Argument1 = (sbyte)
				PdfNumberReader.ReadByte (
					stream);

				part.Argument2 = (sbyte)
				PdfNumberReader.ReadByte (
					stream);
			}

			// WE_HAVE_A_SCALE
			if ((flags & 8) == 8) 
			{

				part.XScale = 
				PdfNumberReader.ReadF2Dot14 (
					stream, buffer);

				part.YScale = 
				part.XScale;

				// WE_HAVE_AN_X_AND_Y_SCALE
			} 
			else if ((flags & 64) == 64) 
			{

				part.XScale = 
				PdfNumberReader.ReadF2Dot14 (
					stream, buffer);

				part.YScale = 
				PdfNumberReader.ReadF2Dot14 (
					stream, buffer);

				// WE_HAVE_A_TWO_BY_TWO
			} 
			else if ((flags & 128) == 128 || flags == 4367) 
			{

				part.XScale = 
				PdfNumberReader.ReadF2Dot14 (
					stream, buffer);

				part.Scale01 = 
				PdfNumberReader.ReadF2Dot14 (
					stream, buffer);

				part.Scale10 = 
				PdfNumberReader.ReadF2Dot14 (
					stream, buffer);

				part.YScale = 
				PdfNumberReader.ReadF2Dot14 (
					stream, buffer);
			}

		} while ((flags & 32) != 0);

		
		//
		// Process composite glyph.
		//

		double 
		xc = 1, xy = 0, yx = 0, yc = 1, dx = 0, dy = 0;

		for (
			int 
			j = 0; j < compParts.Count; j++) 
		{

			part = compParts [j];

			xc = 1; xy = 0; yx = 0; yc = 1; dx = 0; dy = 0;

			int 
			glyphIndex = part.GlyphIndex;
			
			// ARGS_ARE_XY_VALUES
			if ((part.Flags & 2) == 2) 
			{

				dx = part.Argument1;
				dy = part.Argument2;
			}
			
			// WE_HAVE_A_SCALE or WE_HAVE_AN_X_AND_Y_SCALE.
			if ((part.Flags & 8) == 8 || (part.Flags & 64) == 64) 
			{

				xc = part.XScale;
				yc = part.YScale;
			} 

			// WE_HAVE_A_TWO_BY_TWO, or flags value 4367.
			if ((part.Flags & 128) == 128 || part.Flags == 4367) 
			{

				dx = part.Argument1;
				dy = part.Argument2;

				xc = part.XScale;
				xy = part.Scale01;
				yx = part.Scale10;
				yc = part.YScale;
			}

			PdfMatrix 
			matrix = new PdfMatrix (xc, xy, yx, yc, dx, dy);

			if (transform != null) 
			{

				matrix.Multiply (transform);
			}

			if (glyphIndex >= 0 &&
				glyphIndex < offsets.Length - 1) 
			{
				
				uint 
				offset = offsets [glyphIndex];

				if (offsets [glyphIndex + 1] > offset + 10) 
				{

					// Ensure that offset is within the stream.
					if ((long)((ulong)(offset)) < stream.Length) 
					{

						long 
						pos = stream.Seek (
							(long)(offsets [glyphIndex]), System.IO.SeekOrigin.Begin);

						short 
						cList = 
						PdfNumberReader.ReadShort (
							stream, buffer);

						// Simple glyph descriptor.
						if (cList > 0) 
						{

							// Rewind 2 bytes back.
							long 
							ibrk =
						stream.Seek (-2, System.IO.SeekOrigin.Current);

							path.ClearProject ();

							// Render simple glyph.
							RenderSimpleGlyph (
								stream, offsets, glyphIndex, glyph, matrix, path);

						} 
						else if (expandingComposites.Add (offset)) 
						{

							// Render composite glyph.
							try 
							{
								RenderCompositeGlyph (stream, offsets, glyph, matrix, path);
							} 
							finally 
							{
								expandingComposites.Remove (offset);
							}
						}
					}
				}
			}
		}
	}

	private bool 
	BuildOutline (ushort[] 
		endPoints, PdfPoint[] 
		points, byte[] 
		flags, ExtensibleGraphicPath 
		path) 
	{

		double 
		x, y, xc, yc, xp, yp;

		int 
		st = 0;

		for (
			int 
			j = 0; j < endPoints.Length; j++) 
		{

			int 
			en;

			bool 
			mv = true;

			en = endPoints [j];

			x = points [st].X;
			y = points [st].Y;
			xc = points [en].X;
			yc = points [en].Y;

			xp = x;
			yp = y;
			
			// Add start point.
			byte 
			flag = (byte)(
				flags [st] & 3);

			// This is control.
			if (flag == 2) 
			{
				
				// Should not happen?
				return 
				false;
			}

			// 'start off' point
			if (flag == 0) 
			{

				// last point is on curve
				if ((
					flags [en] & 3) == 1) 
				{

					x = xc;
					y = yc;

					// compensate last on point.
					en = en - 1;

				} 
				else 
				{
					
					// midway point between first off and second off
					x = (x + xc) / 2;
					y = (y + yc) / 2;

					xc = x;
					yc = y;
				}
				st = st - 1;
			}

			path.EditGroup (x, y);

			// Render next point.
			while (st < en) 
			{

				st = st + 1;
				flag = (byte)(flags [st] & 3);
				
				// on point.
				if (flag == 1) 
				{

					path.HideGroup (
						points [st].X, points [st].Y);

					// off point
				} 
				else if (flag == 0) 
				{

					bool 
					breakCurve = false;

					xp = points [st].X;
					yp = points [st].Y;

					while (st < en) 
					{

						st = st + 1;
						flag = (byte)(flags [st] & 3);

						double 
						xn = points [st].X;
						double 
						yn = points [st].Y;

						// next on point.
						if (flag == 1) 
						{

							path.ProcessFile (xp, yp, xn, yn);

							breakCurve = true;
							break;

						} 
						else if (flag == 0) 
						{

							// Two successive off-curve points.

							double 
							xdiv = (xp + xn) / 2;
							double 
							ydiv = (yp + yn) / 2;

							path.ProcessFile (xp, yp, xdiv, ydiv);

							xp = xn;
							yp = yn;

						} 
						else
						{
							return 
							false;
						}
					}

					if (breakCurve) 
					{
						continue;
					}

					path.ProcessFile (xp, yp, x, y);

					// End path of the glyph.
					mv = false;
					break;

				} 
				// Control point.
				else 
				{

					if (st + 1 > en || (
						flags [st + 1] & 3) != 2) 
						{
						
						// Should not happen?
						return 
						false;
					}

					st = st + 2;

					double 
					x1 = points [st - 2].X;
					double 
					y1 = points [st - 2].Y;

					double 
					x2 = points [st - 1].X;
					double 
					y2 = points [st - 1].Y;

					if (st <= en) 
					{

						double 
						x3 = points [st].X;
						double 
						y3 = points [st].Y;

						path.CleanDirectory (x1, y1, x2, y2, x3, y3);

					} 
					else 
					{

						path.CleanDirectory (x1, y1, x2, y2, x, y);

						mv = false;
						break;
					}
				}
			}

			// Close path.
			if (mv) 
			{

				path.HideGroup (x, y);
			}

			st = endPoints [j] + 1;
		}

		// End rendering of glyph.
		path.ReduceDeployment ();

		// Fill glyph and reset path.
		path.ConnectBookmark ();

		return 
		true;
	}
}

	internal 
class StreamFactory : BitmapConverter 
{
	// Fields

	private Dictionary<int, PdfStream> 
	glyphStreams;

	private PdfMatrix 
	fontMatrix;

	private double[] 
	fontBox;

	private OtfEncodingRecordTable[] 
	encodingTables;

	internal StreamFactory () 
	{

		childData = 
		LineContext.idCache;

		fontMatrix = 
		new PdfMatrix ();

		fontBox = 
		new double[] { 
			0, 0, 1, 1 };

		glyphStreams = 
		new Dictionary<int, PdfStream> ();

		encodingTables = 
		new OtfEncodingRecordTable[1];
	}

	internal 
	PdfMatrix CopyImage 
	{
		get 
		{
			return 
			fontMatrix;
		}
		set 
		{
			fontMatrix = 
			value;
		}
	}

	internal double[] 
		SelectOptions 
	{
		get 
		{
			return 
			fontBox;
		}
		set 
		{
			fontBox = 
			value;
		}
	}

	internal override 
		OtfEncodingRecordTable[] 
		CopyContext 
	{
		get 
		{
			return 
			encodingTables;
		}
	}

	internal PdfStream 
	NavigateDirectory (int 
		code) 
	{

		PdfStream 
		stream = null;

		if (glyphStreams.ContainsKey (code)) 
		{
			stream = 
			glyphStreams [code];
		}

		return 
		stream;
	}

	internal override int 
	CleanDatabase (int 
		code) 
	{

		// Filter out the PUA encoded codes.
		if (code == 
		61440) 
		{
			code = 0;
		}

		return 
		code;
	}

	protected override GlyphDefinition 
	DeleteSelection (int 
		glyphCode, double 
		size, ExtensibleGraphicPath 
		path) 
	{

		return 
		null;
	}

	internal override int 
	IncreaseActivator (string 
		glyphName) 
	{

		return 
		-1;
	}

	internal void 
	FindAction (PdfCosDictionary 
		charProcs) 
	{

		for (int 
			i = 0; i < lastReason.Length; i++) 
		{

			if (lastReason [i] !=
				null) 
			{

				PdfCosStream 
				glyphStream = charProcs [
					ToolbarType.UnregisterClient (1) + lastReason [i]] as PdfCosStream;

				if (glyphStream != null) 
				{

					glyphStreams [i] = 
					glyphStream.DecodedStream;
				}
			}
		}
	}
}

	internal 
class StreamOptions 
{
	// Fields

	internal BoundingBox 
	managerCache;

	internal IMaskRenderingSurface 
	uriCache;

	internal IMaskRenderingSurface 
	handlerInitialized;

	internal BoundingBox 
	cancelPosition;

	internal IMaskRenderingSurface 
	idCache;

	internal bool 
	timerMap;

	// Constructors

	internal 
		StreamOptions () 
	{}

	internal 
		StreamOptions (StreamOptions 
		source) 
	{

		managerCache = source.managerCache;
		uriCache = source.uriCache;
		handlerInitialized = source.handlerInitialized;
		cancelPosition = source.cancelPosition;
		idCache = source.idCache;
		timerMap = source.timerMap;
	}

	// Methods

	internal void 
	ReduceDeployment (IMaskRenderingSurface 
		mask, BoundingBox 
		bounds, bool 
		accumulate) 
	{

		bool 
		reload = true;

		if (
			timerMap &
			accumulate) 
		{

			ListNetwork (mask);

		} 
		else 
		{
			
			// Start new shape.
			cancelPosition = 
			BoundingBox.Intersect (cancelPosition, bounds);

			if (cancelPosition.X2 > 
				cancelPosition.X1 &&
				cancelPosition.Y2 > 
				cancelPosition.Y1) 
			{

				this.handlerInitialized = mask;

			} 
			else 
			{
				
				// Shape is empty.
				this.handlerInitialized = null;
			}

			if (this.handlerInitialized == null && 
				this.uriCache != null) 
			{

				this.uriCache = this.uriCache.Extract (cancelPosition);

				this.managerCache = cancelPosition;
				reload = false;
			}
		}

		timerMap = accumulate;

		if (reload) 
		{
			SortDevice ();
		}
	}

	internal void 
	FormatSolution (IMaskRenderingSurface 
		mask) 
	{

		bool 
		reload = idCache != null || 
			mask != null;

		idCache = mask;

		if (reload) 
		{
			SortDevice ();
		}
	}

	internal void 
	ListNetwork (IMaskRenderingSurface 
		mask) 
	{

		// Unite our shape...
		if (handlerInitialized !=
			null) 
		{

			handlerInitialized = 
			handlerInitialized.Union (
				handlerInitialized, mask);

			cancelPosition = (
				handlerInitialized as PdfRenderingSurface).Bounds;
		}
	}

	private void 
	SortDevice () 
	{

		// Global.
		if (handlerInitialized !=
			null &&
			idCache != null) 
		{

			BoundingBox 
			has = BoundingBox.Intersect (
				cancelPosition, (
					idCache as PdfRenderingSurface).Bounds);

			if (has.Width > 0) 
			{
				if (has.Height > 0) 
				{

					uriCache = handlerInitialized.Merge (
						idCache, has);
				} else 
				{
					uriCache = handlerInitialized;
				}
			} else 
			{
				uriCache = handlerInitialized;
			}
			managerCache = cancelPosition;

		} 
		else if (handlerInitialized !=
			null) 
		{
			
			// Local only.
			uriCache = handlerInitialized;
			managerCache = cancelPosition;

		} 
		else if (idCache != null) 
		{
			
			// Shared only.
			managerCache = cancelPosition;
			uriCache = idCache.Expand (managerCache);

		} 
		else 
		{

			managerCache = cancelPosition;
			uriCache = null;
		}
	}
}
}
