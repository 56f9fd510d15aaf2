using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

/// <summary>
/// Keeps the loaded users by id: the one local player profile (the primary user, id 0) and the
/// settings user (-99). Both are read from and written to their save files through UserData.
/// Raises usersChangedCallback when a controller is plugged in or the primary user changes, and
/// controllerDisconnectedCallback when a controller is unplugged.
/// </summary>
public class UserDataManager
{
    public const int SettingsUserId = -99;
    public const int LocalUserId = 0;

    private static UserDataManager _instance;
    public static UserDataManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new UserDataManager();
            return _instance;
        }
    }

    public event Action usersChangedCallback = delegate { };
    public event Action controllerDisconnectedCallback = delegate { };

    private static Dictionary<int, UserData> _users = new Dictionary<int, UserData>();
    private static List<int> _activeUserIds = new List<int>();
    private static int _primaryUserId = LocalUserId;
    private static int _previousActivePrimaryUser = LocalUserId;
    private int _controllerCount;

    public static int primaryUserId { get { return _primaryUserId; } }

    /// <summary>
    /// The primary user before the last change of primary user.
    /// </summary>
    public static int previousActivePrimaryUser { get { return _previousActivePrimaryUser; } }

    /// <summary>
    /// Null until Load has run.
    /// </summary>
    public static UserData PrimaryUser { get { return GetUser(_primaryUserId); } }

    public static UserData SettingsData { get { return GetUser(SettingsUserId); } }

    public static int ControllerCount { get { return ReInput.controllers.joystickCount; } }

    /// <summary>
    /// Loads the settings user and the local player at boot; the local player is the primary and
    /// only active user.
    /// </summary>
    public void Load()
    {
        LoadUserData(SettingsUserId);
        LoadUserData(LocalUserId);

        _activeUserIds.Clear();
        _activeUserIds.Add(LocalUserId);
        _primaryUserId = LocalUserId;
        _previousActivePrimaryUser = LocalUserId;

        _controllerCount = ReInput.controllers.joystickCount;
        AppMain.OnControllerNumChanged -= OnControllerNumChanged;
        AppMain.OnControllerNumChanged += OnControllerNumChanged;
    }

    private void OnControllerNumChanged(int count)
    {
        int oldCount = _controllerCount;
        _controllerCount = count;
        if (count < oldCount)
            controllerDisconnectedCallback();
        else
            usersChangedCallback();
    }

    public static UserData GetUser(int userId)
    {
        UserData user;
        _users.TryGetValue(userId, out user);
        return user;
    }

    public static UserData CreateNewUser(int userId)
    {
        return new UserData(userId);
    }

    /// <summary>
    /// Reads the user's save file (a fresh user when there is none) and keeps it under userId.
    /// </summary>
    public static UserData LoadUserData(int userId)
    {
        UserData user = UserData.LoadFromFile(userId);
        // A file that can't be read loads as a blank user with id 0.
        user.userId = userId;
        _users[userId] = user;
        return user;
    }

    /// <summary>
    /// Writes each loaded user's save file, then shows the save indicator.
    /// </summary>
    public static void SaveUserData(params int[] userIds)
    {
        bool saved = false;
        foreach (int userId in userIds)
        {
            UserData user = GetUser(userId);
            if (user == null)
                continue;
            user.SaveToFile();
            saved = true;
        }

        if (saved && UI_MenuSystem.instance != null && UI_MenuSystem.SaveIndicator != null)
            UI_MenuSystem.SaveIndicator.ShowSaveIndicator();
    }

    public static List<int> GetActiveUserIds()
    {
        return new List<int>(_activeUserIds);
    }

    /// <summary>
    /// "PLAYER n" by the user's place among the active users; empty for a user who is not active.
    /// </summary>
    public static string GetUserDisplayName(int userId)
    {
        int index = _activeUserIds.IndexOf(userId);
        if (index < 0)
            return string.Empty;
        return "PLAYER " + (index + 1);
    }

    public static void SetPrimaryUserId(int userId)
    {
        if (userId == _primaryUserId)
            return;
        _previousActivePrimaryUser = _primaryUserId;
        _primaryUserId = userId;
        if (!_activeUserIds.Contains(userId))
            _activeUserIds.Add(userId);
        Instance.usersChangedCallback();
    }

    public static int GetInt(int userId, string key, int defaultValue = 0)
    {
        return GetUser(userId).GetInt(key, defaultValue);
    }

    /// <summary>
    /// Minimum and Maximum keep the smaller or larger of the stored and new value; an absent key
    /// takes the new value.
    /// </summary>
    public static void SetInt(int userId, string key, int value, ValueSetMode mode)
    {
        UserData user = GetUser(userId);
        if (mode != ValueSetMode.Overwrite && user.intDictionary.ContainsKey(key))
        {
            int current = user.GetInt(key);
            value = (mode == ValueSetMode.Minimum) ? Math.Min(current, value) : Math.Max(current, value);
        }
        user.SetInt(key, value);
    }

    public static string GetString(int userId, string key, string defaultValue = null)
    {
        return GetUser(userId).GetString(key, defaultValue);
    }

    public static void SetString(int userId, string key, string value)
    {
        GetUser(userId).SetString(key, value);
    }
}
