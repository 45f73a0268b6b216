/*
 * Serves as a scene-wide footprint spawner reached through the static Instance set in Awake. When
 * called with the hero while HeroCastSpell reports magic footprints active, it places one
 * footprint copy below the hero with the hero's rotation and parents it under the object tagged
 * TmpClones, which Start looks up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FootPrints : MonoBehaviour
{
	[Header("FootPrints")]
	public GameObject footPrintPrefab;
	public static FootPrints Instance;

	private Transform TmpClones;

	private void Awake()
    {
		Instance = this;
    }

    private void Start()
    {
		TmpClones = GameObject.FindWithTag("TmpClones").transform;
	}

    public void MagicFootPrints(GameObject Hero)
	{
		StartCoroutine(magicFootPrints(Hero));
	}

	IEnumerator magicFootPrints(GameObject Hero)
	{
		if (HeroCastSpell.Instance.MagicFootPrintActive)
		{
			Quaternion footrotation = Quaternion.identity;
			footrotation.eulerAngles = new Vector3(Hero.transform.eulerAngles.x, Hero.transform.eulerAngles.y, Hero.transform.eulerAngles.z);
			var footprintClone = Instantiate(footPrintPrefab, new Vector3(Hero.transform.position.x, Hero.transform.position.y - 1.99f, Hero.transform.position.z), footrotation);
			footprintClone.transform.SetParent(TmpClones);		
            }
        yield return null;
	}
}
