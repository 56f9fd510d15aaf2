/*
 * Holds one user's settings and progress as three keyed maps of ints, floats and strings, plus a
 * user id and a platform id. GetDataString flattens all of it into one delimited string, and
 * ReadFromBuffer parses that string back. Both save paths encrypt the string through Encrypter:
 * one writes bytes to a file under the persistent data path, the other writes text to PlayerPrefs.
 * PlayerPrefs also keeps a comma-separated id list under UD_IDS. Saves and deletes update that
 * list so LoadAllFromPlayerPrefs knows which UD_ entries to read.
 */
using System;
using UnityEngine;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class UserData
{
    /// <summary>
    /// Compared with UserDataManager.SettingsUserId to choose the save file, and part of the
    /// PlayerPrefs key UD_ plus the id.
    /// </summary>
    public int userId;
    public string platformId = string.Empty;

    /// <summary>
    /// The same key may exist in more than one map; HasKey is true if any map holds it.
    /// </summary>
    public Dictionary<string, int> intDictionary;
    public Dictionary<string, float> floatDictionary;
    public Dictionary<string, string> stringDictionary;

    #region constructors

    /// <summary>
    /// Leaves userId at 0 and platformId empty; ReadFromBuffer returns such a user when the data
    /// does not have five sections.
    /// </summary>
    public UserData()
    {           
        intDictionary = new Dictionary<string, int>();
        floatDictionary = new Dictionary<string, float>();
        stringDictionary = new Dictionary<string, string>();
    }
    
    public UserData(int userId) : this()
    {
        this.userId = userId;
    }

    /// <summary>
    /// Copies the given maps, so later edits to the caller's dictionaries don't reach this user; a
    /// null map throws here.
    /// </summary>
    public UserData(int userId, Dictionary<string, string> strings, Dictionary<string, int> ints, Dictionary<string, float> floats, string platformId = "")
    {
        this.userId = userId;

        intDictionary = new Dictionary<string, int>(ints);
        floatDictionary = new Dictionary<string, float>(floats);
        stringDictionary = new Dictionary<string, string>(strings);

        this.platformId = platformId;   
    }

    #endregion

    #region value get/set

    public bool HasKey(string key)
    {
        return intDictionary.ContainsKey(key)
            || floatDictionary.ContainsKey(key)
            || stringDictionary.ContainsKey(key);
    }

    /// <summary>
    /// The ContainsKey check matters: on a miss TryGetValue would set value to 0, so defaultValue
    /// survives only because that call is skipped.
    /// </summary>
    public int GetInt(string key, int defaultValue = 0)
    {
        int value = defaultValue;
        if (intDictionary.ContainsKey(key))
        {
            intDictionary.TryGetValue(key, out value);
        }           

        return value;
    }

    /// <summary>
    /// Inserts a missing key or replaces an existing one, so it never throws for duplicates.
    /// </summary>
    public void SetInt(string key, int value)
    {
        if (intDictionary.ContainsKey(key))
        {
            intDictionary[key] = value;
        }
        else
        {
            intDictionary.Add(key, value);
        }
    }

    public float GetFloat(string key, float defaultValue = 0.0f)
    {
        float value = defaultValue;
        if (floatDictionary.ContainsKey(key))
        {
            floatDictionary.TryGetValue(key, out value);
        }  

        return value;
    }

    public void SetFloat(string key, float value)
    {
        if (floatDictionary.ContainsKey(key))
        {
            floatDictionary[key] = value;
        }
        else
        {
            floatDictionary.Add(key, value);
        }
    }

    /// <summary>
    /// A missing key returns defaultValue, which is null unless the caller passes one.
    /// </summary>
    public string GetString(string key, string defaultValue = null)
    {
        string value = defaultValue;
        if (stringDictionary.ContainsKey(key))
        {
            stringDictionary.TryGetValue(key, out value);
        }  

        return value;
    }

    public void SetString(string key, string value)
    {
        if (stringDictionary.ContainsKey(key))
        {
            stringDictionary[key] = value;
        }
        else
        {
            stringDictionary.Add(key, value);
        }
    }

    #endregion
    
    #region encryption

    // Get bytes of data in UTF8 format, encrypted
    public byte[] WriteToBuffer()
    {
        // The bytes are the UTF-8 text of the encrypted string; ReadFromBuffer(byte[]) decodes
        // UTF-8 first and then decrypts.
        var dataString = GetDataString();
        
        dataString = Encrypter.EncryptToString(dataString, string.Empty);

        var buffer = Encoding.UTF8.GetBytes(dataString);
        Debug.Log("Uncompressed bytes: " + buffer.Length);

        return buffer;
    }

    /// <summary>
    /// Format is userId:platformId:strings:ints:floats, with pairs joined by ';' and each key and
    /// value joined by '='. Keys, string values and the platformId are escaped, so a ':' ';' or '='
    /// inside them reads back. Floats use the current culture's formatting.
    /// </summary>
    public string GetDataString()
    {
        string strings = string.Join(";", stringDictionary.Select(x => Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(x.Value)).ToArray());
        string ints = string.Join(";", intDictionary.Select(x => Uri.EscapeDataString(x.Key) + "=" + x.Value).ToArray());
        string floats = string.Join(";", floatDictionary.Select(x => Uri.EscapeDataString(x.Key) + "=" + x.Value).ToArray());

        // An empty map leaves an empty section. Example: userId 0, an empty platformId and only
        // the ints a=1 and b=2 give 0:::a=1;b=2: .
        var fullString = string.Join(":",
            userId.ToString(),
            Uri.EscapeDataString(platformId),
            strings,
            ints,
            floats
        );

        return fullString;
    }

    // Assumes buffer is encrypted byte[] written in UTF8
    public static UserData ReadFromBuffer(byte[] buffer)
    {
        var dataModelString = System.Text.Encoding.UTF8.GetString(buffer);

        return ReadFromBuffer(dataModelString);
    }

    public static UserData ReadFromBuffer(string data)
    {
        // Called on PlayerPrefs data too, which SaveToPlayerPrefs stores encrypted as well.
        data = Encrypter.DecryptFromString(data, string.Empty);

        Dictionary<string, string> strings = new Dictionary<string, string>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        Dictionary<string, float> floats = new Dictionary<string, float>();

        // Any other section count gives a fresh user with userId 0 and no values, and the data is
        // dropped.
        string[] sections = data.Split(':');
        if(sections.Length != 5)
        {
            // Fresh user
            return new UserData();
        }

        string userIdString = sections[0];
        string platformId = Uri.UnescapeDataString(sections[1]);
        string strs = sections[2];
        string intStr = sections[3];
        string floatStr = sections[4];

        // Load up string dictionary
        string[] stringPairs = strs.Split(';');
        for (int i = 0; i < stringPairs.Length; i++)
        {
            // Empty pieces are skipped, which covers an empty section.
            if (stringPairs[i].Length > 0)
            {
                string[] pair = stringPairs[i].Split('=');
                // Keys and values are escaped, so each pair splits in two. A duplicate key throws.
                strings.Add(Uri.UnescapeDataString(pair[0]), Uri.UnescapeDataString(pair[1]));
            }
        }

        // Load up int dictionary
        string[] intPairs = intStr.Split(';');
        for (int i = 0; i < intPairs.Length; i++)
        {
            if (intPairs[i].Length > 0)
            {
                string[] pair = intPairs[i].Split('=');
                // Values are parsed without unescaping, and int.Parse throws on any non-numeric
                // text, which stops the whole load.
                ints.Add(Uri.UnescapeDataString(pair[0]), int.Parse(pair[1]) );
            }
        }

        // Load up float dictionary
        string[] floatPairs = floatStr.Split(';');
        for (int i = 0; i < floatPairs.Length; i++)
        {
            if (floatPairs[i].Length > 0)
            {
                string[] pair = floatPairs[i].Split('=');
                // float.Parse reads with the current culture, the same formatting GetDataString
                // wrote with.
                floats.Add(Uri.UnescapeDataString(pair[0]), float.Parse(pair[1]) );
            }
        }

        // The id comes from the stored data rather than from a caller, so both loaders return
        // whatever id was saved.
        return new UserData(int.Parse(userIdString), strings, ints, floats, platformId);
    }
    #endregion

    public bool IsUserAGuest(int userId)
    {
        return false;
    }

    #region persistence

    // Serialize and save to persistant data path
    public void SaveToFile()
    {       
        string dataDirPath = Path.Combine(Application.persistentDataPath, "Saves");
        
        // The settings user goes to ds_settings.dat at the top of the persistent data path; every
        // other id writes the same Saves/ds_save.dat. The Saves folder is created even when saving
        // settings.
        string savePath = (userId == UserDataManager.SettingsUserId) ? Path.Combine(Application.persistentDataPath, "ds_settings.dat") : Path.Combine(Application.persistentDataPath, "Saves/ds_save.dat");

        // Make sure data save path exists
        if (!Directory.Exists(dataDirPath))
        {
            Directory.CreateDirectory(dataDirPath);
        }

        // Make sure save file exists
        if (!File.Exists(savePath))
        {
            // Dispose closes the handle that File.Create opens, so WriteAllBytes below can open
            // the file.
            File.Create(savePath).Dispose();
        }                    

        File.WriteAllBytes(savePath, WriteToBuffer());
    }

    // Load and deserialize user info from file
    public static UserData LoadFromFile(int userId = 0)
    {
        // Uses the same path choice as SaveToFile. A missing file gives
        // UserDataManager.CreateNewUser with the requested id.
        string savePath = (userId == UserDataManager.SettingsUserId) ? Path.Combine(Application.persistentDataPath, "ds_settings.dat") : Path.Combine(Application.persistentDataPath, "Saves/ds_save.dat");

        // Make sure data save path exists
        if (!File.Exists(savePath))
        {
            return UserDataManager.CreateNewUser(userId);
        }

        var buffer = File.ReadAllBytes(savePath);

        return UserData.ReadFromBuffer(buffer);
    }

    // Serialize and save to PlayerPrefs
    public void SaveToPlayerPrefs()
    {
        // Stores the same encrypted text that WriteToBuffer produces, as a string rather than
        // bytes.
        string data = Encrypter.EncryptToString(GetDataString(), string.Empty);

        var userIds = GetUserIdsInPlayerPrefs();

        // Add user id to id list, so we know what users are in prefs
        if (!userIds.Contains(this.userId))
        {
            var idsString = PlayerPrefs.GetString("UD_IDS");
            // Appends a comma and the id. Starting from an empty list this gives a leading comma,
            // as in ",3", which GetUserIdsInPlayerPrefs drops with RemoveEmptyEntries.
            idsString += "," + this.userId.ToString();
            PlayerPrefs.SetString("UD_IDS", idsString);
        }

        PlayerPrefs.SetString("UD_" + this.userId.ToString(), data);
        // Writes the changed prefs to disk, after both the id list and the data entry are set.
        PlayerPrefs.Save();
    }

    // Load and deserialize user info from PlayerPrefs
    public static UserData LoadFromPlayerPrefs(int userId)
    {
        // PlayerPrefs returns an empty string for a missing key, so an unknown id gives a blank
        // user that keeps the requested id.
        var data = PlayerPrefs.GetString("UD_" + userId.ToString());
        
        // User doesn't exist, return empty data
        if (string.IsNullOrEmpty(data))
        {
            return new UserData(userId);
        }

        return UserData.ReadFromBuffer(data);
    }

    public static List<UserData> LoadAllFromPlayerPrefs()
    {
        var users = new List<UserData>();

        // Get ids of all users in player prefs
        var userIds = GetUserIdsInPlayerPrefs();

        for (int i = 0; i < userIds.Count; i++)
        {
            var data = PlayerPrefs.GetString("UD_" + userIds[i].ToString());

            // Users come back in the order their ids appear in UD_IDS.
            users.Add(UserData.ReadFromBuffer(data));
        }

        return users;
    }

    public static void DeleteFromPlayerPrefs(int userId)
    {
        // Remove user from user id list
        var userIds = GetUserIdsInPlayerPrefs();
        if (userIds.Contains(userId))
        {
            userIds.Remove(userId);

            // Rewrites the list without a leading comma. The UD_ entry is deleted below even if
            // the id was not in the list.
            var idsString = string.Join(",", userIds.Select(x => x.ToString()).ToArray());
            PlayerPrefs.SetString("UD_IDS", idsString);
        }

        PlayerPrefs.DeleteKey("UD_" + userId.ToString());
        PlayerPrefs.Save();
    }

    // Returns list of user IDs that exist in player prefs, saved comma-separated separated under key "UD_IDS"
    public static List<int> GetUserIdsInPlayerPrefs()
    {
        int[] userIds = new int[0];

        var idsString = PlayerPrefs.GetString("UD_IDS");
        if (!string.IsNullOrEmpty(idsString))
        {
            var ids = idsString.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
            userIds = new int[ids.Length];

            for (int i = 0; i < ids.Length; i++)
            {
                // int.Parse throws on a non-numeric entry. This list is read by the save, load-all
                // and delete paths, so such an entry stops all three.
                userIds[i] = int.Parse(ids[i]);
            }
        }

        return new List<int>(userIds);
    }

    #endregion
}
