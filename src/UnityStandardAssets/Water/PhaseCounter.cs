using UnityEngine;

namespace UnityStandardAssets.Water
{
    /// <summary>
    /// The scene's current phase, from 1 to 5, shared by the phase scripts and the controller.
    /// </summary>
    public class PhaseCounter : MonoBehaviour
    {
        private int phase = 1;

        public int GetPhase()
        {
            return phase;
        }

        public void Forward()
        {
            phase++;
        }

        public void BackWards()
        {
            phase--;
        }
    }
}
