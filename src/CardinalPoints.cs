/*
 * Scrolls the compass strip to match the player's yaw and keeps only the first instance as
 * Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardinalPoints : MonoBehaviour
{
    public static CardinalPoints Instance;

    public RawImage compass;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    public void NewDirection(Transform player)
    {
        // Yaw divided by 360 becomes the horizontal offset, so 90 degrees gives 0.25.
        compass.uvRect = new Rect(player.localEulerAngles.y / 360, 0.0f, 1.0f, 1.0f);
    }
}
