/*
 * Keeps a fixed stack of up to 63 int pairs: ShowVector pushes (returning 0 when full), AttachNode
 * pops and ProcessAction reads by depth.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class ImageHelper
	{
		DeploymentService[] entries;

		int count;

		internal ImageHelper()
		{
			entries = new DeploymentService[63];
			count = 0;
		}

		internal int ShowVector(int first, int second)
		{
			if (count < 63)
			{
				// Popped slots keep their objects, which are reused on the next push.
				if (entries[count] == null)
				{
					entries[count] = new DeploymentService();
				}

				entries[count].ShowVector = first;
				entries[count].AttachNode = second;

				count++;

				return 1;
			}

			return 0;
		}

		internal void AttachNode(int amount)
		{
			// Popping more than are held empties the stack.
			if (count > amount)
			{
				count -= amount;
			}
			else
			{
				count = 0;
			}
		}

		internal int ProcessAction(ref DeploymentService result, int depth)
		{
			// Example: after three pushes, depth 1 reads index 2, the latest pair.
			int num = count - depth;
			if (num >= 0)
			{
				result = entries[num];
				return 1;
			}

			return 0;
		}
	}
}
