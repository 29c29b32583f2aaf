/*
 * Holds a selected NPC Guid. On Start it adds a 2D box collider to its object and then deactivates
 * that object.
 */
using System;
using UnityEngine;

public class NpcButtonReceiver : MonoBehaviour
{
    private Guid selectedNPC;
    public Guid SelectedNPC
    {
        get { return selectedNPC; }
        set { selectedNPC = value; }
    }
    
    public void Start()
    {
        this.gameObject.AddComponent<BoxCollider2D>();
        gameObject.SetActive(false);
    }
}
