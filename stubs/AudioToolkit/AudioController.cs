// Stands in for Audio Toolkit's AudioController: plays nothing, records what it is asked.
using System.Collections.Generic;

public class AudioController
{
    public static readonly AudioController Instance = new AudioController();
    public static readonly List<string> played = new List<string>();
    public static string currentMusic;
    static readonly Dictionary<string, AudioCategory> categories = new Dictionary<string, AudioCategory>();

    public float musicCrossFadeTime = 1f;

    public static void Play(string audioID) { played.Add(audioID); }

    public static void PlayMusic(string audioID) { currentMusic = audioID; }

    public static void StopMusic(float fadeOut) { currentMusic = null; }

    public static AudioCategory GetCategory(string name)
    {
        AudioCategory category;
        if (!categories.TryGetValue(name, out category)) categories[name] = category = new AudioCategory();
        return category;
    }
}

public class AudioCategory
{
    public float Volume = 1f;
}
