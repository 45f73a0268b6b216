/*
 * A pressure plate that sets or clears one flag on the Door3BouldersPuzzle found on this object or
 * a parent in Awake; trigger (1 to 3) picks which flag. Only colliders tagged Boulder count. It
 * calls TriggerEnter when all three flags are set, and TriggerExit when a plate goes from all
 * three pressed to two.
 */
using UnityEngine;

public class Door3BouldersTrigger : MonoBehaviour
{
    public int trigger;
    private Door3BouldersPuzzle Door3BouldersPuzzle;

    private void Awake()
    {
        Door3BouldersPuzzle = GetComponentInParent<Door3BouldersPuzzle>();
    }

    private void OnTriggerEnter(Collider t)
    {
        if (t.CompareTag("Boulder"))
        {
            // Values of trigger other than 1, 2 or 3 change no flag.
            switch (trigger)
            {
                case 1:
                    Door3BouldersPuzzle.trigger1 = true;
                    break;
                case 2:
                    Door3BouldersPuzzle.trigger2 = true;
                    break;
                case 3:
                    Door3BouldersPuzzle.trigger3 = true;
                    break;
            }

            // This check runs on every boulder entry, so the last of the three plates to be
            // pressed is the one that asks the door to open.
            if (Door3BouldersPuzzle.trigger1 && Door3BouldersPuzzle.trigger2 && Door3BouldersPuzzle.trigger3)
            {
                Door3BouldersPuzzle.TriggerEnter();
            }
        }
    }

    private void OnTriggerExit(Collider t)
    {
        if (t.CompareTag("Boulder"))
        {
            // Each case checks only the other two plates, so the close fires on the first boulder
            // to leave. For example, with all three pressed, leaving plate 2 closes the door; a
            // later boulder leaving plate 1 then finds trigger2 false and calls nothing.
            switch (trigger)
            {
                case 1:
                    Door3BouldersPuzzle.trigger1 = false;
                    if (Door3BouldersPuzzle.trigger2 && Door3BouldersPuzzle.trigger3)
                    {
                        Door3BouldersPuzzle.TriggerExit();
                    }

                    break;
                case 2:
                    Door3BouldersPuzzle.trigger2 = false;
                    if (Door3BouldersPuzzle.trigger1 && Door3BouldersPuzzle.trigger3)
                    {
                        Door3BouldersPuzzle.TriggerExit();
                    }

                    break;
                case 3:
                    Door3BouldersPuzzle.trigger3 = false;
                    if (Door3BouldersPuzzle.trigger1 && Door3BouldersPuzzle.trigger2)
                    {
                        Door3BouldersPuzzle.TriggerExit();
                    }

                    break;
            }
        }
    }
}
