/*
 * Reads a versioned table that lists 32-bit offsets to LineProvider entries. FreeDrive checks a
 * leading 16-bit value and reads a count and that many offsets. It then seeks to each offset from
 * the table start and parses a LineProvider there.
 */
namespace MivaFen.Uwp
{
	using MivaFen;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Text;
	using MivaFen.Graphics.Text.TextBlocks;
	using MivaFen.Graphics.Images;
	using MivaFen.Graphics.Text.Stamping;
	using MivaFen.Graphics.Layer;
	using MivaFen.Graphics.Fonts;
	using MivaFen.Graphics.Fonts.Standard;
	using MivaFen.Graphics.Fonts.Embedded;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Graphics.Fonts.Ttf;
	using System.IO;

	internal class ImageTable :
		OtfTable
	{
		#region Constructors

		internal ImageTable()
		{

		}

		#endregion

		#region Class Properties

		/// <summary>
		/// The value used to reserve the novoModified name entries added to the 'name' table for axes instances.
		/// </summary>
		internal LineProvider[] ReduceNode { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// Returns null unless the first value read is 1. After that it returns a table even if
		/// later reads fail, since those reads report through mapCollection.isValid.
		/// </summary>
		internal static ImageTable FreeDrive(Stream keywordsSet)
		{
			long containerTools = keywordsSet.Position;

			ImageTable mapCollection = null;

			bool collectGenerate = true;

			if (TestTextFile(keywordsSet, ref collectGenerate) == 1)
			{
				mapCollection = new ImageTable();

				ushort managerDesigner = TestTextFile(keywordsSet, ref mapCollection.isValid);
				// These offsets are 32-bit and are filled by DisconnectWindow, whereas IconStack
				// reads 16-bit offsets.
				uint[] instanceOffsets = new uint[managerDesigner];
				DisconnectWindow(keywordsSet, instanceOffsets, ref mapCollection.isValid);

				mapCollection.ReduceNode = new LineProvider[managerDesigner];
				for (int i = 0; i < managerDesigner; i++)
				{
					// Example: start 500 and offset 40 place the stream at byte 540.
					long positionUpdated = keywordsSet.Seek(containerTools + instanceOffsets[i], SeekOrigin.Begin);
					mapCollection.ReduceNode[i] = LineProvider.FreeDrive(keywordsSet);
				}
			}

			return mapCollection;
		}

		#endregion
	}
}
