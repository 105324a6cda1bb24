/*
 * Builds a glyph outline from a compact command stream that FileSerializer.UncheckAspect returns
 * for a code below 256, then scales it into unit space. Each command is one byte, the letter m, l,
 * c or h, followed by big-endian signed 16-bit coordinates, and maps onto the path's move, line,
 * curve or close call.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;


namespace MivaFen.Render.Mono
{
	internal class DeploymentInfo 
	{
		private const byte MoveToCommand = 109;
		private const byte LineToCommand = 108;
		private const byte CurveToCommand = 99;
		private const byte ClosePathCommand = 104;

		private FileSerializer parentUserData;

      
		internal DeploymentInfo(FileSerializer parentUserData)
		{
			this.parentUserData = parentUserData;
		}

		/// <summary>
		/// Returns an empty GlyphDefinition for codes of 256 or more or when there are no command
		/// bytes. Otherwise the path is drawn, divided by SortDialog on both axes and added once.
		/// </summary>
		internal GlyphDefinition PrintGroup(int parentUserData, ExtensibleGraphicPath urlEnabled)
		{
			GlyphDefinition connectionEnabled = new GlyphDefinition();

			if (parentUserData >= 256)
				return connectionEnabled;

			byte[] glyph = this.parentUserData.UncheckAspect(parentUserData);
            
			if (glyph == null || glyph.Length == 0)
			{
				return connectionEnabled;
			}

			urlEnabled.BatchBuildClient();

			this.SplitEmulator(glyph, urlEnabled);
            
			urlEnabled.RebuildDeployment();

			//scale down to 0-1 space
			PdfMatrix updateFeed = new PdfMatrix((1.0 / this.parentUserData.SortDialog), 0, 0, (1.0 / this.parentUserData.SortDialog), 0, 0);

			urlEnabled.ToggleGroup(updateFeed);

			connectionEnabled.PrintGroup.Add(urlEnabled.BuildCondition());

			return connectionEnabled;
		}

		private void SplitEmulator(byte[] parentUserData, ExtensibleGraphicPath urlEnabled)
		{
			int uiSpy = 0;

			// Parsing stops silently at an unknown command byte, or at a command whose operands
			// would run past the array, and keeps what was drawn so far.
			while (uiSpy < parentUserData.Length)
			{
				switch (parentUserData[uiSpy])
				{
					case MoveToCommand:

						if (uiSpy + 5 > parentUserData.Length)
							return;

						// Two bytes form a big-endian value cast to short, so 0x01 0x2C gives 300
						// and 0xFF 0x38 gives -200.
						double dx = (short)(parentUserData[uiSpy + 1] * 256 + parentUserData[uiSpy + 2]);
						double dy = (short)(parentUserData[uiSpy + 3] * 256 + parentUserData[uiSpy + 4]);

						urlEnabled.UncheckImage(dx, dy);

						uiSpy += 5;

						break;

					case LineToCommand:

						if (uiSpy + 5 > parentUserData.Length)
							return;

						double dx1 = (short)(parentUserData[uiSpy + 1] * 256 + parentUserData[uiSpy + 2]);
						double dy1 = (short)(parentUserData[uiSpy + 3] * 256 + parentUserData[uiSpy + 4]);

						urlEnabled.ReduceMethod(dx1, dy1);

						uiSpy += 5;

						break;

					case CurveToCommand:

						// A curve carries three points, two controls and the end point, in 12
						// operand bytes.
						if (uiSpy + 13 > parentUserData.Length)
							return;

						double cxDx1 = (short)(parentUserData[uiSpy + 1] * 256 + parentUserData[uiSpy + 2]);
						double cyDy1 = (short)(parentUserData[uiSpy + 3] * 256 + parentUserData[uiSpy + 4]);
						double cxDx2 = (short)(parentUserData[uiSpy + 5] * 256 + parentUserData[uiSpy + 6]);
						double cyDy2 = (short)(parentUserData[uiSpy + 7] * 256 + parentUserData[uiSpy + 8]);
						double cxDx3 = (short)(parentUserData[uiSpy + 9] * 256 + parentUserData[uiSpy + 10]);
						double cyDy3 = (short)(parentUserData[uiSpy + 11] * 256 + parentUserData[uiSpy + 12]);

						urlEnabled.SelectMemory(cxDx1, cyDy1, cxDx2, cyDy2, cxDx3, cyDy3);

						uiSpy += 13;

						break;

					case ClosePathCommand:

						// Close takes no operands.
						urlEnabled.ViewImage();

						uiSpy += 1;

						break;

					default:

						return;
				}
			}
		}
	}
}
