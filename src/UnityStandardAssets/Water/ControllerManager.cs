/*
 * Drives the scenario from a controller. A click moves the phase forward and the app button moves
 * it back; each press starts the matching transition coroutine and then updates the shared phase
 * counter. Phases run from 1 to 5, with forward transitions for 1–4 and backward ones for 2–5.
 * Start must find the counter and both script holders before Update runs, because Update reads the
 * counter every frame. One lock flag makes a held button count as a single step per press.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    public class ControllerManager : MonoBehaviour
    {
        private Phase12 phase12;
        private Phase23 phase23;
        private Phase34 phase34;
        private Phase45 phase45;

        private Phase21 phase21;
        private Phase32 phase32;
        private Phase43 phase43;
        private Phase54 phase54;

        private PhaseCounter phaseCounter;

        /// <summary>
        /// Starts true so the first press acts. It is cleared when a step fires and set again on a
        /// release.
        /// </summary>
        private bool controllerUnlocked = true;

        // Start is called before the first frame update
        void Start()
        {
            phaseCounter = GameObject.Find("Scenario_Counter").GetComponent<PhaseCounter>();

            GameObject forward = GameObject.Find("Scenarios Forward Scripts");
            GameObject backward = GameObject.Find("Scenarios Backward Scripts");

            phase12 = forward.GetComponent<Phase12>();
            phase23 = forward.GetComponent<Phase23>();
            phase34 = forward.GetComponent<Phase34>();
            phase45 = forward.GetComponent<Phase45>();
            phase21 = backward.GetComponent<Phase21>();
            phase32 = backward.GetComponent<Phase32>();
            phase43 = backward.GetComponent<Phase43>();
            phase54 = backward.GetComponent<Phase54>();
        }

        // Update is called once per frame
        void Update()
        {
            // Read once per frame, before either branch moves the counter, so the forward and
            // backward checks see the same value.
            int currentPhase = phaseCounter.GetPhase();

            // ClickButton stays true for as long as the button is held. Without the lock check,
            // one press would start a transition on every frame.
            if (GvrControllerInput.ClickButton && currentPhase < 5 && controllerUnlocked)
            {
                controllerUnlocked = false;
                switch (currentPhase)
                {
                    case 1:
                        Debug.Log("Entering in phase 2");
                        // StartCoroutine is called on this component, so the transition belongs to
                        // this object and keeps running even if the phase script's own object is
                        // disabled.
                        StartCoroutine(phase12.SmoothTransform());
                        break;
                    case 2:
                        Debug.Log("Entering in phase 3");
                        StartCoroutine(phase23.SmoothTransform());
                        break;
                    case 3:
                        Debug.Log("Entering in phase 4");
                        StartCoroutine(phase34.SmoothTransform());
                        break;
                    case 4:
                        Debug.Log("Entering in phase 5");
                        StartCoroutine(phase45.SmoothTransform());
                        break;
                }
                // The counter moves as soon as the coroutine starts, not when it ends. After a
                // release, another press can start the next transition while this one is still
                // blending.
                phaseCounter.Forward();
            }

            // Either button's release unlocks both directions once the other is not held; the lock
            // is shared between forward and backward.
            if (GvrControllerInput.ClickButtonUp && !GvrControllerInput.AppButton)
            {
                controllerUnlocked = true;
            }

            if (GvrControllerInput.AppButtonUp && !GvrControllerInput.ClickButton)
            {
                controllerUnlocked = true;
            }

            // Checked after the forward branch. If both buttons are down in the same frame, the
            // forward step has already cleared the lock, so this branch is skipped.
            if (GvrControllerInput.AppButton && currentPhase > 1 && controllerUnlocked)
            {
                controllerUnlocked = false;
                switch (currentPhase)
                {
                    case 2:
                        Debug.Log("Entering in phase 1");
                        StartCoroutine(phase21.SmoothTransform());
                        break;
                    case 3:
                        Debug.Log("Entering in phase 2");
                        StartCoroutine(phase32.SmoothTransform());
                        break;
                    case 4:
                        Debug.Log("Entering in phase 3");
                        StartCoroutine(phase43.SmoothTransform());
                        break;
                    case 5:
                        Debug.Log("Entering in phase 4");
                        StartCoroutine(phase54.SmoothTransform());
                        break;
                }

                // As in the forward branch, the counter steps back at once, while the transition
                // is still playing.
                phaseCounter.BackWards();
            }
        }
    }
}
