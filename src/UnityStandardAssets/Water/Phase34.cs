using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace UnityStandardAssets.Water
{
    /// <summary>
    /// Transition from phase 3 to 4, the reverse of Phase43: turns the bird sounds back on, then
    /// blends skybox, clouds, water, bird volume and light toward the phase-4 values.
    /// </summary>
    [RequireComponent(typeof(WaterBase))]
    [ExecuteInEditMode]

    public class Phase34 : MonoBehaviour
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

            // Kept from Start, while the object is still active: Phase43 turns it off and
            // GameObject.Find does not return inactive objects.
            birdsSounds = GameObject.Find("BirdsSounds");
        }

        // Update is called once per frame
        void Update()
        {

            // Forward changes the phase immediately, so holding the key does not retrigger this on
            // later frames.
            if (Input.GetKey(KeyCode.Alpha4) && phaseCounter.GetPhase() == 3)
            {
                Debug.Log("Entering in phase 4");
                StartCoroutine(SmoothTransform());
                phaseCounter.Forward();
            }
        }

        /// <summary>
        /// Every value moves (t / duration) * 0.01 of its remaining distance per frame.
        /// </summary>
        public IEnumerator SmoothTransform()
        {
            // Activation comes before the loop so the birds are audible while their volume rises.
            birdsSounds.SetActive(true);
            birds = birdsSounds.GetComponent<AudioSource>();

            float t = 0;
            while (t < duration)
            {
                t += Time.deltaTime;

                Color skyColor = Color.Lerp(skybox.GetColor("_SkyColor"), finalSkyColor, (t / duration) * 0.01f);
                skybox.SetColor("_SkyColor", skyColor);

                Color horizonColor = Color.Lerp(skybox.GetColor("_HorizonColor"), finalHorizonColor, (t / duration) * 0.01f);
                skybox.SetColor("_HorizonColor", horizonColor);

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

                float volume = Mathf.Lerp(birds.volume, finalBirdsVolume, (t / duration) * 0.01f);
                birds.volume = volume;

                float intensi = Mathf.Lerp(lightComponent.intensity, finalIntensity, (t / duration) * 0.01f);
                lightComponent.intensity = intensi;

                yield return null;
            }
        }
    }
}
