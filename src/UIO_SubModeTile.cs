/*
 * Holds a GAMETYPE value on a base object and adds no behaviour: every method region is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using MGExtensions;

public class UIO_SubModeTile : MGBaseObject
{
    #region Public Vars
    #endregion

    #region Private Vars
    public GAMETYPE gameType;
    #endregion

    #region Inside Methods
    #endregion

    #region Public Methods



    #endregion

    #region Private Methods
    #endregion

    #region Menu Callbacks
    #endregion

    #region Unity Callbacks
    #endregion

    #region Reference Callbacks
    #endregion
}
