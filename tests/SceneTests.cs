/*
 * Drives a rebuilt scene through text commands given to Program.Run (press or release a key or
 * button, wait some seconds) and checks two things: the phase counter, and that the sky, water,
 * light, rain emission, sun angle and sound volumes blend toward the targets held in the phase
 * scripts. Every test calls Start first. Start rebuilds the scene and waits one Program.Step
 * before anything is measured. Log captures whatever the commands print, so tests can also check
 * console output.
 */
using System;
using System.IO;
using UnityEngine;
using UnityStandardAssets.Water;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTests
{
    /// <summary>
    /// These properties re-read the live value on each access, so a value saved before a Step can
    /// be compared with a fresh read after it.
    /// </summary>
    private static Material Sky => RenderSettings.skybox;
    private static Material Water => Program.Water.GetComponent<WaterBase>().sharedMaterial;
    private static float Emission => Program.Rain.GetComponent<ParticleSystem>().emission.rateOverTime.constant;

    // The controller's buttons outlive a scene, so a test that failed holding one lets go here.
    private static void Start()
    {
        Log("release click", "release app");
        Program.BuildScene();
        Program.Run("wait " + Program.Step);
    }

    /// <summary>
    /// Searches the forward script holder first and falls back to the backward one, where scripts
    /// such as Phase54, Phase43 and Phase21 are found.
    /// </summary>
    private static T Script<T>() where T : Component
    {
        return GameObject.Find("Scenarios Forward Scripts").GetComponent<T>() ?? GameObject.Find("Scenarios Backward Scripts").GetComponent<T>();
    }

    private static float Volume(GameObject gameObject)
    {
        return gameObject.GetComponent<AudioSource>().volume;
    }

    /// <summary>
    /// Sends console output to a buffer and runs the commands in order, asserting that each returns
    /// true. It then restores the old writer and returns everything printed along the way.
    /// </summary>
    private static string Log(params string[] commands)
    {
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        foreach (string command in commands)
        {
            Assert.True(Program.Run(command));
        }
        Console.SetOut(console);
        return log.ToString();
    }

    // Holds the key or button through a few frames, lets it go and waits out the blend; the
    // counter moves once, on the press.
    private static void Step(string key, int phase)
    {
        // The phase is checked only 0.1 s after the press, so the counter must move on the press
        // itself. The second check, after the release and a 12 s wait, shows that releasing does
        // not step again.
        Log("press " + key, "wait 0.1");
        Assert.Equal(phase, Program.Counter.GetPhase());
        Log("release " + key, "wait 12");
        Assert.Equal(phase, Program.Counter.GetPhase());
    }

    // The blend closes most of the gap to its target.
    private static void Nearer(float before, float after, float target)
    {
        // The new distance to the target must be under a fifth of the old one. For example, with
        // before 1, target 0 and after 0.15: 0.15 < 0.2 passes, while 0.3 fails. When before
        // already equals the target, no value passes.
        Assert.True(Math.Abs(after - target) < Math.Abs(before - target) / 5, before + " -> " + after + ", target " + target);
    }

    /// <summary>
    /// Alpha is not compared.
    /// </summary>
    private static void Nearer(Color before, Color after, Color target)
    {
        Nearer(before.r, after.r, target.r);
        Nearer(before.g, after.g, target.g);
        Nearer(before.b, after.b, target.b);
    }

    [Fact]
    public void FirstFramePaintsPhaseOneAndLaysTheCloudsOnTheDiagonal()
    {
        Start();
        Assert.Equal((Color)new Color32(13, 29, 43, 255), Sky.GetColor("_SkyColor"));
        Assert.Equal((Color)new Color32(224, 199, 151, 255), Sky.GetColor("_Sunsetcolor"));
        Assert.Equal((Color)new Color32(9, 14, 24, 255), Water.GetColor("_BaseColor"));
        Assert.Equal(10.34f, Water.GetFloat("_Shininess"));
        // GetComponentsInChildren also returns the Clouds object's own Transform first. That is
        // why index 0 is the root at the origin and the children start at index 1.
        Transform[] clouds = Program.Clouds.GetComponentsInChildren<Transform>();
        Assert.Equal(new Vector3(0, 0, 0), clouds[0].position);
        for (int i = 1; i < clouds.Length; i++)
        {
            // Child i sits at x = z = -400 + 200i and y = 270, so i = 1, 2, 3 give -200, 0 and
            // 200.
            Assert.Equal(new Vector3(-400 + 200 * i, 270, -400 + 200 * i), clouds[i].position);
        }
    }

    [Fact]
    public void NumberKeysWalkForwardToPhaseFive()
    {
        Start();
        Phase12 phase12 = Script<Phase12>();
        float emission = Emission;
        Color sky = Sky.GetColor("_SkyColor");
        Color water = Water.GetColor("_BaseColor");
        float intensity = Program.Light.intensity;
        Step("2", 2);
        Nearer(emission, Emission, phase12.finalEmission);
        Nearer(sky, Sky.GetColor("_SkyColor"), phase12.finalSkyColor);
        Nearer(water, Water.GetColor("_BaseColor"), phase12.finalRefraction);
        Nearer(intensity, Program.Light.intensity, phase12.finalIntensity);

        Step("3", 3);
        // Reaching phase 3 turns off both the rain and the spit objects.
        Assert.False(Program.Rain.activeSelf);
        Assert.False(Program.Spit.activeSelf);

        float birds = Volume(Program.Birds);
        Step("4", 4);
        Assert.True(Program.Birds.activeSelf);
        Nearer(birds, Volume(Program.Birds), Script<Phase34>().finalBirdsVolume);

        Phase45 phase45 = Script<Phase45>();
        float angle = Program.Sun.transform.eulerAngles.z;
        Color light = Program.Light.color;
        float relax = Volume(Program.Relax);
        Step("5", 5);
        Nearer(angle, Program.Sun.transform.eulerAngles.z, phase45.finalSunAngle);
        Nearer(light, Program.Light.color, phase45.finalColorLight);
        Nearer(relax, Volume(Program.Relax), phase45.finalRelaxVolume);
    }

    [Fact]
    public void NumberKeysWalkBackToPhaseOne()
    {
        Start();
        Step("2", 2);
        Step("3", 3);
        Step("4", 4);
        Step("5", 5);

        Phase54 phase54 = Script<Phase54>();
        float angle = Program.Sun.transform.eulerAngles.z;
        Color light = Program.Light.color;
        Step("4", 4);
        Nearer(angle, Program.Sun.transform.eulerAngles.z, phase54.finalSunAngle);
        Nearer(light, Program.Light.color, phase54.finalColorLight);

        float birds = Volume(Program.Birds);
        Step("3", 3);
        Nearer(birds, Volume(Program.Birds), Script<Phase43>().finalBirdsVolume);
        Assert.False(Program.Birds.activeSelf);
        // Pressing 4 again from phase 3 turns the birds back on within 0.1 s. The 12 s wait then
        // lets that blend finish before stepping back down again.
        Log("press 4", "wait 0.1", "release 4");
        Assert.True(Program.Birds.activeSelf);
        Log("wait 12");
        Step("3", 3);

        // The rain and spit are already active after one Step with 2 still held, before the
        // release.
        Log("press 2", "wait " + Program.Step);
        Assert.True(Program.Rain.activeSelf);
        Assert.True(Program.Spit.activeSelf);
        Log("release 2", "wait 12");
        Assert.Equal(2, Program.Counter.GetPhase());

        Phase21 phase21 = Script<Phase21>();
        float emission = Emission;
        Color sky = Sky.GetColor("_SkyColor");
        Step("1", 1);
        Nearer(emission, Emission, phase21.finalEmission);
        Nearer(sky, Sky.GetColor("_SkyColor"), phase21.finalSkyColor);
    }

    [Fact]
    public void ClickStepsForwardAndAppStepsBack()
    {
        Start();
        float intensity = Program.Light.intensity;
        Step("click", 2);
        Nearer(intensity, Program.Light.intensity, Script<Phase12>().finalIntensity);
        intensity = Program.Light.intensity;
        Step("app", 1);
        Nearer(intensity, Program.Light.intensity, Script<Phase21>().finalIntensity);
    }

    [Fact]
    public void KeySixLogsTheCloudCountAndEachPosition()
    {
        Start();
        // TrimEntries strips any trailing '\r', so the comparison does not depend on the line
        // ending used. The expected output is the count of 4 transforms (root plus three clouds),
        // then each position written as x:y:z.
        string[] lines = Log("press 6", "wait " + Program.Step, "release 6").Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        Assert.Equal(new[] { "4", "cloud0 position: 0:0:0", "cloud1 position: -200:270:-200", "cloud2 position: 0:270:0", "cloud3 position: 200:270:200" }, lines);
    }

    [Fact]
    public void AHeldKeyOrButtonStepsOnceAndAReleaseLetsTheNextPressStep()
    {
        Start();
        // Holding 2 for a full second still advances only one phase.
        Log("press 2", "wait 1", "release 2");
        Assert.Equal(2, Program.Counter.GetPhase());
        Log("press click", "wait 1");
        Assert.Equal(3, Program.Counter.GetPhase());
        // Click advances again only after it has been released, taking phase 3 to 4. App does
        // nothing at phase 4; in ClickStepsForwardAndAppStepsBack it steps back from phase 2.
        Log("release click", "wait 0.1", "press click", "wait 0.1");
        Assert.Equal(4, Program.Counter.GetPhase());
        Log("press app", "wait 0.1");
        Assert.Equal(4, Program.Counter.GetPhase());
    }

    [Fact]
    public void InputsAtTheWrongPhaseDoNothing()
    {
        Start();
        // At phase 1, none of keys 1, 3, 4, 5 or app prints anything or moves the counter. Key 2
        // is left out because it is the one valid input here.
        Assert.Equal("", Log("press 1", "press 3", "press 4", "press 5", "press app", "wait 0.1", "release 1", "release 3", "release 4", "release 5", "release app", "wait 0.1"));
        Assert.Equal(1, Program.Counter.GetPhase());
        // Four clicks walk the counter from 1 to 5. A fifth click at phase 5 prints nothing and
        // leaves the counter at 5.
        for (int phase = 2; phase <= 5; phase++)
        {
            Log("press click", "wait 0.1", "release click", "wait 0.1");
        }
        Assert.Equal(5, Program.Counter.GetPhase());
        Assert.Equal("", Log("press click", "wait 0.1", "release click", "wait 0.1"));
        Assert.Equal(5, Program.Counter.GetPhase());
    }

    [Fact]
    public void ZeroDurationChangesNothing()
    {
        Start();
        // Script returns the live component, so this edit takes effect in the running scene. The
        // phase still advances to 2, but the sky and emission stay exactly as they were.
        Script<Phase12>().duration = 0;
        Color sky = Sky.GetColor("_SkyColor");
        float emission = Emission;
        Step("2", 2);
        Assert.Equal(sky, Sky.GetColor("_SkyColor"));
        Assert.Equal(emission, Emission);
    }
}
