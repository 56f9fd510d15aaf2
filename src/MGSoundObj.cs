/// <summary>
/// One playing sound as handed out by MGSoundManager, so its caller can stop it later.
/// </summary>
public class MGSoundObj
{
    public string fileName;
    public float pitch;
    public bool isPlaying;

    public MGSoundObj(string fileName, float pitch)
    {
        this.fileName = fileName;
        this.pitch = pitch;
        isPlaying = true;
    }
}
