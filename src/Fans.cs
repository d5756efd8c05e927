/*
 * On enable, turns the fan 180 degrees about y with even odds. The coroutine turns on anim after
 * the given delay.
 */
using UnityEngine;
using System.Collections;

public class Fans : MonoBehaviour {
	Animator anim;

    void OnEnable() {
        Vector3 rot = transform.localRotation.eulerAngles;
        if(Random.Range(0.0f, 1.0f) > 0.5f) {
            rot.y += 180.0f;
            transform.localRotation = Quaternion.Euler(rot);
        }
    }

    IEnumerator StartAnimation(float time) {
        yield return new WaitForSeconds(time);
        anim.enabled = true;
    }
}
