// Stand-in for the MusicManager plug-in: no sound device here; it keeps what it is told
// (the clip or name playing, volume, loop, paused) and logs each change.
using UnityEngine;

public class MusicManager : MonoBehaviour {
    private static string FMusic;
    private static bool FPlaying;
    private static bool FPaused;

    public static bool isPlaying() {
        return FPlaying && !FPaused;
    }
    public static void play(string name, float fadeOut, float fadeIn) {
        FMusic = name;
        FPlaying = true;
        FPaused = false;
        Debug.Log("MusicManager: play " + name);
    }
    public static void play(AudioClip clip, float fadeOut, float fadeIn) {
        play(clip == null ? null : clip.name, fadeOut, fadeIn);
    }
    public static void stop(float fadeOut) {
        FPlaying = false;
        Debug.Log("MusicManager: stop " + FMusic);
    }
    public static void pause() {
        FPaused = true;
        Debug.Log("MusicManager: pause " + FMusic);
    }
    public static void unpause() {
        FPaused = false;
        Debug.Log("MusicManager: unpause " + FMusic);
    }
    public static void setLoop(bool loop) {
        Debug.Log("MusicManager: loop " + loop);
    }
    public static void setVolume(float volume, float fadeTime) {
        Debug.Log("MusicManager: volume " + volume);
    }
}
