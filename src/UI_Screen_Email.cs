using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_Screen_Email : UI_Screen_DeathSquared_Base
{
    private MGUIObject smallMail;
    private MGUIObject _headingBar;
    private MGUIObject _whiteBar;
    private MGUIObject underscoreBar;
    private MGTextField _heading;
    private MGTextField senderField;
    private MGTextField dateField;
    private MGTextField senderTitle;
    private MGTextField dateTitle;
    private MGTextField bodyField;
    private MGTextField msgPriority;
    private MGTextField msgLvl;
    private MGUIObject msgUnderscore;
    private MGUIObject logoSprite;
    private List<MGUIObject> greyBars;

    private DEmail email;

    private float screenTime;

    private bool doingOutro;

    public override void init()
    {
        base.init();
        // Turns off the base class's screen outro, because this screen runs its own erase outro in
        // Update.
        _useScreenOutro = false;
    }

    protected override void createScreenArrangement()
    {
        screenName = UnitySheetsData.Copy.txt_ui_messageReceived.GetCopy();
        base.createScreenArrangement();
        screenTime = 0f;
        doingOutro = false;
        // `customInputVal` selects which email entry this screen shows.
        email = UnitySheetsData.Email[customInputVal];
        UI_MenuSystem.ButtonPrompts.HideButtonPrompts();
        MGUIObject emailIcon = createSprite("gEmail");
        emailIcon.s = 2f;
        MGTextField receivedText = createText(UnitySheetsData.Copy.txt_ui_messageReceived.GetCopy(), DSAssets.FS_H3, MGTextField.hAlign.center, MGTextField.vAlign.center, DSColors.UIMediumGrey, DTranslation.GetMediumFont());
        // Places the "message received" caption below the large icon. Together they form the
        // intro: the icon grows at 1 s, then the icon and text clear at 4 s, before the main
        // layout appears.
        receivedText.ly = emailIcon.ly - emailIcon.h2 - MGUIScreenBase.GetScaled(75f);
        GrowBar(emailIcon, 1f, 0.01f);
        ShrinkBar(emailIcon, 4f, 0.01f);
        FillTextField(receivedText, receivedText.currentString, 1f);
        EmptyTextField(receivedText, 4f);
        createTitle(DSColors.UIRed, DSColors.UIMediumGrey, false);
        smallMail = createSprite("gEmailSmall");
        smallMail.s = 1.5f;
        smallMail.lx = _screenTitle.lx - _screenTitle.w2 - smallMail.w;
        smallMail.ly = _screenTitle.ly;
        MGUIObject cover = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        cover.setColor(DSColors.UIBackgroundGrey);
        // Scaled far beyond the screen so it hides everything placed behind it.
        cover.s = 1E+06f;
        cover.z = 1000f;
        _heading = createText(UnitySheetsData.Copy[email.subject].GetCopy(), DSAssets.FS_H2, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, DTranslation.GetMediumFont());
        _heading.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
        _heading.y = _screenTitleBar.y - MGUIScreenBase.GetScaled(130f);
        // Sets the full "SUBJECT:" string before measuring, so the white bar below is sized to the
        // final heading width.
        _heading.setString("SUBJECT: " + UnitySheetsData.Copy[email.subject].GetCopy());
        _whiteBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        _whiteBar.setColor(DSColors.UIBackgroundGrey);
        _whiteBar.sy = 65f;
        _whiteBar.sz = 1f;
        _whiteBar.x = _heading.x + _heading.w + _whiteBar.w2 + MGUIScreenBase.GetScaled(11f);
        _whiteBar.y = _heading.y + MGUIScreenBase.GetScaled(2f);
        _whiteBar.z = 370f;
        // Bar width is the rendered heading width plus a margin. The bar is left-aligned to the
        // heading on the next line.
        _whiteBar.sx = _heading.rendererWidth + MGUIScreenBase.GetScaled(60f);
        _whiteBar.lx = _heading.lx + _whiteBar.w2;
        _whiteBar.transform.localScale = new Vector3(_whiteBar.sx, _whiteBar.sy, _whiteBar.sz);
        _headingBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        _headingBar.setColor(DSColors.UIMediumGrey);
        _headingBar.sy = 65f;
        _headingBar.sz = 1f;
        _headingBar.y = _heading.y + MGUIScreenBase.GetScaled(2f);
        _headingBar.z = 390f;
        float leftEdge = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
        // The width comes from the magnitude of the left edge, and the bar is then placed at x =
        // 0.
        float headingBarScale = MGUIScreenBase.geoSquareScale * (0f - leftEdge);
        _headingBar.transform.localPosition = new Vector3(0f, _headingBar.y, _headingBar.z);
        _headingBar.transform.localScale = new Vector3(headingBarScale, _headingBar.sy, _headingBar.sz);
        senderTitle = createText("// Sender", DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium);
        senderTitle.lx = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
        senderTitle.ly = _heading.ly - MGUIScreenBase.GetScaled(150f);
        senderField = createText(email.sender, DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkestGrey, DTranslation.GetMediumFont());
        senderField.lx = senderTitle.lx + senderTitle.rendererWidth + MGUIScreenBase.GetScaled(20f);
        senderField.ly = senderTitle.ly;
        dateTitle = createText("// Date", DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium);
        dateTitle.lx = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
        dateTitle.ly = senderField.ly - MGUIScreenBase.GetScaled(70f);
        dateField = createText(email.date, DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkestGrey, DSAssets.FontLink.BlenderMedium);
        dateField.lx = senderField.lx;
        dateField.ly = senderField.ly - MGUIScreenBase.GetScaled(70f);
        System.DateTime time = System.DateTime.Now;
        // Keeps today's month and day but forces the year to 2066. DateTime.AddYears turns 29
        // February into 28 February, because 2066 is not a leap year.
        time = time.AddYears(2066 - time.Year);
        bodyField = createText("<BODY>", DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.bottom, DSColors.UIMediumGrey, DTranslation.GetMediumFont(), 90f);
        bodyField.setLineSpacing(15f);
        bodyField.lx = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
        bodyField.ly = dateField.ly - MGUIScreenBase.GetScaled(100f);
        underscoreBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        underscoreBar.setColor(DSColors.UIMediumGrey);
        underscoreBar.sx = MGUIScreenBase.GetScaled(180f);
        underscoreBar.sy = 7f;
        underscoreBar.sz = 1f;
        underscoreBar.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + underscoreBar.w2;
        underscoreBar.y = MGUIScreenBase.bottomBorder + MGUIScreenBase.GetScaled(100f);
        underscoreBar.z = 995f;
        float rightColumnX = MGUIScreenBase.rightBorder - MGUIScreenBase.GetScaled(600f);
        msgPriority = createText("MESSAGE PRIORITY", DSAssets.FS_H6, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium);
        msgPriority.lx = rightColumnX;
        msgPriority.ly = senderField.ly;
        msgUnderscore = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        msgUnderscore.setColor(DSColors.UIMediumGrey);
        msgUnderscore.sx = MGUIScreenBase.GetScaled(225f);
        msgUnderscore.sy = 1f;
        msgUnderscore.sz = 1f;
        msgUnderscore.ly = msgPriority.ly - MGUIScreenBase.GetScaled(20f);
        msgUnderscore.lx = rightColumnX + msgUnderscore.w2;
        msgLvl = createText("LEVEL 4: HIGH", DSAssets.FS_H6, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium);
        msgLvl.lx = rightColumnX;
        msgLvl.ly = msgUnderscore.ly - MGUIScreenBase.GetScaled(20f);
        msgLvl.lz = -12f;
        float barY = msgLvl.y;
        greyBars = new List<MGUIObject>();
        // Seven bars, stepped downward from the priority level line.
        for (int i = 0; i < 7; i++)
        {
            MGUIObject greyBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
            greyBar.setColor(DSColors.UILightGrey);
            greyBar.sx = MGUIScreenBase.GetScaled(225f);
            greyBar.sy = 25f;
            greyBar.sz = 1f;
            greyBar.ly = barY;
            greyBar.lx = rightColumnX + msgUnderscore.w2;
            greyBars.Add(greyBar);
            barY -= MGUIScreenBase.GetScaled(40f);
        }
        // These background-coloured squares, drawn at z = -1, cut gaps into selected grey bars
        // (rows 0, 1, 2, 4 and 6). The cover code indexes `greyBars` directly, so the loop must
        // create at least seven bars.
        cover = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        cover.setColor(DSColors.UIBackgroundGrey);
        cover.sx = MGUIScreenBase.GetScaled(150f);
        cover.sy = 30f;
        cover.sz = 1f;
        cover.z = -1f;
        cover.ly = greyBars[0].ly;
        cover.lx = rightColumnX + cover.w2;
        cover = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        cover.setColor(DSColors.UIBackgroundGrey);
        cover.sx = MGUIScreenBase.GetScaled(15f);
        cover.sy = 30f;
        cover.sz = 1f;
        cover.z = -1f;
        cover.ly = greyBars[1].ly;
        cover.lx = rightColumnX + MGUIScreenBase.GetScaled(50f);
        cover = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        cover.setColor(DSColors.UIBackgroundGrey);
        cover.sx = MGUIScreenBase.GetScaled(20f);
        cover.sy = 30f;
        cover.sz = 1f;
        cover.z = -1f;
        cover.ly = greyBars[2].ly;
        cover.lx = rightColumnX + MGUIScreenBase.GetScaled(175f);
        cover = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        cover.setColor(DSColors.UIBackgroundGrey);
        cover.sx = MGUIScreenBase.GetScaled(10f);
        cover.sy = 30f;
        cover.sz = 1f;
        cover.z = -1f;
        cover.ly = greyBars[4].ly;
        cover.lx = rightColumnX + MGUIScreenBase.GetScaled(75f);
        cover = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        cover.setColor(DSColors.UIBackgroundGrey);
        cover.sx = MGUIScreenBase.GetScaled(100f);
        cover.sy = 30f;
        cover.sz = 1f;
        cover.z = -1f;
        cover.ly = greyBars[6].ly;
        cover.lx = rightColumnX + MGUIScreenBase.GetScaled(200f);
        logoSprite = createSprite<MGUIObject>("gOCLogo");
        logoSprite.s = 0.39f;
        logoSprite.x = MGUIScreenBase.rightBorder + leftEdge * 0.5f;
        logoSprite.y = _screenTitle.y + _screenTitle.h2 - logoSprite.h2;
        logoSprite.z = _headingBar.z;
        // Staggered reveal: bars and title at 2.5 s, headings and priority panel at 3.5 s, sender
        // and date values at 4.5 s, and the body at 5.5 s.
        GrowBar(logoSprite, 2.5f);
        GrowBar(smallMail, 2.5f);
        FillTextField(_screenTitle, _screenTitle.currentString, 2.5f);
        GrowBar(_screenTitleBar, 2.5f);
        FillTextField(_heading, "SUBJECT: " + UnitySheetsData.Copy[email.subject].GetCopy(), 3.5f);
        GrowBar(_headingBar, 2.5f);
        FillTextField(dateTitle, "// Date", 3.5f);
        // The date shown is the adjusted `time` in the current culture's short date format, not
        // `email.date`.
        FillTextField(dateField, time.ToShortDateString(), 4.5f);
        FillTextField(senderTitle, "// Sender", 3.5f);
        // The sender field was laid out from the raw `email.sender` key but types out its
        // localized copy, so alignment uses the key's width.
        FillTextField(senderField, UnitySheetsData.Copy[email.sender].GetCopy(), 4.5f);
        FillTextField(bodyField, UnitySheetsData.Copy[email.body].GetCopy(), 5.5f);
        GrowBar(underscoreBar, 2.5f);
        FillTextField(msgPriority, msgPriority.currentString, 3.5f);
        GrowBar(msgUnderscore, 3.5f);
        FillTextField(msgLvl, "LEVEL 4: HIGH", 3.5f);
        foreach (MGUIObject greyBar in greyBars)
        {
            GrowBar(greyBar, 3.5f);
        }
        // The voice starts at 3.5 s, together with the headings.
        StartCoroutine(PlayVoiceRoutine());
    }

    private IEnumerator PlayVoiceRoutine()
    {
        yield return new WaitForSeconds(3.5f);
        PlayVoice();
    }

    private void PlayVoice()
    {
        // Plays the email's voice line. The extra arguments are passed through to the sound
        // manager as they stand.
        MGSoundManager.instance.PlayVoice(email.soundId, -1, true);
    }

    private void FillTextField(MGTextField field, string str, float delay = 0f, float rate = 1f)
    {
        StartCoroutine(FillTextFieldRoutine(field, str, delay, rate));
    }

    private IEnumerator FillTextFieldRoutine(MGTextField field, string str, float delay = 0f, float rate = 1f)
    {
        // Clearing first keeps the field blank during the delay, even though it was created
        // holding the full text so that layout could measure it.
        field.setString(string.Empty);
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        int length = 0;
        // Each frame reveals `rate` more characters. With the default rate 1, a 60-character body
        // takes about 60 frames, roughly one second at 60 fps, once its 5.5 s delay has passed.
        int targetLength = str.Length;
        while (length < targetLength)
        {
            for (int j = 0; j < rate; j++)
            {
                length++;
                field.setString(str.Substring(0, length));
            }
            yield return 0;
        }
        yield return 0;
    }

    private void EmptyTextField(MGTextField field, float delay = 0f, int rate = 1)
    {
        StartCoroutine(EmptyTextFieldRoutine(field, delay, rate));
    }

    private IEnumerator EmptyTextFieldRoutine(MGTextField field, float delay = 0f, int rate = 1)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        // The text is read after the delay, so whatever the field shows at that moment is what
        // gets erased.
        string str = field.currentString;
        int length = str.Length;
        while (length > 0)
        {
            for (int i = 0; i < rate; i++)
            {
                // Clamped so a rate larger than the remaining length stops at zero instead of
                // passing a negative length to Substring.
                length = Mathf.Max(0, length - 1);
                field.setString(str.Substring(0, length));
            }
            yield return 0;
        }
        yield return 0;
    }

    private void GrowBar(MGUIObject bar, float delay = 0f, float rate = 1f)
    {
        StartCoroutine(GrowBarRoutine(bar, delay, rate));
    }

    private IEnumerator GrowBarRoutine(MGUIObject bar, float delay = 0f, float rate = 1f)
    {
        // The caller's current width is the target, so callers must set `sx` before calling
        // GrowBar. Zeroing it here hides the bar for the whole delay.
        float targetScale = bar.sx;
        bar.sx = 0f;
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        while (bar.sx < targetScale - 0.01f)
        {
            // Grows at 1000 width units per second of UI time. A bar of width 500 fills in about
            // 0.5 s.
            bar.sx = Mathf.MoveTowards(bar.sx, targetScale, MGTime.deltaTimeUI * 1000f * rate);
            yield return 0;
        }
    }

    private void ShrinkBar(MGUIObject bar, float delay = 0f, float rate = 1f)
    {
        StartCoroutine(ShrinkBarRoutine(bar, delay, rate));
    }

    private IEnumerator ShrinkBarRoutine(MGUIObject bar, float delay = 0f, float rate = 1f)
    {
        // Unlike GrowBar, this keeps the current width during the delay and only starts shrinking
        // afterwards.
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        while (bar.sx > 0.01f)
        {
            // Shrinks at 2000 units per second, twice the grow speed, so the outro finishes
            // quickly.
            bar.sx = Mathf.MoveTowards(bar.sx, 0f, MGTime.deltaTimeUI * 2000f * rate);
            yield return 0;
        }
        // Snaps to exactly zero, because the loop stops once the width is at or below 0.01.
        bar.sx = 0f;
    }

    public override void Update()
    {
        base.Update();
        // The email's duration is measured with `MGTime.deltaTime`, while the animations use
        // `MGTime.deltaTimeUI`, so the two can run at different rates.
        screenTime += MGTime.deltaTime;
        // `doingOutro` makes the outro start only once. Without it, every frame after `duration`
        // would launch a new set of erase coroutines.
        if (screenTime >= email.duration && !doingOutro)
        {
            doingOutro = true;
            EmptyTextField(_heading);
            EmptyTextField(senderTitle);
            EmptyTextField(senderField);
            EmptyTextField(dateTitle);
            EmptyTextField(dateField);
            EmptyTextField(_screenTitle);
            ShrinkBar(_screenTitleBar);
            // The body is erased seven characters per frame so that long text can finish within
            // the one-second outro.
            EmptyTextField(bodyField, 0f, 7);
            EmptyTextField(msgPriority);
            EmptyTextField(msgLvl);
            ShrinkBar(msgUnderscore);
            ShrinkBar(_headingBar);
            ShrinkBar(underscoreBar);
            ShrinkBar(logoSprite);
            ShrinkBar(smallMail);
            foreach (MGUIObject greyBar in greyBars)
            {
                ShrinkBar(greyBar);
            }
            // Invoked by method name, so renaming FinishedOutro silently breaks the cutscene end.
            // The cutscene ends after 1 s whether or not every erase has finished.
            Invoke("FinishedOutro", 1f);
        }
    }

    private void FinishedOutro()
    {
        GE_Engine.instance.OnCutsceneFinished();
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
    /// Ends the cutscene straight away, with no erase outro, and cuts the voice line off.
    /// </summary>
    private void Skip()
    {
        StopAllCoroutines();
        MGSoundManager.instance.StopVoice();
        GE_Engine.instance.OnCutsceneFinished();
    }
}
