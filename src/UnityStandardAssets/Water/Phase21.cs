/*
 * Blends the scene from phase 2 back to phase 1. Start looks up the rain system and its sound, the
 * skybox, light, counter and water once, by name. Update waits until key 1 is held while the
 * counter reads 2, then starts the blend coroutine and steps the counter back, so the condition is
 * false on the next frame and a held key starts only one blend. The coroutine then moves each
 * value a little closer to its target on every frame until duration seconds have passed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace UnityStandardAssets.Water
{
    /// <summary>
    /// Transition from phase 2 back to 1, the reverse of Phase12: blends rain, skybox, water and
    /// light toward the phase-1 values.
    /// </summary>
    [RequireComponent(typeof(WaterBase))]
    [ExecuteInEditMode]
    public class Phase21 : MonoBehaviour
    {

        [Header("Rain")]
        public float finalEmission;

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
            // GameObject.Find only returns active objects, so this lookup needs the rain object to
            // be active when Start runs, or GetComponent is called on null.
            GameObject gb = GameObject.Find("Particle_System_Rain");
            ParticleSystem ps = gb.GetComponent<ParticleSystem>();
            rainAudioSource = ps.GetComponent<AudioSource>();
            // The emission module is a handle to the particle system, so later writes to em change
            // the live rate.
            em = ps.emission;
            skybox = RenderSettings.skybox;
            lightComponent = GameObject.Find("Directional_Light").GetComponent<UnityEngine.Light>();
            phaseCounter = GameObject.Find("Scenario_Counter").GetComponent<PhaseCounter>();

            //Refraction Color
            m_WaterBase = GameObject.Find("Water4Advanced").GetComponent<WaterBase>();
        }

        // Update is called once per frame
        void Update()
        {

            // Holding 1 in any other phase does nothing here.
            if (Input.GetKey(KeyCode.Alpha1) && phaseCounter.GetPhase() == 2)
            {
                Debug.Log("Entering in phase 1");
                StartCoroutine(SmoothTransform());
                phaseCounter.BackWards();
            }
        }

        /// <summary>
        /// Same blend as the other phases: each frame closes (t / duration) * 0.01 of the remaining
        /// gap.
        /// </summary>
        public IEnumerator SmoothTransform()
        {
            float t = 0;
            // Worked example at 60 frames a second with duration 10: the factor grows from about
            // 0.0000167 to 0.01 over 600 frames and leaves about e^-3 ≈ 5% of each gap. Emission
            // going from 300 toward 1000 ends near 965. At 30 frames a second about 22% of the gap
            // remains, so the end state depends on frame rate. A duration of 0 skips the loop.
            while (t < duration)
            {
                // t grows before the blend, so the first frame already moves a little, and the
                // last pass can run with t just past duration.
                t += Time.deltaTime;

                // Each step starts from the current value, not a saved start, so another coroutine
                // writing the same value at the same time adds to this one.
                float emission = Mathf.Lerp(em.rateOverTime.constant, finalEmission, (t / duration) * 0.01f);
                em.rateOverTime = emission;

                float volume = Mathf.Lerp(rainAudioSource.volume, finalRainVolume, (t / duration) * 0.01f);
                rainAudioSource.volume = volume;

                Color skyColor = Color.Lerp(skybox.GetColor("_SkyColor"), finalSkyColor, (t / duration) * 0.01f);
                skybox.SetColor("_SkyColor", skyColor);

                Color horizonColor = Color.Lerp(skybox.GetColor("_HorizonColor"), finalHorizonColor, (t / duration) * 0.01f);
                skybox.SetColor("_HorizonColor", horizonColor);


                // The refraction target drives the water's _BaseColor.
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

                // Yields once per frame, so one blend step runs per frame.
                yield return null;
            }
        }
    }
}
