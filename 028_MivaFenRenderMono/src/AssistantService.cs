/*
 * Holds two Double values, set together by the two-argument constructor or left at zero by the
 * empty one, each read and written through its own property.
 */
using System;

namespace MivaFen.Render.Mono
{
	class AssistantService
	{
		Double firstValue;
		Double secondValue;

		internal AssistantService(){}

		internal AssistantService(Double firstValue, Double secondValue)
		{
			this.firstValue = firstValue;
			this.secondValue = secondValue;
		}

		internal Double SplitEmulator{ get{ return firstValue;} set{ firstValue = value;}}

		internal Double RegisterAspect{ get{ return secondValue;} set{ secondValue = value;}}
	}
}
