/*
 * Draws an immediate-mode debug panel for live-editing the SceneryRepository on the same object.
 * In its expanded view you pick a difficulty group, type in its two spawn times and set each
 * module's spawn weight with a slider. Every edit is written straight into the repository's
 * arrays, and all drawing is scaled by the matrix built in Start from scale.
 */
using UnityEngine;
using System;

public class DebugModulSpawnInGroupGui : MonoBehaviour 
{
    public float gapBetween = 5f;

    public float scale = 1.5f;
    SceneryRepository repo;
    Matrix4x4 guiMatrix;

    int groupNumber = 0;
	bool collapsed = true;

    Vector2 scrollPosition = new Vector2();

    /// <summary>
    /// Without a repository on this object the component disables itself, which stops Unity from
    /// calling OnGUI.
    /// </summary>
    void Awake()
    {
        repo = GetComponent<SceneryRepository>();
        if(repo == null)
        {
            enabled = false;
        }
    }

    void Start()
    {
        var scaleVector = new Vector3(scale, scale, 1.0f);
        guiMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scaleVector);
    }

    void OnGUI()
    {
        // GUI.matrix is global to immediate-mode drawing, so it is set on every call before
        // anything is drawn.
        GUI.matrix = guiMatrix;

		if (collapsed)
		{
			if(GUI.Button(new Rect(10, 25, 100, 40), "SpawnRates"))
			{
				collapsed = false;
			}
		}
		else
		{
			
			if(GUI.Button(new Rect(10, 25, 100, 40), "SpawnRates"))
			{
				collapsed = true;
			}

	        float groupHeight = 60.0f;

	        Rect space = new Rect(10, 60, 300, groupHeight);

	        GUI.BeginGroup(space);
	        GUI.Label(new Rect(0, 0, 60, 30), "Group: " + groupNumber);
	        // The arrows keep the group index between 0 and the last group, so they stop at either
	        // end.
	        if(GUI.Button(new Rect(70, 0, 30, 20), "<"))
	        {
	            if(groupNumber > 0)
	            {
	                groupNumber -= 1;
	            }
	        }
	        if(GUI.Button(new Rect(105, 0, 30, 20), ">"))
	        {
	            if(groupNumber < repo.difficultyGroups.Length - 1)
	            {
	                groupNumber = groupNumber + 1;
	            }
	        }
	        GUI.Label(new Rect(10, 20, 70, 20), "Time after:");
	        // The field text is parsed back every frame with Convert.ToSingle under the current
	        // culture. Text that fails to parse, such as an emptied field, throws and resets the
	        // time to 0.
	        try
	        {
	            string res = Convert.ToString(repo.difficultyGroups[groupNumber].timeAfterSpawn);
	            repo.difficultyGroups[groupNumber].timeAfterSpawn = Convert.ToSingle(GUI.TextField(new Rect(90, 20, 70, 20), res));
	        }
	        catch
	        {
	            repo.difficultyGroups[groupNumber].timeAfterSpawn = 0;
	        }

	        GUI.Label(new Rect(10, 40, 70, 20), "Time until:");
	        try
	        {
	            string res = Convert.ToString(repo.difficultyGroups[groupNumber].timeUntilSpawn);
	            repo.difficultyGroups[groupNumber].timeUntilSpawn = Convert.ToSingle(GUI.TextField(new Rect(90, 40, 70, 20), res));
	        }
	        catch
	        {
	            repo.difficultyGroups[groupNumber].timeUntilSpawn = 0;
	        }
	        GUI.EndGroup();

	        bool alwaysShowHorizontal = true;
	        // Content height assumes 50 pixels per module. When that is shorter than the visible
	        // area, Screen.height/scale - 130, it is padded to fill it and the horizontal bar is
	        // hidden. For example, scale 1.5 and screen height 960 give 510, so 8 modules (400)
	        // are padded to 510.
	        float scrollHeight = repo.difficultyGroups[groupNumber].modulPrefabs.Length * 50;

	        if(scrollHeight < Screen.height/scale - 130)
	        {
	            scrollHeight = Screen.height/scale - 130;
	            alwaysShowHorizontal = false;
	        }

	        scrollPosition = GUI.BeginScrollView(
	            new Rect(0, 130, 210, Screen.height/scale - 130), 
	            scrollPosition, new Rect(0, 0, 0, scrollHeight), 
	            false,
	            alwaysShowHorizontal);


	        for(int i=0; i < repo.difficultyGroups[groupNumber].modulPrefabs.Length; ++i)
	        {
	            RenderSpawnrateSlider(i, repo.difficultyGroups[groupNumber].modulPrefabs[i]);
	        }

	        GUI.EndScrollView();
		}
    }

    private void RenderSpawnrateSlider(int index, SpawnableModul modul)
    {
        float gHeight = 40.0f;
        // Rows stack every gHeight + gapBetween pixels, which is 45 with the defaults, so row 3
        // starts at 135.
        Rect space = new Rect(10, (gHeight + gapBetween) * index, 300, gHeight);

        //group start group render groupal egyetembe
        GUI.BeginGroup(space);
        GUI.Label(new Rect(0, 0, 200, 30), modul.modulPrefab.name);
        GUI.Label(new Rect(15, 20, 30, 30), string.Format("{0:0.00}", modul.weight));
        // The slider limits weights to 0 through 5, and its value is written straight back to the
        // module.
        modul.weight = GUI.HorizontalSlider(new Rect(80, 25, 100, 10), modul.weight, 0, 5f);

        GUI.EndGroup();
    }
}
