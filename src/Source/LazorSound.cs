/*
 * Plays the single achievement sound through an audio source added to the system part's
 * GameObject.
 */
using UnityEngine;

namespace Brametro
{
	enum SoundType
	{
		ACHIEVEMENT
	}

	class LazorSound
	{
		AudioSource	source;
		AudioClip	clip;

		public LazorSound(LazorSystem system)
		{
			source	= system.gameObject.AddComponent<AudioSource>();
			clip	= GameDatabase.Instance.GetAudioClip("Brametro/Sounds/achievement");
		}

		public void Play(SoundType t)
		{
			// Every call plays the same clip; there is only one sound type.
			source.PlayOneShot(clip);
		}
	}
}
