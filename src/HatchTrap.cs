/*
 * Opens a hatch while the hero stands on its trigger and closes it when the hero leaves, playing
 * the matching animation and clip each time. If trapCollider is assigned, it is enabled only while
 * the hatch is open, and hatchIsOpen mirrors the state.
 */
using UnityEngine;

public class HatchTrap : CollidableHero{
    public AudioSource HatchAudio;
    public AudioClip HatchOpen;
    public AudioClip HatchClose;
    public Collider trapCollider;
	[Header("Connect the Animator")]
	public Animator animator;
    public bool hatchIsOpen;

    protected override void TriggerEnter(){
        animator.Play("HatchOpen");
        HatchAudio.PlayOneShot(HatchOpen, 1f);
		if (trapCollider)
		{
           trapCollider.enabled = true;
        }
        hatchIsOpen = true;
    }


    protected override void TriggerExit(){
        animator.Play("HatchClose");
        HatchAudio.PlayOneShot(HatchClose, 1f);
		if (trapCollider)
		{
           trapCollider.enabled = false;
        }
        hatchIsOpen = false;
    }
}
