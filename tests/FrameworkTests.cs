/*
 * Exercises four framework services on their own: sound events played on the SoundManager's audio
 * sources, parsing of the asset manifest text, asset lookup through loaded bundles before
 * Resources, and pooling of particle effects. The manifest test needs no world. The others run
 * inside World.Run, and those that need the scene's managers call Play.Start first. Most checks
 * count playing sources or compare returned objects, so the order of calls inside each test
 * matters.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ixlaria;
using UnityEngine;
using Xunit;

// J23: the framework pieces whose rules the jobs rest on.
public class FrameworkTests
{
    /// <summary>
    /// Returns the AudioSources on the SoundManager object whose isPlaying is true; the tests
    /// compare its length around each event to see whether a new sound started.
    /// </summary>
    static AudioSource[] Playing()
    {
        return GameObject.Find("SoundManager").GetComponents<AudioSource>().Where(s => s.isPlaying).ToArray();
    }

    [Fact]
    public void SoundEventsPlayOnAFreeSourceUnlessTheirTypeIsMuted()
    {
        // The second tap arrives while the first still plays, so it must take another source,
        // giving two. With muteFx set, a raised sndTap leaves the count at two, yet PlaySoundEvent
        // called directly with sndForest still starts a third.
        World.Run(dir =>
        {
            Play.Start(dir);
            PSEngineNotifications.RaiseSound("sndTap");
            AudioSource source = Assert.Single(Playing());
            Assert.Equal("menu_tap_generic.wav", source.clip.name);
            PSEngineNotifications.RaiseSound("sndTap");
            Assert.Equal(2, Playing().Length);

            PSSoundManager.instance.muteFx = true;
            PSEngineNotifications.RaiseSound("sndTap");
            Assert.Equal(2, Playing().Length);
            PSSoundManager.instance.PlaySoundEvent("sndForest");
            Assert.Equal(3, Playing().Length);

            // Standard error is swapped for a StringWriter to catch the message logged for an
            // unknown event name, and restored in finally so a throwing call cannot leave the
            // console redirected for later tests.
            TextWriter console = System.Console.Error;
            StringWriter log = new StringWriter();
            System.Console.SetError(log);
            try
            {
                PSEngineNotifications.RaiseSound("sndNone");
            }
            finally
            {
                System.Console.SetError(console);
            }
            Assert.Contains("missing sound event: sndNone", log.ToString());
            Assert.Equal(3, Playing().Length);
        });
    }

    [Fact]
    public void TheAssetManifestReadsItsLinesAndSkipsOthers()
    {
        // The text mixes CRLF and LF line endings, an unknown key, a Bundle line with no value and
        // a line with no colon; the expected results show the first two are read and the last
        // three dropped, and that AllFiles lists the ProtoDB file, then asset bundles, then scene
        // bundles, each in input order.
        PSAssetManifest manifest = new PSAssetManifest("BuildTime: 1700000000\r\nProtoDB: proto.db\nBundle: cards\nBundle: sounds\nScenes: main\nBogus: x\nBundle:\nno colon\n");
        Assert.Equal(1700000000, manifest.BuildTime);
        Assert.Equal("proto.db", manifest.ProtoDB);
        Assert.Equal(new[] { "cards", "sounds" }, manifest.AssetBundles);
        Assert.Equal(new[] { "main" }, manifest.SceneBundles);
        Assert.Equal(new[] { "proto.db", "cards", "sounds", "main" }, manifest.AllFiles);
    }

    /// <summary>
    /// Derives from PSAssetManager so that its static Loaded can add a hand-built bundle straight
    /// to the inherited mLoadedBundles list.
    /// </summary>
    sealed class BundleLoader : PSAssetManager
    {
        public static void Loaded(AssetBundle bundle)
        {
            mLoadedBundles.Add(bundle);
        }
    }

    [Fact]
    public void AssetsComeFromALoadedBundleBeforeResources()
    {
        World.Run(dir =>
        {
            TextAsset packaged = new TextAsset("packaged");
            TextAsset downloaded = new TextAsset("downloaded");
            Resources.Add("Config/rules", packaged);
            Resources.Add("Config/other", packaged);
            // With no bundle registered, Load falls back to Resources. Once a bundle holding
            // Config/rules is added, that path resolves to the bundle's asset, while Config/other,
            // absent from the bundle, still comes from Resources. Asking for a Sprite at a path
            // holding a TextAsset yields null rather than an object of the wrong type.
            Assert.Same(packaged, PSAssetManager.Load<TextAsset>("Config/rules"));
            BundleLoader.Loaded(new AssetBundle(new Dictionary<string, Object> { { "Config/rules", downloaded } }));
            Assert.Same(downloaded, PSAssetManager.Load<TextAsset>("Config/rules"));
            Assert.Same(packaged, PSAssetManager.Load<TextAsset>("Config/other"));
            Assert.Null(PSAssetManager.Load<Sprite>("Config/rules"));
        });
    }

    [Fact]
    public void ParticleEffectsArePooledAndReused()
    {
        World.Run(dir =>
        {
            Play.Start(dir);
            // A non-looping particle system lasting 0.5 s, so by the two-second wait both played
            // instances have stopped.
            GameObject sparkle = Engine.BuildPrefab("Effects/Sparkle", root =>
            {
                ParticleSystem particles = root.AddComponent<ParticleSystem>();
                particles.loop = false;
                particles.duration = 0.5f;
            });
            // Pool parent and prefab list are set right after AddComponent and before the first
            // wait; Play with a name no prefab has returns null.
            PSParticleEffectManager effects = new GameObject("Effects").AddComponent<PSParticleEffectManager>();
            effects.ParticlePool = new GameObject("ParticlePool").transform;
            effects.ParticlePrefabs = new[] { sparkle };
            Transform anchor = GameObject.Find("GameManager").transform;
            Play.Wait(0.1f);

            Assert.Null(effects.Play(anchor, "Unknown"));
            GameObject first = effects.Play(anchor, "Sparkle");
            Assert.True(first.GetComponent<ParticleSystem>().isPlaying);
            // A second Play while the first effect still runs must hand out a different object
            // rather than restart the first.
            GameObject second = effects.Play(anchor, "Sparkle");
            Assert.NotSame(first, second);
            Play.Wait(2f);
            Assert.Same(effects.ParticlePool, first.transform.parent);
            // After both have finished and returned under ParticlePool, the next Play must reuse
            // one of the two pooled objects, re-parent it to the anchor and start it again.
            GameObject again = effects.Play(anchor, "Sparkle");
            Assert.True(again == first || again == second);
            Assert.Same(anchor, again.transform.parent);
            Assert.True(again.GetComponent<ParticleSystem>().isPlaying);
            Assert.Equal(0, Engine.ExceptionCount);
        });
    }
}
