/*
 * Base for clickable world objects: every instance checks the left mouse button in its own Update
 * and casts the camera ray against its own collider only, calling the virtual OnClick on a hit
 * within DistanceToObject. Clicks are ignored while GameManager freezes input or any UI element is
 * selected, and subclasses overriding Start or Update must call the base versions.
 */
using UnityEngine;

public class Clickable : MonoBehaviour
{
    public float DistanceToObject = 4f;
    private Camera cam;
    private Collider TriggerCollider;

    protected virtual void Start()
    {
        TriggerCollider = gameObject.GetComponent<Collider>();
        cam = Camera.main;
    }

    protected virtual void Update()
    {
        if (Input.GetMouseButtonDown(0) && !GameManager.Instance.freezePlayerInput)
        {
            Ray ray = cam.ScreenPointToRay(Input.mousePosition);
            RaycastHit Hit;

            bool UIDetected = false;

            // Input for objects is disabled while a UI element is selected.
            if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null)
            {
                UIDetected = true;
            }

            if (!UIDetected && TriggerCollider.Raycast(ray, out Hit, DistanceToObject))
            {
                if (Hit.transform.tag != "UI")
                {
                    OnClick();
                }
            }
        }
    }

    protected virtual void OnClick()
    {    
    }
}
