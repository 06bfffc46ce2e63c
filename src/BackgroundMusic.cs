/*
 * Switches one AudioSource on this GameObject between a gameplay clip and a menu clip. Start
 * caches the source, so the Play methods must not run before it. Each Play method restarts the
 * source only when a different clip is loaded or nothing is playing, so repeated calls leave the
 * current track running.
 */
using UnityEngine;

public class BackgroundMusic : MonoBehaviour {

    public AudioClip _gamePlayAudioClip;
    public AudioClip _menuAudioClip;
    
    private AudioSource _audioSource;

    // Use this for initialization
    void Start()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    public void PlayGameplay()
    {
        if(_audioSource.clip != _gamePlayAudioClip || !_audioSource.isPlaying)
        {
            if(_audioSource.isPlaying)
                _audioSource.Stop();
            _audioSource.volume = 1;
            _audioSource.clip = _gamePlayAudioClip;
            _audioSource.Play();
        }
    }

    public void PlayMenu()
    {
        // Pitch is reset only on the menu path; PlayGameplay keeps whatever pitch the source
        // already has.
        _audioSource.pitch = 1;
        if (_audioSource.clip != _menuAudioClip || !_audioSource.isPlaying)
        {
            if (_audioSource.isPlaying)
                _audioSource.Stop();

            _audioSource.volume = 0.8f;
            _audioSource.clip = _menuAudioClip;
            _audioSource.Play();
        }
    }
}
