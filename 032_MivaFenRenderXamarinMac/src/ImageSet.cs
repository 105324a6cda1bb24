/*
 * Builds a glyph outline for a code below 0x100. FindView gets that code's byte-encoded command
 * stream from the ViewInfo, and DeployCommand decodes it into a GraphicPath that starts at (0,0).
 * The path is then scaled by 1/CloseWindow and added to the returned GlyphDefinition, and any
 * other case returns a definition with no paths.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Render.Xamarin.Mac;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ImageSet
	{
		private ViewInfo managerMap;

		internal ImageSet(ViewInfo managerMap)
		{
			this.managerMap = managerMap;
		}

		internal GlyphDefinition FindView(int managerMap)
		{
			GlyphDefinition glyphDefinition = new GlyphDefinition();

			if (managerMap >= 0x100)
			{
				return glyphDefinition;
			}

			byte[] managerPresenter = this.managerMap.BatchBuildDockingPane(managerMap);

			// A null or empty stream still returns a non-null definition, but one with no path in
			// it.
			if ((managerPresenter != null) && (managerPresenter.Length != 0))
			{
				GraphicPathItem managerContainer = new GraphicPathItem();
				managerContainer.ItemCommand = 1;
				managerContainer.Points = new double[2] { 0.0, 0.0 };

				GraphicPath managerPath = new GraphicPath(managerContainer);

				DeployCommand(managerPresenter, managerPath);

				managerPath.ReplaceActivity();

				// Uniform scale with no offset: for example, with a CloseWindow of 1000, a stored
				// coordinate of 500 becomes 0.5.
				PdfMatrix managerMatrix = new PdfMatrix(1 / this.managerMap.CloseWindow, 0, 0, 1 / this.managerMap.CloseWindow, 0, 0);

				managerPath.JoinSymbol(managerMatrix);

				glyphDefinition.FindView.Add(managerPath);
			}

			return glyphDefinition;
		}

		/// <summary>
		/// Reads the stream as command bytes, each followed by its operands: 'm' and 'l' carry one
		/// point (4 bytes), 'c' carries three points (12 bytes) and 'h' carries none.
		/// </summary>
		private void DeployCommand(byte[] managerMap, GraphicPath logCache)
		{
			int managerBuffer = 0;

			while (managerBuffer < managerMap.Length)
			{
				switch (managerMap[managerBuffer])
				{
					case (byte)'m':
						{
							// Each coordinate is two bytes, high byte first, cast to short so
							// large values wrap to negative; for example, 0xFF,0x38 gives 65336,
							// which becomes -200.
							double managerX = (short)((managerMap[managerBuffer + 1] * 256) + managerMap[managerBuffer + 2]);
							double managerY = (short)((managerMap[managerBuffer + 3] * 256) + managerMap[managerBuffer + 4]);

							logCache.CloneRegistry(managerX, managerY);
							managerBuffer += 5;

							break;
						}

					case (byte)'l':
						{
							double managerX = (short)((managerMap[managerBuffer + 1] * 256) + managerMap[managerBuffer + 2]);
							double managerY = (short)((managerMap[managerBuffer + 3] * 256) + managerMap[managerBuffer + 4]);

							logCache.SaveNetwork(managerX, managerY);
							managerBuffer += 5;

							break;
						}

					case (byte)'c':
						{
							double managerX1 = (short)((managerMap[managerBuffer + 1] * 256) + managerMap[managerBuffer + 2]);
							double managerY1 = (short)((managerMap[managerBuffer + 3] * 256) + managerMap[managerBuffer + 4]);
							double managerX2 = (short)((managerMap[managerBuffer + 5] * 256) + managerMap[managerBuffer + 6]);
							double managerY2 = (short)((managerMap[managerBuffer + 7] * 256) + managerMap[managerBuffer + 8]);
							double managerX3 = (short)((managerMap[managerBuffer + 9] * 256) + managerMap[managerBuffer + 10]);
							double managerY3 = (short)((managerMap[managerBuffer + 11] * 256) + managerMap[managerBuffer + 12]);

							logCache.AttachServer(managerX1, managerY1, managerX2, managerY2, managerX3, managerY3);
							// Skips one command byte plus six 2-byte coordinates.
							managerBuffer += 13;

							break;
						}

					case (byte)'h':
						{
							logCache.JoinMenuItem();
							managerBuffer++;

							break;
						}
				}
			}
		}
	}
}
