/*
 * Drives the phase scripts from standard input, with no engine running. Main builds the scene
 * once, then passes each input line to Run. Run maps press and release to held keys or controller
 * buttons, maps wait to a number of Host.Frame calls of one Step each, and maps show to a printout
 * of the blended values. The static fields hold the scene's objects and are shared by BuildScene,
 * which fills them, and Show, which reads them.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityStandardAssets.Water;

/// <summary>
/// Does the host's part: builds the scene in code, then reads press, release, wait and show
/// commands from standard input and runs the frames.
/// </summary>
public static class Program
{
    /// <summary>
    /// Frame length in seconds. A wait command runs round(seconds / Step) frames: "wait 10" runs
    /// 600 frames and "wait 0.01" runs round(0.6) = 1 frame.
    /// </summary>
    public const float Step = 1f / 60;
    /// <summary>
    /// Printed once for each line that Run rejects.
    /// </summary>
    private const string Usage = "usage: press K | release K (K: 1-6, click, app) | wait SECONDS | show";

    // Kept here because GameObject.Find skips the objects that a phase turns off.
    public static GameObject Rain, Spit, Water, Sun, Birds, Relax, Clouds;
    public static PhaseCounter Counter;
    public static UnityEngine.Light Light;

    public static void Main()
    {
        BuildScene();
        string line;
        // ReadLine gives null at end of input, which ends the program. An empty line has no words,
        // so Run rejects it and the usage text is printed.
        while ((line = Console.ReadLine()) != null)
        {
            if (!Run(line))
            {
                Console.WriteLine(Usage);
            }
        }
    }

    /// <summary>
    /// Turns 0–255 channels into a Color with channels from 0 to 1 through Color32's implicit
    /// conversion, so 90 becomes 90 / 255 ≈ 0.353, and alpha is always 1.
    /// </summary>
    private static Color C(byte r, byte g, byte b)
    {
        return new Color32(r, g, b, 255);
    }

    /// <summary>
    /// Every sound in the scene starts at pitch 1. The phase scripts move volume and pitch from
    /// these starting values.
    /// </summary>
    private static void Sound(GameObject gameObject, float volume)
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.volume = volume;
        source.pitch = 1f;
    }

    /// <summary>
    /// A fresh scene in phase 1, with the inspector values of every phase component: each step
    /// targets the values of the phase it enters.
    /// </summary>
    public static void BuildScene()
    {
        // Drops the objects, coroutines, started behaviours and held keys of any earlier scene, so
        // a second call does not run two sets of phase scripts.
        Host.Clear();
        // The skybox starts with no colors set, so show prints its colors as (0.000, 0.000, 0.000)
        // until a phase writes them.
        RenderSettings.skybox = new Material();
        // A new PhaseCounter starts at phase 1, so only the scripts that leave phase 1 react at
        // first.
        Counter = new GameObject("Scenario_Counter").AddComponent<PhaseCounter>();

        Rain = new GameObject("Particle_System_Rain");
        // The emission module writes through to its particle system, so assigning to this local
        // copy still changes the rain rate.
        ParticleSystem.EmissionModule emission = Rain.AddComponent<ParticleSystem>().emission;
        emission.rateOverTime = 1000;
        Sound(Rain, 1f);
        Spit = new GameObject("FX_Spit");
        Water = new GameObject("Water4Advanced");
        // The phase scripts and Show all read this one shared material, so every water blend shows
        // up in the printout.
        Water.AddComponent<WaterBase>().sharedMaterial = new Material();
        Sound(Water, 1f);
        // These starting light values are the targets for going back: Phase21's intensity of 0.2
        // and Phase54's light color, which is copied from here below.
        Light = new GameObject("Directional_Light").AddComponent<UnityEngine.Light>();
        Light.intensity = 0.2f;
        Light.color = C(180, 190, 200);
        Sun = new GameObject("Sun holder");
        // Only z is blended, by Phase45 toward 170 and by Phase54 back to this 20. The x and y
        // values stay as set here.
        Sun.transform.eulerAngles = new Vector3(50, 30, 20);
        Birds = new GameObject("BirdsSounds");
        // Birds and relax sounds start silent. Only the later phases raise their volume.
        Sound(Birds, 0f);
        Relax = new GameObject("RelaxSounds");
        Sound(Relax, 0f);

        Clouds = new GameObject("CloudsToy Mngr");
        CloudsToy cloudsToy = Clouds.AddComponent<CloudsToy>();
        cloudsToy.CloudColor = C(90, 90, 100);
        cloudsToy.MainColor = C(60, 60, 70);
        cloudsToy.SecondColor = C(40, 40, 50);
        // Three child clouds at x = 0, 37 and 74. Show lists them through the manager's children.
        for (int i = 0; i < 3; i++)
        {
            GameObject cloud = new GameObject("Cloud" + i);
            cloud.transform.position = new Vector3(i * 37, 100, 5);
            cloud.transform.SetParent(Clouds.transform);
        }
        new GameObject("Controller").AddComponent<ControllerManager>();
        new GameObject("Clouds Handler").AddComponent<CloudsHandler>().cloudtoy = Clouds;

        // Every phase component sits on one of these two objects and gets Update on every frame.
        // Each one acts only when its own key is held and the counter shows its starting phase.
        GameObject forward = new GameObject("Scenarios Forward Scripts");
        GameObject backward = new GameObject("Scenarios Backward Scripts");

        // Each forward step targets the look of the phase it enters. Here, 1 to 2 lowers rain from
        // 1000 to 300 and light from 0.2 to 0.5.
        Phase12 phase12 = forward.AddComponent<Phase12>();
        phase12.finalEmission = 300;
        phase12.finalRainVolume = 0.5f;
        phase12.finalSkyColor = C(40, 70, 100);
        phase12.finalHorizonColor = C(120, 120, 120);
        phase12.finalRefraction = C(20, 40, 60);
        phase12.finalReflection = C(90, 90, 90);
        phase12.finalSpecular = C(140, 140, 150);
        phase12.finalSpecularPower = 30;
        phase12.finalIntensity = 0.5f;
        phase12.duration = 10;

        Phase23 phase23 = forward.AddComponent<Phase23>();
        phase23.finalEmission = 0;
        phase23.finalRainVolume = 0;
        phase23.finalWaterPitch = 0.8f;
        phase23.Rain_System = true;
        phase23.FX_Spit = true;
        phase23.duration = 10;

        Phase34 phase34 = forward.AddComponent<Phase34>();
        phase34.finalSkyColor = C(80, 150, 220);
        phase34.finalHorizonColor = C(200, 210, 220);
        phase34.fCloudColor = C(230, 230, 240);
        phase34.fMainColor = C(200, 200, 210);
        phase34.fSecondColor = C(170, 170, 190);
        phase34.finalRefraction = C(30, 80, 110);
        phase34.finalReflection = C(150, 170, 190);
        phase34.finalSpecular = C(220, 220, 220);
        phase34.finalSpecularPower = 60;
        phase34.finalBirdsVolume = 0.8f;
        phase34.finalIntensity = 1f;
        phase34.duration = 10;

        Phase45 phase45 = forward.AddComponent<Phase45>();
        phase45.finalSkyColor = C(60, 40, 90);
        phase45.finalHorizonColor = C(240, 150, 80);
        phase45.finalSunColor = C(255, 120, 40);
        phase45.fCloudColor = C(250, 190, 150);
        phase45.fMainColor = C(230, 140, 110);
        phase45.fSecondColor = C(180, 100, 90);
        phase45.finalRefraction = C(40, 30, 50);
        phase45.finalReflection = C(200, 120, 80);
        phase45.finalSpecular = C(255, 170, 90);
        phase45.finalSpecularPower = 80;
        phase45.finalColorLight = C(255, 150, 80);
        phase45.finalIntensity = 0.7f;
        phase45.finalSunAngle = 170;
        phase45.finalBirdsVolume = 0.3f;
        phase45.finalRelaxVolume = 0.9f;
        phase45.finalWaterPitch = 1.2f;
        phase45.duration = 10;

        // The rain and light targets equal the starting values set above (1000, volume 1,
        // intensity 0.2), so going back to phase 1 returns toward them.
        Phase21 phase21 = backward.AddComponent<Phase21>();
        phase21.finalEmission = 1000;
        phase21.finalRainVolume = 1f;
        phase21.finalSkyColor = C(13, 29, 43);
        phase21.finalHorizonColor = C(70, 70, 70);
        phase21.finalRefraction = C(9, 14, 24);
        phase21.finalReflection = C(53, 53, 53);
        phase21.finalSpecular = C(93, 99, 111);
        phase21.finalSpecularPower = 10.34f;
        phase21.finalIntensity = 0.2f;
        phase21.duration = 10;

        // Uses the same emission 300 and rain volume 0.5 as Phase12, so entering phase 2 from
        // either side aims at the same rain.
        Phase32 phase32 = backward.AddComponent<Phase32>();
        phase32.finalEmission = 300;
        phase32.finalRainVolume = 0.5f;
        phase32.finalWaterPitch = 1f;
        phase32.Rain_System = true;
        phase32.FX_Spit = true;
        phase32.duration = 10;

        // Copies Phase12's targets and the starting cloud colors by value at this point. This
        // block must stay after them, and a later change to Phase12 is not carried over.
        Phase43 phase43 = backward.AddComponent<Phase43>();
        phase43.finalSkyColor = phase12.finalSkyColor;
        phase43.finalHorizonColor = phase12.finalHorizonColor;
        phase43.fCloudColor = cloudsToy.CloudColor;
        phase43.fMainColor = cloudsToy.MainColor;
        phase43.fSecondColor = cloudsToy.SecondColor;
        phase43.finalRefraction = phase12.finalRefraction;
        phase43.finalReflection = phase12.finalReflection;
        phase43.finalSpecular = phase12.finalSpecular;
        phase43.finalSpecularPower = phase12.finalSpecularPower;
        phase43.finalBirdsVolume = 0;
        phase43.finalIntensity = phase12.finalIntensity;
        phase43.duration = 10;

        // Mirrors Phase34's targets. It also returns the light color to the scene's starting
        // color, the sun angle to its starting 20, the relax sound to silence and the water pitch
        // to Phase23's 0.8.
        Phase54 phase54 = backward.AddComponent<Phase54>();
        phase54.finalSkyColor = phase34.finalSkyColor;
        phase54.finalHorizonColor = phase34.finalHorizonColor;
        phase54.finalSunColor = C(224, 199, 151);
        phase54.fCloudColor = phase34.fCloudColor;
        phase54.fMainColor = phase34.fMainColor;
        phase54.fSecondColor = phase34.fSecondColor;
        phase54.finalRefraction = phase34.finalRefraction;
        phase54.finalReflection = phase34.finalReflection;
        phase54.finalSpecular = phase34.finalSpecular;
        phase54.finalSpecularPower = phase34.finalSpecularPower;
        phase54.finalColorLight = Light.color;
        phase54.finalIntensity = phase34.finalIntensity;
        phase54.finalSunAngle = 20;
        phase54.finalBirdsVolume = phase34.finalBirdsVolume;
        phase54.finalRelaxVolume = 0;
        phase54.finalWaterPitch = phase23.finalWaterPitch;
        phase54.duration = 10;
    }

    /// <summary>
    /// Runs one command line; false when it cannot be read.
    /// </summary>
    public static bool Run(string line)
    {
        // Empty entries are removed, so repeated spaces between words are accepted. Any command
        // other than show must have exactly two words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 1 && words[0] == "show")
        {
            Show();
            return true;
        }
        if (words.Length != 2)
        {
            return false;
        }
        // The invariant culture makes "0.5" parse the same on every locale. A number that does not
        // parse falls through to the press and release checks and is rejected there.
        if (words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // Zero, negative or very small waits run no frames.
            for (int i = 0; i < Math.Round(seconds / Step); i++)
            {
                Host.Frame(Step);
            }
            return true;
        }
        // Any verb other than press or release is rejected. A key stays held across waits until a
        // matching release.
        bool down = words[0] == "press";
        if (!down && words[0] != "release")
        {
            return false;
        }
        // Setting a button from true to false records the current frame, so the matching Up check
        // is true on the next frame that runs.
        if (words[1] == "click")
        {
            GvrControllerInput.ClickButton = down;
        }
        else if (words[1] == "app")
        {
            GvrControllerInput.AppButton = down;
        }
        else if (int.TryParse(words[1], out int key) && key >= 1 && key <= 6)
        {
            // Enum arithmetic maps digits to keys: 4 gives Alpha1 + 3 = Alpha4. Other numbers and
            // non-numbers return false.
            Input.SetKey(KeyCode.Alpha1 + key - 1, down);
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Prints only r, g and b with three decimals. Alpha is left out.
    /// </summary>
    private static string Text(Color c)
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:F3}, {1:F3}, {2:F3})", c.r, c.g, c.b);
    }

    /// <summary>
    /// Prints up to three decimals and drops trailing zeros: 0.5 prints as "0.5" and 1000 as
    /// "1000".
    /// </summary>
    private static string Text(float f)
    {
        return f.ToString("0.###", CultureInfo.InvariantCulture);
    }

    private static void Show()
    {
        Material skybox = RenderSettings.skybox;
        Material water = Water.GetComponent<WaterBase>().sharedMaterial;
        CloudsToy cloudsToy = Clouds.GetComponent<CloudsToy>();
        // Reads the fields kept by BuildScene instead of looking objects up by name, so objects
        // that a phase turned off still print.
        Console.WriteLine("phase " + Counter.GetPhase());
        Console.WriteLine("skybox sky " + Text(skybox.GetColor("_SkyColor")) + " horizon " + Text(skybox.GetColor("_HorizonColor")) + " sunset " + Text(skybox.GetColor("_Sunsetcolor")));
        Console.WriteLine("water base " + Text(water.GetColor("_BaseColor")) + " reflection " + Text(water.GetColor("_ReflectionColor")) + " specular " + Text(water.GetColor("_SpecularColor")) + " shininess " + Text(water.GetFloat("_Shininess")));
        Console.WriteLine("light intensity " + Text(Light.intensity) + " color " + Text(Light.color) + ", sun angle " + Text(Sun.transform.eulerAngles.z));
        Console.WriteLine("rain emission " + Text(Rain.GetComponent<ParticleSystem>().emission.rateOverTime.constant) + " volume " + Text(Rain.GetComponent<AudioSource>().volume) + " active " + Rain.activeSelf + ", spit active " + Spit.activeSelf);
        Console.WriteLine("water pitch " + Text(Water.GetComponent<AudioSource>().pitch) + ", birds volume " + Text(Birds.GetComponent<AudioSource>().volume) + " active " + Birds.activeSelf + ", relax volume " + Text(Relax.GetComponent<AudioSource>().volume));
        Console.WriteLine("clouds cloud " + Text(cloudsToy.CloudColor) + " main " + Text(cloudsToy.MainColor) + " second " + Text(cloudsToy.SecondColor));
        // The list starts with the manager's own transform, then Cloud0 to Cloud2 in the order
        // they were parented.
        foreach (Transform cloud in Clouds.GetComponentsInChildren<Transform>())
        {
            Console.WriteLine(cloud.gameObject.name + " at " + Text(cloud.position.x) + ":" + Text(cloud.position.y) + ":" + Text(cloud.position.z));
        }
    }
}
