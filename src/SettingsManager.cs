using UnityEngine;

public class SettingsManager : MonoBehaviour
{
    public static SettingsManager i;
    public SettingsData loadedData;


    void Awake(){
        //singleton setup
        //if there is no instance yet set i to this and dont destroy it, otherwise destroy it
        if(!i){
            i = this;
            DontDestroyOnLoad(gameObject);
        }else
            Destroy(gameObject);//singleton code
    }
}
