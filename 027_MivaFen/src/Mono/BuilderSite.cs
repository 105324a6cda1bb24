/*
 * Converts between bytes and characters through two parallel tables: the character at index i of
 * handlerSet pairs with the byte at pathID[i]. Encoding looks a character up in handlerSet and
 * emits the paired byte. Decoding looks a byte up in pathID and returns the paired character. Both
 * directions fall back to the raw value when no pair exists. Subclasses fill both tables in their
 * constructors, before any method here is called.
 */
using System;



using MivaFen.Core.Encodings;



namespace MivaFen.Mono
{
	internal class BuilderSite : PdfEncoding
	{

		internal BuilderSite()
		{
			pathID = new byte[256];

		}



		/// <summary>
		/// Set by subclasses; holds the characters paired by index with the bytes in pathID.
		/// </summary>
		protected string handlerSet;



		protected byte[] pathID;



		internal override void OpenIcon(int activeUserData, string generatorHandle)
		{
			// A byte with no entry in pathID leaves the table unchanged; otherwise generatorHandle
			// takes the place of the single character paired with that byte.
			int num = Array.IndexOf(pathID, (byte)(activeUserData));



			if (num != -1)
			{
				string text = handlerSet.Substring(0, num);

				string str = handlerSet.Substring(num + 1);



				handlerSet = text + generatorHandle + str;

			}

		}



		internal override int ToggleAspect(char activeUserData)
		{
			return handlerSet.IndexOf(activeUserData);

		}



		/// <summary>
		/// An unmapped code gives the character with the same value as the code.
		/// </summary>
		internal override char[] ReduceAssistant(int activeUserData)
		{
			int num = Array.IndexOf(pathID, (byte)(activeUserData));



			return new char[1] { num >= 0 ? handlerSet[num] : (char)(byte)(activeUserData) };

		}



		internal override byte[] DisconnectDomain(string activeUserData)
		{
			if (activeUserData == null)
				return null;



			byte[] array = new byte[activeUserData.Length];



			for (int i = 0; i < activeUserData.Length; ++i)
			{
				int num = handlerSet.IndexOf(activeUserData[i]);



				// An unpaired character keeps its own value when it fits in a byte; for example a
				// character with value 233 encodes as 233, while one with value 8364 becomes 32, a
				// space.
				array[i] = num >= 0 ? pathID[num] : activeUserData[i] <= byte.MaxValue ? (byte)(activeUserData[i]) : (byte)32;

			}



			return array;

		}



		internal override int DisconnectDomain(string activeUserData, byte[] generatorHandle, int filterList)
		{
			if (String.IsNullOrEmpty(activeUserData))

				return 0;



			// Converts at most as many characters as the output array holds, and returns that
			// count.
			int num = Math.Min(activeUserData.Length, generatorHandle.Length);



			for (int i = 0; i < num; ++i)
			{
				int num2 = handlerSet.IndexOf(activeUserData[i]);



				generatorHandle[filterList + i] = num2 >= 0 ? pathID[num2] : activeUserData[i] <= byte.MaxValue ? (byte)(activeUserData[i]) : (byte)32;

			}



			return num;

		}



		internal override string OpenXmlFile(byte[] activeUserData, int generatorHandle, int filterList)
		{
			if (activeUserData == null)

				return null;



			char[] array = new char[filterList];



			for (int i = generatorHandle; i < generatorHandle + filterList; ++i)
			{
				// A byte not in pathID decodes as the character with the same value.
				int num = Array.IndexOf(pathID, activeUserData[i]);



				array[i - generatorHandle] = num >= 0 ? handlerSet[num] : (char)(activeUserData[i]);

			}



			return new String(array);

		}



		internal override bool EditXmlFile(string activeUserData)
		{
			if (activeUserData != null)


			{
				// Returns true only if every character has a pair in handlerSet; null input counts
				// as encodable.
				for (int i = 0; i < activeUserData.Length; ++i)

				{
					if (handlerSet.IndexOf(activeUserData[i]) == -1)

						return false;

				}

			}



			return true;

		}

	}

}
