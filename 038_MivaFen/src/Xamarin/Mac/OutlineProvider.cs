/*
 * Applies a single substitution to an IconSite's item when GenerateQueue.TestPath covers its
 * glyph. DeployToolbox 1 adds the CloseOutline delta, and DeployToolbox 2 reads IncreaseProject at
 * the coverage index with a bounds check.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class OutlineProvider : NodeStack
	{
		private AssistantEventArgs childMessage;

		internal OutlineProvider(AssistantEventArgs nodePosition)
		{
			childMessage = nodePosition;
		}

		private int ToggleTreeNode()
		{
			return 0xFFFF;
		}

		public override bool ProcessControl(IconSite nodePosition)
		{
			bool changed = false;
			XmlFileDesigner item = nodePosition.ExitClient.CloneNode();

			int glyph = item.DisposeMenu;
			int coverageIndex = childMessage.GenerateQueue.TestPath(item.DisposeMenu);
			if (coverageIndex != -1)
			{
				int substitute = -1;

				switch (childMessage.DeployToolbox)
				{
					case 1:
					{
						int delta = childMessage.CloseOutline;
						int mask = ToggleTreeNode();
						// The sum is masked to 16 bits, so it wraps: glyph 65535 with delta 2
						// gives 1.
						substitute = (ushort) (glyph + delta & mask);
						break;
					}

					case 2:
					{
						if (coverageIndex >= 0 && coverageIndex < childMessage.IncreaseProject.Length)
						{
							substitute = childMessage.IncreaseProject[coverageIndex];
						}

						break;
					}
				}

				if (substitute != -1)
				{
					nodePosition.JoinTeltanex(substitute);
					changed = true;
				}
			}

			return changed;
		}
	}
}
