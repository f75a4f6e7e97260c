/*
 * Exercises the framework pieces the game builds on: the application state machine and its
 * loaders, tag-driven animator state machines, chain reactions, nested enumerator routines,
 * element lookup by path and scene-root validation. Each test starts from the StandIn reset done
 * by the base constructor. It then registers scenes or resources and drives Update calls or frames
 * by hand, so every step is deterministic. The Ev and Root helpers write letters into the shared
 * static log, so tests that read it set it to empty first. Test parallelism is disabled for the
 * whole assembly, which keeps that static field from being touched by two tests at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RenvaTra.AnimatorStateMachines;
using RenvaTra.Applications;
using RenvaTra.ChainReactions;
using RenvaTra.InCommon;
using RenvaTra.Modules;
using RenvaTra.ProgrammableValidation;
using UnityEngine;
using Xunit;

namespace Ants.Tests
{
    /// <summary>
    /// The framework: state changes, loaders, animator state machines, chains and validation.
    /// </summary>
    public class FrameworkTests : WorldTest
    {
        /// <summary>
        /// Static because Ev and Root have no reference to the test instance; every test that
        /// asserts on it clears it first.
        /// </summary>
        static string log;

        /// <summary>
        /// An application state that counts as begun only if its preload routine delivered both a
        /// scene root and a module. Setting inf makes the routine yield forever, so the machine's
        /// endless-load check can be reached.
        /// </summary>
        class St : ApplicationState
        {
            SceneRoot root; ApplicationModule mod;
            public bool begun, inf;
            /// <summary>
            /// Begin runs after preloading, so begun records whether both callbacks had already
            /// stored non-null values by then.
            /// </summary>
            public override void Begin() => begun = root && mod;
            public override IEnumerable PreloadRoutine()
            {
                while (inf) yield return null;
                // Scene "SA" has to be registered before this runs; the callback is the only place
                // root gets set.
                yield return this.LoadOrGetScene<SceneRoot>("SA", true, x => root = x);
                yield return this.LoadOrGetModule<ApplicationModule>(x => mod = x);
            }
        }

        /// <summary>
        /// Counts OnLoadComplete calls, so a test can tell whether a repeated load completed the
        /// module a second time.
        /// </summary>
        class Mod : ApplicationModule
        {
            public int loads; public override void OnLoadComplete() => loads++;
        }

        /// <summary>
        /// Appends its GameObject's name on validation, so the order of names in log is the
        /// validation order.
        /// </summary>
        class Root : SceneRoot { protected override void OnValidateSceneRoot(OperationResultHandler h) => log += name; }

        /// <summary>
        /// Logs "b", "u" or "e" plus its id for Begin, Update and End, and reports complete only
        /// once done is set.
        /// </summary>
        class Ev : ChainReactionEvent
        {
            public string id; public bool done;
            public override void Begin() => log += "b" + id;
            public override void Update() => log += "u" + id;
            public override void End() => log += "e" + id;
            public override bool CheckComplete() => done;
        }

        /// <summary>
        /// Drives a routine to its end in one call with no frames in between; the null argument
        /// means yielded values go nowhere.
        /// </summary>
        static void Run(IEnumerable e)
        {
            for (var ev = new EnumeratorChainReactionEvent(e.GetEnumerator(), null); !ev.CheckComplete();) ev.Update();
        }

        /// <summary>
        /// Created inactive so components can be added and configured before activation; a null
        /// parent leaves it at the root.
        /// </summary>
        static GameObject Go(string name, GameObject parent)
        {
            var g = new GameObject(name, typeof(Animator));
            g.SetActive(false); g.transform.parent = parent?.transform;
            return g;
        }

        /// <summary>
        /// Builds a state machine with one state per tag, each hashed with Animator.StringToHash
        /// and placed on the given layer. layerCount is layer + 1 so that layer exists; for
        /// example, Asm(null, 1, "fly") makes two layers with "fly" on layer 1.
        /// </summary>
        static AnimatorStateMachine Asm(Component parent, int layer, params string[] tags)
        {
            var go = Go("m", parent?.gameObject);
            go.GetComponent<Animator>().layerCount = layer + 1;
            var m = go.AddComponent<AnimatorStateMachine>();
            m.states = Array.ConvertAll(tags, t => new AnimatorState { tags = new List<string> { t }, hash = Animator.StringToHash(t), layer = layer });
            go.SetActive(true);
            return m;
        }

        [Fact]
        public void StateChangeLoadsOrSwitchesAtOnce()
        {
            StandIn.RegisterScene("SA", () => new GameObject("SA", typeof(SceneRoot)));
            StandIn.RegisterResource("ApplicationModule", new ApplicationModule());
            var m = new ApplicationStateMachine(); St a = new St(), b = new St();
            m.ChangeState(a);
            // The first change passes through ApplicationLoadState. The loop stops after 50
            // updates so a stuck load cannot hang the test, and n > 1 shows the preload took more
            // than one update.
            int n = 0; while (m.currentState is ApplicationLoadState && n++ < 50) m.Update();
            Assert.True(m.currentState == a && a.begun && a.hasBeenPreloaded && n > 1);
            // b is expected to be current and begun straight after ChangeState, with no load-state
            // updates in between.
            m.ChangeState(b);
            Assert.True(m.currentState == b && b.begun);
            // An endless preload makes ChangeState itself throw with this exact message.
            Assert.Equal("Infinite Load Error", Assert.Throws<Exception>(() => m.ChangeState(new St { inf = true })).Message);
        }

        [Fact]
        public void ResourceLoaderCachesAndReports()
        {
            var a = new ScriptableObject();
            object got = null;
            var errs = new List<string>();
            // Each call runs a fresh loader to completion; got keeps the last loaded object and
            // errs collects every reported message in order.
            void Load<T>(string p) where T : class => Run(new ResourceLoader<T>(p, x => got = x, x => errs.Add(x.message), null));
            StandIn.RegisterResource("rl", a);
            Load<ScriptableObject>("rl");
            // Replacing the registered object must not change the result, because the second load
            // of "rl" returns the object from the first.
            StandIn.RegisterResource("rl", new ScriptableObject());
            Load<ScriptableObject>("rl");
            Assert.Same(a, got);
            // Asking for an object under "rl" as a type it is not reports an error instead of a
            // result; a missing path reports a different message.
            Load<Mod>("rl");
            Assert.StartsWith("## AWKWARD", errs[0]);
            Load<Mod>("rl0");
            Assert.StartsWith("Load Failed", errs[^1]);
        }

        [Fact]
        public void SceneLoaderFindsRootSkippingDisposed()
        {
            // An unrelated root and a disposed root that also carries the name "SB" exist first;
            // the loader must pass over both and return the newly built "SB" root.
            new GameObject("Other", typeof(SceneRoot));
            var old = new GameObject("SB").AddComponent<SceneRoot>(); old.Dispose();
            StandIn.RegisterScene("SB", () => new GameObject("SB", typeof(SceneRoot)));
            SceneRoot got = null;
            Run(new SceneLoader<SceneRoot>("SB", true, x => got = x, null, null));
            Assert.True(got != old && got.name == "SB");
        }

        [Fact]
        public void ModuleLoaderLoadsOnceAndAfresh()
        {
            Mod got = null, m1 = new Mod(), m2 = new Mod();
            Action load = () => Run(new ApplicationModuleLoader<Mod>("Mod", x => got = x, null, null));
            // Loading twice returns the same module with a single completion. Once it is disposed,
            // a load picks up the newly registered m2 and completes it once.
            StandIn.RegisterResource("Mod", m1); load(); load();
            Assert.True(got == m1 && m1.isLoaded && m1.loads == 1);
            m1.Dispose(); StandIn.RegisterResource("Mod", m2); load();
            Assert.True(got == m2 && m2.loads == 1);
        }

        [Fact]
        public void SetStateJumpsMachineAndChildren()
        {
            // Parent and child list their tags in opposite orders, so the child must be matched by
            // tag rather than by position when the parent jumps to "run".
            AnimatorStateMachine p = Asm(null, 0, "run", "jump"), c = Asm(p, 0, "jump", "run");
            p.SetState("run");
            Assert.True(p.IsInState("run") && c.IsInState("run"));
        }

        [Fact]
        public void ChangeStateCallsBackOnceAfterAll()
        {
            AnimatorStateMachine p = Asm(null, 0, "jump"), c = Asm(p, 0, "jump", "run");
            // The child is moved off "jump" after the first frame. Two frames later the callback
            // has not run, the child is no longer busy and the parent still is. After 70 more
            // frames the callback has run exactly once.
            int n = 0; p.ChangeState("jump", () => n++);
            StandIn.Frame(); c.animator.CrossFade(Animator.StringToHash("run"), 0); StandIn.Frames(2);
            Assert.True(n == 0 && !c.busy && p.busy);
            StandIn.Frames(70); Assert.Equal(1, n);
            // A tag that no state carries calls back at once, so n becomes 2 without any frame.
            p.ChangeState("none", () => n++);
            Assert.Equal(2, n);
        }

        [Fact]
        public void StuckLayerTimesOutOrIsForced()
        {
            var m = Asm(null, 1, "fly"); // triggers act on layer 0 only
            int n = 0; m.ChangeState("fly", () => n++);
            // Nine frames with 1f do not fire the callback; one more does, and it leaves the
            // machine idle.
            StandIn.Frames(9, 1f); Assert.Equal(0, n);
            StandIn.Frame(1f); Assert.True(n == 1 && !m.busy);
            // ForceCompleteAll runs the callback at once and leaves layer 1 in "fly" even though
            // the trigger never reached that layer.
            m.ChangeState("fly", () => n++); m.ForceCompleteAll();
            Assert.True(n == 2 && m.animator.GetCurrentAnimatorStateInfo(1).shortNameHash == Animator.StringToHash("fly"));
            // ForceCancelAll drops the pending callback: n stays 2 through the following frames,
            // and the machine ends idle.
            m.animator.CrossFade(Animator.StringToHash("x"), 0, 1); m.ChangeState("fly", () => n++); m.ForceCancelAll();
            StandIn.Frames(11, 1f);
            Assert.True(n == 2 && !m.busy);
        }

        [Fact]
        public void ChainRunsInOrderAndSafelyFromInside()
        {
            log = "";
            var c = new ChainReaction();
            // Ev1 is already done, the action is null, Ev2 never finishes and Ev3 is done.
            c.Add(new Ev { id = "1", done = true }); c.AddAction(null);
            c.Add(new Ev { id = "2" }); c.Add(new Ev { id = "3", done = true });
            c.Update(); c.Update();
            // The expected log shows that the first Update ran Ev1 from begin to end, passed over
            // the null action, and began and updated Ev2. The second Update only updated Ev2
            // again, so Ev2 and Ev3 remain queued.
            Assert.True(log == "b1u1e1b2u2u2" && c.Count == 2);
            c.Clear();
            // An action clears the chain from inside and queues Ev4. The expected log shows the
            // "lost" action never runs, Ev4 runs to its end, and an action queued by another
            // action still runs, leaving the chain empty.
            c.AddAction(() => { c.Clear(); c.Add(new Ev { id = "4", done = true }); });
            c.AddAction(() => log += "lost"); c.Update();
            c.AddAction(() => c.AddAction(() => log += "+")); c.Update();
            Assert.True(log == "b1u1e1b2u2u2b4u4e4+" && c.Count == 0);
        }

        static IEnumerable Inner() { yield return 2; yield return 3; }
        /// <summary>
        /// Outer yields a plain value, a nested IEnumerable and a nested IEnumerator, so both
        /// nested forms are stepped into.
        /// </summary>
        static IEnumerator Outer() { yield return 1; yield return Inner(); yield return new[] { 4 }.GetEnumerator(); }

        [Fact]
        public void EnumeratorStepsIntoNestedRoutines()
        {
            var got = new List<object>();
            var e = new EnumeratorChainReactionEvent(Outer(), got.Add);
            // n counts the Update calls the routine needs before it reports complete.
            int n = 0; for (; !e.CheckComplete(); n++) e.Update();
            Assert.Equal(new object[] { 1, 2, 3, 4 }, got.FindAll(x => x is int));
            // Five updates deliver six values; the four ints arrive in order, and the other two
            // are not ints.
            Assert.True(n == 5 && got.Count == 6);
        }

        [Fact]
        public void GetElementFollowsPaths()
        {
            // The same "A/B" chain exists both under "P" and directly under the root, so the two
            // path forms are told apart by which one they return.
            var r = Go("r", null); var pv = r.AddComponent<PVMonoBehaviour>();
            GameObject deep = Go("B", Go("A", Go("P", r))), near = Go("B", Go("A", r));
            // With no path, the component on the object itself is returned.
            Assert.Same(pv, pv.GetElement<PVMonoBehaviour>());
            Assert.Same(deep.transform, pv.GetElement<Transform>("*/A/B"));
            Assert.Same(near.transform, pv.GetElement<Transform>("A/B"));
            // A missing last segment and a missing first segment both give null.
            Assert.Null(pv.GetElement<Animator>("*/A/C") ?? pv.GetElement<Animator>("*/X"));
        }

        [Fact]
        public void SceneRootValidatesInactiveChildrenFirst()
        {
            log = "";
            // The child stays inactive while its parent is activated, yet the expected log "cr"
            // shows it is validated before the root.
            var r = Go("r", null); r.AddComponent<Root>();
            Go("c", r).AddComponent<Root>();
            r.SetActive(true);
            Assert.Equal("cr", log);
        }
    }
}
