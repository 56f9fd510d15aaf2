/*
 * On start, sets the current translation language to the one chosen in the inspector between
 * loading and saving user data slot 0. It then checks every subtitle for a mismatch between its
 * content count and its timing count. All mismatches are logged as one combined error; with none,
 * a success line is logged. OnGUI draws a scrollable two-column grid of voice names and plays the
 * one clicked, and it draws nothing while voNames is null.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubtitleTester : MonoBehaviour
{
    private List<string> voNames;

    public DTranslation.Language checkLanguage;

    Vector2 scrollPos = Vector2.zero;

    void Start()
    {
        string mismatchReport = string.Empty;

        // Slot 0 is loaded before the language changes and saved after it.
        UserDataManager.LoadUserData(0);
        DTranslation.currentLanguage = checkLanguage;
        UserDataManager.SaveUserData(0);

        Debug.Log(DTranslation.currentLanguage.ToString());
        
        foreach(DSubtitles sub in UnitySheetsData.Subtitles)
        {
            sub.GetFormattedContent(DTranslation.currentLanguage);

            // GetFormattedContent is called for the current language first; a subtitle is then
            // reported, one line each, when its content and timings arrays differ in length.
            if(sub.content.Length != sub.timings.Length)
            {
                mismatchReport += "LENGTH MISMATCH! ID: " + sub.id + "\t\t\tContent: " + sub.content.Length + "\tTimings: " + sub.timings.Length + "\n";
            }

        }

        if(mismatchReport == string.Empty)
        {
            Debug.Log("NO ERRORS!");
        }
        else
        {
            Debug.LogError(mismatchReport);
        }
    }

    void OnGUI()
    {

        if ( voNames == null) return;

        scrollPos = GUI.BeginScrollView(new Rect(0, 0, 800, 500), scrollPos, new Rect(0, 0, 800, 10000));
        
        int selected = -1;
        // selected is reset to -1 on every OnGUI call, so a voice plays only on the call in which
        // a grid button is clicked.
        selected = GUI.SelectionGrid(new Rect(20, 20, 800, 10000), selected, voNames.ToArray(), 2);
        
        GUI.EndScrollView();


        if (selected != -1)
        {
            MGSoundManager.instance.PlayVoice(voNames[selected]);
        }


    }


}
