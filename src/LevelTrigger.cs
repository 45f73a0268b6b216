/*
 * Level-entry volume. When the hero enters, it sets GameManager's level and centres the map camera
 * over the trigger. It shows the object's name as a hero message and map title, and chooses the
 * ambience, the fog and far clip distance, and the hero light.
 */
using UnityEngine;

public class LevelTrigger : CollidableHero
{
    public bool fog = true;
    public Light lt;
    public bool heroLight = true;
    private Transform mapCamera;
    public int Level;
    void Start()
    {
        mapCamera = GameObject.FindWithTag("MapCamera").transform;
    }

    protected override void TriggerEnter()
    {
        GameManager.Instance.Level = Level;
        // Keeps the camera at a fixed height of 20 and copies only the trigger's x and z.
        mapCamera.transform.position = new Vector3(transform.position.x, 20.0f, transform.position.z);
        HeroText.Instance.hero(transform.name, .5f);
        Map.Instance.AddTitle(transform.name);
        // The GameObject's name picks the ambience: "Forest" gets the forest track, and every
        // other name gets "Spooky".
        if(transform.name == "Forest")
        {
            AudioManager.Instance.PlayAmbient("Forest", 0);
        }
        else
        {
            AudioManager.Instance.PlayAmbient("Spooky", 0);
        }
        if (fog)
        {
            RenderSettings.fog = true;
            // With fog on, the view is cut to 18 units. Without fog it extends to 130.
            Camera.main.farClipPlane = 18;
        }
        else
        {
            RenderSettings.fog = false;
            Camera.main.farClipPlane = 130;
        }
        if (heroLight)
        {
            lt.enabled = true;
        }
        else
        {
            lt.enabled = false;
        }
    }
}
