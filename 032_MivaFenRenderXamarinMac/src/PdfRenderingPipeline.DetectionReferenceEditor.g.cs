using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ReferenceEditor
	{
		internal List<ProcessList> _items;
		internal ReferenceEditor()
		{
			_items = new List<ProcessList>();
		}
		internal void CleanContext(ProcessList curve)
		{
			int cc = _items.Count;
			if (cc > 1)
			{
				if (!_items[cc - 2].CleanEditor(_items[cc - 1]))
				{
					_items.RemoveAt(cc - 1);
				}
			}
			_items.Add(curve);
		}
		internal void AttachForm(ProcessList curve)
		{
			if (_items.Count > 0)
			{
				_items[_items.Count - 1] = curve;
			}
			else
			{
				_items.Add(curve);
			}
		}
		internal void LoadPlugin(bool includeFirst)
		{
			int cc = _items.Count;
			while (cc > 1)
			{
				if (_items[cc - 2].CleanEditor(_items[cc - 1]))
				{
					break;
				}
				ProcessList i = _items[cc - 1];
				_items.RemoveAt(cc - 1);
				cc = _items.Count;
				_items[cc - 1] = i;
			}
			if (includeFirst)
			{
				while (cc > 1)
				{
					if (_items[cc - 1].CleanEditor(_items[0]))
					{
						break;
					}
					_items.RemoveAt(cc - 1);
					cc = _items.Count;
				}
			}
		}
	}
}
