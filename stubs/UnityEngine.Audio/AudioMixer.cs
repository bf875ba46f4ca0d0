// Stand-in for Unity's UnityEngine.Audio.AudioMixer and AudioMixerSnapshot: no sound; the mixer keeps the values
// set on its parameters.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			parameters[name] = value;
			return true;
		}

		/// <summary>False, and 0, for a parameter that was never set.</summary>
		public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
	}

	public class AudioMixerSnapshot : Object
	{
		/// <summary>Nothing is heard, so there is nothing to blend.</summary>
		public void TransitionTo(float timeToReach) { }
	}
}
