/*
 * Holds a polyline's points and drops any that fall within EPSILON of a neighbour, as judged by
 * DeploymentProvider.CloneActivator, which also stores each gap in the earlier point's t.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ActivityScope
	{
		internal List<DeploymentProvider> spectrumPoints;

		internal ActivityScope()
		{
			this.spectrumPoints = new List<DeploymentProvider>();
		}

		/// <summary>
		/// If the last two points coincide, the last one is dropped before point is appended; for
		/// example (0,0),(0,0) plus (1,1) leaves (0,0),(1,1).
		/// </summary>
		internal void CheckConnection(DeploymentProvider point)
		{
			int count = this.spectrumPoints.Count;
			if (count > 1)
			{
				bool diffLarge = this.spectrumPoints[count - 2].CloneActivator(this.spectrumPoints[count - 1]);
				if (!diffLarge)
				{
					this.spectrumPoints.RemoveAt(count - 1);
				}
			}
			this.spectrumPoints.Add(point);
		}
		internal void SavePartition(DeploymentProvider point)
		{
			if (this.spectrumPoints.Count > 0)
			{
				this.spectrumPoints[this.spectrumPoints.Count - 1] = point;
			}
			else
			{
				this.spectrumPoints.Add(point);
			}
		}
		/// <summary>
		/// Collapses a coinciding tail by removing the second-to-last point while keeping the last;
		/// when isClosed, trailing points equal to the first point are removed too.
		/// </summary>
		internal void DeployResource(bool isClosed)
		{
			int i = this.spectrumPoints.Count;

			while (i > 1)
			{
				bool diffLarge = this.spectrumPoints[i - 2].CloneActivator(this.spectrumPoints[i - 1]);

				if (!diffLarge)
				{
					DeploymentProvider currentPoint = this.spectrumPoints[i - 1];

					this.spectrumPoints.RemoveAt(i - 1);

					i = this.spectrumPoints.Count;

					this.spectrumPoints[i - 1] = currentPoint;
				}
				else
				{
					break;
				}
			}

			if (isClosed)
			{
				while (i > 1)
				{
					bool diffLarge = this.spectrumPoints[i - 1].CloneActivator(this.spectrumPoints[0]);

					if (!diffLarge)
					{
						this.spectrumPoints.RemoveAt(i - 1);
						i = this.spectrumPoints.Count;
					}
					else
					{
						break;
					}
				}
			}
		}
	}
}
