/*
 * Base class in which the void operations do nothing and the matrix-returning ones give a default
 * PdfMatrix, so code can hold a PageSettings and call any operation whether or not a native-backed
 * subclass is in place. OptionsList overrides each operation to forward it to native code.
 * ReduceAssistant is the one method here that changes its arguments: it zeroes the last two. Any
 * method a subclass does not override keeps this behaviour.
 */
using System;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
 internal class PageSettings
 {

  internal Object windowInstance;

  internal PageSettings()
  {

  }

  /// <summary>
  /// Public and virtual so that OptionsList can override it to release its handle; here there is
  /// nothing to free.
  /// </summary>
  public virtual void Dispose()
  {

  }

  internal virtual void SelectFunction(double windowInstance,double caption,double previousKeywords,double sessionInstance,double captionCollection,double childName)
  {

  }
  internal virtual void DisconnectAspect(double windowInstance,double caption,double previousKeywords,double sessionInstance,double captionCollection,double childName)
  {

  }
  internal virtual void DisposeSelection(double windowInstance,double caption,double previousKeywords,double sessionInstance)
  {

  }
  internal virtual void SelectComponent(Int32 windowInstance)
  {

  }
  internal virtual void Register(Int32 windowInstance)
  {

  }
  internal virtual void CheckTemplate(Int32 windowInstance)
  {

  }
  internal virtual void InsertPlugin(double windowInstance,double caption,double previousKeywords,double sessionInstance,double captionCollection,double childName)
  {

  }
  /// <summary>
  /// Returns a default-constructed PdfMatrix, whereas OptionsList starts from 1, 0, 0, 1, 0, 0 and
  /// lets native code fill in the values.
  /// </summary>
  internal virtual PdfMatrix PrintLine()
  {
   return new PdfMatrix();
  }
  internal virtual PdfMatrix UncheckDirectory()
  {
   return new PdfMatrix();
  }
  internal virtual void GenerateAction(RegistryInvoker windowInstance,MenuItemManager caption)
  {

  }
  internal virtual void RemoveMethod(StubCollection windowInstance,MenuItemManager caption,Int32 previousKeywords,Int32 sessionInstance)
  {

  }
  internal virtual void ResolveMenu(DirectoryTable windowInstance,double caption)
  {

  }
  internal virtual void ToggleNetwork(MenuItemManager windowInstance,RegistryInvoker caption,Byte previousKeywords,Byte sessionInstance)
  {

  }
  internal virtual void TestTeltanex(Int32 windowInstance,Int32 caption,Int32 previousKeywords,Int32 sessionInstance)
  {

  }
  internal virtual void CopyComponent(ActivityOptions windowInstance)
  {

  }
  /// <summary>
  /// Only the last two ref arguments are reset to 0; the first two come back as the caller passed
  /// them, so callers always get defined extents.
  /// </summary>
  internal virtual void ReduceAssistant(ref Int32 windowInstance,ref Int32 caption, ref Int32 previousKeywords, ref Int32 sessionInstance)
  {
   previousKeywords=0;
   sessionInstance=0;
  }
  internal virtual void RebuildNetwork(ActivityOptions windowInstance,Int32 caption,Int32 previousKeywords)
  {

  }
  /// <summary>
  /// Several operations come in Byte-array and IntPtr overloads, taking a managed buffer or
  /// unmanaged memory; both forms do nothing here.
  /// </summary>
  internal virtual void SearchVector(Byte[] windowInstance,UInt32 caption,UInt32 previousKeywords,Int32 sessionInstance,double captionCollection)
  {

  }
  internal virtual void SearchVector(IntPtr windowInstance, UInt32 caption, UInt32 previousKeywords, Int32 sessionInstance,double captionCollection)
  {

  }
  internal virtual void FindRegistry(Byte[] windowInstance,UInt32 caption,UInt32 previousKeywords,Int32 sessionInstance,double captionCollection)
  {

  }
  internal virtual void FindRegistry(IntPtr windowInstance,UInt32 caption,UInt32 previousKeywords,Int32 sessionInstance,double captionCollection)
  {

  }
  internal virtual void ToggleMethod(IntPtr windowInstance,UInt32 caption,UInt32 previousKeywords,Int32 sessionInstance,double captionCollection)
  {

  }
  internal virtual void UnregisterWindow(Byte[] windowInstance,UInt32 caption,UInt32 previousKeywords,Int32 sessionInstance,double captionCollection)
  {

  }
  internal virtual void UnregisterWindow(IntPtr windowInstance,UInt32 caption,UInt32 previousKeywords,Int32 sessionInstance,double captionCollection)
  {

  }
  internal virtual void UpdateAddin(Byte[] windowInstance,UInt32 caption,UInt32 previousKeywords,Int32 sessionInstance,Byte[] captionCollection,UInt32 childName,double lineInstance)
  {

  }
  internal virtual void UpdateAddin(IntPtr windowInstance,UInt32 caption,UInt32 previousKeywords,Int32 sessionInstance,Byte[] captionCollection,UInt32 childName,double lineInstance)
  {

  }
  internal virtual void FindMenu(Byte[] windowInstance,UInt32 caption,UInt32 previousKeywords,Int32 sessionInstance,Byte[] captionCollection,double childName)
  {

  }
  internal virtual void FindMenu(IntPtr windowInstance,UInt32 caption,UInt32 previousKeywords,Int32 sessionInstance,Byte[] captionCollection,double childName)
  {

  }
  /// <summary>
  /// The ViewType arguments are received as objects here; OptionsList packs them into integers
  /// before its native call.
  /// </summary>
  internal virtual void IncreaseDockingPane(double windowInstance, double caption, double previousKeywords, double sessionInstance, ViewType captionCollection, ViewType childName, Boolean lineInstance)
  {

  }
  internal virtual void CloneToolbar(ActivityOptions windowInstance,double caption)
  {

  }
 }
}
