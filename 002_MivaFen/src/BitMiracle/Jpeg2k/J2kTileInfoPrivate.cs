/*
 * Copies the coding style, progression order and layer count out of a bj record at construction
 * and exposes them as fixed, read-only values.
 */
namespace BitMiracle.Jpeg2k
{
	internal class J2kTileInfoPrivate
	{
		private readonly J2kTileCodingStyle codingStyle;
		private readonly J2kProgressionOrder progressionOrder;
		private readonly int layerCount;

		public J2kTileInfoPrivate(bj tileInfo)
		{
			// bcz is widened to int before the enum cast; the other two fields are cast directly.
			codingStyle = (J2kTileCodingStyle)(int)tileInfo.bcz;
			progressionOrder = (J2kProgressionOrder)tileInfo.bda;
			layerCount = (int)tileInfo.bdb;
		}

		public J2kTileCodingStyle CodingStyle
		{
			get
			{
				return codingStyle;
			}
		}

		public J2kProgressionOrder ProgressionOrder
		{
			get
			{
				return progressionOrder;
			}
		}

		public int LayerCount
		{
			get
			{
				return layerCount;
			}
		}
	}
}
