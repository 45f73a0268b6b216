/*
 * Slides three panels, map, inventory and spell book, between a hidden spot and one 2000 units
 * lower, and these methods keep at most one open. Opening a panel while another is open swipes the
 * other out and plays the page-turn sound; opening the one already open closes it. Each Swipe
 * coroutine moves its panel over swipeTime seconds. The Open methods set the Active flags at once,
 * so the next key press already sees the new state. Inventory and spell book freeze player input
 * while open, while every map action clears the freeze.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlideUI : MonoBehaviour
{
    
    [Header("UI Objects")]
    public GameObject UIMap;
    public GameObject UIInventory;
    public GameObject UISpellBook;

    private Vector2 MapShowPosition;
    private Vector2 MapHidePosition;
    private Vector2 InventoryShowPosition;
    private Vector2 InventoryHidePosition;
    private Vector2 SpellBookShowPosition;
    private Vector2 SpellBookHidePosition;

    /// <summary>
    /// Read by the Open methods to choose between opening, closing and switching panels.
    /// </summary>
    public bool MapActive = false;
    public bool InventoryActive = false;
    public bool SpellBookActive = false;


    /// <summary>
    /// Swipe length in seconds; at 0.2 a panel covers 500 of its 2000 units after 0.05 seconds.
    /// </summary>
    public float swipeTime = 0.2f;

    /// <summary>
    /// Scene positions are taken as the hidden ones, so each panel starts closed where it is
    /// placed; shown is 2000 units lower on y.
    /// </summary>
    void Start()
    {
        MapHidePosition = UIMap.transform.localPosition;
        MapShowPosition = new Vector2(MapHidePosition.x,MapHidePosition.y -2000);

        InventoryHidePosition = UIInventory.transform.localPosition;
        InventoryShowPosition = new Vector2(InventoryHidePosition.x, InventoryHidePosition.y -2000);

        SpellBookHidePosition = UISpellBook.transform.localPosition;
        SpellBookShowPosition = new Vector2(SpellBookHidePosition.x, SpellBookHidePosition.y -2000);
    }

    void Update()
    {
        // Both keys are ignored while GameManager.freezeOptions is set; no key here opens the
        // spell book.
        if(KeyBindingManager.GetKeyDown(KeyAction.map) && GameManager.Instance.freezeOptions == false)
        {
            OpenMap();
        }
        if(KeyBindingManager.GetKeyDown(KeyAction.inventory) && GameManager.Instance.freezeOptions == false)
        {
            OpenInventory();
        }

    }

    public void OpenMap()
    {
        // Nothing happens while the right mouse button is held.
        if (Input.GetMouseButton(1) == false)
        {


            // && binds tighter than ||, so this reads: map closed and either the inventory or the
            // spell book open.
            if (MapActive == false && InventoryActive == true || MapActive == false && SpellBookActive == true)
            {
                PageTurn();

                if (InventoryActive == true)
                {
                    StartCoroutine(SwipeInventory(InventoryShowPosition,InventoryHidePosition,true));
                    InventoryActive = false;
                }
                if (SpellBookActive == true)
                {
                    StartCoroutine(SwipeSpellBook(SpellBookShowPosition,SpellBookHidePosition,true));
                    SpellBookActive = false;
                }


                // Slides from hidden to shown; Hide false leaves MapActive alone when the slide
                // ends.
                StartCoroutine(SwipeMap(MapHidePosition, MapShowPosition, false));

                MapActive = true;

            }
            else if (MapActive == false)
            {
                PageTurn();

                StartCoroutine(SwipeMap(MapHidePosition, MapShowPosition, false));

                MapActive = true;
            }

            else if (MapActive == true)
            {
                PageClose();

                StartCoroutine(SwipeMap(MapShowPosition, MapHidePosition, true));

                MapActive = false;
            }

            // Runs after every map branch, so opening or closing the map clears the input freeze,
            // including one set by a panel the map just replaced.
            GameManager.Instance.freezePlayerInput = false;



        }

    }

    /// <summary>
    /// Vector2.Lerp clamps its factor, so the last frame lands exactly on newpos even when
    /// moveComplete passes 1.
    /// </summary>
    public IEnumerator SwipeMap(Vector2 currpos, Vector2 newpos, bool Hide)
    {
        float lerpTime = swipeTime;
        float timeStartLerp = Time.time;
        float moveComplete = 0;
        while (moveComplete < 1f)
        {
            float timeSinceStarted = Time.time - timeStartLerp;
            moveComplete = timeSinceStarted / lerpTime;
            UIMap.transform.localPosition = Vector2.Lerp(currpos, newpos, moveComplete);
            yield return null;
        }

        // The caller already cleared MapActive; this clears it again once the slide finishes.
        if (Hide == true)
        {
            MapActive = false;
        }

    }




    /// <summary>
    /// Makes the same three-way choice as OpenMap, but opening the inventory sets freezePlayerInput
    /// and closing it clears it.
    /// </summary>
    public void OpenInventory()
    {
        if (Input.GetMouseButton(1) == false)
        {


            if (InventoryActive == false && MapActive == true || InventoryActive == false && SpellBookActive == true)
            {
                PageTurn();

                if (MapActive == true)
                {
                    StartCoroutine(SwipeMap(MapShowPosition,MapHidePosition,true));
                    MapActive = false;
                }
                if (SpellBookActive == true)
                {
                    StartCoroutine(SwipeSpellBook(SpellBookShowPosition,SpellBookHidePosition,true));
                    SpellBookActive = false;
                }


                StartCoroutine(SwipeInventory(InventoryHidePosition, InventoryShowPosition, false));

                InventoryActive = true;

                // Set even when switching from the spell book, which had already set it.
                GameManager.Instance.freezePlayerInput = true;

            }
            else if (InventoryActive == false)
            {
                PageTurn();

                StartCoroutine(SwipeInventory(InventoryHidePosition, InventoryShowPosition, false));

                InventoryActive = true;

                GameManager.Instance.freezePlayerInput = true;

            }

            else if (InventoryActive == true)
            {
                PageClose();

                StartCoroutine(SwipeInventory(InventoryShowPosition, InventoryHidePosition, true));

                InventoryActive = false;

                GameManager.Instance.freezePlayerInput = false;

            }



        }


    }

    /// <summary>
    /// Same timed slide as SwipeMap, applied to UIInventory.
    /// </summary>
    public IEnumerator SwipeInventory(Vector2 currpos, Vector2 newpos, bool Hide)
    {
        float lerpTime = swipeTime;
        float timeStartLerp = Time.time;
        float moveComplete = 0;
        while (moveComplete < 1f)
        {
            float timeSinceStarted = Time.time - timeStartLerp;
            moveComplete = timeSinceStarted / lerpTime;
            UIInventory.transform.localPosition = Vector2.Lerp(currpos, newpos, moveComplete);
            yield return null;
        }

        if (Hide == true)
        {
            InventoryActive = false;
        }

    }



    /// <summary>
    /// Mirrors OpenInventory for the spell book; it is public and no key in Update calls it.
    /// </summary>
    public void OpenSpellBook()
    {
        if (Input.GetMouseButton(1) == false)
        {


            if (SpellBookActive == false && MapActive == true || SpellBookActive == false && InventoryActive == true)
            {
                PageTurn();

                if (MapActive == true)
                {
                    StartCoroutine(SwipeMap(MapShowPosition,MapHidePosition,true));
                    MapActive = false;
                }
                if (InventoryActive == true)
                {
                    StartCoroutine(SwipeInventory(InventoryShowPosition,InventoryHidePosition,true));
                    InventoryActive = false;
                }


                StartCoroutine(SwipeSpellBook(SpellBookHidePosition, SpellBookShowPosition, false));

                SpellBookActive = true;

                GameManager.Instance.freezePlayerInput = true;

            }
            else if (SpellBookActive == false)
            {
                PageTurn();

                StartCoroutine(SwipeSpellBook(SpellBookHidePosition, SpellBookShowPosition, false));

                SpellBookActive = true;

                GameManager.Instance.freezePlayerInput = true;

            }

            else if (SpellBookActive == true)
            {
                PageClose();

                StartCoroutine(SwipeSpellBook(SpellBookShowPosition, SpellBookHidePosition, true));

                SpellBookActive = false;

                GameManager.Instance.freezePlayerInput = false;

            }



        }


    }

    /// <summary>
    /// Same timed slide as SwipeMap, applied to UISpellBook.
    /// </summary>
    public IEnumerator SwipeSpellBook(Vector2 currpos, Vector2 newpos, bool Hide)
    {
        float lerpTime = swipeTime;
        float timeStartLerp = Time.time;
        float moveComplete = 0;
        while (moveComplete < 1f)
        {
            float timeSinceStarted = Time.time - timeStartLerp;
            moveComplete = timeSinceStarted / lerpTime;
            UISpellBook.transform.localPosition = Vector2.Lerp(currpos, newpos, moveComplete);
            yield return null;
        }

        if (Hide == true)
        {
            SpellBookActive = false;
        }

    }




    /// <summary>
    /// PageTurn plays on every open or switch, and PageClose on closing the open panel.
    /// </summary>
    void PageTurn()
    {
        AudioManager.Instance.PlaySound2D("PageTurn");
    }

    void PageClose()
    {
        AudioManager.Instance.PlaySound2D("PageClose");
    }

}
