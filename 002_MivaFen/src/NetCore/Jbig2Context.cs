using System.Collections.Generic;

namespace MivaFen.NetCore
{
	internal class Jbig2Context
	{
		internal Jbig2Options Options;
		internal Jbig2Context GlobalContext;
		internal byte[] Buffer;
		internal int BufferSize;
		internal uint ReadIndex;
		internal uint WriteIndex;
		internal Jbig2FileState State;
		internal byte FileHeaderFlags;
		internal int PageCount;
		internal int MaxSegmentCount;
		internal List<Jbig2Segment> Segments;
		internal int SegmentCount;
		internal int SegmentIndex;
		internal int CurrentPage;
		internal int MaxPageIndex;
		internal List<Jbig2Page> Pages;
		public Jbig2Context()
		{
		}
	}
}
