using UnityEngine;

/// <summary>
/// Plays sound cues, voice lines and music. No sound device is reachable, so each sound is written
/// to the log instead of heard; voice lines still take their time, so voicePlaying holds for the
/// line's length, and they show their subtitles when subtitles are on.
/// </summary>
public class MGSoundManager
{
    private static MGSoundManager _instance;

    public static MGSoundManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MGSoundManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Length of a voice line that has no subtitle row to give its duration.
    /// </summary>
    private const float _defaultVoiceDuration = 3f;

    private string _currentVoice = string.Empty;
    private float _voiceEndTime = 0f;
    private bool _voicePaused = false;
    private float _pausedVoiceRemaining = 0f;
    private string _currentMusic = string.Empty;

    /// <summary>
    /// True from the start of a voice line until its length has passed in real time; a paused line
    /// still counts as playing.
    /// </summary>
    public bool voicePlaying
    {
        get
        {
            if (_voicePaused)
            {
                return true;
            }
            return Time.unscaledTime < _voiceEndTime;
        }
    }

    /// <summary>
    /// Plays one of the cue's files, picked as the cue picks it. Cues flagged stopIfVoicePlaying stay
    /// silent while a voice line runs, and return null like a missing cue.
    /// </summary>
    public MGSoundObj playSoundByName(DSound sound, int voice = -1, float pitch = 1f)
    {
        if (sound == null)
        {
            Debug.LogWarning("Sound: missing cue");
            return null;
        }

        if (sound.stopIfVoicePlaying && voicePlaying)
        {
            return null;
        }

        string file = sound.GetRandomSound();
        if (string.IsNullOrEmpty(file))
        {
            return null;
        }

        Debug.Log("Sound: " + file);
        return new MGSoundObj(file);
    }

    public void stopSound(MGSoundObj soundObj)
    {
        if (soundObj != null && soundObj.isPlaying)
        {
            soundObj.isPlaying = false;
            Debug.Log("Sound stopped: " + soundObj.fileName);
        }
    }

    public void stopSoundByName(string fileName)
    {
        Debug.Log("Sound stopped: " + fileName);
    }

    public void PlayVoice(string soundId, int fileIndex = -1, bool force = false)
    {
        DSound sound = UnitySheetsData.Sound[soundId];
        if (sound == null)
        {
            Debug.LogWarning("Voice: no cue named " + soundId);
            return;
        }
        PlayVoice(sound, fileIndex, force);
    }

    /// <summary>
    /// Plays the file at fileIndex, or a file picked by the cue when the index is -1 or out of
    /// range. A running line is not interrupted unless force is set.
    /// </summary>
    public void PlayVoice(DSound sound, int fileIndex = -1, bool force = false)
    {
        if (sound == null)
        {
            Debug.LogWarning("Voice: missing cue");
            return;
        }

        if (voicePlaying && !force)
        {
            return;
        }

        string file = fileIndex >= 0 && fileIndex < sound.files.Length ? sound.GetSoundAtIndex(fileIndex) : sound.GetRandomSound();
        if (string.IsNullOrEmpty(file))
        {
            return;
        }

        // The subtitle row is named after the file, or else after the cue.
        string subtitleId = DSubtitles.GetSubtitles(file) != null ? file : sound.id;
        DSubtitles subtitles = DSubtitles.GetSubtitles(subtitleId);

        _currentVoice = file;
        _voicePaused = false;
        _voiceEndTime = Time.unscaledTime + (subtitles != null && subtitles.duration > 0f ? subtitles.duration : _defaultVoiceDuration);
        Debug.Log("Voice: " + file);

        if (GE_Settings.subtitlesEnabled)
        {
            DSubtitles.ShowSubtitles(subtitleId);
        }
    }

    public void PauseVoice()
    {
        if (!_voicePaused && voicePlaying)
        {
            _pausedVoiceRemaining = _voiceEndTime - Time.unscaledTime;
            _voicePaused = true;
            Debug.Log("Voice paused: " + _currentVoice);
        }
    }

    public void UnPauseVoice()
    {
        if (_voicePaused)
        {
            _voicePaused = false;
            _voiceEndTime = Time.unscaledTime + _pausedVoiceRemaining;
            Debug.Log("Voice resumed: " + _currentVoice);
        }
    }

    public void StopVoice()
    {
        if (voicePlaying)
        {
            Debug.Log("Voice stopped: " + _currentVoice);
        }
        _voicePaused = false;
        _voiceEndTime = 0f;
    }

    /// <summary>
    /// Starts the named music track unless it is already the one playing.
    /// </summary>
    public void setMusic(string trackName, bool loop)
    {
        if (trackName == _currentMusic)
        {
            return;
        }
        _currentMusic = trackName;
        Debug.Log("Music: " + trackName + (loop ? " (loop)" : ""));
    }
}
