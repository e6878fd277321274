/*
 * Checks the first start, restoring a saved profile, the lobby's dialog queue and moving between
 * the lobby and Keno. Each test plays the host's scene and reads prefs, the current game state,
 * scene objects and screen text. Most tests end by requiring that no exception was counted.
 * Two-run tests share one prefs folder, so the second start restores what the first saved.
 */
using Ixlaria;
using UnityEngine;
using Xunit;
using static Seen;

// J1, J2: start and lobby, played through the host's scene.
public class StartTests
{
    [Fact]
    public void FreshStartCreatesTheProfileOpensTheLobbyAndTheNewPlayerOffer()
    {
        World.Run(dir =>
        {
            // The first start writes the default profile to prefs and enters the lobby menu state.
            Play.Start(dir);
            Assert.Equal(10000, Coins());
            Assert.Equal(5, PlayerPrefsX.GetLong("video_poker_bet"));
            Assert.Equal(1, PlayerPrefs.GetInt("session"));
            Assert.Equal("Back_5", PlayerPrefs.GetString("video_poker_card_back"));
            Assert.Equal(3, PlayerPrefs.GetInt("video_poker_deal_speed"));
            Assert.Equal(1, PlayerPrefs.GetInt("video_poker_hand_count"));
            Assert.IsType<VideoPokerMenuState>(CurrentState());
            Assert.NotNull(GameObject.Find("VideoPokerMenuScene"));
            // The new player offer is not up at once, but it must appear within 1.5 seconds.
            Assert.Null(Object.FindObjectOfType<NewPlayerOfferDialog>());
            Play.Wait(1.5f);
            Assert.NotNull(Object.FindObjectOfType<NewPlayerOfferDialog>());
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void TheHostTellsACommandWithoutANumberAndGoesOn()
    {
        World.Run(dir =>
        {
            // Program.Main is called directly here, so the data path is set by hand instead of
            // through Play.Start.
            Application.persistentDataPath = dir;
            System.IO.TextReader input = System.Console.In;
            System.IO.TextWriter output = System.Console.Out;
            System.IO.StringWriter screen = new System.IO.StringWriter();
            // Two commands carry a non-numeric argument. The click after them must still run, and
            // quit makes Main return 0.
            System.Console.SetIn(new System.IO.StringReader("wait a while\nset DealSpeedSlider loud\nclick KenoButton\nquit\n"));
            System.Console.SetOut(screen);
            // The console is restored in finally, so a failed assertion does not leave later tests
            // using the replacement streams.
            try
            {
                Assert.Equal(0, Program.Main(new string[0]));
            }
            finally
            {
                System.Console.SetIn(input);
                System.Console.SetOut(output);
            }
            // Each bad number is echoed and skipped, and the Keno click still lands.
            Assert.Contains("(not a number: a while)", screen.ToString());
            Assert.Contains("(not a number: loud)", screen.ToString());
            Assert.IsType<KenoState>(CurrentState());
        });
    }

    [Fact]
    public void SecondRunRestoresTheProfile()
    {
        string dir = World.NewPrefsFolder();
        World.Run(d =>
        {
            Play.Start(d);
            // Coins are removed through the player's currency inventory and saved explicitly
            // before quitting.
            PSGlobals.GetManager<PSPlayer>().GetInventory("currency").Remove("coin", 1234);
            PSApplication.SaveProfileToPrefs();
            Play.Quit();
        }, dir);
        World.Run(d =>
        {
            Play.Start(d);
            // Each start increments the session, so the second run is session 2 with the reduced
            // balance.
            Assert.Equal(2, PlayerPrefs.GetInt("session"));
            Assert.Equal(10000 - 1234, Coins());
        }, dir);
    }

    [Fact]
    public void DialogsOpenQueueAndCloseThroughTheUIManager()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            Play.Wait(1f);
            PSUIManager ui = PSUIManager.Instance;
            GameObject offer = Object.FindObjectOfType<NewPlayerOfferDialog>().gameObject;
            // The offer opened at start keeps the modal layer active.
            Assert.True(ui.canvasModalLayer.activeSelf);
            PSDialog paytable = System.Array.Find(ui.CustomDialogs, d => d.GetComponent<PaytableDialog>() != null);
            // Opening with the second argument true while a dialog is up returns null and queues
            // the paytable instead of showing it.
            Assert.Null(ui.OpenDialog(paytable, true));
            Play.Wait(1f);
            Assert.Null(Object.FindObjectOfType<PaytableDialog>());

            bool closed = false;
            // Closing calls the CloseDelegate at once and opens the queued paytable right away.
            // The offer object itself is destroyed only about a second later.
            offer.GetComponent<PSDialog>().CloseDelegate = () => closed = true;
            ui.CloseDialog(offer);
            Assert.True(closed);
            Assert.NotNull(Object.FindObjectOfType<PaytableDialog>());
            // Unity's overloaded == is used instead of Assert.NotNull/Null, because a destroyed
            // object compares equal to null only through that operator.
            Assert.True(offer != null);
            Play.Wait(1.1f);
            Assert.True(offer == null);

            ui.CloseDialog(Object.FindObjectOfType<PaytableDialog>().gameObject);
            Play.Wait(1.1f);
            Assert.Null(Object.FindObjectOfType<PaytableDialog>());
            // With no dialog open and none queued, the modal layer turns off.
            Assert.False(ui.canvasModalLayer.activeSelf);
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void ReloadingTheMainSceneFindsItsNewManagers()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            Currency().Remove("coin", 1234);
            PSApplication.SaveProfileToPrefs();
            // Reloading Main replaces the scene's managers. The saved balance and the lobby state
            // must come back, and the Keno button must still work through the new managers.
            UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
            Play.Wait(1f);
            Assert.Equal(10000 - 1234, Coins());
            Assert.IsType<VideoPokerMenuState>(CurrentState());
            Assert.True(Play.Click("KenoButton"));
            Play.Wait(1f);
            Assert.IsType<KenoState>(CurrentState());
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void CloseAllDialogsClosesEachOpenDialogOnce()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            Play.Wait(1f);
            PSUIManager ui = PSUIManager.Instance;
            GameObject offer = Object.FindObjectOfType<NewPlayerOfferDialog>().gameObject;
            PSDialog paytable = System.Array.Find(ui.CustomDialogs, d => d.GetComponent<PaytableDialog>() != null);
            Assert.Null(ui.OpenDialog(paytable, true));
            // CloseAllDialogs closes the offer, but the queued paytable still opens afterwards.
            ui.CloseAllDialogs();
            Play.Wait(1.1f);
            Assert.True(offer == null);
            GameObject table = Object.FindObjectOfType<PaytableDialog>().gameObject;

            // Closing a dialog and then closing all must close it only once. With nothing open,
            // OpenDialog then returns the shown dialog, and a second, queued request creates no
            // second copy.
            ui.CloseDialog(table);
            ui.CloseAllDialogs();
            Play.Wait(1.1f);
            Assert.Null(Object.FindObjectOfType<PaytableDialog>());
            Assert.NotNull(ui.OpenDialog(paytable));
            Assert.Null(ui.OpenDialog(paytable, true));
            Assert.Single(Object.FindObjectsOfType<PaytableDialog>());
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void KenoIsReachedFromTheLobbyAndItsMenuReturns()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            Assert.True(Play.Click("KenoButton"));
            Play.Wait(1f);
            Assert.IsType<KenoState>(CurrentState());
            Assert.NotNull(GameObject.Find("CanvasKeno"));
            // The Keno menu button returns to the lobby state and removes the Keno canvas.
            Assert.True(Play.Click("MenuButton"));
            Play.Wait(1f);
            Assert.IsType<VideoPokerMenuState>(CurrentState());
            Assert.Null(GameObject.Find("CanvasKeno"));
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }

    [Fact]
    public void AGameSceneLeftOutOfTheSceneListStillOpens()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            // Removing Keno's scene from the manager's list must not stop the click from opening
            // Keno and unloading the lobby scene.
            PSSceneManager.Instance._sceneList.Remove("KenoScene");
            Assert.True(Play.Click("KenoButton"));
            Play.Wait(1f);
            Assert.IsType<KenoState>(CurrentState());
            Assert.NotNull(GameObject.Find("CanvasKeno"));
            Assert.Null(GameObject.Find("VideoPokerMenuScene"));
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }
}
