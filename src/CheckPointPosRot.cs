/*
 * Reacts to each trigger this object enters by the tag of the entered collider. Checkpoints record
 * a respawn pose. Finish and fail zones hand off to GamePlayScript's showComplete and showFail.
 * Jump and land zones switch the camera mode, destructible zones fling this body and fail the run,
 * and nitro pickups enable the nitro button that GamePlayScript then fills each frame. The tag
 * checks are independent, so one collider is tested against every tag in turn.
 */
using UnityEngine;
using EVP;
using UnityEngine.SceneManagement;

public class CheckPointPosRot : MonoBehaviour
{
    /// <summary>
    /// Set on the first finish contact; it blocks a second reward and starts the spin in Update.
    /// </summary>
    private bool gameComplete;
    public Vector3 lastCheckPointPosition;
    public Quaternion lastCheckPointRotation;
    public GamePlayScript playScriptObj;
    public VehicleCameraController cameraObj;
    int num;

    public GameObject explosion;
    public float upForce = 0.1f;
    public float sideForce = 0.1f;
    private void Start()
    {
        // Hides the nitro button (gameBtns slot 11) until a nitro pickup turns it back on.
        playScriptObj.gameBtns[11].SetActive(false);

    }
    // Update is called once per frame
    void Update()
    {
        if (gameComplete)
        {
            // Spins the object named "CoM" at 30 degrees per second around Y as a finish effect,
            // looking it up by name every frame.
            GameObject.Find("CoM").transform.Rotate(0, Time.deltaTime * 30, 0);
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<Collider>().tag.Equals("checkPoint"))
        {
            // Deactivating the checkpoint keeps it from triggering again on a later pass.
            other.gameObject.SetActive(false);
            lastCheckPointPosition = other.transform.position;
            lastCheckPointRotation = other.transform.localRotation;
            if (lastCheckPointRotation.y == 20)
            {
                print("Its working 20 in checkPointPosAndRot");
            }
        }
        if (other.GetComponentInChildren<Collider>().tag.Equals("CompleteCol"))
        {
            if (!gameComplete)
            {
                print("Its working");
                gameComplete = true;

                // Level progress and the coin reward are stored before GamePlayScript schedules
                // the completion dialog.
                MissionManager.Instance.SetNextLevel();
                StoreManager.Instance.addCoins(MissionManager.Instance.GetReward());
                playScriptObj.showComplete();

            }

        }
        if (other.GetComponentInChildren<Collider>().tag.Equals("FailCol"))
        {
            // Turning off velocity following keeps the camera from chasing the vehicle as it
            // falls.
            FindObjectOfType<VehicleCameraController>().smoothFollowSettings.followVelocity = false;
            playScriptObj.showFail(1f);

        }
        if (other.GetComponentInChildren<Collider>().tag.Equals("activateTrain"))
        {

            // The trigger object must carry startTrain, and its train must have a TweenPosition;
            // enabling that tween starts the train moving.
            other.GetComponent<startTrain>().train.GetComponent<TweenPosition>().enabled = true;

        }
        if (other.GetComponentInChildren<Collider>().tag.Equals("Jump"))
        {
            cameraObj.mode = VehicleCameraController.Mode.jump;

        }
        if (other.GetComponentInChildren<Collider>().tag.Equals("Land"))
        {

            cameraObj.mode = VehicleCameraController.Mode.SmoothFollow;
        }
        if (other.GetComponentInChildren<Collider>().tag.Equals("CanDestroy"))
        {

            // With the default forces of 0.1, X and Z land in [-0.1, 0.1] and Y in [0.05, 0.1], so
            // the launch always points upward.
            float forceX = Random.Range(-sideForce, sideForce);
            float forceY = Random.Range(upForce / 2, upForce);
            float forceZ = Random.Range(-sideForce, sideForce);

            var force = new Vector3(forceX, forceY, forceZ);
            this.GetComponent<Rigidbody>().velocity = force;
            explosion.SetActive(true);

            FindObjectOfType<VehicleCameraController>().smoothFollowSettings.followVelocity = false;
            // Waits 3 seconds before the fail dialog, instead of the 1 second used for a plain
            // fail zone, so the explosion has time to play.
            playScriptObj.showFail(3);




        }
        if (other.GetComponentInChildren<Collider>().tag.Equals("nitro"))
        {
            if (SoundManager.isSoundOn() && SoundController.Instance != null)
            {
                SoundController.Instance.PlayNitroCollectSound();
            }
            // Shows the button and sets nitro, and GamePlayScript.Update then fills the button
            // from zero.
            playScriptObj.gameBtns[11].SetActive(true);
            playScriptObj.nitro = true;
            Destroy(other.gameObject);
        }

    }

    public void unFreezeAll()
    {
        FindObjectOfType<VehicleStandardInput>().target.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
    }
}
