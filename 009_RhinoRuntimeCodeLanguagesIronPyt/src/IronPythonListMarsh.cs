/*
 * Converts an incoming enumerable into a new IronPython list, and can pass each non-null item
 * through an item converter. It handles only the inbound direction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rhino.Runtime.Code.Execution;
using IPyList = IronPython.Runtime.PythonList;

namespace Rhino.Runtime.Code.Languages.IronPython2
{
  public class IronPythonListMarsh : ParamValueCollectionConverter
  {
    readonly IParamValueConverter _itemConverter;
    readonly bool _hasConverter;

    public IronPythonListMarsh() : base(new ParamConverterIdentity(new Guid("98eff0b7-88d2-4d84-aaaa-d99f0b6beb62"), "IronPython List Converter", "teltera.rhinocode.ironpython"), new ParamType(typeof(IPyList)), ParamType.Any)
    {
      Category = "Data Structures";
      Description = "Converts given enumerable to an IronPython \"list\"";
    }

    /// <summary>
    /// Sets _hasConverter so that Cast runs itemConverter on each non-null item instead of copying
    /// the item as it is.
    /// </summary>
    public IronPythonListMarsh(IParamValueConverter itemConverter) : this()
    {
      _itemConverter = itemConverter;
      _hasConverter = true;
      Description = $"Converts to IronPython \"list\" and applies \"{itemConverter.Id.Name}\" converter to each item of given enumerable";
    }

    public override bool Cast(ConvertDirection direction, object data, out object target)
    {
      // Strings are enumerable, so they are rejected first; otherwise a string would become a list
      // of its characters.
      if (data is string)
      {
        target = null;
        return false;
      }

      if (direction is ConvertDirection.Out)
      {
        target = null;
        return false;
      }

      if (data is IEnumerable list)
      {
        // A new empty list of the target type is filled. Items that the item converter rejects are
        // left out, so the result can be shorter than the input. Null items are kept as null
        // without being converted.
        var newlist = (IList)Activator.CreateInstance(TargetType.Type);
        try
        {
          foreach (var elem in list)
          {
            // check for null
            if (elem == null)
            {
              newlist.Add(elem);
              continue;
            }

            // add item to the list
            if (!_hasConverter) newlist.Add(elem);
            else if (_itemConverter.Cast(direction, elem, out var item)) newlist.Add(item);
          }
        }
        catch (ArgumentNullException)
        {
          throw new ParamConvertException("list", this);
        }

        target = newlist;
        return true;
      }

      // Input that is not enumerable throws here instead of returning false.
      throw new ParamConvertException(data.GetType(), this);
    }
  }
}
