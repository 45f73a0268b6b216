/*
 * Moves one UI object between its starting local position and a spot 2000 units above it. Start
 * records the starting position, so HideUIPanel used before Start would move it to the origin.
 * Both positions are Vector2, so z becomes 0 after any move.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideUI : MonoBehaviour
{

    public static HideUI Instance;

    [Header("UI Objects")]
    public GameObject userInterface;

    private Vector2 userInterfaceShowPosition;
    private Vector2 userInterfaceHidePosition;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        userInterfaceShowPosition = userInterface.transform.localPosition;
        userInterfaceHidePosition = new Vector2(userInterfaceShowPosition.x,userInterfaceShowPosition.y +2000);



    }

    public void HideUIPanel(bool state)
    {

        if (state == true)
        {
            userInterface.transform.localPosition = userInterfaceHidePosition;
           
           
        
        }
        else if (state == false)
        {
            userInterface.transform.localPosition = userInterfaceShowPosition;
           
           
        }
    }



    

}
