/*
 * Removes its own object if it touches a Damage-tagged collider within 0.2 seconds of Start; once
 * CountDown sets permanent, later contacts leave it in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnCheck : MonoBehaviour
{
    bool permanent = false;
    // Start is called before the first frame update
    void Start()
    {
        permanent = false;
        StartCoroutine(CountDown());
    }
    void OnTriggerEnter(Collider other)
    {

        if(other.gameObject.CompareTag("Damage") && permanent == false)
        {
            Destroy(gameObject);
        }

    }
    IEnumerator CountDown()
    {
        yield return new WaitForSeconds(0.2f);
        permanent = true;
    }
}
