/*
 * Plays each clip on a fresh copy of the audioSource object, then destroys that copy once the clip
 * ends.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
    public GameObject audioSource;
    public void PlaySoundEffect(AudioClip clip, float volume)
    {
        var instance = Instantiate(audioSource);
        instance.GetComponent<AudioSource>().PlayOneShot(clip, volume);

        Destroy(instance, clip.length);
    }
}
