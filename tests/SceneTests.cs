/*
 * Drives the booted game scene through simulated time to check its animated sprites, the intro
 * sequence, stage switching and the Russia stage's weather and bears. Each test first boots a
 * fresh scene through TestScene, then advances frames with Wait, Key or EngineHost.Step. Between
 * steps it reads sprite state, object activity, positions or the audio sources. Private engine and
 * sound lists are read by reflection. Tests that depend on Random set Random.seed first, so each
 * run draws the same values.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using Anim = StageObjectLWFSprite.Animations;

public class SceneTests
{
    /// <summary>
    /// Looks up a stage object by GameObject name; GameObject.Find only sees active objects.
    /// </summary>
    static StageObjectLWFScript Obj(string iName)
    {
        return TestScene.Find<StageObjectLWFScript>(iName);
    }

    // GameObject.Find skips inactive objects such as the hidden HitEffect.
    static GenericLWFScript HitEffect()
    {
        // List.Find returns null when no object has that name, so a missing HitEffect fails here
        // with a NullReferenceException rather than an assertion.
        var all = (List<GameObject>)typeof(EngineHost).GetField("objects", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        return all.Find(o => o.name == "HitEffect").GetComponent<GenericLWFScript>();
    }

    static List<AudioSource> Sources()
    {
        // Reads the sound manager singleton's non-public list of sources, so a test can sample
        // which clips are playing on a given frame.
        return (List<AudioSource>)typeof(SoundManager).GetField("audioSources", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(SoundManager.instance);
    }

    /// <summary>
    /// Boots, switches to Russia and waits 0.1 s for the stage to take over; the cast throws if
    /// another stage is current.
    /// </summary>
    static StageRussiaScript Russia()
    {
        TestScene.Boot();
        PlayScene.instance.SelectStage(StageID.Russia);
        TestScene.Wait(0.1f);
        return (StageRussiaScript)PlayScene.instance.currentStage;
    }

    [Fact]
    public void GenericOneShotPlaysOnceReadyThenHides()
    {
        // PlayAnimation shows the object at once, but the sprite starts playing only on a later
        // frame; by 0.5 s in total the one-shot has ended and hidden itself.
        TestScene.Boot();
        GenericLWFScript hit = HitEffect();
        Assert.False(hit.gameObject.activeSelf);
        hit.PlayAnimation();
        Assert.True(hit.gameObject.activeSelf);
        Assert.False(hit.lwfSprite.isPlaying);
        TestScene.Wait(0.1f);
        Assert.True(hit.lwfSprite.isPlaying);
        TestScene.Wait(0.4f);
        Assert.False(hit.gameObject.activeSelf);
    }

    [Fact]
    public void GenericLoopKeepsPlayingAndStopHides()
    {
        TestScene.Boot();
        GenericLWFScript hit = HitEffect();
        // looped is set before PlayAnimation so the play is a loop; StopAnimation then hides it
        // and halts the sprite in the same call, with no frame step.
        hit.looped = true;
        hit.PlayAnimation();
        TestScene.Wait(1f);
        Assert.True(hit.gameObject.activeSelf);
        Assert.True(hit.lwfSprite.isPlaying);
        hit.StopAnimation();
        Assert.False(hit.gameObject.activeSelf);
        Assert.False(hit.lwfSprite.isPlaying);
    }

    [Fact]
    public void StageObjectPlaysWhenReadyReportsCompletionAndStops()
    {
        TestScene.Boot();
        StageObjectLWFScript worker = Obj("Worker3");
        Assert.False(worker.lwfSprite.isPlaying);
        TestScene.Wait(0.1f);
        Assert.True(worker.lwfSprite.isPlaying);
        Assert.Equal(Anim.Anim0, worker.lwfSprite.currentAnimation);

        GameObject doneObject = null;
        Anim done = Anim.None;
        // The guard keeps only the first completion reported, so later completions of other
        // animations cannot overwrite the Anim4 result.
        worker.RegisterAnimationCompleteDelegate((g, a) => { if (doneObject == null) { doneObject = g; done = a; } });
        worker.PlayAnimation(Anim.Anim4, false);
        TestScene.Wait(0.6f);
        Assert.Same(worker.gameObject, doneObject);
        Assert.Equal(Anim.Anim4, done);

        // StopAnimation resets currentAnimation to None as well as deactivating the object.
        worker.StopAnimation();
        Assert.Equal(Anim.None, worker.currentAnimation);
        Assert.False(worker.gameObject.activeSelf);
        Assert.False(worker.lwfSprite.isPlaying);
    }

    [Fact]
    public void BackgroundNPCReactsOnceToBossDeathThenIdles()
    {
        TestScene.Boot();
        BackgroundNPCLWFScript npc = TestScene.Find<BackgroundNPCLWFScript>("BackgroundNPC");
        TestScene.Wait(0.2f);
        // In test mode the x key kills the boss, which fires the death reaction checked next.
        TestScene.Key("x");
        Assert.Equal(Anim.Anim1, npc.lwfSprite.currentAnimation);
        TestScene.Wait(0.6f);
        Assert.Equal(Anim.Anim0, npc.lwfSprite.currentAnimation);
        // One more second passes to show the NPC stays idle in Anim0 and does not react again.
        TestScene.Wait(1f);
        Assert.True(npc.lwfSprite.isPlaying);
        Assert.Equal(Anim.Anim0, npc.lwfSprite.currentAnimation);
    }

    [Fact]
    public void OfficeWorkersGetEightFoldersPerRound()
    {
        TestScene.Boot();
        var first = new HashSet<string>();
        var second = new HashSet<string>();
        for (int i = 1; i <= 8; i++)
        {
            first.Add(Obj("Worker" + i).lwfSprite.animationTextureFolder);
            // Sprites created after the eight workers must draw from the same eight folders, so
            // the folder pool repeats in rounds of eight; Boot clears the static pool so each test
            // starts a fresh round.
            second.Add(new GameObject("Extra").AddComponent<OfficeObjectLWFSprite>().animationTextureFolder);
        }
        Assert.Equal(8, first.Count);
        Assert.True(first.SetEquals(second));
        Assert.All(first, f => Assert.StartsWith("LWFSprites/Stage/Office/Worker", f));
    }

    [Fact]
    public void BlizzardStopsAfterFourSecondsAndBossDeathRestartsIt()
    {
        TestScene.Boot();
        BlizzardWeaponManager blizzard = TestScene.Find<BlizzardWeaponManager>("Blizzard");
        // 3.8 s in, the blizzard still emits 300; at 4.2 s it has stopped, so the shutoff falls
        // between them.
        TestScene.Wait(3.8f);
        Assert.Equal(300f, blizzard.BlizzardPS.emissionRate);
        TestScene.Wait(0.4f);
        Assert.Equal(0f, blizzard.BlizzardPS.emissionRate);
        // The intensity is changed before the kill, so the restart at 123 shows that the restart
        // reads the current BlizzardIntensity instead of a stored 300.
        blizzard.BlizzardIntensity = 123f;
        TestScene.Key("x");
        TestScene.Wait(3.9f);
        Assert.Equal(123f, blizzard.BlizzardPS.emissionRate);
        TestScene.Wait(3.2f);
        Assert.Equal(0f, blizzard.BlizzardPS.emissionRate);
    }

    [Fact]
    public void OfficeWorkersReactToBossDeathThenIdle()
    {
        TestScene.Boot();
        TestScene.Wait(0.2f);
        TestScene.Key("x");
        for (int i = 1; i <= 8; i++)
        {
            // Checked in the same frame as the kill: each worker must already be in one of its
            // three reaction animations.
            Assert.Contains(Obj("Worker" + i).currentAnimation, new[] { Anim.Anim1, Anim.Anim2, Anim.Anim3 });
        }
        TestScene.Wait(1.6f);
        for (int i = 1; i <= 8; i++)
        {
            StageObjectLWFScript worker = Obj("Worker" + i);
            Assert.Equal(Anim.Anim0, worker.lwfSprite.currentAnimation);
            Assert.True(worker.lwfSprite.isPlaying);
        }
    }

    [Fact]
    public void FinishedPlaneThrowMakesReceiverCatch()
    {
        TestScene.Boot();
        TestScene.Wait(0.2f);
        StageObjectLWFScript sender = Obj("Worker1");
        StageObjectLWFScript receiver = Obj("Worker2");
        // When Worker1's Anim6 finishes, Worker2 must have started Anim7 and Worker1 must be back
        // in Anim0 within 0.6 s.
        sender.PlayAnimation(Anim.Anim6, false);
        TestScene.Wait(0.6f);
        Assert.Equal(Anim.Anim7, receiver.currentAnimation);
        Assert.Equal(Anim.Anim0, sender.currentAnimation);
        TestScene.Wait(1f);
        Assert.Equal(Anim.Anim0, receiver.lwfSprite.currentAnimation);
        Assert.True(sender.lwfSprite.isPlaying);
    }

    [Fact]
    public void TapToStartPlaysIntroOnceThenStartsTutorial()
    {
        TestScene.Boot();
        GameObject body = PlayScene.instance.GetBoss().body;
        // The boss body stays kinematic until the intro hands it over.
        Assert.True(body.rigidbody.isKinematic);
        GameObject.Find("TapToStartButton(Clone)").GetComponent<tk2dButton>().Press();

        var joeAnims = new HashSet<Anim>();
        var workerAnims = new HashSet<Anim>();
        var sounds = new HashSet<string>();
        Vector3 joePos = Vector3.zero;
        // 360 frames at 1/60 s give 6 s of intro, sampled every frame; joePos keeps Joe's last
        // position before his object is removed.
        for (int frame = 0; frame < 360; frame++)
        {
            EngineHost.Step(1f / 60f);
            GameObject joe = GameObject.Find("IntroJoe(Clone)");
            GameObject worker = GameObject.Find("IntroWorker(Clone)");
            if (joe != null)
            {
                joeAnims.Add(joe.GetComponent<StageObjectLWFScript>().currentAnimation);
                // The worker is read only while Joe exists, so the worker object must exist on
                // those frames too.
                workerAnims.Add(worker.GetComponent<StageObjectLWFScript>().currentAnimation);
                joePos = joe.transform.position;
            }
            foreach (AudioSource source in Sources())
            {
                if (source.isPlaying) sounds.Add(source.clip.name);
            }
        }
        // Joe's Anim5 ends the intro as the slower worker reaches its Anim5.
        var steps = new HashSet<Anim> { Anim.Anim0, Anim.Anim1, Anim.Anim2, Anim.Anim3, Anim.Anim4 };
        Assert.Subset(workerAnims, steps);
        steps.Add(Anim.Anim5);
        Assert.Subset(joeAnims, steps);
        Assert.Subset(sounds, new HashSet<string> { "Intro0", "Intro1", "Intro2", "Intro3", "Intro4", "Intro5", "Punch1" });
        Assert.Null(GameObject.Find("IntroJoe(Clone)"));
        // The boss takes over 0.35 units right of Joe's last sampled position, and only then
        // becomes non-kinematic.
        Assert.True(body.transform.position == joePos + Vector3.right * 0.35f);
        Assert.False(body.rigidbody.isKinematic);
        Assert.NotNull(HUD.instance.narrator.currentMessage);
        Assert.True(GameModel.instance.narratorModel.introTutorialDone);
        Assert.True(BossScript.alreadyPlayedIntro);

        // The scene loads again in the same run, still a new game: no intro.
        EngineHost.Reset();
        // Only the engine and the save folder are reset here, without Boot, so statics such as
        // alreadyPlayedIntro stay true as in a second load within one process.
        EngineHost.dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
        GameScene.Build();
        EngineHost.StartScene();
        EngineHost.Step(1f / 60f);
        Assert.True(GameModel.instance.isNewGame);
        Assert.Null(GameObject.Find("TapToStartButton(Clone)"));
        Assert.False(PlayScene.instance.GetBoss().body.rigidbody.isKinematic);
    }

    [Fact]
    public void SelectingAStageReplacesTheOneLeftAndTheOfficeComesBackIdling()
    {
        TestScene.Boot();
        GameObject.Find("TapToStartButton(Clone)").GetComponent<tk2dButton>().Press();
        // 7 s lets the intro finish before the stage changes.
        TestScene.Wait(7f);
        var idle = new HashSet<Anim>();
        // Everything logged during the switch is captured so the absence of "Error" can be
        // asserted.
        string log = TestScene.Logged(() =>
        {
            TestScene.Key("a");
            TestScene.Key("x");
            PlayScene.instance.SelectStage(StageID.Russia);
            TestScene.Wait(0.1f);
            StageRussiaScript russia = (StageRussiaScript)PlayScene.instance.currentStage;
            // While Russia is current, its script must be subscribed to the boss-death delegate.
            Assert.Contains(BossScript.bossDeathDelegate.GetInvocationList(), d => d.Target == (object)russia);
            TestScene.Key("x");
            PlayScene.instance.SelectStage(StageID.Office);
            // 3600 frames is 60 s of office time, sampled every frame for each worker's animation.
            for (int frame = 0; frame < 3600; frame++)
            {
                EngineHost.Step(1f / 60f);
                for (int i = 1; i <= 8; i++) idle.Add(Obj("Worker" + i).currentAnimation);
            }
        });
        Assert.DoesNotContain("Error", log);
        // The conversion of UnityEngine.Object to bool is false for destroyed objects, so no
        // handler may belong to a removed stage.
        Assert.All(BossScript.bossDeathDelegate.GetInvocationList(), d => Assert.True((Object)d.Target));
        Assert.True(idle.Overlaps(new[] { Anim.Anim4, Anim.Anim5, Anim.Anim6 }));
        Assert.Null(GameObject.Find("TapToStartButton(Clone)"));
    }

    [Fact]
    public void RussiaBearWalksOnlyAfterNonDramaticKills()
    {
        StageRussiaScript russia = Russia();
        Assert.IsType<RussiaObjectLWFSprite>(russia.lwfBear.lwfSprite);
        Assert.True(russia.lwfBear.lwfSprite.isPlaying);
        Assert.Equal(Anim.Anim0, russia.lwfBear.lwfSprite.currentAnimation);

        Transform bear = russia.lwfBear.transform;
        BossScript boss = PlayScene.instance.GetCurrentBoss();
        // Twenty KillBoss(true) calls, each with its own seed, must never move the bear from x -3.
        for (int seed = 0; seed < 20; seed++)
        {
            Random.seed = seed;
            boss.KillBoss(true);
            TestScene.Wait(0.5f);
        }
        Assert.Equal(-3f, bear.localPosition.x);
        // 2.5 s in, walk 1 is at x -2.083 on its 6 s way in, walk 2 waits at the gate, x -2.252.
        bool walk1 = false, walk2 = false;
        for (int seed = 0; seed < 20 && !(walk1 && walk2); seed++)
        {
            Random.seed = seed;
            boss.KillBoss(false);
            TestScene.Wait(2.5f);
            // A 0.05 tolerance absorbs frame-step drift around the two expected positions.
            walk1 |= System.Math.Abs(bear.localPosition.x + 2.083f) < 0.05f;
            walk2 |= System.Math.Abs(bear.localPosition.x + 2.252f) < 0.05f;
            // The extra 14 s lets a walk finish before the next kill.
            TestScene.Wait(14f);
        }
        Assert.True(walk1 && walk2);
    }

    [Fact]
    public void RussiaSnowStopsAfter120SecondsAndBossDeathRestartsIt()
    {
        StageRussiaScript russia = Russia();
        TestScene.Wait(119f);
        Assert.Equal(50f, russia.snowPS.emissionRate);
        TestScene.Wait(2f);
        Assert.Equal(0f, russia.snowPS.emissionRate);
        // A kill restarts the snow only on some random draws, so seeds are tried until emission is
        // no longer zero.
        for (int seed = 0; seed < 20 && russia.snowPS.emissionRate == 0f; seed++)
        {
            Random.seed = seed;
            PlayScene.instance.GetCurrentBoss().KillBoss(true);
        }
        TestScene.Wait(1f);
        Assert.Equal(50f, russia.snowPS.emissionRate);
    }

    [Fact]
    public void RussiaSmallBearWalksAlternateDirection()
    {
        StageRussiaScript russia = Russia();
        Random.seed = 1;
        Transform bear = russia.lwfSmallBear.transform;
        var scales = new List<float> { bear.localScale.x };
        // Records each change of the bear's x scale, up to 900 s or four values: 1 at the start,
        // then a sign flip at 0.0006 for each new walk.
        for (int second = 0; second < 900 && scales.Count < 4; second++)
        {
            TestScene.Wait(1f);
            if (bear.localScale.x != scales[scales.Count - 1]) scales.Add(bear.localScale.x);
        }
        Assert.Equal(new[] { 1f, 0.0006f, -0.0006f, 0.0006f }, scales);
    }
}
