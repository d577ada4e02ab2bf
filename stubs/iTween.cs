// Stand-in for iTween: AudioTo fades an object's AudioSource volume over time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    AudioSource source;
    float from, to, duration, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void AudioTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.source = target.transform.audio;
        tween.from = tween.source.volume;
        // Reads only volume and time and fades linearly; real iTween also honours delay and
        // easetype.
        tween.to = Convert.ToSingle(args["volume"]);
        tween.duration = Convert.ToSingle(args["time"]);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        source.volume = from + (to - from) * Math.Min(1, elapsed / duration);
        if (elapsed >= duration) Destroy(this);
    }
}
