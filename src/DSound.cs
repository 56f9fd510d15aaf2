/*
 * One sound entry's file names and playback flags, plus the logic that picks a file.
 * GetRandomSound first returns an alternate file when a special build flag matches. Otherwise it
 * either draws from filePool without repeats, optionally refilling the pool once it is empty, or
 * picks any entry of files at random. The static and instance lookups search files and
 * alternateFiles, or the whole UnitySheetsData.Sound table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DSound {
	public string id;
	public bool isVO;
	public float volume;
	public bool playOnController;
	public bool stopIfVoicePlaying;
	public bool nonRepeatPlay;
	public bool refillPool;// if nonRepeatPlay is true, this let's you say if once all played, restart
	public string[] files;
	public string[] alternateFiles;
	
	/// <summary>
	/// Files not yet drawn in the current non-repeat cycle; it stays null until it is first needed.
	/// </summary>
	protected List<string> filePool;

	public DSound() {

	}

	public DSound(string id, bool isVO, float volume, bool playOnController, bool stopIfVoicePlaying, bool nonRepeatPlay, bool refillPool, string[] files, string[] alternateFiles) {
		this.id = id;
		this.isVO = isVO;
		this.volume = volume;
		this.playOnController = playOnController;
		this.stopIfVoicePlaying = stopIfVoicePlaying;
		this.nonRepeatPlay = nonRepeatPlay;
		this.refillPool = refillPool;
		this.files = files;
		this.alternateFiles = alternateFiles;
		if (nonRepeatPlay) {
			filePool = new List<string>(files);
		}
	}

	/// <summary>
	/// Returns -1 when no pool exists yet, which is always the case when nonRepeatPlay is false.
	/// </summary>
	public int pooledFilesRemaining {
		get {
			if (filePool != null) {
				return filePool.Count;
			}
			return -1;
		}
	}

	public string GetSoundAtIndex(int index) {
		return files[index];
	}

	public string GetRandomSound() {
		// Each recognised flag selects one position in alternateFiles. For example, "DT" selects
		// position 1 and needs at least 2 alternates. An unknown flag, or too few alternates,
		// falls through to normal selection.
		if (!String.IsNullOrEmpty(AppMain.instance.specialBuildFlag) && id != "DS_reactions_bad") {
			int index = -1;
			switch (AppMain.instance.specialBuildFlag) {
				case ("KF"):
					index = 0;
					break;
				case ("DT"):
					index = 1;
					break;
				case ("PG"):
					index = 2;
					break;
				case ("YT"):
					index = 3;
					break;
				case ("GJ"):
					index = 4;
					break;
			}
			if (index >= 0 && alternateFiles.Length >= (index + 1)) {
				return alternateFiles[index];
			}
		}
		// only for KF build
		if (id == "DS_reactions_bad" && AppMain.instance.specialBuildFlag == "KF") {
			// This replaces files on the object for good. An existing filePool keeps the old names
			// until it is refilled.
			files = alternateFiles;
		}
		// normal behavior
		if (nonRepeatPlay) {
			if (filePool == null) {
				filePool = new List<string>(files);
			}else if (filePool != null && filePool.Count == 0 && refillPool) {
				filePool = new List<string>(files);
			}
			if (filePool.Count > 0) {
				string randomSound = filePool[UnityEngine.Random.Range(0, filePool.Count)];
				// Remove deletes only the first equal entry, so a name listed twice in files can
				// be drawn twice in one cycle.
				filePool.Remove(randomSound);
				return randomSound;
			}else {
				// empty string, because we cannot play anything
				return String.Empty;
			}
		}else {
			return files[UnityEngine.Random.Range(0, files.Length)];
		}
	}

	public int GetIndexOfFileName(string fileName) {
		for (int i = 0; i < files.Length; i++) {
			if (files[i] == fileName) {
				return i;
			}
		}
		Debug.LogError("DID NOT FIND FILENAME FOR " + fileName);
		// A missing name returns 0, the same as a match at the first position; only the error log
		// tells the two apart.
		return 0;
	}

	public static DSound GetSoundOfFile(string fileName) {
		// Returns the first sound in table order whose files or alternateFiles contain the name.
		foreach (DSound s in UnitySheetsData.Sound) {
			if (s.ContainsFile(fileName)) {
				return s;
			}
		}
		return null;
	}

	public bool ContainsFile(string fileName) {
		foreach (string f in files) {
			if (f == fileName) {
				return true;
			}
		}
		foreach (string f in alternateFiles) {
			if (f == fileName) {
				return true;
			}
		}
		return false;
	}
}
