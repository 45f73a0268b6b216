/*
 * Enforces a stepping order of plates 1, 2, 3, 4 on the spider puzzle found on the parent. Each
 * plate sets its flag and lights its lamp only when every earlier plate is set and no later one
 * is. Any out-of-order step clears all four flags and turns all four lights off. When all four
 * flags are set, the plate asks the puzzle to open the door, and the puzzle itself clears the
 * flags and lights only after an automatic close.
 */
using UnityEngine;

public class SpiderPressurePlateTrigger : CollidableHero
{
    public bool triggered = false;
    public int trigger;
    SpiderPressurePlatePuzzle spiderPressurePlatePuzzle;

     // Awake is called when the script instance is being loaded.
        void Awake()
    {
        // Reference the puzzle on the parent door.

         spiderPressurePlatePuzzle = GetComponentInParent<SpiderPressurePlatePuzzle>();
    }

    protected override void TriggerEnter()
    {
        triggered = true;

        switch (trigger)
        {
            // Plate 1 needs nothing before it, only that no later plate is set, so stepping on it
            // again right away keeps it lit, but stepping on it after plate 2 starts the sequence
            // over.
            case 1:
                if (spiderPressurePlatePuzzle.trigger2 == false && spiderPressurePlatePuzzle.trigger3 == false && spiderPressurePlatePuzzle.trigger4 == false)
                {
                    spiderPressurePlatePuzzle.trigger1 = true;
                    spiderPressurePlatePuzzle.lt1.enabled = true;
                }
                else
                {
                    spiderPressurePlatePuzzle.trigger1 = false;
                    spiderPressurePlatePuzzle.trigger2 = false;
                    spiderPressurePlatePuzzle.trigger3 = false;
                    spiderPressurePlatePuzzle.trigger4 = false;
                    spiderPressurePlatePuzzle.lt1.enabled = false;
                    spiderPressurePlatePuzzle.lt2.enabled = false;
                    spiderPressurePlatePuzzle.lt3.enabled = false;
                    spiderPressurePlatePuzzle.lt4.enabled = false;
                }
            break;
            // Example: 1 then 2 lights two lamps, and 1, 2, 2 keeps both lit since plates 3 and 4
            // are unset; stepping on 2 first fails the plate 1 check and resets, leaving nothing
            // lit.
            case 2:
                if (spiderPressurePlatePuzzle.trigger1 == true && spiderPressurePlatePuzzle.trigger3 == false && spiderPressurePlatePuzzle.trigger4 == false)
                {
                    spiderPressurePlatePuzzle.trigger2 = true;
                    spiderPressurePlatePuzzle.lt2.enabled = true;
                }
                else
                {
                    spiderPressurePlatePuzzle.trigger1 = false;
                    spiderPressurePlatePuzzle.trigger2 = false;
                    spiderPressurePlatePuzzle.trigger3 = false;
                    spiderPressurePlatePuzzle.trigger4 = false;
                    spiderPressurePlatePuzzle.lt1.enabled = false;
                    spiderPressurePlatePuzzle.lt2.enabled = false;
                    spiderPressurePlatePuzzle.lt3.enabled = false;
                    spiderPressurePlatePuzzle.lt4.enabled = false;
                }
                break;
            // Plate 3 needs plates 1 and 2 already set, and a second step on it passes again while
            // plate 4 is unset.
            case 3:
                if (spiderPressurePlatePuzzle.trigger1 == true && spiderPressurePlatePuzzle.trigger2 == true && spiderPressurePlatePuzzle.trigger4 == false)
                {
                    spiderPressurePlatePuzzle.trigger3 = true;
                    spiderPressurePlatePuzzle.lt3.enabled = true;
                }
                else
                {
                    spiderPressurePlatePuzzle.trigger1 = false;
                    spiderPressurePlatePuzzle.trigger2 = false;
                    spiderPressurePlatePuzzle.trigger3 = false;
                    spiderPressurePlatePuzzle.trigger4 = false;
                    spiderPressurePlatePuzzle.lt1.enabled = false;
                    spiderPressurePlatePuzzle.lt2.enabled = false;
                    spiderPressurePlatePuzzle.lt3.enabled = false;
                    spiderPressurePlatePuzzle.lt4.enabled = false;
                }
                break;
            // Plate 4 has no later plate to check, so it only needs plates 1 to 3; once the
            // sequence is complete, stepping on it again keeps all flags set.
            case 4:
                if (spiderPressurePlatePuzzle.trigger1 == true && spiderPressurePlatePuzzle.trigger2 == true && spiderPressurePlatePuzzle.trigger3 == true)
                {
                    spiderPressurePlatePuzzle.trigger4 = true;
                    spiderPressurePlatePuzzle.lt4.enabled = true;
                }
                else
                {
                    spiderPressurePlatePuzzle.trigger1 = false;
                    spiderPressurePlatePuzzle.trigger2 = false;
                    spiderPressurePlatePuzzle.trigger3 = false;
                    spiderPressurePlatePuzzle.trigger4 = false;
                    spiderPressurePlatePuzzle.lt1.enabled = false;
                    spiderPressurePlatePuzzle.lt2.enabled = false;
                    spiderPressurePlatePuzzle.lt3.enabled = false;
                    spiderPressurePlatePuzzle.lt4.enabled = false;
                }
                break;
        }

        // This can be reached again after a solve, but the puzzle starts opening only while its
        // door is neither open nor already opening.
        if (spiderPressurePlatePuzzle.trigger1 == true && spiderPressurePlatePuzzle.trigger2 == true && spiderPressurePlatePuzzle.trigger3 == true && spiderPressurePlatePuzzle.trigger4 == true)
        {
            spiderPressurePlatePuzzle.TriggerEnter();
        }
    }
}
