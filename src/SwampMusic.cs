/*
 * Plays one gameplay clip on this GameObject's AudioSource, restarting it only when a different
 * clip is loaded or nothing is playing, so repeated PlayGameplay calls leave the track running;
 * volume and pitch are left unchanged.
 */
using UnityEngine;

public class SwampMusic : MonoBehaviour
{
    public AudioClip _gamePlayAudioClip;

    private AudioSource _audioSource;

    // Use this for initialization
    void Start()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    public void PlayGameplay()
    {
        if (_audioSource.clip != _gamePlayAudioClip || !_audioSource.isPlaying)
        {
            if (_audioSource.isPlaying)
                _audioSource.Stop();
            _audioSource.clip = _gamePlayAudioClip;
            _audioSource.Play();
        }
    }
}
