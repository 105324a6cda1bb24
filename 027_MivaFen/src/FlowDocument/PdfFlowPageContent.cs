/*
 * Wraps an existing PdfPage as flow content, with a Writeable flag and switches that say whether
 * the flow document's header and footer apply to it. By default the page is not writeable, and the
 * header and footer are both enabled.
 */
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
public class PdfFlowPageContent : PdfFlowContent
	{
	private PdfPage page;

	private bool writeable;

	private bool enableHeader;

	private bool enableFooter;

	public PdfFlowPageContent(PdfPage page) : this(page, false)
	{
	}

	public PdfFlowPageContent(PdfPage page, bool writeable)
	{
		this.page = page;
		this.writeable = writeable;
		enableHeader = true;
		enableFooter = true;
	}

	public PdfPage Page
	{
		get
		{
			return page;
		}
	}

	public bool Writeable
	{
		get
		{
			return writeable;
		}
		set
		{
			writeable = value;
		}
	}

	public bool EnableFlowDocumentHeader
	{
		get
		{
			return enableHeader;
		}
		set
		{
			enableHeader = value;
		}
	}

	public bool EnableFlowDocumentFooter
	{
		get
		{
			return enableFooter;
		}
		set
		{
			enableFooter = value;
		}
	}
}
}
