/*
 * Reports each plate step to the door puzzle on its parent. Plates 3, 5, 6 and 8 set their
 * matching flag there, and plates 1, 2, 4, 7 and 9 clear all nine flags. Once all four right flags
 * are set, in any order, the puzzle is asked to open the door.
 */
using UnityEngine;

public class DoorPressurePlateTrigger : CollidableHero
{
    public bool triggered = false;
    public int trigger;
    DoorPressurePlatePuzzle doorPressurePlatePuzzle;

     // Awake is called when the script instance is being loaded.
        void Awake()
    {
        // Reference the puzzle on the parent door.

         doorPressurePlatePuzzle = GetComponentInParent<DoorPressurePlatePuzzle>();
    }

    protected override void TriggerEnter()
    {
        triggered = true;

        // Example: stepping on 3, 8, 5, 6 opens the door, while 3, 8, 7 clears everything, so all
        // four must be stepped on again. A number outside 1 to 9 changes no flag.
        switch (trigger)
        {
            case 1:
            case 2:
            case 4:
            case 7:
            case 9:
                // a wrong plate resets the puzzle
                doorPressurePlatePuzzle.trigger1 = false;
                doorPressurePlatePuzzle.trigger2 = false;
                doorPressurePlatePuzzle.trigger3 = false;
                doorPressurePlatePuzzle.trigger4 = false;
                doorPressurePlatePuzzle.trigger5 = false;
                doorPressurePlatePuzzle.trigger6 = false;
                doorPressurePlatePuzzle.trigger7 = false;
                doorPressurePlatePuzzle.trigger8 = false;
                doorPressurePlatePuzzle.trigger9 = false;
                break;
            case 3:
                doorPressurePlatePuzzle.trigger3 = true;
                break;
            case 5:
                doorPressurePlatePuzzle.trigger5 = true;
                break;
            case 6:
                doorPressurePlatePuzzle.trigger6 = true;
                break;
            case 8:
                doorPressurePlatePuzzle.trigger8 = true;
                break;
        }

        // Checked after every step; the puzzle ignores repeat calls while its door is opening or
        // already open.
        if (doorPressurePlatePuzzle.trigger3 == true && doorPressurePlatePuzzle.trigger5 == true && doorPressurePlatePuzzle.trigger6 == true && doorPressurePlatePuzzle.trigger8 == true)
        {
            doorPressurePlatePuzzle.TriggerEnter();
        }
    }
}
