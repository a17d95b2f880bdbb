/*
 * Drives the home scene from start to finish. It builds the dog, the start button and the home
 * script the way the scene wires them. It then checks the background track, the dog's walk to its
 * spot and the switch to the select scene.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeTests
{
    [Fact]
    public void StartButtonWalksTheDogToItsSpotThenLoadsSelect()
    {
        Scene.Begin("sMath_Home");
        GameObject dog = Scene.Obj("dog", null, -800, -332);
        UnityArmatureComponent dogArmature = Scene.Add<UnityArmatureComponent>(dog);
        GameObject starButton = Scene.Obj("starButton");
        Scene.Animator(starButton, false);
        Button button = Scene.Add<Button>(starButton);
        sMath_Home home = Scene.Add<sMath_Home>(Scene.Obj("Home"));
        home.dog = dog;
        home.starButton = starButton;
        home.clickparticle = Scene.Particle("clickparticle");
        button.onClick.AddListener(home.ClickToNextScene);
        // Half a second of start-up is enough for background track bk1 to be on the back channel.
        Host.Run(0.5f);
        Assert.Equal("bk1", sMath_AudioManager.BackAudio.clip.name);

        button.onClick.Invoke();
        Host.Run(0.5f);
        Assert.Equal("walk", dogArmature.animation.lastAnimationState.name);
        Assert.Equal("sMath_Home", Scene.Active);
        // The scene stays on home while the dog walks, and the select scene must be active within
        // five seconds.
        Scene.Until(() => Scene.Active == "sMath_Select", 5);

        // The dog's x goes from -800 to -214 while y stays -332, and its animations run walk and
        // then stand.
        Assert.Equal(new Vector3(-214, -332, 0), dog.transform.localPosition);
        Assert.Equal(new[] { "walk", "stand" }, dogArmature.animation.played);
        Assert.Contains("click5", Host.Played);
    }
}
