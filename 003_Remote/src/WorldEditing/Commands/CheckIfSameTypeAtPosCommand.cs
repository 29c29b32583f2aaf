/*
 * Decides whether the source object may occupy a tile of the ground world. It returns true only
 * when a Ground- or Walls-tagged object is there and no other object with the source's walkability
 * has a different metadata ID.
 */
using System.Collections.Generic;
using Isometric;
using IsoTools;
using UnityEngine;
using WorldObject;

namespace WorldEditing.Commands
{
	public class CheckIfSameTypeAtPosCommand
	{
		private readonly IsoWorldManager isoWorldManager;

		public CheckIfSameTypeAtPosCommand(IsoWorldManager isoWorldManager)
		{
			this.isoWorldManager = isoWorldManager;
		}

		public bool Execute(Vector2 posToCheck, IsoObject sourceIsoObject)
		{
			List<GameObject> objects = IsoUtilsFunctions.GetObjectsAtPosition(posToCheck, isoWorldManager.IsoGroundWorld);
			bool isWalkable = sourceIsoObject.gameObject.GetComponent<BaseWorldObjectData>().IsWalkable;
			// A null result means there is nothing to inspect, so the position is rejected.
			if (objects == null)
			{
				return false;
			}

			bool hasGround = false;
			foreach (GameObject go in objects)
			{
				if (go.GetInstanceID() != sourceIsoObject.gameObject.GetInstanceID())
				{
					if (go.CompareTag("Ground") || go.CompareTag("Walls"))
					{
						hasGround = true;
					}
					else if (go.GetComponent<BaseWorldObjectData>().IsWalkable == isWalkable &&
					         go.GetComponent<IsoMetadata>().MetadataID !=
					         sourceIsoObject.GetComponent<IsoMetadata>().MetadataID)
					{
						return false;
					}
				}
			}

			return hasGround;
		}
	}
}
