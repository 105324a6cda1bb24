/*
 * Tracks a current position in a ServerConverter array, along with a flag that HideRegistry sets.
 * The copy constructor shares the source's array and sets its own position from the difference
 * between EnableClient values. CloseConnection reads the element just after the position.
 */
using MivaFen.Forms;
using MivaFen.Xml.Xfa;
namespace MivaFen.Uwp
{
	internal class GroupHelper
	{
		private int _index;
		private ServerConverter[] _lastData;
		private bool _fontChanged;

		internal GroupHelper(ServerConverter[] data)
		{
			_index = 0;
			_lastData = data;
			_fontChanged = false;
		}

		internal GroupHelper(GroupHelper data)
		{
			_lastData = data._lastData;
			_fontChanged = data._fontChanged;

			// _index is still 0 here, so element 0 is compared with the source's current element;
			// for example, values 3 and 7 give _index 4.
			int thisElementId = _lastData[_index].EnableClient;
			int elementId = data._lastData[data._index].EnableClient;

			if (thisElementId < elementId)
			{
				_index += elementId - thisElementId;
			}
			else
			{
				if (thisElementId > elementId)
				{
					_index -= thisElementId - elementId;
				}
			}
		}

		/// <summary>
		/// Throws IndexOutOfRangeException when the position is at the last element.
		/// </summary>
		internal ServerConverter CloseConnection => _lastData[_index + 1];

		internal void HideRegistry()
		{
			_fontChanged = true;
		}

		internal GroupHelper RebuildActivity(int index)
		{
			return null;
		}

		internal GroupHelper RegisterView(int index)
		{
			return null;
		}

		internal void ExtractResource()
		{
		}

		internal void Allocate()
		{
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
