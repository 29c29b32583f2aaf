/*
 * Unity component that holds a public array of tile flags; its Start and Update methods are empty.
 */
using UnityEngine;

public class GroundSizeData : MonoBehaviour
{
    public bool[] tiles;

    void Start()
    {

    }

    void Update()
    {

    }
}
