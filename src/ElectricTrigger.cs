/*
 * Turns off the parent ElectricPuzzle's trap when any collider enters this trigger, whatever its
 * tag.
 */
using UnityEngine;

public class ElectricTrigger : MonoBehaviour {

    private ElectricPuzzle ElectricPuzzle;


    void Awake() {
        ElectricPuzzle = GetComponentInParent<ElectricPuzzle>();
    }

    void OnTriggerEnter(Collider t) {
        ElectricPuzzle.trigger = true;

        if (ElectricPuzzle.trigger) {
            ElectricPuzzle.TriggerEnter();

        }
    }
}
