/*
 * Pairs a run of code points with the script analysis it was grouped under, as built by
 * GroupSettings.JoinLine.
 */
using System.Text;

using MivaFen.Win;

namespace MivaFen.Win
{
	internal class AddinTable
	{
		#region Fields

		private int[] _treeNodes;
		private EmulatorDictionary _textScriptAnalysis;

		#endregion

		#region Constructors

		internal AddinTable(int[] treeNodes, EmulatorDictionary textScriptAnalysis)
		{
			this._treeNodes = treeNodes;
			this._textScriptAnalysis = textScriptAnalysis;
		}

		#endregion

		#region Internal Properties

		internal int[] Result
		{
			get { return this._treeNodes; }
		}

		internal EmulatorDictionary TextScriptAnalysis
		{
			get { return this._textScriptAnalysis; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Decodes each int with char.ConvertFromUtf32, so a surrogate or out-of-range value
		/// throws, then splits on spaces and newlines and drops empty pieces: [72, 105, 32, 32, 10,
		/// 121] gives "Hi" and "y".
		/// </summary>
		internal string[] GetGlyphInfo()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < this._treeNodes.Length; i++)
			{
				sb.Append(char.ConvertFromUtf32(this._treeNodes[i]));
			}
			return sb.ToString().Split(new char[] { ' ', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
		}

		#endregion
	}
}
