using UnityEngine;

/// <summary>
/// Plays the short interface and game sounds once on this object's AudioSource; the global
/// AudioListener volume mutes them.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public enum ChooseSound
    {
        Click,
        Lose
    }

    [SerializeField]
    private AudioClip ClickSound;
    [SerializeField]
    private AudioClip LoseSound;

    private AudioSource _AudioSource;

    private void Awake()
    {
        _AudioSource = GetComponent<AudioSource>();
    }

    public void PlaySound(ChooseSound sound)
    {
        switch (sound)
        {
            case ChooseSound.Click:
                _AudioSource.PlayOneShot(ClickSound);
                break;
            case ChooseSound.Lose:
                _AudioSource.PlayOneShot(LoseSound);
                break;
        }
    }
}
