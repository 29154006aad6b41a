using UnityEngine;

public class MapManager : MonoBehaviour {

    public Texture2D[] textures = new Texture2D[16];

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Returns null when no texture has this name; an empty slot in the array throws on tex.name.
    /// </summary>
    public Texture2D GetTextureByName(string name)
    {
        foreach (Texture2D tex in textures)
        {
            if (tex.name.Equals(name))
            {
                return tex;
            }
        }
        return null;
    }
}
