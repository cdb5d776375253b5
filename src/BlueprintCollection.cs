/*
 * Keeps the first instance across scene loads and destroys any later duplicate.
 */
using UnityEngine;

public class BlueprintCollection : MonoBehaviour
{
    public static BlueprintCollection i;
    void Awake (){
        if (!i){
            i = this;
            DontDestroyOnLoad(gameObject);
        }else{           
            Destroy(gameObject);
        }
    }
}
