/*
 * When an object tagged "Player" enters the trigger, this shows uiObject, which is hidden since
 * Start, and three seconds later destroys both uiObject and this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShowUI : MonoBehaviour
{
    public GameObject uiObject;

    private void Start()
    {
        uiObject.SetActive(false);
    }

    void OnTriggerEnter(Collider player)
    {
        if (player.gameObject.tag == "Player")
        {
            uiObject.SetActive(true);
            StartCoroutine("WaitForSec");
        }
    }

    IEnumerator WaitForSec()
    {
        yield return new WaitForSeconds(3f);
        Destroy(uiObject);
        Destroy(gameObject);
    }
}
