using System.Collections;
using UnityEngine;

/// <summary>
/// Cutscene between rooms, shown as a connected command prompt: the row of the Cutscene sheet named
/// by customInputVal types out its body under its title while its voice line plays. When the row's duration has
/// passed, or on a skip, play goes on through GE_Engine.OnCutsceneFinished, as after an email.
/// </summary>
public class UI_Screen_CommandPrompt_Connected : UI_Screen_DeathSquared_Base
{
    private MGTextField _promptField;
    private MGUIObject _caret;

    private string _voiceId;
    private float _duration;
    private float _screenTime;
    private float _blinkTimer;
    private bool _finished;

    /// <summary>
    /// Seconds before the text starts typing and the voice line starts.
    /// </summary>
    private const float _startDelay = 1f;
    private const float _blinkLength = 0.4f;

    public override void init()
    {
        base.init();
        // Like the email, this screen ends by handing over to the HUD, with no outro.
        _useScreenOutro = false;
    }

    protected override void createScreenArrangement()
    {
        useLivingHold = false;
        var cutscene = UnitySheetsData.Cutscene[customInputVal];
        // The title and body columns name Copy rows.
        screenName = UnitySheetsData.Copy[cutscene.title].GetCopy();
        base.createScreenArrangement();
        _screenTime = 0f;
        _blinkTimer = 0f;
        _finished = false;

        _voiceId = cutscene.soundId;
        _duration = cutscene.duration;
        string body = UnitySheetsData.Copy[cutscene.body].GetCopy();

        UI_MenuSystem.ButtonPrompts.HideButtonPrompts();

        MGUIObject cover = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        cover.setColor(DSColors.UIDarkestGrey);
        // Scaled far beyond the screen so it hides everything placed behind it.
        cover.s = 1E+06f;
        cover.z = 1000f;

        createTitle(DSColors.UILightGrey, DSColors.UIMediumGrey, true);

        _promptField = createText("> " + body, DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.top, DSColors.UILightGrey, DTranslation.GetMediumFont(), 90f);
        _promptField.setLineSpacing(15f);
        _promptField.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
        _promptField.y = _screenTitleBar.y - MGUIScreenBase.GetScaled(130f);

        _caret = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        _caret.setColor(DSColors.UIYellow);
        _caret.sx = 15;
        _caret.sy = 50;
        _caret.sz = 1;
        _caret.y = _promptField.y - _caret.h2;
        _caret.z = -1;

        StartCoroutine(TypeRoutine(_promptField, "> " + body, _startDelay));
    }

    /// <summary>
    /// Types the text one character a frame after the delay; the voice line starts with it.
    /// </summary>
    private IEnumerator TypeRoutine(MGTextField field, string str, float delay)
    {
        field.setString(string.Empty);
        yield return new WaitForSeconds(delay);

        if (!string.IsNullOrEmpty(_voiceId))
        {
            MGSoundManager.instance.PlayVoice(_voiceId, -1, true);
        }

        for (int length = 1; length <= str.Length; length++)
        {
            field.setString(str.Substring(0, length));
            yield return 0;
        }
    }

    public override void Update()
    {
        base.Update();

        if (_finished)
        {
            return;
        }

        // The caret blinks and follows the end of the typed text.
        _blinkTimer += MGTime.deltaTimeUI;
        if (_blinkTimer > _blinkLength)
        {
            _blinkTimer = 0;
            _caret.gameObject.SetActive(!_caret.gameObject.activeSelf);
        }
        _caret.x = _promptField.x + _promptField.rendererWidth + MGUIScreenBase.GetScaled(20f) + _caret.w2;

        _screenTime += MGTime.deltaTime;
        if (_screenTime >= _duration)
        {
            Finish();
        }
    }

    protected override void handleX(int userId = -1)
    {
        Skip();
    }

    protected override void handleCircle()
    {
        Skip();
    }

    /// <summary>
    /// Ends the cutscene straight away and cuts the voice line off.
    /// </summary>
    private void Skip()
    {
        if (_finished)
        {
            return;
        }
        MGSoundManager.instance.StopVoice();
        Finish();
    }

    private void Finish()
    {
        _finished = true;
        StopAllCoroutines();
        GE_Engine.instance.OnCutsceneFinished();
    }
}
