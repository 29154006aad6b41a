/*
 * Lookup table from level keys such as 3_4 to the background and extra sound names for that level.
 * The singleton's constructor fills a static Hashtable with sixteen entries, chapters 1 to 4 with
 * four levels each. GetLevelSound casts the stored entry back to LevelSoundModel.
 */
using System;
using System.Collections;
using UnityEngine;

public class LevelSoundManager
{
	static Hashtable levelSounds;

	LevelSoundManager ()
	{
		levelSounds = new Hashtable ();
		// Chapter 1 and levels 4_1 to 4_3 store the string "0" as add_sound instead of a sound
		// name. Levels 3_4 and 4_4 carry their own add sound, while 3_1 to 3_3 share one.
		levelSounds.Add ("1_1", new LevelSoundModel ("1_1", "chapter_bg_1_1","0"));
		levelSounds.Add ("1_2", new LevelSoundModel ("1_2", "chapter_bg_1_234","0"));
		levelSounds.Add ("1_3", new LevelSoundModel ("1_3", "chapter_bg_1_234","0"));
		levelSounds.Add ("1_4", new LevelSoundModel ("1_4", "chapter_bg_1_234","0"));
		levelSounds.Add ("2_1", new LevelSoundModel ("2_1", "chapter_bg_2_1234","chapter_add_2_1234"));
		levelSounds.Add ("2_2", new LevelSoundModel ("2_2", "chapter_bg_2_1234","chapter_add_2_1234"));
		levelSounds.Add ("2_3", new LevelSoundModel ("2_3", "chapter_bg_2_1234","chapter_add_2_1234"));
		levelSounds.Add ("2_4", new LevelSoundModel ("2_4", "chapter_bg_2_1234","chapter_add_2_1234"));
		levelSounds.Add ("3_1", new LevelSoundModel ("3_1", "chapter_bg_3_1234","chapter_add_3_123"));
		levelSounds.Add ("3_2", new LevelSoundModel ("3_2", "chapter_bg_3_1234","chapter_add_3_123"));
		levelSounds.Add ("3_3", new LevelSoundModel ("3_3", "chapter_bg_3_1234","chapter_add_3_123"));
		levelSounds.Add ("3_4", new LevelSoundModel ("3_4", "chapter_bg_3_1234","chapter_add_3_4"));
		levelSounds.Add ("4_1", new LevelSoundModel ("4_1", "chapter_bg_4_1234","0"));
		levelSounds.Add ("4_2", new LevelSoundModel ("4_2", "chapter_bg_4_1234","0"));
		levelSounds.Add ("4_3", new LevelSoundModel ("4_3", "chapter_bg_4_1234","0"));
		levelSounds.Add ("4_4", new LevelSoundModel ("4_4", "chapter_bg_4_1234","chapter_add_4_4"));
	}

	static  LevelSoundManager instance = null;

	public static  LevelSoundManager GetInstance ()
	{
		if (instance == null) {
			instance = new LevelSoundManager ();
		}

		return instance;
	}

	public  LevelSoundModel GetLevelSound (string name)
	{
		// For an unknown key the Hashtable indexer returns null and the cast passes it through, so
		// callers get null rather than an exception.
		return (LevelSoundModel)levelSounds [name];
	}
}

public class LevelSoundModel {
	public string name;
	public string bg_sound;
	public string add_sound;

	public LevelSoundModel(String _name,String _bg_sound,String _add_sound){
		name = _name;
		bg_sound = _bg_sound;
		add_sound = _add_sound;
	}
}
