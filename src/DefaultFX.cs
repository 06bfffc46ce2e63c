/*
 * Plays one randomly picked clip from _fxs on this GameObject's AudioSource, stopping any clip
 * still sounding first, and when _affectedByTimeWarp is set, raises the pitch with the game's
 * time-warp factor.
 */
using UnityEngine;

public class DefaultFX : MonoBehaviour 
{
    public AudioClip[] _fxs;
    public bool _affectedByTimeWarp = true;

    private AudioSource _audioSource;
    private int _lastPlayed;

	// Use this for initialization
	void Start () 
    {
        _audioSource = GetComponent<AudioSource>();
	}

    private void ChangePitch()
    {
        if(_affectedByTimeWarp)
            _audioSource.pitch = 1 + (GameManager.TimeWarp.Factor - 1) * 0.2f / 0.9f;
    }

    public void PlayFX() 
    {
        int index = Random.Range(0, _fxs.Length);

        // Don't play more than 1 time in a row the same audio.
        if (_fxs.Length != 1 && index == _lastPlayed)
        {
            // A repeat of the last index moves one step on, wrapping at the end; with 3 clips a
            // repeated 2 becomes 0.
            index = (index + 1) % _fxs.Length;
        }

        if (_audioSource.isPlaying)
        {
            _audioSource.Stop();
        }

        _audioSource.clip = _fxs[index];
        ChangePitch();
        _audioSource.Play();
        _lastPlayed = index;
    }

    public void StopFX()
    {
        _audioSource.Stop();
    }
}
