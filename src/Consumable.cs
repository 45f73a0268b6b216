/*
 * Applies a potion on click: Red spends Mana and heals by Health, Blue deals Health as damage and
 * restores Mana, so the same two fields feed opposite operations depending on Type.
 */
using UnityEngine;

public class Consumable : Clickable 
{
    public enum LootType { Red, Blue }
    /// <summary>
    /// These constants mirror the enum ordinals, Red 0 and Blue 1.
    /// </summary>
    public const int Red = 0;
    public const int Blue = 1;

    [Header("LootType")]
    public LootType Type;

    public float Health;
    public float Mana;

    protected override void OnClick()
    {
        if (Type == LootType.Red)
        {
            HeroText.Instance.hero("Ah.. Refreshing!", 0.5f);
            HealthSystem.Instance.UseMana(Mana);
            HealthSystem.Instance.HealDamage(Health);
            // OnCollectStay only plays the sound, so the potion stays in place and can be clicked
            // again.
            OnCollectStay("Gulp");
        }

        if (Type == LootType.Blue)
        {
            HeroText.Instance.hero("Ah.. Magical!", 0.5f);
            HealthSystem.Instance.TakeDamage(Health);
            HealthSystem.Instance.RestoreMana(Mana);
            OnCollectStay("Gulp");
        }
    }

    protected virtual void OnCollect(string sound)
    {
        AudioManager.Instance.PlaySound2D(sound);
        Destroy(gameObject);
    }

    protected virtual void OnCollectStay(string sound)
    {
        AudioManager.Instance.PlaySound2D(sound);
    }
}
