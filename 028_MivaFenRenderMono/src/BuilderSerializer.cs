/*
 * Turns a stream of path points into a stream of pattern-generated points. Each subpath read from
 * the source MethodStream is fed into an AddinManager generator, and SelectMenu then hands back
 * the generator's output one point at a time. CopyEmulator must set the source and the generator
 * before Find or SelectMenu run. Find rewinds the source and restarts the state machine.
 */
namespace MivaFen.Render.Mono
{
	internal class BuilderSerializer: MethodStream
	{
		MethodStream m_PointsReader;
		AddinManager m_PointsWriter;
		Status m_ProviderState;
		/// <summary>
		/// Holds the last boundary command read from the source, not a position. It is set to 0
		/// when DomainCollection.RegisterFile accepts a command.
		/// </summary>
		int m_ReaderPosition;
		double m_RootPointX;
		double m_RootPointY;
		internal BuilderSerializer()
		{
		}

		internal void CopyEmulator(MethodStream source, AddinManager generator)
		{
			this.m_PointsReader = source;
			this.m_PointsWriter = generator;
		}

		internal override void Find(int pathId)
		{
			m_PointsReader.Find(pathId);
			m_ProviderState = Status.Initial;
		}
		internal override int SelectMenu(ref double x, ref double y)
		{
			int rootPoints = 0;
			bool done = false;
			while (!done)
			{
				switch(m_ProviderState)
				{
					case Status.Initial:
						// Reads one command ahead, so Ready always begins with a known first
						// point.
						m_ReaderPosition = m_PointsReader.SelectMenu(ref m_RootPointX, ref m_RootPointY);
						m_ProviderState = Status.Ready;
						break;
					case Status.Ready:
						// A pending command accepted by DomainCollection.RegisterFile means
						// nothing is left to build, so no generator work is done.
						if(DomainCollection.RegisterFile(m_ReaderPosition))
						{
							return 0;
						}
						m_PointsWriter.FindConnection();
						m_PointsWriter.ListCondition(this.m_RootPointX, this.m_RootPointY, 1);
						bool addLastPoint = false;
						// Commands that match none of the three checks are read and dropped. A
						// point whose command passes ReduceAspect is saved as the root of the next
						// subpath instead of being fed, so it carries over to the next call.
						while(true)
						{
							rootPoints = m_PointsReader.SelectMenu(ref x, ref y);
							if(DomainCollection.CopyEmulator(rootPoints))
							{
								m_ReaderPosition = rootPoints;
								if(DomainCollection.ReduceAspect(rootPoints))
								{
									m_RootPointX = x;
									m_RootPointY = y;
									break;
								}
								else
								{
									m_PointsWriter.ListCondition(x, y, rootPoints);
								}
							}
							else if(DomainCollection.RegisterFile(rootPoints))
							{
								m_ReaderPosition = 0;
								break;
							}
							else if(DomainCollection.NavigateStub(rootPoints))
							{
								addLastPoint = true;
								break;
							}
						}
						if (addLastPoint)
						{
							m_PointsWriter.ListCondition(x, y, rootPoints);
						}
						// Finishes the subpath in the generator before Polyline state pulls its
						// points.
						m_PointsWriter.BatchBuildServer(0);
						m_ProviderState = Status.Polyline;
						break;
					case Status.Polyline:
						rootPoints = m_PointsWriter.JoinMenuItem(ref x, ref y);
						// When the generator yields a command accepted by RegisterFile, control
						// goes back to Ready to build the next subpath. Any other command is
						// returned with its point.
						if (DomainCollection.RegisterFile(rootPoints))
						{
							m_ProviderState = Status.Ready;
							break;
						}
						else
						{
							done = true;
							break;
						}
				}
			}
			return rootPoints;
		}

		enum Status
		{
			Initial = 0,
			Ready = 1,
			Polyline = 2
		}
	}
}
