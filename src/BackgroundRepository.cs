/*
 * Holds the weighted background module prefabs and the main menu module, and finds itself through
 * a scene lookup on first access.
 */
using UnityEngine;

public class BackgroundRepository : MonoBehaviour {
	public SpawnableModul[] backgroundModulPrefabs;
	public Modul mainMenuModul;

	private static BackgroundRepository instance;
	public static BackgroundRepository Instance {
		get {
			if ( instance == null ) {
				instance = FindObjectOfType<BackgroundRepository>();
			}
			return instance;
		}
	}
}
