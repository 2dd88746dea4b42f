using UnityEngine;

namespace Normandy.AIHuman
{
	/// <summary>
	/// A soldier's mind: his kind's parameters, how he shoots, the state he is in, the spawner he came
	/// from and the fire point he holds.
	/// </summary>
	public abstract class AIHumanBehaviour : AIBehaviour
	{
		[System.Serializable]
		public class FirepointLoopParameters
		{
			public int MinShotsPerSequence = 3;
			public int MaxShotsPerSequence = 5;
			public float ChoosePlayerAsTargetProbability = 0.5f;
		}

		[System.Serializable]
		public class AIHumanShootingParameters
		{
			public FirepointLoopParameters FirepointLoopParams = new FirepointLoopParameters();
		}

		public AIHumanParameters Params;
		public AIHumanShootingParameters ShootingParameters = new AIHumanShootingParameters();
		public AIHumanFirePoint_Base CurrentFP;
		private AIHumanStateMachine _stateMachine;
		private bool _vehicleSitter;

		public AIHumanStateMachine StateMachine
		{
			get { return _stateMachine ?? (_stateMachine = new AIHumanStateMachine(this)); }
		}

		public AIHumanSpawner ParentSpawner
		{
			get; private set;
		}

		public AIAnimatedModel_Human Model
		{
			get { return GetComponent<AIAnimatedModel_Human>(); }
		}

		/// <summary>
		/// Whether the fire point he holds gives good cover.
		/// </summary>
		public bool HasGoodProtection
		{
			get { return CurrentFP != null && CurrentFP.HasGoodProtection; }
		}

		/// <summary>
		/// Spawned for a vehicle's seat.
		/// </summary>
		public bool IsVehicleSitters()
		{
			return _vehicleSitter;
		}

		public override void OnSpawn(IBlocking parentBlocking, ISpawner parentSpawner, EnemySetting setting, bool prespawn)
		{
			base.OnSpawn(parentBlocking, parentSpawner, setting, prespawn);
			ParentSpawner = parentSpawner as AIHumanSpawner;
			_vehicleSitter = setting.VehicleSlotIDs.Count > 0;
		}

		protected virtual void Update()
		{
			StateMachine.Update();
		}
	}
}
