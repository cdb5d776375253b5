using UnityEngine;
using System.Collections;

// this script destroys the effect of the hook slow after a period of time
public class HookEffect : MonoBehaviour {
    public void OnEnable() {
        StartCoroutine(Pool());
    }

    public IEnumerator Pool() {
        yield return new WaitForSeconds(5);
        ObjectPool.instance.PoolObject(this.gameObject);
    }
}
