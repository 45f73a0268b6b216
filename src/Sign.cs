/*
 * Shows the inspector Message as hero text and plays the sign sound on each click.
 */
using UnityEngine;

public class Sign : Clickable
{
    public string Message;

    protected override void OnClick()
    {
        HeroText.Instance.hero(Message, 0.5f);
        AudioManager.Instance.PlaySound2D("Sign");
    }
}
