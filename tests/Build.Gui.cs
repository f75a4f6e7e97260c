using System;
using System.Collections.Generic;
using System.Reflection;
using RenvaTra.AnimatorStateMachines;
using RenvaTra.Modules.AntsGUIModules;
using RenvaTra.Modules.AntsSessionModules;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Ants.Tests
{
    public static partial class Build
    {
        /// <summary>
        /// The components that the letters after ':' in the specs add, in the order of "BTLIGAPHKMENR".
        /// </summary>
        static readonly Type[] codes =
        {
            typeof(Button), typeof(Text), typeof(LocalizedText), typeof(Image), typeof(ToggleGroup), typeof(Animator), typeof(ParticleSystem),
            typeof(HoldButton), typeof(TickingText), typeof(TimerButton), typeof(LevelButton), typeof(AntButton), typeof(TrackButton),
        };

        /// <summary>
        /// Each view's name, then the paths below it that the views look up, with their components; a
        /// path that starts with '/' goes on from the last one that did not.
        /// "Bare" ant and track buttons have none of their optional groups.
        /// </summary>
        static readonly string[] views =
        {
            "SplashView", "WaitingForConnectionView", "PreGameView", "LoadingView", "ResultView TextScore:T Star1 Star2 Star3 ButtonContinue:B ButtonRetry:B ButtonLevelSelect:B", "BackdropView Hero/Translate",
            "MainMenuView ButtonAudio:BG /On /Off ButtonDynamicWeb:B /Size/Dynamic:I /Size/Predefined:I ButtonLevelSelect:B ButtonPlaylist:B ButtonRestorePurchases:B RootAnts/Ant:NB /Lock RootAnts/Bare:NB RootAnt UnlockedParticle:P ButtonQuickPlay:B /Temp/Text:T",
            "MessageView TextMessage:T ButtonOK:B",
            "AskBuyAntView TextTitle:TL TextDescription:TL TrackTitle:TL TextPrice:T TextUnavailable:TL ButtonYes:B ButtonNo:B",
            "LevelSelectView ButtonAdLife:MB /Active/TextRemainingTime:T /Inactive ButtonAdMagnet:MB /Active/TextRemainingTime:T /Inactive ButtonBack:B ButtonDisco:B RootLevels/Level:EB /LevelTitle:T /Star1 /Star2 /Star3 RootLevels/Level1:EB /LevelTitle:T /Star1 /Star2 /Star3 TextStarsCollected:T TextStarsTotal:T",
            "GameHeaderView HoldButtonBackground:H ButtonPause:B ButtonAudio:BG /On /Off TickingTextPickups:TK ButtonRestart:B",
            "GameTutorialView ButtonInteract:B",
            "PauseView TextLevelTitle:T ButtonLevelSelect:B ButtonRestart:B ButtonResume:B",
            "DiscoView ButtonExit:B ButtonPlaylistToggle:B CurrentSong:A Playlist:A SongTitle:T PlaylistToggleText:T Tracks/Track:RB /SongTitle:T /LockIcon /Play /Playing /Glow Tracks/Bare:RB /SongTitle:T TextStarsCollected:T TextStarsTotal:T",
            "EndingView ButtonSkip:B",
        };

        /// <summary>
        /// Registers the SceneGUI scene: a GUIRoot named like it over every view, all shown, each with
        /// its animator states "#in" and "#out"; the backdrop's "#mainMenu" and "#levelSelect" count
        /// as in too. The ticking text counts for 1 s. The ants go to the ant buttons and, with their
        /// music, to the tracks.
        /// </summary>
        public static void GuiScene(params Ant[] ants)
        {
            StandIn.RegisterScene("SceneGUI", () =>
            {
                Transform root = new GameObject("SceneGUI", typeof(GUIRoot)).transform;
                foreach (string spec in views)
                {
                    string[] parts = spec.Split(' ');
                    GameObject view = Add(root, parts[0], typeof(View).Assembly.GetType(typeof(View).Namespace + "." + parts[0]), typeof(Animator), typeof(AnimatorStateMachine));
                    string[] tags = parts[0] == "BackdropView" ? new[] { "#in", "#out", "#mainMenu", "#levelSelect" } : new[] { "#in", "#out" };
                    view.GetComponent<AnimatorStateMachine>().states = Array.ConvertAll(tags, tag => new AnimatorState
                    {
                        name = tag, hash = Animator.StringToHash(tag), tags = new List<string> { tag, tag == "#out" ? tag : "#in" }
                    });
                    string last = null;
                    for (int i = 1; i < parts.Length; i++)
                    {
                        string[] path = (parts[i] + ":").Split(':');
                        path[0] = path[0][0] == '/' ? last + path[0] : (last = path[0]);
                        Add(view.transform, path[0], Array.ConvertAll(path[1].ToCharArray(), code => codes["BTLIGAPHKMENR".IndexOf(code)]));
                    }
                }
                root.GetComponentInChildren<DiscoView>().defaultTrack = root.GetComponentInChildren<TrackButton>();
                root.GetComponentInChildren<MainMenuView>().dynamicContentTexture = new Texture2D(2, 2);
                for (int i = 0; i < ants.Length; i++)
                {
                    AntButton button = root.GetComponentsInChildren<AntButton>(true)[i];
                    button.ant = ants[i];
                    Add(button.transform, "Lock");
                    TrackButton track = root.GetComponentsInChildren<TrackButton>(true)[i];
                    track.song = ants[i].music;
                    track.songTitle = ants[i].name;
                    track.antNeeded = ants[i];
                    Add(track.transform, "LockIcon");
                }
                typeof(TickingText).GetField("duration", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(root.GetComponentInChildren<TickingText>(), 1f);
            });
        }

        /// <summary>
        /// Loads the GUI scene; its root.
        /// </summary>
        public static GUIRoot Gui()
        {
            GuiScene();
            SceneManager.LoadSceneAsync("SceneGUI", LoadSceneMode.Additive);
            return UnityEngine.Object.FindObjectOfType<GUIRoot>();
        }

        /// <summary>
        /// The object at the path, made where missing, with the components added.
        /// </summary>
        static GameObject Add(Transform parent, string path, params Type[] types)
        {
            foreach (string name in path.Split('/'))
            {
                Transform child = parent.Find(name);
                if (child == null)
                {
                    child = new GameObject(name).transform;
                    child.SetParent(parent);
                }
                parent = child;
            }
            foreach (Type type in types)
            {
                parent.gameObject.AddComponent(type);
            }
            return parent.gameObject;
        }
    }
}
