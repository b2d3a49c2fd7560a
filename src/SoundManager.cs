using UnityEngine;

public class SoundManager : Singleton<SoundManager> {
    private AudioSource audioSource;

    void Awake() {
        audioSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Plays the clip at Resources path "Sounds/name".
    /// </summary>
    public void PlaySound(string name) {
        audioSource.PlayOneShot(Resources.Load("Sounds/" + name) as AudioClip);
    }
}
