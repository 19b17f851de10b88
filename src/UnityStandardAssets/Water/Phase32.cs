/*
 * Reverses phase 3 to phase 2. It first switches the rain system and FX_Spit on or off as its
 * flags say. It then eases rain emission, rain volume and the water sound's pitch toward their
 * final values over duration seconds. The 2 key triggers it while the phase is 3, and so does the
 * controller script.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace UnityStandardAssets.Water
{
    [RequireComponent(typeof(WaterBase))]
    [ExecuteInEditMode]
    public class Phase32 : MonoBehaviour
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
        /// Here true means active. The flags go to SetActive as they are, while the forward script
        /// negates its own.
        /// </summary>
        [Header("Activate")]
        public bool Rain_System;
        public bool FX_Spit;

        [Header("Duration Time")]
        public int duration;
        private GameObject spit;
        private PhaseCounter phaseCounter;

        // Start is called before the first frame update
        void Start()
        {
            // Found at Start, while these objects are still active. Once a forward step has
            // deactivated them, GameObject.Find would no longer return them.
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

            if (Input.GetKey(KeyCode.Alpha2) && phaseCounter.GetPhase() == 3)
            {
                Debug.Log("Entering in phase 2");
                StartCoroutine(SmoothTransform());
                phaseCounter.BackWards();
            }
        }

        public IEnumerator SmoothTransform()
        {
            // Activation comes before the fade, so the rain is visible while its emission and
            // volume climb back.
            psr.SetActive(Rain_System);
            spit.SetActive(FX_Spit);

            float t = 0;
            // With a duration of 0 or less, only the activation above takes effect.
            while (t < duration)
            {
                t += Time.deltaTime;

                float emission = Mathf.Lerp(em.rateOverTime.constant, finalEmission, (t / duration) * 0.01f);
                em.rateOverTime = emission;

                float volume = Mathf.Lerp(rainAudioSource.volume, finalRainVolume, (t / duration) * 0.01f);
                rainAudioSource.volume = volume;

                float pitch = Mathf.Lerp(waterAudioSource.pitch, finalWaterPitch, (t / duration) * 0.01f);
                waterAudioSource.pitch = pitch;

                yield return null;
            }
        }
    }
}
