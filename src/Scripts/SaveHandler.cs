using System;
using System.Collections.Generic;

/// <summary>
/// Every path is SAVE_FOLDER_DIRECTORY + fileName + fileType, and "?tag=" + tag addresses one value
/// in that file. Save(true, "Settings", ".txt", "SoundMuted") writes
/// "Sequence_Nine/Settings.txt?tag=SoundMuted".
/// </summary>
public static class SaveHandler {
    public readonly static string SAVE_FOLDER_DIRECTORY = "Sequence_Nine/";
    /// <summary>
    /// Saves a tag class with a custom variable to local system files.
    /// </summary>
    /// <param name="fileName">The string reference to the save.</param>
    /// <param name="value">The value to store.</param>
    /// <param name="tag">The string reference to the tag.</param> 
    public static void Save<T>(T value, string fileName, string fileType, string tag) {
        // A fileType without '.' logs and returns before anything is written.
        if (!fileType.Contains(".")) {
            UnityEngine.Debug.LogError("File type must contain a '.'");
            return;
        }
        fileName = fileName + fileType;
        ES2.Save<T>(value, SAVE_FOLDER_DIRECTORY + fileName + "?tag=" + tag);
        // Raised on every single-tag save. For a T that is not LevelSaveState, such as bool,
        // handlers receive null.
        if (SaveEventHandler.OnLevelSaved != null) {
            SaveEventHandler.OnLevelSaved(value as LevelSaveState);
        }
    }

    /// <summary>
    /// Saves a tag class with a custom variable to local system files.
    /// </summary>
    /// <param name="fileName">The string reference to the save.</param>
    /// <param name="value">The value to store.</param>
    /// <param name="tags">The string reference to the tags.</param> 
    public static void Save<T>(T value, string fileName, string fileType, params string[] tags) {
        // Writes the same value under each tag and never raises OnLevelSaved. A call with exactly
        // one tag string binds to the overload above instead.
        if (!fileType.Contains(".")) {
            UnityEngine.Debug.LogError("File type must contain a '.'");
            return;
        }
        fileName = fileName + fileType;
        foreach (string tag in tags) ES2.Save<T>(value, SAVE_FOLDER_DIRECTORY + fileName + "?tag=" + tag);
    }

    public static void Save<T>(T[] values, string fileName, string fileType, params string[] tags) {
        if (!fileType.Contains(".")) {
            UnityEngine.Debug.LogError("File type must contain a '.'");
            return;
        }
        // Values and tags pair by index. A count mismatch aborts before any write.
        if (values.Length != tags.Length) {
            UnityEngine.Debug.LogError("values amount does not match tags amount");
            return;
        }
        fileName += fileType;
        for (int i = 0; i < tags.Length; i++) ES2.Save<T>(values[i], SAVE_FOLDER_DIRECTORY + fileName + "?tag=" + tags[i]);
    }

    /// <summary>
    /// Checks if a tag key exists in a file.
    /// </summary>
    /// <param name="fileName">The string reference to the save.</param>
    /// <param name="tag">The string reference to the tag.</param>  
    public static bool SaveExists(string fileName, string fileType, string tag) {
        if (!fileType.Contains(".")) {
            UnityEngine.Debug.LogError("File type must contain a '.'");
            return false;
        }
        fileName = fileName + fileType;
        // A null or empty tag checks whether the file itself exists.
        if (String.IsNullOrEmpty(tag)) return ES2.Exists(SAVE_FOLDER_DIRECTORY + fileName);
        else return ES2.Exists(SAVE_FOLDER_DIRECTORY + fileName + "?tag=" + tag);
    }


    /// <summary>
    /// Checks if a file exists.
    /// </summary>
    /// <param name="fileName">The string reference to the save.</param>
    public static bool SaveExists(string fileName, string fileType) {
        if (!fileType.Contains(".")) {
            UnityEngine.Debug.LogError("File type must contain a '.'");
            return false;
        }
        fileName = fileName + fileType;
        return ES2.Exists(SAVE_FOLDER_DIRECTORY + fileName);
    }

    /// <summary>
    /// Loads a save tag value from the local system.
    /// </summary>
    /// <param name="fileName">The string reference to the save.</param>
    /// <param name="tag">The string reference to the tag.</param> 
    public static T Load<T>(string fileName, string fileType, string tag, T defaultValue = default(T)) where T: new(){
        // Reading a missing tag creates the file, stores defaultValue (or new T() when it is null)
        // and returns it without raising OnLevelLoaded. A Load therefore always leaves the tag
        // saved.
        T value;
        if (!SaveExists(fileName, fileType, tag)) {
            ES2Writer.Create(SAVE_FOLDER_DIRECTORY + fileName + fileType).Dispose();
            if (defaultValue == null) defaultValue = new T();
            Save<T>(defaultValue, fileName, fileType, tag);
            return defaultValue;
        }
        fileName = fileName + fileType;
        value = ES2.Load<T>(SAVE_FOLDER_DIRECTORY + fileName + "?tag=" + tag);
        if (SaveEventHandler.OnLevelLoaded != null) {
            SaveEventHandler.OnLevelLoaded(value as LevelSaveState);
        }
        return value;
    }

    /// <summary>
    /// Loads a save tag value from the local system.
    /// </summary>
    /// <param name="fileName">The string reference to the save.</param>
    /// <param name="tags">The string reference to the tags.</param> 
    public static T[] Load<T>(string fileName, string fileType, T defaultValue, params string[] tags) where T : new() {
        // One Load per tag, in tag order; missing tags get defaultValue written.
        List<T> results = new List<T>();
        foreach (string tag in tags) {
            results.Add(Load<T>(fileName, fileType, tag, defaultValue));
        }
        return results.ToArray();
    }


    /// <summary>
    /// Deletes a save file from the local system.
    /// </summary>
    /// <param name="fileName">The string reference to the save.</param> 
    public static void Delete(string fileName, string fileType) {
        if (!SaveExists(fileName, fileType)) {
            UnityEngine.Debug.LogError("File " + fileName + ", does not exist");
            return;
        }
        fileName = fileName + fileType;
        ES2.Delete(SAVE_FOLDER_DIRECTORY + fileName);
    }

    public static void Delete(string fileName, string fileType, string tag) {
        if (!SaveExists(fileName, fileType, tag)) {
            UnityEngine.Debug.LogError("File " + fileName + ", does not exist");
            return;
        }
        fileName = fileName + fileType;
        ES2.Delete(SAVE_FOLDER_DIRECTORY + fileName + "?tag=" + tag);
    }

    public static void Delete(string fileName, string fileType, string[] tags) {
        // The file must exist; tags not found in it are skipped without a log.
        if (!SaveExists(fileName, fileType)) {
            UnityEngine.Debug.LogError("File " + fileName + ", does not exist");
            return;
        }
        foreach (string tag in tags) {
            if (SaveExists(fileName, fileType, tag)) Delete(fileName, fileType, tag);
        }
    }

    /// <summary>
    /// Deletes all save files
    /// </summary>
	public static void Nuke() {
        // Deletes every file ES2 lists in the save folder. OnSavesNuked is raised even when there
        // were none.
        string[] files = ES2.GetFiles(SAVE_FOLDER_DIRECTORY);
        int i;
        for (i = 0; i < files.Length; i++){

            ES2.Delete(SAVE_FOLDER_DIRECTORY + files[i]);
        }
		if (SaveEventHandler.OnSavesNuked != null){
			SaveEventHandler.OnSavesNuked();
		}
	}
}
