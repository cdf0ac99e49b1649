/*
 * Reads and writes the player's saved state through PlayerPrefs keys: gold, best score, chosen
 * hero, unlocked heroes, current world, audio and music switches, play counters, the rating flag
 * and the daily lotto. Each getter supplies a default when its key is missing, and the setters go
 * straight to PlayerPrefs, so the methods need no calling order. The class keeps no state of its
 * own beyond constants.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//------------------------
//      GameDataManager : the game's saved data, kept in PlayerPrefs
//------------------------

public class GameDataManager {

	/// <summary>
	/// This hero counts as unlocked with no saved key, and it is the default for both the current
	/// hero and the lotto hero.
	/// </summary>
	public const string FREE_CHARACTER = "/setHero01/Viking_main";
	private const string GAME_SCENE = "game_scene";
	private const string DATE_FORMAT = "o";

	public int GetGameGold(){
		return PlayerPrefs.GetInt("game_gold", 0);
	}
	// adds to the saved gold
	public void SetGameGold(int gold){
		PlayerPrefs.SetInt("game_gold", GetGameGold() + gold);
	}
	public void UseGameGold(int gold){
		// Subtracts without checking the balance, so the saved gold can go below zero.
		PlayerPrefs.SetInt("game_gold", GetGameGold() - gold);
	}

	public int GetGameScore(){
		return PlayerPrefs.GetInt("game_score", 0);
	}
	public void SetGameScore(int score){
		PlayerPrefs.SetInt("game_score", score);
	}

	public bool GetPlayerIsCheated(){
		// Only the value 1 counts as true, and this class never writes the key.
		return PlayerPrefs.GetInt("player_cheated", 0) == 1;
	}

	public string GetSelectCurrentCharacter(){
		return PlayerPrefs.GetString("current_character", FREE_CHARACTER);
	}
	public void SetSelectCurrentCharacter(string characterPath){
		PlayerPrefs.SetString("current_character", characterPath);
	}

	public void UnlockACharacter(string characterPath){
		// The key is "unlocked" plus the path, e.g. unlocked/setHero01/Viking_main.
		PlayerPrefs.SetInt("unlocked" + characterPath, 1);
	}
	public bool getThisCharacterUnlockedState(string characterPath){
		return characterPath == FREE_CHARACTER || PlayerPrefs.GetInt("unlocked" + characterPath, 0) == 1;
	}
	/// <summary>
	/// Makes one entry per path, true when the hero is unlocked; a repeated path keeps a single
	/// entry.
	/// </summary>
	public Dictionary<string, bool> GetCharacterData(string[] characterPaths){
		Dictionary<string, bool> _data = new Dictionary<string, bool>();
		foreach (string _path in characterPaths){
			_data[_path] = getThisCharacterUnlockedState(_path);
		}
		return _data;
	}
	// unlocks the purchased ones, never locks one
	public void SetCharacterData(string[] characterPaths, bool[] alreadyPurchased){
		// Stops at the shorter array, so extra entries in either one are ignored.
		for (int i = 0; i < characterPaths.Length && i < alreadyPurchased.Length; i++){
			if (alreadyPurchased[i]) UnlockACharacter(characterPaths[i]);
		}
	}

	public LEVEL_TYPE GetCurrentWorld(){
		// Stored as the enum's int, defaulting to KINGDOM_CITY.
		return (LEVEL_TYPE)PlayerPrefs.GetInt("current_world", (int)LEVEL_TYPE.KINGDOM_CITY);
	}
	public void SetCurrentWorld(LEVEL_TYPE world){
		PlayerPrefs.SetInt("current_world", (int)world);
	}
	public string GetSceneToLoad(){
		return GAME_SCENE;
	}

	public bool GetAllGameAudioSetting(){
		return PlayerPrefs.GetInt("audio_setting", 1) == 1;
	}
	public void SetAllGameAudioSetting(bool on){
		PlayerPrefs.SetInt("audio_setting", on ? 1 : 0);
	}
	public bool GetAllGameMusicSetting(){
		return PlayerPrefs.GetInt("music_setting", 1) == 1;
	}
	public void SetAllGameMusicSetting(bool on){
		PlayerPrefs.SetInt("music_setting", on ? 1 : 0);
	}

	public int GetAmountOfPlays(){
		return PlayerPrefs.GetInt("amount_of_plays", 0);
	}
	/// <summary>
	/// Adds one per call; there is no setter for an exact value.
	/// </summary>
	public void SetAmountOfPlays(){
		PlayerPrefs.SetInt("amount_of_plays", GetAmountOfPlays() + 1);
	}
	public int GetNumberOfGame_Played(){
		return PlayerPrefs.GetInt("games_played", 0);
	}
	public void SetNumberOfGame_Played(){
		PlayerPrefs.SetInt("games_played", GetNumberOfGame_Played() + 1);
	}
	public int GetShowGame_Num(){
		return PlayerPrefs.GetInt("show_game_num", 0);
	}
	public void SetShowGame_Num(int number){
		PlayerPrefs.SetInt("show_game_num", number);
	}
	public bool GetRatingGiven(){
		return PlayerPrefs.GetInt("rating_given", 0) == 1;
	}
	public void SetRatingGiven(){
		PlayerPrefs.SetInt("rating_given", 1);
	}

	// the lotto: a daily gift
	public void SetLottoPlay_DateTime(string giftCharacterPath){
		// Stores the current time in round-trip "o" form together with the gift hero; the next
		// lotto is due 24 hours later.
		PlayerPrefs.SetString("lotto_date", DateTime.Now.ToString(DATE_FORMAT));
		PlayerPrefs.SetString("lotto_character", giftCharacterPath);
	}
	public string GetLottoChar(){
		return PlayerPrefs.GetString("lotto_character", FREE_CHARACTER);
	}
	public TimeSpan GetTimeLeftToNext_Lotto(){
		string _date = PlayerPrefs.GetString("lotto_date", string.Empty);
		// With no saved date the result is zero, so the first lotto is available at once.
		if (_date.Length == 0) return TimeSpan.Zero;
		// E.g. saved at 08:00 and now 20:00 the same day: 08:00 + 24h - 20:00 = 12 hours left. A
		// negative span means the lotto is overdue. A malformed saved string makes DateTime.Parse
		// throw.
		return DateTime.Parse(_date, null, System.Globalization.DateTimeStyles.RoundtripKind).AddHours(24) - DateTime.Now;
	}
	public bool CanWePlayLotto(){
		return GetTimeLeftToNext_Lotto() <= TimeSpan.Zero;
	}
}
