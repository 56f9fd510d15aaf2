/// <summary>
/// Data record for one scripted story event: the level prefab and event ID it belongs to, a delay,
/// and flags for playing once, restarting after death and applying instantly on reset. The strings
/// default to empty, and the constructor takes instantApplyOnReset before restartEventOnDeath,
/// which is the reverse of the field order.
/// </summary>
public class DStoryScripting {
	public string levelPrefabName = string.Empty;
	public string eventID = string.Empty;
	public float eventDelay;
	public bool playOnce;
	public bool restartEventOnDeath;
	public bool instantApplyOnReset;

	public DStoryScripting() {
		
	}

	public DStoryScripting(string levelPrefabName, string eventID, float eventDelay, bool playOnce, bool instantApplyOnReset, bool restartEventOnDeath) {
		this.levelPrefabName = levelPrefabName;
		this.eventID = eventID;
		this.eventDelay = eventDelay;
		this.playOnce = playOnce;
		this.instantApplyOnReset = instantApplyOnReset;
		this.restartEventOnDeath = restartEventOnDeath;
	}
}
