/*
 * Shows one of eight note sprites by moving this panel into view, and moves it out of view on a
 * later left click.
 */
using UnityEngine;
using UnityEngine.UI;


public class Note : MonoBehaviour
{
    public static Note Instance;

    public Image DefaultNote;

    public Sprite Note1;
    public Sprite Note2;
    public Sprite Note3;
    public Sprite Note4;
    public Sprite Note5;
    public Sprite Note6;
    public Sprite Note7;
    public Sprite Note8;


    /// <summary>
    /// Both positions share x -60; Hidden is 2000 units above Visable.
    /// </summary>
    Vector2 Visable = new Vector2(-60, +60);
    Vector2 Hidden = new Vector2(-60, 2060);
    bool NoteShown;



    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// NoteShown is set by ChangeToNote and never cleared by ClearNote. After the first note, every
    /// left click moves the panel to Hidden.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {

            if (NoteShown == true)
            {
                ClearNote();
            }
        }
    }


    /// <summary>
    /// The panel moves into view before the switch. A value outside 1 to 8 still shows it, with the
    /// previous sprite and NoteShown unchanged.
    /// </summary>
    public void ChangeToNote(int note)
    {



        transform.localPosition = Visable;

        switch (note)
        {
            case 1:
                DefaultNote.sprite = Note1;
                NoteShown = true;
                break;
            case 2:
                DefaultNote.sprite = Note2;
                NoteShown = true;
                break;
            case 3:
                DefaultNote.sprite = Note3;
                NoteShown = true;
                break;
            case 4:
                DefaultNote.sprite = Note4;
                NoteShown = true;
                break;
            case 5:
                DefaultNote.sprite = Note5;
                NoteShown = true;
                break;
            case 6:
                DefaultNote.sprite = Note6;
                NoteShown = true;
                break;
            case 7:
                DefaultNote.sprite = Note7;
                NoteShown = true;
                break;
            case 8:
                DefaultNote.sprite = Note8;
                NoteShown = true;
                break;
            default:
                break;

        }


    }

    public void ClearNote()
    {
        transform.localPosition = Hidden;
    }




}
