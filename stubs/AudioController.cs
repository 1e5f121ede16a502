// Stand-in for the audio package's AudioController, which no registry serves: it says through
// Debug.Log what it would play or stop.
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public static void Play(string audioID) => Debug.Log("AudioController plays " + audioID);
    public static void PlayMusicPlaylist() => Debug.Log("AudioController plays the music playlist");
    public static void StopMusic() => Debug.Log("AudioController stops the music");
}
