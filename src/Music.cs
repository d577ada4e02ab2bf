using UnityEngine;

/// <summary>
/// The shop's music: Play plays the AudioSource on the same object.
/// </summary>
[System.Serializable]
public class Music : MonoBehaviour
{
    public virtual void Play()
    {
        audio.Play();
    }
}
