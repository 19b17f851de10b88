/*
 * Sets up the phase-1 scene and carries it into phase 2. Start caches the rain particles and
 * audio, the skybox, the directional light, the water material and the phase counter. It then
 * paints the starting skybox and water colors and lines up the clouds. SmoothTransform eases rain
 * emission and volume, sky and horizon colors, water colors and shininess, and light intensity
 * toward the inspector's final values, once per frame for duration seconds. It is started by the 2
 * key here or by the controller script, and whichever starts it also advances the counter.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace UnityStandardAssets.Water
{
    /// <summary>
    /// Adding this script also adds a WaterBase to its own object, but the water animated here is
    /// the one found on Water4Advanced. ExecuteInEditMode makes Start and Update run in the editor
    /// too.
    /// </summary>
    [RequireComponent(typeof(WaterBase))]
    [ExecuteInEditMode]
    public class Phase12 : MonoBehaviour
    {

        [Header("Rain")]
        public float finalEmission;

        /// <summary>
        /// A handle to the rain system's emission settings. Assigning rateOverTime through it
        /// changes the live particle system.
        /// </summary>
        private ParticleSystem.EmissionModule em;

        public float finalRainVolume;
        private AudioSource rainAudioSource;

        [Header("Skybox")]
        public Color finalSkyColor;
        public Color finalHorizonColor;
        private Material skybox;

        [Header("Water")]
        public Color finalReflection;
        public Color finalRefraction;
        public Color finalSpecular;
        public float finalSpecularPower;
        private WaterBase m_WaterBase;

        [Header("Directional Light")]
        public float finalIntensity;
        private UnityEngine.Light lightComponent;

        [Header("Duration Time")]
        public int duration;
        private PhaseCounter phaseCounter;

        // Start is called before the first frame update
        void Start()
        {
            GameObject gb = GameObject.Find("Particle_System_Rain");
            ParticleSystem ps = gb.GetComponent<ParticleSystem>();
            rainAudioSource = ps.GetComponent<AudioSource>();
            em = ps.emission;
            skybox = RenderSettings.skybox;
            lightComponent = GameObject.Find("Directional_Light").GetComponent<UnityEngine.Light>();
            phaseCounter = GameObject.Find("Scenario_Counter").GetComponent<PhaseCounter>();

            // These writes change the skybox material itself, so later phases read these colors as
            // their starting point.
            skybox.SetColor("_SkyColor", new Color32(13, 29, 43, 255));
            skybox.SetColor("_HorizonColor", new Color32(70, 70, 70, 255));
            skybox.SetColor("_Sunsetcolor", new Color32(224, 199, 151, 255));

            setCloudsPositions();

            //Refraction Color
            m_WaterBase = GameObject.Find("Water4Advanced").GetComponent<WaterBase>();
            // sharedMaterial is the material used by every renderer that references it, not a
            // per-object copy, so these colors show on all of them.
            m_WaterBase.sharedMaterial.SetColor("_BaseColor", new Color32(9, 14, 24, 255));
            m_WaterBase.sharedMaterial.SetColor("_ReflectionColor", new Color32(53, 53, 53, 255));
            m_WaterBase.sharedMaterial.SetColor("_SpecularColor", new Color32(93, 99, 111, 255));
            m_WaterBase.sharedMaterial.SetFloat("_Shininess", 10.34f);

        }

        // Update is called once per frame
        void Update()
        {

            // GetKey is true on every frame the key is held, so the phase check is what limits how
            // often this branch runs.
            if(Input.GetKey(KeyCode.Alpha2) && phaseCounter.GetPhase() == 1)
            {
                Debug.Log("Entering in phase 2");
                StartCoroutine(SmoothTransform());
                phaseCounter.Forward();
            }
        }

        void setCloudsPositions()
        {
            // The first element returned is the manager's own transform, followed by all its
            // active descendants at any depth.
            Transform[] cloudsPosition = GameObject.Find("CloudsToy Mngr").GetComponentsInChildren<Transform>();

            int i = -200;
            int height = 270;
            int j = -200;
            int countTries = 0;

            foreach (Transform child in cloudsPosition)
            {
                // countTries only serves as a skip-first flag. It is 0 for the manager's own
                // transform and 1 from then on, so the manager itself is never moved.
                if (countTries == 0)
                {
                    countTries++;
                    continue;
                }
                // Translating by the gap between the target and the current world position puts
                // the object exactly at (i, 270, j). Each position is read only when its turn
                // comes, so a parent moved earlier does not throw off a child.
                child.Translate(i - child.position.x,
                                height - child.position.y,
                                j - child.position.z, Space.World);
                // Targets step diagonally by 200: the first cloud goes to (-200, 270, -200), the
                // second to (0, 270, 0) and the third to (200, 270, 200).
                i += 200;
                j += 200;
            }

        }

        public IEnumerator SmoothTransform()
        {
            float t = 0;
            // duration is an int but t is a float, so t / duration is float division. With a
            // duration of 0 or less, the loop body never runs.
            while (t < duration)
            {
                t += Time.deltaTime;

                // Each frame blends from the current value, not a saved start value, by a factor
                // of t/duration/100. With duration 10, at t = 5 the value moves 0.5% of the
                // remaining gap. The factor only reaches 0.01 at the end, so the values approach
                // their targets gradually and stop short of them when the loop exits.
                float emission = Mathf.Lerp(em.rateOverTime.constant, finalEmission, (t / duration) * 0.01f);
                em.rateOverTime = emission;

                float volume = Mathf.Lerp(rainAudioSource.volume, finalRainVolume, (t / duration) * 0.01f);
                rainAudioSource.volume = volume;

                Color skyColor = Color.Lerp(skybox.GetColor("_SkyColor"), finalSkyColor, (t / duration) * 0.01f);
                skybox.SetColor("_SkyColor", skyColor);

                Color horizonColor = Color.Lerp(skybox.GetColor("_HorizonColor"), finalHorizonColor, (t / duration) * 0.01f);
                skybox.SetColor("_HorizonColor", horizonColor);


                Color refra = Color.Lerp(m_WaterBase.sharedMaterial.GetColor("_BaseColor"), finalRefraction, (t / duration) * 0.01f);
                m_WaterBase.sharedMaterial.SetColor("_BaseColor", refra);

                Color refle = Color.Lerp(m_WaterBase.sharedMaterial.GetColor("_ReflectionColor"), finalReflection, (t / duration) * 0.01f);
                m_WaterBase.sharedMaterial.SetColor("_ReflectionColor", refle);

                Color spec = Color.Lerp(m_WaterBase.sharedMaterial.GetColor("_SpecularColor"), finalSpecular, (t / duration) * 0.01f);
                m_WaterBase.sharedMaterial.SetColor("_SpecularColor", spec);

                float shine = Mathf.Lerp(m_WaterBase.sharedMaterial.GetFloat("_Shininess"), finalSpecularPower, (t / duration) * 0.01f);
                m_WaterBase.sharedMaterial.SetFloat("_Shininess", shine);

                float intensi = Mathf.Lerp(lightComponent.intensity, finalIntensity, (t / duration) * 0.01f);
                lightComponent.intensity = intensi;

                // Yields one frame, so on the next pass Time.deltaTime is the length of that
                // frame.
                yield return null;
            }
        }
    }
}
