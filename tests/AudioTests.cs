/*
 * Plays the main theme on the ambient source at full volume, then checks that the options toggle
 * mutes and restores it and that the mute lasts through a new game and a return to the menu. Also
 * checks that named sounds log a line only when the name is known.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Job 24: named sounds, ambient tracks, their fade and volume.
public class AudioTests : GameTest
{
    /// <summary>
    /// An expression-bodied property, so the source is looked up again on each use and is found in
    /// whichever scene is loaded.
    /// </summary>
    static AudioSource Ambient => Find("Ambient source").GetComponent<AudioSource>();

    [Fact]
    public void TheThemePlaysAndFollowsTheAmbientToggleAcrossScenes()
    {
        Assert.True(Said("sound MainTheme"));
        Do("wait 1");
        Assert.True(Ambient.isPlaying);
        Assert.Equal(1f, Ambient.volume);

        Do("click OptionsButton", "click AmbientToggle");
        Assert.Equal(0f, Ambient.volume);

        // Starting a new game stops the theme, and going back to the menu starts it again at the
        // muted volume.
        NewGame();
        Assert.False(Ambient.isPlaying);
        Do("press Escape", "click MainMenuButton", "wait 2.5");
        Assert.True(Ambient.isPlaying);
        Assert.Equal(0f, Ambient.volume);

        Do("click OptionsButton", "click AmbientToggle", "wait 1");
        Assert.Equal(1f, Ambient.volume);
    }

    [Fact]
    public void NamedSoundsPlayAClipOfTheirGroupAndUnknownNamesNothing()
    {
        NewGame();
        Forget();
        AudioManager.Instance.PlaySound2D("Ping");
        AudioManager.Instance.PlaySound2D("NoSuchSound");
        AudioManager.Instance.PlayAmbient("NoSuchTrack", 0f);
        // Forget emptied the log after NewGame, so the only line left comes from the known name.
        // The unknown sound and the unknown track add nothing.
        Assert.Equal(new[] { "sound Ping" }, Runtime.Lines.ToArray());
    }
}
