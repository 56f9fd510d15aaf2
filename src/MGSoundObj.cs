/// <summary>
/// One playing sound as handed out by MGSoundManager, so its caller can stop it later.
/// </summary>
public class MGSoundObj
{
    public string fileName;
    public bool isPlaying;

    public MGSoundObj(string fileName)
    {
        this.fileName = fileName;
        isPlaying = true;
    }
}
