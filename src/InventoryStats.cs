/*
 * Singleton panel of UI Text fields that show the hero's stats. Each method overwrites one field
 * with a string the caller has already formatted; for example, InventorySlot passes "Armor "
 * followed by the armor total. Instance is set in Awake, so callers must not use it before this
 * component has awakened, and if more than one instance exists, the last one to awaken is the one
 * used.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryStats : MonoBehaviour {
    public static InventoryStats Instance;

    public Text lvlText;
    public Text xpText;
    public Text hltText;
    public Text manaText;
    public Text dmgText;
    public Text armText;
    public Text luckText;
    public Text strengthText;
    public Text movesText;
    public Text killsText;
    public Text secretsText;

    void Awake() {
        Instance = this;
    }

    public void Level(string textString) {
        lvlText.text = textString;
    }

    public void XP(string textString) {
        xpText.text = textString;
    }

    public void Health(string textString) {
        hltText.text = textString;
    }

    public void Mana(string textString) {
        manaText.text = textString;
    }

    public void Damage(string textString) {
        dmgText.text = textString;
    }

    public void Armor(string textString) {
        armText.text = textString;
    }

    public void Luck(string textString) {
        luckText.text = textString;
    }

    public void Strength(string textString) {
        strengthText.text = textString;
    }

    public void Moves(string textString) {
        movesText.text = textString;
    }

    public void Kills(string textString) {
        killsText.text = textString;
    }

    public void Secrets(string textString) {
        secretsText.text = textString;
    }
}
