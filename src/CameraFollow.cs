/*
 * Moves the camera rig toward the player's camera target on the x and z axes, with a smoothing
 * time set by the plane's speed. It also runs a short random shake. While a shake runs, zooming is
 * false, and CameraZoom reads that flag to pause its zoom. FindPlayer links the rig to the first
 * player and gives that player's Plane a reference back to this follower.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public PlayerManager manager;
    public Transform target;

    private Vector3 originPosition;
    private Quaternion originRotation;
    public float shake_decay;
    public float shake_intensity;
    float smoothTime = 0.25f;
    public bool zooming = true;
    public float shakeDuration = 0.5f;
    public float magnitude = 1f;
    private bool isShaking;
    
    public float xVelocity = 0.0f;
    public float yVelocity = 0.0f;

    void Start()
    {
         // Gravitational pilot mode uses the shortest smoothing time for the tightest follow.
         if(GameController.gravitationalPilot){
            smoothTime = 0.05f;
        }else{
            smoothTime = 0.25f;
        }
    }
    void FixedUpdate()
    {
        if(target)
        {   
            if(GameController.gravitationalPilot){
                smoothTime = 0.05f;
            }else{
                // A faster plane gives a shorter smoothing time. At speed 50 it is 0.15, at 150 it
                // is 0.05, at 300 it comes out as 0.025 and is clamped up to 0.05, and at 20 it is
                // 0.375 and is clamped down to 0.15.
                smoothTime = 0.05f * 150/target.transform.parent.GetComponent<Rigidbody>().velocity.magnitude;
            }            
            smoothTime = Mathf.Clamp(smoothTime, 0.05f, 0.15f);      
            // Only x and z are damped, each with its own stored velocity, so the rig keeps its
            // height.
            transform.position =  new Vector3(Mathf.SmoothDamp(transform.position.x, target.position.x, ref xVelocity, smoothTime), transform.position.y, Mathf.SmoothDamp(transform.position.z, target.position.z, ref yVelocity, smoothTime));             
        }
        else
        {
            FindPlayer();
        }
              
        // Each fixed step moves the main camera off its saved position and rotation by a random
        // amount scaled by intensity. With the values set in Shake, intensity goes 0.05, 0.03,
        // 0.01 and then -0.01, so the shake lasts three steps.
        if (shake_intensity > 0)
        {
            Camera.main.transform.localPosition = originPosition + Random.insideUnitSphere * shake_intensity;
            Camera.main.transform.rotation = new Quaternion(
                originRotation.x + Random.Range(-shake_intensity, shake_intensity) * .2f,
                originRotation.y + Random.Range(-shake_intensity, shake_intensity) * .2f,
                originRotation.z + Random.Range(-shake_intensity, shake_intensity) * .2f,
                originRotation.w + Random.Range(-shake_intensity, shake_intensity) * .2f);
            shake_intensity -= shake_decay;
        }else{
            // Once intensity is used up, shaking ends, the camera goes back to its saved pose and
            // zoom is allowed again.
            if(isShaking){
                Camera.main.transform.localPosition = originPosition;
                Camera.main.transform.rotation = originRotation;
            }
            isShaking = false;
            zooming = true;
        }
    }

    public void Shake() {
        // A shake already running ignores new calls, so the origin saved at its start is not
        // replaced by an already-shaken pose.
        if(isShaking){
            return;
        }else{
            isShaking = true;
            zooming = false;
            originPosition = Camera.main.transform.localPosition;
            originRotation = Camera.main.transform.rotation;
            shake_intensity = .05f;
            shake_decay = 0.02f;
        }
}

    public void FindPlayer(){
        GameObject player = PlayerManager.Instance.players[0];
        if (player){
            // The camera follows a child named "Camera Target", and that child's parent must have
            // a Rigidbody because the speed is read from it.
            target = player.transform.Find("Camera Target");
            player.GetComponent<Plane>().follow = this;            
        }
    }
}
