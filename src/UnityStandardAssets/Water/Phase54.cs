/*
 * Reverses phase 5 to phase 4 over duration seconds. Each frame it eases the skybox sky, horizon
 * and sunset colors, the three cloud colors, the water material's colors and shininess, and the
 * light's intensity and color. It also eases the sun holder's z rotation and the bird, relaxing
 * and water sounds toward inspector values. Start caches every object it touches, so all of them
 * must be active at that point. The 4 key triggers this while the phase is 5, and so does the
 * controller script.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace UnityStandardAssets.Water
{
    [RequireComponent(typeof(WaterBase))]
    [ExecuteInEditMode]

    public class Phase54 : MonoBehaviour
    {
        [Header("Skybox")]
        public Color finalSkyColor;
        public Color finalHorizonColor;
        /// <summary>
        /// Target for the skybox _Sunsetcolor, which Phase12 sets in its Start.
        /// </summary>
        public Color finalSunColor;
        private Material skybox;

        [Header("Clouds")]
        public Color fCloudColor;
        public Color fMainColor;
        public Color fSecondColor;
        private CloudsToy cloudsToy;

        [Header("Water")]
        public Color finalReflection;
        public Color finalRefraction;
        public Color finalSpecular;
        public float finalSpecularPower;
        private WaterBase m_WaterBase;

        [Header("Directional Light")]
        public Color finalColorLight;
        public float finalIntensity;
        /// <summary>
        /// Target z rotation of the sun holder, in degrees, reached the shorter way round.
        /// </summary>
        public float finalSunAngle;
        private GameObject sunHolder;
        private UnityEngine.Light lightComponent;

        [Header("Audio")]
        public float finalBirdsVolume;
        private AudioSource birds;

        public float finalRelaxVolume;
        private AudioSource relax;

        public float finalWaterPitch;
        private AudioSource waterSound;

        [Header("Duration Time")]
        public int duration;
        private PhaseCounter phaseCounter;

        // Start is called before the first frame update
        void Start()
        {
            skybox = RenderSettings.skybox;
            cloudsToy = GameObject.Find("CloudsToy Mngr").GetComponent<CloudsToy>();

            //Refraction Color
            m_WaterBase = GameObject.Find("Water4Advanced").GetComponent<WaterBase>();

            lightComponent = GameObject.Find("Directional_Light").GetComponent<UnityEngine.Light>();
            sunHolder = GameObject.Find("Sun holder");

            // The same object provides the WaterBase above and the AudioSource whose pitch is
            // eased here.
            waterSound = GameObject.Find("Water4Advanced").GetComponent<AudioSource>();

            birds = GameObject.Find("BirdsSounds").GetComponent<AudioSource>();
            relax = GameObject.Find("RelaxSounds").GetComponent<AudioSource>();
            phaseCounter = GameObject.Find("Scenario_Counter").GetComponent<PhaseCounter>();

        }

        // Update is called once per frame
        void Update()
        {

            // GetKey is true on every frame the key is held, so the phase check is what limits how
            // often this branch runs.
            if (phaseCounter.GetPhase() == 5 && Input.GetKey(KeyCode.Alpha4))
            {
                Debug.Log("Entering in Phase 4");
                StartCoroutine(SmoothTransform());
                phaseCounter.BackWards();

            }
        }

        public IEnumerator SmoothTransform()
        {
            float t = 0;

            while (t < duration)
            {
                t += Time.deltaTime;

                // Every property uses the same blend, moving from its current value by
                // t/duration/100 of the gap. With duration 20, even the last frame moves only 1%
                // of the remaining gap.
                Color skyColor = Color.Lerp(skybox.GetColor("_SkyColor"), finalSkyColor, (t / duration) * 0.01f);
                skybox.SetColor("_SkyColor", skyColor);

                Color horizonColor = Color.Lerp(skybox.GetColor("_HorizonColor"), finalHorizonColor, (t / duration) * 0.01f);
                skybox.SetColor("_HorizonColor", horizonColor);

                Color sunColor = Color.Lerp(skybox.GetColor("_Sunsetcolor"), finalSunColor, (t / duration) * 0.01f);
                skybox.SetColor("_Sunsetcolor", sunColor);

                Color cColor = Color.Lerp(cloudsToy.CloudColor, fCloudColor, (t / duration) * 0.01f);
                cloudsToy.CloudColor = cColor;

                Color mColor = Color.Lerp(cloudsToy.MainColor, fMainColor, (t / duration) * 0.01f);
                cloudsToy.MainColor = mColor;

                Color sColor = Color.Lerp(cloudsToy.SecondColor, fSecondColor, (t / duration) * 0.01f);
                cloudsToy.SecondColor = sColor;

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

                // LerpAngle takes the shorter arc. Going from 350 toward 10, it passes through 0,
                // a 20-degree path, not back through 180. eulerAngles reads back in the 0 to 360
                // range.
                float angle = Mathf.LerpAngle(sunHolder.transform.eulerAngles.z, finalSunAngle, (t / duration) * 0.01f);
                // x and y are copied from the current rotation, so only the z angle is driven.
                sunHolder.transform.eulerAngles = new Vector3(sunHolder.transform.eulerAngles.x,
                                                              sunHolder.transform.eulerAngles.y,
                                                              angle);

                // Each step reads only its own property, so the order of these blends does not
                // change the result.
                Color lightColor = Color.Lerp(lightComponent.color, finalColorLight, (t / duration) * 0.01f);
                lightComponent.color = lightColor;

                // birds was cached in Start, so it still points to the source even if another
                // phase has since deactivated its object.
                float volume = Mathf.Lerp(birds.volume, finalBirdsVolume, (t / duration) * 0.01f);
                birds.volume = volume;

                float vol2 = Mathf.Lerp(relax.volume, finalRelaxVolume, (t / duration) * 0.01f);
                relax.volume = vol2;

                float pitch = Mathf.Lerp(waterSound.pitch, finalWaterPitch, (t / duration) * 0.01f);
                waterSound.pitch = pitch;

                yield return null;
            }
        }
    }
}
