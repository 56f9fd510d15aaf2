using UnityEngine;

/// <summary>
/// Voice reactions to what the robots get up to: exploding after a fall, self-destructing from
/// too much noise, dancing and being carried. Each plays at most once per game (Init, called when
/// a game starts, re-arms them) and waits while another voice line is playing.
/// </summary>
public class AudioTriggerManager
{
	/// <summary>
	/// One voice reaction, named by its Sound sheet id.
	/// </summary>
	public class AudioTrigger
	{
		public string soundId;

		private bool _played;

		public AudioTrigger(string soundId)
		{
			this.soundId = soundId;
		}

		public void Reset()
		{
			_played = false;
		}

		public void TryPlay()
		{
			if (_played || MGSoundManager.instance == null || MGSoundManager.instance.voicePlaying)
			{
				return;
			}

			_played = true;

			DSound sound = UnitySheetsData.Sound[soundId];
			if (sound == null)
			{
				Debug.Log("audio trigger has no sound: " + soundId);
				return;
			}

			MGSoundManager.instance.PlayVoice(sound, -1, false);
		}
	}

	private static AudioTriggerManager _instance;

	public static AudioTriggerManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AudioTriggerManager();
			}
			return _instance;
		}
	}

	public AudioTrigger explode = new AudioTrigger("DS_trigger_explode");
	public AudioTrigger killSelf = new AudioTrigger("DS_trigger_killSelf");
	public AudioTrigger dancing = new AudioTrigger("DS_trigger_dancing");
	public AudioTrigger carryMe = new AudioTrigger("DS_trigger_carryMe");

	public void Init()
	{
		explode.Reset();
		killSelf.Reset();
		dancing.Reset();
		carryMe.Reset();
	}
}
