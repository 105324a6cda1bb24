/*
 * A record of one ResourceSite and three strings, all taken from the constructor and settable
 * afterwards. Nothing is checked, so any of them may be null.
 */
namespace MivaFen.Win
{
	internal class SelectionStream
	{
		private ResourceSite _newDropIndex;
		private string _results;
		private string _changeUri;
		private string _resultType;

		internal SelectionStream(ResourceSite newDropIndex, string results, string changeUri, string resultType)
		{
			_newDropIndex = newDropIndex;
			_results = results;
			_changeUri = changeUri;
			_resultType = resultType;
		}

		internal ResourceSite ExitSolution
		{
			get
			{
				return _newDropIndex;
			}
			set
			{
				_newDropIndex = value;
			}
		}

		internal string EditResource
		{
			get
			{
				return _results;
			}
			set
			{
				_results = value;
			}
		}

		internal string DeploySelection
		{
			get
			{
				return _changeUri;
			}
			set
			{
				_changeUri = value;
			}
		}

		internal string GenerateConfig
		{
			get
			{
				return _resultType;
			}
			set
			{
				_resultType = value;
			}
		}
	}
}
