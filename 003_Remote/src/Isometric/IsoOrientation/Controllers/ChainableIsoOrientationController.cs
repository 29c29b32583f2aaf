/*
 * Implements the orientation controller interface with an orientation definition and a current
 * orientation that are stored exactly as assigned, with no check of one against the other.
 */
using System;
using Isometric.IsoOrientation;
using Isometric.IsoOrientation.Interfaces;
using Isometric.IsoOrientation.Models;
using IsoTools;
using UnityEngine;

namespace Isometric.IsoOrientation.Controllers
{
    public class ChainableIsoOrientationController : IIsoOrientationController
    {
        public IsoOrientationDef OrientationDef { get; set; }

        protected void OnIsoDirectionChange(object sender, EventArgs e)
        {
        }
        
        public IsoOrientationType CurrentOrientation { get; set; }

        public void Rotate(bool clockwise)
        {
        }
    }
}
