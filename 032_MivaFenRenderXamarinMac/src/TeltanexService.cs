/*
 * Declares the virtual blend entry points that DomainService and LineFactory override. Each comes
 * in two forms: one takes a source array with an offset plus a mask array with an offset, the
 * other takes one packed colour plus a mask. Every base body throws NotSupportedException except
 * the packed-colour OpenXmlFile, whose body is empty. A subclass that leaves a method unoverridden
 * therefore fails on the others and silently does nothing on that one.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Holds no fields; all data arrives through method arguments.
	/// </summary>
	internal class TeltanexService
	{
		/// <summary>
		/// Seven-argument form: destination array and start offset, pixel count, source array and
		/// start offset, then mask array and start offset.
		/// </summary>
		internal virtual unsafe void TestDrive(Int32[] dataAvailable, int wrapperEnabled, int timerList, Int32[] syncObjectCollection, int variableCollection, byte[] queryID, int firstReason)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Six-argument form: one packed colour replaces the source array and its offset.
		/// </summary>
		internal virtual unsafe void TestDrive(Int32[] dataAvailable, int wrapperEnabled, int timerList, Int32 syncObjectCollection, byte[] variableCollection, int queryID)
		{
			throw new NotSupportedException();
		}

		internal virtual unsafe void TestDrive(byte[] dataAvailable, int wrapperEnabled, int timerList, byte[] syncObjectCollection, int variableCollection, byte[] queryID, int firstReason)
		{
			throw new NotSupportedException();
		}

		internal virtual unsafe void TestDrive(byte[] dataAvailable, int wrapperEnabled, int timerList, Int32 syncObjectCollection, byte[] variableCollection, int queryID)
		{
			throw new NotSupportedException();
		}

		internal virtual unsafe void InsertForm(byte[] dataAvailable, int wrapperEnabled, int timerList, byte[] syncObjectCollection, int variableCollection, byte[] queryID, int firstReason)
		{
			throw new NotSupportedException();
		}

		internal virtual unsafe void InsertForm(byte[] dataAvailable, int wrapperEnabled, int timerList, Int32 syncObjectCollection, byte[] variableCollection, int queryID)
		{
			throw new NotSupportedException();
		}

		internal virtual unsafe void LoadTextFile(byte[] dataAvailable, int wrapperEnabled, int timerList, byte[] syncObjectCollection, int variableCollection, byte[] queryID, int firstReason)
		{
			throw new NotSupportedException();
		}

		internal virtual unsafe void LoadTextFile(byte[] dataAvailable, Int32 wrapperEnabled, int timerList, Int32 syncObjectCollection, byte[] variableCollection, int queryID)
		{
			throw new NotSupportedException();
		}

		internal virtual unsafe void OpenXmlFile(byte[] dataAvailable, Int32 wrapperEnabled, Int32 timerList, byte[] syncObjectCollection, int variableCollection, byte[] queryID, int firstReason)
		{
			throw new NotSupportedException();
		}
		
		/// <summary>
		/// The empty body means a call through a subclass that does not override it returns without
		/// touching dataAvailable.
		/// </summary>
		internal virtual unsafe void OpenXmlFile(byte[] dataAvailable, Int32 wrapperEnabled, Int32 timerList, Int32 syncObjectCollection, byte[] variableCollection, int queryID)
		{
			
		}
	}
}
