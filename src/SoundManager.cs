/*
 * Holds the game's audio sources, which Host fills by reflection with one AudioSource each, and
 * plays or stops whichever source it is given. The first instance to wake becomes Instance.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioSource bg;
    public AudioSource celebrate;
    public AudioSource notEnoughVC;
    public AudioSource button;
    public AudioSource bonus;
    public AudioSource point;
    public AudioSource levelFinish1;
    public AudioSource levelFinish2;

    public int index;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void PlaySound(AudioSource sound)
    {
        sound.Play();
    }

    public void StopBG(AudioSource sound)
    {
        sound.Stop();
    }
}
