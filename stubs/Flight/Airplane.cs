// Stand-in for the flight model (the airplane's physics): no physics. It keeps what physics would
// compute, position, rotation, speed and flight state, as the host sets them, moves by its body's
// velocity, keeps the controls it is given and raises its events when its state changes. It makes
// its own parts, as the airplane's prefab holds them: a body, a model and the aircraft.
using System.Collections;
using UnityEngine;

public class Airplane : MonoBehaviour
{
	public enum State
	{
		Landed,
		Taxing,
		Takeoff,
		GainAltitude,
		Flying,
		Landing,
		LandingReduceSpeed,
		Crashed
	}

	public System.Action<Airplane, State, State> EventStateChanged;
	public System.Action EventEnterDropZone;
	public System.Action EventExitDropZone;
	public System.Action<DropObject> EventObjectDropped;

	private GameObject _model;
	private Aircraft _aircraft;
	private State _state;

	public GameObject Model { get { return _model; } }
	public Aircraft Aircraft { get { return _aircraft; } }
	public Vector3 Position { get { return transform.position; } }
	public bool Paused { get; private set; }

	public bool SteerEnabled { get; set; }
	public bool AileronEnabled { get; set; }
	public bool RudderEnabled { get; set; }
	public bool ElevatorEnabled { get; set; }

	public float Throttle { get; set; }
	public float Rudder { get; set; }
	public float Elevator { get; set; }
	public float Aileron { get; set; }
	public bool EnginesOn { get; set; }
	public bool BrakesEnabled { get; set; }
	/// <summary>
	/// The landing gear is down.
	/// </summary>
	public bool LandingGearEnabled { get; set; }
	public bool PowerupOn { get; set; }

	private void Awake()
	{
		gameObject.AddComponent<Rigidbody>().mass = 1000.0f;
		_model = new GameObject("Model");
		_model.transform.parent = transform;
		_aircraft = gameObject.AddComponent<Aircraft>();
		SteerEnabled = AileronEnabled = RudderEnabled = ElevatorEnabled = true;
		LandingGearEnabled = BrakesEnabled = true;
	}

	private void Update()
	{
		if (!Paused)
			transform.position += rigidbody.velocity * Time.deltaTime;
	}

	/// <summary>
	/// Height above the ground, which lies at y = 0.
	/// </summary>
	public float GetRelativeAltitude()
	{
		return transform.position.y;
	}

	public State GetCurrentState()
	{
		return _state;
	}

	public void SetState(State state)
	{
		State previous = _state;
		_state = state;
		if (previous != state && EventStateChanged != null)
			EventStateChanged(this, previous, state);
	}

	public void StartEngines()
	{
		EnginesOn = true;
	}

	public void RestoreSnapshot(AirplaneSnapshot snapshot)
	{
		transform.position = snapshot.Position;
		transform.rotation = snapshot.Rotation;
		rigidbody.velocity = Vector3.zero;
		_aircraft.AirspeedKnots = snapshot.Speed;
		SetState(snapshot.State);
	}

	public void StartCutseneState(Transform start, Transform end, float duration)
	{
		StartCoroutine(Cutscene(start.position, end.position, duration));
	}

	private IEnumerator Cutscene(Vector3 start, Vector3 end, float duration)
	{
		for (float time = 0.0f; time < duration; time += Time.deltaTime)
		{
			transform.position = Vector3.Lerp(start, end, time / duration);
			yield return null;
		}
		transform.position = end;
	}

	public void DropObject(int count, float interval)
	{
		StartCoroutine(Drop(count, interval));
	}

	private IEnumerator Drop(int count, float interval)
	{
		for (int i = 0; i < count; i++)
		{
			if (i > 0)
				yield return new WaitForSeconds(interval);
			GameObject dropped = new GameObject("DropObject");
			dropped.transform.position = transform.position;
			DropObject dropObject = dropped.AddComponent<DropObject>();
			if (EventObjectDropped != null)
				EventObjectDropped(dropObject);
		}
	}

	/// <summary>
	/// The airplane's trigger met a drop zone.
	/// </summary>
	public void EnterDropZone()
	{
		if (EventEnterDropZone != null)
			EventEnterDropZone();
	}

	public void ExitDropZone()
	{
		if (EventExitDropZone != null)
			EventExitDropZone();
	}

	public void Pause()
	{
		Paused = true;
	}

	public void Resume()
	{
		Paused = false;
	}
}
