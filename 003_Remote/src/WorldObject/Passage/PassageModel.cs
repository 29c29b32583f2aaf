/*
 * World-object model for passages that adds a size and a light state; each new instance starts
 * with Updated set to false.
 */
using System;
using Lights;
using UnityEngine;
using WorldObject.Base;

namespace WorldObject.Passage
{
    public class PassageModel : WorldObjectModel, ILightableModel
    {
        public PassageModel() => Updated = false;

        public Vector2 Size { get; set; }

        public bool LightState { get; set; }
        public event EventHandler LightStateChanged;
    }
}
