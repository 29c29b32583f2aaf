/*
 * Holds one subworld's editable state. It is built from a SubWorldEntity and written back to one.
 * The constructor fills every field through FromEntity, which also links connected subworlds by
 * looking their IDs up in the shared world model, so only subworlds already present there get
 * linked. ToEntity turns the links back into an ID list. Changes to Name or OrderPosition, and
 * every new link, raise ModelUpdated; LightStyle assignments raise LightStyleEvent.
 */
using Database.Save;
using Remote.WebServices.Responses.DataModels;
using System.Linq;
using Worlds.Data;
using Worlds.Interfaces;
using Zenject;
using System;
using System.Collections.Generic;

namespace Worlds.Models
{
	public class SubWorldModel : ISubworldButtonModel
	{
		/// <summary>
		/// Zenject factory: Create(entity) builds a model, and the container supplies the
		/// IWorldModel argument.
		/// </summary>
		public class Factory : PlaceholderFactory<SubWorldEntity, SubWorldModel> {}

		private readonly IWorldModel worldModel;
		private string name = "";
		private LightStyle lightStyle;
		private int orderPosition;
		/// <summary>
		/// ID of the owning world. It is only read from the entity and written back by ToEntity.
		/// </summary>
		private int world;

		public SubWorldModel(SubWorldEntity entity, IWorldModel worldModel)
		{
			this.worldModel = worldModel;
			FromEntity(entity);
		}

		public int BuildPointValue { get; set; }

		public int OrderPosition
		{
			get { return orderPosition; }
			set
			{
				// Equal values are ignored, so ModelUpdated fires only on a real change.
				if (orderPosition == value) { return; }
				orderPosition = value;
				ModelUpdated?.Invoke(this, EventArgs.Empty);
			}
		}

		public SubWorldData LoadedData { get; set; }

		public event EventHandler<LightStyle> LightStyleEvent;

		public event EventHandler ModelUpdated;

		public int ID { get; private set; }

		public string Name
		{
			get { return name; }
			set
			{
				if (name == value) { return; }
				name = value;
				ModelUpdated?.Invoke(this, EventArgs.Empty);
			}
		}

		public LightStyle LightStyle
		{
			get { return lightStyle; }
			set
			{
				// Unlike Name, this raises LightStyleEvent even when the value is unchanged, so
				// every FromEntity call raises it.
				lightStyle = value;
				LightStyleEvent?.Invoke(this, value);
			}
		}

		public int WordCounter { get; set; }

		public bool IsInitial { get; set; }

		public IList<SubWorldModel> ConnectedSubWorlds { get; private set; }

		public int SubworldValueAtLoad { get; private set; }

		public int EnvironmentId { get; set; }

		/// <summary>
		/// Overwrites the scalar fields. With isConnectingSubworlds false it returns before
		/// IsInitial and leaves the existing connection list as it was.
		/// </summary>
		public void FromEntity(SubWorldEntity entity, bool isConnectingSubworlds = true)
		{
			ID = entity.ID;
			EnvironmentId = entity.EnvironmentId;
			Name = entity.Name;
			world = entity.World;
			LightStyle = entity.LightStyle;
			BuildPointValue = entity.BuildPointValue;
			// Baseline copy taken at each FromEntity; later edits to BuildPointValue do not change
			// it.
			SubworldValueAtLoad = entity.BuildPointValue;
			WordCounter = entity.WordCounter;
			if (!isConnectingSubworlds) { return; }

			IsInitial = entity.IsInitial;
			// Links are rebuilt from scratch, and IDs with no matching model in
			// worldModel.SubWorlds are dropped without error.
			ConnectedSubWorlds = new List<SubWorldModel>();
			foreach (var connectedID in entity.ConnectedSubWorlds)
			{
				var connectedSubWorld = worldModel.SubWorlds.FirstOrDefault(x => x.ID == connectedID);
				if(connectedSubWorld != null)
				{
					AddConnection(connectedSubWorld);
				}
			}
		}

		/// <summary>
		/// isConnecting is only copied into SerializeConnections; the connection ID list is filled
		/// either way.
		/// </summary>
		public SubWorldEntity ToEntity(bool isConnecting)
		{
			var entity = new SubWorldEntity
			{
				ID = ID,
				Name = Name,
				World = world,
				LightStyle = LightStyle,
				WordCounter = WordCounter,
				Content = LoadedData,
				BuildPointValue = BuildPointValue,
				IsInitial = IsInitial,
				ConnectedSubWorlds = ConnectedSubWorlds.Select(x => x.ID).ToList(),
				EnvironmentId = EnvironmentId,
				SerializeConnections = isConnecting
			};
			return entity;
		}

		/// <summary>
		/// Keeps links symmetric. For A.AddConnection(B), A adds B, then B.AddConnection(A) adds A.
		/// That inner call finds B already in A's list and stops, so the recursion ends after one
		/// hop and each model raises ModelUpdated once.
		/// </summary>
		private void AddConnection(SubWorldModel subWorldToConnect)
		{
			if (!ConnectedSubWorlds.Contains(subWorldToConnect))
			{
				ConnectedSubWorlds.Add(subWorldToConnect);
			}

			if (!subWorldToConnect.ConnectedSubWorlds.Contains(this))
			{
				subWorldToConnect.AddConnection(this);
			}
			ModelUpdated?.Invoke(this, EventArgs.Empty);
		}
	}
}
