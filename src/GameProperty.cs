/*
 * Lazily created singleton holding the sound on/off flag; the flag is static and starts true, so
 * sound defaults to on.
 */
using UnityEngine;

public class GameProperty {

	private static GameProperty instance;

	private GameProperty(){
	}

	private static bool 	openSound = true;

	public static GameProperty GetInstance(){

		if (instance == null) {
			instance = new GameProperty ();
		}

		return instance;
   }

	public void SetOpenSound(bool _openSound){
		openSound = _openSound;
	}

	public bool GetOpenSound(){
		return openSound;
	}

}
