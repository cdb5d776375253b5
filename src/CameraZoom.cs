/*
 * Sets the scene's day, night, rain or snow animator flags from the active objective's weather. It
 * then moves this zoom rig's local position each frame in one of three modes: an intro zoom-out, a
 * manual toggle between the zoomed-in and zoomed-out positions, or automatic zoom driven by
 * acceleration input and throttle. The field t is the shared interpolation factor for the intro
 * and manual modes. All zooming is skipped while CameraFollow reports that it is not zooming.
 */
using UnityEngine;
using Rewired;

public class CameraZoom : MonoBehaviour
{
    Player p;
    bool pressed;
    public CameraFollow follow;
    public bool isZoomed;
    public Vector3 startingZoomPos;
    public Vector3 zoomedOutPos;
    public Vector3 zoomedInPos;
    public float zoomTime;
    float midZoom;
    private float t;
    public float introZoomOutTime = 5.0f;
    [System.NonSerialized] public WeatherComponent.DayNightCycle currentWeather;

    float zoomFactor = 20f;
    void Awake(){
        // Awake reads the active objective's WeatherComponent, so the objective must already be
        // active when this object wakes.
        currentWeather = ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().dayNight;
        if(currentWeather == WeatherComponent.DayNightCycle.RANDOM){
            var count = System.Enum.GetNames(typeof(WeatherComponent.DayNightCycle)).Length;
            // The integer Random.Range excludes its maximum, so any index from 0 to count-1 can be
            // picked and is cast back to the enum.
            int randomWeatherElement = Random.Range(0, count);
            currentWeather = (WeatherComponent.DayNightCycle)randomWeatherElement;
        }
    }

    void Start()
    {
        transform.localPosition = startingZoomPos;
        p = ReInput.players.GetPlayer(0);
        // midZoom is halfway between the two z positions. For example, zoomed-in -20 and
        // zoomed-out -40 give -20 + (-20)/2 = -30.
        midZoom = zoomedInPos.z + (zoomedOutPos.z - zoomedInPos.z)/2;
        // Each weather case sets only the flags it names; other flags keep their animator
        // defaults.
        if(currentWeather == WeatherComponent.DayNightCycle.DAY_CIRCLE){
            GetComponent<Animator>().SetBool("isDay", true);
            GetComponent<Animator>().SetBool("isRain", false);
            GetComponent<Animator>().SetBool("looping", true);
        }else if(currentWeather == WeatherComponent.DayNightCycle.DAY_RAIN){
            GetComponent<Animator>().SetBool("isDay", true);
            GetComponent<Animator>().SetBool("isRain", true);
        }else if(currentWeather == WeatherComponent.DayNightCycle.NIGHT_RAIN){
            GetComponent<Animator>().SetBool("isDay", false);
            GetComponent<Animator>().SetBool("isRain", true);
        }else if(currentWeather == WeatherComponent.DayNightCycle.TIME_DAY){
            GetComponent<Animator>().SetBool("isDay", true);
            GetComponent<Animator>().SetBool("isRain", false);
        }else if(currentWeather == WeatherComponent.DayNightCycle.TIME_NIGHT){
            GetComponent<Animator>().SetBool("isDay", false);
            GetComponent<Animator>().SetBool("isRain", false);
        }else if(currentWeather == WeatherComponent.DayNightCycle.TIME_AFTERNOON){
            GetComponent<Animator>().SetBool("afternoon", true);
            GetComponent<Animator>().SetBool("isRain", false);
        }else if(currentWeather == WeatherComponent.DayNightCycle.DAY_SNOW){
            GetComponent<Animator>().SetBool("isDay", true);
            GetComponent<Animator>().SetBool("isSnow", true);
        }else if(currentWeather == WeatherComponent.DayNightCycle.NIGHT_SNOW){
            GetComponent<Animator>().SetBool("isDay", false);
            GetComponent<Animator>().SetBool("isSnow", true);
        }
    }
    void Update()
    {
        // With no first player there is nothing to frame, so no zoom mode runs.
        if(PlayerManager.Instance.players[0] == null){
            return;
        }
        
        // During the intro the rig eases toward the zoomed-out position over about
        // introZoomOutTime seconds. It lerps from the current position, so it closes in faster
        // than a straight line would.
        if(PlayerManager.Instance.gameStarted && PlayerManager.Instance.startCamera)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, zoomedOutPos, t);
            isZoomed = false;
            t += Time.deltaTime/introZoomOutTime;
            return;
        }
        if(PlayerManager.Instance.gameStarted && follow.zooming){
            if(!SettingsManager.i.loadedData.automaticZoom){
                if(p.GetButtonDown("Zoom"))
                {
                    // Each press flips the target and restarts t, so the new lerp starts slowly
                    // from where the rig is now.
                    isZoomed = !isZoomed;
                    t = 0;
                }
                if(isZoomed)
                {
                    transform.localPosition = Vector3.Lerp(transform.localPosition, zoomedInPos, t);      
                    // When t reaches 1 it goes back to 0; Lerp with 0 holds the current position
                    // for that frame before t climbs again.
                    if(t < 1)
                     t += Time.deltaTime/zoomTime;
                    else
                    t = 0;
                }
                else
                {
                    transform.localPosition = Vector3.Lerp(transform.localPosition, zoomedOutPos, t);
                    if(t < 1)
                        t += Time.deltaTime/zoomTime;
                    else
                    t = 0;
                }
            }else{
                // gravity is -zoomFactor while accelerating, +zoomFactor while decelerating, and 0
                // with no input.
                float gravity = 0;
                if(SettingsManager.i.loadedData.setThrottle){
                   if(p.GetAxis("Accelerate") > 0){
                       gravity = -1 * zoomFactor; 
                   }else if(p.GetAxis("Decellerate") < 0){
                       gravity = Mathf.Abs(zoomFactor); 
                   }
                }else{
                   if(p.GetAxis("Accelerate") > 0){
                       gravity = -1 * zoomFactor; 
                   }else if(p.GetAxis("Decellerate") < 0){
                       gravity = Mathf.Abs(zoomFactor); 
                   }
               }
               // With throttle 0.5 while accelerating, zShift is 0.5 × -20 = -10, so the target
               // z is 10 units lower than the current z.
               float zShift =  PlayerManager.Instance.players[0].GetComponent<Plane>().throttle * gravity;             
               Vector3 fakeGravityTransform = transform.localPosition + new Vector3(0, 0, zShift);   
                // The clamp treats zoomedOutPos.z as the lower bound and zoomedInPos.z as the
                // upper one. With no input, min and max are both midZoom, so the target becomes
                // the midpoint.
                if(gravity != 0){ 
                    fakeGravityTransform.z = Mathf.Clamp(fakeGravityTransform.z, zoomedOutPos.z, zoomedInPos.z);
                }else{
                    fakeGravityTransform.z = Mathf.Clamp(fakeGravityTransform.z, midZoom, midZoom);
                }
               // The rig moves toward the target by at most fixedDeltaTime × zoomTime per frame,
               // so it never jumps straight to the clamped z.
               transform.localPosition = Vector3.MoveTowards(transform.localPosition, fakeGravityTransform, Time.fixedDeltaTime*zoomTime);
            }
        }
    }
}
