using UnityEngine;

/// <summary>
/// Plays the menu sounds; AudioListener.volume, set by Global.ApplyVolume, silences them while the
/// audio is off.
/// </summary>
[System.Serializable]
public class SoundMan : MonoBehaviour {
	public static void Play(AudioClip clip) {
		AudioSource.PlayClipAtPoint(clip, Vector3.zero);
	}
}
