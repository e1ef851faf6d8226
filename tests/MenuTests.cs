/*
 * Checks main-menu controls through GameRun commands. It covers the mute toggle and its saved
 * sprite, and the Escape key, which opens the exit dialog on the menu but returns to the menu from
 * game over. It also sweeps frame-rate display, background scrolling, camera colour strobing,
 * store selection animations, cube spawning and the AppsFlyer start. Sound playback is detected
 * from the "[sound]" lines the host prints.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MuteSilencesSwapsItsSpriteAndIsKept()
    {
        using (GameRun game = new GameRun())
        {
            game.Launch();
            Assert.Contains("[sound] Sounds/Button", game.Do("wait 1.5", "click OpenStore"));
            game.Do("click BackToManiMenu");
            // With mute on, opening the store prints no sound line, and the Mute button's image
            // switches to the UI/Mute sprite.
            Assert.DoesNotContain("[sound]", game.Do("click Mute", "click OpenStore"));
            Assert.Equal("UI/Mute", game.Object("Mute").GetComponent<Image>().sprite.name);

            // After a relaunch the mute setting still holds. Both the sprite and the silence
            // survive, and a second click unmutes and shows UI/Unmute.
            game.Launch();
            Assert.Equal("UI/Mute", game.Object("Mute").GetComponent<Image>().sprite.name);
            Assert.DoesNotContain("[sound]", game.Do("wait 1.5", "click OpenStore"));
            game.Do("click BackToManiMenu");
            Assert.Contains("[sound] Sounds/Button", game.Do("click Mute", "click OpenStore"));
            Assert.Equal("UI/Unmute", game.Object("Mute").GetComponent<Image>().sprite.name);
        }
    }

    [Fact]
    public void BackKeyOpensTheExitDialogAndLeavesGameOver()
    {
        using (GameRun game = new GameRun())
        {
            game.Launch();
            Assert.Contains("== ExitPanel ==", game.Do("key Escape", "show"));
            Assert.DoesNotContain("== ExitPanel ==", game.Do("click NoButtonPressed", "show"));
            // Confirming the exit dialog prints [quit] and sets the engine's static quit flag.
            Assert.Contains("[quit]", game.Do("key Escape", "click YesButtonPressed"));
            Assert.True(Engine.quit);

            game.Launch();
            game.Do("wait 1.5", "click PlayGameButton");
            game.LoseRun();
            // Escape on the game-over screen goes to the main menu instead of opening the exit
            // dialog.
            string screen = game.Do("key Escape", "show");
            Assert.Contains("== MainMenu ==", screen);
            Assert.DoesNotContain("== GameOverUI ==", screen);
        }
    }

    [Fact]
    public void FpsBackgroundStrobeAnimationEndsSpawnsAndAppsFlyerRun()
    {
        using (GameRun game = new GameRun())
        {
            game.Launch();
            Assert.Contains("[appsflyer] started", game.Log);
            Material overlay = game.Object("BGQuadOverlay").GetComponent<Renderer>().material;
            Color strobe = game.Find<SmoothCamera2D>().cubeMaterial.color;
            // After two seconds, the show output reports a 60 fps frame time, the overlay texture
            // has scrolled upward past 0.015, and the camera's cube material green channel has
            // changed.
            Assert.Contains("gui: 16.7 ms (60 fps)", game.Do("wait 2", "show"));
            Assert.True(overlay.mainTextureOffset.y > 0.015f);
            Assert.NotEqual(strobe.g, game.Find<SmoothCamera2D>().cubeMaterial.color.g);

            game.Do("click OpenStore");
            Animation selected = game.Object("PlayerSelect0").GetComponent<Animation>();
            Animation other = game.Object("PlayerSelect4").GetComponent<Animation>();
            // The animation of a slot that is not selected is started by hand. After a second it
            // must have stopped, while selected slot 0 keeps playing.
            other.Play();
            game.Do("wait 1");
            Assert.True(selected.isPlaying);
            Assert.False(other.isPlaying);

            game.Do("click BackToManiMenu", "wait 1.5", "click PlayGameButton");
            int spawned = game.Find<GameManager>().counterCubeGeneratoer;
            game.Climb(3);
            // Climbing three steps must raise the cube generator counter by exactly two.
            Assert.Equal(spawned + 2, game.Find<GameManager>().counterCubeGeneratoer);
        }
    }
}
