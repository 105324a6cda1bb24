/*
 * Keeps the clusters in idLength in reverse reading order and builds Text by reading that list
 * from the end. QuoteSymbol places each new cluster by its own direction and the previous one's,
 * with previousCancel marking where the next left-to-right cluster goes; the counting properties
 * skip leading clusters whose JoinContext is true.
 */
using System.Text;

namespace MivaFen.Xamarin.iOS
{
	internal class XmlFileConverter : AssistantType
	{
		internal XmlFileConverter()
		{
		}

		public override string Text
		{
			get
			{
				var resultBuilder = new StringBuilder();
				for ( int clusterIndex = idLength.Count - 1; clusterIndex >= 0; clusterIndex-- )
				{
					resultBuilder.Append( idLength[clusterIndex].ConnectCondition );
				}
				return resultBuilder.ToString();
			}
		}

		internal override bool LoadComponent
		{
			get
			{
				return idLength.Count > 0 && idLength[0].ReduceSolution == StreamOptions.idLength;
			}
		}

		internal override int SaveMenu
		{
			get
			{
				int index = 0;
				while ( index < idLength.Count && idLength[index].JoinContext )
				{
					index++;
				}
				return index;
			}
		}

		internal override int TestTreeNode
		{
			get
			{
				return idLength.Count - 1;
			}
		}

		/// <summary>
		/// Returns a new empty converter; no clusters are copied into it.
		/// </summary>
		internal override AssistantType ExitOptions()
		{
			var result = new XmlFileConverter();
			return result;
		}

		internal override double BatchBuildTreeNode
		{
			get
			{
				int index = 0;
				while ( index < idLength.Count && idLength[index].JoinContext )
				{
					index++;
				}
				double toBeVisited = 0;
				for ( int i = index; i < idLength.Count; i++ )
				{
					toBeVisited += idLength[i].QuoteSymbol();
				}
				return toBeVisited;
			}
		}

		internal override void QuoteSymbol( TeltanexResolver cluster )
		{
			// Example: left-to-right A then B give [A, B] with previousCancel 2; a right-to-left C
			// then goes to the front, giving [C, A, B].
			if ( cluster.UncheckPane == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft )
			{
				idLength.Insert( 0, cluster );
			}
			else
				if ( fontPosition == null || fontPosition.UncheckPane == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft )
				{
					idLength.Insert( 0, cluster );
				previousCancel = 1;
				}
				else
				{
					idLength.Insert( previousCancel, cluster );
				previousCancel++;
				}
			fontPosition = cluster;
		}
	}
}
