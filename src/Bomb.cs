using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SaveLoadSystem;


[RequireComponent(typeof(SaveableEntity))]
public class Bomb : CollidableHero, ISaveable
{
    //Cible un piège en particulier et active une séquence de piège

    public AudioSource BombAudio;
    public AudioClip TickTock;
    public float TrapDamage = 30;
    public Collider trapCollider;
    [Header("Connect the Animator")]
    public Animator animator;
    private bool HeroNearBomb = false;
    [SerializeField]
    private bool bombActived = false;

    protected override void TriggerEnter()
    {
        //Lance la séquence de piège
        if (!bombActived)
        {
            StartCoroutine(BombExplode());
        }
    }

    protected override void TriggerStay()
    {
        //OnTriggerStay() est appelé une fois par frame tant que l'objet qui possède le script collide avec un autre objet. 
        HeroNearBomb = true;
    }

    protected override void TriggerExit()
    {
        //OnTriggerExit est appelé quand l'objet qui possède le script ne collide plus avec un autre objet.
        HeroNearBomb = false;

    }

    IEnumerator BombExplode()
    {
        //Pour gérer la séquence du piège

        // Active la réaction du piège
        bombActived = true;

        //Joue le tic-tac
        BombAudio.PlayOneShot(TickTock, 1f);

        // les valeurs sont modifiables dans l'inspector sur Unity
        //pour pouvoir calibrer à un rythme plus satisfaisant afin d'obtenir la meilleure expérience en termes 
        //de chronologie pour le timing gameplay en fonction des besoins nécessaires et de la rythmique du personnage.
        yield return new WaitForSeconds(2.3f);

        // Anime la séquence du piège
        animator.Play("BombExplode");

        // les valeurs sont modifiables
        yield return new WaitForSeconds(1f);

        // Cible le piège en particulier
        if (HeroNearBomb)
        {
            yield return StartCoroutine(HeroHurt(TrapDamage));
        }
        // Désactive la visibilité de l'objet
        SpriteRenderer obj = this.gameObject.GetComponent<SpriteRenderer>();
        Collider trap = this.gameObject.GetComponent<Collider>();

        obj.enabled = false;
        trap.enabled = false;

        yield return null;
    }

    IEnumerator HeroHurt(float Damage)
    {
        // Fonction qui diminue la vie du héro en fonction du dommage reçu grâce au System Pattern  prefab.
        //Permet de modifier le dommage lorsqu'il s'agit d'un enemi ou d'un héro et de prévoir les différents cas qui peuvent survenir.
        HealthSystem.Instance.TakeDamage(Damage);
        yield return new WaitForSeconds(1);
        yield return null;
    }

    /// <summary>
    /// Interface que tout les scripts devant être sauvegarder doivent impléménter, 
    /// s'occupe de sauvegarder et charger la chaine de donnée passée par le saveManager en paramètre
    /// </summary>

    public object SaveState()
    {
        var State = new BombData
        {
            bombActived = this.bombActived
        };

        return State;
    }

    public void LoadState(object state)
    {
        var BombData = (BombData)state;
        if (BombData.bombActived) 
        {
            //Désactive la visibilité de l'objet du piège
            SpriteRenderer obj = this.gameObject.GetComponent<SpriteRenderer>();
            Collider trap = this.gameObject.GetComponent<Collider>();

            obj.enabled = false;
            trap.enabled = false;
        }
        bombActived = BombData.bombActived;
    }

    public bool NeedsToBeSaved() => true;


    public bool NeedsReinstantiation() => false;

    public void GotAddedAsChild(GameObject obj, GameObject hisParent) { }
    public void PostInstantiation(object state)
    {
        var BombData = (BombData)state;

    }


    [System.Serializable]
    struct BombData
    {
        public bool bombActived;
    }

}
