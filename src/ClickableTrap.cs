using UnityEngine;
using SaveLoadSystem;
using UnityEngine.EventSystems;

[RequireComponent(typeof(SaveableEntity))]
public class ClickableTrap : MonoBehaviour, ISaveable
{
    //Active ou non le piège cliqué

    [Header("Connect the Animator")] public Animator animator;
    public GameObject Trap;
    [SerializeField]
    private bool trapActive = true;
    public float DistanceToButton = 4f;

    public Collider clickableCollider;

    private Camera cam;

    // Start is called before the first frame update
    private void Start()
    {
        cam = Camera.main;

    }

    // Update is called once per frame
    private void Update()
    {
        // subscribe to the mouse event
        if (Input.GetMouseButtonDown(0))
        {
            var ray = cam.ScreenPointToRay(Input.mousePosition);

            //Rayons invisibles qui permet de vérifier la collision avec un certain avec un colider donné en paramètre.
            //Le ray = choisit le rayon à détecter, hit = informe si collision, et la distance entre le rayon et son point de collision cible. 
            if (!EventSystem.current.currentSelectedGameObject && clickableCollider.Raycast(ray, out RaycastHit hit, DistanceToButton) && hit.transform.tag != "UI")
            {
                animator.Play("Lever");
                AudioManager.Instance.PlaySound2D("Lever");
                if (trapActive)
                {
                    ActivateTrap(false);
                }
                else if (!trapActive)
                {
                    ActivateTrap(true);
                }
            }
        }
    }

    void ActivateTrap(bool activate)
    {
        //Active ou non le piège cliqué par le joueur.
        if (activate)
        {
            Trap.SetActive(true);
            trapActive = true;
        }
        else
        {
            Trap.SetActive(false);
            trapActive = false;
        }
    }

    /// <summary>
    /// Interface que tout les scripts devant être sauvegarder doivent impléménter, 
    /// s'occupe de sauvegarder et charger la chaine de donnée passée par le saveManager en paramètre
    /// </summary>
    public virtual object SaveState()
    {
        var State = new ClickTrapData
        {
            trapActive = this.trapActive
        };

        return State;
    }

    public virtual void LoadState(object state)
    {
        var ClickTrapdata = (ClickTrapData)state;

        this.trapActive = ClickTrapdata.trapActive;

        ActivateTrap(trapActive);
    }

    public bool NeedsToBeSaved() => true;


    public bool NeedsReinstantiation() => false;

    public void GotAddedAsChild(GameObject obj, GameObject hisParent) { }
    public void PostInstantiation(object state)
    {
        var ClickTrapData = (ClickTrapData)state;

    }

    [System.Serializable]
    struct ClickTrapData
    {
        public bool trapActive;
    }
}
