/*
 * Each frame, sets this object's active state from a flag. The left arrow sets the flag.
 */
using UnityEngine;
public class DisplayLater : MonoBehaviour {
    GameObject thing;
    bool criteria = true;
    void Start()
    {
        // The object to toggle is the one this component sits on.
        thing = gameObject;
    }
    void Update()
    {
        UpdateCriteria();
        if (criteria)
        {
            thing.SetActive(true);
        }
        else
        {
            thing.SetActive(false);
        }
    }
    void UpdateCriteria()
    {
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            criteria = true;
        }
    }
}
