/*
 * Indexes multi-clip sound groups by name in Awake; GetClipFromName picks one clip of the named
 * group at random, or returns null for an unknown name.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundLibrary : MonoBehaviour
{
	[System.Serializable]
	public class SoundGroup
	{
		public string name;
		public AudioClip[] clip;
	}

	public SoundGroup[] soundGroups;
	private Dictionary<string, AudioClip[]> groupDictionary = new Dictionary<string, AudioClip[]>();

	void Awake()
    {
		foreach(SoundGroup g in soundGroups)
        {
			groupDictionary.Add(g.name, g.clip);
        }
    }

	public AudioClip GetClipFromName(string name)
    {
		if (groupDictionary.ContainsKey(name))
        {
			AudioClip[] soundClip = groupDictionary[name];
			// The integer Range excludes its maximum, so 3 clips give index 0, 1 or 2, and each
			// group needs at least one clip.
			return soundClip[Random.Range(0, soundClip.Length)];
        }
		return null;
    }
}
