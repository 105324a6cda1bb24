/*
 * Cuts a polyline into dashes following a repeating pattern of dash and gap lengths. The pattern
 * is set with BuildStore, UncheckPath and BatchBuildEmulator. Points then arrive through
 * ListCondition into m_PointsContext, and BatchBuildServer finishes and can shorten that vertex
 * list. JoinMenuItem walks the list, emitting one point at each pattern boundary and one at each
 * vertex, and treats each vertex's lastHandler as the length of the segment starting there.
 * FindConnection clears the vertices for the next subpath but keeps the pattern.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Mono
{
	internal class IconSet: AddinManager
	{
		internal IconSet()
		{
			this.m_LengthArray = new double[MaxDashes];
			this.m_PointsContext = new StreamStream();
			this.m_RenderState = Status.Initial;
			this.m_SubpathLength=0;
		}

		internal void BuildStore()
		{
			this.m_TotalLength = 0;
			this.m_StoredPointsCount = 0;
			this.m_CurrentSegmentLength = 0;
			this.m_CurrentSegmentIndex = 0;
		}

		/// <summary>
		/// Adds one dash and one gap. The count grows by two from an even start, so at most 16
		/// pairs fit, and further pairs are ignored.
		/// </summary>
		internal void UncheckPath(double dashLength, double gapLength)
		{
			if (m_StoredPointsCount < MaxDashes)
			{
				m_TotalLength += dashLength + gapLength;
				m_LengthArray[m_StoredPointsCount++] = dashLength;
				m_LengthArray[m_StoredPointsCount++] = gapLength;
			}
		}

		internal void BatchBuildEmulator(double offset)
		{
			m_OffsetLength = offset;
			RegisterSolution(Math.Abs(offset));
		}

		/// <summary>
		/// Finds where a distance falls in the pattern. Whole entries are skipped, wrapping past
		/// the last one, and the remainder becomes progress into the entry reached. With pattern
		/// 5,3, an offset of 7 ends 2 units into the gap at index 1, and 9 wraps to 1 unit into the
		/// dash at index 0.
		/// </summary>
		internal void RegisterSolution(double offset)
		{
			m_CurrentSegmentIndex = 0;
			m_CurrentSegmentLength = 0;
			while (offset > 0)
			{
				if (offset > m_LengthArray[m_CurrentSegmentIndex])
				{
					offset -= m_LengthArray[m_CurrentSegmentIndex];
					m_CurrentSegmentIndex++;
					this.m_CurrentSegmentLength = 0;
					if (m_CurrentSegmentIndex >= m_StoredPointsCount)
					{
						m_CurrentSegmentIndex = 0;
					}
				}
				else
				{
					this.m_CurrentSegmentLength = offset;
					offset = 0;
				}
			}
		}

		internal override void FindConnection()
		{
			this.m_RenderState = Status.Initial;
			this.m_PointsContext.rootManager.Clear();
			this.m_RenderingOffset = 0;
		}


		/// <summary>
		/// Every point resets the state so that BatchBuildServer rebuilds the list. A command that
		/// passes neither check instead sets m_RenderingOffset, and a nonzero value there makes the
		/// subpath closed.
		/// </summary>
		internal override void ListCondition(double x, double y, int command)
		{
			this.m_RenderState = Status.Initial;

			if (DomainCollection.ReduceAspect(command))
			{
				this.m_PointsContext.ShowEditor(new MemoryLayout(x, y));
				return;
			}
			else if (DomainCollection.CopyEmulator(command))
			{
				this.m_PointsContext.ExitXmlFile(new MemoryLayout(x, y));
				return;
			}
			this.m_RenderingOffset = DomainCollection.ListCondition(command);
		}

		/// <summary>
		/// Does its list work only in Initial state; later calls in Ready state just rewind the
		/// point counter.
		/// </summary>
		internal override void BatchBuildServer(int flags)
		{
			if (m_RenderState == Status.Initial)
			{
				m_PointsContext.ReduceSelection(m_RenderingOffset != 0);
				AddSelection(this.m_PointsContext, this.m_SubpathLength, m_RenderingOffset);
			}
			this.m_RenderState = Status.Ready;
			m_CurrentPointNumber = 0;
		}

		/// <summary>
		/// Trims shorten units off the end of the vertex list. Whole last segments are removed
		/// while they fit within the remaining length, then the new last vertex is slid back along
		/// its segment. For a segment from (0,0) to (10,0) with length 10 and shorten 4, the factor
		/// is (10-4)/10 = 0.6, so the end moves to (6,0). If fewer than two vertices remain, the
		/// list is cleared.
		/// </summary>
		internal void AddSelection(StreamStream vertices, double shorten, int closed = 0)
		{
			if (shorten > 0)
			{
				if (vertices.rootManager.Count > 1)
				{
					double length;
					int n = vertices.rootManager.Count - 2;
					for (; n > 0; n--)
					{
						length = vertices.rootManager[n].lastHandler;
						if (length > shorten)
						{
							break;
						}
						vertices.rootManager.RemoveAt(vertices.rootManager.Count - 1);
						shorten -= length;
					}
					if (vertices.rootManager.Count < 2)
					{
						vertices.rootManager.Clear();
						return;
					}
					n = vertices.rootManager.Count - 1;
					MemoryLayout p = vertices.rootManager[n - 1];
					MemoryLayout c = vertices.rootManager[n]; ;
					length = (p.lastHandler - shorten) / p.lastHandler;
					double x = p.fontHeader + (c.fontHeader - p.fontHeader) * length;
					double y = p.fontList + (c.fontList - p.fontList) * length;
					c.fontHeader = x;
					c.fontList = y;
					// If FindDevice returns false for the predecessor and the moved end, the end
					// vertex is dropped.
					if (!p.FindDevice(c))
					{
						vertices.rootManager.RemoveAt(vertices.rootManager.Count - 1);
					}
					vertices.ReduceSelection(closed != 0);
				}
			}
		}

		internal override int JoinMenuItem(ref double x, ref double y)
		{
			int rootPoints = 1;
			while (!DomainCollection.RegisterFile(rootPoints))
			{
				switch (m_RenderState)
				{
					case Status.Initial:
					case Status.Ready:
						if (m_RenderState == Status.Initial)
						{
							BatchBuildServer(0);
						}
						// With fewer than two pattern entries or two vertices there is no output.
						// rootPoints becomes 0, and the loop ends once
						// DomainCollection.RegisterFile accepts it.
						if (m_StoredPointsCount < 2
							|| this.m_PointsContext.rootManager.Count < 2)
						{
							rootPoints = 0;
							break;
						}
						m_RenderState = Status.Polyline;
						m_CurrentPointNumber = 1;
						this.m_RootPoints = this.m_PointsContext.rootManager[0];
						this.m_CurrentPoint = this.m_PointsContext.rootManager[1];
						this.m_RenderedLength = this.m_RootPoints.lastHandler;
						x = this.m_RootPoints.fontHeader;
						y = this.m_RootPoints.fontList;

						// A negative offset skips this reset, so the pattern keeps whatever
						// position it already has.
						if (m_OffsetLength >= 0)
						{
							RegisterSolution(m_OffsetLength);
						}
						return 1;
					case Status.Polyline:
						double length = m_LengthArray[m_CurrentSegmentIndex] - m_CurrentSegmentLength;

						// The returned command depends on the pattern entry being left: 1 at the
						// end of a gap (odd index), 2 at the end of a dash. Take root (0,0),
						// vertex (10,0), segment length 10 and pattern 3,2. Successive calls emit
						// (3,0) with 2, (5,0) with 1, (8,0) with 2, then the vertex (10,0) with 1.
						int nextPointPosition = (m_CurrentSegmentIndex & 1) != 0 ? 1 : 2;
						if (m_RenderedLength > length)
						{
							m_RenderedLength -= length;
							m_CurrentSegmentIndex++;
							if (m_CurrentSegmentIndex >= m_StoredPointsCount)
							{
								m_CurrentSegmentIndex = 0;
							}
							m_CurrentSegmentLength = 0;

							x = m_CurrentPoint.fontHeader - (m_CurrentPoint.fontHeader - m_RootPoints.fontHeader) * m_RenderedLength / m_RootPoints.lastHandler;
							y = m_CurrentPoint.fontList - (m_CurrentPoint.fontList - m_RootPoints.fontList) * m_RenderedLength / m_RootPoints.lastHandler;

							return nextPointPosition;
						}
						{
							// The vertex is reached inside the current pattern entry, so the rest
							// of this segment counts toward that entry, and the next segment
							// starts from the vertex.
							m_CurrentSegmentLength += m_RenderedLength;
							x = this.m_CurrentPoint.fontHeader;
							y = this.m_CurrentPoint.fontList;

							m_CurrentPointNumber++;
							this.m_RootPoints = this.m_CurrentPoint;
							this.m_RenderedLength = m_RootPoints.lastHandler;
							// A closed subpath takes one extra step, wrapping to vertex 0 to draw
							// the closing segment, before it stops. An open subpath stops at its
							// last vertex.
							if (m_RenderingOffset != 0)
							{
								if (m_CurrentPointNumber > m_PointsContext.rootManager.Count)
								{
									m_RenderState = Status.Stop;
									return nextPointPosition;
								}
								this.m_CurrentPoint = m_PointsContext.rootManager[m_CurrentPointNumber >= m_PointsContext.rootManager.Count ? 0 : m_CurrentPointNumber];
								return nextPointPosition;
							}
							else
							{
								if (m_CurrentPointNumber >= m_PointsContext.rootManager.Count)
								{
									m_RenderState = Status.Stop;
									return nextPointPosition;
								}
								this.m_CurrentPoint = this.m_PointsContext.rootManager[m_CurrentPointNumber];
								return nextPointPosition;
							}
						}
					case Status.Stop:
						rootPoints = 0;
						break;
				}
			}
			return 0;
		}
		double[] m_LengthArray;
		int m_StoredPointsCount;
		Status m_RenderState;
		StreamStream m_PointsContext;
		double m_SubpathLength;
		double m_TotalLength;
		/// <summary>
		/// Index of the pattern entry in progress; even indices hold dashes and odd ones hold gaps.
		/// </summary>
		uint m_CurrentSegmentIndex = 0;
		/// <summary>
		/// Distance already covered within the current pattern entry.
		/// </summary>
		double m_CurrentSegmentLength;
		int m_RenderingOffset;
		int m_CurrentPointNumber;
		MemoryLayout m_RootPoints;
		MemoryLayout m_CurrentPoint;
		/// <summary>
		/// Distance left on the segment being walked, measured back from m_CurrentPoint.
		/// </summary>
		double m_RenderedLength;
		double m_OffsetLength;
		const int MaxDashes = 32;
		enum Status
		{
			Initial = 0,
			Ready = 1,
			Polyline = 2,
			Stop = 3
		}
	}
}
