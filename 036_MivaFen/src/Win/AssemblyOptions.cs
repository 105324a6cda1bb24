/*
 * Interface with a read-write long Number and methods that take a context object and an Int64
 * object number; the assign methods return an Int64.
 */
using System;

namespace MivaFen.Win
{
	internal interface AssemblyOptions
	{
		long Number
		{
			get;
			set;
		}

		Boolean ProcessObject(Object saveContext);

		Int64 AssignObjectNumber(Object saveContext, Int64 objectNumber);
		Int64 AssignObjectNumberNoCheck(Object saveContext, Int64 objectNumber);

		void Write(Object saveContext, Int64 objectNumber);
		void WriteNoCheck(Object saveContext, Int64 objectNumber);
	}
}
