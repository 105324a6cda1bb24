/*
 * Wraps a FormHelper that turns password bytes into key bytes and reads out a second byte result.
 * The constructor configures the helper with the flag and both passwords, passing the owner bytes
 * before the user bytes. When the flag is set, it runs ClearVector once on the owner bytes and
 * discards the result. IncreaseDevice joins ClearVector's output with UpdateSelection's.
 */
using System;
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
	class ResourceSite
	{
		FormHelper _stateVector;

		public ResourceSite(bool encryptionEnabled, byte[] userPasswordBytes, byte[] ownerPasswordBytes)
		{
			_stateVector = new FormHelper();
			_stateVector.OrderMenuItem(encryptionEnabled, ownerPasswordBytes, userPasswordBytes);
			if (encryptionEnabled)
			{
				byte[] tempArray = ClearVector(ownerPasswordBytes, 0, ownerPasswordBytes.Length);
			}
		}

		internal byte[] ClearVector(byte[] passwordBytes)
		{
			return ClearVector(passwordBytes, 0, passwordBytes.Length);
		}

		internal byte[] ClearVector(byte[] passwordBytes, int offset, int length)
		{
			// The helper reports the output size for this input length; if it is zero or negative,
			// userKey stays null and FindPane receives null.
			int userKeyLength = _stateVector.CheckVector(length);
			byte[] userKey = null;
			if (userKeyLength > 0)
			{
				userKey = new byte[userKeyLength];
			}
			else
			{
				userKeyLength = 0;
			}
			// The returned code is not checked, so the result is whatever FindPane wrote into
			// userKey.
			int code = _stateVector.FindPane(passwordBytes, offset, length, userKey, 0);
			return userKey;
		}

		internal byte[] UpdateSelection()
		{
			byte[] result = new byte[_stateVector.BuildAspect(0)];
			int length = 0;
			// RebuildSolution may write fewer bytes than BuildAspect(0) predicted; for example, 48
			// allocated and 32 written returns a 32-byte copy.
			length = _stateVector.RebuildSolution(result, 0);
			if (length != result.Length)
			{
				byte[] temp = new byte[length];
				Array.Copy(result, 0, temp, 0, length);
				return temp;
			}
			return result;
		}

		internal byte[] IncreaseDevice(byte[] passwordBytes)
		{
			using (System.IO.MemoryStream result = new System.IO.MemoryStream())
			{
				byte[] userKey = ClearVector(passwordBytes, 0, passwordBytes.Length);
				if (userKey != null && userKey.Length > 0)
				{
					result.Write(userKey, 0, userKey.Length);
				}

				// Any exception in this block is swallowed, so the result then holds only the
				// userKey bytes, or nothing.
				try
				{
					byte[] ownerBytes = UpdateSelection();
					result.Write(ownerBytes, 0, ownerBytes.Length);
				}
				catch
				{
				}

				return result.ToArray();
			}
		}
	}
}
