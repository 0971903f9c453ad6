/*
 * Plays the button, wrong and win clips as one-shots through the AudioSource on the same object,
 * which is fetched in Start, so the play methods need Start to have run.
 */
using UnityEngine;

public class SoundController : YaSingleMono<SoundController>
{
    public AudioClip btnSound;
    public AudioClip wrongSound;
    public AudioClip winSound;
    AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayBtnSound()
    {
        audioSource.PlayOneShot(btnSound);
    }

    public void PlayWrongSound()
    {
        audioSource.PlayOneShot(wrongSound);
    }

    public void PlayWinSound()
    {
        audioSource.PlayOneShot(winSound);
    }
}
