/*
 * Keeps one sound player that survives scene loads and plays named effects through its first
 * AudioSource; the SoundsEnabled setter mutes or unmutes the second. A name lookup takes the first
 * matching entry in the serialized list.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour {

    [Serializable]
    struct Sound
    {
        public string Name;
        public AudioClip Audio;
    }

    [SerializeField]
    Sound[] m_PlayableSounds;

    AudioSource m_AudioSource;
    AudioSource m_BGSource;

    static SoundManager m_Instance;

    bool m_SoundsEnabled = true;

    void Awake()
    {
        // A later duplicate destroys itself, so the first instance remains the shared one.
        if (m_Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        m_Instance = this;

        // This needs at least two AudioSource components: index 0 plays effects and index 1 is the
        // one that gets muted.
        m_AudioSource = GetComponents<AudioSource>()[0];
        m_BGSource = GetComponents<AudioSource>()[1];
    }

    public bool PlaySound(string Name)
    {
        if (!m_SoundsEnabled)
            return false;

        Sound toPlay = new Sound();

        for (int i = 0; i < m_PlayableSounds.Length; i++)
        {
            if (m_PlayableSounds[i].Name == Name)
            {
                toPlay = m_PlayableSounds[i];
                break;
            }
        }

        // If no name matches, the default struct has a null name, so this returns false.
        if (string.IsNullOrEmpty(toPlay.Name))
            return false;

        PlaySound(toPlay.Audio);

        return true;
    }

    public void PlaySound(AudioClip Clip)
    {
        if (!m_SoundsEnabled) return;

        m_AudioSource.PlayOneShot(Clip);
    }

    public bool SoundsEnabled { get { return m_SoundsEnabled; } set { m_SoundsEnabled = value; m_BGSource.mute = !value; } }
    public static SoundManager Instance { get { return m_Instance; } }
}
