using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists the vault playlists of the Level sheet, every playlist other than the story (twoP) and
/// party (fourP) ones, in sheet order. Picking one opens level select with its tag.
/// </summary>
public class UI_Screen_VaultSelect : UI_Screen_DeathSquared_Base
{
    UIO_SelectorStack _options;

    public override void init()
    {
        base.init();
    }

    protected override void createScreenArrangement()
    {
        screenName = UnitySheetsData.Copy.txt_ui_vault.GetCopy();
        base.createScreenArrangement();

        UI_MenuSystem.instance.ToggleUIPlayersVisible(true);
        UI_MenuSystem.instance.showVignette();
        UI_MenuSystem.ButtonPrompts.CreateButtonPrompts(new int[] { 0, 1, 4 }, new string[] { UnitySheetsData.Copy.txt_ui_select.GetCopy(), UnitySheetsData.Copy.txt_ui_back.GetCopy(), UnitySheetsData.Copy.txt_ui_settings.GetCopy() });
        UI_MenuSystem.ButtonPrompts.RegisterAction(1, BackClicked);
        UI_MenuSystem.ButtonPrompts.RegisterAction(2, SettingsClicked);
        createNumControllersDisplay();
        SetLineHeight(MGUIScreenBase.GetScaled(150));
        createSelectionBar();

        _options = createObj<UIO_SelectorStack>("VAULT SELECT STACK");
        _options.lineHeight = MGUIScreenBase.GetScaled(90);
        _options.gap = MGUIScreenBase.GetScaled(65);
        _options.yAnchor = MGUIScreenBase.topBorder - MGUIScreenBase.headerHeight - _options.lineHeight / 2;
        _options.fontOverride = DTranslation.GetHeavyFont();

        if (_options.fontOverride == DSAssets.FontLink.BlenderHeavy)
        {
            _options.fontSizeOverride = DSAssets.FS_G4;
        }

        // The item label is the playlist's Copy row when the sheet has one, else its tag; the tag
        // itself travels in the item's dataID.
        foreach (string tag in GetVaultPlaylists())
        {
            DTranslation copy = UnitySheetsData.Copy[tag];
            string label = copy != null ? copy.GetCopy() : tag.ToUpper();
            _options.addToSelectionList(label, tag, new string[] { "" }, UIO_SelectorStackItem.StackItemType.Button, handleVault);
        }

        _options.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0, 0), DSAssets.DSAnimationValues.G_EaseDuration_C, 0, DSAssets.DSCurves.easeOutLong);
    }

    /// <summary>
    /// Playlist tags of the Level sheet other than twoP and fourP, each once, in the order they first
    /// appear.
    /// </summary>
    private static List<string> GetVaultPlaylists()
    {
        List<string> tags = new List<string>();
        foreach (DLevel level in UnitySheetsData.Level)
        {
            if (string.IsNullOrEmpty(level.playlist) || level.playlist == "twoP" || level.playlist == "fourP")
            {
                continue;
            }

            if (!tags.Contains(level.playlist))
            {
                tags.Add(level.playlist);
            }
        }
        return tags;
    }

    void handleVault(MGUIInteraction obj)
    {
        UIO_SelectorStackItem item = obj.parentObj as UIO_SelectorStackItem;
        if (item == null)
        {
            return;
        }

        UI_MenuSystem.ButtonPrompts.HideButtonPrompts();
        UI_MenuSystem.instance.openUIScreen<UI_Screen_LevelSelect>(item.dataID);
    }

    protected override void handleCircle()
    {
        base.handleCircle();
        UI_MenuSystem.instance.openUIScreen<UI_Screen_ModeSelect>();
    }

    protected override void handleSelectButton()
    {
        UI_Screen_Settings.previousScreen = this;
        UI_MenuSystem.instance.openUIScreen<UI_Screen_Settings>();
    }
}
