/*
 * Makes the station decay: coroutines place a hole at a random "Hole"-tagged spawn point every
 * second and roll for a five-hole meteor every ten seconds. Each hole lowers a static health value
 * that other scripts raise through Heal. Update caps health, displays it and loads scene 0 once it
 * falls below zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FallingApart : MonoBehaviour
{

    [SerializeField]
    GameObject[] damages;

    [SerializeField]
    GameObject hole;

    [SerializeField]
    GameObject warning;

    [SerializeField]
    Text healthText;

    static int spaceHealth;
    // Start is called before the first frame update
    void Start() 
    {
        damages = GameObject.FindGameObjectsWithTag("Hole");
        warning.SetActive(false);
        spaceHealth = 100;
        StartCoroutine(SpawnDamage());
        StartCoroutine(Meteor());                
    }

    // Update is called once per frame
    void Update()
    {
        // Heal can overshoot, e.g. 99 + 3 = 102, which is capped back to 100 on the next frame.
        if(spaceHealth > 100) spaceHealth = 100;
        if(spaceHealth < 0) SceneManager.LoadSceneAsync(0);
        healthText.text = "Space Station Health: " + spaceHealth.ToString();
    }
    IEnumerator SpawnDamage()
    {
        yield return new WaitForSeconds(1);
        int place = Random.Range(0, damages.Length);
        Instantiate(hole, damages[place].transform.position, damages[place].transform.rotation, damages[place].transform);  
        spaceHealth = spaceHealth - 1;
        // Starting itself again after each pass keeps this one-second loop running indefinitely.
        StartCoroutine(SpawnDamage());
    }
    IEnumerator Meteor()
    {
        yield return new WaitForSeconds(10);
        int roll = Random.Range(0, 101);
        // Integer Random.Range excludes the max, so roll spans 0 to 100 and 5 of 101 values
        // trigger a strike costing 25 health.
        if(roll == 100 || roll == 50 || roll == 25 || roll == 0 || roll == 75 )
        {
            warning.SetActive(true);
            for (int i = 0; i < 5; i ++)
            {
                int place = Random.Range(0, damages.Length);
                Instantiate(hole, damages[place].transform.position, damages[place].transform.rotation, damages[place].transform);
                spaceHealth = spaceHealth - 5;
            }
        }
        else warning.SetActive(false);
        StartCoroutine(Meteor());
    }
    public static void Heal() 
    {
        spaceHealth = spaceHealth + 3;
    }
}
