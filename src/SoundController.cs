/*
 * Plays named one-shot clips through one AudioSource, and Awake publishes the instance through the
 * static Instance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SoundController : MonoBehaviour
{
	public static SoundController Instance;

	public AudioSource source;
	public List<AudioClip> clips;

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Plays the clip of that name.
	/// </summary>
	public void Play(string clipName)
	{
		source.PlayOneShot(clips.FirstOrDefault(t => t.name == clipName));
	}
}
