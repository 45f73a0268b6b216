/*
 * Works like the hero-only hatch, but enemies also press the plate. Entry by either opens the
 * hatch and enables trapCollider if it is assigned. An enemy leaving closes the hatch at once,
 * while the hero leaving closes it only after 0.3 s through CloseHatch; an entry cancels that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HatchTrapPressurePlate : CollidableHeroAndEnemy{
    public AudioSource HatchAudio;
    public AudioClip HatchOpen;
    public AudioClip HatchClose;
    public Collider trapCollider;
	[Header("Connect the Animator")]
	public Animator animator;
    public bool hatchIsOpen;

    protected override void TriggerEnter(){
        StopCoroutine("CloseHatch");
        animator.Play("HatchOpen");
        HatchAudio.PlayOneShot(HatchOpen, 1f);
		if (trapCollider)
		{
           trapCollider.enabled = true;
        }
        hatchIsOpen = true;
    }

    protected override void TriggerEnemyEnter(Collider t){
        StopCoroutine("CloseHatch");
        animator.Play("HatchOpen");
        HatchAudio.PlayOneShot(HatchOpen, 1f);
		if (trapCollider)
		{
           trapCollider.enabled = true;
        }
        hatchIsOpen = true;
    }



    protected override void TriggerExit(){
        StartCoroutine("CloseHatch");
    }




    protected override void TriggerEnemyExit(Collider t){
        animator.Play("HatchClose");
        HatchAudio.PlayOneShot(HatchClose, 1f);
		if (trapCollider)
		{
           trapCollider.enabled = false;
        }
        hatchIsOpen = false;
    }


    /// <summary>
    /// During the 0.3 s wait the hatch stays open and trapCollider stays enabled after the hero
    /// steps off.
    /// </summary>
    private IEnumerator CloseHatch()
    {
        yield return new WaitForSeconds(0.3f);
        animator.Play("HatchClose");
        HatchAudio.PlayOneShot(HatchClose, 1f);
        if (trapCollider)
        {
            trapCollider.enabled = false;
        }
        hatchIsOpen = false;

        yield return null;
    }
}
