/*
 * Exception type that carries only a message; QueueDictionary throws it for a profile length out
 * of range.
 */
using System;
namespace MivaFen.Uwp
{
  internal class DriveSet : Exception
{
    internal DriveSet(string activeCategory) : base(activeCategory)
		{
		}
	}
}
