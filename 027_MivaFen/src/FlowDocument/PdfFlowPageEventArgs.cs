/*
 * Holds the event data for flow document pages and the defaults for new pages.
 * PdfFlowPageEventArgs carries the affected page. PdfFlowPageCreatedEventArgs adds a
 * PdfFlowPageDefaults object, whose size, rotation and margins can be read or changed through its
 * properties. The defaults are a width of 612, a height of 792, no rotation and margins built from
 * 36.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
public class PdfFlowPageCreatedEventArgs : PdfFlowPageEventArgs
	{
	private PdfFlowPageDefaults pageDefaults;

	internal PdfFlowPageCreatedEventArgs(PdfPage page, PdfFlowPageDefaults pageDefaults) : base(page)
	{
		this.pageDefaults = pageDefaults;
	}

	public PdfFlowPageDefaults PageDefaults
	{
		get
		{
			return pageDefaults;
		}
	}
}

public class PdfFlowPageDefaults
	{
	private double width;

	private double height;

	private int rotation;

	private PdfFlowContentMargins margins;

	public PdfFlowPageDefaults() : this(612, 792)
	{
	}

	public PdfFlowPageDefaults(double width, double height)
	{
		this.width = width;
		this.height = height;
		rotation = 0;
		margins = new PdfFlowContentMargins(36);
	}

	/// <summary>
	/// Margins are built as a new object from the source's margins, so the copy does not hold the
	/// same margins instance as the source.
	/// </summary>
	public PdfFlowPageDefaults(PdfFlowPageDefaults source)
	{
		width = source.width;
		height = source.height;
		rotation = source.rotation;
		margins = new PdfFlowContentMargins(source.margins);
	}

	public double Width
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

	public double Height
	{
		get
		{
			return height;
		}
		set
		{
			height = value;
		}
	}

	public int Rotation
	{
		get
		{
			return rotation;
		}
		set
		{
			// Only 0, 90, 180 and 270 are accepted; any other value, such as 45, throws.
			if (value != 0)
			{
				switch (value)
				{
				case 90:
					break;
				case 180:
					break;
				case 270:
					break;
				default:
					throw new ArgumentOutOfRangeException(Mono.ClientSettings.CloneDirectory(13099));
				}
			}
			rotation = value;
		}
	}

	/// <summary>
	/// There is no setter, so margins are changed by editing the returned object.
	/// </summary>
	public PdfFlowContentMargins Margins
	{
		get
		{
			return margins;
		}
	}
}

public class PdfFlowPageEventArgs : EventArgs
	{
	private PdfPage page;

	internal PdfFlowPageEventArgs(PdfPage page)
	{
		this.page = page;
	}

	public PdfPage Page
	{
		get
		{
			return page;
		}
	}
}
}
