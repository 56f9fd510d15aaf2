/*
 * One subtitle entry: its id, duration, timings and text lines for each language. ShowSubtitles
 * finds the entry whose id matches a sound id, creates the Subtitles UI object if no instance
 * exists, fills content for the current language and passes the entry to the UI. Content is
 * rebuilt on every show, so the shared entry's content field holds whichever language was last
 * shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DSubtitles {
	public string id;
	public float duration;

	public float[] timings;

	public string[] content_en;
	public string[] content_es;
	public string[] content_cns;
	public string[] content_cnt;
	public string[] content_de;
	public string[] content_ru;
	public string[] content_pt;
	public string[] content_fr;
	public string[] content_ja;
	public string[] content_ko;

	public string[] content;

	public DSubtitles() {
		
	}

	/// <summary>
	/// Any value without a case, including Language.Length, returns the English lines.
	/// </summary>
	public string[] GetContent(DTranslation.Language language) {
		switch (language) {
			case DTranslation.Language.EN:
				return content_en;
			case DTranslation.Language.ES:
				return content_es;
			case DTranslation.Language.CNS:
				return content_cns;
			case DTranslation.Language.CNT:
				return content_cnt;
			case DTranslation.Language.DE:
				return content_de;
			case DTranslation.Language.RU:
				return content_ru;
			case DTranslation.Language.PT:
				return content_pt;
			case DTranslation.Language.FR:
				return content_fr;
			case DTranslation.Language.JA:
				return content_ja;
			case DTranslation.Language.KO:
				return content_ko;
		}
		return content_en;
	}

	public static void ShowSubtitles(string soundId) {
		Debug.Log("SHOW SUBTITLES: " + soundId);
		DSubtitles sub = GetSubtitles(soundId);
		Debug.Log(sub);
		if (sub == null) {
			return;
		}
		if (UIO_Subtitles.Instance == null) {
			UI_MenuSystem.instance.createObj<UIO_Subtitles>("Subtitles");
		}
		sub.GetFormattedContent(DTranslation.currentLanguage);
		UIO_Subtitles.Instance.Setup(sub);
	}

	/// <summary>
	/// Falls back to English when the chosen language has no array, then drops null or empty lines.
	/// For example, ["a", "", "b"] becomes ["a", "b"].
	/// </summary>
	public void GetFormattedContent(DTranslation.Language language) {
		content = GetContent(language);
		if (content == null) {
			content = GetContent(DTranslation.Language.EN);
		}
		// check for empty strings
		List<string> newContent = new List<string>();
		for (int a = 0; a < content.Length; a++) {
			if (String.IsNullOrEmpty(content[a])) {
				continue;
			}
			newContent.Add(content[a]);
		}
		content = newContent.ToArray();
	}

	public static DSubtitles GetSubtitles(string soundId) {
		// Linear search that returns the first entry whose id matches, or null when none does.
		foreach (DSubtitles s in UnitySheetsData.Subtitles) {
			if (s.id == soundId) {
				return s;
			}
		}
		return null;
	}
}
