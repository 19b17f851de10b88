/*
 * Blends the scene from phase 4 to phase 5. Start looks up the skybox, clouds, water, light, sun
 * holder and three sound sources once, by name. Update starts the coroutine when key 5 is held in
 * phase 4 and steps the counter forward in the same frame. Over duration seconds, the coroutine
 * pulls the sky, sunset tint, cloud colors, water, light intensity and color, sun angle, bird and
 * relax volume and water pitch toward their targets. It changes all of them on each frame, reading
 * each current value again every time.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace UnityStandardAssets.Water
{
    /// <summary>
    /// Transition from phase 4 to 5, the reverse of Phase54: blends sky, sunset tint, clouds,
    /// water, light intensity, color and sun angle, and three audio sources.
    /// </summary>
    [RequireComponent(typeof(WaterBase))]
    [ExecuteInEditMode]

    public class Phase45 : MonoBehaviour
    {
        [Header("Skybox")]
        public Color finalSkyColor;
        public Color finalHorizonColor;
        /// <summary>
        /// Target for the skybox's _Sunsetcolor.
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
        /// Target for the z Euler angle of the sun holder, in degrees.
        /// </summary>
        public float finalSunAngle;
        private GameObject sunHolder;
        private UnityEngine.Light lightComponent;

        [Header("Audio")]
        public float finalBirdsVolume;
        private AudioSource birds;

        public float finalRelaxVolume;
        private AudioSource relax;

        /// <summary>
        /// Target pitch for the AudioSource on the water object, which BuildScene starts at 1.
        /// </summary>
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
            // The sun holder is a separate object from the light, and its z rotation is what this
            // script turns.
            sunHolder = GameObject.Find("Sun holder");

            // The WaterBase and this AudioSource are on the same object, found here a second time
            // by name.
            waterSound = GameObject.Find("Water4Advanced").GetComponent<AudioSource>();

            // GameObject.Find skips inactive objects, so these lookups succeed only if both sound
            // objects are active when Start runs.
            birds = GameObject.Find("BirdsSounds").GetComponent<AudioSource>();
            relax = GameObject.Find("RelaxSounds").GetComponent<AudioSource>();
            phaseCounter = GameObject.Find("Scenario_Counter").GetComponent<PhaseCounter>();

        }

        // Update is called once per frame
        void Update()
        {

            // Forward runs right away, so a held key starts the coroutine once.
            if (phaseCounter.GetPhase() == 4 && Input.GetKey(KeyCode.Alpha5))
            {
                Debug.Log("Entering in phase 5");
                StartCoroutine(SmoothTransform());
                phaseCounter.Forward();

            }
        }

        /// <summary>
        /// Each frame closes (t / duration) * 0.01 of every remaining gap.
        /// </summary>
        public IEnumerator SmoothTransform()
        {
            // With duration 10 at 60 frames a second, about 5% of each gap remains at the end. The
            // sun angle going from 20 toward 170 ends near 170 − 0.05 × 150 ≈ 162.6.
            float t = 0;

            while (t < duration)
            {
                t += Time.deltaTime;

                Color skyColor = Color.Lerp(skybox.GetColor("_SkyColor"), finalSkyColor, (t / duration) * 0.01f);
                skybox.SetColor("_SkyColor", skyColor);

                Color horizonColor = Color.Lerp(skybox.GetColor("_HorizonColor"), finalHorizonColor, (t / duration) * 0.01f);
                skybox.SetColor("_HorizonColor", horizonColor);

                // Only the sunset tint is written here and not read elsewhere in this script, so
                // its start is whatever the skybox holds when the blend begins.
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

                // LerpAngle turns the shorter way round the circle, so a step from 20 toward 170
                // moves by +150 times the factor, not by −210.
                float angle = Mathf.LerpAngle(sunHolder.transform.eulerAngles.z, finalSunAngle, (t / duration) * 0.01f);
                // eulerAngles is assigned as a whole, so x and y are read back and kept, and only
                // z changes.
                sunHolder.transform.eulerAngles = new Vector3(sunHolder.transform.eulerAngles.x,
                                                              sunHolder.transform.eulerAngles.y,
                                                              angle);

                Color lightColor = Color.Lerp(lightComponent.color, finalColorLight, (t / duration) * 0.01f);
                lightComponent.color = lightColor;

                // The volume is blended whether or not the birds object is active.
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
