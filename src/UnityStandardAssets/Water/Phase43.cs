/*
 * Reverses phase 4 to phase 3 over duration seconds. It eases the skybox sky and horizon colors,
 * the three cloud colors, the water material's colors and shininess, the bird volume and the light
 * intensity toward inspector values, then deactivates the bird sounds object. Start caches the
 * skybox, light, counter, water, cloud manager and bird object. The bird AudioSource is fetched
 * only when a transition starts. The 3 key triggers this while the phase is 4, and so does the
 * controller script.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace UnityStandardAssets.Water
{
    /// <summary>
    /// Adding this script also adds a WaterBase to its own object, but the water animated here is
    /// the one on Water4Advanced.
    /// </summary>
    [RequireComponent(typeof(WaterBase))]
    [ExecuteInEditMode]

    public class Phase43 : MonoBehaviour
    {

        [Header("Skybox")]
        public Color finalSkyColor;
        public Color finalHorizonColor;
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
        public float finalIntensity;
        private UnityEngine.Light lightComponent;

        [Header("Audio")]
        public float finalBirdsVolume;
        private GameObject birdsSounds;
        private AudioSource birds;


        [Header("Duration Time")]
        public int duration;
        private PhaseCounter phaseCounter;

        // Start is called before the first frame update
        void Start()
        {
            skybox = RenderSettings.skybox;
            lightComponent = GameObject.Find("Directional_Light").GetComponent<UnityEngine.Light>();
            phaseCounter = GameObject.Find("Scenario_Counter").GetComponent<PhaseCounter>();

            //Refraction Color
            m_WaterBase = GameObject.Find("Water4Advanced").GetComponent<WaterBase>();

            cloudsToy = GameObject.Find("CloudsToy Mngr").GetComponent<CloudsToy>();

            birdsSounds = GameObject.Find("BirdsSounds");
        }

        // Update is called once per frame
        void Update()
        {

            if (Input.GetKey(KeyCode.Alpha3) && phaseCounter.GetPhase() == 4)
            {
                Debug.Log("Entering in phase 3");
                StartCoroutine(SmoothTransform());
                phaseCounter.BackWards();
            }
        }

        public IEnumerator SmoothTransform()
        {
            float t = 0;
            // Fetched on every run from the object cached in Start, not once in Start.
            birds = birdsSounds.GetComponent<AudioSource>();

            while (t < duration)
            {
                t += Time.deltaTime;

                Color skyColor = Color.Lerp(skybox.GetColor("_SkyColor"), finalSkyColor, (t / duration) * 0.01f);
                skybox.SetColor("_SkyColor", skyColor);

                Color horizonColor = Color.Lerp(skybox.GetColor("_HorizonColor"), finalHorizonColor, (t / duration) * 0.01f);
                skybox.SetColor("_HorizonColor", horizonColor);

                // Cloud colors are read back from the CloudsToy properties each frame and blended
                // like the rest, by t/duration/100 of the remaining gap.
                Color cColor = Color.Lerp(cloudsToy.CloudColor, fCloudColor, (t / duration) * 0.01f);
                cloudsToy.CloudColor = cColor;

                Color mColor = Color.Lerp(cloudsToy.MainColor, fMainColor, (t / duration) * 0.01f);
                cloudsToy.MainColor = mColor;

                Color sColor = Color.Lerp(cloudsToy.SecondColor, fSecondColor, (t / duration) * 0.01f);
                cloudsToy.SecondColor = sColor;

                // These writes reach the shared water material, the same one Phase12 and Phase54
                // change.
                Color refra = Color.Lerp(m_WaterBase.sharedMaterial.GetColor("_BaseColor"), finalRefraction, (t / duration) * 0.01f);
                m_WaterBase.sharedMaterial.SetColor("_BaseColor", refra);

                Color refle = Color.Lerp(m_WaterBase.sharedMaterial.GetColor("_ReflectionColor"), finalReflection, (t / duration) * 0.01f);
                m_WaterBase.sharedMaterial.SetColor("_ReflectionColor", refle);

                Color spec = Color.Lerp(m_WaterBase.sharedMaterial.GetColor("_SpecularColor"), finalSpecular, (t / duration) * 0.01f);
                m_WaterBase.sharedMaterial.SetColor("_SpecularColor", spec);

                float shine = Mathf.Lerp(m_WaterBase.sharedMaterial.GetFloat("_Shininess"), finalSpecularPower, (t / duration) * 0.01f);
                m_WaterBase.sharedMaterial.SetFloat("_Shininess", shine);

                float volume = Mathf.Lerp(birds.volume, finalBirdsVolume, (t / duration) * 0.01f);
                birds.volume = volume;

                float intensi = Mathf.Lerp(lightComponent.intensity, finalIntensity, (t / duration) * 0.01f);
                lightComponent.intensity = intensi;

                yield return null;
            }
            // Looks the object up by name again, which only works while it is still active. Once
            // it is disabled, it stays off and later lookups by name find nothing.
            GameObject.Find("BirdsSounds").SetActive(false);
        }
    }
}
