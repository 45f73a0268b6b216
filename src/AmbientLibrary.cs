/*
 * Builds a name-to-clip dictionary from the inspector groups in Awake, so GetClipFromName is a
 * single lookup that returns null for any name never registered.
 */
using System.Collections.Generic;
using UnityEngine;

public class AmbientLibrary : MonoBehaviour
{
	[System.Serializable]
	public class AmbientGroup
	{
		public string name;
		public AudioClip clip;
	}

	public AmbientGroup[] ambientGroups;
	private Dictionary<string, AudioClip> groupDictionary = new Dictionary<string, AudioClip>();

	void Awake()
    {
		foreach(AmbientGroup g in ambientGroups)
        {
			// Add throws on a repeated name, so each group needs a distinct one.
			groupDictionary.Add(g.name, g.clip);
        }
    }

	public AudioClip GetClipFromName(string name)
    {
		if (groupDictionary.ContainsKey(name))
        {
			return groupDictionary[name];
        }
		return null;
    }
}
