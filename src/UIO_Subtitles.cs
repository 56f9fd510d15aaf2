/*
 * Shows timed subtitle lines in two rows over a dimmed bar. Setup builds or reuses the background
 * and text fields, queues a DSubtitles' lines and timings, and holds back the first line. Update
 * then compares time since Setup with each timing. When one passes, it moves row A's text up to
 * row B, strips any speaker prefix into a coloured header, and fades the new line into row A.
 * After the duration ends, EndSubtitles clears everything. RecalculateViewport waits for a
 * resolution change and then repeats the layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

using MGExtensions;

public class UIO_Subtitles : MGObjectContainer
{
    #region Public Vars
    public static UIO_Subtitles Instance { get { return instance; } }
    #endregion

    #region Private Vars
    /// <summary>
    /// Set in Awake, so the most recent instance to wake is the one Instance returns.
    /// </summary>
    static UIO_Subtitles instance = null;

    DSubtitles currentSubtitles;

    MGUIObject bgA;
    MGUIObject bgB;

    MGTextField textFieldA;
    MGTextField textFieldB;
    MGTextField headerFieldA;
    MGTextField headerFieldB;

    float startTime;
    Queue<string> lines;
    Queue<float> timings;
    string nextLine = string.Empty;
    /// <summary>
    /// Seconds after startTime at which nextLine is shown.
    /// </summary>
    float nextTime = -1;

    /// <summary>
    /// Speaker prefixes that Update matches at the start of each line; Setup replaces them with the
    /// current language's names.
    /// </summary>
    string irisName = "IRIS";
    string daveName = "DAVE";
    #endregion

    #region Inside Methods

    void Awake()
    {
        instance = this;
    }
    #endregion

    #region Public Methods

    public void Setup(DSubtitles subs)
    {
        currentSubtitles = subs;

        startTime = Time.time;

        Debug.Log("SETUP");

        //Setup dim BG
        if (bgA == null)
            bgA = this.createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
        // The background starts fully transparent and fades to 75% black over half a second.
        bgA.setColor(new Color(0, 0, 0, 0));

        //Setup scale
        bgA.sx = 2250;
        bgA.sy = 90;
        bgA.z = 990;

        //Setup anims
        bgA.fadeUp(new Color(0, 0, 0, 0.75f), 0.5f);

        // Font and size modifier come from the current language. The fields are created on the
        // first Setup only; later calls reuse them and reapply font, size and empty text.
        var textFont = DTranslation.GetMediumFont();
        var subSizeModifier = DTranslation.GetSubtitleSizeModifier();

        if (headerFieldA == null)
            headerFieldA = createText("HEADERA", DSAssets.FS_H4 + subSizeModifier, MGTextField.hAlign.right, MGTextField.vAlign.center, DSColors.UILightGrey, textFont);

        //Setup text position
        headerFieldA.lx = bgA.borderLeft + MGUIScreenBase.GetScaled(170f);
        headerFieldA.z = 900;
        headerFieldA.setTextSize(DSAssets.FS_H4 + subSizeModifier);
        headerFieldA.setFont(textFont);

        headerFieldA.setString(string.Empty);

        //Setup main text field
        if (textFieldA == null)
            textFieldA = createText("TEXT A", DSAssets.FS_H4 + subSizeModifier, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UILightGrey, textFont);

        //Setup text position
        textFieldA.lx = bgA.borderLeft + MGUIScreenBase.GetScaled(180f);
        textFieldA.z = 900;
        textFieldA.setTextSize(DSAssets.FS_H4 + subSizeModifier);
        textFieldA.setFont(textFont);

        textFieldA.setString(string.Empty);


        //Setup main header field
        if (headerFieldB == null)
            headerFieldB = createText("HEADERB", DSAssets.FS_H4 + subSizeModifier, MGTextField.hAlign.right, MGTextField.vAlign.center, DSColors.UILightGrey, textFont);

        //Setup text position
        headerFieldB.lx = bgA.borderLeft + MGUIScreenBase.GetScaled(170f);
        headerFieldB.z = 900;
        headerFieldB.setTextSize(DSAssets.FS_H4 + subSizeModifier);
        headerFieldB.setFont(textFont);

        headerFieldB.setString(string.Empty);

        //Setup main text field
        if (textFieldB == null)
            textFieldB = createText("TEXTB", DSAssets.FS_H4 + subSizeModifier, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UILightGrey, textFont);

        //Setup text position
        textFieldB.lx = bgA.borderLeft + MGUIScreenBase.GetScaled(180f);
        textFieldB.z = 900;
        textFieldB.setTextSize(DSAssets.FS_H4 + subSizeModifier);
        textFieldB.setFont(textFont);

        textFieldB.setString(string.Empty);





        // Row A (the current line) sits 125 scaled units above the bottom border and row B (the
        // previous line) 175, with the background centred at 150.
        textFieldA.y = MGUIScreenBase.bottomBorder + MGUIScreenBase.GetScaled(125f);
        textFieldB.y = MGUIScreenBase.bottomBorder + MGUIScreenBase.GetScaled(175f);
        headerFieldA.y = textFieldA.y;
        headerFieldB.y = textFieldB.y;
        bgA.y = MGUIScreenBase.bottomBorder + MGUIScreenBase.GetScaled(150f);
        bgA.sy = 200f;
        
        // A single-line subtitle needs only row A, so the background shrinks to 125 tall and
        // centres on it.
        if(currentSubtitles.content.Length == 1)
        {
            bgA.sy = 125f;
            bgA.y = textFieldA.y;
        }

        // A mismatch is only logged; Update dequeues lines and timings together.
        if(currentSubtitles.content.Length != currentSubtitles.timings.Length)
        {
            Debug.LogError("LENGTH MISMATCH! Content: " + currentSubtitles.content.Length + " | Timings: " + currentSubtitles.timings.Length);
        }

        lines = new Queue<string>(currentSubtitles.content);
        timings = new Queue<float>(currentSubtitles.timings);


        daveName = DTranslation.GetLanguage(DTranslation.currentLanguage).daveName;
        irisName = DTranslation.GetLanguage(DTranslation.currentLanguage).irisName;
        // Content and timings must each have an entry, since Queue.Dequeue throws on an empty
        // queue.
        nextLine = lines.Dequeue();
        nextTime = timings.Dequeue();
    }

    public void RecalculateViewport()
    {
        if (bgA == null)
            return;

        Debug.Log("RECALC SUBTTILES");

        StartCoroutine(ViewportRoutine());
        
    }

    IEnumerator ViewportRoutine()
    {
        var currentRes = Screen.width;
        float timer = 0;
        // Polls each frame with unscaled time. If the width has not changed after 5 seconds,
        // nothing is moved.
        while (Screen.width == currentRes && timer < 5f)
        {
            timer += Time.unscaledDeltaTime;
            yield return 0;
        }
        if(timer >= 5f)
        {
            Debug.Log("TIMER RAN OUT");
            yield break;
        }
        Debug.Log("RES UPDATED");
        if (bgA != null)
        {
            // Repeats Setup's layout using the new scaled borders.
            textFieldA.y = MGUIScreenBase.bottomBorder + MGUIScreenBase.GetScaled(125f);
            textFieldB.y = MGUIScreenBase.bottomBorder + MGUIScreenBase.GetScaled(175f);
            headerFieldA.y = textFieldA.y;
            headerFieldB.y = textFieldB.y;
            bgA.y = MGUIScreenBase.bottomBorder + MGUIScreenBase.GetScaled(150f);
            bgA.sy = 200f;
            if (currentSubtitles != null && currentSubtitles.content.Length == 1)
            {
                bgA.sy = 125f;
                bgA.y = textFieldA.y;
            }
        }
    }

    public void EndSubtitles()
    {
        bgA.setColor(Color.clear);
        textFieldA.setColor(Color.clear);
        textFieldB.setColor(Color.clear);
        headerFieldA.setColor(Color.clear);
        headerFieldB.setColor(Color.clear);
        // Clearing currentSubtitles stops Update; the objects stay for the next Setup.
        currentSubtitles = null;
    }

    /// <summary>
    /// Takes the subtitles off screen without ending them, as while the game is paused.
    /// </summary>
    public void HideSubtitles()
    {
        // Update is not called while the object is inactive, so lines stop advancing, but
        // Time.time keeps running.
        gameObject.SetActive(false);
    }

    public void UnhideSubtitles()
    {
        gameObject.SetActive(true);
    }

    #endregion

    #region Private Methods

    private void Update()
    {
        if (currentSubtitles == null)
            return;

        // At most one line advances per frame, even if several timings have passed.
        if (Time.time - startTime >= nextTime)
        {
            // Moves row A up to row B. Adding 1 to alpha makes the moved line fully opaque even if
            // A was mid-fade.
            textFieldB.setString(textFieldA.currentString);
            textFieldB.setColor(textFieldA.getColor() + new Color(0, 0, 0, 1));
            headerFieldB.setString(headerFieldA.currentString);
            headerFieldB.setColor(headerFieldA.getColor() + new Color(0, 0, 0, 1));
            textFieldA.setColor(new Color(0, 0, 0, 0));
            var targetHeaderColor = DSColors.UILightGrey;
            var headerText = string.Empty;
            // A name followed by "c" drops its prefix and shows no header. Otherwise the header
            // reads "[ NAME ]". Example: "DAVE: Hi<c> there" gives the header "[ DAVE ]" and the
            // text " Hi, there". Replace removes every occurrence of the prefix, not only the
            // first.
            if (nextLine.StartsWith(daveName))
            {
                if (nextLine.StartsWith(daveName + "c"))
                {
                    nextLine = nextLine.Replace(daveName + "c" + ":", string.Empty);
                }
                else
                {
                    headerText = string.Format("[ {0} ]", daveName);
                    nextLine = nextLine.Replace(daveName + ":", string.Empty);
                }
                // The speaker colour also applies to lines whose header is empty.
                targetHeaderColor = DSColors.UIDaveSubtitle;
            }
            else if (nextLine.StartsWith(irisName))
            {
                if (nextLine.StartsWith(irisName + "c"))
                {
                    nextLine = nextLine.Replace(irisName + "c" + ":", string.Empty);
                }
                else
                {
                    headerText = string.Format("[ {0} ]", irisName);
                    nextLine = nextLine.Replace(irisName + ":", string.Empty);
                }
                targetHeaderColor = DSColors.UIIrisSubtitle;
            }
            nextLine = nextLine.Replace("<c>", ",");
            headerFieldA.setString(headerText);
            headerFieldA.fadeUp(targetHeaderColor, 0.2f);
            textFieldA.setString(nextLine);
            textFieldA.fadeUp(DSColors.UILightGrey, 0.2f);

            // Once the lines run out, nextTime becomes float.MaxValue, so the last line stays up
            // until the end check.
            if (lines.Count > 0)
            {
                nextLine = lines.Dequeue();
                nextTime = timings.Dequeue();
            }
            else
                nextTime = float.MaxValue;
        }

        // Ends one second after the stated duration, but never before two seconds.
        if (Time.time - startTime >= Mathf.Max(currentSubtitles.duration + 1, 2))
        {
            EndSubtitles();
        }
    }

    #endregion

    #region MenuCallbacks
    #endregion
}
