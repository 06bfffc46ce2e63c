/*
 * Plays the clips of _fxs in order on this GameObject's AudioSource, one clip per PlayFX call,
 * stopping any clip still sounding first; Reset starts the sequence again from the first clip.
 */
using UnityEngine;

public class SequenceFX : MonoBehaviour {

    public AudioClip[] _fxs;
    private AudioSource _audioSource;
    private int _willPlay;

    // Use this for initialization
    void Start()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    public void Reset()
    {
        _willPlay = 0;
    }

    public void PlayFX()
    {
        if (_audioSource.isPlaying)
        {
            _audioSource.Stop();
        }

        _audioSource.clip = _fxs[_willPlay];
        _audioSource.Play();
        
        // With 3 clips the index runs 0, 1, 2, 0, ...
        _willPlay = (_willPlay + 1) % _fxs.Length;
    }

    public void StopFX()
    {
        _audioSource.Stop();
    }
}
