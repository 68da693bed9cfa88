/*
 * Applies one of six environment presets. Each preset sets the textures of three shared materials,
 * the skybox and the directional light colour, and chooses which of _jungle or _desert is active.
 * Start picks the preset from the stored GPSeason preference, and during play keys 1 and 2 step
 * through the presets in array order. Presets are selected by comparing mySeason against the names
 * in season, so the two lists must stay in step.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour {
	/// <summary>
	/// Preset names in index order; Start fills this array before changeSeason or Update read it.
	/// </summary>
	string[] season;
	/// <summary>
	/// Position used by the 1 and 2 keys; it starts at 0 whatever preset Start applied.
	/// </summary>
	int index = 0;
	private string mySeason;

	public Material ground;
	public Material trees;
	public Material ground_rocks;

	public Texture2D spring_Ground;
	public Texture2D spring_Trees;
	public Texture2D spring_ground_rocks;

	public Texture2D snow_Ground;
	public Texture2D snow_Trees;
	public Texture2D snow_ground_rocks;

	public Texture2D autumn_Ground;
	public Texture2D autumn_Trees;
	public Texture2D autumn_ground_rocks;


	public Material currentSkybox;

	public Material spring;
	public Material spring_dusk;
	public Material snow;
	public Material snow_dusk;
	public Material autumn;
	public Material autumn_dusk;

	public Light directionalLightObj;

	public Color32 DirectionLightColor_SpringDay;
	public Color32 DirectionLightColor_SpringDust;

	public Color32 DirectionLightColor_SnowDay;
	public Color32 DirectionLightColor_SnowDust;

	public Color32 DirectionLightColor_AutumnDay;
	public Color32 DirectionLightColor_AutumnDust;

	public GameObject _jungle;
	public GameObject _desert;

	// Use this for initialization
	void Start () {
		season = new string[6];
		season[0] = "spring";
		season[1] = "spring_dusk";
		season[2] = "snow";
		season[3] = "snow_dusk";
		season[4] = "autumn";
		season[5] = "autumn_dusk";
		// A missing or unrecognised GPSeason value matches none of these branches, which leaves
		// the scene as authored and mySeason unset.
		if(PlayerPrefs.GetString("GPSeason").Equals("Spring"))
        {
            mySeason = season[0];
            changeSeason(0);
        }
        else if (PlayerPrefs.GetString("GPSeason").Equals("Snow"))
        {
            mySeason = season[2];
            changeSeason(2);
        }
        else if (PlayerPrefs.GetString("GPSeason").Equals("Autumn"))
        {
            // The stored value Autumn selects index 5, the dusk variant, not index 4.
            mySeason = season[5];
            changeSeason(5);
        }
	}
		
	/// <summary>
	/// Each branch sets the same five things in the same order, so a new preset needs both an entry
	/// in season and a branch here. The Dust colour fields serve the dusk presets.
	/// </summary>
	void changeSeason(int indexer) {
		mySeason = season[indexer];
		if(mySeason.Equals("spring")) {
			_jungle.SetActive (true);
			_desert.SetActive (false);
			
			ground.mainTexture = spring_Ground;
			trees.mainTexture = spring_Trees;
			ground_rocks.mainTexture = spring_ground_rocks;
			
			RenderSettings.skybox = spring;
			directionalLightObj.color = DirectionLightColor_SpringDay;
		}else if (mySeason.Equals("spring_dusk")) {
			_jungle.SetActive (true);
			_desert.SetActive (false);


			ground.mainTexture = spring_Ground;
			trees.mainTexture = spring_Trees;
			ground_rocks.mainTexture = spring_ground_rocks;
			
			RenderSettings.skybox = spring_dusk;
			directionalLightObj.color = DirectionLightColor_SpringDust;
		}else if(mySeason.Equals("snow")) {
			_jungle.SetActive (true);
			_desert.SetActive (false);

			ground.mainTexture = snow_Ground;
			trees.mainTexture = snow_Trees;
			ground_rocks.mainTexture = snow_ground_rocks;
			
			RenderSettings.skybox = snow;
			directionalLightObj.color = DirectionLightColor_SnowDay;
		}else if (mySeason.Equals("snow_dusk")) {
			_jungle.SetActive (true);
			_desert.SetActive (false);


			ground.mainTexture = snow_Ground;
			trees.mainTexture = snow_Trees;
			ground_rocks.mainTexture = snow_ground_rocks;
			
			RenderSettings.skybox = snow_dusk;
			directionalLightObj.color = DirectionLightColor_SnowDust;
		}else if(mySeason.Equals("autumn")) {
			// Both autumn presets show _desert instead of _jungle; every other preset shows
			// _jungle.
			_jungle.SetActive (false);
			_desert.SetActive (true);

			ground.mainTexture = autumn_Ground;
			trees.mainTexture = autumn_Trees;
			ground_rocks.mainTexture = autumn_ground_rocks;
			
			RenderSettings.skybox = autumn;
			directionalLightObj.color = DirectionLightColor_AutumnDay;
		}else if (mySeason.Equals("autumn_dusk")) {
			_jungle.SetActive (false);
			_desert.SetActive (true);

			ground.mainTexture = autumn_Ground;
			trees.mainTexture = autumn_Trees;
			ground_rocks.mainTexture = autumn_ground_rocks;
			
			RenderSettings.skybox = autumn_dusk;
			directionalLightObj.color = DirectionLightColor_AutumnDust;
		}
	}

	// Update is called once per frame
	void Update () {
		// Key 1 steps back and key 2 steps forward, each clamped to 0..5. For example, at index 0
		// key 1 gives -1, which is clamped to 0, and spring is reapplied.
		if(Input.GetKeyUp(KeyCode.Alpha1)) {
			if(index < season.Length) {
				index--;
				if(index < 0)
					index = 0;
			}
					
			// changeSeason runs on every press, even when clamping left index unchanged.
			changeSeason(index);
		}else if(Input.GetKeyUp(KeyCode.Alpha2)) {
			if(index < season.Length) {
				index++;
				if(index > season.Length-1)
					index = season.Length-1;
			}
					
			changeSeason(index);
		}
	}
}
