/*
 * Destroys its GameObject once a non-looping AudioSource stops; looping sources are never removed
 * here.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundCtl : MonoBehaviour {
	public int tableIndex = -1;

	void LateUpdate()
	{
		if (!GetComponent<AudioSource>().loop && !GetComponent<AudioSource>().isPlaying)
		{
			DestroyObject(gameObject);
		}
	}
}
