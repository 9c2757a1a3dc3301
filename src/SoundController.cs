/*
 * Plays randomised sound effects. Each Random method picks a random clip and pitch from its array
 * and is throttled by wall-clock epoch milliseconds to at most one play per 150 ms per category.
 * Squeaks and pops share GameAudio, so a new one replaces whichever is playing there. Level
 * jingles play on LevelAudio at default pitch and volume.
 */
using System;
using UnityEngine;
using UnixTime = Util.UnixTime;

public class SoundController : MonoBehaviour {
    public AudioSource GameAudio, ScribbleAudio, LevelAudio;
    public AudioClip[] ScribbleClips, SqueekSounds, PopSounds;
    public AudioClip LevelStartClip, LevelLostClip, LevelWonClip;

    private AudioClip _sound;
    private long _scribbleTimestamp, _squeekTimestamp, _popTimestamp;

    public void PlayRandomScribble() {
        long now = UnixTime.ToEpochMs(DateTime.UtcNow);
        
        // Timestamps start at 0, so the first call always plays.
        if (now - _scribbleTimestamp > 150) {
            PlaySounds(ScribbleAudio, ScribbleClips, 0.8f, 1.2f, 0.8f);
            _scribbleTimestamp = now;
        }
    }

    public void PlayRandomSqueek() {
        long now = UnixTime.ToEpochMs(DateTime.UtcNow);
        
        if (now - _squeekTimestamp > 150) {
            PlaySounds(GameAudio, SqueekSounds, 0.8f, 1.2f, 0.6f);
            _squeekTimestamp = now;
        }
    }

    public void PlayRandomPop() {
        long now = UnixTime.ToEpochMs(DateTime.UtcNow);
        
        if (now - _popTimestamp > 150) {
            // Pops use a pitch between 1.0 and 2.0 and the default full volume.
            PlaySounds(GameAudio, PopSounds, 1.0f, 2.0f);
            _popTimestamp = now;
        }
    }

    private void PlaySounds(AudioSource source, AudioClip[] clips, float minPitch = 0.8f, float maxPitch = 1.6f, float volume = 1.0f) {
        // The integer Range excludes its upper bound, so the index runs from 0 to Length-1.
        int soundIndex = UnityEngine.Random.Range(0, clips.Length);
        float pitch = UnityEngine.Random.Range(minPitch, maxPitch);
        _sound = clips[soundIndex];
        Play(source, _sound, pitch, volume);
    }

    /// <summary>
    /// Every call overwrites clip, pitch, volume and loop on the given source before restarting it.
    /// </summary>
    private void Play(AudioSource source, AudioClip clip, float pitch = 1.0f, float volume = 1.0f, bool loop = false) {
        source.clip = clip;
        source.pitch = pitch;
        source.volume = volume;
        source.loop = loop;
        source.Play();
    }

    public void PlayLevelStart() {
        Play(LevelAudio, LevelStartClip);
    }

    public void PlayLevelWon() {
        Play(LevelAudio, LevelWonClip);
    }

    public void PlayLevelLost() {
        Play(LevelAudio, LevelLostClip);
    }
}
