/*
 * Adds two extension methods on Type that forward to GetConstructor and GetMethod with exact
 * parameter types. Both return null when no public match exists.
 */
using System;
using System.Reflection;

namespace MivaFen.Inspector
{
	internal static class NodeEditorContextEditor
	{
		#region Static

		#region Base methods

		internal static ConstructorInfo OrderPartition(this Type lineAvailable, params Type[] managerInitialized)
		{
			return lineAvailable.GetConstructor(managerInitialized);
		}

		internal static MethodInfo NavigateXmlFile(this Type lineAvailable, string managerInitialized, params Type[] activeMessage)
		{
			return lineAvailable.GetMethod(managerInitialized, activeMessage);
		}
		#endregion
		#endregion
	}
}
