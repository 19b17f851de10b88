/*
 * Carries the scene from phase 2 to phase 3. Over duration seconds it eases rain emission, rain
 * volume and the water sound's pitch toward their final values. After that it can switch off the
 * rain system and the FX_Spit object. Start caches all of these first, and the transition runs
 * from the 3 key while the phase is 2, or from the controller script.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace UnityStandardAssets.Water
{
    [RequireComponent(typeof(WaterBase))]
    [ExecuteInEditMode]
    public class Phase23 : MonoBehaviour
    {
        [Header("Rain")]
        public float finalEmission;
        private ParticleSystem.EmissionModule em;
        private GameObject psr;

        [Header("Audio")]
        public float finalRainVolume;
        private AudioSource rainAudioSource;

        public float finalWaterPitch;
        private AudioSource waterAudioSource;

        /// <summary>
        /// Set true to have that object deactivated after the fade. The code calls
        /// SetActive(!flag), so false leaves the object active.
        /// </summary>
        [Header("Deactivate")]
        public bool Rain_System;
        public bool FX_Spit;

        [Header("Duration Time")]
        public int duration;
        private GameObject spit;
        private PhaseCounter phaseCounter;

        // Start is called before the first frame update
        void Start()
        {
            // GameObject.Find only returns active objects, so these are looked up while still
            // active. Keeping the references is what lets the end of SmoothTransform reach them.
            psr = GameObject.Find("Particle_System_Rain");
            ParticleSystem ps = psr.GetComponent<ParticleSystem>();
            rainAudioSource = ps.GetComponent<AudioSource>();
            em = ps.emission;
            spit = GameObject.Find("FX_Spit");
            waterAudioSource = GameObject.Find("Water4Advanced").GetComponent<AudioSource>();
            phaseCounter = GameObject.Find("Scenario_Counter").GetComponent<PhaseCounter>();

        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKey(KeyCode.Alpha3) && phaseCounter.GetPhase() == 2)
            {
                Debug.Log("Entering in phase 3");
                StartCoroutine(SmoothTransform());
                phaseCounter.Forward();

            }
        }

        public IEnumerator SmoothTransform()
        {
            float t = 0;
            while (t < duration)
            {
                t += Time.deltaTime;

                // Uses the same per-frame blend as the other phases, a factor of t/duration/100
                // applied to the current value, so the targets are approached but not reached.
                float emission = Mathf.Lerp(em.rateOverTime.constant, finalEmission, (t / duration) * 0.01f);
                em.rateOverTime = emission;

                float volume = Mathf.Lerp(rainAudioSource.volume, finalRainVolume, (t / duration) * 0.01f);
                rainAudioSource.volume = volume;

                float pitch = Mathf.Lerp(waterAudioSource.pitch, finalWaterPitch, (t / duration) * 0.01f);
                waterAudioSource.pitch = pitch;

                yield return null;
            }

            // Runs only after the loop finishes, so the rain keeps playing while its emission and
            // volume fade.
            psr.SetActive(!Rain_System);
            spit.SetActive(!FX_Spit);
        }
    }
}
