using UnityEngine;

/// <summary>
/// Plays sounds by name from Resources/Sounds on one AudioSource.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    private AudioSource m_Source;

    public void PlaySound(string name)
    {
        if (m_Source == null)
        {
            m_Source = new GameObject("AudioManager").AddComponent<AudioSource>();
        }
        AudioClip clip = Resources.Load<AudioClip>("Sounds/" + name);
        if (clip != null)
        {
            m_Source.PlayOneShot(clip);
        }
    }
}
