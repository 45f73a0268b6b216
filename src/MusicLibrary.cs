/*
 * Indexes the music groups by name in Awake; GetClipFromName returns the matching clip, or null
 * for an unknown name.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicLibrary : MonoBehaviour
{
	[System.Serializable]
	public class MusicGroup
	{
		public string name;
		public AudioClip clip;
	}

	public MusicGroup[] musicGroups;
	private Dictionary<string, AudioClip> groupDictionary = new Dictionary<string, AudioClip>();

	void Awake()
    {
		foreach(MusicGroup g in musicGroups)
        {
			// A duplicate group name makes Add throw during Awake.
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
