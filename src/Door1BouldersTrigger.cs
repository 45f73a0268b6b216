/*
 * Forwards boulder contacts to the Door1BouldersPuzzle on this object or a parent. A zone with
 * trigger set to 1 raises or clears the puzzle's trigger1 flag. Any zone entry opens the door
 * while the flag is set. Only zone 1's exit clears the flag and closes the door.
 */
using UnityEngine;

public class Door1BouldersTrigger : MonoBehaviour
{
    public int trigger;
    Door1BouldersPuzzle Door1BouldersPuzzle;

    void Awake()
    {
        // GetComponentInParent also checks this GameObject itself.
        Door1BouldersPuzzle = GetComponentInParent<Door1BouldersPuzzle>();
    }

    void OnTriggerEnter(Collider t)
    {
        if (t.CompareTag("Boulder"))
        {
            if (trigger == 1)
            {
                Door1BouldersPuzzle.trigger1 = true;
            }

            // Reads the shared flag, so a non-1 zone can open the door only while zone 1 holds a
            // boulder.
            if (Door1BouldersPuzzle.trigger1)
            {
                Door1BouldersPuzzle.TriggerEnter();
            }
        }
    }

    void OnTriggerExit(Collider t)
    {
        if (t.CompareTag("Boulder"))
        {
            if (trigger == 1)
            {
                Door1BouldersPuzzle.trigger1 = false;
                Door1BouldersPuzzle.TriggerExit();
            }
        }
    }
}
