// The framework's rules: the life cycle and its listener lists, menus and the message box, the
// debug (event) buttons.
using System.Collections.Generic;
using System.Linq;
using Example;
using LorvaTor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
    /// <summary>
    /// Each test builds its own TestGame in a using declaration, so that game is disposed when the
    /// test method returns, even when an assertion throws.
    /// </summary>
    public class FrameworkTests
    {
        #region Life cycle

        [Fact]
        public void ForwardingManagersAreKeptOutOfTheListsTheyForwardTo()
        {
            using TestGame t = new TestGame();
            LifeCycleManager l = LifeCycleManager.Instance;
            ManagersGlobal g = Global;

            // A manager that forwards one kind of event must not sit in the list it forwards to,
            // while the managers it feeds do. For example, Game is absent from the game-loop list
            // but present in the level and core-loop lists, and Storage is in the game-loop list
            // but not in the storage list.
            Assert.DoesNotContain(g.Game, l.IGameLoopEventsList.Values);
            Assert.Contains(g.Storage, l.IGameLoopEventsList.Values);
            Assert.DoesNotContain(g.Level, l.ILevelEventsList.Values);
            Assert.Contains(g.Game, l.ILevelEventsList.Values);
            Assert.DoesNotContain(g.Input, l.IMouseInputEventsList.Values);
            Assert.DoesNotContain(g.Input, l.IKeyboardInputEventsList.Values);
            Assert.DoesNotContain(g.Storage, l.IStorageEventsList.Values);
            Assert.Contains(g.HUD, l.IStorageEventsList.Values);
            Assert.DoesNotContain(g.Menu, l.IMenuEventsList.Values);
            Assert.DoesNotContain(g.RemoteSettings, l.IRemoteSettingsEventsList.Values);
            Assert.Contains(g.Ads, l.IRemoteSettingsEventsList.Values);
            Assert.DoesNotContain(g.InAppPurchase, l.IAPEventsList.Values);
            Assert.DoesNotContain(g.Scene, l.ISceneEventsList.Values);
            Assert.Contains(g.Game, l.ICoreLoopEventsList.Values);

            // The 60-pixel downward drag starts play first. The pause then still has to reach
            // Game, although Game is kept out of IGameLoopEventsList.
            GameHost.Drag(0, -60);
            g.Game.OnGame_Pause();
            Assert.Equal(eGameState.Paused, g.Game.GameState);
        }

        [Fact]
        public void ListenersSharingAnOrderKeepTheirRegistrationOrder()
        {
            using TestGame t = new TestGame();
            List<string> l_Journal = new List<string>();
            // A, B and C share order -250 and First uses -5000. The journal shows that the lower
            // order runs first and that the three tied spies keep the order of their Add calls.
            EventSpy.Add(-250, "A", l_Journal);
            EventSpy b = EventSpy.Add(-250, "B", l_Journal);
            EventSpy.Add(-250, "C", l_Journal);
            EventSpy.Add(-5000, "First", l_Journal);

            LifeCycleManager.Instance.OnGame_Pause();
            Assert.Equal(new[] { "First Pause", "A Pause", "B Pause", "C Pause" }, l_Journal);

            l_Journal.Clear();
            // Deactivating B's object leaves it out of the next broadcast while A and C still run.
            // After reactivation only B's presence is checked, not its place among the others.
            b.gameObject.SetActive(false);
            LifeCycleManager.Instance.OnGame_UnPause();
            Assert.Equal(new[] { "First UnPause", "A UnPause", "C UnPause" }, l_Journal);
            b.gameObject.SetActive(true);
            LifeCycleManager.Instance.OnGame_Pause();
            Assert.Contains("B Pause", l_Journal);
        }

        #endregion

        #region Input

        [Fact]
        public void AStillHoldPressesOnceAndLaterStillClicksStillCount()
        {
            using TestGame t = new TestGame();
            EventSpy l_Spy = EventSpy.Add();
            ExtendedButton l_Input = GameHost.Main.InputButton;
            UnityEngine.EventSystems.PointerEventData l_Pointer = new UnityEngine.EventSystems.PointerEventData(null);
            // A one-second hold must give a single Press and no Click.
            l_Input.OnPointerDown(l_Pointer);
            EngineHost.RunSeconds(1);
            l_Input.OnPointerUp(l_Pointer);
            EngineHost.RunSeconds(0.5f);
            Assert.Equal(new[] { "Press" }, l_Spy.Only("Press", "Click"));

            // After the earlier long hold, two short taps of 0.1 s each, half a second apart, must
            // each add a Click, giving Press, Click, Click.
            for (int i = 0; i < 2; i++)
            {
                l_Input.OnPointerDown(l_Pointer);
                EngineHost.RunSeconds(0.1f);
                l_Input.OnPointerUp(l_Pointer);
                EngineHost.RunSeconds(0.5f);
            }
            Assert.Equal(new[] { "Press", "Click", "Click" }, l_Spy.Only("Press", "Click"));
        }

        #endregion

        #region Menus and message box

        [Fact]
        public void MessageBoxRequestWaitsUntilTheBoxBeforeItCloses()
        {
            using TestGame t = new TestGame();
            MessageBox l_Box = GameHost.Bootstrap.MessageBox;
            // The second Open arrives while the first box is still up, and after 0.6 s the first
            // text is the one shown.
            l_Box.Open("first");
            l_Box.Open("second");
            EngineHost.RunSeconds(0.6f);
            Assert.Equal("first", l_Box.MessageText.text);

            // 0.2 s after Ok the closing box still shows the first text. Only 0.5 s later does the
            // queued "second" request take over, with the box visible again.
            TapReady("Ok Button");
            EngineHost.RunSeconds(0.2f);
            Assert.Equal("first", l_Box.MessageText.text);
            EngineHost.RunSeconds(0.5f);
            Assert.Equal("second", l_Box.MessageText.text);
            Assert.True(l_Box.IsVisible);
        }

        [Fact]
        public void MessageBoxShowsOnlyActiveButtonsClosesOnlyOnClosingOnesAndCallsBackInOrder()
        {
            using TestGame t = new TestGame();
            List<string> l_Calls = new List<string>();
            // Only Yes and No are active and only No closes the box, so Yes runs its callback and
            // leaves the box open.
            GameHost.Bootstrap.MessageBox.Open("Sure?", MessageBox.Builder()
                .SetActiveButtons(eMessageBoxButtons.Yes | eMessageBoxButtons.No)
                .SetClosingButtons(eMessageBoxButtons.No)
                .SetYesButtonCallBack(() => l_Calls.Add("Yes"))
                .SetNoButtonCallBack(() => l_Calls.Add("No"))
                .SetOnOpenStartCallback(() => l_Calls.Add("OpenStart"))
                .SetOnOpenEndCallback(() => l_Calls.Add("OpenEnd"))
                .SetOnCloseStartCallback(() => l_Calls.Add("CloseStart"))
                .SetOnCloseEndCallback(() => l_Calls.Add("CloseEnd")));
            EngineHost.RunSeconds(0.6f);
            // Buttons outside the active set are not found by name.
            Assert.Null(GameHost.FindButton("Ok Button"));
            Assert.Null(GameHost.FindButton("Next Button"));

            TapReady("Yes Button");
            EngineHost.RunSeconds(0.6f);
            Assert.True(GameHost.Bootstrap.MessageBox.IsVisible);
            TapReady("No Button");
            EngineHost.RunSeconds(0.6f);
            Assert.False(GameHost.Bootstrap.MessageBox.gameObject.activeSelf);
            // The expected list pins the order: both open callbacks, then the button callbacks in
            // the order they were tapped, then both close callbacks.
            Assert.Equal(new[] { "OpenStart", "OpenEnd", "Yes", "No", "CloseStart", "CloseEnd" }, l_Calls);
        }

        [Fact]
        public void UnknownMenuScreenOnlyLogsAnError()
        {
            using TestGame t = new TestGame();
            // An unknown screen name must log the exact message and leave no screen open.
            Global.Menu.OpenMenuScreen("Screen_Nowhere");
            EngineHost.RunSeconds(0.6f);
            Assert.True(t.Log.Has("MenuManager: no menu screen named Screen_Nowhere"));
            Assert.Empty(State.OpenScreens);
        }

        #endregion

        #region Debug buttons

        [Fact]
        public void EventButtonsCallTheirGameAdsAndCoreLoopEvents()
        {
            using TestGame t = new TestGame();
            // The drag starts play, and the Debug Button opens the event buttons, which are tapped
            // after 0.6 s.
            EventSpy l_Spy = EventSpy.Add();
            GameHost.Drag(0, -60);
            GameHost.Tap("Debug Button");
            EngineHost.RunSeconds(0.6f);

            Assert.True(GameHost.Tap("OnGame_Pause"));
            Assert.Equal(eGameState.Paused, Game.GameState);
            Assert.True(GameHost.Tap("OnGame_UnPause"));
            Assert.Equal(eGameState.Playing, Game.GameState);
            Assert.True(GameHost.Tap("OnAds_RewardVideoShown"));
            // The spy records only entries with these prefixes, and the reward entry has nothing
            // after its colon when it is fired from the debug button.
            Assert.Equal(new[] { "Pause", "UnPause", "RewardVideo:" }, l_Spy.Only("Pause", "UnPause", "RewardVideo"));
            Assert.True(t.Log.Has("[Firebase Analytics] LogEvent ad_reward"));

            // After 6 s the drag's shot stands as one try, and OnCoreLoop_Awake resets m_CurrTrys
            // to 0.
            EngineHost.RunSeconds(6);
            Assert.Equal(1, Game.m_CurrTrys);
            Assert.True(GameHost.Tap("OnCoreLoop_Awake"));
            Assert.Equal(0, Game.m_CurrTrys);
        }

        [Fact]
        public void ButtonBehaviourWithAnUnknownMethodLogsAnError()
        {
            using TestGame t = new TestGame();
            // The object stays inactive while its Button, Text child and DebugButton are added, so
            // FunctionName is already set when SetActive(true) runs. By then the asserted error
            // naming the object has been logged, and the object keeps its name.
            GameObject l_Obj = new GameObject("Debug Button X", typeof(RectTransform));
            l_Obj.SetActive(false);
            l_Obj.AddComponent<Button>();
            new GameObject("Text", typeof(RectTransform)).AddComponent<Text>().transform.SetParent(l_Obj.transform, false);
            l_Obj.AddComponent<DebugButton>().FunctionName = "NoSuchMethod";
            l_Obj.SetActive(true);
            Assert.True(t.Log.Has("ButtonBehaviour not set on GameObject: Debug Button X"));
            Assert.Equal("Debug Button X", l_Obj.name);
        }

        #endregion
    }
}
