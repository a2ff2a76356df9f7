// Stand-in for the vehicle-physics library (namespace EVP): the camera, input, audio and tyre-effect
// behaviours the scripts switch and read. No driving model: the car moves only by its Rigidbody.
using UnityEngine;

namespace EVP
{
    public class VehicleCameraController : MonoBehaviour
    {
        public enum Mode { SmoothFollow, jump }

        [System.Serializable]
        public class SmoothFollowSettings
        {
            public bool followVelocity = true;
        }

        public Mode mode;
        public SmoothFollowSettings smoothFollowSettings = new SmoothFollowSettings();
    }

    public class VehicleStandardInput : MonoBehaviour
    {
        public GameObject target;
    }

    public class VehicleAudio : MonoBehaviour { }

    public class VehicleTireEffects : MonoBehaviour { }
}
