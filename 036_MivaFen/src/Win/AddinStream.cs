/*
 * Stores a grid of signed bytes as an array of rows, which is read and written by column and row
 * coordinates. The whole grid can be filled with one value or rendered as text, one row per line.
 * OrderStub hands out the grid's own array reference, so callers share its storage.
 */
using System.Text;
namespace MivaFen.Win
{
	internal sealed class AddinStream
	{
		/// <summary>
		/// Indexed [row][column]; every row gets the same length, fixed at construction.
		/// </summary>
		private sbyte[][] versionAvailable;

		private int generator;

		private int parentCaption;

		/// <summary>
		/// The first argument is the column count and the second the row count, so new
		/// AddinStream(3, 2) makes two rows of three zeros.
		/// </summary>
		internal AddinStream(int versionAvailable, int generator)
		{
			this.versionAvailable = new sbyte[generator][];
			for (int i = 0; i < generator; i++)
			{
				this.versionAvailable[i] = new sbyte[versionAvailable];
			}
			this.generator = versionAvailable;
			parentCaption = generator;
		}

		internal sbyte GenerateTreeNode(int versionAvailable, int generator)
		{
			return this.versionAvailable[generator][versionAvailable];
		}

		internal void HideBuilder(int versionAvailable, int generator, sbyte parentCaption)
		{
			this.versionAvailable[generator][versionAvailable] = parentCaption;
		}

		/// <summary>
		/// The cast keeps only the low eight bits in the default unchecked context, so 200 is
		/// stored as -56.
		/// </summary>
		internal void HideBuilder(int versionAvailable, int generator, int parentCaption)
		{
			this.versionAvailable[generator][versionAvailable] = (sbyte)parentCaption;
		}

		internal int IncreaseXmlFile()
		{
			return parentCaption;
		}

		internal int NavigateSelection()
		{
			return generator;
		}

		internal sbyte[][] OrderStub()
		{
			return versionAvailable;
		}

		public override string ToString()
		{
			// Capacity allows two characters per cell plus two more; each cell appends one of
			// three strings, chosen by whether it holds 0, 1 or anything else.
			StringBuilder stringBuilder = new StringBuilder(2 * generator * parentCaption + 2);
			for (int i = 0; i < parentCaption; i++)
			{
				for (int j = 0; j < generator; j++)
				{
					switch (versionAvailable[i][j])
					{
						case 0:
						{
							StringBuilder stringBuilder2 = stringBuilder.Append(PluginQueue.DeployAspect(30564));
							break;
						}
						case 1:
						{
							StringBuilder stringBuilder3 = stringBuilder.Append(PluginQueue.DeployAspect(30569));
							break;
						}
						default:
						{
							StringBuilder stringBuilder4 = stringBuilder.Append(PluginQueue.DeployAspect(30426));
							break;
						}
					}
				}
				stringBuilder.Append('\n');
			}
			return stringBuilder.ToString();
		}

		internal void ListProject(sbyte versionAvailable)
		{
			for (int i = 0; i < parentCaption; i++)
			{
				for (int j = 0; j < generator; j++)
				{
					this.versionAvailable[i][j] = versionAvailable;
				}
			}
		}
	}
}
