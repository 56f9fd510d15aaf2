/*
 * One translated text row with a string per language, plus helpers for the whole language setting.
 * The chosen language is saved as an int in the primary user's data and read fresh on every
 * access. Text, fonts, the title graphic and the subtitle size modifier are all picked by
 * switching on that value, with English as the fallback.
 */
using UnityEngine;
using TMPro;

public class DTranslation {
	public string id;
	public string en;
	public string es;
	public string cns;
	public string cnt;
	public string de;
	public string ru;
	public string pt;
	public string fr;
	public string ja;
	public string ko;

	/// <summary>
	/// Length is a count, not a language. GetLanguageList depends on the values running 0 to
	/// Length-1, and saved preferences store these ints, so reordering the enum changes which
	/// language existing users get.
	/// </summary>
	public enum Language {
		EN,
		ES,
		CNS,
		CNT,
		DE,
		RU,
		PT,
		FR,
		JA,
		KO,
		Length
	};

	public static Language currentLanguage {
		get {
			// English is the default when no language has been saved. An out-of-range saved int
			// still casts, and every switch below then falls back to English.
			return (Language)UserDataManager.PrimaryUser.GetInt("userLanguage", (int)Language.EN);
		}
		set {
			UserDataManager.PrimaryUser.SetInt("userLanguage", (int)value);
		}
	}

	/// <summary>
	/// Both Chinese and ChineseSimplified map to CNS; any system language not listed falls back to
	/// EN.
	/// </summary>
	public static Language GetSystemLanguage() {
		switch (Application.systemLanguage) {
			case (SystemLanguage.English):
				return Language.EN;
			case (SystemLanguage.German):
				return Language.DE;
			case (SystemLanguage.Spanish):
				return Language.ES;
			case (SystemLanguage.French):
				return Language.FR;
			case (SystemLanguage.Russian):
				return Language.RU;
			case (SystemLanguage.Portuguese):
				return Language.PT;
			case (SystemLanguage.Japanese):
				return Language.JA;
			case (SystemLanguage.ChineseSimplified):
			case (SystemLanguage.Chinese):
				return Language.CNS;
			case (SystemLanguage.ChineseTraditional):
				return Language.CNT;
			case (SystemLanguage.Korean):
				return Language.KO;
			default:
				return Language.EN;
		}
	}

	public string GetCopy() {
		return GetCopy(currentLanguage);
	}

	/// <summary>
	/// Returns the field as stored, even when it is null or empty; there is no fallback to English
	/// for a blank translation.
	/// </summary>
	public string GetCopy(Language language) {
		switch (language) {
			case Language.EN:
				return en;
			case Language.ES:
				return es;
			case Language.CNS:
				return cns;
			case Language.CNT:
				return cnt;
			case Language.DE:
				return de;
			case Language.RU:
				return ru;
			case Language.PT:
				return pt;
			case Language.FR:
				return fr;
			case Language.JA:
				return ja;
			case Language.KO:
				return ko;
		}
		return en;
	}

	/// <summary>
	/// This and GetHeavyFont differ only in their default case. The CJK languages and Russian use
	/// the same font for both weights.
	/// </summary>
	public static TMP_FontAsset GetMediumFont() {
		switch (currentLanguage) {
			case DTranslation.Language.JA:
				return DSAssets.FontLink.NotoSansCJKjp;
			case DTranslation.Language.CNS:
				return DSAssets.FontLink.NotoSansCJKsc;
			case DTranslation.Language.CNT:
				return DSAssets.FontLink.NotoSansCJKtc;
			case DTranslation.Language.KO:
				return DSAssets.FontLink.NotoSansCJKkr;
			case DTranslation.Language.RU:
				return DSAssets.FontLink.DejaVuSans;
			default:
				return DSAssets.FontLink.BlenderMedium;
		}
	}

	public static TMP_FontAsset GetHeavyFont() {
		switch (currentLanguage) {
			case DTranslation.Language.JA:
				return DSAssets.FontLink.NotoSansCJKjp;
			case DTranslation.Language.CNS:
				return DSAssets.FontLink.NotoSansCJKsc;
			case DTranslation.Language.CNT:
				return DSAssets.FontLink.NotoSansCJKtc;
			case DTranslation.Language.KO:
				return DSAssets.FontLink.NotoSansCJKkr;
			case DTranslation.Language.RU:
				return DSAssets.FontLink.DejaVuSans;
			default:
				return DSAssets.FontLink.BlenderHeavy;
		}
	}

	/// <summary>
	/// Both of these values come from the current language's row in UnitySheetsData.Languages.
	/// </summary>
	public static string GetTitleGraphicName() {
		return GetLanguage(currentLanguage).titleGraphic;
	}

	public static float GetSubtitleSizeModifier() {
		return GetLanguage(currentLanguage).subtitleSizeModifier;
	}

	/// <summary>
	/// Returns the enum names, not localised names: 10 entries, from "EN" through "KO".
	/// </summary>
	public static string[] GetLanguageList() {
		string[] languageList = new string[(int)Language.Length];
		for (int a = 0; a < (int)Language.Length; a++) {
			languageList[a] = ((Language)a).ToString();
		}
		return languageList;
	}

	public static UnitySheetsDataTypes.Languages GetLanguage(Language language) {
		switch (language) {
			case Language.EN:
				return UnitySheetsData.Languages.en;
			case Language.ES:
				return UnitySheetsData.Languages.es;
			case Language.CNS:
				return UnitySheetsData.Languages.cns;
			case Language.CNT:
				return UnitySheetsData.Languages.cnt;
			case Language.DE:
				return UnitySheetsData.Languages.de;
			case Language.RU:
				return UnitySheetsData.Languages.ru;
			case Language.PT:
				return UnitySheetsData.Languages.pt;
			case Language.FR:
				return UnitySheetsData.Languages.fr;
			case Language.JA:
				return UnitySheetsData.Languages.ja;
			case Language.KO:
				return UnitySheetsData.Languages.ko;
		}
		return UnitySheetsData.Languages.en;
	}
}
