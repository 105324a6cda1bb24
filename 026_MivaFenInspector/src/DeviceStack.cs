/*
 * Holds two 64-bit values and one array of them behind plain get/set properties, with no
 * validation; the array is stored and returned by reference.
 */
using System;
// ReSharper disable InconsistentNaming

namespace MivaFen.Inspector
{
	internal class DeviceStack
	{
		Int64 _rebuildAddin;

		Int64 _replaceComponent;

		Int64[] _attachDrive;

		internal Int64 RebuildAddin
		{
			get { return _rebuildAddin; }
			set { _rebuildAddin = value; }
		}

		internal Int64 ReplaceComponent
		{
			get { return _replaceComponent; }
			set { _replaceComponent = value; }
		}

		internal Int64[] AttachDrive
		{
			get { return _attachDrive; }
			set { _attachDrive = value; }
		}
	}
}
