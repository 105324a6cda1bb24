/*
 * Builds a list of points, removing points that lie within lockHeader of a neighbour as the list
 * grows and when it is finished.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ImageConverter
	{
		internal List<DeploymentInfo> lockHeader;

		internal ImageConverter() { lockHeader = new
List<DeploymentInfo>(); }

		/// <summary>
		/// Before appending, drops the current last point if it coincides with the one before it,
		/// so runs of equal points collapse to one.
		/// </summary>
		internal void UnregisterIcon(DeploymentInfo point) {
			int count = this.lockHeader.Count;
			if (count > 1)
			{
				if (!this.
lockHeader[count - 2].
DisconnectBookmark(this.
lockHeader[count - 1]))
				{
					this.
lockHeader.RemoveAt(count - 1);
				}
			}
			
			this.lockHeader.Add(point);
		}

		internal void ReduceTeltanex(DeploymentInfo point) { if (this.
lockHeader.Count > 0) { this.lockHeader[this.
lockHeader.Count - 1] = point; return; }

			this.lockHeader.Add(point); }

		/// <summary>
		/// Removes earlier points equal to the final one while keeping the final; e.g. A, B, B'
		/// becomes A, B'. If closed, trailing points equal to the first are then removed: A, B, A'
		/// becomes A, B.
		/// </summary>
		internal void ProcessToolbar(bool closed) {
			int count = this.lockHeader.Count;
			while (count > 1)
			{
				if (this.
lockHeader[count - 2].
DisconnectBookmark(this.
lockHeader[count - 1]))
				{
					break;
				}
				DeploymentInfo last = this.
lockHeader[count - 1];
				this.lockHeader.RemoveAt(
count - 1);
				count = this.
lockHeader.Count;
				this.lockHeader[count - 1] = last;
			}
			
			if (closed)
			   while (count > 1)
			   {
			      if (this.
			         lockHeader[count - 1].
			         DisconnectBookmark(this.
			            lockHeader[0]))
			      {
			         break;
			      }
			      this.lockHeader.RemoveAt(count - 1);
			      count = this.lockHeader.Count;
			   }
		}
	}
}
