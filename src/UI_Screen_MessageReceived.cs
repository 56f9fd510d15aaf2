/*
 * Shows a message screen. The arrangement puts a very large white square in place, then the title
 * and a header line with a grey tab, and starts CreateTextLines with five rich-text lines.
 * CreateTextLines lays out one blank field per line and starts a StringTypingAnimation for each
 * with a growing delay, then after a pause adds an underline bar below the last field.
 * StringTypingAnimation reveals one character per step but jumps from each '<' past the next '>',
 * so a color tag appears in one step with the text after it. The circle button opens the main
 * menu.
 */
using System.Collections;
using UnityEngine;

public class UI_Screen_MessageReceived : UI_Screen_DeathSquared_Base
{
    /// <summary>
    /// Y a scaled 150 units under the header text; the first message line sits a further scaled 62
    /// units below it.
    /// </summary>
    float messageY;

    public override void init()
    {
        base.init();

        screenName = "MESSAGE RECEIVED";
    }

    protected override void createScreenArrangement()
    {
        base.createScreenArrangement();

        MGUIObject bg = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        bg.setColor(Color.white);
        // The scale of one million lets the white square cover the whole view.
        bg.s = 1000000;
        bg.z = 1000;

        createTitle(DSColors.UIRed, DSColors.UIMediumGrey, true);

        MGTextField receiptText = createText("RE: PROTOCOL DEVIATION", DSAssets.FS_H2,
                                                        MGTextField.hAlign.left,
                                                        MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium, 0);
        receiptText.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
        receiptText.y = _screenTitleBar.y - MGUIScreenBase.GetScaled(130);

        MGUIObject lightGreyBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        lightGreyBar.setColor(DSColors.UIMediumGrey);
        lightGreyBar.sx = MGUIScreenBase.GetScaled(180);
        lightGreyBar.sy = 65;
        lightGreyBar.sz = 1;
        lightGreyBar.y = receiptText.y + MGUIScreenBase.GetScaled(2);
        lightGreyBar.z = -280;
        lightGreyBar.x = receiptText.x + receiptText.w + lightGreyBar.w2 + MGUIScreenBase.GetScaled(13);
        // SetParent keeps the bar's world position and makes it move with the header text from
        // then on.
        lightGreyBar.transform.SetParent(receiptText.transform);

        messageY = receiptText.y - MGUIScreenBase.GetScaled(150);

        // 24-bit hex of the darker grey, spliced into the <color=#...> tags so the field values
        // stand out from the grey labels.
        string darkgreycolor = ExtentionsColor.ColorToHex_24bit(DSColors.UIMediumDarkGrey);
        Debug.Log("darkgreycolor;" + darkgreycolor);

        StartCoroutine(CreateTextLines(0, MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding,
                            messageY - MGUIScreenBase.GetScaled(62), MGUIScreenBase.GetScaled(22), receiptText.transform,
                                            "// Sender <color=#" + darkgreycolor + ">ART BINGROSE</color>",
                                            "// Position <color=#" + darkgreycolor + ">ASS INTL HEAD COMMS, OMNICORP</color>",
                                            "// Time <color=#" + darkgreycolor + ">22:32 HRS</color>",
                                            "Ut enim ad minima veniam, quis nostrum exercitationem ullam corporis suscipit laboriosam, nisi ut aliquid ex ea commodi consequatur",
                                            "<color=#FF0000>-05 OMNICREDITS</color>"));
    }

    /// <summary>
    /// Creates every field empty first and then starts the typing, so the layout is fixed before
    /// any text shows. An empty lines array would make the underscore step index fields[-1] and
    /// throw.
    /// </summary>
    IEnumerator CreateTextLines(int index, float leftX, float topY, float spacingY, Transform parent, params string[] lines)
    {
        MGTextField[] fields = new MGTextField[lines.Length];

        for (int i = 0; i < lines.Length; i++)
        {
            MGTextField newTxt = createText(" ", DSAssets.FS_B1,
                                                MGTextField.hAlign.left,
                                                MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium, 100);
            newTxt.x = leftX;

            // Each field is placed from the previous field's y, h and h2 plus spacingY, so fields
            // must be built in order.
            if (i > 0)
                newTxt.y = fields[i - 1].y - fields[i - 1].h - fields[i - 1].h2 - spacingY;
            else
                newTxt.y = topY;

            fields[i] = newTxt;
        }

        for (int i = 0; i < lines.Length; i++)
        {
            // Each line waits i*2 seconds from when its coroutine starts, and this loop adds 0.1 s
            // per line, so line i begins typing at about 2.1*i seconds: 0, 2.1, 4.2, 6.3, 8.4.
            StartCoroutine(StringTypingAnimation(fields[i], lines[i], i * 2));
            yield return new WaitForSeconds(0.1f);
        }

        // Counts from when the last typing coroutine is started, not from when it finishes; with
        // five lines the bar appears about 2.5 s in, before the third line has begun typing.
        yield return new WaitForSeconds(2f);

        MGUIObject _underscoreBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        _underscoreBar.setColor(DSColors.UIMediumGrey);
        _underscoreBar.sx = MGUIScreenBase.GetScaled(180);
        _underscoreBar.sy = 7;
        _underscoreBar.sz = 1;
        _underscoreBar.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + _underscoreBar.w2;
        _underscoreBar.y = fields[fields.Length - 1].y - MGUIScreenBase.GetScaled(72);
        _underscoreBar.z = -280;

        yield return null;
    }

    IEnumerator StringTypingAnimation(MGTextField t, string s, float waitTime)
    {
        // Blanks the field at once so it stays empty through its start delay.
        t.setString("");

        yield return new WaitForSeconds(waitTime);

        for (int i = 0; i < s.Length; i++)
        {
            // For a line starting "<color=#X>ab", i jumps from 0 to 10 and the first step shows
            // the whole tag plus 'a'; the closing tag is handled the same way.
            if (s[i] == '<')
                i = s.IndexOf('>', i) + 1;

            // When a tag ends the text, i equals s.Length, and Mathf.Min keeps the Substring
            // length inside the string.
            t.setString(s.Substring(0, Mathf.Min(i + 1, s.Length)));

            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(0.1f);

        yield return null;
    }


    protected override void handleCircle()
    {
        // Runs the base handling before going back to the main menu.
        base.handleCircle();
        UI_MenuSystem.instance.openUIScreen<UI_Screen_MainMenu>();
    }
}
