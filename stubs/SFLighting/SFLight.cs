// Lighting stand-in (replaces the SF soft-lighting plug-in): a light and the camera's light renderer, which draw nothing; the renderer reports when it has started.
using System;
using UnityEngine;

public class SFLight : MonoBehaviour
{
}

public class SFRenderer : MonoBehaviour
{
    public bool IsStarted { get; private set; }

    public event EventHandler StartEvent;

    private void Start()
    {
        IsStarted = true;
        StartEvent?.Invoke(this, EventArgs.Empty);
    }
}
